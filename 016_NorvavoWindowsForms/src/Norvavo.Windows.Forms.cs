/*
 * Provides Windows Forms controls built on standard ones. The largest is a lookup text box that
 * switches between editing, valid, invalid and multiple-match states. Its inner text box's key,
 * mouse and focus handlers send the text to a ValidateText subscriber, and the State setter then
 * applies the look and read-only flag. The file also has a combo box that maps keys to display
 * text, and a checkbox and a date picker whose ObjectValue can be null. It also has a status bar
 * holding a progress bar, a helper that clamps a date into a picker's range, and data grid classes
 * whose designers offer set style types.
 */
using Norvavo.Data.Records;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
namespace Norvavo.Windows.Forms
{
	/// <summary>
	/// Summary description for LookupBox.
	/// </summary>
	public class LookupBox : System.Windows.Forms.UserControl
	{
		#region Constants
		/// <summary>
		/// Name of the clear button's image, loaded by Bitmap(Type, string) as an embedded resource
		/// scoped by this control's namespace.
		/// </summary>
		private const string str_CloseControl = "CloseControl.bmp";
		#endregion

		private System.Windows.Forms.Button btnClear;
		/// <summary>
		/// The inner text box: its Text is this control's Text, and its font, underline, cursor and
		/// ReadOnly flag show the current State.
		/// </summary>
		private UnderlinedTextBox edtText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Event Declarations
		public delegate void ValidateTextEventHandler(object sender, ValidateTextEventArgs arg);

		public event ValidateTextEventHandler ValidateText;
		public event EventHandler DoubleClicked;
		public event EventHandler Cleared;
		/// <summary>
		/// Hides the inherited TextChanged; it is raised from edtText_TextChanged with the inner
		/// text box, not this control, as sender.
		/// </summary>
		public event EventHandler TextChanged;
		#endregion

		#region Property Members
		/// <summary>
		/// Only the State setter applies a state's appearance, so writing _State directly changes
		/// the state without changing the look.
		/// </summary>
		private States _State = States.Editing;
		private bool _ReadOnly = false;
		private bool _AutoLookup = false;
		private bool _MoveToNextWhenValid = false;
		/// <summary>
		/// While true, the mouse, key, leave and clear-button handlers all return without acting.
		/// </summary>
		private bool _readOnlyMode = false;
		public bool ReadOnlyMode 
		{ 
			get 
			{
				return _readOnlyMode;
			}
			set 
			{ 
				_readOnlyMode = value; 
				// Going through ReadOnly reruns the State setter, which copies the flag into the
				// inner box in the Editing and Invalid states. Valid and Multiple leave the inner
				// box read-only either way.
				ReadOnly = _readOnlyMode;
			} 
		}
		#endregion

		/// <summary>
		/// Keeps the public TextChanged silent while the constructor builds and wires the inner
		/// controls.
		/// </summary>
		private bool _initializing = false;

		#region Enums
		/// <summary>
		/// Alias names share values, so States.Located equals States.Valid and the State switch
		/// matches them alike. ToString on an aliased value may return any of its names.
		/// </summary>
		public enum States
		{
			Valid = 0,
			Invalid = 1,
			Editing = 2,
			Multiple = 3,
			// The other names the forms give these states.
			Located = Valid,
			Match = Valid,
			Selected = Valid,
			NotLocated = Invalid,
			Error = Invalid,
			None = Editing,
			Empty = Editing,
			Cleared = Editing,
			New = Editing,
			Closed = Editing,
			MultipleSearchResults = Multiple
		}

