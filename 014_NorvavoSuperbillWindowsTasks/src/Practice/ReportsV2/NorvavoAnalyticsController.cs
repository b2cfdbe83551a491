/*
 * Opens an analytics hub in the user's default browser, signed in through single sign-on. Start
 * looks up two service addresses by name. Only when both are non-null does it ask GetAuthUrl for a
 * login link, which carries a fresh access token and uses the hub address as the redirect target.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    using Norvavo.Superbill.BrokerServer.Definition;
    using System;
    using System.Diagnostics;

    using System.Web;

    public class NorvavoAnalyticsController
    {
        public NorvavoAnalyticsController()
        {
        }

        public void Start(int practiceId)
        {
            string hubUrl;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("GalvatronWebappBase", out hubUrl);
            string redirect;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("QlikHub", out redirect);

            if (hubUrl != null && redirect != null)
            {
                string authUrl = GetAuthUrl(hubUrl, redirect, practiceId);
                if (authUrl != null)
                {
                    Process.Start(authUrl);
                }
            }
        }

        private string GetAuthUrl(string webRoot, string redirect, int practiceId)
        {
            string sessionToken = BrokerFactory.GetAuthenticationBroker().CreateSession(practiceId).ToString();
            // The SSO token comes from a new session for the practice, so each call to Start
            // creates a new session.
            string accessToken = BrokerFactory.GetAuthenticationBroker().CreateSsoToken(sessionToken);
            return new UriBuilder(webRoot)
            {
                Path = "/login-ui/api/Login/sso",
                Query = $"accessToken={accessToken}&redirectTo={HttpUtility.UrlEncode(redirect)}"
            }.ToString();
        }
    }
}
