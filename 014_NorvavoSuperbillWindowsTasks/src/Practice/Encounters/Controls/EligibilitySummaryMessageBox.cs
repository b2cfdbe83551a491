/*
 * Continue-or-Cancel dialog that shows the caller's caption and sizes itself to fit. Continue
 * closes with OK, and Cancel or Escape closes with Cancel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// Asks whether to go on approving an encounter whose eligibility check did not pass:
    /// Continue answers OK, Cancel stops the approval.
    /// </summary>
    public class EligibilitySummaryMessageBox : Form
    {
        public EligibilitySummaryMessageBox(string caption)
        {
            Text = "Eligibility";
            ShowInTaskbar = false;
            AutoSize = true;
            // GrowAndShrink fits the form to its content in both directions, and the user cannot
            // resize it.
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var ok = new Button { Text = "Continue", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Enter continues and Escape cancels.
            AcceptButton = ok;
            CancelButton = cancel;

            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);

            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
            // A maximum width of 420 with height 0 wraps long captions at 420 pixels and puts no
            // limit on height.
            panel.Controls.Add(new Label { Text = caption, AutoSize = true, MaximumSize = new Size(420, 0) });
            panel.Controls.Add(buttons);
            Controls.Add(panel);
        }
    }
}
