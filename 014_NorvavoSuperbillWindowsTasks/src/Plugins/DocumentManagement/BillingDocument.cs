/*
 * Hosts the billing batch-upload HTML5 page in a task. When the page navigates to any URL
 * containing "/close", it opens the Document Browser task and then closes itself. Both steps are
 * marshalled onto the control's thread when the navigation callback arrives on another thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
	[TaskName("Billing Document")]
	public class BillingDocument : GalvatronHtml5Task
	{
		public const string TASK_NAME = "Billing Document";
		private const string TITLE = "Billing Document";

		public BillingDocument(int practiceId) : base(practiceId)
		{
			SetTitle(TITLE);

			string bbPath = "/billing-tasks-ui/#/kmb-batch-upload";
			InitBrowser(bbPath, false);
		}

		protected override bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
		{
			// Matching is a plain substring test, so "/close" anywhere in the URL, including a
			// query string, triggers the hand-off.
			if (request.Url.Contains("/close"))
				StartDocumentBrowseTask();

			return false;
		}

        private void StartDocumentBrowseTask()
        {
            TaskRequest documentsTaskRequest = new TaskRequest("Document Browser");
            documentsTaskRequest.Parameters = new GeneralParameters();

            MethodInvoker switchTo = () =>
            {
                OnSwitchTo(documentsTaskRequest);
            };

            // Off the UI thread the switch is queued with BeginInvoke before the close is queued,
            // so the Document Browser is requested before this task closes.
            if (Control.InvokeRequired)
            {
                Control.BeginInvoke(switchTo);
            }
            else
            {
                switchTo();
            }
            //close the task itself
            MethodInvoker close = () =>
            {
                Close();
            };
            if (Control.InvokeRequired)
            {
                Control.BeginInvoke(close);
            }
            else
            {
                Close();
            }
        }

	}
}
