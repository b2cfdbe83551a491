using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Norvavo.Windows.Styling;
namespace Norvavo.Windows.UI.Controls.Tasks
{
	/// <summary>
	/// Summary description for WaitDisplay.
	/// </summary>
	public class WaitDisplay : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Panel _border;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private bool __stopThread = false;
        private object _lockObject = new object();
        /// <summary>
        /// -1 means no block is dark; the loop steps it from -1 up to _numBlocks and back.
        /// </summary>
        private double _position = -1;
        private int _numBlocks = 10;
        private int _delay = 100;

		//#region BaseConstructor
		public WaitDisplay()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            _border.BorderStyle = BorderStyle.None;
		}
		//#endregion BaseConstructor

        //#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Ends the animation loop so the background thread stops once the control is
				// disposed.
				this._StopThread = true;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		//#endregion Dispose

        //#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._border = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _border
            // 
            this._border.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._border.Dock = System.Windows.Forms.DockStyle.Fill;
            this._border.Location = new System.Drawing.Point(0, 0);
            this._border.Name = "_border";
            this._border.Size = new System.Drawing.Size(152, 176);
            this._border.TabIndex = 0;
            // 
            // WaitDisplay
            // 
            this.Controls.Add(this._border);
            this.Name = "WaitDisplay";
            this.Size = new System.Drawing.Size(152, 176);
            this.ResumeLayout(false);
		}
        //#endregion Component Designer generated code

        //#region Start
		public void Start()
		{
            this._StopThread = false;
            // Each call starts a new thread, which runs until the stop flag is set.
            Thread t = new Thread(new ThreadStart(ThreadRun));
            t.Start();
		}
        //#endregion Start

        //#region Stop
        public void Stop()
		{
            this._StopThread = true;
			this._position = -1;
		}
        //#endregion Stop

        //#region __stopThread
        private bool _StopThread
        {
            // The flag is read on the animation thread and written on the caller's, so both sides
            // go through the lock.
            get
            {
                try
                {
                    Monitor.Enter(_lockObject);
                    return __stopThread; 
                }
                finally
                {
                    Monitor.Exit(_lockObject);
                }
            }
            set
            {
                try
                {
                    Monitor.Enter(_lockObject);
                    __stopThread = value;
                }
                finally
                {
                    Monitor.Exit(_lockObject);
                }
            }
        }
        //#endregion __stopThread

        //#region PaintInternals
		private void PaintInternals()
		{
			// Each block gets width / _numBlocks and is drawn 2 pixels narrower, leaving gaps. For
			// example, a 152-wide border gives 148 / 10 = 14.8 per block, drawn 12.8 wide at x = 2
			// + 14.8 * i.
			float width = _border.Width - 4;
			float height = _border.Height - 2;
			float blockWidth = width / _numBlocks;

			using(Graphics g = _border.CreateGraphics())
			{
				for(int i = 0; i < _numBlocks; i++)
				{
					Brush brush;
					if(i != _position)
					{
						// Neighbours of the dark block are shaded Firebrick. At position -1, block
						// 0 is its only neighbour.
						if(i == _position + 1 || i == _position - 1)
						{
							brush = Brushes.Firebrick;
						}
						else
						{
							brush = Brushes.Red;
						}
					}
					else
					{
						brush = Brushes.DarkRed;
					}
					g.FillRectangle(brush, 2 + (blockWidth * i), 0, blockWidth - 2, height);
				}
			}
		}
        //#endregion PaintInternals
        
        //#region ThreadRun
        private void ThreadRun()
		{
			// Any exception ends the animation quietly.
			try
			{
				while(!_StopThread)
				{
					this.PaintInternals();
					this._position ++;

					// Position may reach _numBlocks, one past the last block, so the trailing
					// neighbour still shows. For example, at 10 block 9 is Firebrick, then
					// position resets to -1.
					if(this._position > _numBlocks)
					{
						this._position = -1;
					}

					Thread.Sleep(_delay);
				}
			}
			catch{}
		}
        //#endregion ThreadRun
	}
}
