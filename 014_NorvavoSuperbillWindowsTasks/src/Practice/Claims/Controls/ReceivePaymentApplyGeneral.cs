using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Apply tab of ReceivePaymentControlNew: the panels that take the navigation, EOB and
    /// transaction plugins, and the buttons that move to the next line or add an encounter or
    /// patient to the payment.
    /// </summary>
    public class ReceivePaymentApplyGeneral : UserControl
    {
        public Panel panelNavigationPlugin = new Panel { Dock = DockStyle.Top, Height = 120 };
        public Panel panelEOBPlugin = new Panel { Dock = DockStyle.Right, Width = 300 };
        public Panel panelTransactionPlugin = new Panel { Dock = DockStyle.Fill };
        public Button NextLineButton = new Button { Text = "&Next Line", AutoSize = true };
        public Button AddEncounterButton = new Button { Text = "Add &Encounter...", AutoSize = true };
        public Button AddPatientButton = new Button { Text = "Add &Patient...", AutoSize = true };

        public ReceivePaymentApplyGeneral()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(NextLineButton);
            buttons.Controls.Add(AddEncounterButton);
            buttons.Controls.Add(AddPatientButton);

            // Docked controls are laid out in reverse order of adding: the fill panel goes first
            // so it takes what the others leave.
            Controls.Add(panelTransactionPlugin);
            Controls.Add(panelEOBPlugin);
            Controls.Add(panelNavigationPlugin);
            Controls.Add(buttons);
        }
    }
}
