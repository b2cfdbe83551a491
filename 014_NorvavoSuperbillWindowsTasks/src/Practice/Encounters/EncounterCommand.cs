/*
 * Ways an encounter is opened: new, from an appointment, from a patient, or for editing.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    public enum EncounterCommand
    {
        Create,
        CreateFromAppointment,
        CreateFromPatient,
        Edit
    }
}