		/// <summary>
		/// Invalid is the first member, so it is the enum's zero value. The aliases compare equal
		/// to their base member.
		/// </summary>
		public enum ValidateResponses
		{
			Invalid,
			Valid,
			Multiple,
			// The other names the forms give these answers.
			Success = Valid,
			OK = Valid,
			Confirmed = Valid,
			Exact = Valid,
			SingleMatch = Valid,
			SingleResult = Valid,
			ValidMatch = Valid,
			Failure = Invalid,
			None = Invalid,
			Required = Invalid,
			NoMatch = Invalid,
			NoResults = Invalid,
			NotFound = Invalid,
			Ambiguous_Input = Multiple,
			Many = Multiple,
			MoreThanOne = Multiple,
			Multi = Multiple,
			MultipleMatches = Multiple,
			MultipleResults = Multiple
		}
		#endregion

		#region Constructor
		public LookupBox()
		{
			_initializing = true;

			InitializeComponent();
			// Must follow InitializeComponent, because btnClear does not exist until then.
			LoadButtonGlyph();

			edtText.MouseDown+=new System.Windows.Forms.MouseEventHandler(edtText_MouseDown);
			edtText.DoubleClick+=new EventHandler(edtText_DoubleClick);
			edtText.KeyDown+=new KeyEventHandler(edtText_KeyDown);
			edtText.Leave +=new EventHandler(edtText_Leave);
			edtText.Resize +=new EventHandler(edtText_Resize);
			edtText.TextChanged +=new EventHandler(edtText_TextChanged);

			_initializing = false;
		}

		private void edtText_Resize(object sender, EventArgs e)
		{
			// Keeps the clear button as tall as the text box when the text box changes height, for
			// example after a font change.
			btnClear.Height = edtText.Height;
		}
		#endregion

