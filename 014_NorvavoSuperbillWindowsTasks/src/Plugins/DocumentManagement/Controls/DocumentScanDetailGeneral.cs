namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentScanDetailGeneral : System.Windows.Forms.UserControl
    {
    }
}
