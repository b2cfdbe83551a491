/*
 * Calls the eligibility web service, whose base address is looked up by name in the public
 * directory when the client is constructed, with a slash appended. Each public method builds a URL
 * under that base and runs the whole request inside ReauthorizeAndRetry. Most methods POST a
 * JSON-populated request and read a typed response. The summary lookup instead fetches a JSON
 * string through GetJsonString and deserializes it with Json.NET.
 */
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Newtonsoft.Json;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	public class EligibilityServiceClient : NorvavoServiceClientBase
	{
		private readonly string _baseUrl;

        public EligibilityServiceClient()
		{
			var publicDirectoryService = new PublicDirectoryServiceRepository();
			string serviceAddress;
			publicDirectoryService.TryGetServiceAddressByName("EligibilityService", out serviceAddress);
			_baseUrl = serviceAddress + '/';
		}

		public EligibilityBatch PostEligibilityBatch(EligibilityBatch eligibilityBatch)
		{
			return ReauthorizeAndRetry(() =>
			{
				var url = _baseUrl + "/EligibilityBatch";
				var request = PrepareHttpClient(url, HttpMethod.POST);
				PopulateRequest(request, eligibilityBatch);
				return GetResponse<EligibilityBatch>(request);
			});
		}

		public EligibilityCheckResponse RequestCheckPatientEligibility(CheckPatientEligibilityRequest requestData)
		{
			return ReauthorizeAndRetry(() =>
			{
				var isIpIdPresent = requestData.InsurancePolicyID > 0;
                // A positive InsurancePolicyID selects the by-id endpoint. Zero or a negative
                // value, for example an unset 0, uses the endpoint that matches on insurance
                // details instead.
                var url = _baseUrl + (isIpIdPresent ? "CheckEligibilityByInsurancePolicyId" : "CheckEligibilityByInsuranceDetail");

				var request = PrepareHttpClient(url, HttpMethod.POST);
				PopulateRequest(request, requestData);
				return GetResponse<EligibilityCheckResponse>(request);
			});
		}

		public EligibilitySummary RequestCheckEligibilitySummary(EligibilitySummary requestData)
		{
			return ReauthorizeAndRetry(() =>
			{
				var dateOfService = requestData.DateOfService.Value.ToString(string.Format("{0:yyyy/MM/dd}", requestData.DateOfService.Value));
				// Customer and policy go in the path, and date of service and practice go in the
				// query string. RequestPerformEligibilityCheck uses the same path but POSTs
				// requestData to it.
				var url = _baseUrl + string.Format("CustomerId/{0}/PolicyGuid/{1}/EligibilitySummary?DateOfService={2}&PracticeID={3}", requestData.CustomerID, requestData.PolicyGuid, dateOfService, requestData.PracticeID);
				return JsonConvert.DeserializeObject<EligibilitySummary>(GetJsonString(url));
			});
		}

		public EligibilitySummary RequestPerformEligibilityCheck(EligibilitySummary requestData)
		{
			return ReauthorizeAndRetry(() =>
			{
				var url = _baseUrl + string.Format("CustomerId/{0}/PolicyGuid/{1}/EligibilitySummary", requestData.CustomerID, requestData.PolicyGuid);

				var request = PrepareHttpClient(url, HttpMethod.POST);
				PopulateRequest(request, requestData);
				return GetResponse<EligibilitySummary>(request);
			});
		}
	}
}
