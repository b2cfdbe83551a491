using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
	/** A simple TextBox with a configurable underline.
	 *
	 * UnderlinedTextBox is a simple extension of <see cref="TextBox"/> that paints a customisable line
	 * below the text. This may be used to indicate a mandotary field (in a form) or
	 * a spell checking failure. The line may be static (dashed) or zig-zag.
	 *
	 *
	 */
	public class UnderlinedTextBox : TextBox 
	{
        private const int WM_PAINT = 0x000F;

        private bool _Underline;
        private Underlines _UnderlineKind;
        private Color _Color = Color.Red;
        
		/** Controls the appearance of the underlying
		 *
		 * <p>Controls the appearance of the underlying with <c>true</c> to enable, and <c>false</c> to disable.</p>
		 *
		 * @see #UnderlineKind
		 * @see #UnderlineColor
		 */
        [Browsable(true)]  
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Controls the appearance of the underlying")]
        public bool Underline
		{
            get
            {
                return _Underline;
            }
            set
            {
                _Underline = value;
                Invalidate();
            }
		}

        /** Underlying color
		 *
		 * <p>Sets/gets the underlying color.</p>
		 *
		 * @see #Underline
		 * @see #UnderlineKind
		 * */
        [Browsable(true)]  
        [Category("Appearance")]
        [Description("Underlying color")]
        public Color UnderlineColor
		{
			get
			{
                return _Color;
            }
			set
			{
			    _Color = value;
                Invalidate();
            }
		}



        [Browsable(true)]  
        [Category("Appearance")]
        [Description("Underlying kind")]
        public Underlines UnderlineKind 
        {
            get
            {
                return _UnderlineKind;
            }
            set
            {
                _UnderlineKind = value;
                // Only a visible underline needs repainting when its kind changes.
                if (_Underline)
                    Invalidate();
            }
        }
   

		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		protected override void WndProc(ref Message m)
		{
			//risky, but demand is on its way.
			base.WndProc(ref m);
			if (_Underline)
				if (m.Msg == WM_PAINT)
				{
					// Drawing follows the base paint so the line lies over the text box as already
					// painted.
					Graphics g = Graphics.FromHwnd(this.Handle);
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                    // Both kinds span 92 percent of the measured text width, so an empty box draws
                    // nothing visible.
                    if (_UnderlineKind == Underlines.Zigzag)
                    {
					    Point[] l = GenerateLines(Convert.ToInt16(g.MeasureString(this.Text, Font).Width * 0.92f), Size.Height - 8);
					    if (l != null && l.Length > 1)
						    g.DrawLines(new Pen(_Color), l);
                    }
                    else
                    {
                        Pen p = new Pen(_Color);
                        p.Width = 1.5f;
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        // The dashed line sits 7 pixels above the bottom edge, one pixel higher
                        // than the zigzag baseline.
                        g.DrawLine(p, 0, Size.Height - 7, Convert.ToInt16(g.MeasureString(this.Text, Font).Width * 0.92f), Size.Height - 7);
                    }
                    g.Dispose();
                }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Repainting on text change keeps the line length matched to the text.
			if (_Underline) 
				Invalidate();
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);
			if (_Underline)
				Invalidate();
		}

		/// <summary>
		/// With Len 20 this returns 10 points at X 0, 2 and on to 18, with Y going Baseline + 2,
		/// Baseline and so on; Len 0 gives null.
		/// </summary>
		protected virtual Point[] GenerateLines(int Len, int Baseline) 
		{
			int i = Len/2;
			Point[] rc = new Point[i];
			if (Len == 0) 
			{
				return null;
			}
			for (int k = 0; k<i; k++)
			{
				rc[k].X = k*2;
				rc[k].Y = Baseline + (k % 2 == 0 ? 1: 0)*2;
			}
			return rc;
		}
        public enum Underlines
		{
			Zigzag, Dash
		}
    }
}
