/*
 * Opens the help website in the user's default browser with the current session and OAuth
 * credentials attached. The constructor builds the help URL with AuthNavigate and launches it,
 * then closes the task straight away. AuthNavigate gets a session token, refreshes OAuth, looks up
 * the "Website.Help" directory address and builds the embed URL. It also swaps in a fresh browser
 * plugin wired to this class's handlers. When that hosted browser hits a reauthentication page on
 * the help host, the page is redirected to a freshly built URL.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;
using System;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    [TaskName("Help And Support")]
    public class HelpAndSupportTask : GenericTaskController, IDisposable
    {
        /// <summary>
        /// Appended to the "Website.Help" address; the placeholders take the session token, the
        /// OAuth access token, the customer id and the escaped redirect target.
        /// </summary>
        public const string HELP_WEBSITE_FORMAT = "/embed?Token={0}&oauthtoken={1}&CustomerId={2}&Redirect={3}";
      
        private GenericHtml5Plugin _detailhtmlControl;
        private readonly Panel _panel;
        public override string Title
        {
            get { return "Help And Support"; }
        }

        public HelpAndSupportTask(string username,string url) : this(username, url, false)
        {
        }

        private string _username = "";
        /// <summary>
        /// Unless ignoreToken is set, the raw url is replaced by the tokenized help URL. If
        /// authentication fails, AuthNavigate returns "" and nothing is launched. The task closes
        /// whether or not a browser was started.
        /// </summary>
        public HelpAndSupportTask(string username, string url, bool ignoreToken)
        {
            _username = username;
            _detailhtmlControl = new GenericHtml5Plugin();
            _control = _detailhtmlControl.Control;
            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;

            string supportPage = url;
            if (!ignoreToken)
                supportPage = AuthNavigate(url);
            if (!string.IsNullOrEmpty(supportPage))
                System.Diagnostics.Process.Start(supportPage);
            Close();
        }


        /// <summary>
        /// Runs the script before every navigation so the page's right-click menu is suppressed. It
        /// returns false, the same value PracticeChecklistTask's handler returns for URLs it leaves
        /// alone.
        /// </summary>
        private bool Browser_BeforeBrowse(object sender, IHtml5Request request,
        Html5NavigationType navigationType, bool isRedirect)
        {
            var script = "document.oncontextmenu = function() { return false; }";
            _detailhtmlControl.Browser.ExecuteScript(script);

            return false;
        }

        /// <summary>
        /// Only a "/login/reauthenticate" request to the help host or a loopback address is
        /// rewritten. OAuth is refreshed, then the request is redirected to a new embed URL with an
        /// empty Redirect.
        /// </summary>
        private void Browser_OnResourceRequested(object sender, DataEventArgs<IHtml5RequestResponse> args)
        {
            IHtml5RequestResponse reqResp = args.Data;
            var req = reqResp.Request;
            if (req.Url.Contains("/login/reauthenticate"))
            {
                if (IsHelpSiteRequest(req.Url))
                {
                    OAuthReauth();
                    string supportPage = AuthNavigate(null);
                    reqResp.Redirect(supportPage);
                }
            }
            return;
        }

        private void OAuthReauth()
        {
            LoginController.OAuthRefresh();
        }

        /// <summary>
        /// Relative or unparsable URLs are rejected. Otherwise the host is compared
        /// case-insensitively with the host of the "Website.Help" directory address. If that lookup
        /// yields nothing, only loopback URLs pass.
        /// </summary>
        private static bool IsHelpSiteRequest(string url)
        {
            Uri requestUri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out requestUri))
                return false;
            if (requestUri.IsLoopback)
                return true;

            string supportWebsiteUrl;
            var ds = new PublicDirectoryServiceRepository();
            ds.TryGetServiceAddressByName("Website.Help", out supportWebsiteUrl);
            Uri supportUri;
            return !string.IsNullOrEmpty(supportWebsiteUrl)
                && Uri.TryCreate(supportWebsiteUrl, UriKind.Absolute, out supportUri)
                && string.Equals(requestUri.Host, supportUri.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A "url" entry triggers re-navigation. The old plugin is detached first because
        /// AuthNavigate replaces _detailhtmlControl, and the new one is attached afterwards. If
        /// authentication fails the field is unchanged and the same plugin is reattached.
        /// </summary>
        public override void Activate(ParametersObject parameter)
        {
            base.Activate(parameter);
            if (parameter != null && parameter is GeneralParameters
                && ((GeneralParameters)parameter).ContainsKey("url"))
            {
                DetachPluginControl(_detailhtmlControl);
                AuthNavigate(((GeneralParameters)parameter)["url"].ToString());
                AttachPluginControl(_panel, _detailhtmlControl);
            }
        }

        /// <summary>
        /// This is the AuthNavigate function using oAuth to display help for CRP
        /// </summary>
        private string AuthNavigate(string url)
        {
            // Stays "" when the token request fails, after the error has gone to ExceptionHandler.
            string tokenUrl = "";
            var authBroker = BrokerFactory.GetAuthenticationBroker();

            var response = authBroker.GetAuthenticationToken();

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
            }else
            { 
                // The session token is read from the first cell of the first row of the broker's
                // result.
                var token = response.Data.Tables[0].Rows[0][0].ToString();

                // Refreshing before reading Access_Token makes the URL carry the refreshed OAuth
                // token.
                LoginController.OAuthRefresh();
                var oauthToken = SystemSettingsController.Access_Token;

                string supportWebsiteUrl;
                //MUST CALL WITH CustomerID (SystemSettingsController.CustomerId), SESSION TOKEN (token), AND OAUTH TOKEN (oauthToken) OR ERROR WILL BE THROWN!
                var ds = new PublicDirectoryServiceRepository();
                ds.TryGetServiceAddressByName("Website.Help", out supportWebsiteUrl);
                // The redirect is escaped as data, so "a b/c" becomes "a%20b%2Fc", and a null url
                // gives an empty Redirect.
                tokenUrl = supportWebsiteUrl + string.Format(HELP_WEBSITE_FORMAT, token, oauthToken, SystemSettingsController.CustomerId, Uri.EscapeDataString(url ?? string.Empty));

                // Each successful call creates a new plugin and overwrites the field, so callers
                // must detach the previous one first, as Activate does.
                _detailhtmlControl = new GenericHtml5Plugin(tokenUrl);
                _detailhtmlControl.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
                _detailhtmlControl.Browser.OnResourceRequested += Browser_OnResourceRequested;
                _detailhtmlControl.Browser.BeforeBrowse += Browser_BeforeBrowse;
            }

            return tokenUrl;
        }


        ~HelpAndSupportTask()
        {
            _detailhtmlControl.Dispose();
        }

        /// <summary>
        /// Removes the plugin from its host before the base unload runs.
        /// </summary>
        protected override void OnUnload()
        {
            DetachPluginControl(_detailhtmlControl);
            base.OnUnload();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the panel and the plugin only when called from Dispose(), and nulls the plugin
        /// field.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_panel != null)
                {
                    _panel.Dispose();
                }
                if (_detailhtmlControl != null)
                {
                    _detailhtmlControl.Dispose();
                    _detailhtmlControl = null;
                }
            }
        }

        public override void OnLoadTask() { }

        /// <summary>
        /// Closes the task when Escape is pressed.
        /// </summary>
        private void HtmlControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
                Close();
        }
    }
}
