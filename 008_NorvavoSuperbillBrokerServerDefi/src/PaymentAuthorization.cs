using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Result of a card or electronic check authorization; Success tells whether it was approved.
    /// </summary>
    [Serializable]
    public class PaymentAuthorization
    {
        public int PaymentAuthorizationID { get; set; }
        public string AuthorizationNumber { get; set; }
        public decimal Amount { get; set; }
        public bool Success { get; set; }
        public bool IsCheck { get; set; }
    }
}
