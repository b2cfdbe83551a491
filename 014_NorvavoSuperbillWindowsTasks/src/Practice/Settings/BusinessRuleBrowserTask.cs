using System.Data;

using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Business Rule Browser - Browser for the Practice settings - Business Rules.
    /// </summary>
    [TaskName("Business Rule Browser")]
    public class BusinessRuleBrowserTask : BaseBrowserTaskController
    {
        /// <summary>
        /// Number of records
        /// </summary>
        const int PAGE_SIZE = 20;
        /// <summary>
        /// Edit Task Name
        /// </summary>
        const string EDIT_TASK_NAME = "Business Rule Detail";
        /// <summary>
        /// Title Name
        /// </summary>
        const string TITLE_NAME = "Find Business Rule";

        /// <summary> Shortcut name </summary>
        const string SHORTCUT_NAME = "Business Rule";
        /// <summary> Edit Id column name </summary>
        const string EDIT_ID_COLUMN_NAME = "BusinessRuleID";
        /// <summary> Delete column name </summary>
        const string DELETE_COLUMN_NAME = "Name";

        private int _practiceID;

        /// <summary>
        /// Business Rule Browser Task Constructor
        /// </summary>
        /// <param name="practiceID">Practice ID</param>
        public BusinessRuleBrowserTask(int practiceID)
        {
            _practiceID = practiceID;

            // This is set before PopulateBrowser so that the first load already uses asynchronous
            // retrieval.
            _getDataAsync = true;

            //Initialize the browser
            InitBrowser();

            //Populate the browser with data
            PopulateBrowser();

            SetTitle(TITLE_NAME);
            // Security is applied last, after the buttons that it enables or disables have been
            // created in InitBrowser.
            EnforceSecurity();
        }

        /// <summary>
        /// Initialize the browser
        /// </summary>
        private void InitBrowser()
        {
            PageSize = PAGE_SIZE;

            //Create New, Edit and Delete buttons for the browser
            AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);

            EditTaskName = EDIT_TASK_NAME;
            // New and Edit open the same detail task, which tells the two cases apart by its
            // editing flag.
            NewTaskName = EDIT_TASK_NAME;

            EditIDColumnName = EDIT_ID_COLUMN_NAME;

            // The value in the Name column identifies the row to the user when a delete is
            // confirmed.
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
        }

        protected override void EnforceSecurity()
        {
            // Each browser action has its own permission, which the base EnforceSecurity applies
            // to the matching button.
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.AddBusinessRule);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ViewBusinessRule);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EditBusinessRule);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DeleteBusinessRule);

            base.EnforceSecurity();
        }

        /// <summary>
        /// Fill the Browser with data
        /// </summary>
        /// <returns>QueryServiceResponse</returns>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            IBusinessRuleEngineBroker ruleEngineBroker = BrokerFactory.GetBusinessRuleEngineBroker();
            // Results are limited to this practice, and the search criteria and paging come from
            // the current browser state.
            return ruleEngineBroker.GetBusinessRuleSummary(_practiceID, CurrentCriteria);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // This is an unboxing cast, so the BusinessRuleID column must hold an int or the cast
            // throws.
            int businessRuleID = (int)args.Row[EDIT_ID_COLUMN_NAME];

            IBusinessRuleEngineBroker ruleEngineBroker = BrokerFactory.GetBusinessRuleEngineBroker();
            return ruleEngineBroker.DeleteBusinessRule(businessRuleID);
        }
    }
}
