/*
 * Shows a prompt, a code box, and Submit, Cancel, "Resend code" and help controls built by
 * SplashStyle. Submit and Enter in the box both go through OnSubmit, which raises Submit only
 * while Submit is enabled and the trimmed code is not empty. Setting methodName rewrites the
 * prompt. LockSubmitAndRequest disables the box, Submit and resend, and nothing here enables them
 * again.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Forms.Administration
{
    /// <summary>
    /// Asks for the code sent by the chosen two-step method. Submit raises Submit with the code in
    /// Code; "Resend code" raises NewCodeRequested.
    /// </summary>
    public class MultifactorAuthenticationSplashControl : UserControl
    {
        private readonly Label _prompt;
        private readonly TextBox _code;
        private readonly Button _submit;
        private readonly LinkLabel _resend;
        private string _methodName;

        public event EventHandler Submit;
        public event EventHandler NewCodeRequested;
        public event EventHandler Cancel;

        public MultifactorAuthenticationSplashControl()
        {
            SuspendLayout();
            Name = "MultifactorAuthenticationSplashControl";
            Size = new System.Drawing.Size(SplashStyle.Width, SplashStyle.Height);

            // Made 45 pixels tall so that a prompt naming a long destination can wrap onto more
            // lines.
            _prompt = SplashStyle.Label("Enter the code we sent you.", 19, 15, 256, 45);
            _code = new TextBox();
            _code.Name = "_code";
            _code.Location = new System.Drawing.Point(95, 70);
            _code.Size = new System.Drawing.Size(180, 20);
            _code.TabIndex = 0;
            _code.KeyDown += Code_KeyDown;

            _submit = SplashStyle.Button("Submit", 119, 110, delegate { OnSubmit(); });
            _submit.TabIndex = 1;
            _resend = SplashStyle.Link("Resend code", 19, 160, 256, delegate { SplashStyle.Raise(NewCodeRequested, this); });

            Controls.Add(_prompt);
            Controls.Add(SplashStyle.Label("Code:", 19, 73, 75, 17));
            Controls.Add(_code);
            Controls.Add(_submit);
            Controls.Add(SplashStyle.Button("Cancel", 200, 110, delegate { SplashStyle.Raise(Cancel, this); }));
            Controls.Add(_resend);
            Controls.Add(SplashStyle.Link("Need help?", 19, 185, 256, delegate { SplashStyle.OpenHelp(HelpLink); }));
            ResumeLayout(false);
        }

        /// <summary>
        /// Where the code went (the method's screened value), named in the prompt.
        /// </summary>
        public string methodName
        {
            get { return _methodName; }
            set
            {
                _methodName = value;
                // Null or empty falls back to the generic prompt. Otherwise a value V gives "Enter
                // the code we sent to V."
                _prompt.Text = string.IsNullOrEmpty(value)
                    ? "Enter the code we sent you."
                    : string.Format("Enter the code we sent to {0}.", value);
            }
        }

        public string HelpLink { get; set; }

        public string Code
        {
            // Trimmed, so a code pasted with spaces still counts, while input of spaces only
            // counts as empty.
            get { return _code.Text.Trim(); }
        }

        /// <summary>
        /// Stops further tries: no more codes can be sent or submitted.
        /// </summary>
        public void LockSubmitAndRequest()
        {
            _submit.Enabled = false;
            _resend.Enabled = false;
            _code.Enabled = false;
        }

        private void OnSubmit()
        {
            // Checking Enabled means a locked control never raises Submit, whichever path calls
            // in.
            if (_submit.Enabled && Code.Length > 0)
            {
                SplashStyle.Raise(Submit, this);
            }
        }

        private void Code_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Suppressed so the Enter does not also reach the box.
                e.SuppressKeyPress = true;
                OnSubmit();
            }
        }
    }
}
