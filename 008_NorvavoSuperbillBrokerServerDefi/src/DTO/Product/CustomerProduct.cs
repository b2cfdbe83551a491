/*
 * Records one product for a customer, provider and practice, with an activation stamp, a nullable
 * deactivation stamp and the Guid of the user behind each. All Guids here are strings.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    [Serializable]
    public class CustomerProduct
    {
        public long providerProductId { get; set; }

        public int productType { get; set; }

        public long customerId { get; set; }

        public string providerGuid { get; set; }

        public string practiceGuid { get; set; }

        public long activationDate { get; set; }

        public string activatedByUserGuid { get; set; }

        public long? deactivationDate { get; set; }

        public string deactivatedByUserGuid { get; set; }
    }
}
