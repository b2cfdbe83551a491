/*
 * A mutable holder whose public ID is shared by reference between a form control and a parameter.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryValue<T>
    {
        public T ID;

        public PatientHistoryValue()
        {
        }
    }
}
