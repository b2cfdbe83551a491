/*
 * A parameter whose value lives in a shared PatientHistoryValue, so a change made through either
 * side is seen by the other.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryValueParameter<T> : PatientHistoryParameter
    {
        private PatientHistoryValue<T> _int;

        public override object Value
        {
            get
            {
                return _int.ID;
            }
            set
            {
                // The cast needs a boxed T exactly; for example, a boxed long fails when T is int.
                _int.ID = (T)value;
                base.Value = value;
            }
        }

        public PatientHistoryValueParameter(string parameterName, PatientHistoryValue<T> intParam)
        {
            _parameterName = parameterName;
            _int = intParam;
        }
    }
}
