/*
 * Shows a set of insurance company rows in a grid, with a detail editor bound to the current row,
 * so the user can edit one company and merge the others into it. OnLoadTask reads the
 * useSharedData behavior setting first, because that flag picks between the shared and the
 * practice brokers for lookups, detail fetch and save. PopulateControls loads lookup lists and
 * binds the detail panels to the same DataView as the grid. On OK, pending edits are committed,
 * server detail is fetched and overlaid with the grid row, validated, saved and merged; OnUnload
 * then reports whether that succeeded.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Payers
{
 /// <summary>
 /// The current grid row becomes the company that is kept. The IDs of all rows still in the view
 /// are passed with it to the broker's merge call. The outcome goes back to the caller through
 /// OnResult when the task unloads.
 /// </summary>
 [TaskName("Insurance Company Merge Detail Admin")]
    public class InsuranceCompanyMergeDetailTaskAdmin : GenericTaskController
    {
        /// <summary>
        /// Column read from the summary rows to get the company ID used for the detail fetch and
        /// the merge list.
        /// </summary>
        const string _InsuranceID = "InsuranceCompanyID";

        // UI Controls
        NonSearchableBrowserControl _browser;
        InsuranceCompanyMergeDetailControlAdmin _detail;
        Button _saveButton;
        Button _cancelButton;
        Button _removeButton;

        /// <summary>
        /// The caller's view. The grid, every detail binding and Event_Remove work on it, so
        /// removals and edits change the caller's underlying DataTable directly.
        /// </summary>
        DataView _planDV;
        /// <summary>
        /// Adjustment codes, filtered and then copied into _dsFilterAdjustmentCodes for the
        /// default-adjustment combo. Filled only on the non-shared path.
        /// </summary>
        DataView _dvFilterAdjustmentCodes;
        DataSet _dsFilterAdjustmentCodes;
		/// <summary>
		/// Stays null until PopulateControls finishes binding. GetSelectedRow, Event_Save and
		/// Event_Cancel all check for null, so a failed load leaves OK and Remove doing nothing.
		/// </summary>
		CurrencyManager _planCM = null;

        /// <summary>
        /// Set to true only after both the detail update and the merge succeed. Cancel, a closed
        /// window or any failure reports false.
        /// </summary>
        bool _result = false;
        /// <summary>
        /// Chosen in OnLoadTask and read by PopulateControls, Event_Save and
        /// GetDetailFromSummaryRow, so it must be set before any of them run.
        /// </summary>
        private bool _useSharedData = false;

        #region Constructors

        public InsuranceCompanyMergeDetailTaskAdmin(DataView data)
        {
            _planDV = data;
            _result = false;

            // The browser becomes the task's control, and the detail editor sits below its grid.
            _control = _browser = new NonSearchableBrowserControl();
            _browser.BottomControl = _detail = new InsuranceCompanyMergeDetailControlAdmin();

            // Hack to work around the DevX Banded Grid View & our boarder style
            _detail.Width = Control.Width;
            // Anchoring left and right after setting the starting width lets the detail panel
            // stretch with the browser when it is resized.
            _detail.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
                   | AnchorStyles.Right));

            SetTitle("Merge Insurance Company Details");
        }

        #endregion

        #region Extensions

        /// <summary>
        /// The setting must be read before PopulateControls, because it decides which brokers and
        /// bindings are used. The buttons are added before population so they exist even if loading
        /// data fails.
        /// </summary>
        public override void OnLoadTask()
        {
            try
            {
                 // read setting from configuration file to get the value for private member
                _useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(this.getConfiguration(), "useSharedData"));
            }
            catch // catching exception will be if getBehaviorText fails and value of useSharedData is not set in the Behaviour, so we will retain the old behavior
            {
                _useSharedData = false;
            }

            InitControls();
            PopulateControls();
        }

        /// <summary>
        /// The result is reported before the base unload runs, so the caller sees true only when
        /// Save or SaveShared got as far as setting _result.
        /// </summary>
        protected override void OnUnload()
        {
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        #endregion

        #region Command Handlers
        /// <summary>
        /// Adds the OK, Cancel and Remove buttons to the browser in that order, each wired to its
        /// handler.
        /// </summary>
        private void InitControls()
        {
            _browser.Grid.PagerVisible = false;

			_saveButton = new Button();
			_saveButton.Text = "OK";
			_saveButton.Click += new EventHandler(Event_Save);
			_browser.AddButton(_saveButton);

			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(Event_Cancel);
			_browser.AddButton(_cancelButton);

            _removeButton = new Button();
            _removeButton.Text = "Remove";
            _removeButton.Click += new EventHandler(Event_Remove);
            _browser.AddButton(_removeButton);
        }

        /// <summary>
        /// Loads the lookup data first, then binds. Any unsuccessful broker response or exception
        /// returns before the grid is bound, which leaves _planCM null and the detail panel
        /// unbound. The finally block restores the cursor on every exit path.
        /// </summary>
        private void PopulateControls()
        {
            //  get combo box data
            DataView sameAsInsured;
            DataView providerNumberTypes;
            DataView groupNumberTypes;
            DataSet insurancePrograms;

            try
            {
                // show hourglass
                Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response = null;

                // The shared path loads no adjustment codes and no clearinghouses. That is why the
                // default adjustment control is hidden and its binding is skipped further down.
                if (_useSharedData)
                {
                    ISharedGeneralBroker broker = BrokerFactory.GetSharedGeneralBroker();

                    response = broker.GetHCFADiagnosisReferenceFormats();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }

                    DataView hcfaDiagnosisRefs = response.Data.Tables[0].DefaultView;


                    // get the HCFA same as insured data
                    response = broker.GetHCFASameAsInsuredFormats();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    sameAsInsured = response.Data.Tables[0].DefaultView;

                   

                    // get the provider number types
                    response = broker.GetProviderNumberTypes();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    providerNumberTypes = response.Data.Tables[0].DefaultView;

                    

                    // get the group number types
                    response = broker.GetGroupNumberTypes();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    groupNumberTypes = response.Data.Tables[0].DefaultView;

                   

                    // get insurance programs
                    response = broker.GetInsurancePrograms();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    insurancePrograms = response.Data;

                    _detail._general.DefailtAdjustmentVisible = false;
                }
                else
                {
                    // Create general brokers
                    IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                    // Even on the practice path, the clearinghouse list comes from the shared
                    // broker.
                    ISharedGeneralBroker sharedGeneralBroker = BrokerFactory.GetSharedGeneralBroker();

                    response = broker.GetHCFADiagnosisReferenceFormats();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }

                    DataView hcfaDiagnosisRefs = response.Data.Tables[0].DefaultView;

                    // get the HCFA same as insured data
                    response = broker.GetHCFASameAsInsuredFormats();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                     sameAsInsured = response.Data.Tables[0].DefaultView;

                    

                    // get the provider number types
                    response = broker.GetProviderNumberTypes();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    providerNumberTypes = response.Data.Tables[0].DefaultView;

                    

                    // get the group number types
                    response = broker.GetGroupNumberTypes();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    groupNumberTypes = response.Data.Tables[0].DefaultView;

                    // get insurance programs
                    QueryServiceResponse iplanResponse = broker.GetInsurancePrograms();
                    if (!iplanResponse.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(iplanResponse);
                        return;
                    }
                    insurancePrograms = iplanResponse.Data;

                        QueryServiceResponse adjustmentResponse = broker.GetAdjustments();
                        if (!adjustmentResponse.Success)
                        {
                            ExceptionHandler.HandleServiceResponseError(adjustmentResponse);
                            return;
                        }


                        //filter out the KMBUncollectibleFlag = 1 adjustments, not interested in choosing those for default and we have a validation for it when saving the plans as well
                        _dvFilterAdjustmentCodes = adjustmentResponse.Data.Tables[0].DefaultView;
                        // ToTable copies only the rows that pass this filter into a new table, so
                        // the combo gets a fixed snapshot rather than the live filtered view.
                        _dvFilterAdjustmentCodes.RowFilter = "KMBUncollectibleFlag = 0 ";

                        _dsFilterAdjustmentCodes = new DataSet();
                        _dsFilterAdjustmentCodes.Tables.Add(_dvFilterAdjustmentCodes.ToTable());
                        _detail.AdjustmentCode = _dsFilterAdjustmentCodes;


                        // get the electronic clearinghouses
                        QueryServiceResponse payersResponse = sharedGeneralBroker.GetClearinghouses(EncountersArea.WorkersCompFeatureEnabled);
                        if (!payersResponse.Success)
                        {
                            ExceptionHandler.HandleServiceResponseError(payersResponse);
                            return;
                        }
                        _detail.Clearinghouses = InsuranceCompanyDetailTask.FilterDisabledClearinghouses(payersResponse);
                }
            }
            catch (Exception e)
            {
                // After reporting the error this returns, so grid binding is skipped. The finally
                // block still resets the cursor.
                ExceptionHandler.HandleException(e);
                return;
            }
            finally
            {
                // remove hourglass
                Cursor.Current = Cursors.Default;
            }

            // populate browser grid
            _browser.Grid.DataSource = _planDV;
            // The grid's column layout is parsed from the XML resource stored under this key (see
            // GetColumnData).
            _browser.Grid.Columns = GetColumnData("Insurance Company Merge Browser Admin");
            // The CurrencyManager for _planDV tracks the grid's current row. Giving the detail
            // control the same BindingContext on the next line makes every detail binding follow
            // that row. With its own context, the detail panel would keep its own position and
            // show a different row.
            _planCM = (CurrencyManager)_browser.Grid.BindingContext[_planDV];
            _detail.BindingContext = _browser.Grid.BindingContext;

			// Subscribed after binding, so the handler reads a manager that already points at the
			// grid's row.
			_planCM.CurrentChanged += new EventHandler(Event_PlanCM_CurrentChanged);

            // General Panel
            _detail._general.ReviewCombo.DataSource = GetReviewCodeData();
            // The review combo shows Name and stores Code. Per GetReviewCodeData, the ReviewCode
            // column therefore holds "" or "R".
            _detail._general.ReviewCombo.DisplayMember = "Name";
            _detail._general.ReviewCombo.ValueMember = "Code";
            
            _detail._general.NameBox.DataBindings.Add(new Binding("Text", _planDV, "InsuranceCompanyName"));

            _detail._general.AddressControl.DataBindings.Add(new Binding("AddressStreetLine1",	_planDV, "AddressLine1"));
            _detail._general.AddressControl.DataBindings.Add(new Binding("AddressStreetLine2", _planDV, "AddressLine2"));
            _detail._general.AddressControl.DataBindings.Add(new Binding("AddressCity", _planDV, "City"));
            _detail._general.AddressControl.DataBindings.Add(new Binding("AddressState", _planDV, "State"));
            // The Format handler converts the stored zip code for display, and Parse converts what
            // the user typed back into the column.
            Binding b2 = new Binding("AddressZipCode", _planDV, "ZipCode"); b2.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode); b2.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode); _detail._general.AddressControl.DataBindings.Add(b2);
            _detail._general.AddressControl.DataBindings.Add(new Binding("AddressCountry", _planDV, "Country"));

            _detail._general.ContactName.DataBindings.Add(new Binding("Prefix", _planDV, "ContactPrefix"));
            _detail._general.ContactName.DataBindings.Add(new Binding("FirstName", _planDV, "ContactFirstName"));
            _detail._general.ContactName.DataBindings.Add(new Binding("MiddleName", _planDV, "ContactMiddleName"));
            _detail._general.ContactName.DataBindings.Add(new Binding("LastName", _planDV, "ContactLastName"));
            _detail._general.ContactName.DataBindings.Add(new Binding("Suffix", _planDV, "ContactSuffix"));

            // Phone and fax use the same pair of conversion handlers on their way in and out of
            // the row.
            Binding b = new Binding("Text", _planDV, "Phone"); b.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber); b.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber); _detail._general.ContactPhone.DataBindings.Add(b);
            _detail._general.ContactPhoneExt.DataBindings.Add(new Binding("Text", _planDV, "PhoneExt"));
            Binding c = new Binding("Text", _planDV, "Fax"); c.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber); c.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber); _detail._general.ContactFax.DataBindings.Add(c);
            _detail._general.ContactFaxExt.DataBindings.Add(new Binding("Text", _planDV, "FaxExt"));

            _detail._general.NotesBox.DataBindings.Add(new Binding("Text", _planDV, "Notes"));
            _detail._general.ReviewCombo.DataBindings.Add(new Binding("SelectedValue", _planDV, "ReviewCode"));

            _detail._general.CreatedBy.DataBindings.Add(new Binding("Text", _planDV, "CreatorPractice"));
            _detail._general.AutoBillSecondaryInsurance.DataBindings.Add(new Binding("Checked", _planDV, "BillSecondaryInsurance"));
            _detail._general.InsuranceProgramComboBox.DataBindings.Add("SelectedValue", _planDV, "InsuranceProgramCode");
            // Gives the detail control the insurance program DataSet that the program combo bound
            // above picks its values from.
            _detail._general.dsInsuraceProgram = insurancePrograms;

            // Bound only when the adjustment codes were loaded, which happens on the non-shared
            // path alone.
            if (!_useSharedData)
            {
                _detail._general.edtDefaultAdjustment.DataBindings.Add("SelectedValue", _planDV, "DefaultAdjustmentCode");
            }

            // Paper Claims Panel
            _detail._paperClaims.InsuredFormatsCombo.DataSource = sameAsInsured;
            _detail._paperClaims.InsuredFormatsCombo.DisplayMember = "Description";
            _detail._paperClaims.InsuredFormatsCombo.ValueMember = "Code";
			// Each combo gets its own copied table and view from GetDataViewWithNullValueItem.
			// Because of that, combos sharing provider number types do not share a
			// CurrencyManager, and picking a value in one does not move the others.
			_detail._paperClaims.DrIndCombo.DataSource = GetDataViewWithNullValueItem(providerNumberTypes.Table);
			_detail._paperClaims.DrIndCombo.DisplayMember = "TypeName";
			_detail._paperClaims.DrIndCombo.ValueMember = "TypeID";
			_detail._paperClaims.RefProviderCombo.DataSource = GetDataViewWithNullValueItem(providerNumberTypes.Table);
			_detail._paperClaims.RefProviderCombo.DisplayMember = "TypeName";
			_detail._paperClaims.RefProviderCombo.ValueMember = "TypeID";
			_detail._paperClaims.DrGrpCombo.DataSource = GetDataViewWithNullValueItem(groupNumberTypes.Table);
			_detail._paperClaims.DrGrpCombo.DisplayMember = "TypeName";
			_detail._paperClaims.DrGrpCombo.ValueMember = "TypeID";
			_detail._paperClaims.Box23KCombo.DataSource = GetDataViewWithNullValueItem(providerNumberTypes.Table);
			_detail._paperClaims.Box23KCombo.DisplayMember = "TypeName";
			_detail._paperClaims.Box23KCombo.ValueMember = "TypeID";

            // Each SelectedValue is bound to a type ID column. The added "None" item has a DBNull
            // TypeID, so choosing it writes DBNull to the row.
            _detail._paperClaims.InsuredFormatsCombo.DataBindings.Add(new Binding("SelectedValue", _planDV, "HCFASameAsInsuredFormatCode"));
            _detail._paperClaims.RefProviderCombo.DataBindings.Add(new Binding("SelectedValue", _planDV, "ReferringProviderNumberTypeID"));
            _detail._paperClaims.DrIndCombo.DataBindings.Add(new Binding("SelectedValue", _planDV, "ProviderNumberTypeID"));
            _detail._paperClaims.DrGrpCombo.DataBindings.Add(new Binding("SelectedValue", _planDV, "GroupNumberTypeID"));
            _detail._paperClaims.Box23KCombo.DataBindings.Add(new Binding("SelectedValue", _planDV, "LocalUseProviderNumberTypeID"));

            // Electronic Claims Panel
            _detail._electronicClaims.EDIIDBox.DataBindings.Add(new Binding("Text", _planDV, "EDIPayerNumber"));
            _detail._electronicClaims.ClearinghouseCombobox.DataBindings.Add(new Binding("SelectedValue", _planDV, "ClearinghouseID"));
            _detail._electronicClaims.pmRequiresEnrollmentCheckbox.DataBindings.Add(new Binding("ObjectValue", _planDV, "EClaimsRequiresEnrollment"));
            _detail._electronicClaims.AcceptsEClaimsCheckbox.DataBindings.Add(new Binding("ObjectValue", _planDV, "EClaimsAccepts"));
            // These electronic-claims controls still show their bound values but are disabled, so
            // they cannot be changed in this dialog.
            _detail._electronicClaims.AcceptsEClaimsCheckbox.Enabled = false;
            _detail._electronicClaims.ClearinghouseCombobox.Enabled = false;
            _detail._electronicClaims.ClearinghousePayer.Enabled = false;
            _detail._electronicClaims.ClearinghousePayerButton.Enabled = false;

			// Run once by hand so the values that are not bound (payer display name and insurance
			// program) are filled for the row that is current at load.
			Event_PlanCM_CurrentChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rows.Remove deletes the row from the underlying table, not only from the view. It
        /// therefore drops out of the merge ID list, and Cancel does not bring it back.
        /// </summary>
        private void Event_Remove(object sender, EventArgs args)
        {
            DataRow selectedRow = GetSelectedRow();
            if (selectedRow == null)
            {
                return;
            }

            _planDV.Table.Rows.Remove(selectedRow);
        }

        private void Event_Save(object sender, EventArgs args)
        {
            // Committing the pending edit first pushes values typed into the detail controls into
            // the row, so the overlay, validation and merge see them.
            if (_planCM != null)
            {
                _planCM.EndCurrentEdit();
            }


            DataRow selectedRow = GetSelectedRow();
            if (selectedRow == null)
            {
                return;
            }

            // The ID column must hold a boxed int for this cast. The list built below includes
            // this same ID, because it enumerates every row still in the view, the selected one
            // included.
            int mergeID = (int)selectedRow[_InsuranceID];
            IList OtherInsuranceIDs = new ArrayList();
            foreach (DataRowView row in _planDV)
            {
                OtherInsuranceIDs.Add(row[_InsuranceID]);
            }


            DataSet plan;
            try
            {
                // Any failure in the fetch or the overlay is reported here, and the save stops
                // without touching the server.
                plan = GetDetailFromSummaryRow(selectedRow);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
                return;
            }

            ArrayList errorMessages;
            if (!ValidateData(plan, out errorMessages))
            {
                DisplayErrors(errorMessages);
                return;
            }

            // Save and SaveShared run the same update-then-merge sequence. They differ only in
            // which broker they use.
            if (_useSharedData) 
            {
                SaveShared(plan, mergeID, OtherInsuranceIDs);
            }
            else
            {
                Save(plan, mergeID, OtherInsuranceIDs);
            }
        }

        #region UI Events

        /// <summary>
        /// The payer display name is not bound to a column, so it is copied from the row each time
        /// the position changes. The program combo's value is set again from the row as a string.
        /// </summary>
        private void Event_PlanCM_CurrentChanged(object sender, EventArgs e)
        {
            DataRow selected = GetSelectedRow();
            if (selected == null)
            {
                return;
            }

            _detail._electronicClaims.ClearinghousePayer.Text = Convert.ToString(selected["ClearinghousePayerDisplayName"]);
            _detail._general.InsuranceProgramComboBox.SelectedValue = Convert.ToString(selected["InsuranceProgramCode"]);
        }

        #endregion

        /// <summary>
        /// Writes the edited detail DataSet first, so the company being kept holds the edited
        /// values, and then asks the broker to merge the listed IDs into selectedID. If the update
        /// fails, no merge is attempted. If the merge fails, the update has already been stored and
        /// the dialog stays open with _result false.
        /// </summary>
        private void Save(DataSet data, int selectedID, IList selections)
        {
            try
            {
                // show hourglass
                Cursor.Current = Cursors.WaitCursor;

                // Save the company details
                IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();
                UpdateServiceResponse response = broker.UpdateInsuranceCompanyDetail(data);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }

                // perform merge with other selections
                response = broker.MergeInsuranceCompanies(selectedID, selections);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }

                // close dialog
                _result = true;
                Close();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                // remove hourglass
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Same sequence as Save, but with the shared insurance plan broker, chosen when
        /// _useSharedData is true.
        /// </summary>
        private void SaveShared(DataSet data, int selectedID, IList selections)
        {
            try
            {
                // show hourglass
                Cursor.Current = Cursors.WaitCursor;

                // Save the company details
                ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();
                UpdateServiceResponse response = broker.UpdateInsuranceCompanyDetail(data);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }

                // perform merge with other selections
                response = broker.MergeInsuranceCompanies(selectedID, selections);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }

                // close dialog
                _result = true;
                Close();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                // remove hourglass
                Cursor.Current = Cursors.Default;
            }
        }

		/// <summary>
		/// CancelCurrentEdit discards only the uncommitted edit on the current row. Rows already
		/// removed from the caller's table stay removed.
		/// </summary>
		private void Event_Cancel(object sender, EventArgs args)
		{
			if (_planCM != null)
			{
				_planCM.CancelCurrentEdit();
			}
			Close();
		}

        #endregion

        #region Helpers

        /// <summary>
        /// Returns null when binding never happened, when the position is -1 (for example an empty
        /// view), or when the current item is not a DataRowView.
        /// </summary>
        private DataRow GetSelectedRow()
        {
            if (_planCM == null || _planCM.Position < 0)
            {
                return null;
            }

            DataRowView drv = _planCM.Current as DataRowView;
            if (drv == null)
            {
                return null;
            }
            return drv.Row;

        }

        /// <summary>
        /// Fetches the full detail DataSet for the row's company ID from the broker chosen by
        /// _useSharedData, and throws on an unsuccessful response. It then overlays the grid row
        /// onto the first INSURANCECOMPANY row, column by column. For example, if the summary row
        /// has InsuranceCompanyName and ClearinghousePayerDisplayName but the detail table has only
        /// the first, only the name is copied.
        /// </summary>
        private DataSet GetDetailFromSummaryRow(DataRow row)
        {
            int insuranceCompanyID = (int)row[_InsuranceID];
            DataSet data = null;
            QueryServiceResponse response = null;

            if (_useSharedData)
            {
                // get the insurance plan detail
                ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();
                response = broker.GetInsuranceCompanyDetail(insuranceCompanyID);
                if (!response.Success)
                {
                    throw new Exception("Error creating merge detail");
                }
            }
            else
            {
               
                IInsurancePlanBroker broker1 = BrokerFactory.GetInsurancePlanBroker();
                response = broker1.GetInsuranceCompanyDetail(insuranceCompanyID);
                if (!response.Success)
                {
                    throw new Exception("Error creating merge detail");
                }
            }
            data = response.Data;

            // Merge Summary data into Detail
            DataTable plan = data.Tables["INSURANCECOMPANY"];
            // Only the first detail row is overlaid. A missing INSURANCECOMPANY table or an empty
            // one raises an exception, which Event_Save catches.
            DataRow planSummary = plan.Rows[0];

            foreach(DataColumn summaryColumn in row.Table.Columns)
            {
                DataColumn detailColumn = planSummary.Table.Columns[summaryColumn.ColumnName];
                if ((detailColumn != null) && (!detailColumn.ReadOnly))
                {
                    planSummary[summaryColumn.ColumnName] = row[summaryColumn.ColumnName];
                }
            }

            return data;
        }

        /// <summary>
        /// Collects messages instead of stopping at the first problem, and reports success only
        /// when the list is empty. A null DataSet, or one without an INSURANCECOMPANY row, yields
        /// the single "Invalid data" message.
        /// </summary>
        private bool ValidateData(DataSet data, out ArrayList errorMessages)
        {
            ArrayList messages = new ArrayList();

            // Validate that data exists
            if ( (data == null) || (!data.Tables.Contains("INSURANCECOMPANY")) || (data.Tables["INSURANCECOMPANY"].Rows.Count < 1) )
            {
                messages.Add("Invalid data");
            }
            else
            {
                DataRow row = data.Tables["INSURANCECOMPANY"].Rows[0];

                // Validate that a Payer name has been provided
                Object InsuranceCompanyName = row["InsuranceCompanyName"];
                // A DBNull name fails this check because its type is not string, and so does an
                // empty string.
                if( (InsuranceCompanyName == null) || (typeof(string) != InsuranceCompanyName.GetType() )|| (((string)InsuranceCompanyName).Length < 1) )
                {
                    messages.Add("Please provide an insurance company name.");
                }

                // Validate that the EDIPayerNumber has been specified if we're accepting electronic claims.
                Object EDIPayerNumber = string.Concat(row["EDIPayerNumber"]);
                Object EClaimsAccepts = row["EClaimsAccepts"];
                // This flag is true when EClaimsAccepts is missing or not a bool, such as DBNull,
                // and that alone adds the message. Otherwise the message is added only when the
                // flag is true and the payer number is empty. For example, EClaimsAccepts true
                // with EDIPayerNumber DBNull gives "" of length 0, so the message is added.
                bool isAcceptsValid = (EClaimsAccepts == null) || (typeof(bool) != EClaimsAccepts.GetType());

                if(isAcceptsValid || ((bool)EClaimsAccepts && ((string)EDIPayerNumber).Length < 1))
                {
                    messages.Add("Sorry, you must select an Electronic Payer Connection to if you want to enable electronic claims for this Payer.\nPlease disable electronic claims or select the Electronic Payer Connection to continue.");
                }
            }

            // Set Validation Messages
            errorMessages = messages;
            return messages.Count == 0;
        }

        /// <summary>
        /// Joins every message with a trailing newline. The box caption is the active form's title,
        /// or "Administrator" when there is no active form.
        /// </summary>
        private void DisplayErrors(ArrayList errorMessages)
        {
            string message = "";
            foreach (string error in errorMessages)
            {
                message = message + error + "\n";
            }
            MessageBox.Show(message, Form.ActiveForm != null ? Form.ActiveForm.Text : "Administrator");
        }

        /// <summary>
        /// Both columns are added without a type, so they default to string, and the integer codes
        /// are stored as their text ("0" to "3").
        /// </summary>
        private object GetProxymedResponseLevelData()
        {
            DataTable proxymedResponseLevelCodes = new DataTable();
            proxymedResponseLevelCodes.Columns.Add("Code");
            proxymedResponseLevelCodes.Columns.Add("Name");

            proxymedResponseLevelCodes.Rows.Add(new object[] {0, ""});
            proxymedResponseLevelCodes.Rows.Add(new object[] {1, "ProxyMed Acknowledgement"});
            proxymedResponseLevelCodes.Rows.Add(new object[] {2, "Payer Acknowledgement"});
            proxymedResponseLevelCodes.Rows.Add(new object[] {3, "Payer Claim Status"});

            return proxymedResponseLevelCodes;
        }

        /// <summary>
        /// Builds a two-row code/name table. As above, the numeric codes are stored as strings in
        /// untyped columns.
        /// </summary>
        private object GetProxymedPayerTypeData()
        {
            DataTable proxymedPayerTypeCodes = new DataTable();
            proxymedPayerTypeCodes.Columns.Add("Code");
            proxymedPayerTypeCodes.Columns.Add("Name");

            proxymedPayerTypeCodes.Rows.Add(new object[] {0, "Commercial"});
            proxymedPayerTypeCodes.Rows.Add(new object[] {1, "Government"});

            return proxymedPayerTypeCodes;
        }

        /// <summary>
        /// Starts with a null-coded "All states" row. It then appends each state with a non-empty
        /// code from the general broker. An unsuccessful response leaves only that first row. An
        /// exception partway through keeps the rows already added and returns them after reporting
        /// the error.
        /// </summary>
        private object GetProxymedStateScopeData()
        {
            DataTable stateCodes = new DataTable();
            stateCodes.Columns.Add("Code");
            stateCodes.Columns.Add("Name");

            // NOTE: it's the convention to ignore "None" and show "All States"
            stateCodes.Rows.Add(new object[] { null, "All states" });

            // Try to query the data
            try
            {
                IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = generalBroker.GetStateCodes();
                if (response.Success)
                {
                    DataSet data = response.Data;
                    foreach (DataRow row in data.Tables[0].Rows)
                    {
                        string code = (string)row["Code"];
                        string name = (string)row["LongName"];

                        // When checking for NULL we need to check for zero length!
                        if (code != null && code.Length > 0)
                        {
                            stateCodes.Rows.Add(new object[] {code, name});
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }

            return stateCodes;
        }

        /// <summary>
        /// The empty code means "Not Approved" and "R" means "Approved". These are the only two
        /// values the review combo can write back.
        /// </summary>
        private object GetReviewCodeData()
        {
            DataTable table = new DataTable();

            table.Columns.Add("Code");
            table.Columns.Add("Name");
            table.Rows.Add(new object[] {"", "Not Approved"});
            table.Rows.Add(new object[] {"R", "Approved"});
            return table;
        }

        /// <summary>
        /// Reads the named "ColumnDefinitions" resource as an XML string and parses it into a new
        /// DataSet for the grid's columns.
        /// </summary>
        private DataSet GetColumnData(string key)
		{
			DataSet ds = new DataSet();
			string schema = (string) LoadNamedResource(key, "ColumnDefinitions");
			ds.ReadXml(new System.IO.StringReader(schema));
			return ds;
		}

        // Decorates the data necessary for combos that offer a NULL value option

        private DataView GetDataViewWithNullValueItem(DataTable source)
        {
            // Fixup the Data Types
            DataTable dataTable = source.Copy();
            // DataTable.Copy duplicates both schema and rows, so the changes below never touch the
            // source table shared by the other combos.
            DataHelper.SetNotNullableDefaults(dataTable);

            // Allow DBNull
            dataTable.Columns["TypeID"].AllowDBNull = true;

            // Add a column for the order
            dataTable.Columns.Add("ORDER", typeof(int));
            // The ORDER column exists only to sort the list. The "None" row is the only one given
            // 1, so the descending sort puts it above all the others.
            dataTable.Columns["ORDER"].DefaultValue = 0;

            // Insert a row at the top of the table w/ a null typeid
            DataRow newRow = dataTable.NewRow();
            // The row is appended at the end of the table, and the view's ORDER DESC sort is what
            // moves it to the top of the list.
            newRow["TypeName"] = "None";
            newRow["TypeID"] = DBNull.Value;
            newRow["ORDER"] = 1;
            dataTable.Rows.Add(newRow);

            // Return a view of the data with the new item at the top
            return new DataView(dataTable) { Sort = "ORDER DESC" };
        }

        #endregion
    }
}
