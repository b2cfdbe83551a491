/*
 * Builds the task search bar. The constructor stores the initial due-date choice, then fills four
 * drop-downs: task types come from the task broker, and the record-type, due-date and assigned-to
 * lists use fixed entries. Each list shows its caption column and returns its ID column. The
 * designer part wires every drop-down's selected-value change to OnFindNowClicked, so picking any
 * filter runs the search at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    public partial class TaskFindControl : FindControl
    {
        /// <summary>
        /// A value of -1 means there is no saved choice, and InitDueDateEdit then falls back to
        /// Today + Overdue.
        /// </summary>
        private int _initialDueDate;

        public TaskFindControl(int initialDueDate)
        {
            InitializeComponent();

            // Must be set before InitDueDateEdit runs, because that method reads it.
            _initialDueDate = initialDueDate;

            InitLookups();
            InitRecordTypeEdit();
            InitDueDateEdit();
            InitAssignedToEdit();
        }

        public void InitLookups()
        {
            ITaskBroker taskBroker = BrokerFactory.GetTaskBroker();

            try
            {
                // Asks the broker for task -1 and uses only the Type table of the reply. If the
                // reply is not a success, the type list stays empty. Exceptions go to the shared
                // handler instead of escaping the constructor.
                QueryServiceResponse resp = taskBroker.GetTask(-1);

                if (resp.Success)
                {
                    InitTaskType(resp);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
        }

        private void AnyLookup_SelectedValueChanged(object sender, EventArgs e)
        {
            // Can also fire while the constructor fills and preselects the lists, not only when
            // the user picks a value.
            OnFindNowClicked();
        }

        private void InitRecordTypeEdit()
        {
            List<RecordType> dataSource = new List<RecordType>();
            RecordType item = new RecordType(0, "Any");
            dataSource.Add(item);
            item = new RecordType(1, "Patient");
            dataSource.Add(item);
            item = new RecordType(2, "Encounter");
            dataSource.Add(item);
            item = new RecordType(3, "Appointment");
            dataSource.Add(item);
            item = new RecordType(5, "Payment");
            dataSource.Add(item);


            RecordTypeEdit.DataSource = dataSource;
            RecordTypeEdit.DisplayMember = "RecordTypeCaption";
            RecordTypeEdit.ValueMember = "RecordTypeID";
        }

        private void InitTaskType(QueryServiceResponse resp)
        {
            DataTable table = resp.Data.Tables["Type"];
            DataRow row = table.NewRow();
            row["TaskTypeID"] = 0;
            row["TaskTypeDescription"] = "Any";
            // Inserts an Any row with ID 0 at index 0 of the reply's own table so it shows first,
            // matching the Any entry in the record list.
            table.Rows.InsertAt(row, 0);

            TaskTypeEdit.DataSource = table;
            TaskTypeEdit.DisplayMember = "TaskTypeDescription";
            TaskTypeEdit.ValueMember = "TaskTypeID";
        }

        private void InitDueDateEdit()
        {
            List<RecordType> dataSource = new List<RecordType>();
            // IDs do not follow display order. For example, an initial value of -1 selects ID 6,
            // Today + Overdue, and an initial value of 3 selects Next 7 Days.
            RecordType item = new RecordType(1, "Overdue");
            dataSource.Add(item);
            item = new RecordType(6, "Today + Overdue");
            dataSource.Add(item);
            item = new RecordType(2, "Today");
            dataSource.Add(item);
            item = new RecordType(7, "Tomorrow");
            dataSource.Add(item);
            item = new RecordType(3, "Next 7 Days");
            dataSource.Add(item);
            item = new RecordType(4, "This Month");
            dataSource.Add(item);
            item = new RecordType(5, "All Open");
            dataSource.Add(item);
            item = new RecordType(0, "All");
            dataSource.Add(item);

            DueDateEdit.DataSource = dataSource;
            DueDateEdit.DisplayMember = "RecordTypeCaption";
            DueDateEdit.ValueMember = "RecordTypeID";
            // use the default value only for the first initialization of the task view
            DueDateEdit.SelectedValue = _initialDueDate == -1 ? 6 : _initialDueDate;
        }

        private void InitAssignedToEdit()
        {
            int currentUserId = SystemSettingsController.UserId;
            List<RecordType> dataSource = new List<RecordType>();
            // Values are signed user IDs. For user 42 the list holds 42 for Me, -1 for Nobody, -42
            // for Me + Nobody and 0 for Anybody, and the default below selects -42.
            RecordType item = new RecordType(currentUserId, "Me");
            dataSource.Add(item);
            item = new RecordType(-1, "Nobody");
            dataSource.Add(item);
            item = new RecordType(-currentUserId, "Me + Nobody");
            dataSource.Add(item);
            item = new RecordType(0, "Anybody");
            dataSource.Add(item);

            AssignedToUserEdit.DataSource = dataSource;
            AssignedToUserEdit.DisplayMember = "RecordTypeCaption";
            AssignedToUserEdit.ValueMember = "RecordTypeID";
            // -Me
            AssignedToUserEdit.SelectedValue = -currentUserId;
        }

        private void TaskFindControl_SizeChanged(object sender, EventArgs e)
        {
        }
    }
}
