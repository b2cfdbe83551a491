/*
 * Shows the admin UI's practice payment-settings page in an embedded HTML5 task, using the task
 * name as its title.
 */
#region Using Directives

using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;
using PublicDirectoryService;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal
{
    /// <summary>
    /// TASK_NAME serves as both the registered task name and the window title, so changing it
    /// changes both.
    /// </summary>
    [TaskName(TASK_NAME)]
    public sealed class PatientPaymentSettingsTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "Patient Payments";
        public const string URL = "/admin-ui/#/practice-settings/payment-settings";

        public PatientPaymentSettingsTask(int customerId, int practiceId) : base(practiceId)
        {
            this.SetTitle(TASK_NAME);
            // URL is a relative hash route and is passed to InitBrowser unchanged.
            this.InitBrowser(URL, false );
        }
    }
}
