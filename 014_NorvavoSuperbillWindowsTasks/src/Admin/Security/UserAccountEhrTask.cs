using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security
{
    /// <summary>
    /// The user accounts and web user roles of the customer, on the administration web page (the
    /// tabbed screens the security area opens instead of the older User Accounts page).
    /// </summary>
    [TaskName(TASK_NAME)]
    public class UserAccountEhrTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "user-account-ehr";
        private const string TITLE = "User Accounts";
        private const string URL = "/admin-ui/#/user-accounts";

        public UserAccountEhrTask(int practiceId, GeneralParameters parameters)
            : base(practiceId)
        {
            SetTitle(TITLE);
            InitBrowser(URL, false);
        }
    }
}
