/*
 * Binds a history parameter to a DatePicker, reading and writing its ObjectValue and enabling the
 * picker to match the parameter.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryDateTimeParameter : PatientHistoryParameter
    {
        private DatePicker _datetime;

        public override object Value
        {
            get
            {
                return _datetime.ObjectValue;
            }
            set
            {
                // The setter needs a boxed DateTime; any other type fails the cast before the base
                // value is stored.
                _datetime.ObjectValue = (DateTime)value;
                base.Value = value;
            }
        }

        public PatientHistoryDateTimeParameter(string parameterName, DatePicker datetime)
        {
            _parameterName = parameterName;
            _datetime = datetime;
        }

        public override void UpdateState()
        {
            _datetime.Enabled = this.Enabled;
        }
    }
}
