/*
 * Edits one policy row of the caller's DataView inside the caller's BindingContext, so the row at
 * the currency manager's position is the row being changed. The constructor builds the detail
 * control, wires its events and binds it. OnLoadTask enables eligibility and the audit log, and
 * the first activation of a new policy opens the modal plan selector. Detail_Save validates and
 * sets _result, and OnUnload turns _result into EndCurrentEdit or CancelCurrentEdit before handing
 * the row back. Eligibility checks are added to or removed from the separate _eligibilityData view
 * that the caller passes in.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    /// <summary>
    /// One insurance policy of a case, edited in place: the caller's policy view at its binding
    /// position (a new row the caller added, or an existing one). Save ends the edit and Cancel
    /// undoes it; the caller saves the case. Read-only callers only look.
    /// </summary>
    [TaskName("Insurance Policy Detail")]
    public class InsurancePolicyDetailTaskController : InsurancePolicyDetailBaseTask
    {
        /// <summary>
        /// The placeholders are filled with the customer id, practice id, auditType, policy id and
        /// the local time zone's standard name, in that order.
        /// </summary>
        private const string AUDIT_LOG_URL_FORMAT = "/audit/page/{0}/{1}/{2}/{3}?TimeZone={4}";
        private const string _ValidationError_Insurance = "Please select an Insurance Company.";
        private const string _ValidationError_SSNIncorrectLength = "The SSN you provided is not the correct length. SSNs must have 9 digits.";

        private readonly DataView _data;
        private readonly DataView _eligibilityData;
        private readonly BindingContext _bindingContext;
        /// <summary>
        /// _result stays false unless a save passes validation, so Cancel or any other close
        /// discards the edit.
        /// </summary>
        private bool _result;
        /// <summary>
        /// This flag is cleared after the first activation, so the plan selector opens at most
        /// once.
        /// </summary>
        private bool _firstTimeActivate = true;

        public InsurancePolicyDetailTaskController(DataView data, DataView eligibilityData, BindingContext bindingContext, bool editing, bool readOnly)
        {
            _data = data;
            _eligibilityData = eligibilityData;
            _bindingContext = bindingContext;
            _editing = editing;

            // The same control serves as the task's displayed control (_control) and as the typed
            // detail view.
            _control = _detail = new InsurancePolicyDetailControl(false, readOnly);
            _detail.Editing = editing;
            _detail.Save += Detail_Save;
            _detail.Cancel += delegate { Close(); };
            // Ctrl+S runs the same validation as the Save button.
            RegisterShortcut(new ShortcutEntry(new EventHandler(Detail_Save), Shortcut.CtrlS, typeof(SaveButton)));
            _detail.SelectInsurancePlan += delegate { StartInsurancePlanSelectorTask(); };
            _detail.ShowInsurancePlan += Detail_ShowInsurancePlan;
            _detail.EligibilityTabSelected += Detail_EligibilityTabSelected;
            _detail.DoEligibilityCheck += Detail_DoEligibilityCheck;
            _detail.ViewEligibilityCheck += Detail_ViewEligibilityCheck;
            _detail.DeleteEligibilityCheck += Detail_DeleteEligibilityCheck;

            BindGeneral();
            BindData();
        }

        private DataRowView Current
        {
            // The row is read fresh each time from the caller's currency manager, so it always
            // follows the caller's current position.
            get { return _bindingContext[_data].Current as DataRowView; }
        }

        private void BindData()
        {
            // The patient and guarantor fill the insured's fields; the caller's set holds them.
            DataSet set = _data.Table.DataSet;
            _detail.BindingContext = _bindingContext;
            // When the view has no DataSet or the set lacks the table, an empty DataView is used,
            // so the control always receives a view.
            _detail.PatientData = set != null && set.Tables.Contains("PATIENT") ? set.Tables["PATIENT"].DefaultView : new DataView();
            _detail.GuarantorData = set != null && set.Tables.Contains("PATIENTGUARANTOR") ? set.Tables["PATIENTGUARANTOR"].DefaultView : new DataView();
            _detail.Data = _data;
            UpdateInsuranceProgramType(Current);

            // The help topic and the "Edit"/"Add" title follow _editing as passed by the caller.
            HelpTopicId = _editing ? editHelpTopicID : newHelpTopicID;
            SetTitle((_editing ? "Edit" : "Add") + " Insurance Policy");
        }

        public override void OnLoadTask()
        {
            PracticeController practice = Section as PracticeController;
            // Eligibility is off when the section is not a PracticeController or the feature is
            // not allowed.
            _detail.AllowEligibility = practice != null && practice.SoftwareFeatures.AllowFeature(SoftwareFeature.EligibilityRequestProcessing);
            // The audit log is attached only for an existing policy, and only when the user may
            // view audit logs.
            if (_editing && SystemSettingsController.HasPermission(SecurityPermission.AuditLogView))
                CreateAuditLogPlugin();
            base.OnLoadTask();
        }

        public override void OnTaskActivated()
        {
            // The flag is reset first, so focus moves to the policy field only once.
            if (_setInsurancePolicyFocus)
            {
                _setInsurancePolicyFocus = false;
                _detail.InsurancePolicyFocus();
            }
            // A new policy starts with choosing its plan, once.
            if (_firstTimeActivate && !_editing)
                StartInsurancePlanSelectorTask();
            // The flag is cleared even when editing, so reactivation after the selector closes
            // never opens it again.
            _firstTimeActivate = false;
            base.OnTaskActivated();
        }

        protected override void OnUnload()
        {
            try
            {
                // For example, after a valid save the row's changes are committed to the caller's
                // view; after Cancel they are rolled back, and a newly added row is dropped.
                if (_result)
                    _bindingContext[_data].EndCurrentEdit();
                else
                    _bindingContext[_data].CancelCurrentEdit();
                // The result is reported in both cases, carrying the success flag and the current
                // row.
                OnResult(new DataRowViewResultObject(_result, Current));
            }
            catch (Exception ex)
            {
                // Failures are swallowed, so base.OnUnload still runs.
                ExceptionHandler.HandleExceptionSilent(ex);
            }
            base.OnUnload();
        }

        private void Detail_Save(object sender, EventArgs e)
        {
            string message = string.Empty;
            // Trim makes a plan name made only of spaces count as missing.
            if (_detail.Insurance.Text.Trim().Length < 1)
                message += _ValidationError_Insurance + "\n";
            // For example, "12345678" (8 characters) fails, while an empty SSN passes because it
            // is optional.
            if (!string.IsNullOrEmpty(_detail.SSN) && _detail.SSN.Length != 9)
                message += _ValidationError_SSNIncorrectLength + "\n";
            // The message is assigned even when empty, which clears the text of an earlier failed
            // attempt.
            _detail.DisplayMessage = message;
            if (message.Length > 0)
                return;

            // Setting _result before Close is what makes OnUnload commit the edit.
            _result = true;
            Close();
        }

        private void StartInsurancePlanSelectorTask()
        {
            TaskRequest request = new TaskRequest("Insurance Plan Selector");
            request.RequestMode = RequestMode.Modal;
            request.Parameters = new SelectorParameters(TaskName, -1, "Insurance Policy");
            request.ResultHandler = Detail_SelectInsurancePlan_Result;
            // The editor stays blocked behind the selector only when the switch succeeded.
            if (OnSwitchTo(request))
            {
                Blocked = true;
                BlockReason = "Please close the Select Insurance Plan window first";
                BlockTask = request.RunningTask;
            }
        }

        #region Eligibility

        private void Detail_EligibilityTabSelected(object sender, EventArgs e)
        {
            // Without an eligibility view the tab is left unfilled.
            if (_eligibilityData == null)
                return;
            _detail.EligibilityDataSource = _eligibilityData;
            // The column definitions are reloaded from the named resource every time the tab is
            // selected.
            _detail.EligibilityColumns = EligibilityHelper.FetchColumnData((string)LoadNamedResource("Eligibility History View", "ColumnDefinitions"));
        }

        private void Detail_DoEligibilityCheck(object sender, EventArgs e)
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("Prepopulated", true);
            parameters.Add("Data", Current);
            parameters.Add("EligibilityCheckResult", _eligibilityData);
            TaskRequest request = new TaskRequest("Eligibility Check Task");
            request.RequestMode = RequestMode.Modal;
            request.Parameters = parameters;
            request.ResultHandler = Eligibility_Check_Result;
            if (OnSwitchTo(request))
            {
                Blocked = true;
                BlockReason = "Please close the Eligibility Check window before returning to Insurance Policy editing";
                BlockTask = request.RunningTask;
            }
        }

        /// <summary>
        /// The check's answer joins the policy's history.
        /// </summary>
        private void Eligibility_Check_Result(object sender, ResultEventArgs e)
        {
            // The block is cleared before any early return, so the editor is usable again even
            // when the check failed.
            Blocked = false;
            BlockTask = null;
            HashtableResultObject result = e.ResultObject as HashtableResultObject;
            if (result == null || !result.Success || _eligibilityData == null)
                return;

            // A successful result is expected to hold an EligibilityCheckResult under
            // "CheckResult".
            EligibilityHelper.EligibilityCheckResult check = (EligibilityHelper.EligibilityCheckResult)result.Hashtable["CheckResult"];
            DataRowView row = _eligibilityData.AddNew();
            // The history row takes the policy id and company name from the policy row being
            // edited, and stamps the request with local time.
            row["InsurancePolicyID"] = Current["InsurancePolicyID"];
            row["PayerName"] = Current["InsuranceCompanyName"];
            row["RequestDate"] = DateTime.Now;
            row["EligibilityStatus"] = (int)check.EligibilityStatus;
            // Response stays unset when the check returned no XML.
            if (check.XML != null)
                row["Response"] = check.XML;
            row.EndEdit();
            // The data source is reassigned so the grid shows the change.
            _detail.EligibilityDataSource = _eligibilityData;
        }

        private void Detail_ViewEligibilityCheck(object sender, EventArgs e)
        {
            DataRowView row = _detail.EligibilityCurrentRow;
            if (row == null)
                return;
            TaskRequest request = new TaskRequest("Eligibility Report View Task");
            request.Parameters = new GeneralParameters("Data", row);
            ((GeneralParameters)request.Parameters).Add("Unique", Guid.NewGuid(), true);
            OnSwitchTo(request);
        }

        private void Detail_DeleteEligibilityCheck(object sender, EventArgs e)
        {
            DataRowView row = _detail.EligibilityCurrentRow;
            // With no selected row the user is not asked at all.
            if (row == null || MessageBox.Show("Delete this eligibility check?", Title, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            row.Delete();
            _detail.EligibilityDataSource = _eligibilityData;
        }

        #endregion

        /// <summary>
        /// The policy's change log, from the audit web page; without it the Log page stays empty.
        /// </summary>
        private void CreateAuditLogPlugin()
        {
            try
            {
                string url = string.Format(AUDIT_LOG_URL_FORMAT, SystemSettingsController.CustomerId, SystemSettingsController.CurrentPracticeId,
                    auditType, Current["InsurancePolicyID"], TimeZone.CurrentTimeZone.StandardName);
                // The plugin opens the sign-in address that redirects to the audit page, and its
                // callback builds a new sign-in address without a redirect.
                GenericHtml5Plugin log = new LegacyHtml5Plugin(GetAuthUrl(url), () => GetAuthUrl(null));
                log.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
                AttachPluginControl(_detail.AuditLogPluginPanel, log);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleExceptionSilent(ex);
                // When building the plugin fails, the control is told that no HTML plugin can be
                // added.
                _detail.CanAddHTMLPlugin = false;
            }
        }

        /// <summary>
        /// The audit site's sign-in address with the user's token, going on to redirect; null when
        /// no token is given.
        /// </summary>
        private static string GetAuthUrl(string redirect)
        {
            string serviceUrl;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("K3.Web.Audit", out serviceUrl);
            QueryServiceResponse token = BrokerFactory.GetAuthenticationBroker().GetAuthenticationToken();
            // A failed token request is reported to the user, and null goes back to the plugin.
            if (!token.Success)
            {
                ExceptionHandler.HandleServiceResponseError(token);
                return null;
            }
            // For example, token T and redirect "/audit/page/..." give serviceUrl +
            // "/login/index?Token=T&Redirect=/audit/page/..."; the redirect is inserted unencoded.
            return string.Format(serviceUrl + "/login/index?Token={0}&Redirect={1}", token.Data.Tables[0].Rows[0][0], redirect);
        }
    }
}
