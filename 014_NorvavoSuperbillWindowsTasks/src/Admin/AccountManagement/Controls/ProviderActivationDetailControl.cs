namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    public class ProviderActivationDetailControl : System.Windows.Forms.UserControl
    {
    }
}
