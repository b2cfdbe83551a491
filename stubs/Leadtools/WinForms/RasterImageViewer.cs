// Stands in for Leadtools.WinForms' RasterImageViewer: a scrolling panel that draws its image fitted or at a
// scale factor, centred, and converts between image and screen coordinates.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Leadtools.WinForms
{
    public enum RasterViewerSizeMode { Normal, Fit }

    public enum RasterViewerCenterMode { None, Auto, Both, NotScrollable }

    public enum RasterViewerInteractiveMode { None, Pan }

    public enum RasterViewerInteractiveRegionType { Rectangle }

    public enum RasterMagnifyGlassCrosshair { None, Fine }

    public enum RasterMagnifyGlassShape { Rectangle, Ellipse }

    /// <summary>
    /// Space kept clear around the image, in pixels.
    /// </summary>
    public class RasterPadding
    {
        public float All { get; set; }
    }

    /// <summary>
    /// Its settings are kept only: the viewer offers no magnifying glass.
    /// </summary>
    public class RasterMagnifyGlass
    {
        public Border3DStyle Border3DStyle { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public RasterMagnifyGlassCrosshair Crosshair { get; set; }
        public Color CrosshairColor { get; set; }
        public int CrosshairWidth { get; set; }
        public Size RoundRectangleEllipseSize { get; set; }
        public float ScaleFactor { get; set; }
        public RasterMagnifyGlassShape Shape { get; set; }
        public Size Size { get; set; }
    }

    /// <summary>
    /// The image is drawn at ScaleFactor times its size, or times the size that fits the view in Fit mode; it is
    /// centred when smaller than the view unless CenterMode is None. Floater, frame, region and magnifier
    /// settings are kept only.
    /// </summary>
    public class RasterImageViewer : Panel
    {
        private IRasterImage _image;
        private float _scaleFactor = 1f;
        private RasterViewerSizeMode _sizeMode;
        private RasterViewerCenterMode _centerMode = RasterViewerCenterMode.Both;
        private RasterPaintProperties _paintProperties = new RasterPaintProperties();
        private readonly RasterPadding _borderPadding = new RasterPadding();

        public RasterImageViewer()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            AutoScroll = true;
        }

        public IRasterImage Image
        {
            get { return _image; }
            set
            {
                if (AutoDisposeImages && _image != null && _image != value) _image.Dispose();
                _image = value;
                UpdateView();
            }
        }

        public float ScaleFactor
        {
            get { return _scaleFactor; }
            set { _scaleFactor = value > 0 ? value : 1f; UpdateView(); }
        }

        public RasterViewerSizeMode SizeMode
        {
            get { return _sizeMode; }
            set { _sizeMode = value; UpdateView(); }
        }

        public RasterViewerCenterMode CenterMode
        {
            get { return _centerMode; }
            set { _centerMode = value; UpdateView(); }
        }

        public RasterPaintProperties PaintProperties
        {
            get { return _paintProperties; }
            set { _paintProperties = value ?? new RasterPaintProperties(); Invalidate(); }
        }

        public RasterPadding BorderPadding { get { return _borderPadding; } }

        public bool AnimateFloater { get; set; }
        public bool AnimateRegion { get; set; }
        public bool AutoDisposeImages { get; set; }
        public bool AutoResetOffset { get; set; }
        public bool AutoResetScaleFactor { get; set; }
        public bool AutoResetScrollPosition { get; set; }
        /// <summary>
        /// Only stored: the constructor always turns double-buffered painting on. In Leadtools,
        /// this property switches double buffering on or off.
        /// </summary>
        public bool DoubleBuffer { get; set; }
        /// <summary>
        /// Only stored: the viewer handles no keys of its own. In Leadtools, this turns on keyboard
        /// scrolling of the view.
        /// </summary>
        public bool EnableKeyboard { get; set; }
        public IRasterImage FloaterImage { get; set; }
        public Point FloaterPosition { get; set; }
        public bool FloaterVisible { get; set; }
        public Color FrameColor { get; set; }
        public bool FrameIsPartOfView { get; set; }
        public Color FrameShadowColor { get; set; }
        public bool FrameShadowIsPartOfView { get; set; }
        public SizeF FrameShadowSize { get; set; }
        public SizeF FrameSize { get; set; }
        /// <summary>
        /// Only stored: setting Pan gives no mouse dragging of the image here. In Leadtools, Pan
        /// lets the user drag the view.
        /// </summary>
        public RasterViewerInteractiveMode InteractiveMode { get; set; }
        public RasterRegionCombineMode InteractiveRegionCombineMode { get; set; }
        public RasterViewerInteractiveRegionType InteractiveRegionType { get; set; }
        public RasterMagnifyGlass MagnifyGlass { get; set; }
        public SizeF Offset { get; set; }
        public bool RightAlignImage { get; set; }

        /// <summary>
        /// Where the whole image lies in client coordinates, scrolled and scaled.
        /// </summary>
        public Rectangle PhysicalViewRectangle
        {
            get
            {
                if (_image == null) return Rectangle.Empty;
                float scale = EffectiveScale();
                Size size = new Size((int)(_image.Width * scale), (int)(_image.Height * scale));
                int padding = (int)_borderPadding.All;
                int x = AutoScrollPosition.X + padding, y = AutoScrollPosition.Y + padding;
                if (_centerMode != RasterViewerCenterMode.None)
                {
                    if (size.Width + 2 * padding < ClientSize.Width) x = (ClientSize.Width - size.Width) / 2;
                    if (size.Height + 2 * padding < ClientSize.Height) y = (ClientSize.Height - size.Height) / 2;
                }
                return new Rectangle(new Point(x, y), size);
            }
        }

        /// <summary>
        /// Maps image coordinates to client coordinates.
        /// </summary>
        public Matrix Transform
        {
            get
            {
                float scale = EffectiveScale();
                Rectangle view = PhysicalViewRectangle;
                return new Matrix(scale, 0, 0, scale, view.X, view.Y);
            }
        }

        /// <summary>
        /// Scrolls so the client point comes to the middle of the view, as far as the scroll range allows.
        /// </summary>
        public void CenterAtPoint(Point point)
        {
            Point scroll = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            AutoScrollPosition = new Point(scroll.X + point.X - ClientSize.Width / 2, scroll.Y + point.Y - ClientSize.Height / 2);
            Invalidate();
        }

        private float EffectiveScale()
        {
            if (_image == null) return _scaleFactor;
            if (_sizeMode != RasterViewerSizeMode.Fit || _image.Width == 0 || _image.Height == 0) return _scaleFactor;
            int padding = 2 * (int)_borderPadding.All;
            Size client = new Size(Math.Max(1, ClientSize.Width - padding), Math.Max(1, ClientSize.Height - padding));
            float fit = Math.Min((float)client.Width / _image.Width, (float)client.Height / _image.Height);
            return fit * _scaleFactor;
        }

        private void UpdateView()
        {
            if (_image == null)
            {
                AutoScrollMinSize = Size.Empty;
            }
            else
            {
                float scale = EffectiveScale();
                AutoScrollMinSize = _sizeMode == RasterViewerSizeMode.Fit && _scaleFactor <= 1f
                    ? Size.Empty : new Size((int)(_image.Width * scale) + 2 * (int)_borderPadding.All, (int)(_image.Height * scale) + 2 * (int)_borderPadding.All);
            }
            Invalidate();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            UpdateView();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RasterImage image = _image as RasterImage;
            if (image == null || image.Bitmap == null) return;
            Rectangle view = PhysicalViewRectangle;
            e.Graphics.InterpolationMode = (_paintProperties.PaintDisplayMode & RasterPaintDisplayModeFlags.ScaleToGray) != 0
                ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
            e.Graphics.DrawImage(image.Bitmap, view);
        }
    }
}
