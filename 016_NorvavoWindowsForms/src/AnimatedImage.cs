/*
 * Draws an image at its natural size from the control's top-left corner, and for animated images
 * steps through the frames with ImageAnimator between StartAnimation and StopAnimation. Each frame
 * tick only invalidates the control; OnPaint then moves the image to its current frame and draws
 * it, keying out TransparentColor when one is set.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// Shows an image (from Image or FileName) and plays its frames between StartAnimation and StopAnimation.
    /// </summary>
    public class AnimatedImage : Control
    {
        private Image _image;
        private string _fileName = "";
        private bool _animating;

        public AnimatedImage()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                // The animation is stopped on the old image before the swap, because StopAnimate
                // must get the image that was animated. A new image stays still until
                // StartAnimation is called again.
                StopAnimation();
                _image = value;
                Invalidate();
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value ?? "";
                // An empty or null name keeps the current image.
                if (_fileName.Length > 0) Image = Image.FromFile(_fileName);
            }
        }

        public Color TransparentColor { get; set; }

        public void StartAnimation()
        {
            // With no image, a static image or an animation already running, this does nothing.
            if (_animating || _image == null || !ImageAnimator.CanAnimate(_image)) return;
            ImageAnimator.Animate(_image, OnFrameChanged);
            _animating = true;
        }

        public void StopAnimation()
        {
            if (!_animating) return;
            ImageAnimator.StopAnimate(_image, OnFrameChanged);
            _animating = false;
        }

        private void OnFrameChanged(object sender, EventArgs e)
        {
            // The callback can arrive off the UI thread, so Invalidate is posted through
            // BeginInvoke, which needs a window handle.
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(Invalidate));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image == null) return;
            if (_animating) ImageAnimator.UpdateFrames(_image);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                // Equal low and high bounds make only that one exact colour transparent.
                if (!TransparentColor.IsEmpty) attributes.SetColorKey(TransparentColor, TransparentColor);
                e.Graphics.DrawImage(_image, new Rectangle(Point.Empty, _image.Size), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Stopping here detaches OnFrameChanged, so the animator no longer calls into a
            // disposed control.
            if (disposing) StopAnimation();
            base.Dispose(disposing);
        }
    }
}
