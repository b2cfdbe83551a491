/*
 * Shows a fixed-size dialog with one identifier box, a hidden error line, and OK and Cancel
 * buttons. OK hides any earlier error and raises ValidateAccount. It sets DialogResult to OK,
 * closing a modal dialog, only when no handler set Cancel. A handler calls ShowValidationError to
 * say why the dialog stays open. Cancel closes through its own DialogResult and the form's
 * CancelButton.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Asks for the Practice Fusion practice identifier to link. OK raises ValidateAccount first;
    /// a handler that cancels it keeps the dialog open.
    /// </summary>
    public class PracticeFusionAccountForm : Form
    {
        private readonly TextBox _practiceIdentifier = new TextBox { Width = 250 };
        private readonly Label _error = new Label { AutoSize = true, ForeColor = System.Drawing.Color.Red, Visible = false };

        public event CancelEventHandler ValidateAccount;

        public string PracticeIdentifier
        {
            // Trimmed on every read, so "  AB12 " yields "AB12" and an all-blank entry yields an
            // empty string. The box itself keeps the spaces.
            get { return _practiceIdentifier.Text.Trim(); }
        }

        public PracticeFusionAccountForm()
        {
            Text = "Practice Fusion Account";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var ok = new Button { Text = "OK" };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                _error.Visible = false;
                // A new args object on each click, so a Cancel from an earlier attempt never
                // carries over. With no handler attached, OK closes at once.
                var args = new CancelEventArgs();
                if (ValidateAccount != null)
                    ValidateAccount(this, args);
                if (!args.Cancel)
                    DialogResult = DialogResult.OK;
            };
            AcceptButton = ok;
            CancelButton = cancel;

            var table = new FieldTable();
            table.Add("Practice identifier:", _practiceIdentifier);
            table.AddWide(_error);
            table.AddWide(FieldTable.Line(ok, cancel));
            Controls.Add(table);
        }

        public void ShowValidationError(string message)
        {
            // Meant for a ValidateAccount handler before it cancels. The next OK click hides the
            // message again.
            _error.Text = message;
            _error.Visible = true;
        }
    }
}
