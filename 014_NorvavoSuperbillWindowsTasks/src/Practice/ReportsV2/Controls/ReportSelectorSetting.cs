/*
 * A report parameter whose value is chosen outside the control. The button raises SelectorClicked,
 * the value lives in _value, and its display text lives in a read-only deletable link box.
 * SelectorResultComplete reports the pair through OnSettingsChanged. Deleting the link sets Value
 * to -1, clears the text and reports that. Another setting's value can hide the control, which
 * clears it to IgnoreValue.
 */
using System;
using System.Windows.Forms;

using Norvavo.Windows.Forms;


namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public class ReportSelectorSetting : BaseReportSettingsParameterCtrl
    {
        #region member variables

        private Button _selectorButton = null;

        private LinkEditDeletable _selectorResult = null;
        /// <summary>
        /// The value is kept apart from the displayed text; GetValue and SetValue only touch this
        /// field.
        /// </summary>
        private object _value;
        private string _selectorTaskName = "";
        /// <summary>
        /// Nothing in this class reads SelectorTaskName or SelectorBlockReason; they are only
        /// stored for callers.
        /// </summary>
        private string _selectorBlockReason = "";

        #endregion

        #region events

        public event EventHandler SelectorClicked;

        #endregion

        #region public properties

        public string SelectorText
        {
            get { return _selectorResult.Text; }
            set { _selectorResult.Text = value; }
        }

        public string SelectorTaskName
        {
            get { return _selectorTaskName; }
            set { _selectorTaskName = value; }
        }

        public string SelectorBlockReason
        {
            get { return _selectorBlockReason; }
            set { _selectorBlockReason = value; }
        }

        #endregion

        #region constructors

        public ReportSelectorSetting()
        {
            // set the button size
            base.ButtonWidth = 125;
            base.ButtonHeight = 21;
            // Button size is set on the base before the controls are built.
            InitControls();
        }

        #endregion
        #region public methods

        public void SelectorResultComplete()
        {
            OnSettingsChanged(_value, SelectorText);
        }

        #endregion

        #region initializing controls

        private void InitControls()
        {
            _selectorButton = new Button();
            _selectorButton.Click += new EventHandler(Event_SelectorClicked);
            _selectorButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _selectorButton.FlatStyle = FlatStyle.Flat;
            
            _selectorResult = new LinkEditDeletable();
            _selectorResult.DeleteEvent += new EventHandler(Event_Delete_Handler);
            _selectorResult.Width = 200;
            _selectorResult.ReadOnly = true;

            Controls.Add(_selectorButton);
            Controls.Add(_selectorResult);
            // The base class's description control is added after the button and the link box.
            Controls.Add(_description);
        }

        #endregion

        #region overrided methods

		protected override object GetValue()
		{ 
			return _value;
		}

        protected override void SetValue(object value)
		{
			_value = value;
		}

		protected override void UpdateControlText()
		{
			_selectorButton.Text = ControlText;
		}

		protected override void UpdateDefaultValue()
		{
			// The default is stored as the raw DefaultValue text, with no conversion.
			_value = DefaultValue;
		}

		internal override void EnableBasedOnValue(SettingsChangedEventArgs newValue)
		{
			// A null value leaves the control as it is. Otherwise it is shown only when the
			// value's text equals _enabledBasedOnValue. Hiding it clears the text and sets
			// IgnoreValue without raising a settings change.
			if(newValue.Value!=null)
			{
                bool visible = (newValue.Value.ToString() == _enabledBasedOnValue);
                Visible = visible;
                _selectorButton.Enabled = visible;
				if (!visible)
				{
					_selectorResult.Text = "";
					_value = IgnoreValue;
				}
			}
		}

        #endregion

        #region event handlers

        private void Event_Delete_Handler(object sender, EventArgs e)
        {
            // Clearing works like a finished selection: the value becomes -1, the text empties,
            // and the change is reported.
            Value = -1;
            SelectorText = "";
            SelectorResultComplete();
        }

        private void Event_SelectorClicked(object sender, EventArgs e)
        {
            OnSelectorClicked();
        }

        #endregion

        #region custom event launchers

        protected virtual void OnSelectorClicked()
        {
            if (SelectorClicked != null)
                SelectorClicked(this, System.EventArgs.Empty);
        }
        #endregion
    }
}
