using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// AdjustmentBrowserTask allows the User to search for, view, 
    /// and edit Adjustment Codes.
    /// </summary>
    [ HelpTopicId("192")]
    [ TaskName("Adjustment Browser")]
    public class AdjustmentBrowserTask : BaseBrowserTaskController
    {
        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "Adjustment Detail";
        private const string TITLE_NAME = "Find Adjustment";
        private const string SHORTCUT_NAME = "Adjustment Code";
        private const string DELETE_CONFIRM_MESSAGE = 
            "Are you sure you want to delete {0}?" ;
        private const string DELETE_COLUMN_NAME = "Description";
        private const string EDIT_ID_COLUMN_NAME = "AdjustmentCode" ;

        /// <summary>
        /// The browser's search criteria (the base's), under the name this browser uses.
        /// </summary>
        private SearchCriteria _currentCriteria { get { return CurrentCriteria; } }
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public AdjustmentBrowserTask()
        {
            // Data is fetched asynchronously, so PopulateBrowser returns before the grid is
            // filled.
            _getDataAsync = true; 
            SetTitle(TITLE_NAME) ;

        }
        /// <summary>
        /// Handles the BaseTaskController.OnLoadTask event by initializing
        /// the browser and populating it with data.
        /// </summary>
		public override void OnLoadTask()
		{
            // Setup runs on load rather than in the constructor, so the buttons and permissions
            // are in place before the first query.
            InitBrowser() ;
            PopulateBrowser() ;
		}
        /// <summary>
        /// Initializes the browser with parameters specific to this class 
        /// </summary>
        protected virtual void InitBrowser()
        {
            PageSize = PAGE_SIZE;
            SetSearchTopics(typeof(
                AdjustmentSearchQueryDomain));
            AddButtons(BrowserButtons.New
                | BrowserButtons.Edit
                | BrowserButtons.Delete, 
                 SHORTCUT_NAME);
            // The {0} in the message is filled from the Description column of the row being
            // deleted.
            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
             // Each button is governed by its own permission, so a user may read codes without
             // being able to create, edit or delete them.
             NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(BrokerServer.Definition.SecurityPermission.AdjustmentsAdministrationMenuNew);
             ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(BrokerServer.Definition.SecurityPermission.AdjustmentsAdministrationMenu);
             EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(BrokerServer.Definition.SecurityPermission.AdjustmentsAdministrationMenuEdit);
             DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(BrokerServer.Definition.SecurityPermission.AdjustmentsAdministrationMenuDelete);
            base.EnforceSecurity();
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker() ;
            return broker.GetAdjustmentSummary( _currentCriteria);
        }
        /// <summary>
        /// Deletes the specified data returning a value indicating success or failure.
        /// </summary>
        /// <param name="args">specifies the row the data resides in</param>
        /// <returns></returns>
        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // Adjustments are keyed by their string code, not by a numeric ID.
            string code = (string) args.Row[EDIT_ID_COLUMN_NAME] ;
            IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker() ;
            return broker.DeleteAdjustment(code) ; 
        }
        /// <summary>
        /// Overrides the base behavior as a means to send a StartEditTask Request
        /// and then passes control to the base class.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEditClicked(BrowserEventArgs e)
        {
            string code = (string) e.Row[EDIT_ID_COLUMN_NAME] ;
            // Passing true opens the detail in edit mode for this code.
            StartEditTask(code,true) ;
            base.OnEditClicked(e);        
        }
        /// <summary>
        /// Overrides the base behavior as a means to send a StartEditTask Request
        /// and then passes control to the base class.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNewClicked(BrowserEventArgs e)
        {
            // An empty code with editing set to false makes the detail task fetch a blank record
            // instead of an existing one.
            StartEditTask("", false) ;
            base.OnNewClicked(e);
        }
        /// <summary>
        /// Sends a request to the TaskController registry to initiate StartEditTask logic.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="edit"></param>
        private void StartEditTask(string code, bool edit)
        {
            TaskRequest rq = new TaskRequest();
            rq.TaskName = EDIT_TASK_NAME;
            // Additive mode opens the detail without blocking the browser. Event_Edit_Result
            // receives the outcome.
            rq.RequestMode = RequestMode.Additive;
            rq.Parameters = new CodeDetailParameters(code,edit); 
            rq.ResultHandler = new TaskResultHandler(this.Event_Edit_Result);
            base.OnSwitchTo(rq);
        }
    }
}
