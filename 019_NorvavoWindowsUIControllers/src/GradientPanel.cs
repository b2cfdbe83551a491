/*
 * Fills the background with a vertical gradient from BackColor to BackColor2, or with the normal
 * plain fill when BackColor2 is empty.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Panel whose background runs from BackColor at the top to BackColor2 at the bottom; with no
    /// BackColor2 it is plain.
    /// </summary>
    public class GradientPanel : Panel
    {
        private Color _backColor2 = Color.Empty;

        public GradientPanel()
        {
            // ResizeRedraw repaints the whole panel on resize; the gradient spans the full height,
            // so a partial repaint would leave bands.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color BackColor2
        {
            get { return _backColor2; }
            set
            {
                _backColor2 = value;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // LinearGradientBrush refuses a zero-sized rectangle, so a collapsed panel takes the
            // plain path.
            if (_backColor2.IsEmpty || ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, BackColor, _backColor2, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}
