namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    public class MassEmailWizardPickQuery : System.Windows.Forms.UserControl
    {
    }
}
