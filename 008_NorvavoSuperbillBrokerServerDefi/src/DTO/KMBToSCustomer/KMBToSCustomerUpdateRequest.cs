/*
 * Request body for updating a customer's ToS acceptance. It names the customer by int id, the
 * practice by name and Guid, and the acting user by Guid, and carries whether that user is a
 * customer admin.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.KMBToSCustomer
{
    [Serializable]
    public class KMBToSCustomerUpdateRequest
    {
        public int customerId { get; set; }
        public string practiceName { get; set; }
        public Guid practiceGuid { get; set; }
        public Guid userGuid { get; set; }
        public bool tosAcceptanceState { get; set; }

        public bool userIsCustomerAdmin { get; set; }
    }
}
