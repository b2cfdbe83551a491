/*
 * Sets up a customer browser with 20 rows per page, New/Edit/Delete buttons and delete messages,
 * and feeds it customer data through overridden hooks. The constructor runs InitBrowser before
 * PopulateBrowser, so the settings are in place before any data is requested. The hooks fetch the
 * summary, delete by the row's CustomerID and add computed columns to the first result table.
 */
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
    /// <summary>
    /// This is the same request name that the Find Customer and Customers sidebar entries put in
    /// their TaskRequest.
    /// </summary>
    [Norvavo.Windows.Tasks.TaskName("Customer Browser")]
    public class CustomerBrowserTask : BaseBrowserTaskController
    {
        #region Declarations

        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "Customer Detail";
        private const string TITLE_NAME = "Customers";
        private const string SHORTCUT_NAME = "Customer";
        private const string DELETE_FAIL_MESSAGE = "You cannot remove {0} because there are other " +
            "records associated with this Customer.";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "CompanyName";
        private const string EDIT_ID_COLUMN_NAME = "CustomerID";

        #endregion

        #region Constructor

        public CustomerBrowserTask()
        {
            // InitBrowser is virtual and called here, so an override in a derived class runs
            // before that class's own constructor body.
            InitBrowser();
            PopulateBrowser();
            SetTitle(TITLE_NAME);
        }

        #endregion

        #region Private Methods

        protected virtual void InitBrowser()
        {
            PageSize = PAGE_SIZE;
            SetSearchTopics(typeof(CustomerSearchQueryDomain));
            AddButtons((BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete), SHORTCUT_NAME);

            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteFailMessage = DELETE_FAIL_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;

            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }

        #endregion

        #region Overriden Methods

        protected override QueryServiceResponse PopulateSummaryData()
        {
            ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
            return customerBroker.GetCustomerSummary(CurrentCriteria);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            int customerID;

            // The unboxing cast throws if the CustomerID cell holds DBNull or a value that is not
            // an int.
            customerID = (int)(args.Row[EDIT_ID_COLUMN_NAME]);

            ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();

            return customerBroker.DeleteCustomer(customerID);
        }

        protected override DataTable FilterData(DataSet data)
        {
            DataTable summary;

            summary = data.Tables[0];
            // Adding a column name that already exists throws DuplicateNameException, so this can
            // run only once per table.
            summary.Columns.Add("Address", typeof(string), DataHelper.AddressExpression);
            summary.Columns.Add("ContactName", typeof(string), DataHelper.PrefixedNameExpression("Contact"));
            summary.Columns.Add("ContactFullPhone", typeof(string), DataHelper.PrefixedPhoneExpression("Contact"));

            return summary;
        }
        #endregion
    }
}
