/*
 * Wraps a LEADTOOLS RasterImageViewer in a user control with zoom, fit, rotate and full-screen
 * buttons and a page bar beneath it. Assigning Image keeps the caller's image as the original and
 * shows a display copy that is rotated and, for 1-bit images, dithered up to 8 bits; RotateDegrees
 * re-runs that setter on the same original. Zoom requests from the buttons, Ctrl+plus/minus keys
 * and Ctrl+mouse clicks all go through buttonZoom_Click, which keeps the centre point of the view
 * fixed while scaling. When the page bar's current page changes, ImageRequested is raised with the
 * page index so the host can supply an image, and the full-screen button raises FullScreen for the
 * host to act on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

using Leadtools;
using Leadtools.Codecs;
using Leadtools.Helpers;
using Leadtools.ImageProcessing;
using Leadtools.WinForms;

using Norvavo.Superbill.Windows.Tasks;

namespace Norvavo.Windows.Forms
{
    public class ZoomableImageBoxX : UserControl
    {

        /// <summary>
        /// Scroll bar identifiers passed to GetScrollPos and SetScrollPos (0 horizontal, 1
        /// vertical); the message constants below build the scroll messages posted by
        /// _picture_PreviewKeyDown.
        /// </summary>
        private const Int32 SBS_HORZ = 0;
        private const Int32 SBS_VERT = 1;
        private const Int32 WM_VSCROLL = 0x115;
        private const Int32 WM_HSCROLL = 0x114;
        private const int SB_THUMBPOSITION = 4;

        private Panel     _bottom;
        /// <summary>
        /// Bounds that buttonZoom_Click clamps every computed scale factor to, so repeated zoom
        /// steps stop at 5% and 1100%.
        /// </summary>
        private static readonly float _minimumScaleFactor = 0.05f;
        private static readonly float _maximumScaleFactor = 11f;
        private decimal _zoom = 1.0m;

        private const int _MaxZoom = 5;

        /// <summary>
        /// The hand cursor is the default over the viewer; the blank zoom cursor shows while Ctrl
        /// is held.
        /// </summary>
        Cursor _handCursor;
        Cursor _zoomBlankCursor;
        #region Behavior
    /// <summary>
    /// Occurs when changing the current image is requested
    /// </summary>
        public event ImageXEventHandler ImageRequested;

        #endregion

        private IContainer         components;
        
        public event EventHandler FullScreen;

        /// <summary>
        /// Gets or sets the visibility of the pager.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PagerVisible
        {
            get 
            {
                return _pager.Visible;
            } 
            set 
            {
                _pager.Visible = value;
            }
        }

        /// <summary>
        /// Reads and writes the viewer's scale directly, so values set here skip the clamping done
        /// in buttonZoom_Click.
        /// </summary>
        public float ScaleFactor
        {
            get
            {
                return _picture.ScaleFactor;
            }
            set
            {
                _picture.ScaleFactor = value;
            }
        }

        Button buttonFullScreen;
        Button buttonZoomMinus;
        Button buttonZoomPlus;
        Button buttonZoomNormal;
        Panel zoomPanel;
        Panel _mainPanel;
        RasterImageViewer _picture;
        private Panel pagerPanel;
        private DataPager _pager;
        ToolTip toolTip;
        Button _rotate;
        /// <summary>
        /// The image as last assigned by the caller, or a private clone of it once rotation or
        /// bit-depth conversion was needed; the viewer shows it directly only when neither applies.
        /// </summary>
        IRasterImage _original;
        int _rotateDegrees = 0;
        /// <summary>
        /// True when _original is a clone made by the Image setter, so re-assigning that same
        /// object, as RotateDegrees does, does not clone it again.
        /// </summary>
        bool _ownsOriginal = false;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetScrollPos(int hWnd, int nBar);


        [DllImport("user32.dll")]
        static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);


        [DllImport("user32.dll", SetLastError = true)]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, IntPtr lParam);

        /// <summary>
        /// Setting re-applies Image with the unchanged original; because the object is the same,
        /// the setter keeps this angle instead of resetting it to 0.
        /// </summary>
        public int RotateDegrees
        {
            get { return _rotateDegrees; }
            set 
            {
                _rotateDegrees = value;

                Image = _original;
            }
        }
        void _rotate_Click(object sender, EventArgs e)
        {
            // Cycles 0, 90, 180, 270 and back to 0, e.g. (270 + 90) % 360 = 0.
            RotateDegrees = (_rotateDegrees + 90) % 360;
        }

        [System.ComponentModel.DefaultValue(1), System.ComponentModel.Category("Behavior")]
        			public decimal ZoomLevel
		{
			get
			{
				return _zoom;
			}
			set
			{
			}
		}


        [System.ComponentModel.DefaultValue(null)]
        public IRasterImage Image
        {
            get
            {
                return _original;
            }
            set
            {
                // A different image starts unrotated, while re-assigning the current image keeps
                // the angle.
                if (_original != value)
                    _rotateDegrees = 0;


                // Ownership carries over only when the same object is re-assigned; a new image
                // remains the caller's until it is cloned below.
                bool ownsOriginal = _ownsOriginal && _original == value;
                _original        = value;
                _ownsOriginal = ownsOriginal;

                IRasterImage newImage = _original;

                if (value != null)
                {
                    // A separate display copy is built only in these cases; otherwise the viewer
                    // gets _original itself.
                    if (_rotateDegrees != 0 || _original.BitsPerPixel == 1)
                    {
                        newImage = _original.CloneAll();

                        // The caller's image is cloned once here so that each later rotation
                        // starts from this unrotated private copy rather than from an already
                        // rotated display copy.
                        if (!ownsOriginal)
                            _original = _original.CloneAll();
                        _ownsOriginal = true;

                        if (_rotateDegrees != 0)
                        {
                            // The angle is given in hundredths of a degree, so 90 becomes 9000;
                            // the Resize flag enlarges the canvas to hold the turned image, and
                            // the exposed area is filled with white.
                            RotateCommand rotateCommand = new RotateCommand(_rotateDegrees * 100, 0, RasterColor.FromGdiPlusColor(System.Drawing.Color.White));
                            rotateCommand.Flags = RotateCommandFlags.Resize;
                            rotateCommand.Run(newImage);
                        }

                        if (_original.BitsPerPixel == 1)
                        {
                            // A 1-bit image is converted in place on the display copy to 8 bits
                            // with Burkes dithering, while _original keeps its 1-bit data.
                            ColorResolutionCommand command = new ColorResolutionCommand();
                            command.BitsPerPixel = 8;
                            command.DitheringMethod = RasterDitheringMethod.Burkes;
                            command.Mode = ColorResolutionCommandMode.InPlace;
                            command.Run(newImage);
                        }
                    }
                    
                }

                // New paint properties are built on every assignment, carrying over only the
                // viewer's current raster operation, and painting by DPI with scale-to-gray.
                RasterPaintProperties properties = new RasterPaintProperties();
                properties.UseDpi = true;
                properties.RasterOperation = _picture.PaintProperties.RasterOperation;
                properties.PaintDisplayMode = RasterPaintDisplayModeFlags.ScaleToGray;

                _picture.PaintProperties = properties;

                _picture.Image = newImage;

                ZoomLevel        = 1;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(0)]
        [Browsable(false)]
        public int TotalImages
        {
            get
            {
                return _pager.TotalPages;
            }
            set
            {
                _pager.TotalPages = value;
            }
        }

        /// <summary>
        /// Loads a cursor from an embedded resource of this control's assembly; the stream is
        /// closed in the finally block whether or not the Cursor constructor succeeds.
        /// </summary>
        Cursor OpenCursor(string cursorName)
        {
            System.IO.Stream cursorFile = null;
            try
            {
                System.Reflection.Assembly executingAssembly = this.GetType().Assembly;
                cursorFile = executingAssembly.GetManifestResourceStream(cursorName);
             
                return new Cursor(cursorFile);
            }
            finally
            {
                if (cursorFile != null)
                    cursorFile.Close ();
            }
        }
    
        /// <summary>
        /// The cursors are loaded after InitializeComponent because _picture must exist before its
        /// cursor can be set.
        /// </summary>
        public ZoomableImageBoxX()
        {
            InitializeComponent();

            _pager.CurrentChanged += new EventHandler(_pager_CurrentChanged);
            _handCursor = OpenCursor("Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentViewer.HandMove.cur");
            _zoomBlankCursor = OpenCursor("Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentViewer.ZoomNone.cur");    
            _picture.Cursor = _handCursor;
            _rotate.Click += new EventHandler(_rotate_Click);

        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                toolTip.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The cursors and the Enter/Leave handlers are released on both dispose paths, not
            // only when disposing is true.
            _handCursor.Dispose();
            _zoomBlankCursor.Dispose();

            _picture.Enter -= new EventHandler(_picture_Enter);
            _picture.Leave -= new EventHandler(_picture_Leave);

            base.Dispose (disposing);
        }

        #region Component Design
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::Leadtools.WinForms.RasterMagnifyGlass rasterMagnifyGlass37 = new global::Leadtools.WinForms.RasterMagnifyGlass();
            this._bottom = new System.Windows.Forms.Panel();
            this.pagerPanel = new System.Windows.Forms.Panel();
            this._pager = new Norvavo.Windows.Forms.DataPager();
            this.zoomPanel = new System.Windows.Forms.Panel();
            this._rotate = new System.Windows.Forms.Button();
            this.buttonZoomPlus = new System.Windows.Forms.Button();
            this.buttonFullScreen = new System.Windows.Forms.Button();
            this.buttonZoomMinus = new System.Windows.Forms.Button();
            this.buttonZoomNormal = new System.Windows.Forms.Button();
            this._mainPanel = new System.Windows.Forms.Panel();
            this._picture = new Leadtools.WinForms.RasterImageViewer();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._bottom.SuspendLayout();
            this.pagerPanel.SuspendLayout();
            this.zoomPanel.SuspendLayout();
            this._mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _bottom
            // 
            this._bottom.Controls.Add(this.pagerPanel);
            this._bottom.Controls.Add(this.zoomPanel);
            this._bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._bottom.Location = new System.Drawing.Point(0, 684);
            this._bottom.Name = "_bottom";
            this._bottom.Size = new System.Drawing.Size(767, 30);
            this._bottom.TabIndex = 7;
            // 
            // pagerPanel
            // 
            this.pagerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pagerPanel.Controls.Add(this._pager);
            this.pagerPanel.Location = new System.Drawing.Point(260, 3);
            this.pagerPanel.Name = "pagerPanel";
            this.pagerPanel.Size = new System.Drawing.Size(507, 24);
            this.pagerPanel.TabIndex = 5;
            // 
            // _pager
            // 
            this._pager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._pager.CompactMode = false;
            this._pager.CurrentPage = 0;
            this._pager.EnabledWithEnabledChanged = true;
            this._pager.Location = new System.Drawing.Point(223, -3);
            this._pager.Name = "_pager";
            this._pager.Size = new System.Drawing.Size(281, 30);
            this._pager.TabIndex = 0;
            this._pager.TabStop = false;
            this._pager.TotalPages = 0;
            // 
            // zoomPanel
            // 
            this.zoomPanel.Controls.Add(this._rotate);
            this.zoomPanel.Controls.Add(this.buttonZoomPlus);
            this.zoomPanel.Controls.Add(this.buttonFullScreen);
            this.zoomPanel.Controls.Add(this.buttonZoomMinus);
            this.zoomPanel.Controls.Add(this.buttonZoomNormal);
            this.zoomPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.zoomPanel.Location = new System.Drawing.Point(0, 0);
            this.zoomPanel.Name = "zoomPanel";
            this.zoomPanel.Size = new System.Drawing.Size(254, 30);
            this.zoomPanel.TabIndex = 0;
            // 
            // _rotate
            // 
            this._rotate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._rotate.Location = new System.Drawing.Point(115, 4);
            this._rotate.Name = "_rotate";
            this._rotate.Size = new System.Drawing.Size(49, 21);
            this._rotate.TabIndex = 3;
            this._rotate.Text = "Rotate";
            this._rotate.UseVisualStyleBackColor = true;
            // 
            // buttonZoomPlus
            // 
            this.buttonZoomPlus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomPlus.Location = new System.Drawing.Point(41, 4);
            this.buttonZoomPlus.Name = "buttonZoomPlus";
            this.buttonZoomPlus.Size = new System.Drawing.Size(21, 21);
            this.buttonZoomPlus.TabIndex = 1;
            this.buttonZoomPlus.Text = "+";
            this.toolTip.SetToolTip(this.buttonZoomPlus, "Zoom In (Ctrl +)");
            this.buttonZoomPlus.UseVisualStyleBackColor = true;
            this.buttonZoomPlus.Click += new System.EventHandler(this.buttonZoom_Click);
            // 
            // buttonFullScreen
            // 
            this.buttonFullScreen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonFullScreen.Location = new System.Drawing.Point(174, 4);
            this.buttonFullScreen.Name = "buttonFullScreen";
            this.buttonFullScreen.Size = new System.Drawing.Size(72, 21);
            this.buttonFullScreen.TabIndex = 4;
            this.buttonFullScreen.Text = "Full Screen";
            this.buttonFullScreen.UseVisualStyleBackColor = true;
            this.buttonFullScreen.Click += new System.EventHandler(this.buttonFullScreen_Click);
            // 
            // buttonZoomMinus
            // 
            this.buttonZoomMinus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomMinus.Location = new System.Drawing.Point(10, 4);
            this.buttonZoomMinus.Name = "buttonZoomMinus";
            this.buttonZoomMinus.Size = new System.Drawing.Size(21, 21);
            this.buttonZoomMinus.TabIndex = 0;
            this.buttonZoomMinus.Text = "-";
            this.toolTip.SetToolTip(this.buttonZoomMinus, "Zoom Out (Ctrl -)");
            this.buttonZoomMinus.UseVisualStyleBackColor = true;
            this.buttonZoomMinus.Click += new System.EventHandler(this.buttonZoom_Click);
            // 
            // buttonZoomNormal
            // 
            this.buttonZoomNormal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomNormal.Location = new System.Drawing.Point(72, 4);
            this.buttonZoomNormal.Name = "buttonZoomNormal";
            this.buttonZoomNormal.Size = new System.Drawing.Size(33, 21);
            this.buttonZoomNormal.TabIndex = 2;
            this.buttonZoomNormal.Text = "Fit";
            this.buttonZoomNormal.UseVisualStyleBackColor = true;
            this.buttonZoomNormal.Click += new System.EventHandler(this.buttonZoom_Click);
            // 
            // _mainPanel
            // 
            this._mainPanel.Controls.Add(this._picture);
            this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainPanel.Location = new System.Drawing.Point(0, 0);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new System.Drawing.Size(767, 684);
            this._mainPanel.TabIndex = 2;
            // 
            // _picture
            // 
            this._picture.AllowDrop = true;
            this._picture.AnimateFloater = true;
            this._picture.AnimateRegion = true;
            this._picture.AutoDisposeImages = true;
            this._picture.AutoResetOffset = true;
            this._picture.AutoResetScaleFactor = false;
            this._picture.AutoResetScrollPosition = false;
            this._picture.AutoScroll = true;
            this._picture.BackColor = System.Drawing.SystemColors.ControlDark;
            this._picture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._picture.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._picture.CenterMode = global::Leadtools.WinForms.RasterViewerCenterMode.Auto;
            this._picture.Dock = System.Windows.Forms.DockStyle.Fill;
            this._picture.DoubleBuffer = true;
            this._picture.EnableKeyboard = false;
            this._picture.FloaterImage = null;
            this._picture.FloaterPosition = new System.Drawing.Point(0, 0);
            this._picture.FloaterVisible = true;
            this._picture.FrameColor = System.Drawing.Color.Black;
            this._picture.FrameIsPartOfView = true;
            this._picture.FrameShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._picture.FrameShadowIsPartOfView = true;
            this._picture.FrameShadowSize = new System.Drawing.SizeF(3F, 3F);
            this._picture.FrameSize = new System.Drawing.SizeF(1F, 1F);
            this._picture.Image = null;
            this._picture.InteractiveMode = global::Leadtools.WinForms.RasterViewerInteractiveMode.Pan;
            this._picture.InteractiveRegionCombineMode = global::Leadtools.RasterRegionCombineMode.Set;
            this._picture.InteractiveRegionType = global::Leadtools.WinForms.RasterViewerInteractiveRegionType.Rectangle;
            this._picture.Location = new System.Drawing.Point(0, 0);
            rasterMagnifyGlass37.Border3DStyle = System.Windows.Forms.Border3DStyle.Raised;
            rasterMagnifyGlass37.BorderColor = System.Drawing.Color.Black;
            rasterMagnifyGlass37.BorderWidth = 1;
            rasterMagnifyGlass37.Crosshair = global::Leadtools.WinForms.RasterMagnifyGlassCrosshair.Fine;
            rasterMagnifyGlass37.CrosshairColor = System.Drawing.Color.Black;
            rasterMagnifyGlass37.CrosshairWidth = 1;
            rasterMagnifyGlass37.RoundRectangleEllipseSize = new System.Drawing.Size(20, 20);
            rasterMagnifyGlass37.ScaleFactor = 2F;
            rasterMagnifyGlass37.Shape = global::Leadtools.WinForms.RasterMagnifyGlassShape.Ellipse;
            rasterMagnifyGlass37.Size = new System.Drawing.Size(150, 150);
            this._picture.MagnifyGlass = rasterMagnifyGlass37;
            this._picture.Name = "_picture";
            this._picture.Offset = new System.Drawing.SizeF(0F, 0F);
            this._picture.RightAlignImage = false;
            this._picture.ScaleFactor = 1F;
            this._picture.Size = new System.Drawing.Size(767, 684);
            this._picture.SizeMode = Leadtools.WinForms.RasterViewerSizeMode.Normal;
            this._picture.TabIndex = 0;

            this._picture.MouseClick += new MouseEventHandler(_picture_MouseClick);
            this._picture.PreviewKeyDown += new PreviewKeyDownEventHandler(_picture_PreviewKeyDown);
            this._picture.Leave += new System.EventHandler(this._picture_Leave);
            this._picture.Click += new EventHandler(this._picture_Click);
            this._picture.Enter += new System.EventHandler(this._picture_Enter);
            this._picture.KeyUp += new System.Windows.Forms.KeyEventHandler(this._picture_KeyUp);
            this._picture.KeyDown += new System.Windows.Forms.KeyEventHandler(this._picture_KeyDown);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 100;
            this.toolTip.ReshowDelay = 100;
            // 
            // ZoomableImageBoxX
            // 
            this.Controls.Add(this._mainPanel);
            this.Controls.Add(this._bottom);
            this.Name = "ZoomableImageBoxX";
            this.Size = new System.Drawing.Size(767, 714);
            this.Leave += new System.EventHandler(this.ZoomableImageBoxX_Leave);
            this._bottom.ResumeLayout(false);
            this.pagerPanel.ResumeLayout(false);
            this.zoomPanel.ResumeLayout(false);
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The border serves as a focus indicator: a single line while the viewer has focus, none
        /// otherwise.
        /// </summary>
        void _picture_Leave(object sender, System.EventArgs e)
        {
            _picture.BorderStyle = BorderStyle.None;
        }

        void _picture_Enter(object sender, System.EventArgs e)
        {
            _picture.BorderStyle = BorderStyle.FixedSingle;
        }

        #endregion

        /// <summary>
        /// Does nothing when ImageRequested has no handler. Otherwise it raises the event with the
        /// new page index, switches to fit mode only if the scale is still 1, and refocuses the
        /// viewer so the paging and zoom keys handled on it keep working.
        /// </summary>
        void _pager_CurrentChanged(object sender, EventArgs e)
        {
            if (ImageRequested != null)
            {
                ImageXEventArgs args = new ImageXEventArgs();
                args.Current = _pager.CurrentPage;
                ImageRequested(this, args);

                if (_picture.ScaleFactor == 1)
                    _picture.SizeMode = RasterViewerSizeMode.Fit;

                _picture.CenterMode = RasterViewerCenterMode.NotScrollable;

                _picture.Focus();

            }
            

        }

        
        /// <summary>
        /// The full-screen state is held only in the button's colour: ControlDark means on, and any
        /// other colour means off.
        /// </summary>
        public bool FullScreenOn
        {
            get
            {
                if (buttonFullScreen.BackColor == System.Drawing.SystemColors.ControlDark)
                    return true;
                else
                    return false;

            }

            set
            {
                if (value)
                    buttonFullScreen.BackColor = SystemColors.ControlDark;
                else
                    buttonFullScreen.BackColor = SystemColors.Control;

            }
        }
        
        private void buttonFullScreen_Click(object sender, EventArgs e)
        {
            if (FullScreen != null)
                FullScreen(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns the loaded image, named by its file path, or returns null after passing the
        /// exception to ExceptionHandler when loading throws.
        /// </summary>
        public static ImageInformation LoadImage(System.Windows.Forms.IWin32Window owner, RasterCodecs codecs, string fileName)
        {
            try
            {
                IRasterImage image = codecs.Load(fileName);

                return new ImageInformation(image, fileName);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("Sorry, there was a problem loading the image.", ex);
            }

            return null;
        }

        private void ZoomableImageBoxX_Leave(object sender, EventArgs e)
        {
            _picture.Cursor = _handCursor;
        }

        /// <summary>
        /// Releasing Ctrl restores the pan cursor that _picture_KeyDown swapped out.
        /// </summary>
        private void _picture_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey || e.Control)
            {
                _picture.Cursor = _handCursor;
            }
        }


        #region methods for moving scrollbar with up, down, left and right arrows
        /// <summary>
        /// Arrow keys pressed with no modifiers move the viewer's scroll bar by 10 units, and up
        /// and left stop at 0. The new position is posted as a thumb-position scroll message whose
        /// wParam carries the code in the low word and the position in the high word: position 30
        /// gives 4 + 0x10000 * 30 = 1966084.
        /// </summary>
        void _picture_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (
                (e.KeyCode == Keys.Up) ||
                (e.KeyCode == Keys.Down) ||
                (e.KeyCode == Keys.Left) ||
                (e.KeyCode == Keys.Right)
                )
            {
                Int32 vertValue = GetScrollPos((int)_picture.Handle, SBS_VERT);
                Int32 horzValue = GetScrollPos((int)_picture.Handle, SBS_HORZ);
                                
                if (e.KeyCode == Keys.Down && (int)e.Modifiers == 0 && _picture.VerticalScroll != null)
                {
                    vertValue += 10;
                    if (SetScrollPos(_picture.Handle, SBS_VERT, vertValue, true) != -10)
                        PostMessage(_picture.Handle, WM_VSCROLL, (SB_THUMBPOSITION + 0x10000 * vertValue), IntPtr.Zero);
                }
                else if (e.KeyCode == Keys.Up && (int)e.Modifiers == 0 && _picture.VerticalScroll != null)
                {
                    vertValue = Math.Max(0, vertValue - 10);
                    if (SetScrollPos(_picture.Handle, SBS_VERT, vertValue, true) != -10)
                        PostMessage(_picture.Handle, WM_VSCROLL, (SB_THUMBPOSITION + 0x10000 * vertValue), IntPtr.Zero);
                }
                else if (e.KeyCode == Keys.Right && (int)e.Modifiers == 0 && _picture.HorizontalScroll != null)
                {
                    horzValue += 10;

                    
                    if (SetScrollPos(_picture.Handle, SBS_HORZ, horzValue, true) != -10)
                        PostMessage(_picture.Handle, WM_HSCROLL, (SB_THUMBPOSITION + 0x10000 * horzValue), IntPtr.Zero);
                }
                else if (e.KeyCode == Keys.Left && (int)e.Modifiers == 0 && _picture.HorizontalScroll != null)
                {
                    horzValue = Math.Max(0, horzValue - 10);

                    if (SetScrollPos(_picture.Handle, SBS_HORZ, horzValue, true) != -10)
                        PostMessage(_picture.Handle, WM_HSCROLL, (SB_THUMBPOSITION + 0x10000 * horzValue), IntPtr.Zero);
                }
            }
        }
        #endregion

        /// <summary>
        /// The order matters: the Ctrl+plus and Ctrl+minus checks must run before the general Ctrl
        /// check, which only swaps the cursor and returns.
        /// </summary>
        void _picture_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.Oemplus || e.KeyCode == Keys.Add)
                {
                    buttonZoom_Click(buttonZoomPlus, new EventArgs());
                    return;
                }
                    
            }
            if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.OemMinus || e.KeyCode == Keys.Subtract)
                {
                    buttonZoom_Click(buttonZoomMinus, new EventArgs());
                    return;
                }
                    
            }

            
            
            if (e.Control)
            {
                _picture.Cursor = _zoomBlankCursor;

                return;
            }


            if (e.KeyCode == Keys.Next)
            {
                // Page Down advances unless the current page equals TotalPages, and Page Up steps
                // back unless the current page is 0.
                _pager.CurrentPage    = (_pager.CurrentPage == _pager.TotalPages) ? _pager.CurrentPage : (_pager.CurrentPage + 1);
                return;
            }

            if (e.KeyCode == Keys.Prior)
            {
                _pager.CurrentPage    = (_pager.CurrentPage == 0) ? _pager.CurrentPage  : (_pager.CurrentPage - 1);
                return;
            }

            
        }
        /// <summary>
        /// Keeps the image point under the centre of the visible area fixed: that centre is mapped
        /// to image coordinates before scaling, mapped back to screen coordinates afterwards, and
        /// the view is centred on it. Plus multiplies by 1.25 and minus divides by 1.25, e.g. 1.0
        /// -&gt; 1.25 -&gt; 1.5625; results are clamped, so 10 * 1.25 = 12.5 becomes 11.
        /// </summary>
        void buttonZoom_Click(object sender, EventArgs e)
        {
            
            // Intersecting with the client area takes the centre of the part of the image actually
            // on screen, not of the whole scaled image.
            Rectangle rect = Rectangle.Intersect (_picture.PhysicalViewRectangle, _picture.ClientRectangle);
			PointF pt = new PointF(rect.Left + (rect.Width / 2), rect.Top + (rect.Height / 2));
			Transformer transformer = new Transformer(_picture.Transform);
			pt = transformer.PointToLogical (pt);
			
			float fZoom = _picture.ScaleFactor;

			if (sender == buttonZoomPlus)
				fZoom = fZoom * 1.25f;
			else if (sender == buttonZoomMinus)
				fZoom = fZoom / 1.25f;
			else if (sender == buttonZoomNormal)
			{
                // Fit resets the scale to 1 and switches the viewer to sizing the image to the
                // window.
                fZoom = 1;
                _picture.SizeMode = RasterViewerSizeMode.Fit;

			}
			
			fZoom = Math.Max (_minimumScaleFactor, Math.Min (_maximumScaleFactor, fZoom));
			// When the clamped value equals the current scale nothing is changed, so zooming at a
			// limit or pressing Fit at scale 1 does no recentering.
			if (_picture.ScaleFactor != fZoom)
			{
				_picture.ScaleFactor = fZoom;
				_picture.CenterMode = RasterViewerCenterMode.NotScrollable;
				
				transformer = new Transformer (_picture.Transform);
				pt = transformer.PointToPhysical (pt);
				_picture.CenterAtPoint (Point.Round(pt));
			}
		}

        /// <summary>
        /// Switches to fit mode, writes the scale factor back to itself, and sets the same centre
        /// mode that the zoom and paging paths use.
        /// </summary>
        public void ApplyInitialScaleFactor()
        {
            _picture.SizeMode = Leadtools.WinForms.RasterViewerSizeMode.Fit;
            _picture.ScaleFactor = _picture.ScaleFactor;
            _picture.CenterMode = RasterViewerCenterMode.NotScrollable;
        }

        /// <summary>
        /// Acts only when Ctrl is the sole modifier held: a left click zooms in and a right click
        /// zooms out, through the same path as the buttons.
        /// </summary>
        void _picture_MouseClick(object sender, MouseEventArgs e)
        {
            if (Control.ModifierKeys != Keys.Control)
                return;


            if (e.Button == MouseButtons.Left)
            {
                buttonZoom_Click(buttonZoomPlus, new EventArgs());
            }
            else if (e.Button == MouseButtons.Right)
            {
                buttonZoom_Click(buttonZoomMinus, new EventArgs());
            }


        }

        /// <summary>
        /// Clicking the viewer moves focus to this control.
        /// </summary>
        void _picture_Click(object sender, EventArgs e)
        {
            this.Focus();

        }

        /// <summary>
        /// Gives hosts direct access to the page bar that TotalImages and PagerVisible also wrap.
        /// </summary>
        public DataPager Pager
        {
            get { return _pager; }
        }



    }



    /// <summary>
    /// The argument type for ImageRequested; _pager_CurrentChanged fills Current with the pager's
    /// CurrentPage.
    /// </summary>
    public class ImageXEventArgs : EventArgs
    {
        public IRasterImage Image;
        public int          Current;
    }

}
