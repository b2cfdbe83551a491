/*
 * A button editor that draws a colored zigzag or dashed underline under its text, on top of the
 * base control's own painting. Changes to the properties, the text or focus call Invalidate, so
 * the underline is redrawn to the current text width. WndProc draws the underline after the base
 * has handled the message, and GenerateLines supplies the zigzag points.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
    public class UnderlinedTextBox : ButtonEdit
    {
        public enum Underlines
        {
            Zigzag,
            Dash,
        }

        /// <summary>
        /// The underline is off by default; the color defaults to red, which the designer also
        /// sets.
        /// </summary>
        private bool _Underline;
        private Underlines _UnderlineKind;
        private Color _Color = Color.Red;

        public UnderlinedTextBox()
        {
        }

        [Category("Appearance"), Browsable(true), DefaultValue(false), Description("Controls the appearance of the underlying")]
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

        [Category("Appearance")]
        [Browsable(true)]
        [Description("Underlying color")]
        public Color UnderlineColor
        {
            get { return _Color; }
            set { _Color = value; Invalidate();}
        }

        [Category("Appearance"), Browsable(true), Description("Underlying kind")]
        public Underlines UnderlineKind
        {
            get 
            {
                return _UnderlineKind;
            }
            set
            {
                _UnderlineKind = value;

                // Changing the kind repaints only while an underline is showing, whereas a color
                // change always repaints.
                if (_Underline)
                {
                    Invalidate();
                }
            }
        }

        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            
            // Draws over what the base control has just painted, using a Graphics obtained from
            // the window handle and disposed at the end.
            if (_Underline && m.Msg == 0x000F)
            {
                Graphics gfc = Graphics.FromHwnd(this.Handle);
                gfc.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;

                if (_UnderlineKind == Underlines.Zigzag)
                {
                    // The underline spans 99% of the measured text width, rounded to a 16-bit
                    // integer, so text measured at 100 pixels gives 99. The zigzag points sit on
                    // Height-4 and Height-2.
                    Point[] lines = GenerateLines(Convert.ToInt16(gfc.MeasureString(this.Text, this.Font).Width * 0.99), this.Size.Height - 4);
                    if (lines != null && lines.Length > 1)
                    {
                        gfc.DrawLines(new Pen(_Color), lines);
                    }
                }
                else
                {
                    Pen p = new Pen(_Color);
                    p.Width = 1.5F;
                    p.DashStyle = DashStyle.Dash;

                    Int16 w = Convert.ToInt16(gfc.MeasureString(this.Text, this.Font).Width * 0.99);

                    // The dashed line lies at Height-3, from x 0 to the shortened text width.
                    gfc.DrawLine(p, new Point(0, this.Size.Height - 3), new Point(w, this.Size.Height - 3));
                }

                gfc.Dispose();
            }
        }

        /// <summary>
        /// Text changes and focus entry repaint the control, so the underline follows the new text
        /// width.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_Underline)
            {
                Invalidate();
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (_Underline)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Returns Len/2 points two pixels apart, alternating between Baseline+2 and Baseline. For
        /// example, Len 10 gives x 0, 2, 4, 6, 8 with y B+2, B, B+2, B, B+2.
        /// </summary>
        protected virtual Point[] GenerateLines(Int32 Len, Int32 Baseline)
        {
            System.Drawing.Point[] zigzag;

            Int32 l = Len / 2;
            // With Len of 1, l is 0 and an empty array is returned; fewer than two points are not drawn.
            zigzag = new Point[l];

            if (Len == 0) return null;

            for (Int32 i = 0; i < l; i++)
            {
                zigzag[i].X = i * 2;
                zigzag[i].Y = Baseline + ((i % 2 == 0) ? 1 : 0) * 2;
            }

            return zigzag;
        }
    }
}
