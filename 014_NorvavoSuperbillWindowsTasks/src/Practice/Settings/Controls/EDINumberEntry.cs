/*
 * Holds one number type paired with a number string as a mutable entry, storing both exactly as
 * given with no checks or conversion.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class EDINumberEntry
    {
        private object _numberType;
        private string _number;

        /// <summary>
        /// The constructor sets both values through the properties, so null or empty arguments are
        /// kept unchanged.
        /// </summary>
        public EDINumberEntry(object numberType, string number)
        {
            NumberType = numberType;
            Number = number;
        }

        public object NumberType
        {
            get
            {
                return _numberType;
            }
            set
            {
                _numberType = value;
            }
        }

        public string Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
            }
        }
    }
}
