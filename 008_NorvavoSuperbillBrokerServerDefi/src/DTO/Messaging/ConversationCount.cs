namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Messaging
{
    using System;

    /// <summary>
    ///     Conversation count DTO.
    /// </summary>
    [Serializable]
    public class ConversationCount
    {
        /// <summary>
        ///     Gets or Sets TotalCount
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        ///     Gets or Sets UnreadCount
        /// </summary>
        public int UnreadCount { get; set; }
    }
}
