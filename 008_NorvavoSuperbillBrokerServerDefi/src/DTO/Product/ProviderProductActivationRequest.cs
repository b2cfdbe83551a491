/*
 * Asks to activate a product type for one provider in a practice, using public fields; promoCodeId
 * may be null.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    public class ProviderProductActivationRequest
    {
        public long productType;
        public long customerId;
        public string providerGuid;
        public string practiceGuid;
        public long activationDate;
        public string activatedByUserGuid;
        public long? promoCodeId;
    }
}
