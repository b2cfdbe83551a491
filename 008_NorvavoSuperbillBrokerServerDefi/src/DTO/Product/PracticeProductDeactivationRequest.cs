/*
 * Asks to deactivate a product type for a practice, giving the stamp and the acting user's Guid.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    public class PracticeProductDeactivationRequest
    {
        public long productType;
        public long customerId;
        public string practiceGuid;
        public long deactivationDate;
        public string deactivatedByUserGuid;
    }
}
