/*
 * Generic contract for a value of type T with a default value, a parameter name, enabled and
 * invisible-when-disabled flags, and an UpdateState method.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal interface IPatientHistoryObject<T>
    {
        bool InvisibleWhenDisabled { get; set; }

        bool Enabled { get; set; }

        string ParameterName { get; set; }

        T Value { get; set; }

        T DefaultValue { get; set; }

        void UpdateState();
    }
}
