/*
 * Lists workers' comp offices in a paged, searchable browser with new, edit and delete actions.
 * Data is requested asynchronously, 20 rows per page. On load the title is set and the browser is
 * configured, then populated, and permissions are applied last. The summary query and deletes go
 * through the workers' comp contact broker. Each loaded table gets a computed Address column for
 * display.
 */
using System.Data;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Admin;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts
{
    [TaskName("Workers Comp Contact Browser")]
    [HelpTopicId("191")]
    public class WorkersCompContactBrowserTask : BaseBrowserTaskController
    {
        #region constants

        /// <summary>
        /// Name of the task parameter that stores the Practice ID
        /// </summary>
        public const string ParameterPracticeID = "PracticeID";
        private const string TASK_TITLE_NAME = "Find Workers' Compensation Office";
        private const string SHORTCUT_NAME = "Workers Compensation Offices";
        private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other records associated with this workers comp office.";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "OfficeName";
        private const string EDIT_ID_COLUMN_NAME = "WorkersCompContactInfoID";
        private const string EDIT_TASK_NAME = "Workers Comp Contact Detail";
        /// <summary>
        /// Passed to the base as PageSize in the constructor.
        /// </summary>
        private const int PAGE_SIZE = 20;

        /// <summary>
        /// The browser's search criteria (the base's), under the name this browser uses.
        /// </summary>
        private SearchCriteria _searchQuery { get { return CurrentCriteria; } }

        #endregion

        public WorkersCompContactBrowserTask(GeneralParameters parameters)
            :base()
        {
            // Set before anything else so the base fetches browser data off the UI thread.
            _getDataAsync = true;

            ReadTaskParameters(parameters);

            PageSize = PAGE_SIZE;
        }

        private void ReadTaskParameters(GeneralParameters parameters)
        {
            
        }

        /// <summary>
        /// Security is enforced after population, so the buttons exist when permissions are
        /// applied.
        /// </summary>
        public override void OnLoadTask()
        {
            SetTitle(TASK_TITLE_NAME);
            InitBrowser();
            PopulateBrowser();

            EnforceSecurity();
        }

        protected virtual void InitBrowser()
        {
            InitBrowser(false);
        }
        
        /// <summary>
        /// Selector mode skips the show-all default and the New/Edit/Delete buttons, leaving the
        /// caller to add its own; search topics and delete/edit settings apply in both modes.
        /// </summary>
        protected virtual void InitBrowser(bool _selector)
        {
            if (!_selector)
            {
                ShowAllShortcutDefault = true;
                AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            }             

            SetSearchTopics(typeof(WorkersCompContactSearchQueryDomain));
            
            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            // New and Edit both open the detail task; EditIDColumnName tells the base which row
            // column holds the record ID passed to it.
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }

        /// <summary>
        /// Queries the broker with the browser's current search criteria.
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            IWorkersCompContactBroker broker = BrokerFactory.GetWorkersCompContactBroker();
            return broker.GetWorkersCompContactSummary(_searchQuery);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The ID column must hold an int, since it is unboxed directly.
            int WorkersCompContactInfoID = (int)args.Row[EDIT_ID_COLUMN_NAME];
            IWorkersCompContactBroker broker = BrokerFactory.GetWorkersCompContactBroker();
            return broker.DeleteWorkersCompContact(WorkersCompContactInfoID);
        }

        /// <summary>
        /// Adds the computed column to the first table of the given data set itself and returns
        /// that table.
        /// </summary>
        protected override System.Data.DataTable FilterData(System.Data.DataSet data)
        {
            DataTable filteredDT = data.Tables[0];

            //Add address as a computed column
            string expression = "ISNULL(AddressLine1,'') + ";
            expression += "IIF(AddressLine2 <> '' , ' ' + AddressLine2, '') + ', ' + ";
            // For example, values 12 Elm, Apt 3, Rome, NY and 13440 give "12 Elm Apt 3, Rome, NY
            // 13440", with two spaces before the zip.
            expression += "CITY + ', ' +  ISNULL(State,'') + '  ' + ISNULL(ZipCode,'')";
            filteredDT.Columns.Add("Address", typeof(string), expression);
            
            return filteredDT;
        }

        /// <summary>
        /// Maps each browser action to its office permission; the base then applies them.
        /// </summary>
        protected override void EnforceSecurity()
        {
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.OfficeEditNew);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.OfficeEditRead);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.OfficeEditEdit);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.OfficeEditDelete);
            base.EnforceSecurity();
        }

    }
}
