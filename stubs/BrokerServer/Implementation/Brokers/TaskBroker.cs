// Stands in for the broker server's TaskBroker (serves ITaskBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Messaging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class TaskBroker : BrokerBase, ITaskBroker
    {
        private const string Task = "Task";
        private const int Completed = 3;

        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "Subject", new[] { "Subject" } },
            { "Description", new[] { "Description" } },
        };

        private static readonly string[] RecordTypes = { "", "Patient", "Encounter", "Appointment", "Claim", "Payment" };

        private static string Day(DateTime day) => "#" + day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#";

        /// <summary>
        /// The filter of a due date choice (1 overdue, 2 today, 3 next 7 days, 4 this month,
        /// 5 all open, 6 today and overdue, 7 tomorrow; 0 all).
        /// </summary>
        internal static string Due(int dueDate)
        {
            DateTime today = DateTime.Today;
            string open = "TaskStatusID <> " + Completed;
            switch (dueDate)
            {
                case 1: return Store.And(open, "DueDate < " + Day(today));
                case 2: return Store.And(open, "DueDate >= " + Day(today), "DueDate < " + Day(today.AddDays(1)));
                case 3: return Store.And(open, "DueDate >= " + Day(today), "DueDate < " + Day(today.AddDays(8)));
                case 4: return Store.And(open, "DueDate >= " + Day(new DateTime(today.Year, today.Month, 1)), "DueDate < " + Day(new DateTime(today.Year, today.Month, 1).AddMonths(1)));
                case 5: return open;
                case 6: return Store.And(open, "DueDate < " + Day(today.AddDays(1)));
                case 7: return Store.And(open, "DueDate >= " + Day(today.AddDays(1)), "DueDate < " + Day(today.AddDays(2)));
                default: return null;
            }
        }

        /// <summary>
        /// Tasks as the lists show them (Task): with their type, status and priority names, the
        /// record type and the assigned user's name.
        /// </summary>
        private static DataTable TaskRows(string filter)
        {
            DataTable tasks = Store.Copy(Task, filter, "DueDate, Priority DESC, TaskID");
            Store.Join(tasks, "TASKTYPE", "TaskTypeID", "TaskTypeDescription");
            Store.Join(tasks, "TASKSTATUS", "TaskStatusID", "TaskStatusDescription");
            Store.Join(tasks, "TASKPRIORITY", "Priority", "PriorityDescription");
            Records.Fill(tasks, "RecordTypeCaption", typeof(string), r => r["RecordTypeID"] is int && (int)r["RecordTypeID"] > 0 && (int)r["RecordTypeID"] < RecordTypes.Length ? RecordTypes[(int)r["RecordTypeID"]] : null);
            return Store.Loose(UserNames(tasks));
        }

        /// <summary>
        /// The assigned user's name (UserName) of each task.
        /// </summary>
        private static DataTable UserNames(DataTable tasks) => Records.Fill(tasks, "UserName", typeof(string), r =>
        {
            DataRow user = Records.Find("USERS", r["UserID"]);
            return user == null ? null : user["FirstName"] + " " + user["LastName"];
        });

        public CreateServiceResponse CreateTask() => throw Uncalled();

        /// <summary>
        /// The task (Task, with its assigned user's name; none for a new one) with the lists its
        /// screen offers: Priority, Status and Type.
        /// </summary>
        public QueryServiceResponse GetTask(int taskID)
        {
            Session();
            var data = new DataSet();
            data.Tables.Add(UserNames(Store.Copy(Task, Store.Eq("TaskID", taskID))));
            Store.Editable(data);
            data.Tables.Add(Store.Loose(Store.Copy("TASKPRIORITY", null, "Priority", "Priority")));
            data.Tables.Add(Store.Loose(Store.Copy("TASKSTATUS", null, "TaskStatusID", "Status")));
            data.Tables.Add(Store.Loose(Store.Copy("TASKTYPE", null, "TaskTypeDescription", "Type")));
            return Query(data);
        }

        /// <summary>
        /// Saves a task: a new one records who made it and when, a completed one when.
        /// </summary>
        public UpdateServiceResponse UpdateTask(DataSet data)
        {
            var session = Session();
            foreach (DataRow task in data.Tables[Task].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
            {
                if (task.RowState == DataRowState.Added)
                {
                    task["CreatedDate"] = DateTime.Now;
                    task["CreatedUserID"] = session.UserId;
                }
                task["CompletedDate"] = task["TaskStatusID"] is int && (int)task["TaskStatusID"] == Completed
                    ? (task["CompletedDate"] == DBNull.Value ? DateTime.Now : task["CompletedDate"]) : DBNull.Value;
            }
            return new UpdateServiceResponse(Store.Save(data, Task));
        }

        public UpdateServiceResponse DeleteTask(int taskID)
        {
            Session();
            string refused = Store.Delete(Task, taskID);
            return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
        }

        /// <summary>
        /// The tasks of a record (all the practice's when none is named): open (filter 1),
        /// completed (2) or all (3).
        /// </summary>
        public QueryServiceResponse GetTasks(int practiceID, int filter, int recordType, int recordID)
        {
            Session();
            string state = filter == 1 ? "TaskStatusID <> " + Completed : filter == 2 ? "TaskStatusID = " + Completed : null;
            return Query(TaskRows(Store.And(Store.Eq("PracticeID", practiceID), state,
                recordID > 0 ? Store.And(Store.Eq("RecordTypeID", recordType), Store.Eq("RecordID", recordID)) : null)));
        }

        /// <summary>
        /// The practice's tasks assigned to the user (-1: to nobody, 0: anyone, below -1: to the
        /// user of the negated id or nobody), of the record type and task type (0: any), due as
        /// chosen, that match the search.
        /// </summary>
        public QueryServiceResponse GetTaskSummary(int practiceID, int userID, int recordTypeID, int taskTypeID, int dueDate, SearchCriteria sc)
        {
            Session();
            string user = userID == -1 ? "UserID IS NULL" : userID > 0 ? Store.Eq("UserID", userID) : userID < -1 ? "(" + Store.Eq("UserID", -userID) + " OR UserID IS NULL)" : null;
            return Store.Search(TaskRows(Store.And(Store.Eq("PracticeID", practiceID), user, recordTypeID > 0 ? Store.Eq("RecordTypeID", recordTypeID) : null,
                taskTypeID > 0 ? Store.Eq("TaskTypeID", taskTypeID) : null, Due(dueDate))), sc, null, "DueDate, TaskID", Domains);
        }

        public ConversationCount GetMessageCount(ConversationStateFilter conversationStateFilter, int practiceId) => throw Uncalled();

        /// <summary>
        /// The practice's unread conversations: the stand-in keeps no messages, so none.
        /// </summary>
        public NewMessageCountState GetNewMessageCountMetadata(int practiceID)
        {
            Session();
            return new NewMessageCountState { NewConversationCount = 0, LatestMessageId = 0 };
        }

        public void UpdateNewMessageState(int practiceID, int messageIdToAcknowledge) => throw Uncalled();
    }
}
