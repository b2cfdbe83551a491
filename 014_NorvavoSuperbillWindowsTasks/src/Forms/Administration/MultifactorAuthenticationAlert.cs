/*
 * A fixed, centred dialog with one message label, a help link and an OK button that closes it
 * through DialogResult.OK. Callers set lblText and HelpLink before showing it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Forms.Administration
{
    /// <summary>
    /// Tells the user that the two-step check failed for good (for example, too many wrong codes)
    /// and offers the help page.
    /// </summary>
    public class MultifactorAuthenticationAlert : Form
    {
        private readonly Label _text;

        public MultifactorAuthenticationAlert()
        {
            SuspendLayout();
            Text = "Two-Factor Authentication";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 130);

            _text = new Label();
            _text.Location = new Point(15, 15);
            // The label has a fixed size, so the message wraps within 290 by 55 pixels.
            _text.Size = new Size(290, 55);

            LinkLabel help = new LinkLabel();
            help.Text = "Need help?";
            help.Location = new Point(15, 95);
            help.Size = new Size(120, 17);
            // HelpLink is read when the link is clicked, not when it is built, so it can be set
            // after construction. An empty link opens nothing.
            help.LinkClicked += delegate { SplashStyle.OpenHelp(HelpLink); };

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(230, 90);
            ok.Size = new Size(75, 23);
            // Enter triggers OK. No CancelButton is set.
            AcceptButton = ok;

            Controls.Add(_text);
            Controls.Add(help);
            Controls.Add(ok);
            ResumeLayout(false);
        }

        /// <summary>
        /// The message shown.
        /// </summary>
        public string lblText
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public string HelpLink { get; set; }
    }
}
