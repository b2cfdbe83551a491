/*
 * Builds a fixed dialog in one LabeledRows grid, holding the rule text, three masked boxes and an
 * error line, then places OK and Cancel under it. Cancel closes through its DialogResult. OK goes
 * through Event_OK instead, which clears the last error, raises ValidatePassword and sets
 * DialogResult.OK only when no handler cancelled. The form makes no checks of its own, so handlers
 * read OldPassword, NewPassword and NewPassword2 and compare them themselves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Forms.Administration
{
    /// <summary>
    /// Asks for a new password (twice, and the old one) under the password policy, whose rules it
    /// shows. OK raises ValidatePassword; a handler that cancels it keeps the form open, with
    /// the error it showed through ShowPasswordValidationError.
    /// </summary>
    public class ChangePasswordForm : Form
    {
        private readonly TextBox _oldPassword = NewPasswordBox();
        private readonly TextBox _newPassword = NewPasswordBox();
        private readonly TextBox _newPassword2 = NewPasswordBox();
        private readonly Label _oldPasswordLabel;
        private readonly Label _rules = new Label();
        private readonly Label _error = new Label();
        /// <summary>
        /// Never null after construction, because the Policy setter replaces null with a default
        /// policy.
        /// </summary>
        private PasswordPolicy _policy = new PasswordPolicy();

        public event CancelEventHandler ValidatePassword;

        public ChangePasswordForm()
        {
            SuspendLayout();
            Text = "Change Password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            // The rules label is sized for several lines of policy text and the error label for
            // about two lines.
            _rules.Size = new Size(380, 110);
            _error.Size = new Size(380, 34);
            _error.ForeColor = Color.Firebrick;

            LabeledRows rows = new LabeledRows(this, 130, 250);
            rows.AddWide(_rules);
            rows.Add("Old password:", _oldPassword);
            // LastCaption is read straight after the Add it belongs to, so this is the "Old
            // password:" caption that OldPasswordEnabled hides along with its box.
            _oldPasswordLabel = rows.LastCaption;
            rows.Add("New password:", _newPassword);
            rows.Add("Confirm:", _newPassword2);
            rows.AddWide(_error);

            Button ok = new Button();
            ok.Text = "OK";
            ok.Click += Event_OK;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            // The buttons sit just below the last row, right-aligned and 85 pixels apart. For
            // example, with rows.Width 380, OK is at x 210 and Cancel at x 295.
            ok.Location = new Point(rows.Width - 170, rows.Height);
            cancel.Location = new Point(rows.Width - 85, rows.Height);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // The extra 35 pixels make room for the button row under the grid.
            ClientSize = new Size(rows.Width, rows.Height + 35);
            ResumeLayout(false);
            // Runs the setter on the default policy so the rules label shows its text from the
            // start.
            Policy = _policy;
        }

        /// <summary>
        /// Hides or shows the old-password box and its caption together. Only Visible changes, so
        /// the row keeps its place in the layout.
        /// </summary>
        public bool OldPasswordEnabled
        {
            get { return _oldPassword.Visible; }
            set
            {
                _oldPassword.Visible = value;
                _oldPasswordLabel.Visible = value;
            }
        }

        /// <summary>
        /// Kept for the callers that ask for a secret answer with the new password; no answer is
        /// asked here.
        /// </summary>
        public bool IsSecretAnswerRequired { get; set; }

        public PasswordPolicy Policy
        {
            get { return _policy; }
            set
            {
                // A null policy falls back to a new default, so Policy never returns null.
                _policy = value ?? new PasswordPolicy();
                _rules.Text = _policy.Text;
            }
        }

        public string OldPassword
        {
            get { return _oldPassword.Text; }
        }

        public string NewPassword
        {
            get { return _newPassword.Text; }
        }

        public string NewPassword2
        {
            get { return _newPassword2.Text; }
        }

        public void ShowPasswordValidationError(string message)
        {
            _error.Text = message;
        }

        private void Event_OK(object sender, EventArgs e)
        {
            // The previous error is cleared first, so a message only shows when a handler in this
            // round sets one.
            _error.Text = string.Empty;
            CancelEventArgs args = new CancelEventArgs();
            if (ValidatePassword != null)
            {
                ValidatePassword(this, args);
            }
            // With no handler subscribed, args.Cancel stays false and OK always closes the dialog.
            if (!args.Cancel)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Static because field initializers cannot call instance methods. Each call makes a new
        /// masked box.
        /// </summary>
        private static TextBox NewPasswordBox()
        {
            TextBox box = new TextBox();
            box.UseSystemPasswordChar = true;
            return box;
        }
    }
}
