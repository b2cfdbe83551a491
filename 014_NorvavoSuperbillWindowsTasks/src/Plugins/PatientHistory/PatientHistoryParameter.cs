/*
 * A plain history parameter with an object value and no bound control; PatientHistoryView uses it
 * for the practice id.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryParameter : PatientHistoryObject<object>
    {
        public PatientHistoryParameter()
        {
        }

        public PatientHistoryParameter(string parameterName)
        {
            _parameterName = parameterName;
        }

        public PatientHistoryParameter(string parameterName, object value)
        {
            _parameterName = parameterName;
            // Writes the field directly, so DefaultValue stays null.
            _value = value;
        }
    }
}
