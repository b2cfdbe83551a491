/*
 * Names the appointment whose recurrence is removed, scoped by customer. The response type has no
 * members.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class RemoveRecurrenceFromAppointment
    {
        public int CustomerId { get; set; }
        public int AppointmentId { get; set; }
    }

    public class RemoveRecurrenceFromAppointmentResponse
    {
    }
}
