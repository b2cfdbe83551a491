using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    /// <summary>
    /// Step 1 of the mass email wizard: who the email goes to (the users of every customer).
    /// </summary>
    public class MassEmailWizardPickQuery : UserControl
    {
        public MassEmailWizardPickQuery()
        {
            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.Padding = new Padding(20);
            text.Text = "The email goes to the users of every customer account. "
                + "The next step lists them; you can leave out any of them there.";
            Controls.Add(text);
        }
    }
}
