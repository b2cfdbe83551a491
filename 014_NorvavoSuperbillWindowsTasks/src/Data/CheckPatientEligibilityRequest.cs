/*
 * Carries the inputs of a patient eligibility check and flattens them into a URL query string by
 * reflection over its own public properties, so any property added to the class is sent too.
 */
using System;
using System.Reflection;
using System.Web;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	public class CheckPatientEligibilityRequest
	{
		// MUST set the following properties
		// CustomerID <int>
		// PracticeId <int>
		// ProviderID <int>
		// ServiceTypeCode <string>
		// DateOfService <string>
		// InsurancePolicyID <int>
		// PatientID <int>

		#region props

		public int CustomerID { get; set; }
		public int PracticeID { get; set; }
		public int ProviderID { get; set; }
		public int InsurancePolicyID { get; set; }
		public int PatientID { get; set; }

		public string ServiceTypeCode { get; set; }

		public string DateOfService { get; set; }

		public int? InsuranceCompanyPlanID { get; set; }
		public int? PatientCaseID { get; set; }
		public string GroupNumber { get; set; }

		public string PolicyNumber { get; set; }

		public string DependentPolicyNumber { get; set; }

		public string PatientRelationshipToInsured { get; set; }

		public string HolderFirstName { get; set; }

		public string HolderLastName { get; set; }

		public string HolderMiddleName { get; set; }

		public string HolderSuffix { get; set; }

		public string HolderAddressLine1 { get; set; }

		public string HolderCity { get; set; }

		public string HolderState { get; set; }

		public string HolderZipCode { get; set; }

		public string HolderGender { get; set; }

		public string HolderDOB { get; set; }

		public string HolderSSN { get; set; }

		#endregion

		/// <summary>
		/// Builds a name=value pair for each non-null property, URL-encoding only the value and
		/// putting '&amp;' after each pair until the final trim. The five int properties are never
		/// null, so they are always sent, with 0 when unset. The nullable and string properties are
		/// sent only once they have been assigned.
		/// </summary>
		public string ConvertToQueryString()
		{
			char[] trimTrailingChars = { '&' };
			string strValues = "";

			PropertyInfo[] pInfos = this.GetType().GetProperties();
			foreach (var item in pInfos)
			{
				if (item.GetValue(this, null) != null)
				{
					// For example, a HolderCity of "A B" yields "HolderCity=A+B&".
					strValues += item.Name + "=" + HttpUtility.UrlEncode(item.GetValue(this, null).ToString()) + "&";
				}
			}

			return strValues.TrimEnd(trimTrailingChars);
		}
	}
}
