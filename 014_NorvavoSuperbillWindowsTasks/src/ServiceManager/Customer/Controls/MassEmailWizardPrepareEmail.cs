namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    public class MassEmailWizardPrepareEmail : System.Windows.Forms.UserControl
    {
    }
}
