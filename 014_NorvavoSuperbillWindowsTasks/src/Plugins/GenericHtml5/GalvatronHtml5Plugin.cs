using System;
using System.Linq;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5
{
    /// <summary>
    /// Browser-hosted plugin whose start URL is wrapped in a single-sign-on login link, and which
    /// answers a reauthenticate request with a fresh login link.
    /// </summary>
    public class GalvatronHtml5Plugin:GenericHtml5Plugin
    {
       #region Constants

        private const string GALVATRON_WEB_APP_BASE = "GalvatronWebappBase";

        #endregion

       #region Members

        private int _practiceId;

        /// <summary>
        /// Static, so the web root is looked up once and shared by every instance for the life of
        /// the process.
        /// </summary>
        private static string _webRoot;
       #endregion

        public GalvatronHtml5Plugin(int practiceId, string url, bool showDevTools=false)
            : base()
        {
            _practiceId = practiceId;

            // Each call creates a new broker session and token, so building the URL here costs two
            // broker round trips per plugin.
            _url = GetAuthUrl(url);

            // Unsubscribed in Dispose; without that the browser would keep this plugin alive
            // through the handler.
            Browser.OnResourceRequested += Browser_OnResourceRequested;

            _showDevTools = showDevTools;
        }

        #region General

        /// <summary>
        /// Dispose of the object
        /// </summary>
        /// <param name="disposing">Set to true if disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Browser.OnResourceRequested -= Browser_OnResourceRequested;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public Methods
        // ReSharper disable once InconsistentNaming
        public string GetAuthUrl(string redirect,bool pm=true)
        {
            var token = GetSsoToken();

            var webRoot = getWebRoot();
            // The web root supplies scheme, host and port; path and query are replaced. The
            // redirect is escaped so that any '&' or '#' it holds stays inside its parameter.
            var uriBuilder = new UriBuilder(webRoot)
            {
                Path = "/login-ui/api/Login/sso", Query = string.Format("accessToken={0}&pm={1}&redirectTo={2}", token,pm,Uri.EscapeDataString(redirect ?? string.Empty))
            };
            return uriBuilder.ToString();
        }

        // ReSharper disable once InconsistentNaming
        public string getWebRoot()
        {
            // A null root is looked up again on the next call, so a failed lookup is retried
            // rather than cached.
            if (_webRoot == null)
            {
                try
                {
                    // If the registry throws, the public directory is tried after a one-second
                    // pause; that call blocks the calling thread.
                    ServiceRegistryRepository.GetInstance().TryGetCachedServiceEndpoint(GALVATRON_WEB_APP_BASE,out _webRoot);
                }
                catch
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
                    new PublicDirectoryServiceRepository()
                        .TryGetServiceAddressByName(GALVATRON_WEB_APP_BASE,out _webRoot);
                }
            }
            return _webRoot;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// create new session via BrokerServer to be able to use broker authentication
        /// </summary>
        /// <returns>session ID</returns>
        private string GetNewSession()
        {
            string sessionId = null;

            // The broker call runs on the control's thread; the closure hands the session id back
            // to this method.
            MethodInvoker action = delegate
            {
                sessionId = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetAuthenticationBroker()
                    .CreateSession(_practiceId)
                    .ToString();
            };

            // ExecutionContext flow is suppressed around the synchronous Invoke to avoid a
            // deadlock, and restored straight after.
            if (Control.InvokeRequired)
            {
                //supress execution context due to deadlock

                System.Threading.ExecutionContext.SuppressFlow();
                try
                {
                    Control.Invoke(action);
                }
                finally
                {
                    System.Threading.ExecutionContext.RestoreFlow();
                }
            }
            else
            {
                action();
            }
            return sessionId;
        }

        /// <summary>
        /// Generates an SSO token for a newly created session.
        /// </summary>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        private string GetSsoToken()
        {
            // A new session is created for every token, so each login URL carries its own session.
            var sessionId = GetNewSession();

            // Stays empty only if the delegate never assigns it; a throwing broker call surfaces
            // through Invoke instead.
            var token = String.Empty;

            MethodInvoker action = delegate
            {
                token =
                    Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetAuthenticationBroker().CreateSsoToken(sessionId
                        );
            };

            if (Control.InvokeRequired)
            {
                //supress execution context due to deadlock

                System.Threading.ExecutionContext.SuppressFlow();
                try
                {
                    Control.Invoke(action);
                }
                finally
                {
                    System.Threading.ExecutionContext.RestoreFlow();
                }
            }
            else
            {
                action();
            }

            return token;
        }

        #endregion
        #region Event Handlers

        protected virtual void Browser_OnResourceRequested(object sender,
            Norvavo.Windows.UI.Controls.Tasks.DataEventArgs<Norvavo.Windows.UI.Controls.Tasks.IHtml5RequestResponse>
                args)
        {
            var requestResponse = args.Data;

            var uri = new Uri(requestResponse.Request.Url);

            // Only requests to Norvavo or local hosts are inspected; any other request passes
            // through untouched.
            if (IsNorvavoOrLocalUri(uri))
            {
                if (uri.LocalPath.Contains("/login/reauthenticate"))
                {
                    var reauthUrl = string.Empty;
                    //supress execution context due to deadlock
                    System.Threading.ExecutionContext.SuppressFlow();
                   // The new token must be built and the redirect issued on the browser's thread;
                   // with a null redirect the query ends in "redirectTo=".
                   try
                   {
                       Browser.Invoke(new Action(() =>
                       {
                           reauthUrl = GetAuthUrl(null);
                           requestResponse.Redirect(reauthUrl);
                       }));
                   }
                   finally
                   {
                       System.Threading.ExecutionContext.RestoreFlow();
                   }
                }
            }
        }


        #endregion

    }
}
