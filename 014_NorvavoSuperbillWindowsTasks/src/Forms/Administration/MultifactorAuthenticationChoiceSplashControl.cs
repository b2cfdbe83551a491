/*
 * Turns each MultifactorMethod passed to AddMultifactorOptions into a radio button in a scrolling
 * panel, keeping the method in the button's Tag. SelectedMethod walks the buttons to find the
 * checked one and casts its Tag back. OnContinue raises Continue only when that gives a method.
 * Cancel is raised directly, and the help link passes HelpLink to SplashStyle.OpenHelp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Forms.Administration
{
    /// <summary>
    /// Lets the user choose how the two-step code is sent (one choice per method); Continue
    /// raises Continue with the choice in SelectedMethod.
    /// </summary>
    public class MultifactorAuthenticationChoiceSplashControl : UserControl
    {
        private readonly Panel _options;
        private readonly List<RadioButton> _buttons = new List<RadioButton>();

        public event EventHandler Continue;
        public event EventHandler Cancel;

        public MultifactorAuthenticationChoiceSplashControl()
        {
            SuspendLayout();
            Name = "MultifactorAuthenticationChoiceSplashControl";
            Size = new System.Drawing.Size(SplashStyle.Width, SplashStyle.Height);

            _options = new Panel();
            _options.BackColor = System.Drawing.Color.Transparent;
            _options.AutoScroll = true;
            _options.Location = new System.Drawing.Point(19, 40);
            _options.Size = new System.Drawing.Size(256, 100);

            Controls.Add(SplashStyle.Label("Where should we send your code?", 19, 15, 256, 20));
            Controls.Add(_options);
            Controls.Add(SplashStyle.Button("Continue", 119, 150, delegate { OnContinue(); }));
            Controls.Add(SplashStyle.Button("Cancel", 200, 150, delegate { SplashStyle.Raise(Cancel, this); }));
            Controls.Add(SplashStyle.Link("Need help?", 19, 185, 256, delegate { SplashStyle.OpenHelp(HelpLink); }));
            ResumeLayout(false);
        }

        public string HelpLink { get; set; }

        public void AddMultifactorOptions(MultifactorMethod[] options)
        {
            // A null array adds nothing. A second call appends below the existing buttons instead
            // of replacing them.
            if (options == null) return;
            foreach (MultifactorMethod option in options)
            {
                RadioButton button = new RadioButton();
                button.BackColor = System.Drawing.Color.Transparent;
                // Shows the method and its screened value, so a method A with value B reads "A:
                // B".
                button.Text = string.Format("{0}: {1}", option.Method, option.ScreenedValue);
                button.Tag = option;
                // Buttons are stacked 24 pixels apart, so the third one (Count 2) sits at y 48. A
                // fifth button would reach y 118, past the 100-pixel panel, which then scrolls.
                button.Location = new System.Drawing.Point(0, _buttons.Count * 24);
                button.Size = new System.Drawing.Size(236, 22);
                // Only the first button ever added starts checked, and buttons sharing the panel
                // uncheck each other. So whenever any option was added, exactly one is checked at
                // the start.
                button.Checked = _buttons.Count == 0;
                _buttons.Add(button);
                _options.Controls.Add(button);
            }
        }

        /// <summary>
        /// The chosen method, or null with none.
        /// </summary>
        public MultifactorMethod SelectedMethod
        {
            get
            {
                foreach (RadioButton button in _buttons)
                {
                    // Tag is always the MultifactorMethod set in AddMultifactorOptions.
                    if (button.Checked) return (MultifactorMethod)button.Tag;
                }
                return null;
            }
        }

        private void OnContinue()
        {
            if (SelectedMethod != null)
            {
                SplashStyle.Raise(Continue, this);
            }
        }
    }
}
