/*
 * Shows one report from the reporting web site in an embedded browser and turns some of the
 * browser's navigations into desktop actions. The constructor looks up the report's stored
 * parameters and path, wraps the path in an OAuth login URL, creates the browser plugin, and hooks
 * its navigation and title events. Browser_BeforeBrowse inspects each requested URL. It can open
 * the claim browser, print the page to PDF, start a file export on a background worker, or switch
 * the section to another report, an edit screen or a saved-report task through LoadTask, which
 * runs on the UI thread. For an export, the worker logs in again over plain HTTP to get a session
 * cookie, then posts to the export URL and writes the response to the chosen file.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;
using Newtonsoft.Json;
using Norvavo.Windows.UI.Controls.Tasks;
using CefSharp;
using System.Threading;
using System.Reflection;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    ///     The task shows the list of all reports and allows you to select printing.
    /// </summary>
    [TaskName("Report V3 Viewer")]
    public class ReportV3ViewerTask : GenericTaskController, IDisposable
    {
        /// <summary>
        /// The placeholders are filled in order: access token, refresh token, the quest-customer
        /// flag, and the redirect path.
        /// </summary>
        public const string K3REPORTING_WEBSITE_LOGIN_FORMAT = "/login/index?Token={0}&RefreshToken={1}&IsCare360={2}&Redirect={3}";
        public const string K3REPORTING_WEBSITE_REPORTDASHBOARD_FORMAT = "/Reporting/App/{0}/{1}/Dashboard";
        public const string K3REPORTING_WEBSITE_REPORTSUMMARYEXPORT_FORMAT = "ArReportSummaryExport/{0}/{1}/{2}/{3}";
        public const string K3REPORTING_WEBSITE_REPORTDETAILEXPORT_FORMAT = "ArReportDetailExport/{0}/{1}/{2}/{3}/{4}";

        /// <summary>
        /// Carries one export request from the UI thread to the background worker. A null Content
        /// sends an empty POST body.
        /// </summary>
        public class ExportInfo
        {
            public string FileName { get; set; }
            public string Url { get; set; }
            public string Content { get; set; }
        }

        private readonly Hashtable _customizedParameters;
        private readonly Panel _panel;
        private readonly int _practiceID;
        private readonly ReportParameterValues _reportParameterValues;
        private readonly int _reportID;

        private GenericHtml5Plugin _detail;
        private BackgroundWorker _reportingExportAsync;

        #region Constructor

        public ReportV3ViewerTask(GeneralParameters parameters)
        {
            // Convert.ToInt32 turns a null value into 0, so a missing practice or report id
            // becomes 0 instead of an error.
            _practiceID = Convert.ToInt32(parameters["PracticeID"]);
            _reportID = Convert.ToInt32(parameters["ReportId"]);

            string reportName = "";
            if (parameters.ContainsKey("ReportName"))
                reportName = parameters["ReportName"].ToString();

            // The override parameters must be a Hashtable; any other type makes the cast throw.
            // That cast sits outside the try block below, so the exception leaves the constructor.
            if (parameters.ContainsKey("ReportOverrideParameters"))
                _customizedParameters = (Hashtable)parameters["ReportOverrideParameters"];

            // The lookup runs before the try block, so its failures also leave the constructor.
            _reportParameterValues = ReportDataAccess.GetReportParameters(reportName, _reportID, _practiceID);

            SetTitle(_reportParameterValues.Name);

            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;

            // A single worker serves every export from this task, so only one export runs at a
            // time.
            _reportingExportAsync = new BackgroundWorker();
            _reportingExportAsync.DoWork += Event_ReportingExportAsync_DoWork;

            // If anything in this block throws, _detail stays null. OnLoadTask and OnUnload check
            // for that before they touch the plugin.
            try
            {
                var reportPath = "";
                // A null or empty ReportPath parameter falls back to the path stored with the
                // report.
                if (parameters["ReportPath"] == null)
                    reportPath = _reportParameterValues.Path;
                else
                    reportPath = string.IsNullOrEmpty(parameters["ReportPath"].ToString()) ? _reportParameterValues.Path : parameters["ReportPath"].ToString();

                // "/" selects the dashboard. With customer 7 and practice 3, the redirect becomes
                // "/Reporting/App/7/3/Dashboard".
                if (reportPath == "/")
                {
                    const string format = K3REPORTING_WEBSITE_REPORTDASHBOARD_FORMAT;
                    reportPath = GetOAuthUrl(string.Format(format, SystemSettingsController.CustomerId, _practiceID, System.TimeZone.CurrentTimeZone.StandardName));
                }
                else
                {
                    // Fills the path's placeholders. For example,
                    // "/r/{CustomerID}/{PracticeID}/ar" becomes "/r/7/3/ar" for customer 7 and
                    // practice 3.
                    reportPath = reportPath.Replace("{CustomerID}", SystemSettingsController.CustomerId.ToString());
                    reportPath = reportPath.Replace("{PracticeID}", _practiceID.ToString());

                    reportPath = GetOAuthUrl(reportPath);
                    // The override parameters are appended to the whole login URL:
                    // "timeframe=TODAY" comes first and "hasFilters" comes last. Hashtable order
                    // decides the order of the parameters in between.
                    if (_customizedParameters != null)
                    {
                        var parameterQueryString = string.Empty;
                        foreach (DictionaryEntry entry in _customizedParameters)
                        {
                            // String values are escaped twice. "A B" first becomes "A%20B" and
                            // then "A%2520B"; other values are written with ToString, unescaped,
                            // so 5 gives "id=5&".
                            if (entry.Value.GetType() == typeof(string))
                                parameterQueryString += string.Format("{0}={1}&", entry.Key, HttpUtility.UrlEncode(Uri.EscapeUriString(entry.Value.ToString())));
                            else
                                parameterQueryString += string.Format("{0}={1}&", entry.Key, entry.Value);
                        }

                        // add hasFilters as the last param so report doesn't erase our overridden parameters
                        reportPath = reportPath + "?timeframe=" + "TODAY" + "&" + parameterQueryString + "hasFilters";
                    }
                }

                // The parameterless GetOAuthUrl delegate lets the plugin rebuild a login URL with
                // fresh tokens.
                _detail = new LegacyHtml5Plugin(reportPath, GetOAuthUrl);
                _detail.PopupBehaviour = PopupBehaviourType.NavigateNewGenericHtml5Task;
                _detail.Browser.BeforeBrowse += Browser_BeforeBrowse;
                // The page's generic "reporting" title is ignored, so the task keeps the report's
                // name until the page sets a more specific title.
                _detail.Browser.TitleChanged += (sender, args) =>
                    {
                        if (!_detail.Browser.Title.Equals("reporting", StringComparison.OrdinalIgnoreCase))
                            SetTitle(_detail.Browser.Title);
                    };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when this method acted on the URL. The branches are tried in order and the
        /// first match wins. Most checks use a lower-cased copy of the URL, but the "TASK/report"
        /// and "TASK/edit" checks use the original URL and are case-sensitive. "api/exporttopdf"
        /// must be tested before "api/export", because the second text is contained in the first.
        /// </summary>
        private bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            GeneralParameters taskParams = null;
            string taskName = null;
            var retVal = false;

            var url = request.Url.ToLower();
            
                if (url.Contains("gotoreadytosubmit"))
                {
                    // The four claim-browser shortcuts differ only in the claim state the browser
                    // opens with; each one is launched by LoadTask after the chain.
                    taskParams = new ClaimBrowserTaskParameters((int)ClaimBrowserState.ReadyToSubmit, true);
                    taskName = "Claim Browser";
                }
                else if (url.Contains("gotonoresponse"))
                {
                    taskParams = new ClaimBrowserTaskParameters((int)ClaimBrowserState.NoResponseClaim, true);
                    taskName = "Claim Browser";
                }
                else if (url.Contains("gotorejections"))
                {
                    taskParams = new ClaimBrowserTaskParameters((int)ClaimBrowserState.RejectedClaim, true);
                    taskName = "Claim Browser";
                }
                else if (url.Contains("gotodenials"))
                {
                    taskParams = new ClaimBrowserTaskParameters((int)ClaimBrowserState.DeniedClaim, true);
                    taskName = "Claim Browser";
                }
                else if (url.Contains("api/exporttopdf"))
                {
                    string filePath = null;
                    // If the save dialog is cancelled, nothing is printed and the method returns
                    // false.
                    if (InitSaveDialog("pdf", ref filePath))
                    {
                        PrintToPdfAsync(filePath);
                        retVal = true;
                    }
                }
                else if (url.Contains("api/export"))
                {
                    // url parsing
                    int beginIndex = url.IndexOf("api/export");
                    // Takes the third segment after "api/export". For ".../api/export/csv/12" the
                    // split gives "api", "export", "csv", "12", so the export type is "csv". The
                    // URL was lower-cased, which matches the lower-case names that InitSaveDialog
                    // compares against.
                    string exportType = url.Substring(beginIndex).Split('/')[2];

                    string filePath = null;
                    // IsBusy is checked first, so no save dialog appears while an earlier export
                    // is still running. The worker receives the URL in its original case.
                    if (!_reportingExportAsync.IsBusy && InitSaveDialog(exportType, ref filePath))
                    {
                        ExportInfo exportInfo = new ExportInfo();
                        exportInfo.FileName = filePath;
                        exportInfo.Url = request.Url;
                        exportInfo.Content = null;

                        // Keeps the worker thread from capturing this thread's execution context.
                        // RestoreFlow has to run on the same thread after SuppressFlow.
                        // RunWorkerAsync would throw while an earlier export is still running,
                        // so no export starts then.
                        ExecutionContext.SuppressFlow();
                        try
                        {
                        _reportingExportAsync.RunWorkerAsync(exportInfo);
                    }
                        finally
                        {
                        ExecutionContext.RestoreFlow();
                        }

                        retVal = true;
                    }
                }
                else if (request.Url.Contains("TASK/report"))
                {
                    // Report links are handled on the UI thread with Invoke, which waits until the
                    // new task has been requested.
                    var uri = new Uri(request.Url);
                    MethodInvoker act = () => LoadReportTask(uri);
                    if (Control.InvokeRequired)
                    {
                        ExecutionContext.SuppressFlow();
                        try
                        {
                        Control.Invoke(act);
                    }
                        finally
                        {
                        ExecutionContext.RestoreFlow();
                        }
                    }
                    else
                        act();

                    retVal = true;
                }
                else if (request.Url.Contains("TASK/edit"))
                {
                    var uri = new Uri(request.Url);
                    // Edit links follow the same pattern; LoadEditTask works out which screen to
                    // open.
                    MethodInvoker act = () => LoadEditTask(uri);
                    if (Control.InvokeRequired)
                    {
                    ExecutionContext.SuppressFlow();
                        try
                        {
                        Control.Invoke(act);
                    }
                        finally
                        {
                        ExecutionContext.RestoreFlow();
                        }
                    }
                    else
                        act();

                    retVal = true;
                }
                else if (url.Contains("task/save"))
                {
                    var uri = new Uri(request.Url);
                    var queryString = uri.Query;
                    // ParseQueryString already decodes the values, and UrlDecode below decodes
                    // them once more.
                    var queryStringCollection = HttpUtility.ParseQueryString(queryString);

                        // get report parameters from task save message
                    var reportParams = HttpUtility.UrlDecode(queryStringCollection["Parameters"]);
                        // get report id from task save message
                    var reportId = HttpUtility.UrlDecode(queryStringCollection["ReportId"]);

                    // Without a Parameters value no task is launched, but the URL still counts as
                    // handled.
                    if (!string.IsNullOrEmpty(reportParams))
                    {
                        // convert parameters from JSON to Norvavo parameter hash table
                        var hashParams = JsonConvert.DeserializeObject<Hashtable>(reportParams);

                        // launch saved report task with new parameters       
                        taskName = "new-saved-report-task";
                        GeneralParameters taskParameters = new GeneralParameters();
                        var reportIdAsInt = 0;
                        // A missing or non-numeric ReportId falls back to the id of the report
                        // this task shows.
                        if (int.TryParse(reportId, out reportIdAsInt))
                            taskParameters.Add("ReportId", reportIdAsInt);
                        else
                            taskParameters.Add("ReportId", _reportID);

                        taskParameters.Add("ReportParameters", hashParams);
                        taskParameters.Add("TimeFrame", "Today");
                        taskParams = taskParameters;
                    }

                    retVal = true;
                }

            // Only the claim-browser and saved-report branches set taskParams, and they share this
            // single LoadTask call.
            if (taskParams != null)
            {
                    LoadTask(taskParams, taskName);
                retVal = true;
            }

            return retVal;
        }

        #endregion Constructor

        /// <summary>
        /// Prints the current page through the embedded browser and reports the outcome in a
        /// message box. Margins are custom: 0 at the top, 10 at the bottom and right, 20 on the
        /// left.
        /// </summary>
        private async void PrintToPdfAsync(string filePath)
        {
            GenericHtml5Control browser = _detail.Browser;

            var settings = new PdfPrintSettings
                               {
                                   MarginType = CefPdfPrintMarginType.Custom,
                                   MarginBottom = 10,
                                   MarginTop = 0,
                                   MarginLeft = 20,
                                   MarginRight = 10
                               };

            var success = await browser.PrintToPdfAsync(filePath, settings);

            if (success)
                MessageBox.Show("Pdf was saved to " + filePath);
            else
                MessageBox.Show("Unable to save Pdf, check that you have write permissions to " + filePath);
        }

        #region Navigate to another page

        /// <summary>
        ///     Replaces the current task SimpleDetail - wear the current task will be closed. Used to close or display data.
        /// </summary>
        /// <param name="uri">address</param>
        private void LoadEditTask(Uri uri)
        {
            // The path must contain "TASK/edit/" in this exact case, which BeforeBrowse checks
            // before calling here. For "/x/TASK/edit/patient/15" the split gives "TASK", "edit",
            // "patient", "15", so the type is "patient" and the id is 15. Types other than the
            // three handled below do nothing.
            var url = uri.AbsolutePath;
            var urlIndexOfTask = url.IndexOf("TASK/edit/");
            var taskString = url.Substring(urlIndexOfTask);

            var taskType = taskString.Split('/')[2];
            var taskId = Convert.ToInt32(taskString.Split('/')[3]);
            if (taskType == "patient")
            {
                var taskParameters = new SimpleDetailParameters(taskId, true);
                var taskName = "Patient Detail";
                LoadTask(taskParameters, taskName);
            }
            else if (taskType == "claim")
            {
                var taskParameters = new SimpleDetailParameters(taskId, true);
                var taskName = "Claim Detail";
                LoadTask(taskParameters, taskName);
            }
            else if (taskType == "patientpayment")
            {
                // Finds up to 20 payments for the payer, newest posting date first, and keeps only
                // rows whose PayerType is 'Patient'. Exactly one match opens that payment for
                // editing; several matches open the payment browser filtered by this payer; no
                // match opens nothing.
                Action act = () =>
                    {
                        SearchCriteria cr = new SearchCriteria();
                        cr.MaxRecords = 20;
                        cr.ExactMatch = false;
                        cr.Query = taskId.ToString();
                        cr.QueryDomain = "PayerID";

                        IPaymentBroker broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetPaymentBroker();

                        // get list of payments for the selected payer
                        QueryServiceResponse response = broker.GetPaymentSummary(_practiceID, PaymentAppliedStatus.All, cr, "PostingDate", "DESC", "All");

                        // grab the dataview and filter payments for only patient payments
                        response.Data.Tables[0].DefaultView.RowFilter = "PayerType = 'Patient'";

                        if (response.Data.Tables[0].DefaultView.Count == 1)
                        {
                            DataView dv = response.Data.Tables[0].DefaultView;

                            GeneralParameters taskParameters;
                            taskParameters = new GeneralParameters();
                            taskParameters.Add("PaymentID", dv[0]["PaymentID"], true);
                            taskParameters.Add("Editing", true);

                            LoadTask(taskParameters, "Receive Payment New");
                        }
                        else if (response.Data.Tables[0].DefaultView.Count > 1)
                        {
                            GeneralParameters taskParameters;
                            taskParameters = new GeneralParameters();
                            taskParameters.Add("DisplayPatientPayments", "DisplayPatientPayments");
                            taskParameters.Add("PracticeID", _practiceID, true);
                            taskParameters.Add("Query", taskId, true);
                            taskParameters.Add("QueryDomain", "PayerID", true);
                            taskParameters.Add("DisplayAllPayments", true, true);

                            LoadTask(taskParameters, "Payment Browser");
                        }
                    };

                // BeginInvoke queues the lookup on the UI thread and does not wait for it, unlike
                // the Invoke calls used elsewhere in this class.
                if (Control.InvokeRequired)
                    {
                    ExecutionContext.SuppressFlow();
                        {
                        Control.BeginInvoke(act);
                    }
                        ExecutionContext.RestoreFlow();
                }
                else
                    act();
            }
        }

        private void LoadReportTask(Uri uri)
        {
            // A missing or non-numeric "id" leaves mappedReportId at 0, and that 0 is still passed
            // to the parameter lookup.
            var query = HttpUtility.ParseQueryString(uri.Query);

            //Find the appropriate report/task by the mapped report id
            int mappedReportId = 0;
            int.TryParse(query["id"], out mappedReportId);

            //Find the params for this request based on the mapped report id
            var reportParams = ReportDataAccess.GetReportParameters(string.Empty, mappedReportId, _practiceID);

            var taskParameters = new GeneralParameters();
            taskParameters.Add("ReportName", reportParams.Name, true);
            // A V3 report id greater than zero takes precedence over the mapped id. The task to
            // open is named by the report's own parameters.
            taskParameters.Add("ReportId", reportParams.V3ReportId > 0 ? reportParams.V3ReportId : mappedReportId);
            LoadTask(taskParameters, reportParams.TaskName);
        }

        /// <summary>
        /// Opens a task by asking the section to switch to it. When called off the UI thread,
        /// Invoke blocks until the switch has run.
        /// </summary>
        private void LoadTask(ParametersObject taskParams, string taskName)
        {
            MethodInvoker act = () =>
            {
                var taskRequest = new TaskRequest();
                taskRequest.TaskName = taskName;
                taskRequest.Parameters = taskParams;

                Section.SwitchTo(taskRequest);
            };

            if (Control.InvokeRequired)
            {
                ExecutionContext.SuppressFlow();
                    {
                    Control.Invoke(act);
                }
                    ExecutionContext.RestoreFlow();
            }
            else
                act();
        }

        #endregion Navigate to another page

        #region OAuth

        private string GetOAuthUrl()
        {
            return GetOAuthUrl(null);
        }

        private string GetOAuthUrl(string redirect)
        {
            // Refreshes the tokens on every call, so each login URL carries current values.
            LoginController.OAuthRefresh();

            string reportingBaseUri;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("K3.Web.Reporting", out reportingBaseUri);
            var reportingLoginPath = reportingBaseUri + K3REPORTING_WEBSITE_LOGIN_FORMAT;

            var accessToken = SystemSettingsController.Access_Token;
            var refreshToken = SystemSettingsController.Refresh_Token;
            var isCare360 = CustomerSettingsController.IsQuestCustomer;
            // The result has the form
            // "{base}/login/index?Token=abc&RefreshToken=def&IsCare360=False&Redirect=/Reporting/App/7/3/Dashboard";
            // a null or empty redirect leaves Redirect blank.
            var reportPath = string.Format(reportingLoginPath, accessToken, refreshToken, isCare360, redirect);

            // When no access token is available, "?login" is appended to the URL.
            if (string.IsNullOrEmpty(accessToken))
                reportPath = reportPath + "?login";

            return reportPath;
        }

        #endregion OAuth

        #region implementing with custom startpage url

        public override void OnLoadTask()
        {
            if (_detail != null)
                AttachPluginControl(_panel, _detail);
        }

        #endregion implementing with custom startpage url

        /// <summary>
        /// Sets a file filter for "csv", "excel" and "pdf"; any other format shows the dialog with
        /// no filter. filePath changes, and the result is true, only when the user confirms the
        /// dialog.
        /// </summary>
        public bool InitSaveDialog(string fileFormat, ref string filePath)
        {
                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            if (fileFormat == "csv")
            {
                    saveFileDialog.Filter = "CSV file (*.csv)|*.csv";
            }
            else if (fileFormat == "excel")
            {
                    saveFileDialog.Filter = "Excel 2007-2010 (*.xlsx)|*.xlsx";
            }
            else if (fileFormat == "pdf")
            {
                    saveFileDialog.Filter = "PDF (*.pdf)|*.pdf";
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filePath = saveFileDialog.FileName;
                    return true;
                }
            return false;
            }

        #region export async

        /// <summary>
        /// Runs on the worker thread. Any failure while exporting is logged and shown in an error
        /// dialog, which is queued back to the UI thread.
        /// </summary>
        private void Event_ReportingExportAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ExportInfo exportInfo = (ExportInfo)e.Argument;
                Save(exportInfo.FileName, exportInfo.Url, exportInfo.Content);
            }
            catch (Exception ex)
            {
                MethodInvoker act = () => ExceptionHandler.LogErrorAndShowExceptionDialog(ex);
                if (Control.InvokeRequired)
                {
                    ExecutionContext.SuppressFlow();
                    {
                    Control.BeginInvoke(act);
                }
                    ExecutionContext.RestoreFlow();
                }
                else
                    act();
            }
        }

        private void Save(string fileName, string url, string content)
        {
            // Logs in with an empty redirect only to collect the session cookie from the response
            // headers; the body of the login response is not read.
            string loginPath = GetOAuthUrl("");
            HttpWebRequest loginReq = (HttpWebRequest)WebRequest.Create(loginPath);
            using (WebResponse loginResp = loginReq.GetResponse())
            {
                CookieContainer container = GetSessionCookieContainer(url, loginResp);
                WriteResponseDataToFile(fileName, url, container, content);
            }
        }

        /// <summary>
        /// Builds one cookie from the set-cookie entry. The part containing "asp.net" supplies name
        /// and value, and a part containing "path" supplies the path. The domain is the data URL's
        /// host, so the container sends the cookie there. If no part contains "asp.net", the cookie
        /// has no name and is not added.
        /// </summary>
        private CookieContainer GetSessionCookieContainer(string dataUrl, WebResponse loginResp)
        {
            CookieContainer container = new CookieContainer();

            // get .ASPX cookie
            foreach (string header in loginResp.Headers.Keys)
            {
                if (header.Equals("set-cookie", StringComparison.OrdinalIgnoreCase))
                {
                    string cookieHeaderVal = loginResp.Headers[header];
                    string[] cookieAtts = cookieHeaderVal.Split(';');
                    Cookie cookie = new Cookie();
                    cookie.Domain = new Uri(dataUrl).Host;
                    foreach (var cookieAtt in cookieAtts)
                    {
                        // The checks run in order for each part. For "ASP.NET_SessionId=xyz;
                        // path=/; HttpOnly" the result is name "ASP.NET_SessionId", value "xyz",
                        // path "/" and HttpOnly set. A part containing both "path" and "asp.net"
                        // is treated only as the path.
                        if (cookieAtt.Trim().Equals("httponly", StringComparison.OrdinalIgnoreCase))
                            cookie.HttpOnly = true;
                        else if (cookieAtt.Trim().ToLower().Contains("path"))
                            cookie.Path = cookieAtt.Split('=')[1];
                        else if (cookieAtt.Trim().ToLower().Contains("asp.net"))
                        {
                            cookie.Name = cookieAtt.Split('=')[0];
                            cookie.Value = cookieAtt.Split('=')[1];
                        }
                    }
                    if (!string.IsNullOrEmpty(cookie.Name))
                        container.Add(cookie);
                }
            }
            return container;
        }

        /// <summary>
        /// Posts the content, form-encoded, to the export URL and writes the raw response bytes to
        /// fileName, replacing any existing file.
        /// </summary>
        private void WriteResponseDataToFile(string fileName, string url, CookieContainer container, string content)
        {
            // request file
            HttpWebRequest dataReq = (HttpWebRequest)WebRequest.Create(url);
            dataReq.CookieContainer = container;
            dataReq.Method = "post";
            dataReq.ContentType = "application/x-www-form-urlencoded";
            // The length is counted in characters and the body is written as ASCII, so both counts
            // match only for ASCII content.
            dataReq.ContentLength = string.IsNullOrEmpty(content) ? 0 : content.Length;

            if (!string.IsNullOrEmpty(content))
            {
                using (Stream postData = dataReq.GetRequestStream())
                {
                    byte[] data = Encoding.ASCII.GetBytes(content);
                    postData.Write(data, 0, data.Length);
                    postData.Flush();
                }
            }

            using (WebResponse dataResp = dataReq.GetResponse())
            {
                using (StreamReader respStream = new StreamReader(dataResp.GetResponseStream()))
                {
                    using (FileStream writer = File.Create(fileName))
                    {
                        // The base stream is copied directly, so the StreamReader never decodes
                        // the bytes as text.
                        StreamHelper.CopyStream(respStream.BaseStream, writer);
                    }
                }
            }
        }

        #endregion export async


        #region IDisposable

        /// <summary>
        /// Detaches the plugin only if the constructor managed to create it, and unhooks the export
        /// handler before the base class unloads the task.
        /// </summary>
        protected override void OnUnload()
        {
            if (_detail != null)
                DetachPluginControl(_detail);
            _reportingExportAsync.DoWork -= Event_ReportingExportAsync_DoWork;
            base.OnUnload();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <param name="disposing">Dispose resources</param>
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

        ~ReportV3ViewerTask()
        {
            Dispose(false);
        }

        #endregion IDisposable
    }
}
