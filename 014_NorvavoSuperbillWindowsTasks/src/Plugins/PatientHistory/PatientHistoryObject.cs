/*
 * Generic base for history parameters, keeping the parameter name, the enabled and
 * hide-when-disabled flags, a value and a default value. Derived classes override Value and
 * UpdateState to bind these to a form control, while PatientHistoryView sets the flags and
 * defaults from the setup XML.
 */
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryObject<T> : IPatientHistoryObject<T>
    {
        #region Public members

        /// <summary>
        /// Protected so that derived constructors fill these fields directly without running the
        /// property setters.
        /// </summary>
        protected bool _invisibleWhenDisabled;
        protected bool _enabled;
        protected string _parameterName;
        protected T _value;
        protected T _defaultValue;

        #endregion Public members

        #region Public Interface

        /// <summary>
        /// Protected, so only derived classes construct it.
        /// </summary>
        protected PatientHistoryObject()
        {
        }

        

        #region IPatientHistoryObject Members

        public bool InvisibleWhenDisabled
        {
            get { return _invisibleWhenDisabled; }
            set { _invisibleWhenDisabled = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public string ParameterName
        {
            get { return _parameterName; }
            set { _parameterName = value; }
        }

        /// <summary>
        /// Current value of the patient history object
        /// </summary>
        public virtual T Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Value that gets set after the control is loaded.
        /// Setting gets propagates to Value property.
        /// </summary>
        public virtual T DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                _defaultValue = value;
                // Goes through the virtual Value, so a derived setter also pushes the default into
                // its control; writing _value directly would leave the control unchanged.
                this.Value = _defaultValue;
            }
        }

        /// <summary>
        /// Updates window control to display proper state
        /// </summary>
        public virtual void UpdateState()
        {
        }
        #endregion


        #endregion Public Interface
    }
}
