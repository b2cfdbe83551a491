/*
 * Lists procedure modifiers in a paged, searchable browser and sends new, edit and delete actions
 * to one of two brokers. OnLoadTask first reads the useSharedData behavior flag. InitBrowser then
 * sets paging, search topics, buttons and permissions, and PopulateBrowser fetches results through
 * PopulateSummaryData. The same flag picks the shared modifier broker or the medical code broker
 * for permissions, summary and delete, so it has to be set before any of those run. New and Edit
 * open the "Modifier Detail" task modally, passing a code and an editing flag.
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
    [TaskName("Modifier Browser")]
    [HelpTopicId("183")]
    public class ModifierBrowserTask : BaseBrowserTaskController
    {
       

        #region "String constants"

        private const int PAGE_SIZE = 20;
        /// <summary>
        /// Task name for detail tasks that get called from browser tasks.
        /// </summary>
        private const string EDIT_TASK_NAME = "Modifier Detail";
        private const string TITLE_NAME = "Find Procedure Modifier";
        private const string SHORTCUT_NAME = "Modifier Code";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "ModifierName";
        /// <summary>
        /// Key column read from the clicked row for both edit and delete. Its value is cast to
        /// string, so the column has to hold text.
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "ProcedureModifierCode";
        #endregion

        /// <summary>
        /// Chooses between shared and custom modifier data. It stays false unless configuration
        /// says otherwise, and EnforceSecurity, PopulateSummaryData and DeleteData all read it.
        /// </summary>
        private bool _useSharedData;

        public ModifierBrowserTask()
        {
            // Set in the constructor so it is already in place when OnLoadTask calls
            // PopulateBrowser.
            this._getDataAsync = true;
            SetTitle(TITLE_NAME);
        }

        public override void OnLoadTask()
        {
            // Initialize any ui controls here.  
            // OutlookBar buttons should be added by LoadOutlookBarbuttons()
            try
            {
                // bool.Parse accepts only "true" or "false", in any case and with surrounding
                // whitespace. "True" gives true, while a missing setting or text such as "yes"
                // throws, and the catch falls back to false.
                _useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            }
            catch
            {
                _useSharedData = false;
            }

            // Must follow the flag read, because InitBrowser calls EnforceSecurity, which picks
            // permissions from _useSharedData.
            InitBrowser();

            // Fetch and populate the search data
            PopulateBrowser();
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
            this.SetSearchTopics(typeof(ProcedureModifierSearchQueryDomain));
            // No EditTaskName, NewTaskName or EditIDColumnName is set here. The New and Edit
            // clicks are handled by the OnNewClicked and OnEditClicked overrides below instead.
            this.AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            // for the delete button
            this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            // security
            this.EnforceSecurity();

        }

        protected override void EnforceSecurity()
        {
            if (_useSharedData)
            {
                // In both branches, all four permission sets are assigned before
                // base.EnforceSecurity runs.
                this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.CreateSharedProcedureModifier);
                this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadSharedProcedureModifier);
                this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdateSharedProcedureModifier);
                this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteSharedProcedureModifier);
            }
            else
            {
                this.NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.MaintainCustomProcedureModifiers);
                this.ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ReadCustomProcedureModifiers);
                this.EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.UpdateCustomProcedureModifiers);
                this.DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteCustomProcedureModifiers);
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
                ISharedProcedureModifierBroker broker = BrokerFactory.GetSharedProcedureModifierBroker();
                // Both brokers receive the same _criteria argument, so the search criteria apply
                // whichever data source is configured.
                return broker.GetProcedureModifierSummary(this._criteria);
            }
            else
            {
                IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
                return broker.GetProcedureModifierSummary(this._criteria);
            }
        }

        protected override UpdateServiceResponse DeleteData(Norvavo.Superbill.Windows.Tasks.Controllers.BrowserEventArgs args)
        {
            string code = (string)args.Row[EDIT_ID_COLUMN_NAME];
            if (_useSharedData)
            {
                ISharedProcedureModifierBroker broker = BrokerFactory.GetSharedProcedureModifierBroker();
                return broker.DeleteProcedureModifier(code);
            }
            else
            {
                IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
                return broker.DeleteProcedureModifier(code);
            }
        }

        protected override void OnEditClicked(BrowserEventArgs e)
        {
            string code = (string)e.Row[EDIT_ID_COLUMN_NAME];
            // Opens the detail task in edit mode for the clicked code before the base handler
            // runs.
            this.StartEditTask(code, true);
            base.OnEditClicked(e);
        }
       
        protected override void OnNewClicked(BrowserEventArgs e)
        {
            // An empty code with editing false puts ModifierDetailTask in new mode. In that mode
            // it loads a blank row from CreateProcedureModifierDetail instead of looking up a
            // code, so the empty string is never used as a key.
            this.StartEditTask("", false);
            base.OnNewClicked(e);
        }

        private void StartEditTask(string code, bool edit)
        {
            // Requests the task whose TaskName attribute is "Modifier Detail".
            // ModifierDetailTask's constructor takes a code and an editing flag, matching the two
            // values put into CodeDetailParameters.
            TaskRequest t = new TaskRequest();
            t.TaskName = EDIT_TASK_NAME;
            t.RequestMode = RequestMode.Modal;
            t.Parameters = new CodeDetailParameters(code, edit);
            // Event_Edit_Result receives the result object. ModifierDetailTask sends true from
            // OnUnload only after a validated, successful save, and false after cancel or a failed
            // save.
            t.ResultHandler = new TaskResultHandler(this.Event_Edit_Result);
            base.OnSwitchTo(t);
        }
    }
}
