using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
	public partial class ZoomableImageBox
	{
        private const int _MaxZoom = 5;
        private const decimal _ZoomIncrement = 0.5M;
        
        private decimal _zoom = 1.0M;
        
        private Panel _mainPanel;
        private Panel _bottom;
        private PictureBox _picture;
        private Panel _imgPanel;
        private DataPager _pager;
        private Cursor _blankCursor;
		private Cursor _zoomInCursor;
		private Cursor _zoomOutCursor;
        private Panel _outerPanel;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        public event ImageEventHandler ImageRequested;
        
        /// <summary>
        /// Gets or sets the zoom percentage of the displayed image
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(1)]
        public decimal ZoomLevel
        {
            get {return _zoom;}
            set
            {
                _zoom = value;
                if (_zoom < 1.0M)
                {
                    _zoom = 1.0M;
                }
                else if (_zoom > _MaxZoom)
                {
                    _zoom = 5.0M;
                }
                ResizeImagePanel();
            }
        }
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Shows or hides the page navigator below the image")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PagerVisible
        {
            get{return _bottom.Visible;}
            set{_bottom.Visible = value;}
        }
        [System.ComponentModel.DefaultValue(null)]
        public Image Image
        {
            get{return _picture.Image;}
            set
            {
                _original = value;
                _picture.Image = value;
                ZoomLevel = 1.0M;
                ResizeImagePanel();
            }
        }
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(0)]
        public int TotalImages
        {
            get{return _pager.TotalPages;}
            set{_pager.TotalPages = value;}
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public ZoomableImageBox()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
            _pager.CurrentChanged += new System.EventHandler(_pager_CurrentChanged);
            _mainPanel.SizeChanged += new System.EventHandler(_mainPanel_SizeChanged);
            _blankCursor	= new Cursor(this.GetType(), "ZoomNone.cur");
            _zoomInCursor	= new Cursor(this.GetType(), "ZoomIn.cur");
            _zoomOutCursor	= new Cursor(this.GetType(), "ZoomOut.cur");
            _picture.Cursor = _blankCursor;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
            _blankCursor.Dispose();
			_zoomInCursor.Dispose();
			_zoomOutCursor.Dispose();
			base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this._mainPanel = new System.Windows.Forms.Panel();
			this._imgPanel = new System.Windows.Forms.Panel();
			this._picture = new System.Windows.Forms.PictureBox();
			this._bottom = new System.Windows.Forms.Panel();
			this._pager = new Norvavo.Windows.Forms.DataPager();
			this._outerPanel = new System.Windows.Forms.Panel();
			this._mainPanel.SuspendLayout();
			this._imgPanel.SuspendLayout();
			this._bottom.SuspendLayout();
			this._outerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainPanel
			// 
			this._mainPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this._mainPanel.Controls.Add(this._imgPanel);
			this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainPanel.Location = new System.Drawing.Point(3, 3);
			this._mainPanel.Name = "_mainPanel";
			this._mainPanel.Size = new System.Drawing.Size(506, 492);
			this._mainPanel.TabIndex = 0;
			// 
			// _imgPanel
			// 
			this._imgPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._imgPanel.BackColor = System.Drawing.Color.Black;
			this._imgPanel.Controls.Add(this._picture);
			this._imgPanel.DockPadding.Bottom = 3;
			this._imgPanel.DockPadding.Left = 1;
			this._imgPanel.DockPadding.Right = 3;
			this._imgPanel.DockPadding.Top = 1;
			this._imgPanel.Location = new System.Drawing.Point(8, 8);
			this._imgPanel.Name = "_imgPanel";
			this._imgPanel.Size = new System.Drawing.Size(490, 476);
			this._imgPanel.TabIndex = 1;
			// 
			// _picture
			// 
			this._picture.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._picture.Dock = System.Windows.Forms.DockStyle.Fill;
			this._picture.Location = new System.Drawing.Point(1, 1);
			this._picture.Name = "_picture";
			this._picture.Size = new System.Drawing.Size(486, 472);
			this._picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this._picture.TabIndex = 0;
			this._picture.TabStop = false;
			this._picture.DoubleClick += new System.EventHandler(this._picture_DoubleClick);
			this._picture.MouseMove += new System.Windows.Forms.MouseEventHandler(this._picture_MouseMove);
			this._picture.MouseDown += new System.Windows.Forms.MouseEventHandler(this._picture_MouseDown);
			// 
			// _bottom
			// 
			this._bottom.Controls.Add(this._pager);
			this._bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._bottom.Location = new System.Drawing.Point(0, 498);
			this._bottom.Name = "_bottom";
			this._bottom.Size = new System.Drawing.Size(512, 30);
			this._bottom.TabIndex = 1;
			// 
			// _pager
			// 
			this._pager.CurrentPage = 0;
			this._pager.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pager.Location = new System.Drawing.Point(0, 0);
			this._pager.Name = "_pager";
			this._pager.Size = new System.Drawing.Size(512, 30);
			this._pager.TabIndex = 0;
			this._pager.TotalPages = 0;
			// 
			// _outerPanel
			// 
			this._outerPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this._outerPanel.Controls.Add(this._mainPanel);
			this._outerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._outerPanel.DockPadding.All = 3;
			this._outerPanel.Location = new System.Drawing.Point(0, 0);
			this._outerPanel.Name = "_outerPanel";
			this._outerPanel.Size = new System.Drawing.Size(512, 498);
			this._outerPanel.TabIndex = 2;
			// 
			// ZoomableImageBox
			// 
			this.Controls.Add(this._outerPanel);
			this.Controls.Add(this._bottom);
			this.Name = "ZoomableImageBox";
			this.Size = new System.Drawing.Size(512, 528);
			this._mainPanel.ResumeLayout(false);
			this._imgPanel.ResumeLayout(false);
			this._bottom.ResumeLayout(false);
			this._outerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
        #endregion
        /// <summary>
        /// Resizes the inner panel containing the image after every resize event
        /// </summary>
        private void ResizeImagePanel()
        {
            System.Drawing.Image img = _picture.Image;
            if (img == null) return;
            
            // determine which axis of the image should match the frame
            // get ratio of image height to width
            float ratio = ((float) img.Height)/((float) img.Width);

            // get ratio of frame height to width
            float frameRatio = ((float)_mainPanel.Height) / ((float)_mainPanel.Width);
            
            // see if the image is taller or wider than it is high compared to the frame
            bool adjustHorizontal = true;
            if (img.Height > img.Width)
            {
                // if the image is taller than it is wide, make the larger image match the frame height
                adjustHorizontal = false;
                
                // if the frame is taller than wide, adjust horizontal anyway to fill the frame
                if ((frameRatio > ratio)) adjustHorizontal = true;
            }
            else if (ratio > frameRatio)
            {
                adjustHorizontal = false;
            }

            //determine how big to stretch the image
            int factorY = 0;
            int factorX = 0;

            //determine how much to offset the image within the panel
            int offsetX = 0;
            int offsetY = 0;
            if (adjustHorizontal)
            {
                // use frame width
                factorX = ((int)(_mainPanel.Width * _zoom));

                // stretch height so that the ratio is the same after adjusting width
                float tmpRatio = ((float) img.Height)/((float) img.Width);
                factorY = (int) (factorX * tmpRatio);
            }
            else
            {
                // use frame height
                factorY = ((int)(_mainPanel.Height * _zoom));
                
                // stretch width so that the ratio is the same after adjusting height
                float tmpRatio = ((float) img.Height) / ((float) img.Width);
                factorX = (int)(factorY/tmpRatio);
            }

            // set horizontal offset
            if (factorX < _mainPanel.Width)
            {
                // center horizontally on the frame
                offsetX = (_mainPanel.Width - factorX)/2;
            }
            else
            {
                // if the zoom was triggered by a click, _x is the x-coord of the click (is nescessary because 
                //  when you zoom the _imgPanel, it doesn't change THIS panel's size so you need to keep track of the clicks)
                offsetX = (_mainPanel.Width/2) - _x;

                // if part of the image is now showing outside the frame, move it back inside, otherwise move the image 
                // horizontally as far as possible to center on the click
                if ((offsetX + factorX) < _mainPanel.Width)
                {
                    // move offset so the image fills the frame
                    offsetX += (_mainPanel.Width - (offsetX + factorX));
                }
                else if (offsetX > 0)
                {
                    // if empty space appears on the left side, move back to edge
                    offsetX = 0;
                }
            }
						
            // set vertical offsets
            if (factorY < _mainPanel.Height)
            {
                // center vertically on mainPanel
                offsetY = (_mainPanel.Height - factorY)/2;
            }
            else
            {
                // if the zoom was triggered by a click, _y is the y-coord of the click
                offsetY = (_mainPanel.Height/2) - _y;

                // if part of the image is now showing outside the frame, move it back inside, otherwise move the image 
                // vertically as far as possible to center on the click
                if ((offsetY + factorY) < _mainPanel.Height)
                {
                    // move offset so the image fills the frame
                    offsetY += (_mainPanel.Height - (offsetY + factorY));
                }
                else if (offsetY > 0)
                {
                    // if empty space appears on the top side, move back to edge
                    offsetY = 0;
                }
            }
            SuspendLayout();

            // set dimentions for the innner panel containing the image
            _imgPanel.Left = offsetX;
            _imgPanel.Top = offsetY;
            _imgPanel.Height = factorY;
            _imgPanel.Width = factorX;
            ResumeLayout();
        }
        #region Event handlers
        private void _pager_CurrentChanged(object sender, EventArgs e)
        {
            if (ImageRequested != null)
            {
                ImageEventArgs args= new ImageEventArgs();
                args.Current = _pager.CurrentPage;
                ImageRequested(this, args);
                Image = args.Image;
            }
        }

        private int _x = 0;
        private int _y = 0;
        private void _picture_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_original == null) return;

            // store click coords in relation to frame
            _x = (int) (e.X / _zoom);
            _y = (int) (e.Y/_zoom);

            // decrement zoom if the shift key or the right button is pressed, else increment
            if ((Control.ModifierKeys == Keys.Shift) || (e.Button == MouseButtons.Right))
            {
                _zoom -= ZoomableImageBox._ZoomIncrement;
            }
            else
            {
                _zoom += ZoomableImageBox._ZoomIncrement;
            }

            // round off zoom
            if (_zoom > _MaxZoom)
            { 
                _zoom = 5.0M;
            }
            else if (_zoom < 1)
            {
                _zoom = 1.0M;
            }

            // translate click coords to _imgPanel
            _x = (int) (_x * _zoom);
            _y  = (int) (_y * _zoom);

            ResizeImagePanel();
        }

        private void _mainPanel_SizeChanged(object sender, System.EventArgs e)
        {
            ResizeImagePanel();
        }

        private void _picture_DoubleClick(object sender, System.EventArgs e)
        {}

        private void _picture_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (_original == null) return;
            if (Control.ModifierKeys == Keys.Shift)
            {
                _picture.Cursor = _zoomOutCursor;
            }
            else
            {
                _picture.Cursor = _zoomInCursor;
            }
        }
        #endregion
    }
    #region Image Event Classes
    public delegate void ImageEventHandler(
        object sender,
        ImageEventArgs args
        );

    public class ImageEventArgs : System.EventArgs
    {
        public System.Drawing.Image Image;
        public int Current;

    }
    #endregion
    internal enum LinkState
    {
        Normal = 0,
        Restored = 1
    };
}
