using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
	/// <summary>
	/// Summary description for DropdownButton.
	/// </summary>
	public class DropdownButton : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// All three events are raised with this control as sender, not the inner button or combo
		/// box, and with the inner control's EventArgs passed through.
		/// </summary>
		public event EventHandler OnSelectedIndexChanged;
		public event EventHandler OnSelectionChangeCommitted;
		public event EventHandler OnButtonClicked;

		/// <summary>
		/// Fixed width of the arrow button. OnResize gives the push button whatever width is left
		/// over.
		/// </summary>
		private const int CHOOSE_BUTTON_WIDTH = 17;

		#region Fields

		private System.Drawing.Color _highlightColor;
		/// <summary>
		/// Starts as the enum's zero value, FlatStyle.Flat, which the constructor applies to both
		/// buttons until the property is set.
		/// </summary>
		private System.Windows.Forms.FlatStyle _flatStyle;
		private System.Windows.Forms.Button _pushButton;
		private System.Windows.Forms.Button _chooseButton;
		private System.Windows.Forms.ComboBox _dropdownList;
		private System.Windows.Forms.ImageList ArrowImageList;
		private System.ComponentModel.IContainer components;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor to create DropdownButton instance & init UC.
        /// </summary>
        public DropdownButton ()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Set the flat style on the two buttons
            _pushButton.FlatStyle = _flatStyle;
            _pushButton.Location = new Point( 0, 0 );
            _pushButton.Click += new EventHandler( _pushButton_Click );
			_pushButton.MouseDown += new MouseEventHandler( _pushButton_MouseDown );
			_pushButton.MouseUp += new MouseEventHandler( _pushButton_MouseUp );
			_pushButton.MouseEnter += new EventHandler( _pushButton_MouseEnter );
			_pushButton.MouseLeave += new EventHandler( _pushButton_MouseLeave );

            _chooseButton.FlatStyle = _flatStyle;
            // Overlaps the push button by one pixel so the two buttons share a single border line
            // instead of drawing two side by side.
            _chooseButton.Location = new Point( _pushButton.Right - 1, _pushButton.Top );
            _chooseButton.Click += new EventHandler( _chooseButton_Click );
            _chooseButton.KeyDown += new KeyEventHandler( _chooseButton_KeyDown );
			_chooseButton.MouseDown += new MouseEventHandler( _chooseButton_MouseDown );
			_chooseButton.MouseUp += new MouseEventHandler( _chooseButton_MouseUp );
			_chooseButton.MouseEnter += new EventHandler( _chooseButton_MouseEnter );
			_chooseButton.MouseLeave += new EventHandler( _chooseButton_MouseLeave );

			// Set the Drop Down Style on the combo box & it's corresponding events
			_dropdownList.DropDownStyle = ComboBoxStyle.DropDownList;
			// The combo box sits behind both buttons, since it is added to Controls last. Only its
			// drop-down list is meant to show, opening from the control's top-left corner.
			_dropdownList.Location = new Point( 0, 0 );
            _dropdownList.DisplayMemberChanged += new EventHandler( _dropdownList_DisplayMemberChanged );
            _dropdownList.DropDown += new EventHandler( _dropdownList_DropDown );
            _dropdownList.SelectedIndexChanged += new EventHandler( _dropdownList_SelectedIndexChanged );
            _dropdownList.SelectionChangeCommitted += new EventHandler( _dropdownList_SelectionChangeCommitted );
            // The combo box is covered by the buttons, so Tab moves between the two buttons only.
            _dropdownList.TabStop = false;
		}

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets and sets the button text which is displayed on push button.
        /// </summary>
        public string ButtonText
        {
            get
            {
                return _pushButton.Text;
            }
            set
            {
                _pushButton.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets content alignment text.
        /// </summary>
        public ContentAlignment ButtonTextAlign
        {
            get
            {
                return _pushButton.TextAlign;
            }
            set
            {
                _pushButton.TextAlign = value;
            }
        }

        /// <summary>
        /// Gets and sets the data source for the dropdown list.
        /// </summary>
        public object DataSource
        {
            get
            {
                return _dropdownList.DataSource;
            }
            set
            {
                _dropdownList.DataSource = value;
            }
        }

        /// <summary>
        /// Gets and sets the display member for the drop down list.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                return _dropdownList.DisplayMember;
            }
            set
            {
                _dropdownList.DisplayMember = value;
            }
        }

        /// <summary>
        /// Gets the items collection for the drop down list.
        /// </summary>
        public ComboBox.ObjectCollection Items
        {
            get
            {
                return _dropdownList.Items;
            }
        }

        /// <summary>
        /// Gets and sets the color with which the buttons to be highlighted when the mouse rolls over.
        /// </summary>
        public Color HighlightColor
        {
            get
            {
                return _highlightColor;
            }
            set
            {
                _highlightColor = value;
            }
        }

        /// <summary>
        /// Gets and sets the value member for the drop down list.
        /// </summary>
        public string ValueMember
        {
            get
            {
                return _dropdownList.ValueMember;
            }
            set
            {
                _dropdownList.ValueMember = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the current selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _dropdownList.SelectedIndex;
            }
            set
            {
                _dropdownList.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Gets and sets the selected item within the drop down list.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return _dropdownList.SelectedItem;
            }
            set
            {
                _dropdownList.SelectedItem = value;
            }
        }

        /// <summary>
        /// Gets and sets the selected text within the drop down list.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return _dropdownList.SelectedText;
            }
            set
            {
                _dropdownList.SelectedText = value;
            }
        }

        /// <summary>
        /// Gets and sets the selected value within the drop down list.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return _dropdownList.SelectedValue;
            }
            set
            {
                _dropdownList.SelectedValue = value;
            }
        }

        /// <summary>
        /// Gets and sets the flat style used by the two buttons.
        /// </summary>
        public FlatStyle FlatStyle
        {
            get
            {
                return _flatStyle;
            }
            set
            {
                // The new style is applied to both buttons at once, so the two always match.
                _flatStyle = value;

                _pushButton.FlatStyle = _flatStyle;
                _chooseButton.FlatStyle = _flatStyle;
            }
        }

        #endregion Properties

        #region Methods


        /// <summary>
        /// Adjusts the properties of the child controls for size change.
        /// </summary>
        protected override void OnResize( EventArgs e )
		{
			base.OnResize (e);

			// Adjust the size of the push button
            _pushButton.Width = this.Width - CHOOSE_BUTTON_WIDTH;
			_pushButton.Height = this.Height;

            // Adjust the size of the choose button
            _chooseButton.Size = new Size( CHOOSE_BUTTON_WIDTH, this.Height );
			// Same one-pixel overlap as in the constructor. At the default width of 152, the push
			// button spans 0 to 134 and the choose button starts at 134 and is 17 wide, ending at
			// 151.
			_chooseButton.Location = new Point( _pushButton.Right - 1, _pushButton.Top );

			// Adjust the size of the combo box
			_dropdownList.Width = this.Width;
			_dropdownList.Height = this.Height;
		}


        #endregion Methods

        #region Dispose

        /// <summary>
        /// Cleanup component resources.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// The components container owns the arrow ImageList, so disposing it also releases the
			// images.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DropdownButton));
			this._pushButton = new System.Windows.Forms.Button();
			this._chooseButton = new System.Windows.Forms.Button();
			this.ArrowImageList = new System.Windows.Forms.ImageList(this.components);
			this._dropdownList = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// _pushButton
			// 
			this._pushButton.CausesValidation = false;
			this._pushButton.Location = new System.Drawing.Point(0, 0);
			this._pushButton.Name = "_pushButton";
			this._pushButton.TabIndex = 0;
			this._pushButton.Text = "Push";
			// 
			// _chooseButton
			// 
			this._chooseButton.CausesValidation = false;
			this._chooseButton.ImageIndex = 0;
			this._chooseButton.ImageList = this.ArrowImageList;
			this._chooseButton.Location = new System.Drawing.Point(75, 0);
			this._chooseButton.Name = "_chooseButton";
			this._chooseButton.TabIndex = 1;
			// 
			// ArrowImageList
			// 
			this.ArrowImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ArrowImageList.ImageSize = new System.Drawing.Size(5, 5);
			this.ArrowImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ArrowImageList.ImageStream")));
			this.ArrowImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// _dropdownList
			// 
			this._dropdownList.Location = new System.Drawing.Point(0, 0);
			this._dropdownList.Name = "_dropdownList";
			this._dropdownList.Size = new System.Drawing.Size(121, 21);
			this._dropdownList.TabIndex = 2;
			this._dropdownList.TabStop = false;
			this._dropdownList.Text = "comboBox1";
			// 
			// DropdownButton
			// 
			this.Controls.Add(this._chooseButton);
			this.Controls.Add(this._pushButton);
			this.Controls.Add(this._dropdownList);
			this.Name = "DropdownButton";
			this.Size = new System.Drawing.Size(152, 24);
			this.ResumeLayout(false);

		}
        #endregion

        #region Private Event Handlers

        // Set the drop down list's drop down width correctly
        private void _dropdownList_DisplayMemberChanged( object sender, System.EventArgs e )
        {
			float maxWidth = 0f;
			Graphics g = _dropdownList.CreateGraphics();

            // Loop through the items in the combo box
            foreach ( object item in _dropdownList.Items )
            {
				SizeF size = g.MeasureString( _dropdownList.GetItemText( item ),_dropdownList.Font );
				if ( size.Width > maxWidth )
				{
					maxWidth = size.Width;
				}
			}
			g.Dispose();
			// Adds 5 px of padding to the widest measured item. This runs only when DisplayMember
			// changes, so items added afterwards do not change DropDownWidth. With no items the
			// result is 5.
			_dropdownList.DropDownWidth = ((int)maxWidth + 5);
		}

		// highlight the buttons on mouse enter/leave events
		private void _pushButton_MouseEnter( object sender, System.EventArgs e )
		{
			this._chooseButton.BackColor = this._highlightColor;
		}

		/// <summary>
		/// Leaving either button restores both buttons to the control's own BackColor.
		/// </summary>
		private void _pushButton_MouseLeave( object sender, System.EventArgs e )
		{
			this._pushButton.BackColor = this.BackColor;
			this._chooseButton.BackColor = this.BackColor;
		}

		private void _chooseButton_MouseEnter( object sender, System.EventArgs e )
		{
			this._pushButton.BackColor = this._highlightColor;
		}

		private void _chooseButton_MouseLeave( object sender, System.EventArgs e )
		{
			this._pushButton.BackColor = this.BackColor;
			this._chooseButton.BackColor = this.BackColor;
		}

        // highlight the buttons on mouse down/up events
		private void _pushButton_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			this._chooseButton.BackColor = this.BackColor;
		}

		private void _chooseButton_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			this._pushButton.BackColor = this.BackColor;
			this._chooseButton.BackColor = this._highlightColor;
		}
		private void _chooseButton_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			this._chooseButton.BackColor = this.BackColor;
		}

		private void _pushButton_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			this._chooseButton.BackColor = this._highlightColor;
		}

		// Handle the click events for the three controls
		private void _pushButton_Click( object sender, System.EventArgs e )
		{
            if ( this.OnButtonClicked != null )
            {
                this.OnButtonClicked( this, e );
            }
		}

		private void _chooseButton_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
		{
		}

		private void _chooseButton_Click( object sender, System.EventArgs e )
		{
            // Toggles, so a second click on the arrow closes a list that is already open.
            _dropdownList.DroppedDown = !_dropdownList.DroppedDown;
        }

		private void _dropdownList_SelectionChangeCommitted( object sender, System.EventArgs e )
		{
            // Compute the width of the text to display on the button
            Graphics g = _pushButton.CreateGraphics();
            // The selected item's display text is that of the item just committed, following
            // DisplayMember.
            SizeF size = g.MeasureString( _dropdownList.GetItemText( _dropdownList.SelectedItem ), _pushButton.Font );
            g.Dispose();

            // Set the new width of the push button
            _pushButton.Width = (int)size.Width + 15;

			// prompt an updated rendering of the display text
			_pushButton.Text = _dropdownList.GetItemText( _dropdownList.SelectedItem );

            // Resize the UC
            this.Width = _pushButton.Width + CHOOSE_BUTTON_WIDTH;

            if ( this.OnSelectionChangeCommitted != null )
            {
                this.OnSelectionChangeCommitted( this, e );
            }
        }

		private void _dropdownList_SelectedIndexChanged( object sender, System.EventArgs e )
		{
            if ( this.OnSelectedIndexChanged != null )
            {
                this.OnSelectedIndexChanged( this, e );
            }
        }

		private void _dropdownList_DropDown( object sender, System.EventArgs e )
		{
			// Take focus away from the push button
			_dropdownList.Focus();
			
			// Set the selected index to the first item, if there is one
			if ( _dropdownList.Items.Count > 0)
			{
				// Every opening resets the selection to the first item. If that changes the index,
				// SelectedIndexChanged fires and so does OnSelectedIndexChanged, before anything
				// is picked. With an empty list the selection is left alone.
				_dropdownList.SelectedIndex = 0;
			}
		}

		#endregion Private Event Handlers
	}
}
