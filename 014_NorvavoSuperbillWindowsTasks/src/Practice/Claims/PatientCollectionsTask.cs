/*
 * Hosts the patient collections web UI in an HTML5 task tab, available only with the dunning
 * management feature. The constructor and Activate both build the page path from an optional
 * DunningMessagesSettingUrl parameter, which is placed after the '#'. Activate navigates through
 * the detail's auth URL unless it was reached from an item-selection call. Browser_BeforeBrowse
 * intercepts two kinds of page navigation and starts native tasks for them.
 */
using System;
using Infragistics.Win;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.BusinessRule.Engine;
using System.Web;
using Newtonsoft.Json;
using Norvavo.Superbill.Windows.Tasks.Properties;
using Norvavo.Superbill.Windows.UI.Controls;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using XtraGrid = DevExpress.XtraGrid;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [TaskName(TASK_NAME)]
    [SoftwareFeatureRestriction(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature.DunningManagementAsAService)]
    public class PatientCollectionsTask : Norvavo.Superbill.Windows.Tasks.Practice.General.GalvatronHtml5Task
    {
        public const string TASK_NAME = "patient-collections-task";
        private const string TITLE = "Patient Collections";

        public PatientCollectionsTask(int practiceId, GeneralParameters parameters) : base(practiceId)
        {
            SetTitle(TITLE);
            var url = BuildUrl(parameters);
            InitBrowser(url);
        }

        private string BuildUrl(GeneralParameters parameters)
        {
            // If the parameters are null or the key is missing, the path is
            // "/patient-collections-ui/#". A value of "messages" yields
            // "/patient-collections-ui/#messages".
            string dunningMessagesAnchor = parameters != null && parameters.ContainsKey("DunningMessagesSettingUrl") ? Convert.ToString(parameters["DunningMessagesSettingUrl"]) : "";
            return @"/patient-collections-ui/#" + dunningMessagesAnchor;
        }

        public override void Activate(ParametersObject parameter)
        {
            base.Activate(parameter);
            // Base activation still runs. When the call stack contains Windows_ItemSelected, the
            // current page is left as it is.
            if (Environment.StackTrace.Contains("Windows_ItemSelected"))
                return;

            // A null parameter casts to null, which BuildUrl handles as an empty fragment.
            var parameters = (GeneralParameters)parameter;
            
            string url = BuildUrl(parameters);

            Navigate(_detail.GetAuthUrl(url));
        }

        protected override bool Browser_BeforeBrowse(object sender, Norvavo.Windows.UI.Controls.Tasks.IHtml5Request request, Norvavo.Windows.UI.Controls.Tasks.Html5NavigationType navigationType, bool isRedirect)
        {
            // The URL is lowercased, so the prefix and substring checks below ignore case.
            string url = request.Url.ToLower();
            if (url.StartsWith("pm: edit patient"))
            {
                TaskRequest tr = null;
                tr = new TaskRequest("Patient Detail");
                // The patient id is taken from the segment after the first '/': "pm: edit
                // patient/42" gives 42. Convert.ToInt32 throws if that segment is not numeric.
                tr.Parameters = new Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters(Convert.ToInt32(url.Split('/')[1]), true);
                tr.RequestMode = RequestMode.Relaxed;
                this.StartTask(tr);
                return true;
            }
            else if (url.Contains("task/patient-statement-redirect"))
            {
                TaskRequest tr = null;
                tr = new TaskRequest("Patient Statements Submit Wizard");
                tr.RequestMode = RequestMode.Relaxed;
                this.StartTask(tr);
                return true;
            }
            // URLs that neither branch handles fall through to the base handler's decision.
            return base.Browser_BeforeBrowse(sender, request, navigationType, isRedirect);
        }
    }
}
