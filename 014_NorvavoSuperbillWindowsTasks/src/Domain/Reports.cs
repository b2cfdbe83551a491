/*
 * Holds the activities transaction-summary report name as a constant.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	public class Reports
	{
		public const string RptGetActivitiesTransactionSummary = "rptGetActivities_TransactionSummary";
	}
}
