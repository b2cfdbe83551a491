/*
 * Resolves the text typed into a lookup box to a patient of the given practice. Response is set to
 * Exact, NotFound or MoreThanOne from the row count, and on a single match the typed text is
 * replaced by the patient's display name.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Forms;
using System.Data;
using System.Linq;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	public static class PatientLookup
	{
		/// <summary>
		/// Looks up a patient based on the information passed.
		/// </summary>
		/// <param name="e">Lookup event arguments</param>
		/// <param name="practiceID">Practice id</param>
		public static void Lookup(LookupEventArgs e, int practiceID)
		{
			IPatientBroker broker = BrokerFactory.GetPatientBroker();

			SearchCriteria criteria = new SearchCriteria();
			criteria.Query = e.Data;
			criteria.MaxRecords = 25;

			// Input that parses as an integer, such as "123", is matched exactly against patient
			// id. Other text, such as "Smith", is searched by display name, with results capped at
			// 25 rows.
			if (ConversionUtil.IsValidInteger(criteria.Query))
			{
				criteria.QueryDomain = PatientSearchQueryDomain.PatientId.ToString();
				criteria.ExactMatch = true;
			}
			else
			{
				criteria.QueryDomain = PatientSearchQueryDomain.DisplayName.ToString();
            }
			var response = broker.GetPatientSummary(practiceID, criteria);

			if (response.Success)
			{
				DataSet ds = response.Data;

				// Exact is the default, and the row-count checks override it. If the broker call
				// fails, e.Response keeps whatever value it already had.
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
			e.Data = (string)ds.Tables[0].Rows[0]["DisplayName"];
			e.DataTable = ds.Tables[0];
		}
	}
}
