/*
 * Lists code-check errors and, when the user approves anyway, adds a dated bypass note to the
 * caller's notes editor. Normally Cancel closes with No and Approve anyway closes with Yes. With
 * serviceDown, only an OK button exists. The note is written in OnFormClosed, once the result is
 * known, so the errors, user and editor from the constructor are kept in fields until then.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// Shows the code check's findings when an encounter is approved. Approve anyway answers Yes
    /// and notes the bypass in the business office notes; Cancel answers No. When the code check
    /// service is down there is only OK, which stops the approval too.
    /// </summary>
    public class ClaimScrubResultsDialog : Form
    {
        private readonly ArrayList _errors;
        private readonly string _user;
        /// <summary>
        /// The caller's own editor, which gets the note added to its text; when it is null, no note
        /// is written.
        /// </summary>
        private readonly MemoEdit _notes;

        public ClaimScrubResultsDialog(ArrayList errors, string user, MemoEdit notes, bool serviceDown)
        {
            _errors = errors;
            _user = user;
            _notes = notes;

            Text = "Code Check";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 260);

            var list = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
            // Each error is listed as its ToString text.
            foreach (object error in errors)
                list.Items.Add(error);

            var heading = new Label
            {
                Dock = DockStyle.Top,
                Height = 36,
                Padding = new Padding(6),
                Text = serviceDown
                    ? "The code check could not be run, so the encounter was not approved."
                    : "The code check found these errors. Approve the encounter anyway?"
            };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            if (serviceDown)
            {
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(ok);
                // OK answers both Enter and Escape and returns OK, never Yes, so no note is
                // written.
                AcceptButton = CancelButton = ok;
            }
            else
            {
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.No };
                var approve = new Button { Text = "Approve anyway", AutoSize = true, DialogResult = DialogResult.Yes };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(approve);
                // Escape answers No; no AcceptButton is set.
                CancelButton = cancel;
            }

            Controls.Add(list);
            Controls.Add(heading);
            Controls.Add(buttons);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Only a Yes result writes the note; closing with the window's close box gives Cancel
            // and writes nothing.
            if (DialogResult == DialogResult.Yes && _notes != null)
            {
                // For errors E1 and E2 and user U, the note reads "<short date>: code check errors
                // bypassed by U: E1; E2"; a null error becomes an empty entry.
                string note = string.Format("{0:d}: code check errors bypassed by {1}: {2}", DateTime.Today, _user,
                    string.Join("; ", Array.ConvertAll(_errors.ToArray(), error => Convert.ToString(error))));
                // An empty editor gets the note alone; otherwise the note goes on a new line after
                // the existing text.
                _notes.Text = string.IsNullOrEmpty(_notes.Text) ? note : _notes.Text + Environment.NewLine + note;
            }
            // The base call comes last, so FormClosed handlers already see the note.
            base.OnFormClosed(e);
        }
    }
}
