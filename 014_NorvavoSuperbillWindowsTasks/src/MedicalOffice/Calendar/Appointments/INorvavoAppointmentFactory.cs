/*
 * Contract for turning one DataRow and its ResourceInfo into a NorvavoAppointmentBase, so callers
 * can build appointments without knowing the concrete type.
 */
using System.Data;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments
{
    public interface INorvavoAppointmentFactory
    {
        NorvavoAppointmentBase CreateAppointment(DataRow row, ResourceInfo resource);
    }
}
