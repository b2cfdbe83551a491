using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// Tells the user that an error happened: the message, the address to write to, and the
    /// error's details in a box that can be opened. The dialog does not send the error report
    /// itself; Show returns null so that the caller sends it.
    /// </summary>
    public class ExceptionDialog : Form
    {
        /// <summary>The program named in the dialog.</summary>
        public static string AppName { get; set; }

        /// <summary>Where error reports go; the caller sends them there.</summary>
        public static string SubmitUrl { get; set; }

        /// <summary>The address the dialog asks the user to write to.</summary>
        public static string DefaultEmailAddress { get; set; }

        private readonly TextBox _details = new TextBox();

        private ExceptionDialog(string title, string message, Exception e)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(440, 150);

            Label text = new Label();
            text.Location = new Point(60, 12);
            text.Size = new Size(370, 90);
            text.Text = (string.IsNullOrEmpty(AppName) ? string.Empty : AppName + ": ") + message
                + (string.IsNullOrEmpty(DefaultEmailAddress) ? string.Empty : Environment.NewLine + Environment.NewLine + "If this keeps happening, write to " + DefaultEmailAddress + ".");
            PictureBox icon = new PictureBox();
            icon.Location = new Point(12, 12);
            icon.Size = new Size(32, 32);
            icon.Image = SystemIcons.Error.ToBitmap();

            _details.Multiline = true;
            _details.ReadOnly = true;
            _details.ScrollBars = ScrollBars.Both;
            _details.Location = new Point(12, 150);
            _details.Size = new Size(416, 160);
            _details.Text = e == null ? string.Empty : e.ToString();

            Button details = new Button();
            details.Text = "&Details >>";
            details.Location = new Point(12, 112);
            details.Click += delegate
            {
                // Opens or closes the box with the error's details under the buttons.
                ClientSize = new Size(ClientSize.Width, ClientSize.Height == 150 ? 322 : 150);
            };
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(353, 112);
            AcceptButton = CancelButton = ok;

            Controls.AddRange(new Control[] { icon, text, details, ok, _details });
        }

        /// <summary>
        /// Shows the error until the user closes the dialog. Returns null: the report is left to
        /// the caller. An error raised on a worker thread (printing) is shown on the window's own
        /// thread: under Mono two threads drawing at once corrupt the drawing library.
        /// </summary>
        public static DialogResult? Show(string title, string message, Exception e)
        {
            int open = Application.OpenForms.Count;
            Form window = Form.ActiveForm ?? (open > 0 ? Application.OpenForms[open - 1] : null);
            if (window != null && window.InvokeRequired)
                return (DialogResult?)window.Invoke(new Func<DialogResult?>(() => Show(title, message, e)));
            using (ExceptionDialog dialog = new ExceptionDialog(title, message, e))
            {
                dialog.ShowDialog(Form.ActiveForm);
            }
            return null;
        }
    }
}
