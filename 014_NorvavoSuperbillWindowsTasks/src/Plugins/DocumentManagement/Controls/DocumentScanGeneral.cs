namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentScanGeneral : System.Windows.Forms.UserControl
    {
    }
}
