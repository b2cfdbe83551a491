using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    /// <summary>
    /// One report parameter in a ReportParameterContainer: its name, caption, default, the value
    /// that means "not set", the permission it needs, and the parameter it depends on. Subclasses
    /// supply the editor through GetValue, SetValue, UpdateControlText and UpdateDefaultValue.
    /// </summary>
    public abstract class BaseReportSettingsParameterCtrl : ControlSpacing
    {
        private string _controlText = string.Empty;
        private string _defaultValue = string.Empty;

        /// <summary>
        /// Value of the controlling parameter at which this one is shown.
        /// </summary>
        protected string _enabledBasedOnValue = string.Empty;

        /// <summary>
        /// Shows Description next to the editor; null when the subclass asked for none.
        /// </summary>
        protected Label _description;

        public event SettingsChangedEventHandler SettingsChangedEvent;

        /// <summary>
        /// Raised with the message when the editor corrected a value the user or the default gave.
        /// </summary>
        public event EventHandler<EventArgs<string>> ValidationError;

        protected BaseReportSettingsParameterCtrl() : this(true)
        {
        }

        protected BaseReportSettingsParameterCtrl(bool withDescription) : base(Orientation.Horizontal)
        {
            AutoSize = true;
            // The caption, editor and description are laid out in the order they are added.
            ControlSortOrder = ControlSpacingSortOrder.None;
            if (withDescription)
            {
                _description = new Label { AutoSize = true };
            }
        }

        public string ParameterName { get; set; } = string.Empty;
        public string IgnoreValue { get; set; } = string.Empty;
        public string FriendlyValue { get; set; } = string.Empty;
        public string Permission { get; set; } = string.Empty;
        public string EnabledBasedOnControlName { get; set; } = string.Empty;
        public string FilterBasedOnControlName { get; set; } = string.Empty;

        public string EnabledBasedOnValue
        {
            get { return _enabledBasedOnValue; }
            set { _enabledBasedOnValue = value ?? string.Empty; }
        }

        public string ControlText
        {
            get { return _controlText; }
            set
            {
                _controlText = value ?? string.Empty;
                UpdateControlText();
            }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                _defaultValue = value ?? string.Empty;
                UpdateDefaultValue();
            }
        }

        public string Description
        {
            get { return _description == null ? string.Empty : _description.Text; }
            set
            {
                if (_description != null)
                    _description.Text = value;
            }
        }

        public object Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        protected abstract object GetValue();

        /// <summary>
        /// Editors whose value is what the user typed or picked ignore a value set from outside.
        /// </summary>
        protected virtual void SetValue(object value)
        {
        }

        protected abstract void UpdateControlText();

        protected abstract void UpdateDefaultValue();

        /// <summary>
        /// Shows this parameter only while the controlling parameter has EnabledBasedOnValue.
        /// </summary>
        internal virtual void EnableBasedOnValue(SettingsChangedEventArgs newValue)
        {
            if (newValue.Value != null)
            {
                Visible = newValue.Value.ToString() == _enabledBasedOnValue;
            }
        }

        /// <summary>
        /// Parameters whose choices depend on another one narrow them here.
        /// </summary>
        internal virtual void FilterBasedOnValue(SettingsChangedEventArgs newValue)
        {
        }

        internal void Event_ConditionalControl_SettingChanged(object sender, SettingsChangedEventArgs e)
        {
            EnableBasedOnValue(e);
        }

        internal void Event_ConditionalControlFilter_SettingChanged(object sender, SettingsChangedEventArgs e)
        {
            FilterBasedOnValue(e);
        }

        protected void OnSettingsChanged(object value, string friendlyValue)
        {
            if (SettingsChangedEvent != null)
                SettingsChangedEvent(this, new SettingsChangedEventArgs(value, IgnoreValue, friendlyValue));
        }

        /// <summary>
        /// Flat buttons do not gray out by themselves, so their text is grayed while disabled.
        /// </summary>
        protected internal static void Event_Button_EnabledChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
                control.ForeColor = control.Enabled ? System.Drawing.SystemColors.ControlText : System.Drawing.SystemColors.GrayText;
        }

        /// <summary>
        /// Tells the user that the value was corrected: through ValidationError, or in a message
        /// box when nobody listens.
        /// </summary>
        protected void OnValidationError(string message)
        {
            if (ValidationError != null)
                ValidationError(this, new EventArgs<string>(message));
            else
                MessageBoxHelper.ShowInformation(message);
        }
    }
}
