/*
 * Find Task browser over one practice's tasks. The constructor installs a TaskFindControl as the
 * browser's filter and top control, then configures paging, the New/Edit/Delete buttons and the
 * detail task name, loads the data and sets the permissions. Rows come from the task broker's
 * summary query, filtered by the find control's four selections. Deletes go through the broker
 * using each row's TaskID.
 */
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task
{
    /// <summary>
    /// Summary description for UserTaskBrowserTask.
    /// </summary>
    [HelpTopicId("341")]
    [TaskName("User Task Browser")]
    internal class UserTaskBrowserTask : BaseBrowserTaskController
    {
        #region Constants
        private const string TITLE_NAME = "Find Task";
        /// <summary>
        /// Rows per page, applied in InitBrowser.
        /// </summary>
        private const int PAGE_SIZE = 20;
        private const string SHORTCUT_NAME = "Contract";
        /// <summary>
        /// New and Edit both open the detail task under this name, the same request name the area's
        /// New Task shortcut uses.
        /// </summary>
        private const string EDIT_TASK_NAME = "User Task Detail";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete the selected Task?";
        private const string DELETE_COLUMN_NAME = "deletable";
        private const string EDIT_ID_COLUMN_NAME = "TaskID";
        #endregion
        #region Fields

        private int _practiceID;
        /// <summary>
        /// Due-date mode taken from the area's request; it is -1 when the browser was started
        /// without parameters.
        /// </summary>
        private int _initialDueDateMode;
        private TaskFindControl _findControl;
        #endregion

        #region Constructors

        public UserTaskBrowserTask(int practiceID, int dueDateMode)
        {
            _practiceID = practiceID;
            _initialDueDateMode = dueDateMode;
            _getDataAsync = false;
            // The find control must exist before PopulateBrowser runs, because PopulateSummaryData
            // reads its selected values.
            _findControl = new TaskFindControl(_initialDueDateMode);
            _findControl.Dock = DockStyle.Top;
            _browser.FindControl = _findControl;
            _browser.TopControl = _findControl;
            InitBrowser();
            PopulateBrowser();
            SetTitle(TITLE_NAME);
            EnforceSecurity();
        }

        #endregion

        #region Private/Protected Methods
        /// <summary>
        /// Maps the new, read, edit and delete actions to single task permissions before the base
        /// class applies them.
        /// </summary>
        protected override void EnforceSecurity()
        {
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.NewTask);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.ReadTask);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.EditTask);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(
                SecurityPermission.DeleteTask);

            base.EnforceSecurity();
        }

        protected virtual void InitBrowser()
        {
            InitBrowser(false);
        }
        /// <summary>
        /// When selector is true the New/Edit/Delete buttons are skipped; every other setting is
        /// applied the same way in both cases.
        /// </summary>
        protected virtual void InitBrowser(bool selector)
        {

            PageSize = PAGE_SIZE;
            if (!selector)
            {
                AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            }
            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;

        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            ITaskBroker taskBroker = BrokerFactory.GetTaskBroker();
            // Each SelectedValue is unboxed to int, so all four filters must hold an int selection
            // whenever data is loaded; _criteria comes from the base browser.
            return taskBroker.GetTaskSummary(_practiceID, (int)_findControl.AssignedToUserEdit.SelectedValue, (int) _findControl.RecordTypeEdit.SelectedValue, (int) _findControl.TaskTypeEdit.SelectedValue, (int)_findControl.DueDateEdit.SelectedValue, _criteria);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The TaskID column, also named by EditIDColumnName, identifies the task; the broker's
            // response is returned unchanged.
            int taskID = (int)args.Row[EDIT_ID_COLUMN_NAME];
            ITaskBroker taskBroker = BrokerFactory.GetTaskBroker();
            return taskBroker.DeleteTask(taskID);
        }
        #endregion
    }
}
