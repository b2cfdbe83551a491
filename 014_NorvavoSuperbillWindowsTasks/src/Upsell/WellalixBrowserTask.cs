using System;
using System.Diagnostics;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Upsell
{
	/// <summary>
	/// The Subscription HtmlTask
	/// </summary>
	[global::Norvavo.Windows.Tasks.TaskName("wellalix-browser-task")]
	public class WellalixBrowserTask : GalvatronHtml5Task, IUpsellTask
	{
		/// <summary>
		/// The task name.
		/// </summary>
		public const string TASK_NAME = "wellalix-browser-task";

		/// <summary>
		/// Gets the browser control.
		/// </summary>
		public GenericHtml5Control BrowserControl
		{
			get
			{
				return this._detail.Browser;
			}
		}

		/// <summary>
		/// Close dialog Event handler
		/// </summary>
		public event EventHandler CloseDialogHandler;

		/// <summary>
		/// General lead URL
		/// </summary>
        public const string GeneralTriggerOptimizelyUrl = "http://www.vendor.example/documents/ads/upsell/upsell-general.html";

		/// <summary>
		/// No show/Cancel fee URL
		/// </summary>
		public const string NoShowCancelTriggerOptimizelyUrl = "http://www.vendor.example/documents/ads/upsell/upsell-no-show.html";

        /// <summary>
        /// Signup URL
        /// </summary>
        private const string signupUrl = "http://www.vendor.example/pricing-upsell?up=1&pm=1{0}";
		
		/// <summary>
		/// Initialize the control.
		/// </summary>
		/// <param name="url"></param>
		/// <param name="practiceId"></param>
		public WellalixBrowserTask(string url, int practiceId)
			: base(practiceId)
		{
			//Create a new subscription plugin.
			_detail = new GalvatronHtml5Plugin(_practiceId, url, false);

			// Only allow clicking on publicsite urls.
			_detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;

			// Hookup the before browse handler.
			_detail.Browser.BeforeBrowse += this.Browser_BeforeBrowse;
			// The browser size is fixed at 600 by 600 pixels.
			_detail.Browser.Width = 600;
			_detail.Browser.Height = 600;
		}

		/// <summary>
		/// Browser before browse.
		/// </summary>
		/// <returns><c>true</c>, if browse was befored, <c>false</c> otherwise.</returns>
		/// <param name="sender">Sender.</param>
		/// <param name="request">Request.</param>
		/// <param name="navigationType">Navigation type.</param>
		/// <param name="isRedirect">If set to <c>true</c> is redirect.</param>
		protected override bool Browser_BeforeBrowse(object sender, Norvavo.Windows.UI.Controls.Tasks.IHtml5Request request, Norvavo.Windows.UI.Controls.Tasks.Html5NavigationType navigationType, bool isRedirect)
		{
			Uri uri = new Uri(request.Url);
			// Only link clicks to hosts ending in ".vendor.example" are intercepted; redirects and
			// other navigation fall through and return false.
			if (navigationType == Html5NavigationType.Link && uri.Host.EndsWith(".vendor.example"))
			{
				// The signup URL is passed to GetAuthUrl, which builds the URL that opens.
				string url = this._detail.GetAuthUrl(WellalixBrowserTask.signupUrl, false);

				// An empty or null URL opens nothing, but the dialog is still closed and the
				// navigation still handled.
				if (!string.IsNullOrEmpty(url))
				{
					// Process.Start with a URL opens it in the default browser.
					Process.Start(url);
				}

				if (this.CloseDialogHandler != null)
				{
					this.CloseDialogHandler.Invoke(null, null);
				}

				// Returning true marks the navigation as handled by this task.
				return true;
			}

			return false;
		}
	}
}
