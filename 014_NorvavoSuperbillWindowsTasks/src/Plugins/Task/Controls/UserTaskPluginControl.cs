/*
 * A WinForms control that shows a task list with add, edit and delete buttons plus a status filter
 * combo box, and passes user actions on as events for its owner to handle. The constructor builds
 * the designer layout, hides the button panel, then nests the list in a general panel's table
 * layout and wires the button and filter handlers. The owner supplies rows through Data and grid
 * columns through ColumnsData. The current-task properties read the binding position of the view
 * built from the first table, so Data must be set before they are used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    public class UserTaskPluginControl : TemplateFormControl
    {
        protected internal ListDetailControl _tasksListControl =
            new ListDetailControl("Tasks", ListMode.LIST);
        private UserTaskPluginControlGeneral _general;
        private DataSet _data;
        private DataView _view;
        private System.ComponentModel.IContainer components = null;

		public UserTaskPluginControl()
		{
			InitializeComponent();

            ButtonPanelVisible = false;

            InitGeneral();
		}

        public DataSet Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value; 
                // The view wraps Tables[0] with an empty filter and sort, so every current row
                // shows in source order; a DataSet with no tables throws here. Setting Data again
                // builds a new view, and the current-row properties then follow the binding of
                // that new view.
                _view = 
                    new DataView
                        (
                            _data.Tables[0],
                            "",
                            "",
                            DataViewRowState.CurrentRows
                        );
                _tasksListControl.DataSource = _view;
            }
        }

        public DataSet ColumnsData
        {
            set
            {
                _tasksListControl.Grid.Columns = value;
            }
        }

        public int CurrentTaskID
        {
            get
            {
                // Reads the selected row through the currency manager for _view; with no rows
                // Current throws, so callers should check HasCurrentTask first. The cast expects
                // the TaskID column to hold an int.
                DataRowView row = 
                     (DataRowView)BindingContext[_view].Current;
                return (int)row["TaskID"];
            }
        }

        public DataRow CurrentTaskRow
        {
            get
            {
                DataRowView lRowView = (DataRowView)BindingContext[_view].Current;
                return lRowView.Row;
            }
        }

        public int CurrentFilter
        {
            get
            {
                // Returns the ValueMember of the selected RecordType: 3 for all, 1 for open, 2 for
                // completed tasks.
                return (int)_general.TaskStatusEdit.SelectedValue;
            }
        }

        public bool HasCurrentTask
        {
            get
            {
                // Position is -1 when the view has no rows, so an empty list reports no current
                // task.
                return (BindingContext[_view].Position > -1);
            }
        }

        public event EventHandler AddTaskButtonPressed  = null;
        public event EventHandler EditTaskButtonPressed = null;
        public event EventHandler DeleteTaskButtonPressed = null;
        public event EventHandler NewFilterApplied = null;

        private void InitGeneral()
        {
            _general = new UserTaskPluginControlGeneral();
            _general.Dock = DockStyle.Fill;

            _tasksListControl.Dock = DockStyle.Fill;
            // Puts the list in row 1, column 0 of the general panel's table, spanning four
            // columns.
            _general.tableLayout.Controls.Add(_tasksListControl, 0, 1);
            _general.tableLayout.SetColumnSpan(_tasksListControl, 4);
            _tasksListControl.Margin = new Padding(0, 0, 0, 0);
            _tasksListControl.Padding = new Padding(0, 7, 0, 0);
            MainPanel.Controls.Add(_general);
            
            _tasksListControl.Add.Click += new EventHandler(Add_Click);
            _tasksListControl.Edit.Click += new EventHandler(Edit_Click);
            _tasksListControl.Remove.Click += new EventHandler(Delete_Click);
            _tasksListControl.ButtonsUpdated += new EventHandler(_tasksListControl_ButtonsUpdated);
            
            InitFilterCombobox();
        }

        private void _tasksListControl_ButtonsUpdated(object sender, EventArgs e)
        {
            // Add depends only on the permission, while edit and remove also need a selected row.
            _tasksListControl.Add.Enabled = SystemSettingsController.HasPermission(SecurityPermission.CREATE_TASK);
            _tasksListControl.Edit.Enabled =
                SystemSettingsController.HasPermission(SecurityPermission.UPDATE_TASK)
                && HasCurrentTask;
            _tasksListControl.Remove.Enabled =
                SystemSettingsController.HasPermission(SecurityPermission.DELETE_TASK)
                && HasCurrentTask;
        }

        private void InitFilterCombobox()
        {
            List<RecordType> list = new List<RecordType>();

            // All
            RecordType record = new RecordType(3, "All tasks");
            list.Add(record);

            // Open
            record = new RecordType(1, "Open tasks");
            list.Add(record);

            // Closed
            record = new RecordType(2, "Completed tasks");
            list.Add(record);
            
            // Bind to combobox
            _general.TaskStatusEdit.DataSource = list;
            _general.TaskStatusEdit.DisplayMember = "RecordTypeCaption";
            _general.TaskStatusEdit.ValueMember   = "RecordTypeID";

            // Index 1 picks "Open tasks" (value 1) as the starting filter. The handler is attached
            // after this line, so the initial selection does not raise NewFilterApplied.
            _general.TaskStatusEdit.SelectedIndex = 1;
            _general.TaskStatusEdit.SelectedValueChanged += new EventHandler(TaskStatusEdit_SelectedValueChanged);
        }

        private void TaskStatusEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            if (NewFilterApplied != null)
                NewFilterApplied(this, EventArgs.Empty);
        }

        private void Add_Click(object sender, EventArgs e)
        {
            if (AddTaskButtonPressed != null)
                AddTaskButtonPressed(this, EventArgs.Empty);
        }

        private void Edit_Click(object sender, EventArgs e)
        {
            // The update permission is checked again at click time, on top of the check that
            // enables the button; add and delete do not repeat their checks.
            if (EditTaskButtonPressed != null
                && SystemSettingsController.HasPermission(SecurityPermission.UPDATE_TASK))
                EditTaskButtonPressed(this, EventArgs.Empty);
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            if (DeleteTaskButtonPressed != null)
                DeleteTaskButtonPressed(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; the base class handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the hidden 16-pixel button panel below a 752 by 624 main panel, with font-based
        /// scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new Point(0, 624);
            this._buttonPanel.Size = new Size(752, 16);
            this._buttonPanel.Visible = false;
            // 
            // _mainPanel
            // 
            this._mainPanel.Size = new Size(752, 624);
            // 
            // UserTaskPluginControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "UserTaskPluginControl";
            this.ResumeLayout(false);
        }
    }
}