		#region Clear Button Design-Time Properties
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Controls visibility of the \"Clear\" button")]
		[DefaultValue(true)]
		public bool ShowClearButton
		{
			get
			{
				return btnClear.Visible;
			}
			set
			{
				btnClear.Visible = value;
				// The width change is relative. With the 19-pixel button, hiding it widens the
				// 231-pixel text box to 250, and showing it narrows the box back to 231.
				edtText.Width += ((btnClear.Visible)?-btnClear.Width:btnClear.Width);
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// This is the text property. YES, I'm just REAALLY creative.
		/// </summary>
		[Browsable(true)]
		[Description("Text shown in the edit box")]
		public override string Text
		{
			get
			{
				return edtText.Text;
			}
			set
			{
				edtText.Text = value;
				// Setting Text from code marks the value as found. Non-empty text goes to Valid,
				// which underlines it, makes it read-only and may tab onward, while "" goes back
				// to Editing. The value must not be null, because its Length is read.
				this.State = (value.Length>0)?States.Valid:States.Editing;
			}
		}

		[DefaultValue(false)]
		[Browsable(true)]
		[Description("If this property is set to true, user can't modify text")]
		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}
			set
			{
				_ReadOnly = value;

				//call the state processor if there's a change.
				this.State=_State;
			}
		}

		/// <summary>
		/// ask the parent to return focus
		/// </summary>
		[Category("Behavior")]
		[Description("If true, moves the focus to the next control upon validation")]
		[DefaultValue(false)]
		[Browsable(false)]
		public bool MoveToNextWhenValid
		{
			get
			{
				return _MoveToNextWhenValid;
			}
			set
			{
				_MoveToNextWhenValid = value;
			}
		}

		[Category("Behavior")]
		[Browsable(false)]
		[DefaultValue(false)]
		public bool AutoLookup
		{
			get
			{
				return _AutoLookup;
			}
			set
			{
				_AutoLookup = value;
			}
		}
		#endregion

		#region Methods

		public void Clear()
		{
			this.edtText.Text = "";
			this.State = States.Editing;

			if (this.Cleared != null)
			{
				this.Cleared(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClear = new System.Windows.Forms.Button();
			this.edtText = new Norvavo.Windows.Forms.UnderlinedTextBox();
			this.SuspendLayout();
			// 
			// btnClear
			// 
			this.btnClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnClear.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnClear.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.btnClear.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnClear.Location = new System.Drawing.Point(230, 0);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(19, 20);
			this.btnClear.TabIndex = 1;
			this.btnClear.TabStop = false;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// edtText
			// 
			this.edtText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.edtText.Location = new System.Drawing.Point(0, 0);
			this.edtText.Name = "edtText";
			this.edtText.Size = new System.Drawing.Size(231, 20);
			this.edtText.TabIndex = 0;
			this.edtText.UnderlineColor = System.Drawing.Color.Red;
			this.edtText.UnderlineKind = Norvavo.Windows.Forms.UnderlinedTextBox.Underlines.Zigzag;
			this.edtText.TextChanged += new System.EventHandler(this.edtText_TextChanged);
			// 
			// LookupBox
			// 
			this.AutoSize = true;
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.edtText);
			this.Name = "LookupBox";
			this.Size = new System.Drawing.Size(249, 23);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Event Handlers
		[DefaultValue(States.Editing)]
		[Browsable(false)]
		public States State
		{
			get
			{
				return _State;
			}

			set
			{
				_State=value;
				// Editing and Invalid copy _ReadOnly into the inner box. Valid and Multiple make
				// it read-only through their appearance methods.
				switch(_State)
				{
					case States.Editing:   
						SetNormalAppearance();//do editing appearance          
						edtText.ReadOnly = _ReadOnly;
						break; 

					case States.Valid:
						SetValidAppearance();                  
						if(_MoveToNextWhenValid)
						{
							// Passes a Tab to the dialog key chain, so the parent container moves
							// focus to the next control in tab order.
							this.ProcessDialogKey(Keys.Tab);
						}	
						// Puts the caret after the last character with nothing selected.
						edtText.Select(edtText.Text.Length,0);
						break; 

					case States.Invalid: 
						SetInvalidAppearance();
						edtText.ReadOnly = _ReadOnly;
						break; 

					case States.Multiple:
						SetMultipleAppearance();
						break; 
				}
			}
		}
		private void LoadButtonGlyph()
		{
			this.btnClear.BackgroundImage = new Bitmap(GetType(),str_CloseControl);
		}

		private void SwitchToReadonly()
		{
			// Setting TextBox.ReadOnly to true switches a default background to the control
			// colour. Saving BackColor first and assigning it back afterwards keeps the colour the
			// box had before.
			Color backColor = edtText.BackColor;
			edtText.ReadOnly = true;
			edtText.BackColor = backColor;
		}

		private Keys KeyMapping(Keys key, Keys modifiers)
		{
			// Plain or shifted letter keys map to Delete. Typing a letter on a found (Valid) or
			// ambiguous (Multiple) value, both read-only, therefore clears the box and returns it
			// to Editing, where the letter starts a new entry.
			if(modifiers==0 || modifiers == Keys.Shift)
			{
				// Keys.A to Keys.Z are consecutive values, so CompareTo on the enum tests the
				// range. Digits, arrows and keys with Control or Alt pass through unchanged.
				if(key.CompareTo(Keys.A)>=0 && key.CompareTo(Keys.Z)<=0)
				{
					return Keys.Delete;
				}
			}

			return key;
		}

		protected virtual void SetNormalAppearance()
		{
			this.edtText.Font = new Font(edtText.Font,FontStyle.Regular);                          
			this.edtText.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			this.edtText.Cursor = Cursors.IBeam;                          
			// Valid marks the text with a font underline, while Invalid and Multiple use the
			// underline the inner box draws. Clearing that drawn line here and in Valid keeps only
			// one style showing.
			this.edtText.Underline = false;
		}

		protected virtual void SetValidAppearance()
		{
			this.edtText.Font = new Font(edtText.Font,FontStyle.Underline);                          
			this.edtText.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			this.edtText.Cursor = Cursors.Hand;                        
			this.edtText.Underline = false;
			this.SwitchToReadonly();
		}

		protected virtual void SetInvalidAppearance()
		{
			this.edtText.UnderlineColor = System.Drawing.Color.Red;                          
			this.edtText.UnderlineKind = UnderlinedTextBox.Underlines.Zigzag;
			this.edtText.Underline = true;
			// Invalid leaves the box editable unless ReadOnly is set, so the user can correct the
			// text and press Return again.
			this.edtText.Cursor = Cursors.IBeam;  
		}

		protected virtual void SetMultipleAppearance()
		{
			this.edtText.UnderlineColor = System.Drawing.Color.Green;                          
			this.edtText.UnderlineKind = UnderlinedTextBox.Underlines.Dash;
			this.edtText.Underline = true;
			this.edtText.Cursor = Cursors.Hand;                            
			this.SwitchToReadonly();
		}
		#endregion

		protected virtual void OnInvokeValidationEvent()
		{
			// The ValidateText handler is raised only when there is a subscriber and the text is
			// not empty. In every other case a non-Editing state is forced to Invalid, so with no
			// subscriber a looked-up value cannot stay valid.
			if(ValidateText!=null && this.Text !="")
			{
				ValidateTextEventArgs args = new ValidateTextEventArgs(this.Text);
				ValidateText(this,args);
				// A Valid answer goes through the Text setter, so the handler's Text replaces what
				// was typed. For example, typed "smi" answered with "Smith" and Valid shows
				// "Smith", underlined and read-only, while an empty answer returns to Editing. A
				// response matching no case leaves the state unchanged.
				switch(args.Response)
				{
					case ValidateResponses.Valid:
						this.Text = args.Text;
						break;

					case ValidateResponses.Multiple:
						this.State = LookupBox.States.Multiple;
						break;

					case ValidateResponses.Invalid:
						this.State = LookupBox.States.Invalid;
						break;
				}
			}
			else
			{
				if (this.State != States.Editing)
				{
					this.State = States.Invalid;
				}
			}
		}
		#region Event Handlers
		private void edtText_MouseDown(object sender, MouseEventArgs e)
		{
			// Selecting all text on a click means the next typed key replaces the whole entry in
			// Editing. In Multiple, where the box is read-only, it only highlights the text.
			if(!this.ReadOnlyMode)
			{
				if(this.State == States.Editing || this.State == States.Multiple)
				{
					this.edtText.SelectAll();
				}
			}
		}

		private void edtText_Leave(object sender, EventArgs e)
		{
			if(!this.ReadOnlyMode)
			{
				// Only Valid, Invalid and Multiple values are checked again on leave. Text typed
				// in Editing is therefore validated by Return, not by tabbing away.
				if(this.State != States.Editing)
				{
					OnInvokeValidationEvent();
				}
			}
		}

		private void edtText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(!this.ReadOnlyMode)
			{
				// F4 acts like a double-click and raises DoubleClicked, except when Alt alone is
				// held. Handled stops the text box from processing the key further.
				if(e.KeyCode==Keys.F4 && e.Modifiers!=Keys.Alt)
				{
					edtText_DoubleClick(this,EventArgs.Empty);
					e.Handled=true;
				}
				else
				{
					// None of these branches sets Handled, so after this mapping the key still
					// reaches the text box.
					if(this.State == States.Valid || this.State == States.Multiple)
					{
						switch(KeyMapping(e.KeyCode,e.Modifiers))
						{
							case Keys.Up:
								break;

							case Keys.Left:
								this.edtText.Select(0,0);
								break;

							case Keys.Right:
								this.edtText.Select(this.edtText.Text.Length,0);
								break;

							case Keys.Back:
							case Keys.Delete:
								if(!this._ReadOnly &&!this.ReadOnlyMode)
								{
									// Clear sets Editing, which restores the inner box's ReadOnly
									// to _ReadOnly. The same letter or key press then goes on to
									// type into the empty box.
									this.Clear();
								}
								break;
						}

					} 

					// Checked after the block above, so a box just cleared to Editing is seen here
					// in the same key press. Only Return has an effect.
					if(this.State == States.Editing || this.State == States.Invalid)
					{
						
						switch(e.KeyCode)
						{
							case Keys.Return:
								OnInvokeValidationEvent();
								e.Handled=true;
								break;
						}
					}
				}
			}
		}
		#endregion

		private void btnClear_Click(object sender, EventArgs e)
		{
			if(!ReadOnlyMode)
			{
				this.Clear();
				// Returns focus to the text box so the user can type the new entry at once.
				this.edtText.Select();
			}
		}

		private void edtText_DoubleClick(object sender, EventArgs e)
		{
			if (this.DoubleClicked != null)
			{
				this.DoubleClicked(this, EventArgs.Empty);
			}
		}

		protected override void Select(bool directed, bool forward)
		{
			base.Select(directed, forward);
			// Forwards focus from this container to the inner text box whenever the control is
			// selected by tabbing or by code.
			this.edtText.Select();
		}

		private void edtText_TextChanged(object sender, EventArgs e)
		{
			// The sender passed on is the inner text box.
			if(!_initializing && TextChanged !=null)
			{
				TextChanged(sender,e);
			}
		}
	}
}
namespace Norvavo.Windows.Forms
{
	/// <summary>
	/// Summary description for MappedComboBox.
	/// </summary>
	public class MappedComboBox : System.Windows.Forms.ComboBox
	{
		#region Events
		public event System.EventHandler SelectedKeyChanged;
		public event System.EventHandler SelectedStringChanged;
		#endregion

