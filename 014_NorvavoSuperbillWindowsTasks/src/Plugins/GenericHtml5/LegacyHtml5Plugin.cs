/*
 * Extends GenericHtml5Plugin to inspect every resource request made by the embedded browser. When
 * a request to a vendor or localhost host has "/login/reauthenticate" in its path, the request is
 * redirected to the URL returned by the getAuthUrl callback. The callback and the redirect run on
 * the browser control's thread.
 */
using System;

using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5
{
    public class LegacyHtml5Plugin : GenericHtml5Plugin
    {
        private readonly Func<string> _getAuthUrl;

        public LegacyHtml5Plugin(string url, Func<string> getAuthUrl)
            : base(url)
        {
            _getAuthUrl = getAuthUrl;
            Browser.OnResourceRequested += Browser_OnResourceRequested;
        }

        protected virtual void Browser_OnResourceRequested(object sender, DataEventArgs<IHtml5RequestResponse> args)
        {
            IHtml5RequestResponse requestResponse = args.Data;
            Uri requestUri = new Uri(requestResponse.Request.Url);
            if (IsNorvavoOrLocalUri(requestUri))
            {
                //If redirect back to core authentication page. 
                if (requestUri.LocalPath.Contains("/login/reauthenticate"))
                {
                    string jumpUrl = string.Empty;
                    // Execution-context flow is suppressed around Invoke, as in the base class's
                    // popup handling. Invoke blocks until the redirect has been set, so the
                    // request is redirected before this handler returns.
                    System.Threading.ExecutionContext.SuppressFlow();
                    Browser.Invoke(new Action(() =>
                    {
                        jumpUrl = _getAuthUrl();
                        requestResponse.Redirect(jumpUrl);
                    }));
                    System.Threading.ExecutionContext.RestoreFlow();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Browser.OnResourceRequested -= Browser_OnResourceRequested;
            }

            base.Dispose(disposing);
        }
    }
}
