/*
 * Requests that a resource of a given resource type be attached to an appointment in a customer's
 * practice. ToString renders every id as one line of text.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class AddResourceToAppointment
    {
        public int CustomerId { get; set; }
        public int AppointmentId { get; set; }
        public int PracticeId { get; set; }
        public int AppointmentResourceTypeId { get; set; }
        public int ResourceId { get; set; }

        public override string ToString()
        {
            // Output looks like
            // "AddResourceToAppointment{CustomerId=1,AppointmentId=2,PracticeId=3,AppointmentResourceTypeId=4,ResourceId=5}".
            return "AddResourceToAppointment{" +
                "CustomerId=" + CustomerId + "," +
                "AppointmentId=" + AppointmentId + "," +
                "PracticeId=" + PracticeId + "," +
                "AppointmentResourceTypeId=" + AppointmentResourceTypeId + "," +
                "ResourceId=" + ResourceId + "}";
        }
    }
}