		#region "Item" class declaration
		/// <summary>
		/// Pairs a key with its display text. ComboBox draws each item by its ToString, so the list
		/// shows Text while SelectedKey returns Key.
		/// </summary>
		private class Item
		{
			public object Key;
			public string Text;
			public Item(object key, string text )
			{
				Key = key;
				Text = text;
			}
			public override string ToString()
			{
				return Text;
			}
		}
		#endregion

		/// <summary>
		/// Maps each key to its Item for SelectedKey's setter. Hashtable.Add throws on a null or
		/// duplicate key, and AddItem adds here before Items, so a rejected key leaves the list
		/// unchanged.
		/// </summary>
		private System.Collections.Hashtable _items = new System.Collections.Hashtable();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Constructor
		public MappedComboBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Clean up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
		}
		#endregion

		#region Methods and Properties
		public object SelectedKey
		{
			get
			{
				// Assumes every entry in Items was added by AddItem. Any other object in the list
				// makes this cast throw InvalidCastException.
				Item theItem = (Item)SelectedItem;
				if(theItem!=null)
				{
					return theItem.Key;
				}
				else
				{
					return null;
				}
			}

			set
			{
				// The lookup uses the key's Equals and GetHashCode. A boxed int 5 does not find an
				// item added with the key "5", and any key not found, or null, clears the
				// selection to index -1.
				if(value!=null && _items[value]!=null)
				{
					SelectedItem = (Item)_items[value];
				}
				else
				{
					SelectedIndex = -1;
				}
			}
		}

