/*
 * Builds a sidebar message control from three top-docked parts: a HeaderPanel whose Close event
 * dismisses the message, a content label holding the message, and a persistent label beneath them.
 * The header and content are shown and hidden together through MessageShown. The persistent line
 * stays in place either way. Any change to text, visibility or width calls ResizeParts. It sizes
 * each label to its wrapped text at the current width and, when AutoSize is on, sets the control's
 * own height from GetPreferredSize. Clicks on the parts are raised again as this control's events,
 * with this control as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Windows.UI.Controllers
{
    /// <summary>
    /// Message box at the foot of the sidebar: a message with a header that the user can dismiss,
    /// above a line of persistent text. Each part raises its own click event.
    /// </summary>
    public class SideMessage : UserControl
    {
        public event EventHandler MessageClicked;
        public event EventHandler MessageDismissed;
        public event EventHandler PersistentMessageClicked;

        private HeaderPanel _header;
        private Label _content;
        private Label _persistent;
        /// <summary>
        /// Gates the content label's click handler. It starts false, so a plain message raises no
        /// MessageClicked.
        /// </summary>
        private bool _messageClickable;

        public SideMessage()
        {
            _persistent = new Label();
            _persistent.Dock = DockStyle.Top;
            _persistent.Cursor = Cursors.Hand;
            _persistent.Padding = new Padding(3);
            _persistent.Click += delegate { if (PersistentMessageClicked != null) PersistentMessageClicked(this, EventArgs.Empty); };

            _content = new Label();
            _content.Dock = DockStyle.Top;
            _content.Padding = new Padding(3);
            // Hidden at first, so a new control shows only the persistent line until MessageShown
            // is set.
            _content.Visible = false;
            _content.Click += delegate { if (_messageClickable && MessageClicked != null) MessageClicked(this, EventArgs.Empty); };

            _header = new HeaderPanel();
            _header.Dock = DockStyle.Top;
            // The header's height is set once here, as the font height plus 6 pixels. Nothing in
            // this class updates it afterwards.
            _header.Height = Font.Height + 6;
            _header.Visible = false;
            _header.Close += delegate { if (MessageDismissed != null) MessageDismissed(this, EventArgs.Empty); };

            // Docked to the top in reverse: the last added sits highest.
            Controls.Add(_persistent);
            Controls.Add(_content);
            Controls.Add(_header);
            // Both labels are still empty here, so TextHeight gives 0 for each.
            ResizeParts();
        }

        public string PersistentText
        {
            get { return _persistent.Text; }
            set
            {
                _persistent.Text = value;
                // New text may wrap onto a different number of lines, so the heights are measured
                // again.
                ResizeParts();
            }
        }

        public string HeaderText
        {
            get { return _header.Text; }
            // The header has a fixed height, so changing its text needs no resize.
            set { _header.Text = value; }
        }

        /// <summary>
        /// The control's Text is routed to the content label, so setting Text sets the dismissible
        /// message rather than a caption.
        /// </summary>
        public override string Text
        {
            get { return _content.Text; }
            set
            {
                _content.Text = value;
                ResizeParts();
            }
        }

        /// <summary>
        /// When set, the message shows as a link and raises MessageClicked when clicked.
        /// </summary>
        public bool MessageClickable
        {
            get { return _messageClickable; }
            set
            {
                _messageClickable = value;
                _content.Cursor = value ? Cursors.Hand : Cursors.Default;
                // The font is built from the control's Font as it is at this moment. ResizeParts
                // is not called here.
                _content.Font = new Font(Font, value ? FontStyle.Underline : FontStyle.Regular);
            }
        }

        public bool MessageShown
        {
            // Reads the content's visibility, which the setter always keeps equal to the header's.
            get { return _content.Visible; }
            set
            {
                _header.Visible = value;
                _content.Visible = value;
                ResizeParts();
            }
        }

        public Color PersistentMessageForeColor { get { return _persistent.ForeColor; } set { _persistent.ForeColor = value; } }
        public Color PersistentMessageBackColor { get { return _persistent.BackColor; } set { _persistent.BackColor = value; } }
        public Color HeaderForeColor { get { return _header.ForeColor; } set { _header.ForeColor = value; } }
        public Color HeaderBackColor { get { return _header.BackColor; } set { _header.BackColor = value; } }
        public Color HeaderBackColor2 { get { return _header.BackColor2; } set { _header.BackColor2 = value; } }
        public Color ContentForeColor { get { return _content.ForeColor; } set { _content.ForeColor = value; } }
        public Color ContentBackColor { get { return _content.BackColor; } set { _content.BackColor = value; } }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int height = _persistent.Height;
            if (_content.Visible) height += _header.Height + _content.Height;
            return new Size(Width, height);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // A new width changes where the text wraps, so the label heights are recomputed.
            ResizeParts();
        }

        /// <summary>
        /// The labels take the height their wrapped text needs at the current width.
        /// </summary>
        private void ResizeParts()
        {
            // The label heights must be set before GetPreferredSize adds them up.
            _persistent.Height = TextHeight(_persistent);
            _content.Height = TextHeight(_content);
            // Setting Height raises OnSizeChanged, which calls back into this method. The width
            // has not changed, so the second pass sets the same heights and stops.
            if (AutoSize) Height = GetPreferredSize(Size.Empty).Height;
        }

        private int TextHeight(Label label)
        {
            // An empty label takes no space at all, padding included.
            if (string.IsNullOrEmpty(label.Text)) return 0;
            // Keeps the measuring width at least 1. Example: a control 4 wide with 6 pixels of
            // horizontal padding measures at 1.
            int width = Math.Max(1, Width - label.Padding.Horizontal);
            // With WordBreak and an unbounded height, the measured height covers every wrapped
            // line.
            Size size = TextRenderer.MeasureText(label.Text, label.Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);
            return size.Height + label.Padding.Vertical;
        }
    }
}
