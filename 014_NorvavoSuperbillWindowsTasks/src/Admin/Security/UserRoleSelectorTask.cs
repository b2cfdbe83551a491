/*
 * Reuses the user role browser as a picker. It fetches data synchronously, adds OK and Cancel
 * before the inherited buttons, and after base processing of a new row calls EnsureNameAvailable
 * on its DisplayName within the row's view.
 */
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security
{
    [TaskName("User Role Selector Task")]
    public class UserRoleSelectorTask : UserRoleBrowserTask, ISelectorBrowser
    {
        private const string SHORTCUT_NAME = "User Role";

        public UserRoleSelectorTask()
        {
            _getDataAsync = false;
        }

        protected override void InitBrowser()
        {
            // The base InitBrowser still uses its own "Find User Role" shortcut name, because a
            // constant binds to the class that declares it.
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
            base.InitBrowser();
        }

        protected override void OnProcessNewObject(System.Data.DataRowView newObjectRow)
        {
            base.OnProcessNewObject(newObjectRow);
            DataHelper.EnsureNameAvailable(newObjectRow.DataView, "DisplayName", DataHelper.NameExpression);
        }
    }
}
