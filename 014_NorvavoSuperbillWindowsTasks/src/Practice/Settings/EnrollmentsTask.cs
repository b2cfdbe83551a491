/*
 * Shows the enrollments web page inside a browser task and turns some of its navigations into
 * native desktop tasks. The constructor picks which page to load. Browser_BeforeBrowse then
 * inspects each requested URL. Insurance company detail links open the detail task, browse links
 * open the browser task with the practice ID, and any other URL goes to the base handler. Saving
 * an edited insurance company reloads the web page through a script.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;

using Norvavo.Windows.UI.Controls.Tasks;
using System.Text.RegularExpressions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName(TASK_NAME)]
    public class EnrollmentsTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "enrollments-task";

        private const string TITLE = "Insurance Companies";
        private string url;
        #region Constructors

        /// <summary>
        /// forceEnrollmentsPage defaults to false, which loads the page-moved notice instead of the
        /// enrollments list.
        /// </summary>
        public EnrollmentsTask(int practiceId, bool forceEnrollmentsPage = false)
            : base(practiceId)
        {
            this.SetTitle(TITLE);

            url = "/enrollments-ui/#/enrollments";
            //First feedback said they click the left arrow out of habit thinking they'll find what they need ---> going back to the insurance company page
            // display a page that tells users were they can access what they want
            if (!forceEnrollmentsPage)
            {
                url = "/enrollments-ui/#/page-moved";
            }

            this.InitBrowser(url, false);
        }
        #endregion

        #region Callbacks

        protected override bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {

            TaskRequest taskRequest = null;
            bool result = false;

            string urlToLower = request.Url.ToLower();

            // Matches a numeric id after task/insurancecompany/, for example
            // ".../task/insurancecompany/1234". The id is then taken from the last '/' segment,
            // "1234", and parsed to 1234.
            Regex re = new Regex(@"task/insurancecompany/(?:\d*\.)?\d+");

            if (re.Match(urlToLower).Success)
            {
                // when url has: task/insurancecompany/999999
                string[] values = request.Url.Split('/');
                string sId = values[values.Length - 1];

                int insuranceCompanyId;

                // A failed parse is reported through ExceptionHandler together with the unparsed
                // segment.
                if (!Int32.TryParse(sId, out insuranceCompanyId))
                {
                    ExceptionHandler.HandleException(
                        new ArgumentException("Unable to get InsuranceCompanyId" + sId));
                }

                taskRequest = new TaskRequest("Insurance Company Detail");

                // OnEdit reloads this page after a successful edit, so the changed company shows
                // up in the list.
                taskRequest.Parameters = new InsuranceCompanyParameters(insuranceCompanyId, true)
                {
                    OnEdit = OnEditedSuccesful
                };
            }
            else if (urlToLower.Contains("task/insurancecompany/browse"))
            {
                // when url has: task/insurancecompany/browse
                taskRequest = new TaskRequest("Insurance Company Browser");

                var generalparameters = new GeneralParameters();
                generalparameters.Add("PracticeID", _practiceId);

                taskRequest.Parameters = generalparameters;
            }

            // A handled URL loads the matching task and returns true without calling the base
            // handler, and every other URL is left to the base class.
            if (taskRequest != null)
            {
                LoadTask(taskRequest);
                result = true;
            }
            else
            {
                result = base.Browser_BeforeBrowse(sender, request, navigationType, isRedirect);
            }

            return result;
        }

        private void OnEditedSuccesful(object sender, EventArgs e)
        {
            RefresPage();
        }
        private void RefresPage()
        {
            this.ExecuteScript($"window.location.reload();");
        }

        #endregion

    }
}
