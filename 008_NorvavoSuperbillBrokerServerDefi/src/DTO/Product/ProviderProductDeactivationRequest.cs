/*
 * Asks to deactivate a provider's product type. Unlike the activation request, it carries no
 * practice Guid.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    public class ProviderProductDeactivationRequest
    {
        public long productType;
        public long customerId;
        public string providerGuid;
        public long deactivationDate;
        public string deactivatedByUserGuid;
    }
}
