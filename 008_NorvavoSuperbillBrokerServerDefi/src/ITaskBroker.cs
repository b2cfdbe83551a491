/*
 * Declares the task broker contract: tasks are created, read, changed through a DataSet and
 * deleted by ID, alongside queries for task lists, task summaries and per-practice message counts.
 */
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Messaging;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// The interface for the Task broker.
	/// </summary>
	public interface ITaskBroker
	{
		CreateServiceResponse CreateTask();

		QueryServiceResponse GetTask(int taskID);

		UpdateServiceResponse UpdateTask(DataSet data);

		/// <summary>
		/// Deletion reports back through the same response type as an update.
		/// </summary>
		UpdateServiceResponse DeleteTask(int taskID);

		QueryServiceResponse GetTasks(int practiceID, int filter, int recordType, int recordID);

		QueryServiceResponse GetTaskSummary(int practiceID, int userID, int recordTypeID, int taskTypeID, int dueDate,
			SearchCriteria sc);

		ConversationCount GetMessageCount(ConversationStateFilter conversationStateFilter, int practiceId);

		NewMessageCountState GetNewMessageCountMetadata(int practiceID);

		void UpdateNewMessageState(int practiceID, int messageIdToAcknowledge);
	}
}
