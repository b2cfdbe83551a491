using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    /// <summary>
    /// Step 5 of the mass email wizard: a test email is sent before the real ones.
    /// </summary>
    public class MassEmailWizardTestEmail : UserControl
    {
        public MassEmailWizardTestEmail()
        {
            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.Padding = new Padding(20);
            text.Text = "A test email is sent first, so that you can check how it looks. "
                + "Click Next to send it.";
            Controls.Add(text);
        }
    }
}
