/*
 * Lists payer scenarios through the shared browser base and deletes a chosen one, configured by
 * the BrowserValues attribute. Unlike the department browser, it takes no practice ID: summary
 * queries send only the current criteria to the patient broker. NewBlock and EditBlock are false,
 * so no block reasons are given.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	/// <summary>
	/// Summary description for PayerScenarioBrowserTask
	/// </summary>
	[BaseBrowserTask.BrowserValues(
		EditTaskName = "Payer Scenario Detail", 
		NewTaskName = "Payer Scenario Detail", 
		ShortcutName = "Payer Scenario", 
		TitleName = "Find Payer Scenario",
		NewBlock = false,
		EditBlock = false,
		EditIDColumnName = "PayerScenarioID",
		DeleteFailMessage = "You cannot delete {0} because there are patient cases associated with this Payer Scenario, or because it is needed during a billing process.",
		DeleteConfirmMessage = "Are you sure you want to delete {0}?",
		DeleteDataItemColumnName = "Name",
		SearchTopics = typeof( PayerScenariosQueryDomain ),
		NewSecurityPermission = SecurityPermission.PayerScenario_New,
		ReadSecurityPermission = SecurityPermission.PayerScenario_Read,
		EditSecurityPermission = SecurityPermission.PayerScenario_Edit,
		DeleteSecurityPermission = SecurityPermission.PayerScenario_Delete
		)]
    [TaskName("Payer Scenario Browser")]
	[HelpTopicId( "177" )]
	public class PayerScenarioBrowserTask : BaseBrowserTask
	{
		/// <summary>
		/// Constructor for PayerScenarioBrowserTask
		/// </summary>
		public PayerScenarioBrowserTask( )
		{
		}

		/// <summary>
		/// Populate Summary data
		/// </summary>
		/// <returns></returns>
		protected override QueryServiceResponse PopulateSummaryData()
		{
			// Call the service 
			IPatientBroker broker = BrokerFactory.GetPatientBroker();
			// Only CurrentCriteria is passed, so this request carries no practice filter.
			return broker.GetPayerScenarioSummary( CurrentCriteria );
		}

		/// <summary>
		/// Delete Data
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
		{
			// The ID cell named by EditIDColumnName must hold a boxed int. DBNull or another
			// numeric type makes the unbox cast throw before any broker call.
			int payerScenarioID = (int) args.Row[EditIDColumnName];
			// Call the service 
			IPatientBroker broker = BrokerFactory.GetPatientBroker();
			// The response is returned as is. The attribute's DeleteFailMessage expects failure
			// when patient cases use the scenario or a billing process needs it.
			return broker.DeletePayerScenario( payerScenarioID );
		}
	}
}
