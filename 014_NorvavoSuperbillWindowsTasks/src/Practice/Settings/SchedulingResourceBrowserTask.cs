using System.Linq;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Facade;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Lists scheduling resources for one practice, filtered by the current search criteria and
    /// shown 20 rows per page.
    /// </summary>
    [TaskName("Scheduling Resources Browser") ]
    public class SchedulingResourceBrowserTask : BaseBrowserTaskController
    {
        #region Task Member Definitions
        /// <summary>
        /// Page size of how many row show up when we load data
        /// </summary>
        private const int PAGE_SIZE = 20;
        /// <summary>
        /// New block reason message
        /// </summary>
        private const string NEW_BLOCK_REASON = "Please close the Add Resource window before returning to Practice editing.";
        /// <summary>
        /// Edit block reason message
        /// </summary>
        private const string EDIT_BLOCK_REASON = "Please close the Edit Resource window before returning to Practice editing";
        /// <summary>
        /// Browser Edit task name
        /// </summary>
        private const string EDIT_TASK_NAME = "Scheduling Resource Detail";
        /// <summary>
        /// Browser Title name
        /// </summary>
        private const string TITLE_NAME = "Find Scheduler Resource";
        /// <summary>
        /// Browser shortcut name
        /// </summary>
        private const string SHORTCUT_NAME = "Resource";
        /// <summary>
        /// Browser delete fail message
        /// </summary>
        private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this scheduling resource.";
        /// <summary>
        /// Browser delete confirm message
        /// </summary>
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        /// <summary>
        /// Browser delete column name
        /// </summary>
        private const string DELETE_COLUMN_NAME = "ResourceName";
        /// <summary>
        /// Browser edit column name
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "PracticeResourceID";
        /// <summary>
        /// Practice ID
        /// </summary>
        private int _practiceID;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="practiceID">Practice ID</param>
        public SchedulingResourceBrowserTask( int practiceID ) : base()
        {
            _practiceID = practiceID;
            // Set before PopulateBrowser so the first load already runs asynchronously.
            _getDataAsync = true;
            // The browser settings have to be in place before PopulateBrowser uses them.
            InitBrowser();
            PopulateBrowser();
            // Runs after the first populate, so the permission sets are assigned only then.
            EnforceSecurity();
            SetTitle( TITLE_NAME );
        }
        #endregion

        #region Init Browser
        /// <summary>
        /// Init Browser
        /// </summary>
        private void InitBrowser()
        {
            PageSize = PAGE_SIZE;
            AddButtons( new BrowserButtons() | BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            SetSearchTopics( typeof( PracticeResourceSearchQueryDomain ) );
            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            // New and Edit open the same detail task; the browser passes the PracticeResourceID of
            // the selected row for Edit.
            NewTaskName = EDIT_TASK_NAME;
            EditBlock = true;
            NewBlock = true;
            EditBlockMessage = EDIT_BLOCK_REASON;
            NewBlockMessage = NEW_BLOCK_REASON;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }
        #endregion

        #region Security
        /// <summary>
        /// Enfore Security
        /// </summary>
        protected override void EnforceSecurity()
        {
            // Each browser action needs its own permission; base.EnforceSecurity below applies
            // them, so they must be set first.
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.AddSchedulingResource );
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.ViewSchedulingResource );
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.UpdateSchedulingResource );
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission( SecurityPermission.RemoveSchedulingResource );
            base.EnforceSecurity();
        }
        #endregion

        #region Data Handling
        /// <summary>
        /// Populate publicly exposed information for Summary Information
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            // Invoke the broker.
            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            // Limited to this practice's resources and the criteria currently entered in the
            // browser.
            return broker.GetPracticeResourceSummary( _practiceID, CurrentCriteria );
        }

        /// <summary>
        /// Delete Scheduling Resource Data
        /// </summary>
        /// <param name="args">Browser Event Argument</param>
        protected override UpdateServiceResponse DeleteData( BrowserEventArgs args )
        {
            // Pull data from command arguements.
            int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
            // The id comes from the PracticeResourceID column of the selected row. If other
            // records refer to the resource, DeleteFailMessage is shown with its ResourceName.
            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            return broker.DeletePracticeResource( id );
        }
        #endregion
    }
}
