/*
 * Opens the two-factor settings page of the web admin interface inside a browser task for the
 * given practice, with a fixed title.
 */
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security
{
    /// <summary>
    /// The customer's two-factor authentication settings, on the administration web page.
    /// </summary>
    [TaskName(TASK_NAME)]
    public class TwoFactorAuthenticationTask : GalvatronHtml5Task
    {
        /// <summary>
        /// A public const, so the TaskName attribute, which needs a constant, and other code share
        /// one name.
        /// </summary>
        public const string TASK_NAME = "Two Factor Authentication";
        private const string TITLE = "Two-Factor Authentication";
        private const string URL = "/admin-ui/#/two-factor-authentication";

        public TwoFactorAuthenticationTask(int practiceId, GeneralParameters parameters)
            : base(practiceId)
        {
            SetTitle(TITLE);
            InitBrowser(URL, false);
        }
    }
}
