using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    /// <summary>
    /// Step 4 of the mass email wizard: the page the email is made from (loaded from its
    /// address), its HTML body, and the images it refers to.
    /// </summary>
    public class MassEmailWizardPrepareEmail : UserControl
    {
        public readonly TextBox Source = new TextBox();
        public readonly Button LoadSource = new Button();
        public readonly TextBox Body = new TextBox();
        public readonly Button LoadResources = new Button();
        public readonly ListBox ResourceList = new ListBox();

        public MassEmailWizardPrepareEmail()
        {
            LoadSource.Text = "Load";
            LoadResources.Text = "List images";
            Body.Multiline = true;
            Body.ScrollBars = ScrollBars.Both;
            Body.Height = 200;
            ResourceList.Height = 80;

            LabeledRows rows = new LabeledRows(this, 130, 450);
            rows.Add("Page address:", Source);
            rows.Add("", LoadSource).Width = 90;
            rows.Add("Email body:", Body);
            rows.Add("", LoadResources).Width = 90;
            rows.Add("Images:", ResourceList);
            AutoScroll = true;
        }
    }
}
