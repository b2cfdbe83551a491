/*
 * Holds four customer flags returned for a ToS check; only billingType is bool?, so it alone can
 * be null.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.KMBToSCustomer
{
    [Serializable]
    public class KMBToSCustomerResponse
    {
        public bool showTosUpdatePage { get; set; }
        public bool? billingType { get; set; }
        public bool tosAcceptanceState { get; set; }
        public bool customerAdmin { get; set; }
    }
}
