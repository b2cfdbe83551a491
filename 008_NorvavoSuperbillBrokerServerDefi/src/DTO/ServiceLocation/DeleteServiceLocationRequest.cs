/*
 * Names the customer and the id of the service location to delete.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.ServiceLocation
{
    public class DeleteServiceLocationRequest
    {
        public int CustomerID { get; set; }
        public int ServiceLocationID { get; set; }

    }
}
