/*
 * Shows the user-account web site inside an embedded HTML5 browser and signs the user in through
 * the site's login page. The constructor builds a login URL that carries the current access and
 * refresh tokens and names the customer's active-users page as the redirect, then creates the
 * browser plugin. OnLoadTask places the plugin in the task's panel, OnUnload detaches it, and
 * Dispose releases the panel and the plugin.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security
{
    [TaskName(TITLE)]
    public class UserAccountTask : GenericTaskController, IDisposable
    {
        /// <summary>
        /// The placeholders are filled in order: access token, refresh token, the quest-customer
        /// flag (a bool, so it appears as "True" or "False"), and the redirect path.
        /// </summary>
        public const string K3USERACCOUNT_WEBSITE_LOGIN_FORMAT = "/login/index?Token={0}&RefreshToken={1}&IsCare360={2}&Redirect={3}";
        public const string K3USERACCOUNT_WEBSITE_STARTPAGE_FORMAT = "/user-account/App/customer/{0}/users/active";

        private const string TITLE = "User Accounts";
        private readonly Panel _panel;
        private GenericHtml5Plugin _detail;

        #region Constructor

        public UserAccountTask(GeneralParameters parameters)
        {
            SetTitle(TITLE);

            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;

            var format = K3USERACCOUNT_WEBSITE_STARTPAGE_FORMAT;

            // The start page becomes the Redirect value; with customer id 42 it reads
            // "/user-account/App/customer/42/users/active". The parameterless GetAuthUrl is handed
            // over as a delegate, so the plugin can ask for a freshly built login URL later.
            _detail = new LegacyHtml5Plugin(GetAuthUrl(string.Format(format, SystemSettingsController.CustomerId)), GetAuthUrl);
            _detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
        }

        /// <summary>
        /// Refreshes the OAuth tokens before reading them, then builds a login URL with no
        /// redirect. A null redirect formats as an empty Redirect value.
        /// </summary>
        private string GetAuthUrl()
        {
            LoginController.OAuthRefresh();
            return GetAuthUrl(null);
        }

        private string GetAuthUrl(string redirect)
        {
            string userAccountBaseUri;
            // The service directory supplies the site's base address, and the login path is
            // appended to it.
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("K3.Web.UserAccount", out userAccountBaseUri);
            var userAccountLoginPath = userAccountBaseUri + K3USERACCOUNT_WEBSITE_LOGIN_FORMAT;

            var accessToken = SystemSettingsController.Access_Token;
            var refreshToken = SystemSettingsController.Refresh_Token;
            var isCare360 = CustomerSettingsController.IsQuestCustomer;
            return string.Format(userAccountLoginPath, accessToken, refreshToken, isCare360, redirect);
        }


        #endregion Constructor

        #region Load and Save Data

        public override void OnLoadTask()
        {
            AttachPluginControl(_panel, _detail);
        }

        #endregion Load and Save Data

        #region IDisposable

        protected override void OnUnload()
        {
            DetachPluginControl(_detail);

            base.OnUnload();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed objects are released, and only on an explicit Dispose; a finalizer call
        /// does nothing here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_panel != null)
                    _panel.Dispose();
                if (_detail != null)
                {
                    _detail.Dispose();
                    _detail = null;
                }
            }
        }

        ~UserAccountTask()
        {
            Dispose(false);
        }

        #endregion IDisposable
    }
}
