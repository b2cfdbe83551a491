/*
 * Builds the sign-in page from SplashStyle pieces and exposes its boxes through properties. Sign
 * In, Enter in the password box, Cancel and the two links each raise their own event through
 * SplashStyle.Raise, carrying no data. Handlers read Username, which is trimmed, and Password,
 * which is as typed. After a failed try, Reset clears the password and moves the focus, and OKText
 * and UsernameEnabled change the page without rebuilding it.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Forms.Administration
{
    /// <summary>
    /// The sign-in page of the splash window: user name and password. Sign In (or Enter in the
    /// password box) raises Login; LoginController reads Username and Password and signs in.
    /// </summary>
    public class LoginSplashControl : UserControl
    {
        private readonly TextBox _username;
        private readonly TextBox _password;
        private readonly Button _ok;

        public event EventHandler Login;
        public event EventHandler Cancel;
        public event EventHandler ForgotPassword;
        public event EventHandler TermsAndConditions;

        public LoginSplashControl()
        {
            SuspendLayout();
            Name = "LoginSplashControl";
            Size = new System.Drawing.Size(SplashStyle.Width, SplashStyle.Height);

            _username = new TextBox();
            _username.Name = "_username";
            _username.Location = new System.Drawing.Point(95, 45);
            _username.Size = new System.Drawing.Size(180, 20);
            // The tab order runs user name, password, Sign In, then Cancel; the links get no
            // TabIndex here.
            _username.TabIndex = 0;

            _password = new TextBox();
            _password.Name = "_password";
            _password.Location = new System.Drawing.Point(95, 75);
            _password.Size = new System.Drawing.Size(180, 20);
            _password.UseSystemPasswordChar = true;
            _password.TabIndex = 1;
            // Enter is caught by hand here because a UserControl has no AcceptButton.
            _password.KeyDown += Password_KeyDown;

            _ok = SplashStyle.Button("Sign In", 119, 115, delegate { SplashStyle.Raise(Login, this); });
            _ok.TabIndex = 2;
            Button cancel = SplashStyle.Button("Cancel", 200, 115, delegate { SplashStyle.Raise(Cancel, this); });
            cancel.TabIndex = 3;

            Controls.Add(SplashStyle.Label("Sign in to continue.", 19, 15, 256, 20));
            Controls.Add(SplashStyle.Label("Username:", 19, 48, 75, 17));
            Controls.Add(_username);
            Controls.Add(SplashStyle.Label("Password:", 19, 78, 75, 17));
            Controls.Add(_password);
            Controls.Add(_ok);
            Controls.Add(cancel);
            Controls.Add(SplashStyle.Link("Forgot your password?", 19, 160, 256, delegate { SplashStyle.Raise(ForgotPassword, this); }));
            Controls.Add(SplashStyle.Link("Terms and conditions", 19, 185, 256, delegate { SplashStyle.Raise(TermsAndConditions, this); }));
            ResumeLayout(false);
        }

        public string Username
        {
            // Trimmed so stray spaces around the name do not count. The password is returned
            // untouched, since spaces can be part of it.
            get { return _username.Text.Trim(); }
            set { _username.Text = value; }
        }

        public string Password
        {
            get { return _password.Text; }
            set { _password.Text = value; }
        }

        /// <summary>
        /// The text of the button that raises Login ("Sign In", or "Unlock" for a locked window).
        /// </summary>
        public string OKText
        {
            set { _ok.Text = value; }
        }

        public bool UsernameEnabled
        {
            set { _username.Enabled = value; }
        }

        /// <summary>
        /// Clears the password for another try, keeping the user name.
        /// </summary>
        public void Reset()
        {
            _password.Text = string.Empty;
            // Focus goes to the user name only when it is enabled and still empty. Otherwise it
            // goes to the password, so a disabled user name always leads to the password box.
            if (_username.Enabled && _username.Text.Length == 0)
            {
                _username.Focus();
            }
            else
            {
                _password.Focus();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // If a user name is filled in before the control loads, the cursor starts in the
            // password box.
            if (_username.Text.Length > 0)
            {
                ActiveControl = _password;
            }
        }

        private void Password_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Suppressing the key press stops the box from handling the Enter itself before
                // Login is raised.
                e.SuppressKeyPress = true;
                SplashStyle.Raise(Login, this);
            }
        }
    }
}
