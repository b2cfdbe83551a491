/*
 * Client for the timely filing web service. The constructor resolves the service's base address
 * once, and each method posts its request object to a named endpoint and reads back the same type.
 */
namespace Norvavo.Superbill.Windows.Tasks.Data
{
	public class TimelyFilingServiceClient : NorvavoServiceClientBase
	{
		private readonly string _baseUrl;

		public TimelyFilingServiceClient()
		{
			string url;
			var directoryService = new PublicDirectoryServiceRepository();
			directoryService.TryGetServiceAddressByName(@"TimelyFilingService", out url);
			// The trailing slash lets endpoint names be appended directly, giving
			// base/ClearinghouseStatus.
			_baseUrl = url + '/';
		}

		public ClearinghouseStatus GetClearinghouseStatus(ClearinghouseStatus requestData)
		{
			return ReauthorizeAndRetry(() =>
			{
				// The request is built inside the lambda, so each run of it through
				// ReauthorizeAndRetry creates its own request.
				var url = _baseUrl + @"ClearinghouseStatus";

				var request = PrepareHttpClient(url, HttpMethod.POST);

				PopulateRequest(request, requestData);

				return GetResponse<ClearinghouseStatus>(request);
			});
		}
        public ClearinghouseClaimInformation GetClearinghouseClaimInformation(ClearinghouseClaimInformation requestData)
        {
            return ReauthorizeAndRetry(() =>
            {
                var url = _baseUrl + @"ClearinghouseClaimInformation";

                var request = PrepareHttpClient(url, HttpMethod.POST);

                PopulateRequest(request, requestData);

                return GetResponse<ClearinghouseClaimInformation>(request);
            });
        }
	}
}
