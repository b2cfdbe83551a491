/*
 * Loads, edits and saves one insurance plan record, either through the shared brokers or the
 * practice brokers, chosen by a configuration flag. The constructor wires the detail control's
 * events. OnLoadTask fills a DataSet whose INSURANCEPLAN table holds the plan as row 0. Event_Save
 * validates that row, runs a blocking duplicate check and sends the whole DataSet back, then
 * closes. OnUnload reports the outcome and the plan row to the caller. While a new plan is typed
 * in, company-name and address changes start background duplicate checks, and HandleDuplicate
 * decides whether a reported match is still current and not already announced.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
    /// <summary>
    /// Insurance Plan detail
    /// </summary>
    [TaskName("Insurance Plan Detail")]
	[HelpTopicId("16")]
    [HelpTopicId("77", HelpTopicIdType.Memo)]
    public class PlanDetailTask : GenericDetailTaskController
    {
        #region Private Variables
        /// <summary>
        /// Shown by HandleDuplicate; while a save is in progress the box offers OK and Cancel,
        /// otherwise only OK.
        /// </summary>
        const string DUPLICATE_INSURANCE_PLAN_WARNING = "Warning: You may be entering a duplicate insurance plan.  There is a prior insurance plan with the same address that is already associated with this insurance company.";
        /// <summary>
        /// Run through AppearanceManager.RebrandString once per instance and handed to the
        /// control's SetReadOnly when an edited plan is linked to a subscribed record.
        /// </summary>
        readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString("This record is read only as it is a Norvavo Subscribed record");
        /// <summary>
        /// The same control instance is also stored in the base _control field by the constructor.
        /// </summary>
        private PlanDetailControl _detail;

        private BindingContext _bindingContext = null;
        /// <summary>
        /// Holds the broker response; every method treats row 0 of its INSURANCEPLAN table as the
        /// plan, and the whole set is sent on save. Stays null if population fails, which makes
        /// ValidateData report "Invalid data".
        /// </summary>
        private DataSet _data = null;
        private DataView _planDV = null;
        /// <summary>
        /// Taken from the control after population; the handlers check Position &gt;= 0 before
        /// touching its current row.
        /// </summary>
        private CurrencyManager _planDataBM;

        private DuplicateChecker<InsuranceFields> _duplicateChecker;
        /// <summary>
        /// The fields of the last reported duplicate; used to skip repeat background checks and
        /// repeat warnings for the same match.
        /// </summary>
        private InsuranceFields _lastDuplicate;

        private string _planName = string.Empty;
        /// <summary>
        /// For a new plan this becomes 0 after population, the ID given to the unsaved row.
        /// </summary>
        private int _planID = -1;
        /// <summary>
        /// -1 means no practice; _usePracticeID is derived from it in OnLoadTask.
        /// </summary>
        private int _practiceID = -1;
        /// <summary>
        /// Set true only after a successful update, and reported to the caller in OnUnload.
        /// </summary>
        private bool _result;
        private bool _useSharedData;
        private bool _usePracticeID = false;
        /// <summary>
        /// True only inside Event_Save's try block, so the duplicate warning offers Cancel only
        /// during a save.
        /// </summary>
        private bool _saving;
        #endregion //Private Variables

        #region Public Methods
        /// <summary>
        /// Constructor with practice ID, plan ID and editing flag.
        /// </summary>
        /// <param parameterName="practiceID"></param>
        /// <param parameterName="planID"></param>
        /// <param parameterName="editing">
        ///		True if task is editing an existing plan, 
        ///		False if task is creating a new plan.
        ///	</param>
        public PlanDetailTask(int practiceID, int planID, bool editing)
        {
            _practiceID = practiceID;
            _planID = planID;
            _editing = editing;

            // The detail control is created here so its events can be wired before the task loads.
            _control = _detail = new PlanDetailControl();
            _detail.Editing = _editing;
            _detail.Save += new EventHandler(Event_Save);
			// Ctrl+S routes to the same Event_Save handler as the control's Save event.
			RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += new EventHandler(Event_Cancel);
            _detail.SelectInsuranceCompany += new EventHandler(Detail_SelectInsuranceCompany);
            _detail.ShowInsuranceCompany += new EventHandler(Detail_ShowInsuranceCompany);
            _detail.DeleteInsuranceCompany += new EventHandler(Detail_DeleteInsuranceCompany);
        }
        #endregion //Public Methods

        /* Private Methods */

        /// <summary>
        ///     Overriding post OnLoadTask handler
        /// </summary>
        public override void OnLoadTask()
        {
            // Defaults to locking reviewed plans; it is only cleared when the permission check
            // succeeds and grants CanModifyReviewedPlans.
            var showReviewedPlanWarning = true;
            try
            {
                // A missing or non-boolean setting throws, and the empty catch leaves
                // _useSharedData false, so the practice brokers are used.
                _useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(this.getConfiguration(), "useSharedData"));
            }
            catch {}

            try
            {
                // Any practice ID of 0 or more counts, e.g. -1 gives false and 5 gives true.
                _usePracticeID = _practiceID > -1;
            }
            catch {}

            try
            {
                // If the permission check throws, showReviewedPlanWarning keeps its default of
                // true and reviewed plans stay locked.
                showReviewedPlanWarning = !SystemSettingsController.HasPermission(SecurityPermission.CanModifyReviewedPlans);
            }
            catch {}

            _detail.UseSharedData = _useSharedData;
            _detail.LockReviewedPlans = showReviewedPlanWarning;

            // The checker is created before the control's change events are subscribed, because
            // both of those handlers call into it.
            _duplicateChecker = new InsurancePlanDuplicateChecker(_practiceID, _useSharedData);
            _duplicateChecker.DuplicateDetected += DuplicateChecker_DuplicateDetected;

            _detail.AddressValidated += Detail_AddressValidated;
            _detail.InsuranceCompanyTextChanged += Detail_InsuranceCompanyTextChanged;

            // The two populate methods follow the same steps against different brokers; only the
            // practice path applies the read-only check, the practice-specific overload and the
            // enrollment statuses.
            if (_useSharedData)
            {
                PopulateSharedDetail();
            }
            else
            {
                PopulateDetail();
            }

            // Read only after population has assigned the control's data sources.
            _bindingContext = _detail.BindingContext;
            _planDataBM = _detail.BindingManager;

            if (_editing)
            {
                // Each ampersand in the name is doubled, e.g. plan "A&B" with ID 42 gives "Edit
                // Insurance Plan - A&&B (42)". If loading failed, _planName is still empty and
                // only the base title is shown.
                SetTitle("Edit Insurance Plan" +
                         (_planName.Length > 0
                              ? " - " + _planName.Replace("&", "&&") + " (" + _planID + ")"
                              : ""));
            }
            else
            {
                SetTitle("New Insurance Plan");
            }

            try
            {
                // The cast throws when _data is null, the row is missing, or the value is not a
                // bool; the catch then leaves the scope control as it is. New practice plans store
                // CanChangeScope as practiceID > 0.
                var canChange = (bool)_data.Tables["INSURANCEPLAN"].Rows[0]["CanChangeScope"];
                _detail.ToggleScope(canChange);
            }
            catch
            {
                // Don't toggle scope
            }
        }

        /// <summary>
        ///     Overriding OnUnload event handler
        /// </summary>
        protected override void OnUnload()
        {
            // The checker is disposed before the result is reported to the caller.
            _duplicateChecker.Dispose();

            DataRowView row = null;
            // When editing, the row is the current row of the control's binding for
            // PlanDataSource; for a new plan it is row 0 of the default view. If nothing was
            // loaded, row stays null.
            if (_data != null && _editing)
            {
                row = _detail.BindingContext[_detail.PlanDataSource].Current as DataRowView;
            }
            else if (_data != null)
            {
                row = _data.Tables["INSURANCEPLAN"].DefaultView[0];
            }
            // _result is true only if Event_Save completed an update before this unload.
            OnResult(new DataRowViewResultObject(_result, row));
            base.OnUnload();
        }

        /// <summary>
        /// Populates the plan detail.
        /// </summary>
        void PopulateDetail()
        {
            try
            {
                // The wait cursor is reset in the finally block, including on each early return
                // below.
                Cursor.Current = Cursors.WaitCursor;
                IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();
                IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
                // The provider number types and group number types must both load; if either
                // request fails, population stops before the plan is fetched and _data stays null.
                QueryServiceResponse providerResponse = generalBroker.GetProviderNumberTypes();
                DataView providerTypesDV;

                if (!providerResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(providerResponse, "", false);
                    return;
                }
                providerTypesDV = providerResponse.Data.Tables["PROVIDERNUMBERTYPES"].DefaultView;

                QueryServiceResponse groupResponse = generalBroker.GetGroupNumberTypes();

                if (!groupResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(groupResponse, "", false);
                    return;
                }
                DataView groupTypesDV = groupResponse.Data.Tables["GROUPNUMBERTYPES"].DefaultView;

                if (_editing)
                {
                    QueryServiceResponse response;
                    // When a practice ID was given, the plan is fetched with the overload that
                    // also takes that practice ID.
                    if (_usePracticeID)
                    {
                        response = broker.GetInsurancePlanDetail(_planID, _practiceID);
                    }
                    else
                    {
                        response = broker.GetInsurancePlanDetail(_planID);
                    }

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        return;
                    }
                    _data = response.Data;
                    // A plan linked to a subscribed record (non-null
                    // NorvavoInsuranceCompanyPlanID) is shown read-only.
                    if (_data.Tables["INSURANCEPLAN"].Rows[0]["NorvavoInsuranceCompanyPlanID"] != DBNull.Value)
                    {
                        // Only the warning text is passed; the control decides which fields become
                        // read-only.
                        _detail.SetReadOnly(_ReadOnlyNorvavoRecord);
                    }
                    _planDV = _data.Tables["INSURANCEPLAN"].DefaultView;
                    // Kept for the window title set in OnLoadTask.
                    _planName = _data.Tables["INSURANCEPLAN"].Rows[0]["PlanName"].ToString();
                }
                else
                {
                    CreateServiceResponse response = broker.CreateInsurancePlanDetail();

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        return;
                    }

                    // A new plan starts from the broker's blank schema, and one new row is filled
                    // with starting values before it is added.
                    _data = response.BlankData;
                    _planDV = _data.Tables["INSURANCEPLAN"].DefaultView;
                    _planDV.Table.SetNotNullableDefaults();
                    DataRow newRow = _planDV.Table.NewRow();

                    // ID 0 marks the row as unsaved; Event_Save replaces it with the ID the update
                    // returns.
                    newRow["InsuranceCompanyPlanID"] = 0;
                    newRow["PlanName"] = "";
                    // Uses the codes listed by GetReviewCodeData: "" (Practice Specific) when a
                    // practice is given, "R" (All Practices) otherwise.
                    newRow["ReviewCode"] = _usePracticeID ? "" : "R";
                    newRow["EClaimsAccepts"] = false;
                    newRow["EClaimsDisable"] = false;
                    newRow["ApprovalStatus"] = "";
                    newRow["BillSecondaryInsurance"] = false;
                    newRow["InsuranceCompanyName"] = "";
                    // Scope can be changed only for a practice ID above 0, so practice 0 gets
                    // false even though _usePracticeID is true.
                    newRow["CanChangeScope"] = (_practiceID > 0);
                    newRow["InsuranceCompanyPlanGuid"] = Guid.NewGuid();
                    // The practice columns are filled only for a practice-scoped plan; otherwise
                    // they keep whatever the blank schema and the defaults give them.
                    if (_usePracticeID)
                    {
                        newRow["PracticeID"] = _practiceID;
                        newRow["CreatedPracticeID"] = _practiceID;
                    }
                    _planDV.Table.Rows.Add(newRow);

                    // Reads back the 0 stored above, so _planID is 0 for every new plan.
                    _planID = (int)newRow["InsuranceCompanyPlanID"];
                }
                IGeneralBroker gBroker = BrokerFactory.GetGeneralBroker();
                // Unlike the lookups above, a failure here is reported but population goes on,
                // leaving the statuses out of _data.
                providerResponse = gBroker.GetEClaimsEnrollmentStatuses();
                if (providerResponse.Success)
                {
                    _data.Merge(providerResponse.Data.Tables["ECLAIMSENROLLMENTSTATUSES"]);
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(providerResponse, "", false);
                }
                _detail.ReviewCodesDataSource = GetReviewCodeData();
                _detail.PlanDataSource = _planDV;
                // Only this path gives the control the whole DataSet; the shared path sets just
                // the plan view.
                _detail.PlanDataSet = _data;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The shared-data counterpart of PopulateDetail. It has no practice-scoped fetch and no
        /// read-only check, gives new rows review code "R" with fewer defaults, and loads no
        /// enrollment statuses.
        /// </summary>
        void PopulateSharedDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();
                ISharedGeneralBroker generalBroker = BrokerFactory.GetSharedGeneralBroker();
                QueryServiceResponse providerResponse = generalBroker.GetProviderNumberTypes();
                DataView providerTypesDV;

                if (!providerResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(providerResponse, "", false);
                    return;
                }
                providerTypesDV = providerResponse.Data.Tables["PROVIDERNUMBERTYPES"].DefaultView;

                QueryServiceResponse groupResponse = generalBroker.GetGroupNumberTypes();

                if (!groupResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(groupResponse, "", false);
                    return;
                }
                DataView groupTypesDV = groupResponse.Data.Tables["GROUPNUMBERTYPES"].DefaultView;

                if (_editing)
                {
                    QueryServiceResponse response = broker.GetInsurancePlanDetail(_planID);

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        return;
                    }
                    _data = response.Data;

                    _planDV = _data.Tables["INSURANCEPLAN"].DefaultView;
                    DataRow row = _data.Tables["INSURANCEPLAN"].Rows[0];

                    _planName = row["PlanName"].ToString();
                }
                else
                {
                    CreateServiceResponse response = broker.CreateInsurancePlanDetail();

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        return;
                    }

                    _data = response.BlankData;
                    _planDV = _data.Tables["INSURANCEPLAN"].DefaultView;
                    _planDV.Table.SetNotNullableDefaults();
                    DataRow newRow = _planDV.Table.NewRow();

                    newRow["InsuranceCompanyPlanID"] = 0;
                    newRow["PlanName"] = "";
                    newRow["ReviewCode"] = "R";
                    newRow["EClaimsAccepts"] = false;
                    newRow["EClaimsDisable"] = false;
                    newRow["ApprovalStatus"] = "";
                    newRow["BillSecondaryInsurance"] = false;
                    _planDV.Table.Rows.Add(newRow);

                    _planID = (int)newRow["InsuranceCompanyPlanID"];
                }
                _detail.ReviewCodesDataSource = GetReviewCodeData();
                _detail.PlanDataSource = _planDV;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A fixed two-row lookup: "" means Practice Specific and "R" means All Practices, matching
        /// the codes written to ReviewCode elsewhere.
        /// </summary>
        DataTable GetReviewCodeData()
        {
            return new DataTable {Columns = {"Code", "Name"}, Rows = {{"", "Practice Specific"}, {"R", "All Practices"}}};
        }

        #region Event handlers

        /// <summary>
        /// Event handler for saving data.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="args">Event class</param>
        void Event_Save(object sender, EventArgs args)
        {
            // Runs before ValidateData, which reads the plan row directly.
            _detail.SavePlanDetail();
            ArrayList error;
            // On failure the errors are shown and the method returns before _saving is set, so no
            // duplicate prompt or update happens.
            if (!ValidateData(out error))
            {
                DisplayErrors(error);
                return;
            }

            try
            {
                // Set before the duplicate check so a warning shown now offers Cancel; the finally
                // block clears it.
                _saving = true;
                Cursor.Current = Cursors.WaitCursor;

                // Only Cancel stops the save; OK or None (no duplicate, or one already reported)
                // let the update go ahead.
                if (CheckForDuplicateOnSave() == DialogResult.Cancel)
                {
                    return;
                }

                UpdateServiceResponse response;
                if (_useSharedData)
                {
                    ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();
                    response = broker.UpdateInsurancePlanDetail(_data);
                }
                else
                {
                    IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();
                    response = broker.UpdateInsurancePlanDetail(_data);
                }
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return;
                }
                // Writing the generated ID into row 0 lets the row handed to the caller in
                // OnUnload carry the saved plan's ID.
                _data.Tables["INSURANCEPLAN"].Rows[0]["InsuranceCompanyPlanID"] = response.GeneratedID;
                _result = true;
                // Closing unloads the task, which reports the result through OnUnload.
                Close();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                _saving = false;
            }
        }

        /// <summary>
        /// Event handler for canceling task.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="args">Event class</param>
        void Event_Cancel(object sender, EventArgs args)
        {
            Close();
        }

        /// <summary>
        /// Event handler for selecting an insurance company.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="e">An EventArgs</param>
        void Detail_SelectInsuranceCompany(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Insurance Company Selector";
            request.RequestMode = RequestMode.Selector;
            // The selector receives this task's name and the plan ID; its answer arrives through
            // Detail_SelectInsuranceCompany_Result.
            request.Parameters = new SelectorParameters(TaskName, _planID);
            request.ResultHandler = Detail_SelectInsuranceCompany_Result;
            bool replaced = OnSwitchTo(request);
            // When the selector replaces this task, this task stays blocked until the result
            // handler clears Blocked.
            if (replaced)
            {
                Blocked = true;
                BlockReason = "Please finish selecting an insurance company";
                BlockTask = request.RunningTask;
            }
        }

        /// <summary>
        /// Event handler for getting results from the selector.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="args">Event class</param>
        void Detail_SelectInsuranceCompany_Result(object sender, ResultEventArgs args)
        {
            // Unblocked first, so a cancelled or failed selection still releases the task.
            Blocked = false;
            if (!(args.ResultObject is DataRowViewResultObject) || !((DataRowViewResultObject)args.ResultObject).Success)
            {
                return;
            }
            else
            {
                DataRowView row = ((DataRowViewResultObject)args.ResultObject).DataRowView;
                if (0 <= _planDataBM.Position)
                {
                    // Writes go to table row 0 directly rather than through the binding manager's
                    // current row; Position is only checked to make sure a row exists.
                    DataRow planRow = _planDV.Table.Rows[0];
                    if (planRow != null)
                    {
                        planRow["InsuranceCompanyID"] = row["InsuranceCompanyID"];
                        planRow["InsuranceCompanyName"] = row["InsuranceCompanyName"];
                        // A company with a blank review code (after trimming) and a creating
                        // practice makes the plan practice-specific with scope locked. For
                        // example, a company created by practice 12 fills PracticeID and
                        // CreatedPracticeID with 12, but only when the plan has no PracticeID yet.
                        if (row["ReviewCode"].ToString().Trim().Equals("") && row["CreatedPracticeID"] != DBNull.Value)
                        {
                            _detail.ToggleScope(false);
                            planRow["ReviewCode"] = "";
                            int createdPid = -1;
                            int.TryParse(row["CreatedPracticeID"].ToString(), out createdPid);
                            if (createdPid != -1 && planRow["PracticeID"] == DBNull.Value)
                            {
                                planRow["PracticeID"] = createdPid;
                                planRow["CreatedPracticeID"] = createdPid;
                            }
                        }
                        else if (row["ReviewCode"].ToString().Equals("R") && _practiceID == -1)
                        {
                            _detail.ToggleScope(false);
                            planRow["ReviewCode"] = "R";
                        }
                        else if (_practiceID != -1)
                        {
                            _detail.ToggleScope(true);
                        }
                        // Refresh makes bound controls show the values written straight into the
                        // row.
                        _planDataBM.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for showing an insurance company.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="e">An EventArgs</param>
        void Detail_ShowInsuranceCompany(object sender, EventArgs e)
        {
            // Nothing opens when there is no current row, the company ID is null, or the ID is not
            // positive, e.g. a new plan with no company chosen.
            if (0 > _planDataBM.Position) return;

            DataRowView row = _planDataBM.Current as DataRowView;
            if (null == row || DBNull.Value == row["InsuranceCompanyID"]) return;

            int companyID = (int)row["InsuranceCompanyID"];
            if (companyID > 0)
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = "Insurance Company Detail";
                request.RequestMode = RequestMode.Force;
                request.ResultHandler = Detail_ShowInsuranceCompany_Result;
                // The detail task is opened for this company ID in Force mode; any change comes
                // back through Detail_ShowInsuranceCompany_Result.
                request.Parameters = new SimpleDetailParameters(companyID, true);
                bool replaced = OnSwitchTo(request);
                if (replaced)
                {
                    Blocked = true;
                    BlockReason = "Please close the Insurance Company Detail window first.";
                    BlockTask = request.RunningTask;
                }
            }
        }

        /// <summary>
        /// Event handler for getting results from the detail form.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="args">Event class</param>
        void Detail_ShowInsuranceCompany_Result(object sender, ResultEventArgs args)
        {
            // Unblocked before the result is checked, so closing the detail without success still
            // releases this task.
            Blocked = false;

            DataRowViewResultObject dataRowResult = args.ResultObject as DataRowViewResultObject;
            if (dataRowResult == null || !dataRowResult.Success)
            {
                return;
            }
            else
            {
                DataRowView row = dataRowResult.DataRowView;
                if (0 > _planDataBM.Position) return;

                DataRowView planRow = _planDataBM.Current as DataRowView;
                if (planRow == null) return;

                // Only the company name is copied back; the plan's InsuranceCompanyID is left as
                // it was.
                planRow["InsuranceCompanyName"] = row["InsuranceCompanyName"];
                _planDataBM.Refresh();
            }
        }

        /// <summary>
        /// Event handler for deleting an insurance company.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="e">An EventArgs</param>
        void Detail_DeleteInsuranceCompany(object sender, EventArgs e)
        {
            if (0 > _planDataBM.Position) return;

            DataRowView row = _planDataBM.Current as DataRowView;
            if (row == null) return;

            // A null company ID makes ValidateData report that an insurance company must be
            // selected, so a plan cannot be saved without one.
            row["InsuranceCompanyID"] = DBNull.Value;
            row["InsuranceCompanyName"] = "";

            _planDataBM.Refresh();
        }

        void Detail_InsuranceCompanyTextChanged(object sender, EventArgs e)
        {
            // Both the name change and the address validation start the same background check,
            // which returns at once when editing.
            CheckForDuplicateAsync();
        }

        void Detail_AddressValidated(object sender, EventArgs e)
        {
            CheckForDuplicateAsync();
        }

        void DuplicateChecker_DuplicateDetected(object sender, DuplicateEventArgs<InsuranceFields> e)
        {
            // Only the reported fields are passed on; the dialog result of a background warning is
            // not used.
            HandleDuplicate(e.Fields);
        }

        DialogResult HandleDuplicate(InsuranceFields fields)
        {
            // Compares the reported match with the plan's current row; a report that no longer
            // matches, because the user changed the name or address since the check started, is
            // dropped.
            InsuranceFields insuranceFields = GetInsuranceFields();
            InsuranceFields lastDuplicate = _lastDuplicate;
            // The last duplicate is replaced before any check below, so even a stale or dropped
            // report becomes the new reference for suppression.
            _lastDuplicate = fields;

            // The name must match exactly here, while the repeat test below ignores case.
            if (!fields.Address.Equals(insuranceFields.Address) || fields.Name != insuranceFields.Name)
            {
                return DialogResult.None;
            }

            // A match on the plan's own ID is not a duplicate.
            if (fields.ID == _planID)
            {
                return DialogResult.None;
            }

            // Shows the warning only if there was no earlier report, or the address changed, or
            // the name differs from the earlier report ignoring case. Otherwise the same duplicate is
            // treated as already reported, so the same match is not announced again while the user
            // types.
            if (lastDuplicate == null || !lastDuplicate.Address.Equals(fields.Address) ||
                !lastDuplicate.Name.Equals(fields.Name, StringComparison.OrdinalIgnoreCase))
            {
                DialogResult result;
                // The normal cursor is shown while the box is open, since Event_Save has set the
                // wait cursor; the cursor scope ends when the box closes.
                using(new CursorScope(Cursors.Default))
                {
                    result = MessageBoxHelper.ShowInformation(DUPLICATE_INSURANCE_PLAN_WARNING, _saving ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK);
                }
                return result;
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Check for a duplicate insurance plan as information changes.
        /// </summary>
        void CheckForDuplicateAsync()
        {
            // Background checks run only for new plans; existing plans are checked only on save.
            if (_editing) return;

            InsuranceFields fields = GetInsuranceFields();
            // No new query is started while the name and address still equal the last reported
            // duplicate; that match was already handled.
            if (_lastDuplicate == null || !_lastDuplicate.Address.Equals(fields.Address) ||
                _lastDuplicate.Name != fields.Name)
            {
                _duplicateChecker.CheckForDuplicateAsync(fields);
            }
        }

        DialogResult CheckForDuplicateOnSave()
        {
            // Make sure we won't display the messagebox twice when checking on save
            _duplicateChecker.DuplicateDetected -= DuplicateChecker_DuplicateDetected;
            try
            {
                // Queued background checks are dropped before the blocking check, while the
                // handler is detached.
                _duplicateChecker.AbortPendingItems();
                var fields = GetInsuranceFields();
                // Only a positive ID counts as a duplicate; 0 or less lets the save proceed with
                // DialogResult.None.
                int duplicateId = _duplicateChecker.CheckForDuplicate(fields);
                // If we found a duplicate, let the user decide whether to proceed.
                if (duplicateId > 0)
                {
                    // The current fields go through the same rules as a background report, so a
                    // match already announced while typing is not announced again here.
                    return HandleDuplicate(fields);
                }
            }
            finally
            {
                // Reattached in finally, so background checks work again even if the blocking
                // check throws.
                _duplicateChecker.DuplicateDetected += DuplicateChecker_DuplicateDetected;
            }
            return DialogResult.None;
        }

        InsuranceFields GetInsuranceFields()
        {
            // Only the company name and five address parts are filled; ToString turns DBNull
            // values into empty strings.
            DataRow row = _data.Tables["INSURANCEPLAN"].Rows[0];
            InsuranceFields insCmpyFields = new InsuranceFields();
            insCmpyFields.Name = row["InsuranceCompanyName"].ToString();
            insCmpyFields.Address = new AutoAddress {AddressLine1 = row["AddressLine1"].ToString(), AddressLine2 = row["AddressLine2"].ToString(), City = row["City"].ToString(), State = row["State"].ToString(), ZipCode = row["ZipCode"].ToString()};
            return insCmpyFields;
        }

        bool ValidateData(out ArrayList errorMessages)
        {
            // Every check runs and adds its message, e.g. a row with no company and an empty name
            // gives two messages and returns false.
            ArrayList errorMessagesArray = new ArrayList();

            if ((_data == null) || !_data.Tables.Contains("INSURANCEPLAN") ||
                (_data.Tables["INSURANCEPLAN"].Rows.Count < 1))
                errorMessagesArray.Add("Invalid data");
            else
            {
                DataRow row = _data.Tables["INSURANCEPLAN"].Rows[0];

                {
                    object obj = row["InsuranceCompanyID"];
                    // DBNull is not an int, so a cleared or unset company fails this check.
                    if ((obj == null) || (typeof (int) != obj.GetType()))
                        errorMessagesArray.Add(
                            "Sorry, you must select an Insurance Company to continue.");
                }

                {
                    object obj = row["PlanName"];
                    // An empty name fails, but a name of only spaces passes.
                    if ((obj == null) || (typeof (string) != obj.GetType()) || (0 == ((string) obj).Length))
                    {
                        errorMessagesArray.Add("Sorry, the Insurance plan name is required.");
                        _detail.SetFocusToPlanName();
                    }
                }

                if (!ValidateInsurancePlanAddress(row))
                {
                    errorMessagesArray.Add("Sorry, you must enter a complete address");
                    _detail.SetFocusToAddress();
                }
            }

            errorMessages = errorMessagesArray;
            return (0 == errorMessagesArray.Count);
        }

        /// <summary>
        /// Each column is read into an AutoAddress, with null becoming an empty string and DBNull
        /// becoming empty through ToString; whether the address counts as complete is up to
        /// AutoAddress.IsComplete.
        /// </summary>
        internal static bool ValidateInsurancePlanAddress(DataRow planRow)
        {
            AutoAddress plan = new AutoAddress {
                AddressLine1 = planRow["AddressLine1"] != null ? planRow["AddressLine1"].ToString() : string.Empty,
                AddressLine2 = planRow["AddressLine2"] != null ? planRow["AddressLine2"].ToString() : string.Empty,
                City = planRow["City"] != null ? planRow["City"].ToString() : string.Empty,
                State = planRow["State"] != null ? planRow["State"].ToString() : string.Empty,
                ZipCode = planRow["ZipCode"] != null ? planRow["ZipCode"].ToString() : string.Empty,
            };

            return plan.IsComplete;
        }

        void DisplayErrors(ArrayList errorMessages)
        {
            string messages = "";
            // Each message ends with a newline, e.g. two errors give "A\nB\n", and the control
            // shows the joined text.
            foreach (string message in errorMessages)
            {
                messages += message + "\n";
            }

            _detail.DisplayErrorMessage = messages;
        }
        #endregion
    }
}
