namespace Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal
{
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Domain;
	using Norvavo.Superbill.Windows.Tasks.Practice.General;
	using Norvavo.Windows.Tasks;
	using System;
	using System.Diagnostics;
	using System.Security.Cryptography.X509Certificates;

	[TaskName("Collect Patient Payment")]
	public class CollectPatientPaymentTask : GalvatronHtml5Task
	{
		public const string TASK_NAME = "Collect Patient Payment";
		/// <summary>
		/// {0} is the patient id. The path is relative and is joined to a base by InitBrowser or by
		/// the single sign-on redirect.
		/// </summary>
		public const string URL_FORMAT = "/payments-ui/#/payment/{0}?source=patient";
		private object _patientId;

		public CollectPatientPaymentTask(GeneralParameters parameters)
			: base(Convert.ToInt32(parameters["practiceId"]))
		{
			// ehrPatientId must be present and numeric, or Convert throws before the browser
			// starts.
			_patientId = Convert.ToInt32(parameters["ehrPatientId"]);
			SetTitle(TASK_NAME);
			
			InitBrowser(String.Format(URL_FORMAT, _patientId), false);
        }

		public static void StartExternalPaymentsTask(GeneralParameters parameters)
		{
			// Both parameters must convert to int, or Convert throws before any session or token
			// is created.
			var practiceId = Convert.ToInt32(parameters["practiceId"]);
			var patientId = Convert.ToInt32(parameters["ehrPatientId"]);

			// create token for sso.
			var token = BrokerFactory.GetAuthenticationBroker()
				.CreateSession(practiceId).ToString();

			// use token to get ssotoken.
			var ssoToken = BrokerFactory.GetAuthenticationBroker().CreateSsoToken(token);

			// build the base url
			string domain;
			var publicDirectoryService = new PublicDirectoryServiceRepository();
			// The result of the lookup is not checked. The launch url appends "login-ui" directly
			// to this value, so the value must end with '/'.
			publicDirectoryService.TryGetServiceAddressByName(@"GalvatronWebappBase", out domain);

			// build the patient url
			var url = String.Format(URL_FORMAT, patientId);

			// build the launch url, including the targeted patient's url.
			var target = String.Format("{0}login-ui/api/Login/sso?accessToken={1}&pm=true&redirectTo={2}", domain, ssoToken, Uri.EscapeDataString(url));

			// launch the galvatron app, log in the user, redirect to /payments-ui patient.
			Process.Start(target);
		}
	}
}
