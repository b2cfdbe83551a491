/*
 * Wraps a GenericHtml5Control as a task plugin controller. It loads the configured URL once the
 * control reports it is initialised, and decides what happens when the page asks for a popup.
 * PopupBehaviour chooses between three actions: opening a new sibling GenericHTML5Task, navigating
 * the embedded browser, or passing http(s) links to the system default browser. The constructor
 * subscribes to the control's two events, and Dispose unsubscribes them before disposing the
 * control and nulling the field.
 */
using System;

using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using System.Diagnostics;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5
{
	public class GenericHtml5Plugin : GenericTaskPluginController
	{
		GenericHtml5Control _detail;
		protected string _url;
        protected Func<string> _getReauthUrl;
        /// <summary>
        /// Checked once when the control initialises; this class never sets it, so it stays false
        /// unless a subclass sets it.
        /// </summary>
        protected bool _showDevTools;

        private PopupBehaviourType _popupBehaviour = PopupBehaviourType.NavigateNewGenericHtml5Task;

        public GenericHtml5Control Browser { get { return _detail; } }

        /// <summary>Default NavigateNewGenericHtml5Task</summary>
        public PopupBehaviourType PopupBehaviour { get { return _popupBehaviour; } set { _popupBehaviour = value; } }

        public GenericHtml5Plugin()
            : this(null)
        {
        }

        /// <param name="getReauthUrl">Required to use session timeout features</param>
	    public GenericHtml5Plugin(string url, Func<string> getReauthUrl)
            : this(url)
        {
            _getReauthUrl = getReauthUrl;
        }

		public GenericHtml5Plugin(string url)
		{
			_url = url;
            // The same control is stored as the base _control and as _detail. Navigation waits for
            // its OnInitalized event rather than happening here.
            _control = _detail = GenericHtml5Control.NewInstance(null);
            _detail.PopupClicked += Detail_PopupClicked;
            _detail.OnInitalized += Detail_OnInitialized;
		}

	    public void ShowDevTools()
	    {
	        _detail.ShouldShowDevTools();
	    }

	    public void Navigate(string url)
	    {
	        _detail.Navigate(url);
	    }

	    public void ExecuteScript(string script)
	    {
	        _detail.ExecuteScript(script);
	    }

        private void Detail_OnInitialized(object sender, EventArgs e)
        {
            if (_url != null && !_url.StartsWith("/"))
            {
                _detail.Navigate(_url);
            }

            if (_showDevTools)
            {
                _detail.ShouldShowDevTools();
            }
        }

        private void Detail_PopupClicked(object sender, DataEventArgs e)
        {
            var url = e.Data.ToString();
            switch (_popupBehaviour)
            {
                case PopupBehaviourType.NavigateNewGenericHtml5Task:
                    MethodInvoker tryPostInvoker = delegate()
                    {
                        TaskRequest request = new TaskRequest();
                        request.TaskName = "GenericHTML5Task";
                        request.RequestMode = RequestMode.Sibling;
                        request.Parameters = new GeneralParameters("Url", url) {Unique = true};
                        OnSwitchTo(request);
                    };
                    // Off the UI thread the request is queued with BeginInvoke, so OnSwitchTo runs
                    // later on the control's thread.
                    if (Control.InvokeRequired)
                    {
                        //next call would flow permissions back into a new TaskBrowserForm created by base.OnSwitchTo.
                        //When it's completed, it tries to revert the RestoreFlow and the process crashes.
                        System.Threading.ExecutionContext.SuppressFlow();
                        Control.BeginInvoke(tryPostInvoker);
                        System.Threading.ExecutionContext.RestoreFlow();
                    }
                    else
                    {
                        tryPostInvoker();
                    }
                    break;

                case PopupBehaviourType.NavigateEmbedded:
                    _detail.Navigate(url);
                    break;

                case PopupBehaviourType.NavigateDefaultBrowser:
                    // Only absolute http and https URLs reach Process.Start; anything else, such
                    // as a relative path, is silently dropped.
                    if (url.StartsWith("http://") || url.StartsWith("https://"))
                        Process.Start(url);
                    break;
            }
        }

        protected bool IsNorvavoOrLocalUri(Uri requestUri)
		{
			// The host is matched by suffix, so "app.vendor.example" passes but the bare
			// "vendor.example" fails because the leading dot is part of the suffix. Only
			// "localhost" must match exactly.
			return requestUri.Host.EndsWith(".vendor.example")
				|| requestUri.Host.EndsWith(".vendorprod.example")
                || requestUri.Host.Equals("localhost");
		}

        protected override void Dispose(bool disposing)
        {
            // Because _detail is nulled below, a second Dispose call skips the control cleanup.
            if(disposing && _detail != null)
            {
                _detail.PopupClicked -= Detail_PopupClicked;
                _detail.OnInitalized -= Detail_OnInitialized;
                _detail.Dispose();
                _detail = null;
            }
            
            base.Dispose(disposing);
        }
    }
}
