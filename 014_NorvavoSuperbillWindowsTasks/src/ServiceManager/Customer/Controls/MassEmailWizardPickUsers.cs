namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    public class MassEmailWizardPickUsers : System.Windows.Forms.UserControl
    {
    }
}
