/*
 * Hosts the patient statements delivery report page in an embedded browser and lets that page open
 * other desktop tasks. The constructor registers a JavascriptInterop object under the name
 * statementReportTask. Page script calls its public methods, which post the matching callback to
 * the UI control's thread. There, OnPatientInfo opens a patient detail task and
 * OnClearingHouseReport opens the clearinghouse report browser filtered to ERA responses.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    [TaskName(TaskName)]
    public sealed class ReportPatientStatementsDelivery : GalvatronHtml5Task
    {
        public const string TaskName = "ReportPatientStatementsDelivery";
        const string Title = "Patient Statements Delivery Report";
        const string ReportUrl = "/patient-statements-ui/#/reports-dashboard";

        public ReportPatientStatementsDelivery(int practiceId) : base(practiceId)
        {
            SetTitle(Title);
            InitBrowser(ReportUrl, false);

            JavascriptInterop interop = new JavascriptInterop(Control)
            {
                OnClearingHouseReport = OnClearingHouseReport,
                OnPatientInfo = OnPatientInfo
            };
            _detail.Browser.RegisterJavascriptObject("statementReportTask", interop);
            _detail.Browser.SaveDownloadFileFilter = "CSV (Comma delimited) (*.csv)|*.csv|All files (*.*)|*.*";
        }

        private void OnPatientInfo(string patientGuid)
        {
            // Throws FormatException if the page passes text that is not a GUID. The GUID's hash
            // code fills the integer argument of the detail parameters, and the GUID itself
            // travels in the hashtable.
            Guid guid = new Guid(patientGuid);
            TaskRequest request = new TaskRequest("Patient Detail");
            var hashtable = new Hashtable { { "PatientGuid", guid } };
            request.Parameters = new Domain.ComplexDetailParameters(guid.GetHashCode(), true, hashtable);
            StartTask(request);
        }

        private void OnClearingHouseReport()
        {
            TaskRequest request = new TaskRequest("Practice Clearinghouse Report Browser");

            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("PracticeID", _practiceId);
            parameters.Add("QueryArea", ClearinghouseResponseTypeSearchQueryDomain.ERA);
            request.Parameters = parameters;
            StartTask(request);
        }

        class JavascriptInterop
        {
            private readonly Control _control;
            public Action<string> OnPatientInfo;
            public Action OnClearingHouseReport;

            public JavascriptInterop(Control control)
            {
                _control = control;
            }

            /// <summary>
            /// Queues the callback on the control's thread instead of running it on the calling
            /// thread; nothing happens if no callback is set.
            /// </summary>
            public void ClearingHouseReport()
            {
                if (OnClearingHouseReport != null)
                    BeginInvoke(() => OnClearingHouseReport());
            }

            public void PatientInfo(string patientGuid)
            {
                if (OnPatientInfo != null)
                    BeginInvoke(() => OnPatientInfo(patientGuid));
            }

            private void BeginInvoke(Action action)
            {
                // Suppressing flow stops the calling thread's execution context from being
                // captured with the queued delegate. RestoreFlow must follow on the same thread,
                // or later asynchronous work started there would also run without the context
                // flowing.
                ExecutionContext.SuppressFlow();
                _control.BeginInvoke(action);
                ExecutionContext.RestoreFlow();
            }
        }
    }
}
