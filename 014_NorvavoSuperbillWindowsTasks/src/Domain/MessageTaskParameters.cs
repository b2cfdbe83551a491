/*
 * Keys that identify which entity a message task refers to, whether by ID, Guid, page number or
 * type. Other keys filter conversations or start a message without a reference.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class MessageTaskParameters
    {
        public const string MessageEntityReferenceID = "MessageEntityReferenceID";
        public const string MessageEntityReferenceGuid = "MessageEntityReferenceGuid";
        public const string MessageEntityReferencePageNumber = "MessageEntityReferencePageNumber";
        public const string MessageEntityReferenceType = "MessageEntityReferenceType";
        public const string ConversationStateFilter = "ConversationStateFilter";
        /// <summary>
        /// Use this key exactly as spelled. The value matches the member name, including the
        /// misspelling.
        /// </summary>
        public const string CreateNewMessageWithtoutReference = "CreateNewMessageWithtoutReference";
    }
}
