using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    /// <summary>
    /// Finds the practice's patients. A "SearchCriteria" parameter repeats an earlier search, as
    /// the toolbar lookup passes when it finds more than one patient, also to a running browser.
    /// Rows open in Patient Detail; New opens Patient Detail New.
    /// </summary>
    [TaskName("Patient Browser")]
    public class PatientBrowserTaskController : BaseBrowserTaskController
    {
        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "Patient Detail";
        private const string NEW_TASK_NAME = "Patient Detail New";
        private const string TITLE_NAME = "Find Patient";
        private const string SHORTCUT_NAME = "Patient";
        private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this patient.";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DISPLAY_NAME_COLUMN = "DisplayName";
        private const string EDIT_ID_COLUMN_NAME = "PatientID";

        private readonly GeneralParameters _parameters;
        private bool _loaded;

        public PatientBrowserTaskController(int practiceId)
            : this(practiceId, null)
        {
        }

        /// <summary>
        /// The browser is filled when the task loads, so a subclass can still change how it loads.
        /// </summary>
        public PatientBrowserTaskController(int practiceId, GeneralParameters parameters)
            : base(practiceId)
        {
            _parameters = parameters;
            _getDataAsync = true;
            SetTitle(TITLE_NAME);
        }

        public override void OnLoadTask()
        {
            if (!_loaded)
            {
                _loaded = true;
                InitBrowser();
                SetSearchCriteria(_parameters);
                EnforceSecurity();
                PopulateBrowser();
            }
            base.OnLoadTask();
        }

        /// <summary>
        /// Switched to again with a search (the toolbar lookup over an open Find Patient), it runs
        /// that search.
        /// </summary>
        public override void Activate(ParametersObject parameter)
        {
            base.Activate(parameter);
            if (_loaded && SetSearchCriteria(parameter as GeneralParameters))
                PopulateBrowser();
        }

        private bool SetSearchCriteria(GeneralParameters parameters)
        {
            if (parameters == null || !parameters.ContainsKey("SearchCriteria"))
                return false;
            _criteria = (SearchCriteria)parameters["SearchCriteria"];
            _browser.FindControl.Set(_criteria.QueryDomain, _criteria.Query);
            return true;
        }

        protected override void EnforceSecurity()
        {
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.NewPatient);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadPatient);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EditPatient);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeletePatient);
            base.EnforceSecurity();
        }

        protected virtual void InitBrowser()
        {
            InitBrowser(false);
        }

        /// <summary>
        /// A selector offers only New besides the OK and Cancel it adds itself.
        /// </summary>
        protected virtual void InitBrowser(bool selector)
        {
            PageSize = PAGE_SIZE;
            ShowAllShortcutDefault = true;

            AddButtons(BrowserButtons.New, SHORTCUT_NAME);
            if (!selector)
                AddButtons(BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            SetSearchTopics(typeof(PatientSearchQueryDomain));

            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DISPLAY_NAME_COLUMN;
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = NEW_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            return BrokerFactory.GetPatientBroker().GetPatientSummary(CurrentPracticeID, _criteria);
        }

        /// <summary>
        /// Adds the display name the grid and the delete message show.
        /// </summary>
        protected override DataTable FilterData(DataSet data)
        {
            DataTable table = data.Tables[0];
            DataHelper.EnsureNameAvailable(table.DefaultView, DISPLAY_NAME_COLUMN, DataHelper.NameExpression);
            return table;
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            return BrokerFactory.GetPatientBroker().DeletePatient((int)args.Row[EDIT_ID_COLUMN_NAME]);
        }

        /// <summary>
        /// The new patient task needs the practice; the browser waits until it closes.
        /// </summary>
        protected override void StartNewTask(BrowserEventArgs args)
        {
            TaskRequest request = new TaskRequest(NewTaskName);
            request.RequestMode = RequestMode.Start;
            request.ResultHandler = new TaskResultHandler(Event_New_Result);
            request.Parameters = new GeneralParameters(GeneralParameters.PracticeID, CurrentPracticeID);
            if (OnSwitchTo(request))
            {
                Blocked = true;
                BlockReason = NewBlockMessage;
                BlockTask = request.RunningTask;
            }
        }
    }
}
