/*
 * Reports whether a service location update succeeded, together with a response status.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.ServiceLocation
{
    public class ServiceLocationUpdateResponse
    {
        public bool Success { get; set; }
        public ResponseStatus ResponseStatus { get; set; }
    }
}
