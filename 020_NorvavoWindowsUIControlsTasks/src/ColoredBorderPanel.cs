/*
 * Draws a solid border of one color and width on all four sides of a Panel, on top of the panel's
 * normal painting. Setting BorderWidth or BorderColor stores the value and invalidates the
 * control, so the next OnPaint draws the border with the new value.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class ColoredBorderPanel : Panel
    {

        private Color _borderColor = Color.Black;
        private int _borderWidth = 1;

        [System.ComponentModel.Description("Gets or sets the width of the panel's border in pixels")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(1)]
        public int BorderWidth
        {
            get
            {
                return this._borderWidth;
            }
            set
            {
                this._borderWidth = value;
                // Without Invalidate, the new width would only show at the next repaint caused by
                // something else.
                this.Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(typeof(Color), "Black")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Gets or sets the background color of the panel's border")]
        public Color BorderColor
        {
            get
            {
                return this._borderColor;
            }
            set
            {
                this._borderColor = value;
                this.Invalidate();
            }
        }

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base call runs first, so the border is drawn over the background and over
            // anything Paint handlers drew, not under them.
            base.OnPaint(e);

            // The border is drawn around ClientRectangle, the whole panel, not just the area
            // being repainted.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, this._borderColor,
this._borderWidth, ButtonBorderStyle.Solid, this._borderColor, this._borderWidth,
ButtonBorderStyle.Solid, this._borderColor, this._borderWidth, ButtonBorderStyle.Solid,
this._borderColor, this._borderWidth, ButtonBorderStyle.Solid);
        }
        #endregion
    }
}
