/*
 * Links a product to a practice by Guid. PromoCodeId is a plain long, so an unset promo code reads
 * as 0.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    [Serializable]
    public class PracticeProduct
    {
        public long PracticeProductId { get; set; }

        public long ProductId { get; set; }

        public long CustomerId { get; set; }

        public Guid PracticeGuid { get; set; }

        public long PromoCodeId { get; set; }
    }
}
