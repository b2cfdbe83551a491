// Stands in for the broker server's TaskBroker (serves ITaskBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Messaging;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class TaskBroker : BrokerBase, ITaskBroker
    {
        public CreateServiceResponse CreateTask() => throw Uncalled();
        public QueryServiceResponse GetTask(int taskID) => throw NotYet();
        public UpdateServiceResponse UpdateTask(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteTask(int taskID) => throw NotYet();
        public QueryServiceResponse GetTasks(int practiceID, int filter, int recordType, int recordID) => throw NotYet();
        public QueryServiceResponse GetTaskSummary(int practiceID, int userID, int recordTypeID, int taskTypeID, int dueDate, SearchCriteria sc) => throw NotYet();
        public ConversationCount GetMessageCount(ConversationStateFilter conversationStateFilter, int practiceId) => throw Uncalled();
        public NewMessageCountState GetNewMessageCountMetadata(int practiceID) => throw NotYet();
        public void UpdateNewMessageState(int practiceID, int messageIdToAcknowledge) => throw Uncalled();
    }
}
