using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controllers
{
	/// <summary>
	/// ContentController controls the expanded content area of the task interface.
	/// </summary>
	public class ContentController : IDisposable
	{
        #region Public Events

        public event EventHandler CloseTask;
		public event EventHandler ShowHelp;
        public event EventHandler Layout;

        #endregion

        #region Public Properties

        public WindowController Window
        {
            get { return _windowController; }
            set { _windowController = value; }
        }

        public Control Content
        {
            get { return _enclosure; }
        }

        public bool TitleVisible
        {
            get { return _titlePanel.Visible; }
            set { _titlePanel.Visible = value; }
        }

        #endregion

        #region Fields

		private Color _HeaderBackColor = Color.FromArgb(115, 164, 233);
		private Color _HeaderBackColor2 = Color.FromArgb(65, 113, 177);
		private Color _HeaderForeColor = Color.White;
		private Color _BorderColor = Color.FromArgb(124, 124, 124);
		protected Color _color = Color.FromArgb(231, 236, 243);
		protected Norvavo.Windows.UI.Controls.Tasks.ColoredBorderPanel _main;
		protected Panel _enclosure;
		protected Norvavo.Windows.UI.Controls.Tasks.HeaderPanel _titlePanel;
		protected Panel _controlPanel;
        protected WindowController _windowController;

        #endregion

        #region Constructor

        public ContentController()
        {
            // Must run before the panels are built, since the setup code copies these fields;
            // colours set in the initialisers are only used if the lookups do.
            RetrieveColors();

            // create the container that gets put in the work area
            _enclosure = new Panel();
            _enclosure.Dock = DockStyle.Fill;
            // Sets all sides to 5 and then the left side to 0, giving padding only on the top,
            // right and bottom.
            _enclosure.DockPadding.All = 5;
            _enclosure.DockPadding.Left = 0;
            _enclosure.BackColor = AppearanceManager.Colors["framework.window.background"];

            // create the border around the task
            _main = new Norvavo.Windows.UI.Controls.Tasks.ColoredBorderPanel();
            _main.Dock = DockStyle.Fill;
            _main.BorderColor = this._BorderColor;
            // One pixel of padding leaves room for the border colour drawn by the panel around the
            // docked children.
            _main.DockPadding.All = 1;
            _enclosure.Controls.Add(_main);

            // create the title and control areas
            SetupAreas();
        }

        #endregion

        public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Release our resources, which in this case is the contents of our
		/// expanded area.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposing the enclosure also disposes the child panels and the task control
				// inside it.
				_enclosure.Dispose();
			}
		}


		/// <summary>
		/// Makes the title bar such that it can be closed or not
		/// </summary>
		/// <param name="isCloseable">true for closeable</param>
		public void SetCloseable(bool isCloseable)
		{
			_titlePanel.Closeable = isCloseable;
		}

		/// <summary>
		/// Shows or hides the help button on the title bar
		/// </summary>
		/// <param name="showHelp">Show or hide</param>
		public void ShowHelpIcon(bool showHelp)
		{
			_titlePanel.HelpShown = showHelp;
		}

        /// <summary>
        /// Shows or hides the layout button on the title bar
        /// </summary>
        /// <param name="isLayoutChangeable">true to show the layout button</param>
        public void SetLayout(bool isLayoutChangeable)
        {
            _titlePanel.LayoutShown = isLayoutChangeable;
        }


		/// <summary>
		/// configure the controller to display a different control
		/// </summary>
		/// <param name="title">the task's title</param>
		/// <param name="control">the control that contains the task</param>
		public void SetControl( string title, Control control )
		{
			// Only one task control may be shown at a time; call UnbindControl first to swap it.
			if ( _controlPanel.Controls.Count > 0 )
				throw new ApplicationException("There is already a task being displayed!");

			_titlePanel.Enabled = true;
			SetTitle(title);
			try
			{
				_controlPanel.Controls.Add( control );
			}
			catch(Exception ex)
			{
				// Shows the error but carries on, so the Dock line still runs on a control that
				// may not have been added; ActiveForm is null when no form of the app has focus.
				System.Windows.Forms.MessageBox.Show(ex.ToString(), System.Windows.Forms.Form.ActiveForm.Text);
			}

			control.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Changes the title at the top of the task 
		/// </summary>
		/// <param name="title">the title to set</param>
		public void SetTitle(string title)
		{
			_titlePanel.Text = title;
		}

		/// <summary>
		/// Unbinds a control from the content controller. This allows you to show multiple forms in a single task  
		/// </summary>
		public void UnbindControl()
		{
			// Disables the title so its buttons cannot raise events while no control is bound.
			_titlePanel.Text = "";
			_titlePanel.Enabled = false;
			// Moves focus to the border panel before clearing, so focus does not stay on a control
			// being removed.
			_main.Select();
			_controlPanel.Controls.Clear();
		}

		/// <summary>
		/// Retrieves the color settings for a task from the appearance manager.
		/// </summary>
		private void RetrieveColors()
		{
			_HeaderBackColor = AppearanceManager.Colors["framework.header.backcolor"];
			_HeaderBackColor2 = AppearanceManager.Colors["framework.header.backcolor2"];
			_HeaderForeColor = AppearanceManager.Colors["framework.header.forecolor"];

			_BorderColor = AppearanceManager.Colors["framework.frame.bordercolor"];

			_color = AppearanceManager.Colors["framework.task.backcolor"];
		}

		/// <summary>
		/// Configures the areas of the task's interface.
		/// </summary>
		private void SetupAreas()
		{
			_titlePanel = new Norvavo.Windows.UI.Controls.Tasks.HeaderPanel();
			_titlePanel.Dock = DockStyle.Top;
			_titlePanel.BackColor = this._HeaderBackColor;
			_titlePanel.BackColor2 = this._HeaderBackColor2;
			_titlePanel.ForeColor = this._HeaderForeColor;
			_titlePanel.Text = "Title";
			using ( Graphics graphics = _titlePanel.CreateGraphics() )
			{
				// Create an empty size the same size as the title
				SizeF requestedSize = graphics.MeasureString("AaQq", _titlePanel.Font );

				// set the title controls height by adding 6 pixels to it's heigt to
				// simulate a little padding
				_titlePanel.Height = ( int ) requestedSize.Height  + 6 ;
			}


			_controlPanel = new Panel();
			_controlPanel.Dock =  DockStyle.Fill;

			// title bar buttons
			Icon sharedIcon = new Icon(this.GetType(), "CloseTask.ico");
			_titlePanel.CloseImage = System.Drawing.Bitmap.FromHicon( sharedIcon.Handle );
			_titlePanel.Close += new EventHandler(_titlePanel_Close);

			sharedIcon = new Icon(this.GetType(),"Help.ico");
			this._titlePanel.HelpImage = System.Drawing.Bitmap.FromHicon( sharedIcon.Handle );
			_titlePanel.Help += new EventHandler(_titlePanel_Help);

			sharedIcon = new Icon(this.GetType(), "Layout.ico");
			this._titlePanel.LayoutImage = System.Drawing.Bitmap.FromHicon(sharedIcon.Handle);
			_titlePanel.Layout += new EventHandler(_titlePanel_Layout);

			// Fill is added before Top: WinForms docks the last-added control first, so the title
			// takes the top strip and the content fills the rest.
			_main.Controls.Add( _controlPanel );
			_main.Controls.Add( _titlePanel );
			_main.BackColor = _color;
		}

		private void OnCloseTask()
		{
			// Raised with null event args, unlike Layout, which passes EventArgs.Empty; handlers
			// must not rely on the argument.
			if(CloseTask!=null)
				CloseTask(this,null);
		}

		private void OnShowHelp()
		{
			if(ShowHelp!=null)
				ShowHelp(this,null);
		}

		private void _titlePanel_Close(object sender, EventArgs e)
		{
			OnCloseTask();
		}

		private void _titlePanel_Help(object sender, EventArgs e)
		{
			OnShowHelp();
		}

        private void _titlePanel_Layout(object sender, EventArgs e)
        {
            OnLayout();
        }

        private void OnLayout()
        {
            if(Layout != null)
                Layout(this, EventArgs.Empty);
        }

    }
}
