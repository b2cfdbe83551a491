/*
 * Small fixed dialog that asks for a whole number of days from 0 to 3650, starting at 30, and
 * returns it through Duration. OK and Cancel close the dialog through their DialogResult values,
 * so the caller checks that result before reading the number.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Asks for how many days a pending claim must have waited before Rebill by Age sends it again.
    /// </summary>
    public class RebillDurationDialog : Form
    {
        private readonly NumericUpDown _days = new NumericUpDown();

        public RebillDurationDialog()
        {
            Label prompt = new Label();
            prompt.Text = "Rebill pending claims older than (days):";
            prompt.AutoSize = true;
            prompt.Location = new Point(12, 15);
            _days.Location = new Point(12, 40);
            _days.Width = 80;
            _days.Minimum = 0;
            // Zero is allowed, and the upper limit stops entries above 3650.
            _days.Maximum = 3650;
            _days.Value = 30;

            Button ok = new Button();
            ok.Text = "OK";
            // A button's DialogResult closes a form shown with ShowDialog without needing a click
            // handler.
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(112, 75);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(193, 75);

            Controls.AddRange(new Control[] { prompt, _days, ok, cancel });
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Rebill by Age";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 110);
        }

        /// <summary>
        /// The number of days entered.
        /// </summary>
        public int Duration
        {
            // The control's decimal value is cast to int; the 0 to 3650 range always fits.
            get { return (int)_days.Value; }
        }
    }
}
