namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    public class CancelCustomerAccount : System.Windows.Forms.UserControl
    {
    }
}
