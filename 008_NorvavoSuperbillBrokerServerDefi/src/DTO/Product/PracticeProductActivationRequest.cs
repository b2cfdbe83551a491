/*
 * Asks to activate a product type for a practice using public fields, not properties; promoCodeId
 * may be null.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    public class PracticeProductActivationRequest
    {
        public long productType;
        public long customerId;
        public string practiceGuid;
        public long activationDate;
        public string activatedByUserGuid;
        public long? promoCodeId;
    }
}
