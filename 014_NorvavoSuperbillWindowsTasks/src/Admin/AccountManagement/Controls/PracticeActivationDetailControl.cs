namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    public class PracticeActivationDetailControl : System.Windows.Forms.UserControl
    {
    }
}
