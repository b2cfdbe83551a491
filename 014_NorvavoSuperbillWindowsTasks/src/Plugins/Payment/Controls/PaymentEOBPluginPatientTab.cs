namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public class PaymentEOBPluginPatientTab : System.Windows.Forms.UserControl
    {
    }
}
