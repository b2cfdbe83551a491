using System;
using System.Data;
using System.Text;
using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
	/// <summary>
	/// This implementation searches for an existing duplicate by iterating through records 
	/// in the insurance company summary named query.
	/// </summary>
	public class InsuranceCompanyDuplicateChecker : DuplicateChecker<InsuranceFields>
	{
		private bool _useSharedData;

		public InsuranceCompanyDuplicateChecker(int practiceID, bool useSharedData)
			: base(practiceID)
		{
			_useSharedData = useSharedData;
		}

		/// <summary>
		/// Searches for an existing duplicate by iterating through records 
		/// in the insurance company summary named query.
		/// </summary>
		/// <param name="fields">InsuranceFields object.</param>
		/// <returns>Integer result.</returns>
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

				// Starts unbounded and is narrowed after the first successful page from
				// TotalRecords.
				int maxPages = Int32.MaxValue;
				// Pages of 100 rows, starting at page 1, filtered server-side by company name.
				var qsrA = new PagedSearchCriteria(1, 100);
				qsrA.Query = fields.Name;
				qsrA.QueryDomain = "Name";

				QueryServiceResponse qsr;
				do
				{
					// search for the insurance company
					if (_useSharedData)
					{
						qsr = sharedBroker.GetInsuranceCompanySummary(qsrA);
					}
					else
					{
						qsr = broker.GetInsuranceCompanySummary(qsrA);
					}

					if (qsr.Success)
					{
						using (DataView dv = new DataView(qsr.Data.Tables[0]))
						{
							// try to find exact match first
							dv.RowFilter = string.Format("AddressLine1 LIKE '%{0}%' AND AddressLine2 LIKE '%{1}%' AND City LIKE '%{2}%' AND State LIKE '%{3}%' AND ZipCode LIKE '%{4}%'", EscapeFilterValue(fields.Address.AddressLine1), EscapeFilterValue(fields.Address.AddressLine2), EscapeFilterValue(fields.Address.City), EscapeFilterValue(fields.Address.State), EscapeFilterValue(fields.Address.ZipCode));
							if (dv.Count > 0)
							{
								fields.ID = (int)dv[0]["InsuranceCompanyID"];
								return fields.ID;
							}
						}
						// For example 250 records at 100 per page gives 250 / 100 + 1 = 3; an
						// exact multiple such as 200 gives 3, one page past the data.
						maxPages = qsr.TotalRecords / qsrA.PageSize + 1;
						qsrA.PageIndex++;
					}
				}
				while (qsr.Success && qsrA.PageIndex <= maxPages && qsrA.PageIndex <= MaxPagesToScan && !CancellationPending);
			}
			catch { }

			// Zero means no duplicate; a found ID is also written back into fields.ID.
			return 0;
		}

		/// <summary>
		/// Escapes a value for use inside a LIKE pattern of a row filter.
		/// </summary>
		internal static string EscapeFilterValue(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}

			StringBuilder escaped = new StringBuilder(value.Length);
			foreach (char ch in value)
			{
				if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
				{
					escaped.Append('[').Append(ch).Append(']');
				}
				else if (ch == '\'')
				{
					escaped.Append("''");
				}
				else
				{
					escaped.Append(ch);
				}
			}
			return escaped.ToString();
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
		/// Ensures that at least the mandatory fields are filled.
		/// </summary>
		/// <param name="fields">Search fields</param>
		/// <returns>boolean</returns>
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

	/// <summary>
	/// Auxiliary class used to pass duplicates fields.
	/// </summary>
	public class InsuranceFields
	{
		/// <summary>
		/// Gets or sets ID value.
		/// </summary>
		public int ID { get; set; }
		/// <summary>
		/// Gets or sets Name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Gets or sets Address.
		/// </summary>
		public Norvavo.Windows.Forms.AutoAddress Address { get; set; }
	}
}
