/*
 * Lists user roles in a paged, searchable browser and connects its New, Edit and Delete buttons to
 * the user role detail task. OnLoadTask runs InitBrowser, which sets paging, search topics,
 * buttons, delete settings and permissions, and then calls PopulateBrowser. PopulateSummaryData
 * and DeleteData are the overrides that reach the authentication broker: the first queries role
 * summaries with the current search criteria, and the second deletes a role by the id in the
 * chosen row.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security
{
    [HelpTopicId("190")]
    [TaskName("User Role Browser Task")]
    public class UserRoleBrowserTask : BaseBrowserTaskController
    {
        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "User Role Detail Task";
        private const string TITLE_NAME = "Find User Role";
        private const string SHORTCUT_NAME = "Find User Role";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "UserRoleName";
        private const string EDIT_ID_COLUMN_NAME = "UserRoleID";

        /// <summary>
        /// The browser's search criteria (the base's), under the name this browser uses.
        /// </summary>
        private SearchCriteria m_searchParams { get { return CurrentCriteria; } }

        public UserRoleBrowserTask()
        {
            // Requests asynchronous data fetching. UserRoleSelectorTask sets this back to false in
            // its own constructor, which runs after this one, so only the plain browser keeps it
            // on.
            _getDataAsync = true;
            SetTitle(TITLE_NAME);
        }

        public override void OnLoadTask()
        {
            // InitBrowser runs first so that paging, search topics, buttons and permissions are
            // set before PopulateBrowser fills the grid.
            InitBrowser();
            PopulateBrowser();
        }

        protected virtual void InitBrowser()
        {
            PageSize = PAGE_SIZE;

            // The Name topic uses the UserRoleName column, which is also the column set as
            // DeleteDataItemColumnName below.
            SearchTopic[] topics = { new SearchTopic("All fields", "ALL"),
                                       new SearchTopic("Name", DELETE_COLUMN_NAME),
                                       new SearchTopic("Description", "Description")};

            SetSearchTopics(topics);

            AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);

            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;

            // New and Edit open the same detail task. EditIDColumnName names the UserRoleID column
            // whose value identifies the row being edited, and DeleteData reads the same column.
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;

            EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.AdminUserRoleCreate);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.AdminUserRoleRead);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.AdminUserRoleUpdate);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.AdminUserRoleDelete);
            // Called only after all four permission sets have been assigned, so anything the base
            // reads from them is already in place.
            base.EnforceSecurity();
        }

        protected override Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse PopulateSummaryData()
        {
            IAuthenticationBroker auth = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetAuthenticationBroker();
            return auth.GetUserRoleSummary(m_searchParams);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The cast throws InvalidCastException if the cell is DBNull or is not a boxed Int32,
            // and this method does not catch it.
            Int32 id = (Int32)args.Row[EDIT_ID_COLUMN_NAME];

            IAuthenticationBroker auth = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetAuthenticationBroker();
            return auth.DeleteUserRole(id);
        }
    }
}
