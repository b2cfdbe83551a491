using System;
using System.Data;
using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
	/// <summary>
	/// This implementation searches for an existing duplicate by iterating through records 
	/// in the insurance plan summary named query.
	/// </summary>
	public class InsurancePlanDuplicateChecker : DuplicateChecker<InsuranceFields>
	{
		private bool _useSharedData;

		public InsurancePlanDuplicateChecker(int practiceID, bool useSharedData)
			: base(practiceID)
		{
			_useSharedData = useSharedData;
		}

		/// <summary>
		/// Searches for an existing duplicate by iterating through records
		/// in the insurance plan summary named query.
		/// </summary>
		/// <param name="fields">InsuranceFields object.</param>
		/// <returns>Integer value.</returns>
		public override int CheckForDuplicate(InsuranceFields fields)
		{
			try
			{
				ISharedInsurancePlanBroker sharedBroker = null;
				IInsurancePlanBroker broker = null;

				if (_useSharedData)
				{
					sharedBroker = BrokerFactory.GetSharedInsurancePlanBroker();
				}
				else
				{
					broker = BrokerFactory.GetInsurancePlanBroker();
				}

				int maxPages = Int32.MaxValue;
				// Smaller pages of 20 than the company checker, searched by insurance company name
				// rather than plan name.
				var qsrA = new PagedSearchCriteria(1, 20);
				qsrA.Query = fields.Name;
				qsrA.QueryDomain = "InsuranceCompany";

				QueryServiceResponse qsr;
				do
				{
					// search for the insurance plan
					if (_useSharedData)
					{
						qsr = sharedBroker.GetInsurancePlanSummary(qsrA);
					}
					else
					{
						qsr = broker.GetInsurancePlanSummary(qsrA);
					}

					if (qsr.Success)
					{
						using (DataView dv = new DataView(qsr.Data.Tables[0]))
						{
							// Uses the company checker's escaping so both checks build the same
							// address filter.
							dv.RowFilter = string.Format("AddressLine1 LIKE '%{0}%' AND AddressLine2 LIKE '%{1}%' AND City LIKE '%{2}%' AND State LIKE '%{3}%' AND ZipCode LIKE '%{4}%'", InsuranceCompanyDuplicateChecker.EscapeFilterValue(fields.Address.AddressLine1), InsuranceCompanyDuplicateChecker.EscapeFilterValue(fields.Address.AddressLine2), InsuranceCompanyDuplicateChecker.EscapeFilterValue(fields.Address.City), InsuranceCompanyDuplicateChecker.EscapeFilterValue(fields.Address.State), InsuranceCompanyDuplicateChecker.EscapeFilterValue(fields.Address.ZipCode));
							if (dv.Count > 0)
							{
								// ID is actually PlanID
								fields.ID = (int)dv[0]["InsuranceCompanyPlanID"];
								return fields.ID;
							}
						}
						// For example 45 records at 20 per page gives 45 / 20 + 1 = 3 pages.
						maxPages = qsr.TotalRecords / qsrA.PageSize + 1;
						qsrA.PageIndex++;
					}
				}
				while (qsr.Success && qsrA.PageIndex <= maxPages && qsrA.PageIndex <= MaxPagesToScan && !CancellationPending);
			}
			catch { }

			return 0;
		}

		/// <summary>
		/// The 'duplicate' event allows the caller to check for 
		/// a set of 'duplicate' conditions and raise the 'duplicate' event if 
		/// such conditions are met.
		/// </summary>
		/// <param name="args">Event Arguments</param>
		protected override void OnDuplicateDetected(DuplicateEventArgs<InsuranceFields> args)
		{
			base.OnDuplicateDetected(args);
		}

		/// <summary>
		/// Ensures that at least the mandatory fields are filled
		/// </summary>
		override protected bool ValidateFields(InsuranceFields fields)
		{
			if (String.IsNullOrEmpty(fields.Name))
			{
				return false;
			}

			// A name alone is not enough, since duplicates are matched on both name and address.
			if (fields.Address.IsEmpty)
			{
				return false;
			}

			return true;
		}
	}
}
