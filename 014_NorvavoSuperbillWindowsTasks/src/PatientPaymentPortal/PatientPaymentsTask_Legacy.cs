/*
 * Shows the patient payments web app in an embedded HTML5 plugin. The plugin's first address is a
 * login URL that carries the current access token and redirects to a customer- and
 * practice-specific route. The constructor builds a container holding a hidden message panel and
 * the plugin, and hooks the browser's navigation event. When the embedded page navigates to
 * Stripe's OAuth authorize address, that address is opened in the system browser instead, the
 * embedded browser is hidden and the message is shown. OnUnload detaches the plugin.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using PublicDirectoryService;

namespace Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal
{
    public sealed class PatientPaymentsTask_Legacy : GenericTaskController, IDisposable
    {
        public const string TASK_NAME = "Patient Payments";
        public const string LOGIN_FORMAT = "/login/index?Token={0}&Redirect={1}";
        /// <summary>
        /// %23 is the percent-encoding of '#'. It keeps the hash route inside the Redirect query
        /// value instead of starting a fragment of the login URL. Example: customer 5, practice 7
        /// gives "/patient-payments/%23/5/7/settings".
        /// </summary>
        public const string URL_FORMAT = "/patient-payments/%23/{0}/{1}/settings";

        #region Data Members

        private readonly Plugins.GenericHtml5.GenericHtml5Plugin _detail;
        private readonly string _url;
        private MessagePanel _messagePanel;

        #endregion

        public PatientPaymentsTask_Legacy(int customerId, int practiceId)
        {
            SetTitle(TASK_NAME);

            var url = string.Format(URL_FORMAT, customerId, practiceId);
            _url = GetOAuthUrl(url);

            var container = new Panel();

            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.Padding = new Padding(5, 0, 5, 5);
            _messagePanel.Message =
                 "\nPlease complete your Stripe signup process in the opened web browser window.\n" + 
                 "Once you have completed the Stripe signup process, please reopen Patient Payment settings.";
            _messagePanel.Visible = false;
            container.Controls.Add(_messagePanel);

            _control = container;

            _detail = new LegacyHtml5Plugin(_url, GetOAuthUrl);
            // Pop-up windows requested by the page open in the default system browser.
            _detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
            _detail.Browser.BeforeBrowse += Browser_BeforeBrowse;

            AttachPluginControl(container, _detail);
        }

        private void launchStripeBrowser(string uri)
        {
            // Process.Start on an address opens it with the shell's default handler, normally the
            // user's browser.
            Process.Start(uri);
            _detail.Browser.Visible = false;
            // Invoke runs the visibility change on the thread that owns the panel.
            _messagePanel.Invoke(new MethodInvoker(() => {
                _messagePanel.Visible = true;
            }));
        }

        private bool Browser_BeforeBrowse(object sender, Norvavo.Windows.UI.Controls.Tasks.IHtml5Request request,
            Norvavo.Windows.UI.Controls.Tasks.Html5NavigationType navigationType, bool isRedirect)
        {
            // Contains is a substring test, so the authorize address matches with any query string
            // attached.
            if (request.Url.Contains("https://connect.stripe.com/oauth/authorize"))
            {
                // SuppressFlow keeps the current execution context from flowing into the invoked
                // work. RestoreFlow must follow on this same thread.
                ExecutionContext.SuppressFlow();
                Control.Invoke(new MethodInvoker(() => launchStripeBrowser(request.Url)));
                ExecutionContext.RestoreFlow();
            }

            return false;
        }

        private string GetOAuthUrl()
        {
            return GetOAuthUrl(null);
        }

        private string GetOAuthUrl(string redirect)
        {
            // The refresh runs before Access_Token is read, so the URL gets the refreshed token.
            LoginController.OAuthRefresh();

            string serviceAddress;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("K3.Web.PatientPayments", out serviceAddress);

            var baseUrl = serviceAddress + LOGIN_FORMAT;
            var token = SystemSettingsController.Access_Token;

            var ret = string.Format(baseUrl, token, redirect);
            // With no token, "?login" is appended after the full formatted URL.
            if (string.IsNullOrEmpty(token))
            {
                ret += "?login";
            }

            return ret;
        }

        protected override void OnUnload()
        {
            // The plugin is detached before the base unload runs.
            DetachPluginControl(_detail);
            base.OnUnload();
        }

        public void Dispose()
        {
        }
    }
}
