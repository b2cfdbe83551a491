/*
 * Defines requests that act on a single appointment: deleting it with an optional modifying user
 * id, a bare customer and appointment id pair, and deleting one recurring appointment exception.
 * Each ToString lists all of its properties in "Name{Field=value,...}" form.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class DeleteAppointment
    {
        public int CustomerId { get; set; }
        public int AppointmentId { get; set; }
        /// <summary>
        /// Nullable, so a null user prints as "ModifiedUserId=" with nothing after the sign.
        /// </summary>
        public int? ModifiedUserId { get; set; }
        public override string ToString()
        {
            return "DeleteAppointment{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentId=" + AppointmentId + "," +
                   "ModifiedUserId=" + ModifiedUserId + "}";
        }
    }

    public class BasicAppointmentRequest
    {
        public int CustomerId { get; set; }
        public int AppointmentId { get; set; }
        public override string ToString()
        {
            return "BasicAppointmentRequest{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentId=" + AppointmentId + "}";
        }
    }

    public class DeleteRecurringAppointmentException
    {
        public int CustomerId { get; set; }
        public int AppointmentId { get; set; }
        /// <summary>
        /// The exception id travels with the appointment id, and this class does not check that the
        /// two belong together.
        /// </summary>
        public int RecurringAppointmentExceptionId { get; set; }

        public override string ToString()
        {
            return "DeleteRecurringAppointmentException{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentId=" + AppointmentId + "," +
                   "RecurringAppointmentExceptionId=" + RecurringAppointmentExceptionId + "}";
        }
    }
}
