/*
 * A labelled free-text report parameter. The value is the text box contents with single quotes
 * removed, and the default text is copied into the box. The box is shown or hidden by another
 * setting's value.
 */
using System;
using System.Windows.Forms;


namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public class ReportTextboxSettings : BaseReportSettingsParameterCtrl
    {
        #region member variables

        private System.Windows.Forms.Label _label = null;

        private System.Windows.Forms.TextBox _textbox = null;
        #endregion

        #region public properties

		public System.Drawing.Size LabelSize
		{ 
			get
			{
				return _label.Size;
			}
			set
			{
				// Turning AutoSize off lets the given size stick; the label text then aligns
				// right.
				_label.AutoSize = false;
				_label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				_label.Size = value;
			}
		}

        #endregion

        #region constructors

        public ReportTextboxSettings()
        {
            InitControls();
        }

        #endregion

        #region initializing controls

        private void InitControls()
        {
            _label = new System.Windows.Forms.Label();
            _label.Width = 125;
            _label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            _textbox = new System.Windows.Forms.TextBox();
            _textbox.Width = 200;

            Controls.Add(_label);
            Controls.Add(_textbox);
            Controls.Add(_description);
        }

        #endregion

        #region overrided methods

		protected override object GetValue()
		{ 
            // Single quotes are removed only from the returned value, so "O'Brien" becomes
            // "OBrien" while the box still shows the quote.
            return _textbox.Text.Replace("'", "");
		}

		protected override void UpdateControlText()
		{
			_label.Text = ControlText;
		}

		protected override void UpdateDefaultValue()
		{
			_textbox.Text = DefaultValue;
		}

        internal override void EnableBasedOnValue(SettingsChangedEventArgs newValue)
		{
			// This follows the same rule as the selector setting. Hiding the control writes
			// IgnoreValue into the box, so GetValue then returns that text with any quotes
			// removed.
			if(newValue.Value!=null)
			{
                bool visible = (newValue.Value.ToString() == _enabledBasedOnValue);
                Visible = visible;
                _textbox.Enabled = visible;
				if (!visible)
				{
					_textbox.Text = IgnoreValue;
				}
			}
		}

        #endregion
    }
}