		public string SelectedString
		{
			get
			{
				object key = SelectedKey;
				// Casts the key to string, so this getter works only when the keys are strings. A
				// non-string key throws InvalidCastException, and no selection returns null.
				return ((string)key);
			}

			set
			{
				// The string is looked up as a key, not matched against the display text.
				SelectedKey = value;
			}
		}

		public void AddItem(object key, string text)
		{
			Item item = new Item(key,text);
			_items.Add(key,item);
			// Both the key map and the list must be updated together. ClearItems likewise empties
			// both.
			Items.Add(item);
		}
		public void ClearItems()
		{
			Items.Clear();
			_items.Clear();
		}
		#endregion

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			if(SelectedKeyChanged!=null)
			{
				// Both events fire on every index change with the same arguments, including a
				// change to -1.
				this.SelectedKeyChanged(this,e);
			}

			if(SelectedStringChanged!=null)
			{
				this.SelectedStringChanged(this,e);
			}
		}
	}

}
namespace Norvavo.Windows.Forms
{
	/// <summary>
	/// Summary description for CheckBox.
	/// </summary>
	public class NullableCheckbox : System.Windows.Forms.CheckBox
	{
		#region Events
		public event EventHandler ObjectValueChanged;
		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Constructor
		public NullableCheckbox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Properties

