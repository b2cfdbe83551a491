/*
 * Links a product to a provider and a practice by Guids. It matches PracticeProduct with an added
 * ProviderGuid, and an unset PromoCodeId reads as 0.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    [Serializable]
    public class ProviderProduct
    {
        public long PracticeProductId { get; set; }

        public long ProductId { get; set; }

        public long customerId { get; set; }

        public Guid PracticeGuid { get; set; }

        public Guid ProviderGuid { get; set; }

        public long PromoCodeId { get; set; }
    }
}
