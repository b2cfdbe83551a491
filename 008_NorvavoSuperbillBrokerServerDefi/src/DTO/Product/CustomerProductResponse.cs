/*
 * Returns one product subscription. Unlike CustomerProduct, it uses int ids and Guid? values, and
 * both its activation stamp and its promo code id may be null.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    public class CustomerProductResponse
    {
        public int productSubscriptionID { get; set; }

        public int productType { get; set; }

        public int customerID { get; set; }

        public long? activationDate { get; set; }

        public Guid? activatedByUserGuid { get; set; }

        public long? deactivationDate { get; set; }

        public Guid? deactivatedByUserGuid { get; set; }

        public int? promoCodeId { get; set; }
    }
}
