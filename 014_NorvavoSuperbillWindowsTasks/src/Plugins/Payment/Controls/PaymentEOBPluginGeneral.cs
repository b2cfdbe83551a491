namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public class PaymentEOBPluginGeneral : System.Windows.Forms.UserControl
    {
    }
}
