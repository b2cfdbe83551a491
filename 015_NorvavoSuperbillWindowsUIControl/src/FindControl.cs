using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.Styling;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.UI.Controls
{
	/// <summary>
	/// A control for performing searches
	/// </summary>
	public class FindControl : UserControl
	{
		#region Member Variables

		/// <summary>
		/// The default value of the find text
		/// </summary>
		protected const string DEFAULT_FIND_TEXT = "Type a keyword to find";

		/// <summary>
		/// The value of the find text when in minimal mode
		/// </summary>
		protected const string MINIMAL_FIND_TEXT = "Search";

		/// <summary>
		/// The default spacing in between controls
		/// </summary>
		protected const int DEFAULT_SPACING = 5;

		/// <summary>
		/// The label for the 'Look For' textbox
		/// </summary>
		protected Label _lookForLabel;

		/// <summary>
		/// The textbox to input find text
		/// </summary>
		protected TextBox _lookFor;

		/// <summary>
		/// The label for the 'Search In' drop down
		/// </summary>
		protected Label _searchInLabel;

		/// <summary>
		/// The button to execute the search
		/// </summary>
		protected Button _findNow;

		/// <summary>
		/// To show all search results
		/// </summary>
		protected Button _showAll;

		/// <summary>
		/// The possible search topics
		/// </summary>
		protected AutoCompleteComboBox _searchIn;

		/// <summary>
		/// The control spacing component
		/// </summary>
		protected ControlSpacing controlSpacing;

		/// <summary>
		/// Determines if minimal mode is enabled.
		/// </summary>
		protected bool _simpleMode;

		/// <summary>
		/// Main panel
		/// </summary>
		protected Panel mainPanel;

		/// <summary>
		/// Determines if any text was entered into LookFor textbox
		/// </summary>
		protected bool _textEntered;

		/// <summary>
		/// Determines if user entered text control
		/// </summary>
		protected bool _textControlEntered;

		/// <summary>
		/// The default find text
		/// </summary>
		protected string _defaultFindText = DEFAULT_FIND_TEXT;
		#endregion

		#region Event Declarations
		/// <summary>
		/// Raised when ShowAll is clicked / triggered
		/// </summary>
		public event EventHandler ShowAllClicked;

		/// <summary>
		/// Raised when FindNow is clicked / triggered
		/// </summary>
		public event EventHandler FindNowClicked;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the search text
		/// </summary>
		public string SearchText
		{
			get
			{
				// While the grey hint text is showing, _textEntered is false, so the hint is never
				// returned as a search term; otherwise the user's text is returned with
				// surrounding whitespace trimmed.
				if (!_textEntered)
					return "";
				else
					return _lookFor.Text.Trim();
			}
			set
			{
				// The fore colour is not changed here, so text set while the hint is grey stays
				// grey until the textbox gains focus.
				_lookFor.Text = value;  
				// Marking text as entered keeps a later focus from wiping the assigned value, and
				// lets the getter return it instead of an empty string.
				_textEntered = true;
			}
		}

		/// <summary>
		/// Gets or sets a search topic
		/// </summary>
		public SearchTopic SearchTopic
		{
			get
			{
				return _searchIn.SelectedItem as SearchTopic;
			}
			set
			{
				// IndexOf returns -1 for a topic not in the list, which clears the selection.
				_searchIn.SelectedIndex = _searchIn.Items.IndexOf(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if minimal mode is enabled.
		/// </summary>
		/// <value><c>true</c> to enable Minimal Mode; otherwise, <c>false</c> to return to Normal Mode.</value>
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(false)]
		public virtual bool SimpleMode
		{
			get
			{
				return _simpleMode;
			}
			set
			{
				// Guarding on a real change keeps repeated assignments of the same value from
				// shifting the buttons again.
				if (value != _simpleMode)
				{
					_simpleMode = value;
					if (_simpleMode)
					{
						_searchInLabel.Visible = false;
						_searchIn.Visible = false;
						// The buttons shift by a fixed 168 pixels to close the gap left by the
						// hidden label and combo box; hiding and showing must use the same amount
						// so repeated toggles return them to their designed positions.
						_findNow.Left -= 168;
						_showAll.Left -= 168;
					}
					else
					{
						_searchInLabel.Visible = true;
						_searchIn.Visible = true;
						_findNow.Left += 168;
						_showAll.Left += 168;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the control border
		/// </summary>
		[System.ComponentModel.Category("Appearance")]
		public BorderStyle BorderStyle
		{
			get
			{
				return mainPanel.BorderStyle;
			}
			set
			{
				mainPanel.BorderStyle = value;
			}
		}
		#endregion
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public FindControl()
		{
			InitializeComponent();
			_lookFor.KeyPress += new KeyPressEventHandler(FindControl_KeyPress);
			// The hint must be shown after the components exist, since it writes to _lookFor; it
			// also sets _textEntered to false.
			ToggleLookForText(false);
			Styler.StyleButtons(this);
		}

		/// <summary>
		/// Clears information in the search control.
		/// </summary>
		public virtual void Clear()
		{
			_lookFor.Clear();
			if (_searchIn.Items.Count > 0)
				_searchIn.SelectedIndex = 0;
			// Clear empties the box and then puts the hint back, so SearchText returns an empty
			// string afterwards.
			this.ToggleLookForText(false);
		}

		/// <summary>
		/// Sets the specified topic to search.
		/// </summary>
		/// <param name="topic">The topic.</param>
		/// <param name="query">The search query.</param>
		public void Set(string topic, string query)
		{
			// The query is set before the topic so that the text counts as entered even when no
			// topic matches.
			SearchText = query;

			foreach (SearchTopic item in _searchIn.Items)
			{
				// Topics match on the string form of their data, not their title; the first match
				// wins and an unmatched topic leaves the selection as it was. A topic whose data
				// is null throws here.
				if (item.Data.ToString() == topic)
				{
					_searchIn.SelectedItem = item;
					break;
				}
			}
		}

		/// <summary>
		/// Sets the search topics.
		/// </summary>
		/// <param name="topics">The topics.</param>
		public void SetSearchTopics(SearchTopic[] topics)
		{
			_searchIn.Items.Clear();
			if (topics != null)
			{
				foreach (SearchTopic topic in topics)
				{
					_searchIn.Items.Add(topic);
				}
			}

			// Rebuilding the list selects the first topic again; with an empty or null array the
			// combo box is left with no selection.
			this.UseDefaultSearchTopic();
		}

		/// <summary>
		/// Use the first item in the search topics as the default search topic.
		/// </summary>
		public void UseDefaultSearchTopic()
		{
			if (_searchIn.Items.Count > 0)
				_searchIn.SelectedIndex = 0;
		}

		/// <summary>
		/// Current find textbox.
		/// </summary>
		public TextBox LookFor
		{
			get { return _lookFor; }
		}

		/// <summary>
		/// Initialize the form components.
		/// </summary>
		protected void InitializeComponent()
		{
			this._lookForLabel = new System.Windows.Forms.Label();
			this._lookFor = new System.Windows.Forms.TextBox();
			this._searchInLabel = new System.Windows.Forms.Label();
			this._searchIn = new AutoCompleteComboBox();
			this._findNow = new System.Windows.Forms.Button();
			this._showAll = new System.Windows.Forms.Button();
			this.controlSpacing = new Norvavo.Windows.UI.Controls.Tasks.ControlSpacing();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.controlSpacing.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _lookForLabel
			// 
			this._lookForLabel.AutoSize = true;
			this._lookForLabel.Location = new System.Drawing.Point(0, 4);
			this._lookForLabel.Name = "_lookForLabel";
			this._lookForLabel.Size = new System.Drawing.Size(52, 13);
			this._lookForLabel.TabIndex = 0;
			this._lookForLabel.Text = "Look For:";
			this._lookForLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lookFor
			// 
			this._lookFor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this._lookFor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lookFor.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lookFor.Location = new System.Drawing.Point(62, 0);
			this._lookFor.Name = "_lookFor";
			this._lookFor.Size = new System.Drawing.Size(206, 22);
			this._lookFor.TabIndex = 1;
			this._lookFor.Enter += new System.EventHandler(this._lookFor_Enter);
			this._lookFor.Leave += new System.EventHandler(this._lookFor_Leave);
			this._lookFor.MouseUp += new MouseEventHandler(_lookFor_MouseUp);
			// 
			// _searchInLabel
			// 
			this._searchInLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._searchInLabel.AutoSize = true;
			this._searchInLabel.Location = new System.Drawing.Point(278, 4);
			this._searchInLabel.Name = "_searchInLabel";
			this._searchInLabel.Size = new System.Drawing.Size(56, 13);
			this._searchInLabel.TabIndex = 2;
			this._searchInLabel.Text = "Search In:";
			this._searchInLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _searchIn
			// 
			this._searchIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._searchIn.Location = new System.Drawing.Point(344, 0);
			this._searchIn.Name = "_searchIn";
			this._searchIn.Size = new System.Drawing.Size(120, 21);
			this._searchIn.TabIndex = 3;
			// 
			// _findNow
			// 
			this._findNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._findNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._findNow.Location = new System.Drawing.Point(474, 0);
			this._findNow.Name = "_findNow";
			this._findNow.Size = new System.Drawing.Size(71, 20);
			this._findNow.TabIndex = 14;
			this._findNow.Text = "&Find Now";
			this._findNow.Click += new System.EventHandler(this._findNow_Click);
			// 
			// _showAll
			// 
			this._showAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._showAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._showAll.Location = new System.Drawing.Point(555, 0);
			this._showAll.Name = "_showAll";
			this._showAll.Size = new System.Drawing.Size(65, 20);
			this._showAll.TabIndex = 15;
			this._showAll.Text = "&Clear";
			this._showAll.Click += new System.EventHandler(this._showAll_Click);
			// 
			// controlSpacing
			// 
			this.controlSpacing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.controlSpacing.ButtonHeight = 20;
			this.controlSpacing.ButtonWidth = 65;
			this.controlSpacing.CenterHorizontally = true;
			this.controlSpacing.CenterVertically = true;
			this.controlSpacing.ControlOrientation = System.Windows.Forms.Orientation.Horizontal;
			this.controlSpacing.Controls.Add(this._lookForLabel);
			this.controlSpacing.Controls.Add(this._lookFor);
			this.controlSpacing.Controls.Add(this._searchInLabel);
			this.controlSpacing.Controls.Add(this._searchIn);
			this.controlSpacing.Controls.Add(this._findNow);
			this.controlSpacing.Controls.Add(this._showAll);
			this.controlSpacing.ControlSortOrder = Norvavo.Windows.UI.Controls.Tasks.ControlSpacingSortOrder.ControlLocation;
			this.controlSpacing.HorizontalBetweenControls = 10;
			this.controlSpacing.HorizontalBetweenLeftControlAndContainer = 5;
			this.controlSpacing.HorizontalBetweenRightControlAndContainer = 5;
			this.controlSpacing.IncludeEdgeSpace = false;
			this.controlSpacing.Location = new System.Drawing.Point(5, 5);
			this.controlSpacing.Name = "controlSpacing";
			this.controlSpacing.ResizeControl = true;
			this.controlSpacing.SeparatorHeight = 23;
			this.controlSpacing.SeparatorWidth = 2;
			this.controlSpacing.Size = new System.Drawing.Size(620, 21);
			this.controlSpacing.TabIndex = 6;
			this.controlSpacing.VerticalBetweenBottomControlAndContainer = 5;
			this.controlSpacing.VerticalBetweenControls = 10;
			this.controlSpacing.VerticalBetweenTopControlAndContainer = 5;
			// 
			// mainPanel
			// 
			this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.mainPanel.Controls.Add(this.controlSpacing);
			this.mainPanel.Location = new System.Drawing.Point(5, 5);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Size = new System.Drawing.Size(630, 32);
			this.mainPanel.TabIndex = 7;
			// 
			// FindControl
			// 
			this.Controls.Add(this.mainPanel);
			this.Name = "FindControl";
			this.Size = new System.Drawing.Size(640, 42);
			this.Load += new System.EventHandler(this.FindControl_Load);
			this.controlSpacing.ResumeLayout(false);
			this.controlSpacing.PerformLayout();
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region Event Members

		/// <summary>
		/// Raises the ShowAllClicked event.
		/// </summary>
		protected virtual void OnShowAllClicked()
		{
			if (ShowAllClicked != null)
				ShowAllClicked(this, null);
		}

		/// <summary>
		/// Raises the FindNowClicked event.
		/// </summary>
		protected virtual void OnFindNowClicked()
		{
			if (FindNowClicked != null)
				FindNowClicked(this, null);
		}
		#endregion


		/// <summary>
		/// Handles the 'Show All' click event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void _showAll_Click(object sender, System.EventArgs e)
		{
			this.OnShowAllClicked();
		}

		/// <summary>
		/// Handles the 'Find Now' click event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void _findNow_Click(object sender, System.EventArgs e)
		{
			this.OnFindNowClicked();
		}

		/// <summary>
		/// Clears the find textbox if no user input has been entered, or sets
		/// the textbox to the user input.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void _lookFor_Enter(object sender, System.EventArgs e)
		{
			this.ToggleLookForText(true);
			// This flag lets the next mouse-up select all the text once, so a click that focuses
			// the box does not leave a bare caret in existing text.
			_textControlEntered = true;
		}
		
		/// <summary>
		/// Handles selecting all text when find text is clicked on.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Mouse event.</param>
		protected void _lookFor_MouseUp(object sender, MouseEventArgs e)
		{
			if (_textControlEntered)
			{
				_lookFor.SelectAll();
				_textControlEntered = false;
			}
		}

		/// <summary>
		/// Sets the 'Look For' textbox to the sample text if there has been no
		/// user input for find text, if there is user input then maintains the
		/// current find text.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void _lookFor_Leave(object sender, System.EventArgs e)
		{
			// The hint comes back only when the box is left empty; a box holding only spaces keeps
			// its text, though SearchText will trim it to an empty string.
			if (_lookFor.Text == "")
				this.ToggleLookForText(false);
		}

		/// <summary>
		/// Handles the _lookFor Key Press event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void FindControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter starts the search like Find Now; marking it handled keeps the textbox from
			// beeping on a key it does not accept.
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				this.OnFindNowClicked();
			}
		}

		/// <summary>
		/// Clears or sets the find text to the default text based on whether 
		/// there has been user input in the find textbox control.
		/// </summary>
		/// <param name="enabled"></param>
		protected internal void ToggleLookForText(bool enabled)
		{
			if (enabled)
			{
				_lookFor.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
				// Only the hint text is cleared on focus; text the user already typed is kept.
				if (!_textEntered)
					_lookFor.Text = "";
				_textEntered = true;
			}
			else
			{
				// Showing the hint also resets _textEntered, which makes SearchText return an
				// empty string until the box is focused again.
				_lookFor.Text = _defaultFindText;
				_lookFor.ForeColor = Color.FromKnownColor(KnownColor.GrayText);
				_textEntered = false;
			}
		}

		/// <summary>
		/// Adjusts the spacing controls to turn the find control to minimal mode.
		/// This adjusts the look for label, look for textbox, and search in dropbox
		/// so that the control does not look spaced out when just a label and 
		/// textbox is showing.  This is done because simple mode is not supported
		/// by the preferences found over all modules.
		/// </summary>
		protected virtual void SetMinimalMode()
		{
			// Hide labels
			_lookForLabel.Visible = false;
			_searchInLabel.Visible = false;

			// Adjust search text
			int left = _lookFor.Left - _lookForLabel.Left;
			// The textbox moves left onto the hidden label and grows by the same amount, so its
			// right edge stays put.
			_lookFor.Left = _lookForLabel.Left;
			_lookFor.Width += left;

			// Adjust search in
			left = _searchIn.Left - _searchInLabel.Left;
			_searchIn.Left = _searchInLabel.Left;
			_searchIn.Width += left;

			// Adjust find now
			_findNow.Left += 5;

			// Adjust search in
			_searchIn.Left += 10;
			_lookFor.Width += 15;
			// Later hint displays use the shorter text as well, since ToggleLookForText reads
			// _defaultFindText.
			_defaultFindText = MINIMAL_FIND_TEXT;
			// Only the text is replaced here; the fore colour and _textEntered are left as they
			// were.
			_lookFor.Text = _defaultFindText;
		}

		private void FindControl_Load(object sender, EventArgs e)
		{
			// Focusing the textbox on load fires its Enter handler, which removes the hint as soon
			// as the control appears.
			_lookFor.Focus();
		}
	}

	/// <summary>
	/// A class that defines a search topic
	/// </summary>
	public class SearchTopic
	{
		/// <summary>
		/// The topic title
		/// </summary>
		private String _title;

		/// <summary>
		/// The object holding the topic data
		/// </summary>
		private object _data;

		/// <summary>
		/// The object holding the topic data
		/// </summary>
		public object Data
		{
			get { return _data ; }
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="title">The textual representation of the topic</param>
		/// <param name="data">The object containing the topic's data</param>
		public SearchTopic(String title, Object data)
		{
			this._title = title;
			this._data = data;
		}

		/// <summary>
		/// Returns the topic's title
		/// </summary>
		/// <returns>The topic title as a string</returns>
		override public string ToString()
		{
			// The combo box shows each topic by this title.
			return _title;
		}
	}
}
