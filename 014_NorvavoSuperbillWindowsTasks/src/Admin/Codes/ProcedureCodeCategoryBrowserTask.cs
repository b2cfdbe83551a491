/*
 * Lists procedure code categories in a paged, searchable browser backed by the procedure brokers.
 * It chooses the shared procedure broker or the procedure broker from the useSharedData behavior
 * setting. OnLoadTask reads that flag before InitBrowser, so EnforceSecurity and later data calls
 * see it, and then PopulateBrowser fetches results through PopulateSummaryData. InitBrowser routes
 * New and Edit to the "Procedure Code Category Detail Task" through base-class properties, keyed
 * on the integer ProcedureCodeCategoryID column. Deletion unboxes that ID from the clicked row and
 * passes it to the selected broker.
 */
using System;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using DevExpress.XtraGrid.Columns;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    [TaskName("Procedure Code Category Browser Task")]
    [HelpTopicId("180")]
    public class ProcedureCodeCategoryBrowserTask : BaseBrowserTaskController
    {

        #region "String constants"

        private const int PAGE_SIZE = 20;
        /// <summary>
        /// Task name for detail tasks that get called from browser tasks.
        /// </summary>
        private const string EDIT_TASK_NAME = "Procedure Code Category Detail Task";
        private const string TITLE_NAME = "Find Procedure Category";
        private const string SHORTCUT_NAME = "Procedure Code Category";
        /// <summary>
        /// The {0} slot is a composite format placeholder. For example, formatting with "Surgery"
        /// gives "Are you sure you want to delete Surgery?".
        /// </summary>
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "ProcedureCodeCategoryName";
        /// <summary>
        /// Must hold a boxed int, since DeleteData unboxes it with an (int) cast. It is also the
        /// EditIDColumnName, so edit and delete use the same row key.
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "ProcedureCodeCategoryID";
        #endregion

        /// <summary>
        /// Defaults to false. It is set once in OnLoadTask and then read by EnforceSecurity,
        /// PopulateSummaryData and DeleteData.
        /// </summary>
        private bool _useSharedData;
        
        public ProcedureCodeCategoryBrowserTask()
        {
            this._getDataAsync = true;
            SetTitle(TITLE_NAME);
        }

        public override void OnLoadTask()
        {
            // Initialize any ui controls here.  
            // OutlookBar buttons should be added by LoadOutlookBarbuttons()
            try
            {
                // A missing setting or any text other than "true" or "false" (in any case) makes
                // bool.Parse throw. The catch then keeps the custom data source.
                this._useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            } 
            catch
            {
                this._useSharedData = false;
            }

            // Must come after the flag is read, because InitBrowser ends with EnforceSecurity.
            this.InitBrowser();

            // Fetch and populate the search data
            this.PopulateBrowser();

        }

        /// <summary>
        /// Allows the browser and columns to be initialized here,
        /// so that the derived browser tasks can override all or part of this 
        /// setup routine.
        /// </summary>
        protected virtual void InitBrowser()
        {
            this.PageSize = PAGE_SIZE;
            this.SetSearchTopics(typeof(ProcedureCodeCategorySearchQueryDomain));
            this.AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            // for the delete button
            this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            this.EditTaskName = EDIT_TASK_NAME;
            this.NewTaskName = EDIT_TASK_NAME;
            this.EditIDColumnName = EDIT_ID_COLUMN_NAME;
            // Runs after the buttons and task names are set. It assigns the four permission sets
            // from _useSharedData and then calls the base implementation.
            this.EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
            if (_useSharedData)
            {
                // Shared mode uses the SharedProcedureCodeCategory permissions; otherwise the
                // CustomProcedureCodeCategories ones apply.
                this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CreateSharedProcedureCodeCategory);
                this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadSharedProcedureCodeCategory);
                this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdateSharedProcedureCodeCategory);
                this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteSharedProcedureCodeCategory);
            }
            else
            {
                this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.MaintainCustomProcedureCodeCategories);
                this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadCustomProcedureCodeCategories);
                this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdateCustomProcedureCodeCategories);
                this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteCustomProcedureCodeCategories);
            }

            base.EnforceSecurity();
        }

        /// <summary>
        /// Queries data from the broker tier.
        /// </summary>
        /// <returns></returns>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            if (_useSharedData)
            {
                ISharedProcedureBroker broker = BrokerFactory.GetSharedProcedureBroker();
                // Category summaries come from the procedure brokers, and both brokers take only
                // the search criteria.
                return broker.GetProcedureCodeCategorySummary(this._criteria);
            }
            else
            {
                IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
                return broker.GetProcedureCodeCategorySummary(this._criteria);
            }
        }

        protected override UpdateServiceResponse DeleteData(Norvavo.Superbill.Windows.Tasks.Controllers.BrowserEventArgs args)
        {
            // Uses the same ID column as EditIDColumnName, so delete and edit address the same row
            // key.
            int procedureCodeCategoryID = (int)args.Row[EDIT_ID_COLUMN_NAME];
            if (_useSharedData)
            {
                ISharedProcedureBroker broker = BrokerFactory.GetSharedProcedureBroker();
                return broker.DeleteProcedureCodeCategory(procedureCodeCategoryID);
            }
            else
            {
                IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
                return broker.DeleteProcedureCodeCategory(procedureCodeCategoryID);
            }
        }
    }
}
