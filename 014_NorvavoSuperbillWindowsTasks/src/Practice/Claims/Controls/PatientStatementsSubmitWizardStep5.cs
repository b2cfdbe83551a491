using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Last step of the patient statements wizard: what was done with the batch. Statements sent
    /// electronically are confirmed by the clearinghouse; printed or saved ones are marked as
    /// sent only when the user ticks the box.
    /// </summary>
    public class PatientStatementsSubmitWizardStep5 : UserControl
    {
        private readonly Label _summary = new Label { AutoSize = true, MaximumSize = new System.Drawing.Size(600, 0) };
        private readonly CheckBox _markAsSent = new CheckBox { Text = "Mark these statements as sent", AutoSize = true };

        public Panel UpsellPanel = new Panel { Dock = DockStyle.Fill };

        public PatientStatementMode StatementMode { get; set; }
        public int NumStatements { get; set; }
        public decimal TotalAmountBilled { get; set; }

        public PatientStatementsSubmitWizardStep5()
        {
            var top = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(10) };
            top.Controls.Add(_summary);
            top.Controls.Add(_markAsSent);
            Controls.Add(UpsellPanel);
            Controls.Add(top);
        }

        /// <summary>
        /// True when the batch still has to be confirmed as sent.
        /// </summary>
        public bool ShouldMarkPatientStatementsAsSent
        {
            get { return StatementMode != PatientStatementMode.SendElectronically && _markAsSent.Checked; }
        }

        /// <summary>
        /// Shows the summary for the current mode, count and amount.
        /// </summary>
        public void RebuildUI()
        {
            string done;
            switch (StatementMode)
            {
                case PatientStatementMode.SendElectronically:
                    done = "were sent electronically";
                    break;
                case PatientStatementMode.SaveToFile:
                    done = "were saved to a file";
                    break;
                default:
                    done = "were prepared for printing";
                    break;
            }
            _summary.Text = string.Format("{0} patient statements totaling {1:c} {2}.", NumStatements, TotalAmountBilled, done);
            _markAsSent.Visible = StatementMode != PatientStatementMode.SendElectronically;
        }
    }
}
