namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public class PaymentEOBPluginDetailsTab : System.Windows.Forms.UserControl
    {
    }
}
