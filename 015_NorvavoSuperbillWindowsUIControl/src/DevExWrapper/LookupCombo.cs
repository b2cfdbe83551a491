/*
 * Combines a button and an underlined text editor into a lookup field whose text moves between the
 * Editing, Invalid, Multiple and Valid states. Pressing Return or leaving the editor raises
 * ValidateText, and the handler's response in ValidateTextEventArgs decides the next state. Each
 * assignment to State applies that state's appearance and then decides whether the editor is
 * read-only, subject to the Enabled and Searcheable flags. In Valid and Multiple, letters, Back
 * and Delete clear the field back to Editing, and the arrow keys move the caret. F4 raises
 * DoubleClicked.
 */
using DevExpress.XtraEditors;

namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
	public partial class LoolupComboControl : XtraUserControl
	{
		/// <summary>
		/// Editing is the starting state. The aliases share values, so Normal is Editing and a
		/// switch on State treats them as one case.
		/// </summary>
		public enum States
		{
			Valid, Invalid, Editing, Multiple,
			// The other names the encounter screens give these states.
			Normal = Editing,
			NotFound = Invalid,
			MultipleFound = Multiple
		};
		/// <summary>
		/// Invalid is first, so its value is zero; a new ValidateTextEventArgs also starts with
		/// this response.
		/// </summary>
		public enum ValidateResponses
		{
			Invalid, Valid, Multiple,
			// The other names the encounter screens give these answers.
			Found = Valid,
			ExactMatch = Valid,
			TextValid = Valid,
			NotFound = Invalid,
			MultipleFound = Multiple,
			MultipleMatches = Multiple
		};
		public delegate void ValidateTextEventHandler(object sender, ValidateTextEventArgs arg);

		/// <summary>
		/// This field is set directly, so no appearance is applied until State is first assigned.
		/// </summary>
		private States _state = States.Editing;
		private bool _searcheable = true;
		private bool _enabled = true;
		/// <summary>
		/// Gap in pixels between the button's right edge and the editor, used by RealignControls.
		/// </summary>
		private int _editorOffset;
		private bool _autoLookup = false;
		private bool _moveToNextWhenValid = false;

		public LoolupComboControl()
		{
			InitializeComponent();

			// The designer wires only the button click and the clear button; these lines connect
			// the editor's mouse, key and focus events.
			edtText.MouseDown += new System.Windows.Forms.MouseEventHandler(edtText_MouseDown);
			edtText.DoubleClick += new System.EventHandler(edtText_DoubleClick);
			edtText.KeyDown += new System.Windows.Forms.KeyEventHandler(edtText_KeyDown);
			edtText.Leave += new System.EventHandler(edtText_Leave);
		}

		#region Exposed Properties
		[System.ComponentModel.Category("Special"), System.ComponentModel.Browsable(true)]
		public string ButtonText
		{
			get { return this.btn.Text; }
			set { this.btn.Text = value; }
		}

		[System.ComponentModel.Category("Special"), System.ComponentModel.Browsable(true)]
		public int ButtonWidth
		{
			get { return btn.Width; }
			set { btn.Width = value; RealignControls(); }
		}

		[System.ComponentModel.Category("Special"), System.ComponentModel.Browsable(true)]
		public int ButtonEditDistance
		{
			get { return _editorOffset; }
			set { _editorOffset = value; RealignControls(); }
		}

		[System.ComponentModel.Category("Special"), System.ComponentModel.Browsable(true)]
		public bool ShowClearButton
		{
			// Buttons[0] is the clear button that the designer adds to the editor.
			get { return edtText.Properties.Buttons[0].Visible; }
			set { edtText.Properties.Buttons[0].Visible = value; }
		}

		[System.ComponentModel.Category("Special"), System.ComponentModel.Browsable(true)]
		public override string Text
		{
			get
			{
				return this.edtText.Text;
			}
			set
			{
				// The editor receives trimmed text, and State is decided from the trimmed
				// length, so a value of only spaces leaves an empty editor in Editing. A null
				// value throws here.
				this.edtText.Text = value.Trim();
				this.State = this.edtText.Text.Length > 0 ? States.Valid : States.Editing;
			}
		}

		[System.ComponentModel.Category("Behavior"), System.ComponentModel.Browsable(false), System.ComponentModel.DefaultValue(false)]
		public bool AutoLookup
		{
			get { return _autoLookup; }
			set { _autoLookup = value; }
		}

		[System.ComponentModel.Browsable(false), 
		System.ComponentModel.DefaultValue(States.Editing)]
		public States State
		{
			get { return _state; }
			set 
			{
				_state = value;
				// In Valid, the appearance method makes the editor read-only, but the
				// EditorIsReadOnly line after it makes the editor editable again when enabled.
				// Multiple has no such line, so it stays read-only.
				switch(_state)
				{
					case States.Editing:
						SetNormalAppearance();
						EditorIsReadOnly = !this.Enabled;
						return;

					case States.Valid:
						SetValidAppearance();
						if(_moveToNextWhenValid) ProcessDialogKey(System.Windows.Forms.Keys.Tab);
						EditorIsReadOnly = !this.Enabled;
						// Puts the caret after the last character with nothing selected.
						edtText.Select(edtText.Text.Length, 0);
						return;

					case States.Invalid:
						SetInvalidAppearance();
						EditorIsReadOnly = !Enabled;
						return;

					case States.Multiple:
                        SetMultipleAppearance();
                        return;
				}
			}
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool Enabled
		{
			get { return _enabled; }
			// Disables the button and the clear button and makes the editor read-only, instead of
			// disabling the whole control.
			set { btn.Enabled = _enabled = value; EditorIsReadOnly = !_enabled;
            if(this.edtText.Properties.Buttons.Count > 0)
                edtText.Properties.Buttons[0].Enabled = value;
            }
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool Searcheable
		{
			get { return _searcheable; }
			// Turning this back on only lifts read-only through EditorIsReadOnly; while it is off,
			// the editor stays read-only whatever else is asked.
			set { _searcheable = value; EditorIsReadOnly = !value; }
		}
		#endregion
	

		#region Exposed Methods
		/// <summary>
		/// Both the clear button and the Back, Delete and letter keys come here, so each of them
		/// raises Cleared followed by ClearButtonClicked.
		/// </summary>
		public void Clear()
		{
			edtText.Text = "";
			this.State = States.Editing;
			if(Cleared != null) Cleared(this, System.EventArgs.Empty);
			if(ClearButtonClicked != null) ClearButtonClicked(this, System.EventArgs.Empty);
		}
		#endregion


		#region Exposed Events
		[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Special")]
		public event System.EventHandler ButtonClicked;

		[System.ComponentModel.Category("Special"), System.ComponentModel.Browsable(true)]
		public event System.EventHandler ClearButtonClicked;

		[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Special")]
		public event System.EventHandler DoubleClicked;

		public event ValidateTextEventHandler ValidateText;

		public event System.EventHandler Cleared;
		#endregion

	
        #region Event Handlers
		private void buttonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if(Enabled)
			{
				Clear();
				if(ClearButtonClicked != null) ClearButtonClicked(this, System.EventArgs.Empty);
			}
		}

		private void Btn_Click(object sender, System.EventArgs e)
		{
			if(ButtonClicked != null) ButtonClicked(this, System.EventArgs.Empty);
		}

		private void edtText_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(Enabled)
			{
                // In Valid and Multiple, a click selects the whole text.
                if (State == States.Valid || State == States.Multiple)
					edtText.SelectAll();
			}
		}

		private void edtText_DoubleClick(object sender, System.EventArgs e)
		{
			if(DoubleClicked != null) DoubleClicked(this, System.EventArgs.Empty);
		}

		private void edtText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(Enabled)
			{
				// F4 raises DoubleClicked, as a double-click would; Alt+F4 is left to the form.
				if(e.KeyCode == System.Windows.Forms.Keys.F4 && e.Modifiers != System.Windows.Forms.Keys.Alt)
				{
					edtText_DoubleClick(this, System.EventArgs.Empty);
					e.Handled = true;
				}
				else if(State == States.Valid ||
                    State == States.Multiple)
				{
					// KeyMapping turns a plain or shifted letter into Delete, so typing over a
					// found value clears it. For example, typing 'b' maps to Delete, Clear runs
					// and State becomes Editing. Up changes nothing.
					switch(KeyMapping(e.KeyCode, e.Modifiers))
					{
						case System.Windows.Forms.Keys.Up:
							break;

						case System.Windows.Forms.Keys.Left:
							edtText.Select(0, 0);
							break;

						case System.Windows.Forms.Keys.Right:
							edtText.Select(edtText.Text.Length, 0);
							break;

						case System.Windows.Forms.Keys.Back:
						case System.Windows.Forms.Keys.Delete:
							if(Enabled) Clear();
							break;
					}
				}
				
				// This check runs after the block above, so a letter that just cleared the field
				// sees Editing here; only Return acts.
				if((State == States.Editing || State == States.Invalid))
				{
					switch(e.KeyCode)
					{
						case System.Windows.Forms.Keys.Return:							
							OnInvokeValidationEvent();
							e.Handled = true;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Leaving a field that is not yet Valid validates it, so tabbing away has the same effect
		/// as Return.
		/// </summary>
		private void edtText_Leave(object sender, System.EventArgs e)
		{
			if(Enabled && State != States.Valid)
			{
				OnInvokeValidationEvent();
			}
		}
		#endregion


		#region Private Methods
		/// <summary>
		/// Requires Enabled and at least one ValidateText subscriber; without both, nothing
		/// changes.
		/// </summary>
		protected virtual void OnInvokeValidationEvent()
		{
			if(Enabled)
			{
				if(ValidateText != null)
				{
					// Response starts as Invalid, so a handler that sets nothing marks the field
					// Invalid. On Valid, the handler's Text goes through the Text setter, which
					// trims it and sets Valid, or Editing if the result is empty. For example, '
					// ABC ' shows as 'ABC' in Valid.
					if(ValidateText != null && Text != "" && State != States.Valid)
					{
						ValidateTextEventArgs arg = new ValidateTextEventArgs(Text);
						ValidateText(this, arg);

						switch(arg.Response)
						{
							case ValidateResponses.Valid:
								Text = arg.Text;
								break;

							case ValidateResponses.Multiple:
								State = States.Multiple;
								break;

							case ValidateResponses.Invalid:
								State = States.Invalid;
								break;
						}
					}
					else if(State != States.Valid)
					{
						State = States.Invalid;
					}
				}
			}
		}

		protected virtual void SetNormalAppearance()
		{
			edtText.Font = new System.Drawing.Font(edtText.Font, System.Drawing.FontStyle.Regular);
			edtText.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
            edtText.Controls[0].Cursor = System.Windows.Forms.Cursors.IBeam;
            edtText.Underline = false;
        }

		protected virtual void SetValidAppearance()
		{
            edtText.Font = new System.Drawing.Font(edtText.Font, System.Drawing.FontStyle.Underline);
            edtText.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
            edtText.Controls[0].Cursor = System.Windows.Forms.Cursors.Hand;

            edtText.Underline = false;
            SwitchToReadonly();
        }

        protected virtual void SetInvalidAppearance()
        {
            edtText.Font = new System.Drawing.Font(edtText.Font, System.Drawing.FontStyle.Regular);

            edtText.UnderlineColor = System.Drawing.Color.Red;
            edtText.UnderlineKind = UnderlinedTextBox.Underlines.Zigzag;
            edtText.Underline = true;

            edtText.Controls[0].Cursor = System.Windows.Forms.Cursors.IBeam;
        }

        protected virtual void SetMultipleAppearance()
        {
            edtText.Font = new System.Drawing.Font(edtText.Font, System.Drawing.FontStyle.Regular);

            edtText.UnderlineColor = System.Drawing.Color.Green;
            edtText.UnderlineKind = UnderlinedTextBox.Underlines.Dash;
            edtText.Underline = true;

            edtText.Controls[0].Cursor = System.Windows.Forms.Cursors.Hand;

            SwitchToReadonly();
        }

		private void SwitchToReadonly()
		{
			// The back color is saved and restored, so switching to read-only leaves the
			// background as it was.
			System.Drawing.Color c = edtText.BackColor;

			EditorIsReadOnly = true;
			
			edtText.BackColor = c;
		}

		/// <summary>
		/// Only the letters A to Z, with no modifier or with Shift alone, are remapped; other keys
		/// and combinations pass through unchanged.
		/// </summary>
		private System.Windows.Forms.Keys KeyMapping(System.Windows.Forms.Keys key, System.Windows.Forms.Keys modifiers)
		{
			if(modifiers == System.Windows.Forms.Keys.None || modifiers == System.Windows.Forms.Keys.Shift)
			{
				if(key >= System.Windows.Forms.Keys.A && key <= System.Windows.Forms.Keys.Z)
				{
					return System.Windows.Forms.Keys.Delete;
				}
			}

			return key;
		}
		#endregion


		#region Internal Implementation
		private void RealignControls()
		{
			// The editor fills the width to the right of the button plus the gap. With a control
			// width of 344, a button right edge of 103 and a gap of 20, the editor sits at x 123
			// and is 221 wide.
			edtText.Width = this.Width -  (btn.Right + _editorOffset);
			edtText.Location = new System.Drawing.Point(btn.Right + _editorOffset, 0);
		}

		private bool EditorIsReadOnly
		{
			// When the control is not searchable, the editor is read-only whatever value is given;
			// the getter reports the editor's actual flag.
			set { edtText.Properties.ReadOnly = _searcheable ? value : true;}
            get { return edtText.Properties.ReadOnly; }
        }
		#endregion
	}

	public class ValidateTextEventArgs : System.EventArgs
	{
		/// <summary>
		/// The handler may replace this with the matched value; the control reads it only when
		/// Response is Valid.
		/// </summary>
		public string Text;
		public LoolupComboControl.ValidateResponses Response;

		public ValidateTextEventArgs(string TextToValidate)
		{
			Text = TextToValidate;
			Response = LoolupComboControl.ValidateResponses.Invalid;
		}
	}
}
