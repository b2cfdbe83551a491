using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    /// <summary>
    /// The EOB plugin's page: mainPanel holds the plugin's tabs.
    /// </summary>
    public class PaymentEOBPluginGeneral : UserControl
    {
        public readonly Panel mainPanel = new Panel();

        public PaymentEOBPluginGeneral()
        {
            mainPanel.Dock = DockStyle.Fill;
            Controls.Add(mainPanel);
        }
    }
}