		/// <summary>
		/// The check state shown when ObjectValue is given null or a value that is not a bool.
		/// </summary>
		CheckState _stateWhenValueIsNull = CheckState.Indeterminate;
		public CheckState StateWhenValueIsNull
		{ 
			get
			{
				return _stateWhenValueIsNull;
			}
			set
			{
				_stateWhenValueIsNull = value;
			}
		}

		public object ObjectValue
		{
			get
			{
				// Reads Checked as true, Unchecked as false and Indeterminate as null.
				switch(this.CheckState)
				{
					case CheckState.Checked:
						return true;
					case CheckState.Unchecked:
						return false;
					case CheckState.Indeterminate:
						return null;
					default:
						return null;
				}
			}
			set
			{
				// Only a boxed bool counts as a value. A string "true" or an int 1 falls to the
				// null branch.
				if(value!=null && typeof(bool) == value.GetType())
				{
					if(this.Checked != (bool)value)
					{
						this.Checked = (bool)value;
						if((bool)value)
						{
							this.CheckState = CheckState.Checked;
						}
						else
						{
							this.CheckState = CheckState.Unchecked;
						}

						OnObjectValueChanged(EventArgs.Empty);
					}
				}
				else
				{
					if(this.CheckState != _stateWhenValueIsNull)
					{
						// Setting CheckState also updates Checked. Indeterminate leaves Checked as
						// CheckState set it, so only the Checked and Unchecked cases assign it
						// again.
						this.CheckState = _stateWhenValueIsNull;
						if(CheckState.Checked==_stateWhenValueIsNull)
						{
							Checked = true;
						}
						if(CheckState.Unchecked==_stateWhenValueIsNull)
						{
							Checked=false;
						}
						OnObjectValueChanged(EventArgs.Empty);
					}
				}
			}
		}
		#endregion

		protected override void OnCheckStateChanged(EventArgs e)
		{
			base.OnCheckStateChanged (e);
			// User clicks and changes from code both reach here. ObjectValueChanged therefore
			// fires for every check state change, in addition to the calls in the ObjectValue
			// setter.
			OnObjectValueChanged(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged (e);
			OnObjectValueChanged(e);
		}

		#region Event Handlers
		protected virtual void OnObjectValueChanged(EventArgs e)
		{
			if(ObjectValueChanged !=null)
			{
				this.ObjectValueChanged(this,e);
			}
		}
		#endregion

		#region Clean up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
		}
		#endregion

	}
}
namespace Norvavo.Windows.Forms
{
    #region NullableDateTimePicker Class
    /// <summary>
    /// Summary description for NullableDateTimePicker.
    /// </summary>
    public class NullableDateTimePicker : System.Windows.Forms.DateTimePicker
	{
        #region Fields
		/// <summary>
		/// The date shown when ObjectValue is cleared. It lies inside the picker's default MinDate
		/// to MaxDate range.
		/// </summary>
		protected static DateTime _defaultDateTime = new DateTime(1900,1,1,0,0,0,0); //Default time/date to use when setting date for the 1st time        
		#endregion

		private System.ComponentModel.IContainer components = null;
        #region ObjectValue Property
        /// <summary>
        /// gets or sets a DateTime value or null corresponding to the current state of the control
        /// </summary>
        public object ObjectValue
        {
            // Returns the picked DateTime boxed, or null when the picker's checkbox is cleared.
            get { return (Checked) ? Value : null; }
			set 
			{
				// Only a boxed DateTime counts. Any other object clears the picker. Value throws
				// ArgumentOutOfRangeException outside MinDate to MaxDate, and SafeDateTime can
				// clamp a date first.
				if (value != null && typeof(DateTime) == value.GetType())
				{
					Value = (DateTime) value;
					Checked = true;
				}
				else
				{
					Value = NullableDateTimePicker._defaultDateTime;
					Checked = false;
				}
			}
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor
        /// </summary>
        public NullableDateTimePicker()
        {
            //Ensure components are initialized
            InitializeComponent();
        }
        #endregion

