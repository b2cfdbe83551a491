using System;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments
{
    /// <summary>
    /// A calendar entry as the batch eligibility check reads it: its start, in UTC. Every
    /// NorvavoAppointmentBase is one.
    /// </summary>
    public abstract class AppointmentBase
    {
        public abstract DateTime StartDateTime { get; }
    }
}
