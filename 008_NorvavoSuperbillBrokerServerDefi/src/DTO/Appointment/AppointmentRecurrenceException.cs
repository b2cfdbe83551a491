/*
 * Describes a recurring appointment exception, keyed by its own id and the appointment id and
 * dated by ExceptionDate. Also defines the request that adds such an exception for a customer.
 * Both types render as flat "Name{Field=value,...}" text, and the request embeds the exception's
 * own text.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class RecurringAppointmentException
    {
        public int RecurringAppointmentExceptionId { get; set; }
        public int AppointmentId { get; set; }
        /// <summary>
        /// ExceptionDate and ModifiedDate are non-nullable and print in the current culture's date
        /// format, so the text depends on the machine's locale.
        /// </summary>
        public DateTime ExceptionDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int ModifiedUserId { get; set; }

        public override string ToString()
        {
            return "RecurringAppointmentException{" +
                   "RecurringAppointmentExceptionId=" + RecurringAppointmentExceptionId + "," +
                   "AppointmentId=" + AppointmentId + "," +
                   "ExceptionDate=" + ExceptionDate + "," +
                   "ModifiedDate=" + ModifiedDate + "," +
                   "ModifiedUserId=" + ModifiedUserId + "}";
        }
    }

    public class AddAppointmentRecurrenceException
    {
        public int CustomerId { get; set; }
        public RecurringAppointmentException RecurringAppointmentException { get; set; }

        public override string ToString()
        {
            return "AddAppointmentRecurrenceException{" +
                   "CustomerId=" + CustomerId + "," +
                   "RecurringAppointmentException=" + RecurringAppointmentException + "}";
        }
    }
}
