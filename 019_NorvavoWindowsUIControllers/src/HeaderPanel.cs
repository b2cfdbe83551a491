/*
 * Paints a bold caption over the inherited gradient and docks up to three 20-pixel picture-box
 * buttons on the right edge, each raising its own event when clicked. The visibility properties
 * decide which buttons appear, and the caption is clipped to the space left of the visible ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Title bar: the text on a gradient, with close, help and layout buttons on the right that
    /// raise Close, Help and Layout.
    /// </summary>
    public class HeaderPanel : GradientPanel
    {
        public event EventHandler Close;
        public event EventHandler Help;
        /// <summary>
        /// This hides Control.Layout: code holding a HeaderPanel reference subscribes to the layout
        /// button's clicks, not to layout passes.
        /// </summary>
        public new event EventHandler Layout;

        private PictureBox _closeButton;
        private PictureBox _helpButton;
        private PictureBox _layoutButton;

        public HeaderPanel()
        {
            Font = new Font(Font, FontStyle.Bold);
            _closeButton = CreateButton(delegate { if (Close != null) Close(this, EventArgs.Empty); });
            _helpButton = CreateButton(delegate { if (Help != null) Help(this, EventArgs.Empty); });
            _layoutButton = CreateButton(delegate { if (Layout != null) Layout(this, EventArgs.Empty); });
            // Only the close button is visible by default.
            _helpButton.Visible = false;
            _layoutButton.Visible = false;
        }

        public bool Closeable
        {
            get { return _closeButton.Visible; }
            set { _closeButton.Visible = value; }
        }

        public bool HelpShown
        {
            get { return _helpButton.Visible; }
            set { _helpButton.Visible = value; }
        }

        public bool LayoutShown
        {
            get { return _layoutButton.Visible; }
            set { _layoutButton.Visible = value; }
        }

        public Image CloseImage
        {
            get { return _closeButton.Image; }
            set { _closeButton.Image = value; }
        }

        public Image HelpImage
        {
            get { return _helpButton.Image; }
            set { _helpButton.Image = value; }
        }

        public Image LayoutImage
        {
            get { return _layoutButton.Image; }
            set { _layoutButton.Image = value; }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                // OnPaint draws the text, not the panel, so a text change must trigger a repaint.
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The caption starts 4 pixels in and stops at the visible buttons; Math.Max keeps the
            // width at zero when the panel is narrower than the buttons. Example: a 200-pixel
            // panel with two buttons leaves 200 - 4 - 40 = 156 pixels.
            Rectangle bounds = new Rectangle(4, 0, Math.Max(0, ClientSize.Width - 4 - ButtonsWidth), ClientSize.Height);
            // EndEllipsis shortens long titles with "...", and NoPrefix shows an ampersand as
            // written instead of as a mnemonic underline.
            TextRenderer.DrawText(e.Graphics, Text, Font, bounds, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        private int ButtonsWidth
        {
            get
            {
                int width = 0;
                foreach (Control c in Controls)
                {
                    // Every visible child control counts, so any control added to the panel
                    // besides the three buttons also narrows the caption.
                    if (c.Visible) width += c.Width;
                }
                return width;
            }
        }

        private PictureBox CreateButton(EventHandler click)
        {
            PictureBox button = new PictureBox();
            button.Dock = DockStyle.Right;
            button.Width = 20;
            button.SizeMode = PictureBoxSizeMode.CenterImage;
            // A transparent background lets the gradient show behind the button images.
            button.BackColor = Color.Transparent;
            button.Cursor = Cursors.Hand;
            button.Click += click;
            Controls.Add(button);
            return button;
        }
    }
}
