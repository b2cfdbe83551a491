/*
 * Lists procedures in a paged, searchable browser, using the useSharedData behavior setting to
 * choose between the shared procedure broker and the procedure broker. OnLoadTask reads that flag
 * first. InitBrowser then sets paging, search topics, buttons, the detail task names and security,
 * and PopulateBrowser loads results through PopulateSummaryData. New and Edit clicks are not
 * overridden; InitBrowser names the "Procedure Detail" task and the ID column through base-class
 * properties. Deletion reads the integer ID from the clicked row and sends it to whichever broker
 * the flag selects.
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
    [TaskName("Procedure Browser")]
    [HelpTopicId("181")]
    public class ProcedureBrowserTask : BaseBrowserTaskController
    {

        #region "String constants"

        private const int PAGE_SIZE = 20;
        /// <summary>
        /// Task name for detail tasks that get called from browser tasks.
        /// </summary>
        private const string EDIT_TASK_NAME = "Procedure Detail";
        private const string TITLE_NAME = "Find Procedure";
        private const string SHORTCUT_NAME = "Procedure";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "ProcedureName";
        /// <summary>
        /// Integer key column used both as EditIDColumnName and by DeleteData. DeleteData unboxes
        /// it with an (int) cast, so the cell must hold a boxed Int32.
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "ProcedureCodeDictionaryID";
        #endregion

        /// <summary>
        /// Stays false unless configuration sets it. EnforceSecurity, PopulateSummaryData and
        /// DeleteData read it, so it has to be assigned before InitBrowser runs.
        /// </summary>
        private bool _useSharedData;
        
        public ProcedureBrowserTask()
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
                // bool.Parse takes "true" or "false" in any case. A null setting or any other text
                // throws, and the catch below leaves the flag false.
                this._useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            } 
            catch
            {
                this._useSharedData = false;
            }

            // Order matters here, because InitBrowser ends by calling EnforceSecurity, which reads
            // the flag set just above.
            this.InitBrowser();

            // Fetch and populate the search data
            this.PopulateBrowser();
            this.SetDeleteInvisible(true);
        }

        /// <summary>
        /// Allows the browser and columns to be initialized here,
        /// so that the derived browser tasks can override all or part of this 
        /// setup routine.
        /// </summary>
        protected virtual void InitBrowser()
        {
            this.PageSize = PAGE_SIZE;
            this.SetSearchTopics(typeof(ProcedureSearchQueryDomain));
            this.AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            // for the delete button
            this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            // The same detail task serves both New and Edit, and the row's
            // ProcedureCodeDictionaryID value is the key handed to it.
            this.EditTaskName = EDIT_TASK_NAME;
            this.NewTaskName = EDIT_TASK_NAME;
            this.EditIDColumnName = EDIT_ID_COLUMN_NAME;
            // security
            this.EnforceSecurity();
        }

        /// <summary>
        /// Shared data maps to the Shared procedure permissions and custom data to the Custom
        /// procedure permissions. All four sets are assigned before the base call.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (this._useSharedData)
            {
                this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CreateSharedProcedure);
                this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadSharedProcedure);
                this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdateSharedProcedure);
                this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteSharedProcedure);
            }
            else
            {
                this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.MaintainCustomProcedures);
                this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadCustomProcedures);
                this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdateCustomProcedures);
                this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteCustomProcedures);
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
                return broker.GetProcedureSummary(this._criteria);
            }
            else
            {
                IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
                // The procedure broker takes an extra leading argument ahead of the criteria,
                // passed here as 0. The shared broker takes only the criteria.
                return broker.GetProcedureSummary(0, this._criteria);
            }
        }

        protected override UpdateServiceResponse DeleteData(Norvavo.Superbill.Windows.Tasks.Controllers.BrowserEventArgs args)
        {
            int procedureCodeDictionaryID = (int)args.Row[EDIT_ID_COLUMN_NAME];
            if (_useSharedData)
            {
                ISharedProcedureBroker broker = BrokerFactory.GetSharedProcedureBroker();
                return broker.DeleteProcedure(procedureCodeDictionaryID);

            }
            else
            {
                IProcedureBroker broker = BrokerFactory.GetProcedureBroker();
                return broker.DeleteProcedure(procedureCodeDictionaryID);
            }
        }
    }
}
