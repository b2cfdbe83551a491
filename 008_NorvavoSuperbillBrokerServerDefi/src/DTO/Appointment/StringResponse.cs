/*
 * Holds no data. ToString always returns the fixed text "StringResponse{}".
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Appointment
{
    public class StringResponse
    {
        public override string ToString()
        {
            return "StringResponse{" +
                   "}";
        }
    }
}
