using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// The answers given when a provider, practice or customer account is deactivated or kept.
    /// </summary>
    [Serializable]
    public class DeactivationResponse
    {
        public int TopicID { get; set; }
        public string QuestionResponse { get; set; }
        public string ReasonOption { get; set; }
        public bool RetentionOfferResponse { get; set; }
        public bool Active { get; set; }
        public int CustomerID { get; set; }
        public int PracticeID { get; set; }
        public int ProviderID { get; set; }
    }
}
