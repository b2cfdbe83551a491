namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    public class MassEmailWizardTestEmail : System.Windows.Forms.UserControl
    {
    }
}
