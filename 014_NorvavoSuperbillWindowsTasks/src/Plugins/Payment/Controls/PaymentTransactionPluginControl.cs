namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public class PaymentTransactionPluginControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
    }
}
