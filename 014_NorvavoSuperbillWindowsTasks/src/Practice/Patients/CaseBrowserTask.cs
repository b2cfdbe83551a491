/*
 * Shows a paged list of one patient's cases, fetched from the patient broker with the browser's
 * search criteria, and lets users create, open or delete cases through the "Case Detail" task. The
 * constructor stores the patient ID first, then sets up buttons and messages, loads data, sets the
 * title and applies case permissions. A delete reads the case ID from the chosen row. A successful
 * New switch marks this browser blocked and records the new task.
 */
using System.Data;
using System.Linq;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    [TaskName("Case Browser")]
    public class CaseBrowserTask : BaseBrowserTaskController
    {
        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "Case Detail";
        private const string TITLE_NAME = "Select Case";
        private const string SHORTCUT_NAME = "Case";
        private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this case.";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "Name";
        private const string EDIT_ID_COLUMN_NAME = "PatientCaseID";
        private const string PATIENT_CASES_TABLE = "PATIENTCASES";

        /// <summary>
        /// Stored before any other setup, so the summary query and the New fallback both have the
        /// patient.
        /// </summary>
        private int _patientID;

        #region Constructors

        public CaseBrowserTask(int patientID)
        {
            _patientID = patientID;

            InitBrowser();
            PopulateBrowser();
            SetTitle(TITLE_NAME);
            // Permissions are applied after buttons exist and data is loaded.
            EnforceSecurity();
        }
        #endregion

        #region Security

        protected override void EnforceSecurity()
        {
            // Each browser action maps to one case permission, and all four are assigned before
            // the base call applies them.
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CaseCreate);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CaseRead);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CaseUpdate);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CaseDelete);
            base.EnforceSecurity();
        }

        #endregion

        protected virtual void InitBrowser()
        {
            // The constructor takes this path, so the full button set is shown.
            InitBrowser(false);
        }
        /// <summary>
        /// With selector true, only New is added, with no Edit, Delete or separator.
        /// </summary>
        protected virtual void InitBrowser(bool selector)
        {
            PageSize = PAGE_SIZE;
            ShowAllShortcutDefault = true;

            AddButtons(BrowserButtons.New, SHORTCUT_NAME);
            if (!selector)
            {
                AddButtons(BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
                AddButtons(BrowserButtons.Separator);
            }
            SetSearchTopics(typeof(PatientCaseSearchQueryDomain));
            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            // New and Edit open the same detail task, and the "Editing" parameter set in
            // StartNewTask tells them apart.
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            IPatientBroker broker = BrokerFactory.GetPatientBroker();
            // The browser's search criteria go with the patient's case summary query.
            return broker.GetPatientCaseSummary(_patientID, _criteria);
        }

        protected override DataTable FilterData(DataSet data)
        {
            DataTable table = data.Tables[PATIENT_CASES_TABLE];
            //Transform the value of the ACTIVE column to display yes (the value is 1) or no (the value is 0) instead of true or false
            table.Columns.Add("ActiveText", typeof(string), "IIF(ACTIVE = 1, 'Yes', 'No')");
            // The added column is an expression column, so its text follows ACTIVE: 1 gives "Yes"
            // and any other value, 0 included, gives "No". The table must not already hold an
            // ActiveText column.
            return table;
        }

        /// <summary>
        /// Deletes a patient case from db. 
        /// </summary>
        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The cast needs the ID column to hold an int, so a DBNull value would throw here.
            var patientCaseID = (int)args.Row[EDIT_ID_COLUMN_NAME];
            var broker = BrokerFactory.GetPatientBroker();
            return broker.DeletePatientCase(patientCaseID);
        }

        /// <summary>
        /// Handles the New click
        /// Switches to a new case in case task.
        /// User is not permited to add new cases if a new case task is already open.
        /// </summary>
        protected override void StartNewTask(BrowserEventArgs args)
        {
            // Set the parameters of the task
            GeneralParameters hash = new GeneralParameters();
            hash.Add("Editing", false);
            hash.Add("LoadData", true);

            try
            {
                // If reading the row's PatientID throws, for example because there is no row or
                // the value is not an int, the catch falls back to the browser's own patient.
                hash.Add("PatientID", (int)args.Row["PatientID"]);
            }
            catch
            {
                hash.Add("PatientID", _patientID);
            }

            TaskRequest request = new TaskRequest();
            request.TaskName = NewTaskName;
            request.RequestMode = RequestMode.New;
            // The detail task's result is routed back to Event_New_Result.
            request.ResultHandler = new TaskResultHandler(Event_New_Result);
            request.Parameters = hash;

            var success = OnSwitchTo(request);
            // Blocking happens only when the switch succeeded, so a failed switch leaves the
            // browser usable.
            if (success)
            {
                this.Blocked = true;
                this.BlockReason = NewBlockMessage;
                this.BlockTask = request.RunningTask;
            }
        }
    }
}
