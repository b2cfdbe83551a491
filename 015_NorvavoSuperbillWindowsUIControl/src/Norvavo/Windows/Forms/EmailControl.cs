using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// An e-mail address box with its caption on the left.
    /// </summary>
    public class EmailControl : UserControl
    {
        private readonly Label _label = new Label();
        private readonly TextBox _text = new TextBox();

        public EmailControl()
        {
            _label.Text = "Email:";
            _label.Dock = DockStyle.Left;
            _label.Width = 76;
            _label.TextAlign = ContentAlignment.MiddleLeft;
            _text.Dock = DockStyle.Fill;
            Controls.Add(_text);
            Controls.Add(_label);
            Height = 23;
        }

        public string Label
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public string EmailAddress
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        /// <summary>
        /// The address in the box: the screens bind and read the control's Text.
        /// </summary>
        public override string Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public int MaxLength
        {
            get { return _text.MaxLength; }
            set { _text.MaxLength = value; }
        }

        /// <summary>
        /// Whether the picture beside the caption shows; no picture ships, so nothing is drawn.
        /// </summary>
        public bool ImageShown { get; set; }
    }
}
