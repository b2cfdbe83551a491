/*
 * Hosts the contracts and fees web pages inside a task panel and turns some browser navigations
 * into file downloads. The constructor looks up the service base address and builds a login URL
 * that carries the current access and refresh tokens and redirects to the start page. It hands
 * that URL to an HTML5 plugin. Navigations whose URL contains "template" or "export" are handled
 * here: a save dialog picks a file, and a background worker streams the response into it.
 * Downloads from the service host first get session cookies by calling the login URL again, and
 * worker errors are shown through the task's control thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("Contract Browser")]
    public class ContractBrowserTask : GenericTaskController, IDisposable
    {
        /// <summary>
        /// Filled by GetAuthUrl with the access token, refresh token, IsQuestCustomer and redirect
        /// path. A null redirect formats as an empty string, and the boolean formats as "True" or
        /// "False".
        /// </summary>
        public const string K3CONTRACTSANDFEES_WEBSITE_LOGIN_FORMAT = "/login/index?Token={0}&RefreshToken={1}&IsCare360={2}&Redirect={3}";
        public const string K3CONTRACTSANDFEES_WEBSITE_STARTPAGE_FORMAT = "/contractsfees/App/Home/{0}/{1}";
        /// <summary>
        /// The four segments come from the path after the colon of an "export" navigation.
        /// </summary>
        public const string K3CONTRACTSANDFEES_WEBSITE_FEESEXPORT_FORMAT = "/ExportFees/{0}/{1}/{2}/{3}";
        private const String TITLE = "Contracts and Fees";
        private readonly Panel _panel;
        private GenericHtml5Plugin _detail;
        private BackgroundWorker _templateDownloadAsync;
        private readonly int PracticeID;
        private readonly string _baseUrl;

        public ContractBrowserTask(int practiceID)
        {   
            PracticeID = practiceID;
            SetTitle(TITLE);
            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;
            PublicDirectoryServiceRepository _repository = new PublicDirectoryServiceRepository();
            // Every URL this task builds is prefixed with this address.
            _repository.TryGetServiceAddressByName("K3.Web.ContractsFees", out _baseUrl);
            var VIEW_FORMAT = K3CONTRACTSANDFEES_WEBSITE_STARTPAGE_FORMAT;
            // The start page is passed as the Redirect value, so the browser logs in and then
            // lands there. For example, customer 12 and practice 34 give
            // "/contractsfees/App/Home/12/34".
            var startPage = GetAuthUrl(string.Format(VIEW_FORMAT, Controllers.SystemSettingsController.CustomerId, practiceID));
            // The parameterless GetAuthUrl overload is passed as a delegate, so each URL the
            // plugin gets from it follows an OAuth refresh.
            _detail = new LegacyHtml5Plugin(startPage, GetAuthUrl);
            _templateDownloadAsync = new BackgroundWorker();
            // The handler is attached once here. Replacement workers created in InitSaveDialog
            // attach it again.
            _templateDownloadAsync.DoWork += new DoWorkEventHandler(Event_DownloadTemplate_DoWork);

            _detail.PopupBehaviour = PopupBehaviourType.NavigateNewGenericHtml5Task;
            _detail.Browser.BeforeBrowse += Browser_BeforeBrowse;
        }

        private bool Browser_BeforeBrowse(object sender, Norvavo.Windows.UI.Controls.Tasks.IHtml5Request request, Norvavo.Windows.UI.Controls.Tasks.Html5NavigationType navigationType, bool isRedirect)
        {
            var Url = request.Url;
            if (Url.Contains("template"))
            {
                InitSaveDialog(Url.Split(new char[] { ':' },2)[1]);
                return true;
            }
            // The template test runs first, so a URL containing both words takes the template
            // path. "export:a/b/c/d" becomes _baseUrl + "/ExportFees/a/b/c/d". Fewer than four
            // segments throws, and extra segments are ignored.
            if (Url.Contains("export"))
            {
                var urlParams = Url.Split(new char[] { ':' }, 2)[1];
                var exportUrl = 
                    _baseUrl 
                    + string.Format(K3CONTRACTSANDFEES_WEBSITE_FEESEXPORT_FORMAT,
                        urlParams.Split('/')[0],
                        urlParams.Split('/')[1],
                        urlParams.Split('/')[2],
                        urlParams.Split('/')[3]);
                InitSaveDialog(exportUrl);
                return true;
            }
            // Any other URL is left to the browser.
            return false;
        }

        private string GetAuthUrl()
        {
            OAuthReauth();
            return GetAuthUrl(null);
        }

        private string GetAuthUrl(string redirect)
        {
            var format = _baseUrl + K3CONTRACTSANDFEES_WEBSITE_LOGIN_FORMAT;
            var authToken = SystemSettingsController.Access_Token;
            var authRefresh = SystemSettingsController.Refresh_Token;
            bool isQuestCustomer = CustomerSettingsController.IsQuestCustomer;
            return string.Format(format, authToken, authRefresh, isQuestCustomer, redirect);
        }

        private void OAuthReauth()
        {
            Controllers.LoginController.OAuthRefresh();
        }

        private class TemplateInfo
        {
            public string Filename { get; set; }
            public string URL { get; set; }
        }

        /// <summary>
        /// The dialog is modal on the calling thread. If it is cancelled, nothing is downloaded.
        /// </summary>
        private void InitSaveDialog(string downloadUrl)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel 95,97,2003 (*.xls)|*.xls";
            dialog.FileName = "Norvavo-import-fees";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                TemplateInfo info = new TemplateInfo();
                info.Filename = dialog.FileName;
                info.URL = downloadUrl;
                // A BackgroundWorker cannot start again while busy, because RunWorkerAsync would
                // throw InvalidOperationException. A fresh worker is created instead, and the
                // earlier download keeps running.
                if (_templateDownloadAsync.IsBusy)
                {
                    _templateDownloadAsync = new BackgroundWorker();
                    _templateDownloadAsync.DoWork += new DoWorkEventHandler(Event_DownloadTemplate_DoWork);
                }
                _templateDownloadAsync.RunWorkerAsync(info);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The catch shows each failure itself rather than leaving it
        /// to RunWorkerCompleted.
        /// </summary>
        private void Event_DownloadTemplate_DoWork(object sender, DoWorkEventArgs e)
        {            
            try
            {
                TemplateInfo request = (TemplateInfo)e.Argument;
                Save(request);
            }
            catch (Exception ex)
            {
                if (Control.InvokeRequired)
                {
                    // Stops the queued delegate from capturing this thread's execution context.
                    // RestoreFlow must follow on the same thread.
                    ExecutionContext.SuppressFlow();
                    Control.BeginInvoke(new MethodInvoker(delegate
                    {
                        ExceptionHandler.LogErrorAndShowExceptionDialog(ex);
                    }));
                    ExecutionContext.RestoreFlow();
                }
                else
                {
                    ExceptionHandler.LogErrorAndShowExceptionDialog(ex);
                }
            }
        }

        private void Save(TemplateInfo request)
        {
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(request.URL);
            httpRequest.ContentType = "application/json;charset=UTF-8";
            // Cookies are attached only when the scheme, host and port match _baseUrl, compared
            // case-insensitively. Other hosts get a plain request.
            if (IsServiceUrl(request.URL))
            {
                httpRequest.CookieContainer = GetCookieContainer(request);
            }
            // An error status makes GetResponse throw WebException, which reaches the catch in
            // Event_DownloadTemplate_DoWork. File.Create overwrites an existing file.
            using (WebResponse response = httpRequest.GetResponse())
            {
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    using (FileStream fs = File.Create(request.Filename))
                    {
                        // Copies the raw base stream, so the bytes are written without text
                        // decoding.
                        StreamHelper.CopyStream(sr.BaseStream, fs);
                    }
                }
            }
        }

        private bool IsServiceUrl(string url)
        {
            Uri target;
            Uri baseUri;
            // Returns false if either address does not parse as an absolute URI.
            return Uri.TryCreate(url, UriKind.Absolute, out target)
                && Uri.TryCreate(_baseUrl, UriKind.Absolute, out baseUri)
                && Uri.Compare(target, baseUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private CookieContainer GetCookieContainer(TemplateInfo request)
        {
            // The login URL is requested with an empty redirect only to collect its Set-Cookie
            // headers. No OAuth refresh runs first.
            string refreshUrl = GetAuthUrl("");
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(refreshUrl);
            using (WebResponse response = httpRequest.GetResponse())
            {
                CookieContainer container = new CookieContainer();
                foreach (string key in response.Headers.Keys)
                {
                    if (key.Equals("set-cookie", StringComparison.OrdinalIgnoreCase))
                    {
                        String setCookie = response.Headers[key];
                        String[] cookieStrings = setCookie.Split(';');
                        Cookie cookie = new Cookie();
                        // The cookie is scoped to the download URL's host, not the login host.
                        cookie.Domain = new Uri(request.URL).Host;
                        foreach (String str in cookieStrings)
                        {
                            if (str.Trim().Equals("httponly", StringComparison.OrdinalIgnoreCase))
                            {
                                cookie.HttpOnly = true;
                            }
                            else if (str.Trim().ToLower().Contains("path"))
                            {
                                cookie.Path = str.Split('=')[1];
                            }
                            else if (str.Trim().ToLower().Contains("asp.net"))
                            {
                                cookie.Name = str.Split('=')[0];
                                cookie.Value = str.Split('=')[1];
                            }                          
                        }
                        // A header with no such pair adds no cookie, so the container may be
                        // empty.
                        if (!string.IsNullOrEmpty(cookie.Name))
                            container.Add(cookie);
                    }
                }
                return container;
            }
        }

        public override void OnLoadTask()
        {
            // Places the plugin inside the panel. OnUnload detaches it before the base unload
            // runs.
            AttachPluginControl(_panel, _detail);
        }                    

        protected override void OnUnload()
        {
            DetachPluginControl(_detail);
            base.OnUnload();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Managed objects are released only on the Dispose path. The finalizer passes false
            // and releases nothing.
            if (disposing)
            {
                if (_panel != null)
                {
                    _panel.Dispose();                    
                }
                if (_detail != null)
                {
                    _detail.Dispose();
                    // Nulling _detail means a second Dispose skips it. _panel is not nulled, so a
                    // second Dispose calls its Dispose again.
                    _detail = null;
                }
            }
        }

        ~ContractBrowserTask()
        {
            Dispose(false);
        }
    }
}
