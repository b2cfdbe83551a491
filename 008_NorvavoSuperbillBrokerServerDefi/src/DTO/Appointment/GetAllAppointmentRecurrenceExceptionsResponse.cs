/*
 * Returns every exception recorded for a recurring appointment as a list. ToString prints each one
 * inside brackets.
 */
using System.Collections.Generic;
using System.Text;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class GetAllAppointmentRecurrenceExceptionsResponse
    {
        public List<RecurringAppointmentException> RecurringAppointmentException { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("GetAllAppointmentRecurrenceExceptionsResponse{{");
            sb.AppendFormat("RecurringAppointmentException=[");
            // Items follow each other without a separator. An empty list gives
            // "GetAllAppointmentRecurrenceExceptionsResponse{RecurringAppointmentException=[]}".
            foreach (var recurrenceException in RecurringAppointmentException)
            {
                sb.AppendFormat("RecurringAppointmentException={0}", recurrenceException);
            }
            sb.AppendFormat("]}}");
            return sb.ToString();
        }
    }
}
