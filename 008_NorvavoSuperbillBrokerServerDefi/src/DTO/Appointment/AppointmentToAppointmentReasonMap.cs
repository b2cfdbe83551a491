/*
 * Defines the messages that link an appointment reason to an appointment, change such a link and
 * remove it, plus the response carrying the new link's id. Add and Update carry the same facts:
 * appointment, reason, practice and a primary flag. Update also names the existing link by
 * AppointmentToAppointmentReasonID and uses ID-suffixed property names. Remove identifies the link
 * only by its map id and the customer. Each ToString prints every property as
 * "Name{Field=value,...}".
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class AddAppointmentReasonToAppointment
    {
        public int CustomerId { get; set; }
        public int AppointmentId { get; set; }
        public int AppointmentReasonId { get; set; }
        public int PracticeId { get; set; }
        /// <summary>
        /// A plain bool, so an unset flag is false and the reason reads as not primary.
        /// </summary>
        public bool IsPrimaryReason { get; set; }

        public override string ToString()
        {
            return "AddAppointmentReasonToAppointment{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentId=" + AppointmentId + "," +
                   "AppointmentReasonId=" + AppointmentReasonId + "," +
                   "PracticeId=" + PracticeId + "," +
                   "IsPrimaryReason=" + IsPrimaryReason + "}";
        }
    }

    public class UpdateAppointmentReasonToAppointment
    {
        public int CustomerID { get; set; }
        public int AppointmentToAppointmentReasonID { get; set; }
        public int AppointmentID { get; set; }
        public int AppointmentReasonID { get; set; }
        public int PracticeID { get; set; }
        /// <summary>
        /// A plain bool here, while the read-side AppointmentToAppointmentReasonMap uses bool?, so
        /// a null read value must become true or false before it fits this request.
        /// </summary>
        public bool PrimaryAppointment { get; set; }

        public override string ToString()
        {
            return "UpdateAppointmentReasonToAppointment{" +
                   "CustomerID=" + CustomerID + "," +
                   "AppointmentToAppointmentReasonID=" + AppointmentToAppointmentReasonID + "," +
                   "AppointmentID=" + AppointmentID + "," +
                   "AppointmentReasonID=" + AppointmentReasonID + "," +
                   "PracticeID=" + PracticeID + "," +
                   "PrimaryAppointment=" + PrimaryAppointment + "}";
        }
    }
    

    public class AddAppointmentReasonToAppointmentResponse
    {
        public int AppointmentToAppointmentReasonMapId { get; set; }
        
        public override string ToString()
        {
            return "AddAppointmentReasonToAppointmentResponse{" +
                   "AppointmentToAppointmentReasonMapId=" + AppointmentToAppointmentReasonMapId + "}";
        }
    }

    public class RemoveAppointmentReasonFromAppointment
    {
        public int CustomerId { get; set; }    
        public int AppointmentReasonMapId { get; set; }

        public override string ToString()
        {
            return "RemoveAppointmentReasonFromAppointment{" +
                   "CustomerId=" + CustomerId + "," +
                   "AppointmentReasonMapId=" + AppointmentReasonMapId + "}";
        }
    }

}
