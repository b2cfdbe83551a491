/*
 * Pairs a customer id, held as a long, with one ServiceLocation record.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.ServiceLocation
{
    public class ServiceLocationRequest
    {
        public long CustomerId { get; set; }
        public ServiceLocation ServiceLocation { get; set; }
    }
}
