/*
 * Browses electronic payer connections twenty per page, with New, Edit and Delete buttons. New and
 * Edit both open the Clearinghouse Payer Detail task, keyed by ClearinghousePayerID. The
 * constructor sets paging, search topics, buttons, delete messages and task names through virtual
 * hooks that subclasses can override. On load it queries first, then assigns the four permissions,
 * then hands off to the base controller. Rows are read from and deleted through the shared
 * insurance-plan broker.
 */
using System;
using System.Data;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse
{
    [TaskName("Clearinghouse Payer Browser")]
    public class ClearinghousePayerBrowserTask : BaseBrowserTaskController
    {
        private const Int32 PAGE_SIZE = 20;
        private const String EDIT_TASK_NAME = "Clearinghouse Payer Detail";
        private const String TITLE_NAME = "Electronic Payer Connections";
        private const String SHORTCUT_NAME = "Electronic Payer Connection";
        private const String DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this Payer.";
        private const String DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const String DELETE_COLUMN_NAME = "Name";
        private const String EDIT_ID_COLUMN_NAME = "ClearinghousePayerID";

        #region Constructors
        public ClearinghousePayerBrowserTask()
        {
            // InitBrowser and configureButtons are virtual and called from here, so a subclass's
            // overrides run before that subclass's own constructor body.
            this.InitBrowser();
            SetTitle(TITLE_NAME);
        }

        #endregion
        #region Private Functions
        protected virtual void InitBrowser()
        {
            PageSize = PAGE_SIZE;
            SetSearchTopics(typeof(ClearinghousePayerSearchQueryDomain));
            configureButtons();

            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }
        #endregion
        #region OnLoad

        public override void OnLoadTask()
        {
            // Data is loaded before the permissions are assigned, and the base OnLoadTask runs
            // last.
            PopulateBrowser();
            EnforceSecurity();
            base.OnLoadTask();
        }

        protected override void EnforceSecurity()
        {

            // Each browser action gets exactly one permission, and base.EnforceSecurity is called
            // only after all four are set.
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.ServiceManagerClearingHousePayerConnectionAdd);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.ServiceManagerClearingHousePayerConnectionView);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.ServiceManagerClearingHousePayerConnectionEdit);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.ServiceManagerClearingHousePayerConnectionDelete);

            base.EnforceSecurity();
        }

        #endregion

        #region Initializers

        protected virtual void configureButtons()
        {
            AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
        }
        #endregion

        #region Data Methods

        protected override QueryServiceResponse PopulateSummaryData()
        {
            ISharedInsurancePlanBroker brokerProxy = BrokerFactory.GetSharedInsurancePlanBroker();
            return brokerProxy.GetClearinghousePayerSummary(CurrentCriteria);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The cast needs a non-null Int32 in the ClearinghousePayerID column of the selected
            // row.
            Int32 ClearinghousePayerID = (Int32)args.Row[EDIT_ID_COLUMN_NAME];
            ISharedInsurancePlanBroker brokerProxy = BrokerFactory.GetSharedInsurancePlanBroker();
            return brokerProxy.DeleteClearinghousePayer(ClearinghousePayerID);

        }
        protected override DataTable FilterData(DataSet data)
        {
            // Only the first table is used; a response with no tables gives an empty DataTable.
            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
            {
                return new DataTable();
            }
        }

        #endregion
    }
}
