using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;
using System;
using System.Linq;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    ///     ICD Readiness Task
    /// </summary>
    [TaskName(TASK_NAME)]
    public class IcdReadinessTask : GalvatronHtml5Task
    {
        // task mandatory info
        private const string TITLE = "ICD-10 Success Dashboard";

        public const string TASK_NAME = "icd-readiness-task";

        /// <summary>
        ///     Constructor for ICD Readiness Task
        ///     Initializes ICD Readiness html container
        /// </summary>
        public IcdReadinessTask(int practiceId, GeneralParameters parameters) : base(practiceId)
        {
            SetTitle(TITLE);
            var url = BuildUrl(parameters);
            InitBrowser(url, false); 
        }
        /// <summary>
        /// The parameters are not used yet, so every call yields the same dashboard route.
        /// </summary>
        private string BuildUrl(GeneralParameters parameters)
        {
            return $"/icd-readiness-ui/#";
        }

        /// <summary>
        /// This method activates the task when it is already loaded 
        /// Here we are updating the url in case the user changes a parameter b he/she double clicks the shortcut (icd readiness anlysis)
        /// </summary>
        /// <param name="parameter"></param>
        public override void Activate(ParametersObject parameter)
        {
            base.Activate(parameter);

            // Verifies whether the trigger of this method cames from 'shortcutbar_ItemSelected' method 
            // We are making this verification because this implementation will prevent the task from changing the dimensions
            if (Environment.StackTrace.Contains("Windows_ItemSelected"))
                return;

            // Assumes the activating parameters are GeneralParameters; any other type throws an
            // InvalidCastException here.
            var pars = (GeneralParameters)parameter;
            var url = BuildUrl(pars);
            Navigate(_detail.GetAuthUrl(url, true));
        }

        protected override bool Browser_BeforeBrowse(object sender, Norvavo.Windows.UI.Controls.Tasks.IHtml5Request request, Norvavo.Windows.UI.Controls.Tasks.Html5NavigationType navigationType, bool isRedirect)
        {           
            // Matching is done on the lower-cased URL, so the "pm:" commands below must be written
            // in lower case, including the space after the colon.
            string url = request.Url.ToLower();

            if (url.StartsWith("pm:"))
            {
                TaskRequest taskrequest = null;
                if (url.Equals("pm: icd-10 crosswalk"))
                {
                    taskrequest = new TaskRequest("Diagnosis Crosswalk");
                    taskrequest.RequestMode = RequestMode.OpenTask;
                }
                else if (url.Equals("pm: find encounter"))
                {
                    taskrequest = new TaskRequest("Encounter Browser");
                    taskrequest.RequestMode = RequestMode.OpenTask;
                }
                else if (url.Equals("pm: most commonly used diagnosis codes report"))
                {
                    taskrequest = new TaskRequest("Report V3 Viewer");
                    GeneralParameters gp = new GeneralParameters();
                    gp.Add("PracticeID", _practiceId);
                    // Report 88 is opened through the generic report viewer with the customer and
                    // practice placeholders left in the path.
                    gp.Add("ReportId", 88);
                    gp.Add("ReportName", "Most Commonly Used Diagnosis Codes");
                    gp.Add("ReportPath", "/Reporting/#/MostCommonlyUsedDiagnosisCodes/{CustomerID}/{PracticeID}");
                    taskrequest.Parameters = gp;
                    taskrequest.RequestMode = RequestMode.OpenTask;
                }

                // Returning true cancels browser navigation once a task has been started; unknown
                // "pm:" links fall through to the base handling.
                if (taskrequest != null)
                {
                    StartTask(taskrequest);
                    return true;
                }
            }
            return base.Browser_BeforeBrowse(sender, request, navigationType, isRedirect);
        }
    }
}
