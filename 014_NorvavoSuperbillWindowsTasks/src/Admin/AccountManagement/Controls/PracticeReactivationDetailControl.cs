namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    public class PracticeReactivationDetailControl : System.Windows.Forms.UserControl
    {
    }
}
