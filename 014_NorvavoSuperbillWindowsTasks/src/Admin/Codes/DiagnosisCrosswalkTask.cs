/*
 * Shows the reporting service's diagnosis crosswalk page for a customer and practice in an
 * embedded HTML5 browser. The page is reached through a login URL that carries the current access
 * token and redirects to the crosswalk path. Navigations to export links are cancelled and turned
 * into file downloads: the user picks a path, then a BackgroundWorker logs in again to obtain an
 * ASP.NET session cookie, rebuilds the export link's query string as form data, POSTs it and
 * streams the response into the chosen file. ExportInfo carries the file name and link from the UI
 * thread to the worker.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Net;
using Norvavo.Superbill.BrokerServer.Definition;
#endregion

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    [TaskName("Diagnosis Crosswalk")]
    public class DiagnosisCrosswalkTask : GenericTaskController
    {
        #region Fields (3)

        /// <summary>
        /// Filled with the customer ID, then the practice ID; the result becomes the Redirect value
        /// of LOGIN_FORMAT.
        /// </summary>
        public const string URLFORMAT = "/Reporting/Crosswalk/{0}/{1}/SecureIndex";
        public const string LOGIN_FORMAT = "/login/index?Token={0}&Redirect={1}";

        private readonly GenericHtml5Plugin _detail;
        private BackgroundWorker _reportingExportAsync;
        private readonly string _url;

        #endregion Fields

        #region Constructors (1)

        public DiagnosisCrosswalkTask(int customerId, int practiceId)
        {

            Control control = _control = new Panel();

            _reportingExportAsync = new BackgroundWorker();
            _reportingExportAsync.DoWork += Event_ReportingExportAsync_DoWork;

            string path = String.Format(URLFORMAT, customerId, practiceId);
            // GetOAuthUrl refreshes the OAuth token and wraps the crosswalk path in a login URL,
            // so the page opens signed in when a token exists.
            _url = GetOAuthUrl(path);

            // Popups go to the default system browser; the plugin also gets GetOAuthUrl as a
            // method group alongside the start URL.
            _detail = new LegacyHtml5Plugin(_url, GetOAuthUrl) { PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser };
            _detail.Browser.BeforeBrowse += Browser_BeforeBrowse;

            // Attach the management screen
            AttachPluginControl(control, _detail);

            SetTitle("Diagnosis Crosswalk");
        }

        /// <summary>
        /// Returning true cancels the navigation. Any URL containing exportcrosswalk, codes.csv or
        /// icd9codes.xlsx is cancelled even when the user dismisses the save dialog; other URLs
        /// load normally.
        /// </summary>
        bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            var cancel = false;

            //Check if what we are navigating to is Export action

            if (request.Url.ToLower().Contains("exportcrosswalk") || request.Url.ToLower().Contains("codes.csv") || request.Url.ToLower().Contains("icd9codes.xlsx"))
            {//Read the requested file format from the type parameter
                var searchTextIndex = request.Url.ToLower().IndexOf("type=");
                // Everything after "type=" to the end of the lowercased URL is taken as the
                // format: "...&type=4" yields "4", which InitSaveDialog maps to CSV.
                var fileFormat = request.Url.ToLower().Substring(searchTextIndex + "type=".Length, request.Url.Length - (searchTextIndex + "type=".Length));
                string filePath = null;
                if (InitSaveDialog(fileFormat, ref filePath))
                {
                    ExportInfo e = new ExportInfo();
                    e.FileName = filePath;
                    // The original-case URL is kept for the worker, which parses its query into
                    // POST data; Content is filled in later by Save.
                    e.Url = request.Url;
                    e.Content = null;

                    // Do not allow user's privileges to flow to the thread
                    System.Threading.ExecutionContext.SuppressFlow();
                    try
                    {
                        _reportingExportAsync.RunWorkerAsync(e);
                    }
                    finally
                    {
                        // Restored in finally so the flow comes back even when RunWorkerAsync
                        // throws, which it does if a previous export is still running.
                        System.Threading.ExecutionContext.RestoreFlow();
                    }
                }
                cancel = true;
            }
            return cancel;

        }

        /// <summary>
        /// Codes "4", "3" and "2" choose CSV, Excel and PDF filters; any other value shows the
        /// dialog without a filter. filePath is set and true returned only when the user confirms.
        /// </summary>
        public bool InitSaveDialog(string fileFormat, ref string filePath)
        {
            SaveFileDialog sav = new SaveFileDialog();

            if (fileFormat == "4")
            {
                sav.Filter = "CSV file (*.csv)|*.csv";
            }
            else if (fileFormat == "3")
            {
                sav.Filter = "Excel 2007-2010 (*.xlsx)|*.xlsx";
            }
            else if (fileFormat == "2")
            {
                sav.Filter = "Pdf file (*.pdf)|*.pdf";
            }

            if (sav.ShowDialog() == DialogResult.OK)
            {
                filePath = sav.FileName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs on the worker thread. Any failure in the login, the request or the file write is
        /// caught here; when called off the UI thread, the error dialog is marshalled to the
        /// control's thread via BeginInvoke.
        /// </summary>
        void Event_ReportingExportAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ExportInfo exportInfo = (ExportInfo)e.Argument;

                Save(exportInfo.FileName, exportInfo.Url, exportInfo.Content);
            }
            catch (Exception exc)
            {
                if (Control.InvokeRequired)
                {
                    System.Threading.ExecutionContext.SuppressFlow();
                    Control.BeginInvoke(new MethodInvoker(() => ExceptionHandler.LogErrorAndShowExceptionDialog(exc)));
                    System.Threading.ExecutionContext.RestoreFlow();
                }
                else
                {
                    ExceptionHandler.LogErrorAndShowExceptionDialog(exc);
                }
            }
        }

        /// <summary>
        /// Get a session cookie and then export data to a file.
        /// </summary>
        void Save(string fileName, string url, string content)
        {
            // An empty redirect gives a plain login URL for the current token.
            string loginUrl = GetOAuthUrl("");

            // This first call is necessary to get a session cookie.
            HttpWebRequest loginReq = (HttpWebRequest)WebRequest.Create(loginUrl);

            using (WebResponse loginResp = loginReq.GetResponse())

            {

                // The cookie domain comes from the export URL's host, so the cookie is sent on the
                // second request to that host.
                System.Net.CookieContainer cookies = GetSessionCookieContainer(url, loginResp);

                string baseUrl = "";
                // The incoming content argument is discarded here and replaced by the form data
                // PreparePostData builds from the export link.
                PreparePostData(url, out baseUrl, out content);
                // This second call will return the data, now that we have issued a valid session cookie
                // and include the necessary AntiForgery form field and value and POST IT
                WriteResponseDataToFile(fileName, baseUrl, cookies, content);
            }
        }

        /// <summary>
        /// Builds at most one cookie per Set-Cookie header from its ';'-separated parts. For
        /// "ASP.NET_SessionId=abc; path=/; HttpOnly" the result has Name "ASP.NET_SessionId", Value
        /// "abc", Path "/" and HttpOnly true; a header without an "asp.net" part adds nothing.
        /// </summary>
        System.Net.CookieContainer GetSessionCookieContainer(string dataUrl, WebResponse loginResp)
        {
            System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();
            foreach (string key in loginResp.Headers.Keys)
            {
                if (key.Equals("set-cookie", StringComparison.OrdinalIgnoreCase))
                {
                    string cookieInfo = loginResp.Headers[key];
                    string[] cookieParts = cookieInfo.Split(';');

                    // Assume the setting of the AsP.Net_SessionId only
                    System.Net.Cookie sessCookie = new System.Net.Cookie();
                    sessCookie.Domain = new Uri(dataUrl).Host;

                    foreach (var part in cookieParts)
                    {
                        if (part.Trim().Equals("httponly", StringComparison.OrdinalIgnoreCase))
                            sessCookie.HttpOnly = true;
                        else if (part.Trim().ToLower().Contains(@"path"))
                            sessCookie.Path = part.Split('=')[1];
                        else if (part.Trim().ToLower().Contains(@"asp.net"))
                        {
                            sessCookie.Name = part.Split('=')[0];
                            sessCookie.Value = part.Split('=')[1];
                        }
                    }
                    if (!string.IsNullOrEmpty(sessCookie.Name))
                        cookieContainer.Add(sessCookie);
                }
            }
            return cookieContainer;
        }

        /// <param name="url">Url to the export screen</param>
        /// <param name="content">String representing the POST Data that will be posted to export URL request</param>
        void WriteResponseDataToFile(string fileName, string url, System.Net.CookieContainer container, string content)
        {
            //We will send data POSTed to url
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
            httpRequest.CookieContainer = container;
            httpRequest.Method = "post";
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            // The length counts characters while the body is written as ASCII bytes; the two agree
            // because UrlEncode output is ASCII.
            httpRequest.ContentLength = !string.IsNullOrEmpty(content) ? content.Length : 0;

            if (!string.IsNullOrEmpty(content))
            {
                //add post data in an encoded url format to request stream.
                using (Stream reqStream = httpRequest.GetRequestStream())
                {
                    byte[] array = System.Text.Encoding.ASCII.GetBytes(content);
                    reqStream.Write(array, 0, array.Length);
                    reqStream.Flush();
                }
            }

            using (WebResponse resp = httpRequest.GetResponse())
            {
                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    // Write the *data* to a local file path
                    using (FileStream fileStream = File.Create(fileName))
                    {
                        // The raw response stream is copied byte for byte rather than decoded
                        // through the reader, so xlsx and pdf downloads stay binary; File.Create
                        // replaces any existing file.
                        StreamHelper.CopyStream(reader.BaseStream, fileStream);
                    }
                }
            }
        }

        void PreparePostData(string url, out string BaseUrl, out string PostData)
        {
            PostData = "";
            BaseUrl = "";
            // Relies on the link having exactly the form base?icd9=A&hiddenIcd10Codes=B&type=C.
            // For "/Export?icd9=250&hiddenIcd10Codes=E11&type=4" the chunks are "/Export?icd9",
            // "250&hiddenIcd10Codes", "E11&type" and "4", giving BaseUrl "/Export" and the values
            // 250, E11 and 4.
            string[] chunks = url.Split(new char[] { '=' });
            Dictionary<string, string> parameterValue = new Dictionary<string, string>();
            // we know that we have chucnks adding lenght 1 because of the way thats info was received from javascript.
            BaseUrl = chunks[0].Replace("?icd9", "");
            parameterValue["icd9"] = chunks[1].Replace("&hiddenIcd10Codes", "");
            parameterValue["hiddenIcd10Codes"] = chunks[2].Replace("&type", "");
            parameterValue["type"] = chunks[3];

            // Each pair is URL-encoded and followed by '&', so the body ends with a trailing '&'.
            foreach (var v in parameterValue.Keys)
            {
                PostData += HttpUtility.UrlEncode(v) + "=" + HttpUtility.UrlEncode(parameterValue[v]) + "&";
            }
        }

        #endregion Constructors

        #region Methods (3)

        private string GetOAuthUrl()
        {
            return GetOAuthUrl(null);
        }

        /// <summary>
        /// Looks up the reporting service's address by name, then fills LOGIN_FORMAT with the
        /// current access token and the redirect path; a null redirect formats as empty. When no
        /// token is held, "?login" is appended.
        /// </summary>
        private string GetOAuthUrl(string redirect)
        {
            LoginController.OAuthRefresh();

            const string serviceName = "K3.Web.Reporting";
            string address;

            PublicDirectoryServiceRepository repository = new PublicDirectoryServiceRepository();
            repository.TryGetServiceAddressByName(serviceName, out address);

            string format = address + LOGIN_FORMAT;
            string token = SystemSettingsController.Access_Token;
            string url = String.Format(format, token, redirect);

            if (string.IsNullOrEmpty(token))
            {
                url += "?login";
            }

            return url;
        }

        protected override void OnUnload()
        {
            DetachPluginControl(_detail);
            base.OnUnload();
        }

        public void Dispose()
        {
        }

        #endregion Methods

        #region Class ExportInfo

        /// <summary>
        /// Created on the UI thread in Browser_BeforeBrowse and handed to the worker as its
        /// argument; Content is always null at that point.
        /// </summary>
        public class ExportInfo
        {
            public string FileName { get; set; }

            public string Url { get; set; }

            public string Content { get; set; }
        }

        #endregion
    }
}
