namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentListDetailControl : System.Windows.Forms.UserControl
    {
    }
}
