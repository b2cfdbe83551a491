/*
 * Binds a history parameter to a ComboBox: the value is the selected value, and UpdateState
 * enables, hides or resets the box.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryComboboxParameter : PatientHistoryParameter
    {
        private bool _alwaysEnabled;
        private ComboBox _combobox;

        /// <summary>
        /// The getter reads straight from the control, so the value tracks what the user picks; the
        /// setter also stores the value in the base.
        /// </summary>
        public override object Value
        {
            get
            {
                return _combobox.SelectedValue;
            }
            set
            {
                _combobox.SelectedValue = value;
                base.Value = value;
            }
        }

        public PatientHistoryComboboxParameter(string parameterName, ComboBox combobox) : this(parameterName, combobox, false, false)
        {
        }

        public PatientHistoryComboboxParameter(string parameterName, ComboBox combobox, bool invisibleWhenDisabled, bool alwaysEnabled)
        {
            _parameterName = parameterName;
            _combobox = combobox;
            _invisibleWhenDisabled = invisibleWhenDisabled;
            _alwaysEnabled = alwaysEnabled;
        }

        public override void UpdateState()
        {
            // alwaysEnabled keeps the box usable even when the parameter is off, as
            // PatientHistoryView does for the case combobox.
            bool enable = (this.Enabled || _alwaysEnabled);
            if (this.InvisibleWhenDisabled)
            {
                _combobox.Visible = enable;
            }

            // When a visible box changes enabled state, its selection resets to DefaultValue, or
            // to the first item if there is no default. Example: a provider box going from enabled
            // to disabled with no default selects index 0.
            if (_combobox.Enabled != enable && !InvisibleWhenDisabled)
            {
                if (this.DefaultValue == null)
                {
                    _combobox.SelectedIndex = 0;
                }
                else
                {
                    _combobox.SelectedValue = this.DefaultValue;
                }
            }
            _combobox.Enabled = enable;
        }
    }
}
