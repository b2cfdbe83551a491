/*
 * Returns the reasons linked to an appointment as AppointmentToAppointmentReasonMap rows. Each row
 * holds the link id, appointment, reason, practice, modified date and an optional primary flag.
 * The response's ToString walks the list and appends each row's own text between brackets.
 */
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class GetReasonsForAppointmentResponse
    {
        public List<AppointmentToAppointmentReasonMap> Reasons { get; set; }

        public override string ToString() {
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("GetReasonsForAppointmentResponse{{");            
            sb.AppendFormat("Reasons=[");           
            // With one row the text reads
            // "GetReasonsForAppointmentResponse{Reasons=[appointmentToAppointmentReasonMap=AppointmentToAppointmentReasonMap{...}]}".
            // Further rows follow with no separator.
            foreach (var appointmentToAppointmentReasonMap in Reasons)
            {
                sb.AppendFormat("appointmentToAppointmentReasonMap={0}", appointmentToAppointmentReasonMap);
            }
            sb.AppendFormat("]}}");            
            return sb.ToString();
        }
    }


    public class AppointmentToAppointmentReasonMap
    {
        public int AppointmentToAppointmentReasonID { get; set; }
        public int AppointmentID { get; set; }
        public int AppointmentReasonID { get; set; }
        /// <summary>
        /// Nullable, so a missing flag prints as "PrimaryAppointment=" with an empty value.
        /// </summary>
        public bool? PrimaryAppointment { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public int PracticeID { get; set; }

        public override string ToString() {
            return "AppointmentToAppointmentReasonMap{" +
                "AppointmentToAppointmentReasonID=" + AppointmentToAppointmentReasonID + "," +
                "AppointmentID=" + AppointmentID + "," +
                "AppointmentReasonID=" + AppointmentReasonID + "," +
                "PrimaryAppointment=" + PrimaryAppointment + "," +
                "ModifiedDate=" + ModifiedDate + "," +
                "PracticeID=" + PracticeID + "}";
        }
    }
}
