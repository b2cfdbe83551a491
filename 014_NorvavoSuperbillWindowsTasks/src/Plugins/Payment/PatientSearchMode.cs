/*
 * Two modes for a patient search: adding an encounter or adding a patient.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public enum PatientSearchMode
    {
        AddEncounter,
        AddPatient
    }
}
