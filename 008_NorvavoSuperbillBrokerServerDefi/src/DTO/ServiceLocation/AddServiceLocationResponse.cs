/*
 * Returns the int id of an added service location together with a response status.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.ServiceLocation
{
    public class AddServiceLocationResponse
    {
        public int ServiceLocationID { get; set; }
        public ResponseStatus ResponseStatus { get; set; }
    }
}
