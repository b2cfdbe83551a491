/*
 * Reads and marks in-app message threads through the intercom web service, looking up its base
 * address once in the constructor. Every call checks that address first: when there is none, reads
 * return an empty conversation list and the mark call returns without sending anything. Otherwise
 * a request is built with PrepareHttpClient, given a body by PopulateRequest where needed, and
 * sent with GetResponse inside ReauthorizeAndRetry, both from NorvavoServiceClientBase.
 */
using System.Collections.Generic;
using Norvavo.Superbill.Windows.Tasks.Domain.IntercomObjects;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// Client of the intercom web service: the unread in-app messages of a user. Its address is
	/// the "IntercomService" entry of the public directory; without one, a user has no messages.
	/// </summary>
	public class IntercomServiceClient : NorvavoServiceClientBase
	{
		/// <summary>
		/// Null when the directory has no entry, and every method treats null as the service being
		/// off. When set, it always ends in exactly one slash.
		/// </summary>
		private readonly string _baseUrl;

		public IntercomServiceClient()
		{
			string url;
			if (new PublicDirectoryServiceRepository().TryGetServiceAddressByName("IntercomService", out url))
			{
				// Normalises the ending so that the relative paths appended later join with one
				// slash: "svc//" and "svc" both become "svc/".
				_baseUrl = url.TrimEnd('/') + '/';
			}
		}

		public ConversationList GetUnreadMessageThreadsForUser(int userId)
		{
			if (_baseUrl == null)
			{
				return new ConversationList { conversations = new List<Conversation>() };
			}
			return ReauthorizeAndRetry(() =>
			{
				var request = PrepareHttpClient(_baseUrl + string.Format("User/{0}/UnreadConversations", userId), HttpMethod.GET);
				return GetResponse<ConversationList>(request);
			});
		}

		/// <summary>
		/// This overload posts the user's account and pricing details in the body instead of
		/// putting the user id in the path. Its empty-list fallback matches the other overload.
		/// </summary>
		public ConversationList GetUnreadMessageThreadsForUser(int userId, int customerId, int practiceId, string practiceGuid, string userEmail,
			string pricingFamily, int editionTypeId, string companyType, int providerCount, string userRoles, bool tieredPricing)
		{
			if (_baseUrl == null)
			{
				return new ConversationList { conversations = new List<Conversation>() };
			}
			return ReauthorizeAndRetry(() =>
			{
				var request = PrepareHttpClient(_baseUrl + "UnreadConversations", HttpMethod.POST);
				PopulateRequest(request, new
				{
					UserId = userId,
					CustomerId = customerId,
					PracticeId = practiceId,
					PracticeGuid = practiceGuid,
					UserEmail = userEmail,
					PricingFamily = pricingFamily,
					EditionTypeId = editionTypeId,
					CompanyType = companyType,
					ProviderCount = providerCount,
					UserRoles = userRoles,
					TieredPricing = tieredPricing
				});
				return GetResponse<ConversationList>(request);
			});
		}

		public void MarkMessageAsRead(int userId, long threadId)
		{
			if (_baseUrl == null)
			{
				return;
			}
			// The wrapper's result is ignored. The PUT carries the user and thread ids both in the
			// path and in the body.
			ReauthorizeAndRetry(() =>
			{
				var request = PrepareHttpClient(_baseUrl + string.Format("User/{0}/Conversations/{1}/Read", userId, threadId), HttpMethod.PUT);
				PopulateRequest(request, new { UserId = userId, ThreadId = threadId });
				return GetResponse<object>(request);
			});
		}
	}
}
