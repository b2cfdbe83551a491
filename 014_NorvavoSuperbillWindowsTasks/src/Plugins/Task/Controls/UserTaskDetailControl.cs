/*
 * Edits one user task held as the first row of a DataSet's first table. The row is bound to the
 * UserTaskDetailGeneral fields through its default view, and the task's columns are also set
 * directly by the SetUser and SetRecordID methods. User and record look-ups, saving and cancelling
 * are not done here. Each button, edit and text change is passed on as an event, and the detail
 * task answers by calling back into SetUser, SetRecordID, ShowMessages or ResumeEdit. Save commits
 * pending field edits into the row before SaveButtonPressed is raised, and Cancel throws them
 * away.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    /// <summary>
    /// A user task (the UserTaskDetailGeneral fields) with Save and Cancel: subject, who it is
    /// assigned to, due date, priority, status, type, the record it is about and a comment. The
    /// detail task looks up users and records and is told through the events.
    /// </summary>
    public class UserTaskDetailControl : TemplateFormControl
    {
        private readonly UserTaskDetailGeneral _general = new UserTaskDetailGeneral();
        private readonly Label _messages = new Label();
        private readonly SaveButton _saveButton = new SaveButton();
        /// <summary>
        /// _task is null until Data is set, and every read or write of the task checks for that.
        /// </summary>
        private DataTable _task;
        /// <summary>
        /// _taskCM is the manager that this control's BindingContext holds for the task's default
        /// view, the view the fields are bound to.
        /// </summary>
        private CurrencyManager _taskCM;
        /// <summary>
        /// _dirty is set by any column change of the task and can be reset by the owner through
        /// Dirty.
        /// </summary>
        private bool _dirty;

        public event EventHandler SaveButtonPressed;
        public event EventHandler CancelButtonPressed;
        public event EventHandler AssignedToButtonPressed;
        public event LookupBox.ValidateTextEventHandler AssignedToValidateText;
        public event EventHandler AssignedToCleared;
        public event EventHandler AssignedToDblClicked;
        public event EventHandler RecordIDButtonClicked;
        public event EventHandler RecordIDDoubleClicked;
        public event StringEventHandler SubjectChanged;

        public UserTaskDetailControl()
        {
            _messages.Dock = DockStyle.Top;
            _messages.AutoSize = true;
            _messages.ForeColor = System.Drawing.Color.Firebrick;
            _messages.Visible = false;
            _general.Dock = DockStyle.Fill;
            _mainPanel.Controls.Add(_general);
            _mainPanel.Controls.Add(_messages);

            _general.AssignedToButton.Click += delegate { Raise(AssignedToButtonPressed); };
            // The look-up's own event arguments are passed on, so the task's handler can act on
            // them directly.
            _general.AssignedToEdit.ValidateText += delegate(object sender, ValidateTextEventArgs arg)
            {
                if (AssignedToValidateText != null) AssignedToValidateText(this, arg);
            };
            _general.AssignedToEdit.Cleared += delegate { Raise(AssignedToCleared); };
            _general.AssignedToEdit.DoubleClicked += delegate { Raise(AssignedToDblClicked); };
            _general.RecordIDButton.Click += delegate { Raise(RecordIDButtonClicked); };
            _general.RecordIDEdit.DoubleClicked += delegate { Raise(RecordIDDoubleClicked); };
            _general.SubjectEdit.TextChanged += delegate
            {
                // SubjectChanged gets the new subject text on every keystroke, not only when the
                // field is left.
                if (SubjectChanged != null) SubjectChanged(_general.SubjectEdit.Text);
            };

            _saveButton.Text = "Save";
            _saveButton.Click += Event_Save;
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Click += Event_Cancel;
            AddButton(_saveButton);
            AddButton(cancelButton);
        }

        /// <summary>
        /// The task (its first table, one row), bound to the fields.
        /// </summary>
        public DataSet Data
        {
            set
            {
                // Only the first table is used, and its first row is the task; a null DataSet
                // throws here.
                _task = value.Tables[0];
                DataView view = _task.DefaultView;
                _taskCM = (CurrencyManager)BindingContext[view];
                // Fields whose columns are missing from the task table are left unbound.
                Bind(_general.SubjectEdit, "Text", "Subject");
                Bind(_general.DueDateEdit, "ObjectValue", "DueDate");
                Bind(_general.CommentEdit, "Text", "Description");
                Bind(_general.AssignedToEdit, "Text", "UserName");
                // Counts any change to the task row, whether it comes from a bound field or from
                // SetUser or SetRecordID.
                _task.ColumnChanged += delegate { _dirty = true; };
            }
        }

        public DataTable PriorityData
        {
            set { SetList(_general.PriorityEdit, value, "Priority"); }
        }

        public DataTable StatusData
        {
            set { SetList(_general.StatusEdit, value, "TaskStatusID"); }
        }

        public DataTable TypeData
        {
            set { SetList(_general.TypeEdit, value, "TaskTypeID"); }
        }

        /// <summary>
        /// Whether the task was changed since it was loaded (or since this was set).
        /// </summary>
        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        /// <summary>
        /// The kinds of record a task can be about, "(none)" first (-1, as the task keeps a task
        /// about no record).
        /// </summary>
        public List<RecordType> CreateRelatedTo()
        {
            return new List<RecordType>
            {
                new RecordType(-1, "(none)"),
                new RecordType(1, "Patient"),
                new RecordType(2, "Encounter"),
                new RecordType(3, "Appointment"),
                new RecordType(5, "Payment")
            };
        }

        public void BindRelatedTo(List<RecordType> recordTypes)
        {
            _general.RelatedToEdit.DisplayMember = "RecordTypeCaption";
            _general.RelatedToEdit.ValueMember = "RecordTypeID";
            _general.RelatedToEdit.DataSource = recordTypes;
            // The chosen kind is written to the task's RecordTypeID, so a task about no record
            // holds -1 there.
            Bind(_general.RelatedToEdit, "SelectedValue", "RecordTypeID");
        }

        /// <summary>
        /// The kind of record chosen, 0 with none.
        /// </summary>
        public int SelectedRecordType
        {
            get
            {
                object value = _general.RelatedToEdit.SelectedValue;
                // Nothing chosen, or a non-int value, reads as 0, so 0 is different from the
                // "(none)" item's -1.
                return value is int ? (int)value : 0;
            }
        }

        public void SetRecordID(object recordId, string display)
        {
            SetTaskValue("RecordID", recordId);
            _general.RecordIDEdit.Text = display ?? string.Empty;
        }

        public void SetUser(object userId)
        {
            SetUser(userId, string.Empty);
        }

        public void SetUser(object userId, string name)
        {
            SetTaskValue(UserColumn, userId);
            // The shown name changes only when one is given or when the user is cleared with
            // DBNull. SetUser(id) alone keeps whatever text is in the field.
            if (!string.IsNullOrEmpty(name) || userId == DBNull.Value)
            {
                _general.AssignedToEdit.Text = name ?? string.Empty;
            }
        }

        /// <summary>
        /// The assigned user's id, 0 with none.
        /// </summary>
        public int AssignedUserID
        {
            get
            {
                // A task without rows or without the user column reads as 0, and so does a DBNull
                // value.
                if (_task == null || _task.Rows.Count == 0 || !_task.Columns.Contains(UserColumn)) return 0;
                object value = _task.Rows[0][UserColumn];
                return value == DBNull.Value ? 0 : Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// True when a name was typed that matched no user.
        /// </summary>
        public bool AssignedUserIDInvalid
        {
            // A typed name with no id found, for example "Smyth" when the look-up matched nobody,
            // is invalid. An empty field is not.
            get { return _general.AssignedToEdit.Text.Trim().Length > 0 && AssignedUserID <= 0; }
        }

        public void ShowMessages(List<string> messages)
        {
            _messages.Text = string.Join(Environment.NewLine, messages.ToArray());
            // An empty list hides the label, and several messages are shown one per line.
            _messages.Visible = messages.Count > 0;
        }

        /// <summary>
        /// Lets the user go on editing after a save that was refused.
        /// </summary>
        public void ResumeEdit()
        {
            // Enables Save again and puts focus in the subject field, so the user can correct the
            // fields the messages name.
            _saveButton.Enabled = true;
            _general.SubjectEdit.Focus();
        }

        /// <summary>
        /// The task's column of the assigned user (its name is UserName).
        /// </summary>
        private const string UserColumn = "UserID";

        private void Bind(Control control, string property, params string[] columns)
        {
            if (_task == null) return;
            foreach (string column in columns)
            {
                // The first of the given columns that the task has is bound, and the rest are not
                // tried.
                if (_task.Columns.Contains(column))
                {
                    AddBinding(control, property, _task.DefaultView, column);
                    return;
                }
            }
        }

        private void SetList(ComboBox list, DataTable items, string taskColumn)
        {
            if (items == null) return;
            // The list's value column is the one named like the task column, or else its first
            // column. The text is its first string column, or the value itself when there is none.
            string valueColumn = items.Columns.Contains(taskColumn) ? taskColumn : items.Columns[0].ColumnName;
            string textColumn = valueColumn;
            foreach (DataColumn column in items.Columns)
            {
                if (column.DataType == typeof(string))
                {
                    textColumn = column.ColumnName;
                    break;
                }
            }
            list.DisplayMember = textColumn;
            list.ValueMember = valueColumn;
            list.DataSource = items;
            // The list's SelectedValue is bound to the matching task column, so choosing an item
            // writes its id to the task.
            Bind(list, "SelectedValue", taskColumn);
        }

        private void SetTaskValue(string column, object value)
        {
            if (_task == null || _task.Rows.Count == 0 || !_task.Columns.Contains(column)) return;
            // Writes straight to the first row; a null value is stored as DBNull.
            _task.Rows[0][column] = value ?? DBNull.Value;
        }

        private void Event_Save(object sender, EventArgs e)
        {
            _messages.Visible = false;
            // EndCurrentEdit pushes pending field edits into the task row, so save handlers read
            // what is on screen.
            if (_taskCM != null) _taskCM.EndCurrentEdit();
            // Save is disabled while the handlers run, which blocks a second click. It is enabled
            // again when they return, whatever they did.
            _saveButton.Enabled = false;
            Raise(SaveButtonPressed);
            _saveButton.Enabled = true;
        }

        private void Event_Cancel(object sender, EventArgs e)
        {
            // CancelCurrentEdit throws away the current row's unfinished field edits before the
            // owner is told.
            if (_taskCM != null) _taskCM.CancelCurrentEdit();
            Raise(CancelButtonPressed);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
