/*
 * Holds the response to linking a resource to an appointment, which returns the new link id, and
 * the request that removes a link by that id for a customer. Both print as "Name{Field=value}"
 * text.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class AddResourceToAppointmentResponse
    {
        public int ResourceToAppointmentMapId { get; set; }

        public override string ToString()
        {
            return "AddResourceToAppointmentResponse{" +
                "ResourceToAppointmentMapId=" + ResourceToAppointmentMapId + "}";
        }
    }

    public class RemoveResourceFromAppointment
    {
        public int CustomerId { get; set; }
        public int ResourceToAppointmentMapId { get; set; }

        public override string ToString()
        {
            return "RemoveResourceFromAppointment{" +
                "CustomerId=" + CustomerId + "," +
                "ResourceToAppointmentMapId=" + ResourceToAppointmentMapId + "}";
        }
    }
}
