/*
 * Lists a practice's procedure macros in a paged, searchable browser with New, Edit and Delete
 * buttons that open the macro detail task. The constructor stores the practice id and reload
 * callback, then configures the browser, populates it, sets the title and applies security, in
 * that order. The base browser calls PopulateSummaryData to fetch rows and DeleteData to remove
 * the selected one. After each delete call the callback is raised so the caller can refresh its
 * macros.
 */
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// The controller for "ProcedureMacroDetail" Task.
    /// </summary>
    [TaskName("Procedure Macro Browser")]
    [HelpTopicId("182")]
    public class ProcedureMacroBrowserTask : BaseBrowserTaskController
    {
        #region Constants
        /// <summary>
        /// These constants supply the title, page size, button shortcut, task names, delete prompt
        /// and column names that InitBrowser hands to the base browser.
        /// </summary>
        private const string TITLE_NAME = "Find Procedure Macro";
        private const int PAGE_SIZE = 20;
        private const string SHORTCUT_NAME = "Macro";
        private const string EDIT_TASK_NAME = "Procedure Macro Detail";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete the selected macro?";
        private const string DELETE_COLUMN_NAME = "deletable";
        /// <summary>
        /// The ProcedureMacroID column supplies the id both for opening the edit task and for
        /// deleting.
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "ProcedureMacroID";
        #endregion

        #region Fields
        private int _practiceID;
        /// <summary>
        /// Supplied by the caller and may be null; it is raised after every delete call.
        /// </summary>
        private System.EventHandler _reloadMacros;
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor initializes the browser.
        /// </summary>
        public ProcedureMacroBrowserTask(int PracticeID, System.EventHandler ReloadMacros)
        {
            _practiceID = PracticeID;
            // Set before PopulateBrowser, which runs inside this constructor.
            _getDataAsync = true;
            _reloadMacros = ReloadMacros;
            // The page size, buttons and search topics are configured before the first population.
            InitBrowser();
            PopulateBrowser();
            this.SetTitle(TITLE_NAME);
            EnforceSecurity();
        }
        #endregion

        #region Browser Functionality
        /// <summary>
        /// Sets the security permissions of the browser.
        /// </summary>
        protected override void EnforceSecurity()
        {
            // Each browser action gets its own single permission, and all four are assigned before
            // base.EnforceSecurity applies them.
            this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ProcedureMacroAdd);
            this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ProcedureMacroView);
            this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ProcedureMacroEdit);
            this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ProcedureMacroDelete);
            base.EnforceSecurity();
        }
        private void InitBrowser()
        {
            this.PageSize = PAGE_SIZE;
            this.AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            this.SetSearchTopics(typeof(ProcedureMacrosSearchQueryDomain));

            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            // New and Edit both open the same detail task.
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }

        /// <summary>
        /// Populates data for the browser.
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            // A null query becomes an empty string and a null domain becomes "All". These defaults
            // are written back into CurrentCriteria, so later pages use the same values.
            if (this.CurrentCriteria.Query == null)
            {
                this.CurrentCriteria.Query = "";
            }
            if (this.CurrentCriteria.QueryDomain == null)
            {
                this.CurrentCriteria.QueryDomain = "All";
            }

            IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
            return broker.GetProcedureMacrosSummary(_practiceID, this.CurrentCriteria);
        }

        /// <summary>
        /// Implements the necessary steps to delete a selected item.
        /// </summary>
        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The cast assumes ProcedureMacroID holds a boxed int.
            int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
            IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
            UpdateServiceResponse response = broker.DeleteProcedureMacro(id);
            // The callback runs whether or not the delete response reports success.
            if (_reloadMacros != null)
            {
               _reloadMacros(this, System.EventArgs.Empty);
            }
            return response;
            }
        #endregion

    }
}