        #region Clean-up code
        #region Dispose Method
        /// <summary>
        /// Clean_up() method -- This method disposes the components contained in
        /// the class.
        /// </summary>
        /// <param name="disposing">
        /// Whether or not the object is being disposed
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Designer generated code
        #region Windows.Forms.Designer generated code
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.Name = "NullableDateTimePicker";
			this.Size = new System.Drawing.Size(167, 20);

		}
        #endregion
        #endregion
    }
    #endregion
}
namespace Norvavo.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class ProgressStatusBar : System.Windows.Forms.StatusBar
    {
        public StatusBarPanel Message
        {
            get
            {
                return this.message;
            }
        }

        public System.Windows.Forms.ProgressBar Progress
        {
            get
            {
                return this.progress;
            }
        }

        /// <summary>
        /// The message panel stretches with Spring, and progressPanel keeps a fixed 100 pixels. The
        /// ProgressBar is a separate child control placed over progressPanel by OnResize.
        /// </summary>
        private System.Windows.Forms.StatusBarPanel message = new System.Windows.Forms.StatusBarPanel();
        private System.Windows.Forms.StatusBarPanel progressPanel = new System.Windows.Forms.StatusBarPanel();
        private System.Windows.Forms.ProgressBar progress = new System.Windows.Forms.ProgressBar();

        public ProgressStatusBar()
        {
            this.ShowPanels = true;

            this.message.AutoSize = StatusBarPanelAutoSize.Spring;
            this.message.BorderStyle = StatusBarPanelBorderStyle.Raised;
            this.Panels.Add(this.message);

            this.progressPanel.BorderStyle = StatusBarPanelBorderStyle.Raised;
            this.progressPanel.Width = 100;
            this.Panels.Add(this.progressPanel);

            // Setting Parent adds the progress bar to this status bar's Controls, so it is drawn
            // on top of the panels.
            this.progress.Parent = this;
        }

        protected override void OnResize(EventArgs args)
        {
            Size borderSize = SystemInformation.Border3DSize;
            int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;

            // For a 400 by 22 client area, a 2 by 2 border and the 100-pixel panel, the bar gets X
            // 306, Y 4, width 94 and height 16, inset inside the panel's raised border.
            Rectangle rect = new Rectangle(
                this.ClientSize.Width - this.progressPanel.Width + borderSize.Width + 4,
                borderSize.Height + 2,
                this.progressPanel.Width - 2 * borderSize.Width - 2,
                this.ClientSize.Height - 2 * borderSize.Height - 2);

            if (this.SizingGrip)
            {
                // The sizing grip takes space at the right edge, so the bar shifts left by one
                // scroll bar width. With a 17-pixel width, X becomes 289.
                rect.X -= scrollBarWidth;
            }

            this.progress.Bounds = rect;

            base.OnResize(args);
        }

    }
}
namespace Norvavo.Windows.Forms
{
    #region SafeDateTime Class
    public class SafeDateTime
    {
		#region Fields
		private DateTime m_dateTime;
		#endregion

        #region Properties
        public DateTime DateTime
        {
            get
            {
                return this.m_dateTime;
            }
        }
        #endregion

