using System.Data;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
	/// <summary>
	/// SubscriptionEdition Browser controller
	/// </summary>
	[TaskName("Subscription Edition Browser")]
	[BaseBrowserTask.BrowserValues(
		EditTaskName = "Subscription Edition Detail",
		NewTaskName = "Subscription Edition Detail",
		ShortcutName = "Subscription Edition",
		TitleName = "Find Subscription Edition",
		NewBlock = true,
		EditBlock = true,
		NewBlockReason = "Please close the Add Subscription Edition window before returning to the subscription edition list.",
		EditBlockReason = "Please close the Edit Subscription Edition window before returning to the subscription edition list.",
		EditIDColumnName = "EditionTypeID",
		DeleteFailMessage = "You cannot remove the subscription edition '{0}'.",
		DeleteConfirmMessage = "Are you sure you want to delete the subscription named '{0}'?  This is not recommended.",
		DeleteDataItemColumnName = "EditionTypeCaption",
		SearchTopics = typeof(SubscriptionEditionSearchQueryDomain),
		NewSecurityPermission = SecurityPermission.SUBSCRIPTION_EDITIONS_ADD,
		ReadSecurityPermission = SecurityPermission.SUBSCRIPTION_EDITIONS_READ,
		EditSecurityPermission = SecurityPermission.SUBSCRIPTION_EDITIONS_CHANGE,
		DeleteSecurityPermission = SecurityPermission.SUBSCRIPTION_EDITIONS_DELETE,
		UseGeneralParameters = true)]	
	public class SubscriptionEditionBrowserTask : BaseBrowserTask
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public SubscriptionEditionBrowserTask()
			: base()
		{
		}

		#endregion

		#region Task Functions

		/// <summary>
		/// This function is used to get the summary browser data 
		/// from the broker and all any data filtering
		/// </summary>
		/// <returns><see cref="DataTable">DataTable</see> The browser data</returns>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			// CurrentCriteria is the search the base browser currently holds.
			IProductBroker broker = BrokerFactory.GetProductBroker();
			QueryServiceResponse response = broker.GetSubscriptionEditionSummary(CurrentCriteria);
			return response;
		}

		/// <summary>
		/// This function is used to filter any data in the browser 
		/// manipulation and additional <see cref="DataTable">DataTables</see> and orginal <see cref="DataTable">DataTable</see>
		/// The original <see cref="DataTable">DataTable</see> can't be altered
		/// </summary>
		/// <param name="data">The <see cref="DataTable">DataTable</see> that the query produced on the server</param>
		/// <returns><see cref="DataTable">DataTable</see> The manipulated data</returns>
		protected override DataTable FilterData(System.Data.DataSet data)
		{
			// A null or empty DataSet skips the extra columns but is still passed to the base
			// filter.
			if (data != null && data.Tables.Count > 0)
			{
				// Adds a "ActiveText" column that shows the boolean Active column as text, and
				// does the same for ShowToAllCustomers.
				DataHelper.AddBooleanExpression(data.Tables[0], "ActiveText", "Active");
				DataHelper.AddBooleanExpression(data.Tables[0], "ShowToAllCustomersText", "ShowToAllCustomers");
			}

			// The base filter runs after the text columns are added, so it sees them in the table.
			return base.FilterData(data);
		}

		/// <summary>
		/// This function is used to delete rows in the browser through the <see cref="IProductBroker"/> broker 
		/// on the server and to check for any fails and return
		/// </summary>
		/// <param name="args">The browser event arguments holding the row of the edit Id that will be deleted through the broker</param>
		/// <returns><see cref="UpdateServiceResponse">UpdateServiceResponse</see></returns>
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			// EditionTypeID, named in the BrowserValues attribute, must hold an int; any other
			// type makes the unboxing cast throw.
			int id = (int)args.Row[this.EditIDColumnName];
			IProductBroker broker = BrokerFactory.GetProductBroker();
			// The broker response is returned unchanged; the base browser uses it to decide
			// whether to show DeleteFailMessage.
			UpdateServiceResponse response = broker.DeleteSubscriptionEdition(id);
			return response;
		}
		#endregion
	}
}
