using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Forms;
using System.Data;
using System.Linq;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// Resolves the text typed in a lookup box to a single insurance plan by payer plan name.
	/// </summary>
	public static class InsuranceLookup
	{
		/// <summary>
		/// Looks up an insurance plan based on the information passed.
		/// </summary>
		/// <param name="e">Lookup event arguments</param>
		/// <param name="practiceID">Practice id</param>
		public static void LookupPlan(LookupEventArgs e, int practiceID)
		{
			IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();

			SearchCriteria criteria = new SearchCriteria();
			criteria.Query = e.Data;
			criteria.QueryDomain = InsurancePlanSearchQueryDomain.PayerPlanName.ToString();

			// When the response is not successful, e.Response is left unchanged.
			var response = broker.GetInsurancePlanSummary(practiceID, null, null, criteria);
			if (response.Success)
			{
				DataSet ds = response.Data;

				// Starts as Exact and is then changed by the row count. Only exactly one row keeps
				// Exact and fills the fields.
				e.Response = LookupBox.ValidateResponses.Exact;

				// No one found
				if (ds.Tables[0].Rows.Count == 0)
				{
					e.Response = LookupBox.ValidateResponses.NotFound;
				}

				// More that one found
				if (ds.Tables[0].Rows.Count > 1)
				{
					e.Response = LookupBox.ValidateResponses.MoreThanOne;
				}

				// One found
				if (e.Response == LookupBox.ValidateResponses.Exact)
				{
					PopulateFields(e, ds);
				}
			}
		}

		private static void PopulateFields(LookupEventArgs e, DataSet ds)
		{
			// Replaces the typed text with the matched plan name. The cast expects PlanName to be
			// a non-null string.
			e.Data = (string)ds.Tables[0].Rows[0]["PlanName"];
			e.DataTable = ds.Tables[0];
		}
	}
}
