namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Messaging
{
    using System;

    /// <summary>
    ///     New message count state DTO.
    /// </summary>
    [Serializable]
    public class NewMessageCountState
    {
        /// <summary>
        ///     Gets or Sets NewConversationCount
        /// </summary>
        public int NewConversationCount { get; set; }

        /// <summary>
        ///     Gets or Sets LatestMessageId
        /// </summary>
        public int LatestMessageId { get; set; }
    }
}
