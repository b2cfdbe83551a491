using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Domain.IntercomObjects
{
    /// <summary>
    /// The unread message threads of a user, as the intercom service sends them (JSON names kept).
    /// </summary>
    public class ConversationList
    {
        public List<Conversation> conversations { get; set; }
    }

    /// <summary>
    /// A message thread; its id marks it read.
    /// </summary>
    public class Conversation
    {
        public string id { get; set; }

        public ConversationMessage conversation_message { get; set; }
    }

    /// <summary>
    /// The message that opens a thread; body is its HTML text.
    /// </summary>
    public class ConversationMessage
    {
        public string body { get; set; }
    }
}
