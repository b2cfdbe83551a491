/*
 * Shows the report-customization page in an embedded browser so the user can create a saved report
 * from a report id, its parameters and a timeframe. The constructor reads these, builds the page
 * URL and starts the browser. The report parameters go into the URL as an escaped JSON list: empty
 * values are dropped, and each value is paired with its friendly label. Browser_BeforeBrowse
 * watches navigation and closes the task when the page goes to a task/close URL.
 */
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Collections;
using Newtonsoft.Json;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    [TaskName(TASK_NAME)]
    public class NewSavedReportTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "new-saved-report-task";
        private const string TITLE = "New Saved Report";

        private int _reportId;
        private Hashtable _reportParameters;
        private string _timeframe;

        public NewSavedReportTask(int practiceId, Domain.GeneralParameters parameters) : base (practiceId)
        {
            _reportId = (int) parameters["ReportId"];
            _reportParameters = (Hashtable) parameters["ReportParameters"];

            // ReportId and ReportParameters are read without a check; only TimeFrame is optional,
            // and it defaults to NONE.
            if (parameters.ContainsKey("TimeFrame"))
            {
                _timeframe = parameters["TimeFrame"].ToString();
            }
            else
            {
                _timeframe = "NONE";
            }

            SetTitle(TITLE);

            // This must run after the fields are set, because GetQueryString reads all three of
            // them.
            var url = "/report-customization-ui/#/report-customization/new?" + GetQueryString();

            InitBrowser(url, false);
        }

        protected override bool Browser_BeforeBrowse(object sender, IHtml5Request request,
            Html5NavigationType navigationType, bool isRedirect)
        {
            // The URL is lowercased, so the task/close match ignores case.
            var url = request.Url.ToLower();

            if (url.Contains("task/close"))
            {
                MethodInvoker close = Close;
                // Off the UI thread, Close is posted to the control's thread with BeginInvoke. The
                // execution context is not carried across while it is posted, and RestoreFlow must
                // pair with SuppressFlow.
                if (Control.InvokeRequired)
                {
                    System.Threading.ExecutionContext.SuppressFlow();
                    Control.BeginInvoke(close);
                    System.Threading.ExecutionContext.RestoreFlow();
                }
                else
                {
                    Close();
                }

                // True is returned only for the close URL; every other navigation returns false.
                return true;
            }
            return false;
        }

        private Hashtable GetNonNullParams()
        {
            var blankParameters = new Hashtable();

            foreach (var key in _reportParameters.Keys)
            {
                // A value is dropped if it is null or its ToString() is empty, so an empty string
                // is never sent.
                if (_reportParameters[key] != null &&
                    !string.IsNullOrEmpty(_reportParameters[key].ToString()))
                {
                    blankParameters.Add(key, _reportParameters[key]);
                }
            }
            return blankParameters;
        }

        private List<FriendlyParameter> GetFriendlyParameters()
        {
            var friendlyParameters = new List<FriendlyParameter>();
            var reportParameters = GetNonNullParams();

            foreach (string key in reportParameters.Keys)
            {
                // Friendly-label keys are not sent as parameters of their own; each label is
                // attached to its base key. For example, LocationId=3 and
                // FRIENDLY_VALUE_LocationId="Main" give one entry {LocationId, 3, "Main"}. Because
                // the test uses Contains, any key with this text anywhere in it is skipped.
                if(key.Contains("FRIENDLY_VALUE"))
                    continue;

                var friendlyValue = string.Empty;
                if (reportParameters.ContainsKey(GetFriendlyParameterName(key)))
                {
                    friendlyValue = reportParameters[GetFriendlyParameterName(key)].ToString();
                }

                var p = new FriendlyParameter { ParameterName = key, ParameterValue = reportParameters[key], FriendlyValue = friendlyValue};
                friendlyParameters.Add(p);
            }
            return friendlyParameters;
        }

        private string SerializeFriendlyParameters(List<FriendlyParameter> friendlyParameters)
        {
            return JsonConvert.SerializeObject(friendlyParameters);
        }

        private string GetFriendlyParameterName(string parameterName)
        {
            return "FRIENDLY_VALUE_" + parameterName;
        }

        private string GetQueryString()
        {
            var friendlyParameters = GetFriendlyParameters();
            // EscapeDataString encodes the JSON's quotes, brackets and any '&' so they cannot
            // break the query string.
            return string.Format("&reportId={0}&timeFrame={1}&parameters={2}", _reportId, _timeframe, Uri.EscapeDataString(SerializeFriendlyParameters(friendlyParameters)));
        }

        public class FriendlyParameter
        {
            public string ParameterName { get; set; }
            public object ParameterValue { get; set; }
            public string FriendlyValue { get; set; }
        }
    }
}
