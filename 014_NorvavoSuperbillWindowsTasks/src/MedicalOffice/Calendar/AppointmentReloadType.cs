/*
 * Two reasons for reloading appointments: a changed resource, or any other cause.
 */
namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    public enum AppointmentReloadType
    {
        Other,
        ResourceChanged
    }
}
