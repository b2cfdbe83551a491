/*
 * Groups a claim's units and charge editors with nine total labels in a field table, next to a
 * fill-docked panel that takes a transactions grid. All parts are public. Callers write the totals
 * and read the two text boxes, and the control computes nothing itself.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Lower part of ClaimDetailControl: the editable units and charge of the claim, its running
    /// totals, and the panel that takes the claim transactions plugin.
    /// </summary>
    public class TransactionHistorySummary : UserControl
    {
        /// <summary>
        /// Units and charge are plain text boxes with no parsing or checks in this control.
        /// </summary>
        public TextBox UnitsTextbox = new TextBox { Width = 80 };
        public TextBox ChargeTextbox = new TextBox { Width = 100 };
        /// <summary>
        /// The totals are labels, not editors: they display text set by other code.
        /// </summary>
        public Label TotalCharges = new Label { AutoSize = true };
        public Label Adjustments = new Label { AutoSize = true };
        public Label AdjustedCharges = new Label { AutoSize = true };
        public Label PatientPayments = new Label { AutoSize = true };
        public Label InsurancePayments = new Label { AutoSize = true };
        public Label Receipts = new Label { AutoSize = true };
        public Label PatientBalance = new Label { AutoSize = true };
        public Label InsuranceBalance = new Label { AutoSize = true };
        public Label Balance = new Label { AutoSize = true };
        /// <summary>
        /// An empty host panel; whatever is placed in it fills the space left by docking.
        /// </summary>
        public Panel panelTransactionsGrid = new Panel { Dock = DockStyle.Fill };

        public TransactionHistorySummary()
        {
            var totals = new FieldTable(3);
            totals.Add("Units:", UnitsTextbox);
            totals.Add("Charge:", ChargeTextbox);
            totals.Add("Total charges:", TotalCharges);
            totals.Add("Adjustments:", Adjustments);
            totals.Add("Adjusted charges:", AdjustedCharges);
            totals.Add("Receipts:", Receipts);
            totals.Add("Patient payments:", PatientPayments);
            totals.Add("Insurance payments:", InsurancePayments);
            totals.Add("Balance:", Balance);
            totals.Add("Patient balance:", PatientBalance);
            totals.Add("Insurance balance:", InsuranceBalance);
            Controls.Add(panelTransactionsGrid);
            Controls.Add(totals);
        }
    }
}