        /// <summary>
        /// Clamps source into target's MinDate to MaxDate range. A date before MinDate yields
        /// MinDate, one after MaxDate yields MaxDate, and any other date is kept. Only the picker's
        /// limits are read.
        /// </summary>
        public SafeDateTime(System.Windows.Forms.DateTimePicker target,System.DateTime source)
        {
            if (target.MinDate > source)
            {
                this.m_dateTime = target.MinDate;
            }
            else
            {
                if (target.MaxDate < source)
                {
                    this.m_dateTime = target.MaxDate;
                }
                else
                {
                    this.m_dateTime = source;
                }
            }

        }
    }
    #endregion
}
namespace Norvavo.Windows.Forms
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(System.Drawing.Bitmap))]
    public class SCLDataGrid : DataGrid
    {
        /// <summary>
        /// Hides the base TableStyles so the Editor attribute applies. The designer's collection
        /// editor then creates SCLDataGridTableStyle items instead of the default type.
        /// </summary>
        [Editor(typeof(SCLDataGridTableStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public GridTableStylesCollection TableStyles
        {
            get
            {
                return base.TableStyles;
            }
        }

        public SCLDataGrid()
        {
        }

        private class SCLDataGridTableStylesCollectionEditor : System.ComponentModel.Design.CollectionEditor
        {
            public SCLDataGridTableStylesCollectionEditor(Type type) : base(type)
            {
            }
            /// <summary>
            /// The types the designer's collection editor offers when a new item is added.
            /// </summary>
            protected override Type[] CreateNewItemTypes()
            {
                return new Type[] { typeof(SCLDataGridTableStyle) };
            }
        }
    }

    public class SCLDataGridTableStyle : System.Windows.Forms.DataGridTableStyle
    {
        /// <summary>
        /// Hides the base GridColumnStyles so the designer uses the editor below, which offers this
        /// file's column types.
        /// </summary>
        [Editor(typeof(SCL_ColumnStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public GridColumnStylesCollection GridColumnStyles
        {
            get
            {
                return base.GridColumnStyles;
            }
        }

        protected override DataGridColumnStyle CreateGridColumn(PropertyDescriptor prop, bool isDefault)
        {
            return base.CreateGridColumn(prop, isDefault);
        }

        public SCLDataGridTableStyle()
        {
        }

        #region "SCL_ColumnStylesCollctionEditor Class"
        private class SCL_ColumnStylesCollectionEditor : System.ComponentModel.Design.CollectionEditor
        {
            public SCL_ColumnStylesCollectionEditor(Type type) : base(type)
            {
            }
            protected override Type[] CreateNewItemTypes()
            {
                // The first entry is resolved by name at run time. Type.GetType with a name and no
                // assembly searches the executing assembly and mscorlib, and returns null when no
                // type has that exact name.
                return new Type[] { 
                    Type.GetType("SCL.Windows.Forms.Enhanced_Controls.DataGrid.SCLGridLableColumn"),
                    typeof(DataGridTextBoxColumn),
                    typeof(DataGridBoolColumn) };
            }
        }
        #endregion
    }
}
namespace Norvavo.Windows.Forms
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;

	public class SCLGridLableColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// The row this column last selected; -1 means none yet. Each column instance keeps its own
		/// value.
		/// </summary>
		int _selectedRow = -1;
		public SCLGridLableColumn()
		{
		}

		/// <summary>
		/// Replaces text editing: entering a cell shows no edit box and highlights the whole row
		/// instead. The readOnly, bounds and instantText arguments are not used.
		/// </summary>
		protected override void Edit(CurrencyManager source,
			int rowNum,
			Rectangle bounds,
			bool readOnly,
			string instantText,
			bool cellIsVisible)
		{
			// The bounds check skips unselecting a row that is past the end of the list, for
			// example after rows were removed since the last edit.
			if(_selectedRow>-1 && _selectedRow<source.List.Count)
			{
				//reset the selection on the previously selected row.
				DataGridTableStyle.DataGrid.UnSelect(_selectedRow);
			}

			//Capture the new selection.
			_selectedRow=rowNum;
			// Highlights the entered row, so clicking through cells moves a single row highlight
			// as the previous row is unselected above.
			DataGridTableStyle.DataGrid.Select(_selectedRow);
		}

	}
}
