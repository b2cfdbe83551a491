/*
 * Runs the practice detail screen, both for editing an existing practice and for creating a new
 * one. The constructor builds a PracticeDetailControl, wires its events and loads the lookup
 * lists. OnLoadTask then loads or creates the PRACTICE data into _data and _generalDV and binds it
 * to the control. A save pushes the control's edits into _data, runs ValidateData and calls the
 * practice broker, and may then link Practice Fusion, clearing the auto-link ID from signup
 * settings when the link completes. Activation and deactivation run as modal child tasks whose
 * result handlers save again and call the account management broker, and _result reports the
 * outcome to the host on unload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Admin.Practices.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controllers;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Practice;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Practices
{
    /// <summary>
    ///     Manages the UI concerns relating to Company (Practice) detail.
    /// </summary>
    [TaskName("Company Practice Detail")]
    [HelpTopicId("18")]
    [HelpTopicId("55", HelpTopicIdType.Index)] //"Manage Practices" >> "Manage Practice Dialog"
    public class PracticeDetailTaskController : BaseDetailTask
    {
        /// <summary>
        /// Gives the wizard launcher and the RelaunchWizardEnabled flag the control is built with.
        /// </summary>
        private readonly IStartPractice _practiceStarter;
        /// <summary>
        /// The detail control; it is also stored in the base _control field, so the base task and
        /// this class work on the same instance.
        /// </summary>
        PracticeDetailControl _detail;
        /// <summary>
        /// Positive when an existing practice is opened. For a new practice it is replaced by the
        /// PracticeID of the blank row, then by the GeneratedID once the save succeeds.
        /// </summary>
        private int _practiceID;
        /// <summary>
        /// Becomes true only when a save-and-close, an activation or a deactivation finishes;
        /// OnUnload reports it to the host.
        /// </summary>
        private bool _result;
        private BindingContext _bindingContext;
        /// <summary>
        /// The whole DataSet sent to UpdatePracticeDetail. It stays null if PopulatePracticeDetail
        /// fails.
        /// </summary>
        private DataSet _data;
        /// <summary>
        /// Default view of the PRACTICE table; row 0 is the practice shown on screen.
        /// </summary>
        private DataView _generalDV;
        private const string _ValidationError_NPIIncorrectLength = "The NPI you provided is not the correct length. NPIs must have 10 digits.";
        private const string _ValidationError_NPIInvalid = "The NPI you provided is invalid (the check digit does not match).";

        /// <summary>
        /// Shown as a yes/no question by ValidateData; answering No stops the save.
        /// </summary>
        private const string _ValidationError_PracticeFusion_Subscription_Requirement = "Sorry, you have chosen a Subscription Edition of Basic but you need Plus or higher to link to a Practice Fusion account. Do you want to continue?";

        /// <summary>
        /// Readonly rather than const because RebrandString is called at run time when the
        /// controller is built.
        /// </summary>
        private readonly string _ValidationError_Subscription_UpgradeMessage = AppearanceManager.RebrandString("Thank you for upgrading your Velvato subscription level.  Please note that your subscription fees are billed in advance on the 1st day of each month based on your then current subscription level.  Therefore, you will be billed the new price associated with the subscription level you just selected on your invoice dated the 1st of next month.");

        private readonly string _ValidationError_Subscription_DowngradeMessage = AppearanceManager.RebrandString("You have just downgraded your Velvato subscription level, and as a result, certain features may no longer be available to you.  Please note that your subscription fees are billed in advance on the 1st day of each month based on your then current subscription level.  Velvato does not offer credits for partial months if you change your subscription level in mid-month.");

        /// <summary>
        /// Shown after a save that succeeded but whose Practice Fusion link did not.
        /// </summary>
        private const string _PracticeFusion_Link_Failure = "Sorry, linking with Practice Fusion did not complete. Please contact technical support for assistance.";
        /// <summary>
        /// Shown by Activate_Practice when the activate or reactivate call fails; the task then
        /// stays open.
        /// </summary>
        private const string _ActivatePractice_Failure = "Sorry, there was an error activating your practice. Please contact technical support for assistance.";
        private const string _DeactivatePractice_Failure = "Sorry, there was an error deactivating your practice. Please contact technical support for assistance.";
        /// <summary>
        /// ValidateData checks the raw string length, so a dash counts as a character.
        /// </summary>
        private const string _ValidationError_EINIncorrectLength = "The EIN you provided is not the correct length. EINs must have 9 digits.";


        /// <summary>
        /// The steps run in order: handlers are wired, then the lookup lists are loaded, and only
        /// then is the BindingContext captured. The practice row itself is loaded later, in
        /// OnLoadTask.
        /// </summary>
        public PracticeDetailTaskController(int practiceID, bool editing, IStartPractice practiceStarter)
        {
            this._practiceID = practiceID;
            this._editing = editing;
            this._practiceStarter = practiceStarter;
            // The relaunch flag from the starter decides how the control is built; the task can't
            // change it later.
            _control = _detail = new PracticeDetailControl(this._editing, practiceStarter.RelaunchWizardEnabled);
            _detail.LaunchWizard += _detail_LaunchWizard;

            InitDetail();
            PopulateGeneralData();
            _bindingContext = _detail.BindingContext;

            // Asks for the PracticeFusionHelper instance for the incoming ID; the returned value
            // is not kept here.
            PracticeFusionHelper.GetInstance(this._practiceID);
        }

        /// <summary>
        /// Passes the current _practiceID, which for a new practice that has been saved is already
        /// the generated ID.
        /// </summary>
        void _detail_LaunchWizard(object sender, EventArgs e)
        {
            _practiceStarter.StartWizard(this._practiceID);
        }

        /// <summary>
        /// Example of an edit title: the name "Main Clinic" with ID 42 gives "Edit Practice - Main
        /// Clinic (42)". If no row was loaded, the name part stays empty.
        /// </summary>
        private void SetTaskTitle()
        {
            if (_editing)
            {
                string practiceName = "";

                // The name needs at least one practice row; a failed detail load leaves _generalDV
                // unset.
                if (_generalDV != null && _generalDV.Count > 0)
                {
                    DataRowView rowView = _generalDV[0];

                    practiceName = rowView["Name"].ToString();
                }

                string title = string.Format("Edit Practice - {0} ({1})", practiceName, this._practiceID);

                SetTitle(title);
            }
            else
            {
                SetTitle("New Practice");
            }
        }

        /// <summary>
        ///     When the task loads, it will register its event handlers to respond to UI events.
        /// </summary>
        public override void OnLoadTask()
        {
            // A new practice (ID zero or less) has faxing turned off without any feature check. An
            // existing practice consults the PracticeFusionSync feature.
            if (_practiceID > 0)
            {
                SoftwareFeatureController sfc = new SoftwareFeatureController(_practiceID);
                // Both excluded actions, upsell or hidden, turn faxing off; every other action
                // turns it on.
                switch (sfc.CheckFeature(SoftwareFeature.PracticeFusionSync).Action)
                {
                    case SoftwareFeatureAction.ActionType.ExcludedWithUpsell:
                    case SoftwareFeatureAction.ActionType.ExcludedHidden:
                        _detail.AllowFaxing = false;
                        break;
                    default:
                        _detail.AllowFaxing = true;
                        break;
                }
            }
            else
            {
                _detail.AllowFaxing = false;
            }

            // The row must be loaded before SetTaskTitle, which reads the name from _generalDV.
            base.OnLoadTask();
            PopulatePracticeDetail();
            SetTaskTitle();
        }

        /// <summary>
        ///     Called prior to the task actually being closed. This will
        ///     supply a result to the hosting container if any tasks need it.
        /// </summary>
        protected override void OnUnload()
        {
            // Reports false when the user cancelled or no step finished.
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        /// <summary>
        ///     Register all event handlers to respond to UI events.
        /// </summary>
        private void InitDetail()
        {
            _detail.Save += Event_Save;
            // Ctrl+S runs the same Event_Save handler as the Save button.
            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += Event_Cancel;
            _detail.ToggleDNIS += Event_ToggleDNIS;
            // The practice management event opens the activate or deactivate flow.
            _detail.Practice_Management += Event_PracticeManagement;
            
        }
        /// <summary>
        /// Opens the taxonomy selector as a child task; its result arrives in
        /// Detail_SelectTaxonomyResult.
        /// </summary>
        private void Event_SpecialtyButtonPressed(object Sender, EventArgs args)
        {
            TaskRequest request = new TaskRequest("Provider Taxonomy Selector");
            request.ResultHandler += Detail_SelectTaxonomyResult;
            request.RequestMode = RequestMode.Child;
            this.OnSwitchTo(request);
        }


        private void Detail_SelectTaxonomyResult(object Sender, ResultEventArgs args)
        {
            // The "as" cast yields null for any other result type, and only a successful result
            // assigns a taxonomy.
            DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
            if (result != null && result.Success)
            {
                this.Detail_AssignTaxonomy(result.DataRowView["TaxonomyCode"].ToString(), result.DataRowView["SpecialtyName"].ToString());
            }
        }

        /// <summary>
        /// Writes straight into row 0 of the table under _generalDV. An empty code is stored as
        /// null, while the description is stored as given.
        /// </summary>
        private void Detail_AssignTaxonomy(string taxonomyCode, string taxonomyDescription)
        {
            DataRow row = _generalDV.Table.Rows[0];

            row["TaxonomyDescription"] = taxonomyDescription;
            if (taxonomyCode != string.Empty)
                row["TaxonomyCode"] = taxonomyCode;
            else
                row["TaxonomyCode"] = null;

            // EndEdit commits the pending edit so that bound controls see the new values.
            row.EndEdit();
        }

        /// <summary>
        /// Clearing passes empty strings, which leaves the description empty and the code null.
        /// </summary>
        private void Detail_SpecialtyCleared(object sender, System.EventArgs e)
        {
            this.Detail_AssignTaxonomy(string.Empty, string.Empty);
        }


        /// <summary>
        /// Looks up the typed text against both taxonomy codes and descriptions. The result count
        /// decides the lookup box's response.
        /// </summary>
        private void Detail_ValidateSpecialty(object sender, ValidateTextEventArgs e)
        {
            IDoctorBroker broker = BrokerFactory.GetDoctorBroker();

            SearchCriteria crit = new SearchCriteria();
            crit.Query = e.Text;
            crit.QueryDomain = ProviderTaxonomySearchQueryDomain.TaxonomyCodeDescription.ToString();
            QueryServiceResponse response = broker.GetProviderTaxonomyCodeSummary(crit);

            if (response.Success)
            {
                DataSet data = response.Data;
                DataTable table = this.FilterTaxonomyData(data);

                if (table.Rows.Count == 0)
                {
                    e.Response = LookupBox.ValidateResponses.NoResults;
                }
                else if (table.Rows.Count > 1)
                {
                    e.Response = LookupBox.ValidateResponses.MultipleResults;
                }
                else
                {
                    e.Response = LookupBox.ValidateResponses.SingleResult;
                }

                // Only an exact single match fills in the box: its text is replaced with the
                // computed SpecialtyName and the code is written to the row.
                if (e.Response == LookupBox.ValidateResponses.SingleResult)
                {
                    e.Text = (string)table.Rows[0]["SpecialtyName"];
                    this.Detail_AssignTaxonomy(table.Rows[0]["TaxonomyCode"].ToString(), e.Text);
                }
            }
        }

        private DataTable FilterTaxonomyData(DataSet data)
        {
            DataTable table = data.Tables["TAXONOMYCODES"];
            // Worked example: specialty "Family Medicine" with classification "Adult" gives
            // "Family Medicine -- Adult". With a null classification the joined part is null,
            // ISNULL turns it into '', and the result is "Family Medicine".
            table.Columns.Add("SpecialtyName", typeof(string), "TaxonomySpecialtyName + ISNULL(' -- '+TaxonomyCodeClassification,'')");

            return table;
        }


        /// <summary>
        /// Loads edition types and support types, and signup settings only for a new practice. The
        /// first failure is reported and the remaining loads are skipped, and the cursor is
        /// restored in finally.
        /// </summary>
        private void PopulateGeneralData()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();

                QueryServiceResponse response = broker.GetEditionTypes();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }
                // ValidateData later calls Rows.Find on this table to read SortOrder, so the table
                // needs a primary key.
                _detail.EditionTypeDataView = response.Data.Tables[0].DefaultView;

                response = broker.GetSupportTypes();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }
                _detail.SupportTypeDataView = response.Data.Tables[0].DefaultView;


                // Signup settings are only loaded for a new practice.
                // ClearPracticeFusionAutoLinkID later copies this table.
                if (!_editing)
                {
                    ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
                    response = customerBroker.GetSignupSettings();
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }
                    _detail.CustomerSignupSettingsDataView = response.Data.Tables[0].DefaultView;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// When editing, this loads the stored practice. When creating, it adds one blank row with
        /// defaults to the schema returned by CreatePracticeDetail.
        /// </summary>
        private void PopulatePracticeDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();

                if (_editing)
                {
                    QueryServiceResponse response = broker.GetPracticeDetail(this._practiceID);
                    if (response.Success)
                    {
                        _data = response.Data;
                        _generalDV = _data.Tables["PRACTICE"].DefaultView;
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                    }
                }
                else
                {
                    CreateServiceResponse response = broker.CreatePracticeDetail();
                    if (response.Success)
                    {
                        _data = response.BlankData;
                        _generalDV = _data.Tables["PRACTICE"].DefaultView;

                        // Runs before NewRow so that the defaults are on the table when the new
                        // row is made.
                        DataHelper.SetNotNullableDefaults(_generalDV.Table);
                        DataRow newRow = _generalDV.Table.NewRow();
                        // The row is in the Added state with no Original version, so ValidateData
                        // skips its edition-change checks for a new practice.
                        _generalDV.Table.Rows.Add(newRow);

                        //set solution key
                        this._practiceID = (int)newRow["PracticeID"];

                        //set default values
                        newRow["Active"] = 1;
                        // A new practice starts active and with practice metrics allowed.
                        newRow["Metrics"] = (int) PracticeDetailControl.Metrics.AllowPracticeMetrics;
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                    }
                }

                // This is assigned even when the load failed, in which case the view is null or
                // left from before.
                _detail.GeneralDataView = _generalDV;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reads the XML of the named resource under the "ColumnDefinitions" key into a new
        /// DataSet.
        /// </summary>
        private DataSet GetColumnData(string key)
        {
            DataSet columnData = new DataSet();
            string xml = (string)base.LoadNamedResource(key, "ColumnDefinitions");
            columnData.ReadXml(new StringReader(xml));

            return columnData;
        }

        private DataTable FilterLocationsData(DataTable table)
        {
            // Adds a computed column. Calling this twice on the same table would throw, because
            // the column name would already be there.
            table.Columns.Add("Address", typeof(string), DataHelper.AddressExpression);
            return table;
        }

        private DataTable FilterDoctorsData(DataTable table)
        {
            // Computes the doctor name from DataHelper.DoctorNameExpression; the same one-time
            // limit on adding the column applies.
            table.Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);
            return table;
        }

        private DataTable FilterReferrersData(DataTable table)
        {
            table.Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);
            return table;
        }

        /// <summary>
        /// The task closes only when Save returns true; a failed save leaves the screen open with
        /// its edits.
        /// </summary>
        private void Event_Save(object sender, EventArgs args)
        {
            if (this.Save())
            {
                this._result = true;
                this.Close();
            }
        }

        private bool Save()
        {
            // The control pushes its pending edits into _data first, so validation sees what is on
            // screen.
            _detail.SavePracticeDetail();

            // Validation may show messages or questions; false stops the save before any broker
            // call.
            if (!ValidateData(_data))
                return false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();

                UpdateServiceResponse response = broker.UpdatePracticeDetail(_data);
                if (response.Success)
                {
                    //link to Practice Fusion, update Practice integration settings.
                    if (!string.IsNullOrEmpty(_detail.PracticeFusionAutoLinkID) && _detail.PracticeFusionAutoLinkID != "pending_e4912af0-a4d8-4a24-b64d-3748a596c36a" && (int)_data.Tables[0].Rows[0]["EditionTypeID"] != 3)
                    {
                        // Linking happens only when an auto-link ID is set, is not the fixed
                        // pending value and the edition ID is not 3. If the link fails, an error
                        // is shown but Save still returns true.
                        bool pfLinkSuccess = this.LinkPracticeWithPracticeFusion(response.GeneratedID);
                        if (!pfLinkSuccess)
                        {
                            MessageBoxHelper.ShowError(_PracticeFusion_Link_Failure);
                        }
                    }

                    if (!_editing)
                    {
                        // A new practice takes on the server's generated ID, so later activation
                        // calls use the real key.
                        this._practiceID = response.GeneratedID;
                    }
                    return true;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Reached after a service error or an exception, both already reported.
            return false;
        }

        /// <summary>
        /// Saves first. An existing practice is reactivated with reactivateProviderID, which is -1
        /// when no provider was chosen; a new practice is activated. A failed call shows an error
        /// and leaves the task open.
        /// </summary>
        private void Activate_Practice(int reactivateProviderID = -1)
        {
            if (this.Save())
            {
                UpdateServiceResponse response;
                if (_editing)
                {
                    IAccountManagementBroker broker = BrokerFactory.GetAccountManagementBroker();
                     response = broker.ReactivatePractice(this._practiceID, reactivateProviderID);
                }
                else
                {
                    IAccountManagementBroker broker = BrokerFactory.GetAccountManagementBroker();
                    response = broker.ActivatePractice(this._practiceID);

                }
                if (response.Success)
                {
                    this._result = true;
                }
                else
                {
                    MessageBoxHelper.ShowError(_ActivatePractice_Failure);
                    return;

                }
                this.Close();
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            this.Close();
        }

        /// <summary>
        /// When Allocate is false, the number is released and Dnis is cleared; when true, a number
        /// is allocated and read from BlankData. On success, Allocate flips: an empty Dnis sets it
        /// to true, so the next click asks for a number again.
        /// </summary>
        private void Event_ToggleDNIS(object sender, ToggleDNISEventArgs args)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();

                string originalDnis = _data.Tables[0].Rows[0]["DNIS"].ToString();

                ServiceResponse response;
                if (!args.Allocate.Value)
                {
                    response = broker.DeallocateDNISForCustomerPractice(_practiceID);
                    args.Dnis = string.Empty;
                }
                else
                {
                    response = broker.AllocateDNISForCustomerPractice(_practiceID);
                    // The response is cast to CreateServiceResponse to read the DNIS of the newly
                    // allocated number.
                    args.Dnis = ((CreateServiceResponse)response).BlankData.Tables[0].Rows[0]["DNIS"].ToString();
                }

                if (response.Success)
                {
                    // Storing the value in _data lets a later save send the current DNIS.
                    _data.Tables[0].Rows[0]["DNIS"] = args.Dnis;
                    args.Success = response.Success;
                    args.Allocate = (args.Dnis.Length == 0);
                    // Example: releasing gives an empty Dnis, so Allocate becomes true and the
                    // button says "Get kFax Number".
                    args.ButtonText = args.Allocate.Value ? "Get kFax Number" : "Release kFax Number";
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure shows its message and returns false. The
        /// edition change notices and the ZIP+4 notice are informational only and don't block the
        /// save.
        /// </summary>
        private bool ValidateData(DataSet data)
        {
            // general validation
            if (data == null || !data.Tables.Contains("PRACTICE") || data.Tables["PRACTICE"].Rows.Count < 1)
            {
                ExceptionHandler.HandleNoDataError();
                return false;
            }

            DataRow row = data.Tables["PRACTICE"].Rows[0];

            // the Name is required
            object nameObj = row["Name"];
            // DBNull fails this test because its type is not string.
            if (nameObj == null || (typeof(string) != nameObj.GetType()) || ((string)nameObj).Length < 1)
            {
                ExceptionHandler.HandleValidationError("Practice Name cannot be blank.");
                return false;
            }

            // A blank EIN is allowed; anything else must be exactly 9 characters. For example
            // "12-3456789" has 10 and is rejected.
            string ein= row["EIN"] != DBNull.Value ? row["EIN"].ToString() : "";
            if (!String.IsNullOrEmpty(ein) && ein.Length != 9)
            {
                ExceptionHandler.HandleValidationError(_ValidationError_EINIncorrectLength);
                return false;
            }

            // The NPI is optional. When present, it must have 10 characters and then pass the
            // NPI.IsValid check-digit test.
            if (DBNull.Value != row["NPI"] && Convert.ToString(row["NPI"]) != string.Empty)
            {
                string npi = Convert.ToString(row["NPI"]);

                if (npi.Length != 10)
                {
                    ExceptionHandler.HandleValidationError(_ValidationError_NPIIncorrectLength);
                    return false;
                }
                else if (!NPI.IsValid(npi))
                {
                    ExceptionHandler.HandleValidationError(_ValidationError_NPIInvalid);
                    return false;
                }
            }


            // Each of the three email fields is optional and is checked only when non-empty.
            if (DBNull.Value != row["EmailAddress"] && Convert.ToString(row["EmailAddress"]) != string.Empty)
            {
                string value = Convert.ToString(row["EmailAddress"]);

                EmailAddress email = new EmailAddress(value);

                if (!email.IsValid)
                {
                    ExceptionHandler.HandleValidationError("Please provide an email address in the form xxx@yyy.zzz for Contact Email.");
                    return false;
                }
            }

            if (DBNull.Value != row["AdministrativeContactEmailAddress"] && Convert.ToString(row["AdministrativeContactEmailAddress"]) != string.Empty)
            {
                string value = Convert.ToString(row["AdministrativeContactEmailAddress"]);

                EmailAddress email = new EmailAddress(value);

                if (!email.IsValid)
                {
                    ExceptionHandler.HandleValidationError("Please provide an email address in the form xxx@yyy.zzz for Administrator Email.");
                    return false;
                }
            }

            if (DBNull.Value != row["BillingEmailAddress"] && Convert.ToString(row["BillingEmailAddress"]) != string.Empty)
            {
                string value = Convert.ToString(row["BillingEmailAddress"]);

                EmailAddress email = new EmailAddress(value);

                if (!email.IsValid)
                {
                    ExceptionHandler.HandleValidationError("Please provide an email address in the form xxx@yyy.zzz for Billing Email.");
                    return false;
                }
            }

            {
                object value = row["EditionTypeID"];

                // Null and DBNull always fail. A value below 1 fails only when editing, so a new
                // practice can pass with 0 and get its edition later from the Activate result.
                if (value == null || value == DBNull.Value || ((int)value < 1 && this._editing))
                {
                    ExceptionHandler.HandleValidationError("Please pick a subscription edition");
                    return false;
                }    
            
                // Edition 3 with an auto-link ID asks a question. Yes continues, and Save then
                // skips linking for that edition.
                if ((int)value == 3 && !string.IsNullOrEmpty(_detail.PracticeFusionAutoLinkID))
                {
                    var dialogResult = MessageBoxHelper.ShowQuestion(_ValidationError_PracticeFusion_Subscription_Requirement);
                    
                    if (dialogResult == System.Windows.Forms.DialogResult.No)
                    {
                        return false;
                    }
                }

                // Only rows with an Original version, meaning loaded practices, run the
                // edition-change checks.
                if (row.HasVersion(DataRowVersion.Original))
                {
                    if(!value.Equals(row["EditionTypeID", DataRowVersion.Original]))
                    {
                        // The value is parsed into EditionType by name or number, and the helper
                        // can veto the change.
                        if(!PracticeFusionHelper.GetInstance(_practiceID).CheckEditionTypeChange((EditionType)Enum.Parse(typeof(EditionType),value.ToString())))
                        {
                        return false;
                        }
                    }
                }
                // Compares SortOrder values. For example, original 2 and new 3 gives the upgrade
                // notice, 3 to 2 gives the downgrade notice, and equal values show nothing.
                if (row.HasVersion(DataRowVersion.Original) && !value.Equals(row["EditionTypeID", DataRowVersion.Original]))
                {
                    int newSortOrder = Convert.ToInt32(_detail.EditionTypeDataView.Table.Rows.Find(value)["SortOrder"].ToString());
                    int originalSortOrder = Convert.ToInt32(_detail.EditionTypeDataView.Table.Rows.Find(row["EditionTypeID", DataRowVersion.Original])["SortOrder"].ToString());

                    if (newSortOrder > originalSortOrder)
                    {
                        MessageBoxHelper.ShowInformation(_ValidationError_Subscription_UpgradeMessage);
                    }
                    else if (newSortOrder < originalSortOrder)
                    {
                        MessageBoxHelper.ShowInformation(_ValidationError_Subscription_DowngradeMessage);
                    }
                }
            }

            // A non-US address whose ZIP+4 fails ValidateZip4 only shows a notice; validation
            // still passes.
            if (_detail.View.Table.Rows.Count > 0 && !(AddressHelper.IsCountry(_detail.View[0], Country.US, "country")) && !_detail.ValidateZip4())
            {
                //Inform users of exemption for Zip code.
                MessageBoxHelper.ShowInformation(AddressHelper.ToFourDigitExtensionError("specified"));
            }
            return true;
        }


        /// <summary>
        /// Connects Practice and Practice Fusion
        /// </summary>
        private bool LinkPracticeWithPracticeFusion(int practiceID)
        {
            // Null means the load failed and was already reported.
            DataSet data = GetPracticeIntegrationData(practiceID);
            if (data == null)
            {
                return false;
            }

            // Row 0 gets the auto-link ID and status "C", and its referral code is cleared.
            DataRow editRow = data.Tables[0].Rows[0];
            editRow["PracticeFusionID"] = _detail.PracticeFusionAutoLinkID;
            editRow["PracticeFusionStatus"] = "C"; //C: Complete

            //When linking, remove the referral code.
            editRow["ReferralCode"] = string.Empty;

            var broker = BrokerFactory.GetPracticeBroker();

            // Success with an empty dictionary means the link is complete. A non-empty dictionary
            // returns false without clearing the ID.
            GenericResponse<Dictionary<int, string>> response = broker.UpdatePracticeIntegrationDetail(data);
            if (!response.Success)
            {
                var errorMessage = string.Empty;
                if (!String.IsNullOrEmpty(response.BusinessViolation))
                {
                    errorMessage = response.BusinessViolation;

                }
                else if (!String.IsNullOrEmpty(response.SecurityViolation))
                {
                    errorMessage = response.SecurityViolation;

                }
                // The caller shows the generic link failure message.
                return false;
            }

            if (response.Response.Count == 0)
            {
                //Practice Fusion linking complete: remove AutoLinkID from the settings, and save them.
                ClearPracticeFusionAutoLinkID();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets Practice Integration data from service
        /// </summary>
        private DataSet GetPracticeIntegrationData(int practiceID)
        {
            // Reports a failure through ExceptionHandler and returns null; otherwise it returns
            // the service data.
            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();


            var result = broker.GetPracticeIntegrationDetail(practiceID);

            if (!result.Success)
            {
                ExceptionHandler.HandleException(new ApplicationException("Sorry, there was a problem with our database. Please contact technical support. [NewAccount.GetPracticeIntegrationData]"));

                return null;
            }

            return result.Data;

        }


        /// <summary>
        /// Since linking to PF is not necessary once practice has been created, we clear the link
        /// and save customer settings.
        /// </summary>
        private void ClearPracticeFusionAutoLinkID()
        {
            var broker = BrokerFactory.GetPracticeBroker();

            // Clears the control's ID so that a later save does not link again.
            _detail.PracticeFusionAutoLinkID = string.Empty;

            ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
            DataSet ds = new DataSet();
            // Copy is used because a DataTable can belong to only one DataSet, and this table
            // already sits behind the control's view.
            ds.Tables.Add(this._detail.CustomerSignupSettingsDataView.Table.Copy());

            customerBroker.UpdateSignupSettings(ds);
        }

        private void Event_PracticeManagement(object sender, EventArgs e)
        {
            // As in Save, the edits are pushed and validated before any activation task opens.
            _detail.SavePracticeDetail();

            if (!ValidateData(_data))
                return;
            Norvavo.Windows.Tasks.TaskRequest request;
            // A new practice always takes the Activate path, even though its row starts with
            // Active = 1.
            if ((bool)this._generalDV[0]["Active"] && this._editing)
            {

                request = new TaskRequest("Deactivate Detail");
                GeneralParameters parameters = new GeneralParameters();
                parameters.Add("TopicType", "Practice");
                parameters.Add("IdToDeactivate", this._practiceID);
                DataRow row = _data.Tables["PRACTICE"].Rows[0];
                parameters.Add("DeactivateLabel", Convert.ToString(row["Name"]));
                request.Parameters = parameters;
                request.RequestMode = RequestMode.Modal;
                request.ResultHandler += Detail_DeactivatePacticeResult;
                // The block reason is set before switching, but the task is only blocked if the
                // switch succeeds.
                BlockReason = "Please close the Deactivate Practice window first";
            }
            else
            {
                request = new TaskRequest("Activate Detail");
                GeneralParameters parameters = new GeneralParameters();
                parameters.Add("TopicType", "Practice");
                parameters.Add("IdToActivate", this._practiceID);
                DataRow row = _data.Tables["PRACTICE"].Rows[0];
                parameters.Add("ActivateLabel", Convert.ToString(row["Name"]));
                if (!this._editing)
                {
                    // A new practice passes the edition list so that the activate task can return
                    // a chosen subscription.
                    parameters.Add("ActivatePractice", this._detail.EditionTypeDataView);
                }
                request.Parameters = parameters;
                request.RequestMode = RequestMode.Modal;
                request.ResultHandler += Detail_ActivateProviderResult;
                BlockReason = "Please close the Activate Practice window first";
            }

            bool switchTo = this.OnSwitchTo(request);
            if (switchTo)
            {
                // The task stays blocked while the modal child task runs.
                Blocked = true;
                BlockTask = request.RunningTask;
            }
        }


        /// <summary>
        ///     Result handler for the Deactivate Detail task.
        /// </summary>
        private void Detail_DeactivatePacticeResult(object Sender, ResultEventArgs args)
        {
            // A cancelled deactivation does nothing. Otherwise the practice is saved, and a
            // successful save closes the task with _result set to true.
            if (!args.ResultObject.Success)
            {
                return;
            }
            else if (!this.Save())
            {
                ExceptionHandler.HandleValidationError("Practice was Deactivated.");

                return;
            }
            else
            {
                this._result = true;
                this.Close();
            }
        }

        /// <summary>
        ///     Result handler for the Activate Detail task.
        /// </summary>
        private void Detail_ActivateProviderResult(object Sender, ResultEventArgs args)
        {
            // A new practice takes its subscription from the result and activates. An existing
            // practice reactivates, with the provider from the result if one was given.
            if (!args.ResultObject.Success)
            {
                return;
            }

            //Subscribe Activate
            if (!this._editing)
            {
                // The subscription is written into the row before Activate_Practice saves it,
                // which meets ValidateData's edition rule.
                int subscription = (int)((HashtableResultObject)args.ResultObject).Hashtable["ActivatePracticeSubscription"];

                _generalDV[0]["EditionTypeID"] = subscription;

                //If we don't have a subscription result then we don't need to do anything.
                if (subscription < 1)
                {
                    // A subscription below 1 stops here, with nothing saved or activated.
                    ExceptionHandler.HandleValidationError("Please pick a subscription edition");

                    return;
                }
                else if (args.ResultObject.Success)
                {
                    this.Activate_Practice();
                }
            }

            else
            {

                // Stays -1 when the result carries no ReactivatePracticeProvider key.
                int providerID = -1;
                //Reactivate Practices Master Provider
                if (((HashtableResultObject)args.ResultObject).Hashtable.ContainsKey("ReactivatePracticeProvider"))
                {
                    providerID = (int)((HashtableResultObject)args.ResultObject).Hashtable["ReactivatePracticeProvider"];
                }

                if (args.ResultObject.Success)
                {
                    this.Activate_Practice(providerID);
                }
            }
        }
    }
}
