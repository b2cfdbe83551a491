namespace Norvavo.Superbill.Windows.Tasks.Admin.Practices.Controls
{
    public class PracticeDetailGeneral : System.Windows.Forms.UserControl
    {
    }
}
