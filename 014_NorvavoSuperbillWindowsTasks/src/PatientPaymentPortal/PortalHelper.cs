/*
 * Supports the patient portal by deciding whether the collect-payment button is shown and by
 * building the portal signup address for the current user and a practice.
 */
namespace Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal
{
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Domain;
	using Norvavo.Superbill.Windows.Tasks.Practice.General;
	using Norvavo.Windows.Tasks;
	using System;
	using System.Security.Cryptography.X509Certificates;

	internal static class PortalHelper
	{
		public const string SIGNUP_URL_FORMAT = "{0}/app/new/login/pm/practice-select?applicationId=1&customerId={1}&userGuid={2}&practiceGuid={3}";
		internal const SecurityPermission PORTAL_PERMISSION = (SecurityPermission)434;
		/// <summary>
		/// Returns false for customers flagged by IsQuestCustomer without calling the broker.
		/// Otherwise the general broker's collect-payment setting decides.
		/// </summary>
		internal static bool ShowCollectPatientPaymentButton()
		{
			var isQuestCustomer = CustomerSettingsController.IsQuestCustomer;
			if (isQuestCustomer)
			{
				return false;
			}

			return BrokerFactory.GetGeneralBroker().GetCollectPatientPaymentEnabled().Response;
		}

		internal static string StartSignup(int practiceId)
		{
			string portalUrl;

			var publicDirectoryService = new PublicDirectoryServiceRepository();
			publicDirectoryService.TryGetServiceAddressByName(@"Website.Portal", out portalUrl);

			string signupUrl;
			try
			{
				var practiceDetail = BrokerFactory.GetPracticeBroker().GetPracticeDetail(practiceId);
				var userDetail = BrokerFactory.GetAuthenticationBroker().GetUserDetail(SystemSettingsController.UserId);

				// Hyphens are stripped from the GUID strings before they go into the URL.
				var practiceGuid = Convert.ToString(practiceDetail.Data.Tables[0].Rows[0]["PracticeGuid"]).Replace("-", "");
				var userGuid = Convert.ToString(userDetail.Data.Tables[0].Rows[0]["UserGuid"]).Replace("-", "");

				signupUrl = String.Format(SIGNUP_URL_FORMAT, portalUrl, SystemSettingsController.CustomerId, userGuid, practiceGuid);
            }
			catch
			{
				// Any failure while fetching the practice or user details, including a missing
				// row, falls back to the bare portal address.
				signupUrl = portalUrl;
			}

			return signupUrl;
		}
	}
}
