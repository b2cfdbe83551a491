/*
 * Provides a customer picker that reuses the customer browser, adding OK and Cancel buttons
 * registered under the Customer Selector shortcut name before the base browser initialization
 * runs.
 */
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
	[TaskName("Customer Selector")]
	public class CustomerSelectorTask : CustomerBrowserTask, ISelectorBrowser
	{
		private const string ParamCustomerID = "CustomerID";

		public CustomerSelectorTask()
		{
		}

		/// <summary>
		/// Initializes the Browser Control
		/// </summary>
		protected override void InitBrowser()
		{
			const string SHORTCUT_NAME = "Customer Selector";

			AddButtons(BrowserButtons.Cancel | BrowserButtons.OK, SHORTCUT_NAME);

			//
			// Call the base class...
			//
			base.InitBrowser();
		}

	}
}
