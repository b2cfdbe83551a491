/*
 * Returns the resources linked to an appointment as a list of AppointmentToResourceMap rows. Each
 * row holds the link id, appointment id, resource type, resource id, practice and an optional
 * modified date. ToString on the response walks the list and appends each row's own text.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class GetResourceForAppointmentResponse
    {
        public List<AppointmentToResourceMap> Resources { get; set; }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("GetResourceForAppointmentResponse{{");
            sb.AppendFormat("Resources=[");
            // Entries are appended with no separator, so two rows read
            // "[appointmentToResourceMap=...appointmentToResourceMap=...]". An empty list gives
            // "Resources=[]".
            foreach (var appointmentToResourceMap in Resources)
            {
                sb.AppendFormat("appointmentToResourceMap={0}", appointmentToResourceMap);
            }
            sb.AppendFormat("]}}");
            return sb.ToString();
        }
    }

    public class AppointmentToResourceMap
    {
        public int AppointmentToResourceID { get; set; }
        public int AppointmentID { get; set; }
        public int AppointmentResourceTypeID { get; set; }
        public int ResourceID { get; set; }
        /// <summary>
        /// Nullable, so a missing date prints as empty text.
        /// </summary>
        public DateTime? ModifiedDate { get; set; }
        public int PracticeID { get; set; }

        public override string ToString() {
            return "AppointmentToResourceMap{" +
                   "AppointmentToResourceID=" + AppointmentToResourceID + "," +
                   "AppointmentID=" + AppointmentID + "," +
                   "AppointmentResourceTypeID=" + AppointmentResourceTypeID + "," +
                   "ResourceID=" + ResourceID + "," +
                   "ModifiedDate=" + ModifiedDate + "," +
                   "PracticeID=" + PracticeID + "}";
        }
    }
}
