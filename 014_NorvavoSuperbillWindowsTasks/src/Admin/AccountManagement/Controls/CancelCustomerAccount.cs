using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    /// <summary>
    /// Shown for "cancel my account": an account is cancelled through customer support, whose
    /// phone and email the text names.
    /// </summary>
    public class CancelCustomerAccount : UserControl
    {
        public CancelCustomerAccount()
        {
            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.Padding = new Padding(10);
            text.Text = string.Format(
                "To cancel your {0} account, please contact customer support by phone at {1} or by email at {2}. "
                + "Your account stays open, and your data available, until the cancellation is confirmed.",
                AppearanceManager.Strings["application.name"],
                AppearanceManager.Strings["application.support.phone"],
                AppearanceManager.Strings["application.support.email"]);
            Controls.Add(text);
            Height = 80;
        }
    }
}
