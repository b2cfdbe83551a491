namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentPrintingWizardControl : System.Windows.Forms.UserControl
    {
    }
}
