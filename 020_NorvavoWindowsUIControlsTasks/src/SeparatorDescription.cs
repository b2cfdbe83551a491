/*
 * Paints a section heading: an etched rule at mid-height, with the description text set into it
 * near the left. The property setters only store a value and invalidate, and OnPaint lays
 * everything out from the stored values. The control is never selectable or a tab stop, and it
 * repaints whenever it is resized.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// A section heading: the description text followed by an etched line to the right edge.
    /// FlushLeft starts the text at the left edge (otherwise a short stretch of line comes first);
    /// DescriptionMargin is the space kept around the text.
    /// </summary>
    public class SeparatorDescription : Control
    {
        /// <summary>
        /// The length in pixels of the stretch of rule drawn before the text when FlushLeft is off.
        /// </summary>
        private const int LeadLength = 10;

        private string _descriptionText = string.Empty;
        private bool _displayDescription = true;
        private bool _flushLeft;
        private Padding _descriptionMargin = new Padding(3, 0, 3, 0);

        public SeparatorDescription()
        {
            // ResizeRedraw makes a width change repaint the rule out to the new right edge.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            Height = 16;
        }

        public string DescriptionText
        {
            get { return _descriptionText; }
            // Null is stored as empty, so OnPaint can test Length directly.
            set { _descriptionText = value ?? string.Empty; Invalidate(); }
        }

        public bool DisplayDescription
        {
            get { return _displayDescription; }
            set { _displayDescription = value; Invalidate(); }
        }

        public bool FlushLeft
        {
            get { return _flushLeft; }
            set { _flushLeft = value; Invalidate(); }
        }

        public Padding DescriptionMargin
        {
            get { return _descriptionMargin; }
            set { _descriptionMargin = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int lineY = Height / 2;
            int x = 0;
            // With the description off and FlushLeft off, x stays at 10 and the trailing rule
            // carries straight on from the lead, giving one unbroken line.
            if (!_flushLeft)
            {
                ControlPaint.DrawBorder3D(e.Graphics, 0, lineY, LeadLength, 2, Border3DStyle.Etched, Border3DSide.Top);
                x = LeadLength;
            }
            if (_displayDescription && _descriptionText.Length > 0)
            {
                // The left margin applies only after the lead rule. Example: with FlushLeft off
                // and a left margin of 3, the text starts at 13. With FlushLeft on, it starts at
                // 0.
                x += _flushLeft ? 0 : _descriptionMargin.Left;
                Size size = TextRenderer.MeasureText(e.Graphics, _descriptionText, Font);
                Rectangle textBounds = new Rectangle(x, 0, size.Width, Height);
                TextRenderer.DrawText(e.Graphics, _descriptionText, Font, textBounds, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                // Example: text 50 wide starting at 13 with a right margin of 3 puts the rule's
                // start at 66.
                x += size.Width + _descriptionMargin.Right;
            }
            // The trailing rule is skipped when the text already reaches the right edge.
            if (x < Width)
                ControlPaint.DrawBorder3D(e.Graphics, x, lineY, Width - x, 2, Border3DStyle.Etched, Border3DSide.Top);
        }
    }
}
