using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// A group of radio buttons whose value is the code in the Tag of the checked one; the
    /// timeblock detail pages bind and read their choices (all, specific, ...) through it.
    /// </summary>
    internal class TimeblockChoice
    {
        private readonly RadioButton[] _buttons;

        public event EventHandler Changed;

        public TimeblockChoice(params RadioButton[] buttons)
        {
            _buttons = buttons;
            foreach (RadioButton button in buttons)
            {
                button.CheckedChanged += Button_CheckedChanged;
            }
        }

        public static RadioButton Button(string text, string code)
        {
            RadioButton button = new RadioButton();
            button.Text = text;
            button.Tag = code;
            button.Width = 200;
            return button;
        }

        /// <summary>
        /// The checked button's code, or an empty string with none checked; an unknown code
        /// checks none.
        /// </summary>
        public string Value
        {
            get
            {
                foreach (RadioButton button in _buttons)
                {
                    if (button.Checked) return (string)button.Tag;
                }
                return string.Empty;
            }
            set
            {
                foreach (RadioButton button in _buttons)
                {
                    button.Checked = string.Equals((string)button.Tag, value, StringComparison.OrdinalIgnoreCase);
                }
            }
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked && Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
