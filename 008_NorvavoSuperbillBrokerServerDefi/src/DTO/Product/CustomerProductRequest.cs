/*
 * Query filter for customer products: product types, optional start and end dates, an active flag
 * and customer ids.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Product
{
    public class CustomerProductRequest
    {
        public List<int> productTypes { get; set; }

        public DateTime? startDate { get; set; }

        public DateTime? endDate { get; set; }

        public bool isActive { get; set; }

        public List<int> customerIds { get; set; }
    }
}
