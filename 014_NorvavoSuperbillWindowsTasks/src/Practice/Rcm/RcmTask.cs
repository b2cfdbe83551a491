/*
 * Hosts a web work list inside an embedded HTML5 browser plugin placed in a docked panel, opening
 * it through a login URL that carries the current OAuth tokens and redirects to the practice's
 * start page. Navigations are intercepted: edit-task links open a native claim detail task, and
 * export links ask for a save path and download the file on a BackgroundWorker. The download logs
 * in again over HTTP, copies the session cookie from that response and posts to the export URL
 * with it. The constructor builds the plugin, OnLoadTask attaches it to the panel, and OnUnload
 * detaches it and unhooks the worker.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Rcm
{
    [TaskName("rcm-task")]
    public class RcmTask : GenericTaskController, IDisposable
    {
        /// <summary>
        /// Filled by string.Format with access token, refresh token, a boolean flag, the redirect
        /// path and the user name, in that order, and appended to the service address looked up by
        /// name.
        /// </summary>
        public const string K3RCM_WEBSITE_LOGIN_FORMAT = @"/login/index?Token={0}&RefreshToken={1}&IsCare360={2}&Redirect={3}&UserName={4}";
        public const string K3RCM_WEBSITE_STARTPAGE_FORMAT = @"/rcm/App/OutstandingList/{0}/{1}"; //customerID, practiceID
        private const string TITLE = "Outstanding Items Work List";

        private readonly Panel _panel;
        private GenericHtml5Plugin _detail;
        private readonly BackgroundWorker _rcmExportAsync;

        public RcmTask(int practiceID)
        {
            SetTitle(TITLE);
            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;

            _rcmExportAsync = new BackgroundWorker();
            _rcmExportAsync.DoWork += Event_RcmExportAsync_DoWork;

            var url = K3RCM_WEBSITE_STARTPAGE_FORMAT;

            // The start page is wrapped as the Redirect argument of the login URL; for customer 7
            // and practice 42 the redirect is "/rcm/App/OutstandingList/7/42". The parameterless
            // GetAuthUrl is also handed to the plugin as a method group, and each call refreshes
            // tokens and rebuilds the login URL with no redirect.
            _detail = new LegacyHtml5Plugin(GetAuthUrl(string.Format(url, SystemSettingsController.CustomerId, practiceID)), GetAuthUrl);
            _detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
            _detail.Browser.BeforeBrowse += Browser_BeforeBrowse;
        }

        /// <summary>
        /// The return value is the cancel flag: true stops the embedded browser from navigating, so
        /// handled links never load in the page itself.
        /// </summary>
        private bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {

            // Matching is done on a lowercased copy, so the save format and the edit-task path are
            // compared in lowercase, while the export request keeps the original request.Url.
            var url = request.Url.ToLower();

            bool cancelNavigation = false;

            if (url.Contains("task/edit"))
            {
                var uri = new Uri(url);
                LoadEditTask(uri);
                cancelNavigation = true;
            }
            else if (url.Contains("api/export"))
            {
                int index = url.IndexOf("api/export", StringComparison.Ordinal);
                // For ".../api/export/csv/..." the substring starts at "api/export", splitting on
                // '/' gives "api", "export", "csv", so element 2 is the format passed to the save
                // dialog.
                string saveFormat = url.Substring(index).Split('/')[2];
                string filePath = null;
                // The dialog is skipped while an export is running, and navigation is cancelled
                // either way, so a click during a running export is dropped.
                if (!_rcmExportAsync.IsBusy && InitSaveDialog(saveFormat, ref filePath))
                {
                    var exportInfo = new ExportInfo()
                    {
                        FileName = filePath,
                        Url = request.Url,
                        Content = null
                    };

                    // A BackgroundWorker runs one job at a time, so no second export starts while
                    // one is still running (it would throw InvalidOperationException).
                    _rcmExportAsync.RunWorkerAsync(exportInfo);
                }

                cancelNavigation = true;
            }

            return cancelNavigation;
        }

        /// <summary>
        /// Used only by the background export: it builds the same login URL as GetAuthUrl but sends
        /// the customer setting instead of false as the third argument, and appends "?login" when
        /// no access token is held.
        /// </summary>
        private string GetOAuthUrl(string redirect)
        {
            LoginController.OAuthRefresh();

            string urlAddress;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("MITETOR.Web.Rcm", out urlAddress);

            var url = urlAddress + K3RCM_WEBSITE_LOGIN_FORMAT;
            var token = SystemSettingsController.Access_Token;
            var refreshToken = SystemSettingsController.Refresh_Token;
            var isQuest = CustomerSettingsController.IsQuestCustomer;
            var userName = GetLoggedInUserName();


            string newUrl = string.Format(url, token, refreshToken, isQuest, redirect, userName);
            if (string.IsNullOrEmpty(token))
            {
                newUrl += "?login";
            }
            return newUrl;
        }

        /// <summary>
        /// Unknown formats leave the filter empty, so the dialog accepts any file name. On cancel
        /// it returns false and filePath is left unchanged.
        /// </summary>
        public bool InitSaveDialog(string fileFormat, ref string filePath)
        {
            var dialog = new SaveFileDialog();

            if (fileFormat.Equals("csv"))
            {
                dialog.Filter = "CSV file (*.csv)|*.csv";
            }
            else if (fileFormat.Equals("excel"))
            {
                dialog.Filter = "Excel 2007-2010 (*.xlsx)|*.xlsx";
            }
            else if (fileFormat.Equals("pdf"))
            {
                dialog.Filter = "PDF (*.pdf)|*.pdf";
            }

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            filePath = dialog.FileName;
            return true;
        }



        /// <summary>
        /// Runs on the worker thread, so a failure is posted back to the UI thread with BeginInvoke
        /// before the error dialog is shown; the worker's result is not used.
        /// </summary>
        private void Event_RcmExportAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var info = (ExportInfo)e.Argument;
                Save(info.FileName, info.Url, info.Content);
            }
            catch (Exception exc)
            {
                if (Control.InvokeRequired)
                {
                    // Suppressing flow keeps the current execution context from being captured
                    // into the posted delegate; flow has to be restored on this same thread
                    // afterwards.
                    System.Threading.ExecutionContext.SuppressFlow();
                    Control.BeginInvoke((MethodInvoker)(() => ExceptionHandler.LogErrorAndShowExceptionDialog(exc)));
                    System.Threading.ExecutionContext.RestoreFlow();
                    return;
                }
                else
                {
                    ExceptionHandler.LogErrorAndShowExceptionDialog(exc);
                }
            }

        }

        /// <summary>
        /// Two HTTP round trips: a GET of the login URL to obtain a server session, then a POST to
        /// the export URL carrying that session's cookie.
        /// </summary>
        private void Save(string fileName, string url, string content)
        {
            string loginUrl = GetOAuthUrl("");

            var loginReq = (HttpWebRequest)WebRequest.Create(loginUrl);

            using (WebResponse loginResp = loginReq.GetResponse())
            {
                CookieContainer cookies = GetSessionCookieContainer(url, loginResp);
                WriteResponseDataToFile(fileName, url, cookies, content);
            }
        }

        /// <summary>
        /// Each Set-Cookie header yields at most one cookie, scoped to the export URL's host so it
        /// is sent with the data request. For "ASP.NET_SessionId=abc; path=/; HttpOnly" the result
        /// is name "ASP.NET_SessionId", value "abc", path "/", HttpOnly set.
        /// </summary>
        private CookieContainer GetSessionCookieContainer(string dataUrl, WebResponse loginResp)
        {
            //get the required cookie from the set-cookie header
            var container = new CookieContainer();
            foreach (string keyHdr in loginResp.Headers.Keys)
            {
                if (keyHdr.Equals("set-cookie", StringComparison.OrdinalIgnoreCase))
                {
                    string cookieHdr = loginResp.Headers[keyHdr];
                    String[] cookieHdrContents = cookieHdr.Split(';');
                    var cookToSend = new Cookie();
                    cookToSend.Domain = new Uri(dataUrl).Host;
                    foreach (String field in cookieHdrContents)
                    {
                        if (field.Trim().Equals("httponly", StringComparison.OrdinalIgnoreCase))
                        {
                            cookToSend.HttpOnly = true;
                        }
                        else if (field.Trim().ToLower().Contains("path"))
                        {
                            cookToSend.Path = field.Split('=')[1];
                        }
                        else if (field.Trim().ToLower().Contains("asp.net"))
                        {
                            cookToSend.Name = field.Split('=')[0];
                            cookToSend.Value = field.Split('=')[1];
                        }
                    }
                    // A header with no field containing "asp.net" leaves the Name empty, and that
                    // cookie is not added.
                    if (!string.IsNullOrEmpty(cookToSend.Name))
                        container.Add(cookToSend);
                }
            }
            return container;
        }

        private void WriteResponseDataToFile(string fileName, string url, CookieContainer container, string content)
        {
            var dataReq = (HttpWebRequest)WebRequest.Create(url);
            dataReq.CookieContainer = container;
            dataReq.Method = "post";
            dataReq.ContentType = "application/json;charset=UTF-8";
            // ContentLength has to be set before the request stream is opened; with the null
            // content from exports it is 0 and the POST has no body.
            dataReq.ContentLength = string.IsNullOrEmpty(content) ? 0 : content.Length;

            if (!string.IsNullOrEmpty(content))
            {
                using (var newStream = dataReq.GetRequestStream())
                {
                    var bytes = System.Text.Encoding.ASCII.GetBytes(content);
                    newStream.Write(bytes, 0, bytes.Length);
                    newStream.Flush();
                }
            }

            // The response bytes are copied raw from the base stream, so binary formats such as
            // xlsx or pdf are not passed through text decoding; File.Create overwrites an existing
            // file.
            using (WebResponse dataResp = dataReq.GetResponse())
            {
                using (var sr = new StreamReader(dataResp.GetResponseStream()))
                {
                    using (FileStream fs = File.Create(fileName))
                    {
                        StreamHelper.CopyStream(sr.BaseStream, fs);
                    }
                }

            }
        }

        /// <summary>
        /// Reads the remembered user name from an XML file under the roaming application data
        /// folder. A missing file or folder is an IOException and yields null, as does a missing
        /// /settings/username node; other errors such as malformed XML propagate.
        /// </summary>
        private string GetLoggedInUserName()
        {
            try
            {
                var appFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var filePath = Path.Combine(Path.Combine(appFolder, "Norvavo\\Login"), "DefaultUsername.xml");
                var doc = new XmlDocument();
                doc.Load(filePath);
                var element = doc?.SelectSingleNode("/settings/username") as XmlElement;
                return element?.InnerText;
            }
            catch (IOException)
            {
                return null;
            }
        }

        private string GetAuthUrl()
        {
            return GetAuthUrl(null);
        }

        /// <summary>
        /// Tokens are refreshed first so the URL carries current values; if the service lookup
        /// fails, urlAddress stays null and the URL starts at the login path alone.
        /// </summary>
        private string GetAuthUrl(string redirect)
        {
            OAuthReauth();

            string urlAddress;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("MITETOR.Web.Rcm", out urlAddress);

            var url = urlAddress + K3RCM_WEBSITE_LOGIN_FORMAT;
            var token = SystemSettingsController.Access_Token;
            var refreshToken = SystemSettingsController.Refresh_Token;
            var userName = GetLoggedInUserName();

            return string.Format(url, token, refreshToken, false, redirect, userName);
        }

        private void OAuthReauth()
        {
            LoginController.OAuthRefresh();
        }


        /// <summary>
        /// Carries the export arguments through RunWorkerAsync to DoWork; Content is always null as
        /// set by Browser_BeforeBrowse.
        /// </summary>
        public class ExportInfo
        {
            public string FileName { get; set; }
            public string Url { get; set; }
            public string Content { get; set; }
        }


        /// <summary>
        /// For the path ".../task/edit/claim/123" the substring "task/edit/claim/123" splits into
        /// four parts, giving type "claim" and id 123. A trailing slash adds a fifth part and the
        /// link is ignored; a path without "task/edit/" or a non-numeric id throws, and the
        /// exception goes to the handler.
        /// </summary>
        private void LoadEditTask(Uri uri)
        {
            try
            {
                var absolutePath = uri.AbsolutePath;
                int index = absolutePath.IndexOf("task/edit/", StringComparison.Ordinal);
                string task = absolutePath.Substring(index);
                if (!task.Split('/').Length.Equals(4))
                {
                    return;
                }
                var taskType = task.Split('/')[2];
                var refId = Convert.ToInt32(task.Split('/')[3]);

                if (taskType.Equals("claim"))
                {
                    var detailParams = new SimpleDetailParameters(refId, true);
                    LoadTask(detailParams, "Claim Detail");
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Switching sections must happen on the UI thread, so off-thread callers wait on a
        /// synchronous Invoke; flow is restored in finally so it is undone even if the switch
        /// throws.
        /// </summary>
        private void LoadTask(ParametersObject taskParams, string taskName)
        {
            MethodInvoker invoker = (() =>
            {
                var request = new Norvavo.Windows.Tasks.TaskRequest()
                {
                    TaskName = taskName,
                    Parameters = taskParams
                };
                Section.SwitchTo(request);

            });
            if (Control.InvokeRequired)
            {
                System.Threading.ExecutionContext.SuppressFlow();
                try
                {
                    Control.Invoke(invoker);
                }
                finally
                {
                    System.Threading.ExecutionContext.RestoreFlow();
                }
                return;
            }
            invoker();
        }

        public override void OnLoadTask()
        {
            AttachPluginControl(_panel, _detail);
        }

        /// <summary>
        /// Unhooking DoWork stops a later RunWorkerAsync from doing any work after the task is
        /// unloaded.
        /// </summary>
        protected override void OnUnload()
        {
            DetachPluginControl(_detail);
            _rcmExportAsync.DoWork -= Event_RcmExportAsync_DoWork;

            base.OnUnload();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does anything; the finalizer's call with false releases nothing.
        /// Setting _detail to null makes a second Dispose skip the plugin.
        /// </summary>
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

        ~RcmTask()
        {
            Dispose(false);
        }
    }
}
