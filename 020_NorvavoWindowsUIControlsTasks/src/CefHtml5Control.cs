using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using System.Configuration;
using System.Drawing;
using CefSharp.Internals;
using System.Linq;
using System.Text;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Acts as every CEF handler for its own browser and forwards what it learns to the base class
    /// events, so host screens only deal with GenericHtml5Control.
    /// </summary>
    public class CefHtml5Control : GenericHtml5Control, IRequestHandler, ILifeSpanHandler, ILoadHandler, IKeyboardHandler, IRequestContextHandler, IDownloadHandler
    {
        public class CefRequest : IHtml5Request
        {
            private IRequest _request;

            public CefRequest(IRequest request)
            {
                _request = request;

            }

            #region implemented abstract members of IHtml5Request

            public String Method
            {
                get { return _request.Method; }
            }

            public String Url
            {
                get
                {
                    return _request.Url;
                }
                set
                {
                    _request.Url = value;
                }
            }

            /// <summary>
            /// Joins every post data element, each decoded with Encoding.Default. Any exception
            /// while reading yields null, so null means either no body or one that could not be
            /// read.
            /// </summary>
            public String Body
            {
                get
                {
                    String postData = null;
                    try
                    {
                        postData = String.Join("", _request.PostData.Elements.Select(e => Encoding.Default.GetString(e.Bytes)).ToArray());
                    }
                    catch (Exception)
                    {

                    }
                    return postData;
                }
            }

            #endregion
        }

        /// <summary>
        /// Pairs a request with the callback from OnBeforeResourceLoad, so OnResourceRequested
        /// handlers can cancel or redirect that request.
        /// </summary>
        public class CefRequestResponse : IHtml5RequestResponse
        {
            IRequest _request;
            IRequestCallback _response;
            IHtml5Request _html5Request;
            internal bool Handled;
          
            public CefRequestResponse(IRequest request, IRequestCallback response)
            {
                _request = request;
                _response = response;

                _html5Request = new CefRequest(_request);
            }

            public IHtml5Request Request
            {
                get { return _html5Request; }
            }

            public void Cancel()
            {
                Handled = true;
                _response.Cancel();
            }

            public void Redirect(string url)
            {
                // The URL must be changed before Continue, or the request proceeds to its old
                // address.
                _request.Url = url;
                Handled = true;
                _response.Continue(true);
            }

        }


        private ICookieManager _cookieManager;
        private ChromiumWebBrowser _browser;
        private GenericHtml5FindControl _findControl;
        private bool _isInitialized;
        private bool _showDevTools;
        private bool _isDisposed;

        public override String Title { get { return String.Empty; } }

        public CefHtml5Control()
        {
            _cookieManager = new CefSharp.CookieManager();
            _browser =  new ChromiumWebBrowser();
            // Passing this makes the control the request context handler, so GetCookieManager
            // supplies _cookieManager for this browser.
            _browser.RequestContext = new RequestContext(this);
            Controls.Add(_browser);
            _browser.LifeSpanHandler = this;
            _browser.RequestHandler = this;
            _browser.LoadHandler = this;
            _browser.KeyboardHandler = this;
            _browser.DownloadHandler = this;
            _browser.Dock = DockStyle.Fill;
            // These subscriptions are removed in Dispose, before the browser is disposed.
            _browser.FrameLoadEnd += _browser_FrameLoadEnd;
            _browser.IsBrowserInitializedChanged += _browser_IsBrowserInitializedChanged;
            _browser.PreviewKeyDown += _browser_PreviewKeyDown;
        }

        void _browser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Delaying here is ugly, but it works for this particular case
            // The browser does not actually focus until the key is pressed, but I need to fire the event once it receives focus
            Task.Run(() =>
            {
                // Runs on a worker thread. Invoke then blocks that thread until OnPreviewKeyDown
                // has run on the UI thread.
                Thread.Sleep(100);
                Invoke(new MethodInvoker(() => OnPreviewKeyDown(e)));
            });
           
        }

        private void _findControl_Close(object sender, EventArgs e)
        {
            if(_browser.CanFocus)
                _browser.StopFinding(true);
        }

        private void _findControl_Search(object sender, SearchOptions e)
        {
            // findNext is false, so every search starts afresh rather than moving to the next
            // match.
            _browser.Find(0, e.TextToSearch, e.SearchForward, e.MatchCase, false);
        }

        private void CheckIfNeedsToCreateFindForm()
        {
            if (_findControl == null || _findControl.IsDisposed)
                CreateFindModalWindow();
        }

        public override void ShowFindModalWindow()
        {
            var browser = _browser;

            // Get the correct X,Y coordinates for the form  
            Point point = browser.PointToScreen(Point.Empty);
            // Requires the browser to have a parent. The form is placed 150 px left of the
            // browser's right edge and 200 px below its top. For example, a browser at parent
            // point (10,20) with width 800 gives (660,220).
            var newPoint = browser.Parent.PointToClient(point);

            CheckIfNeedsToCreateFindForm();
            _findControl.Location = new Point(newPoint.X + browser.Width - 150, newPoint.Y + 200);
            _findControl.Show();
            _findControl.BringToFront();           
        }

        public override void CreateFindModalWindow()
        {
            // Starts hidden and anchored to the top right. It is created only when none exists or
            // the previous one was disposed.
            _findControl = new GenericHtml5FindControl();
            _findControl.Search += _findControl_Search;
            _findControl.CloseWindow += _findControl_Close;
            _findControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _findControl.Visible = false;
        }

        public override void RegisterJavascriptObject(string javascriptName, object obj)
        {
            // true registers the object as async, so its methods return promises in JavaScript.
            _browser.JavascriptObjectRepository.Register(javascriptName, obj, true);
        }

        void _browser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs e)
        {
            // Runs on every change of IsBrowserInitialized and re-reads the setting each time.
            ShouldShowDevTools();
        }

        void _browser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            OnDocumentCompleted(sender, new WebBrowserDocumentCompletedEventArgs(new System.Uri(e.Url)));
        }

        public override void ShouldShowDevTools()
        {
            // A missing or unparseable setting leaves _showDevTools false.
            bool.TryParse(ConfigurationManager.AppSettings["CefSharp.ShowDevtools"], out _showDevTools);
            if (_showDevTools) _browser.ShowDevTools();
        }

        public override void Navigate(String url)
        {
            // A null URL is ignored without notice.
            if (url != null)
                _browser.Load(url);
        }

        public override void ExecuteScript(String script)
        {
            // Fire and forget: no result or script error comes back to the caller.
            _browser.ExecuteScriptAsync(script);
        }

        public override void ExecuteScript(String script, params Object[] args)
        {
            _browser.ExecuteScriptAsync(script, args);
        }

        public override Object EvaluateScript(String script)
        {
            var task = _browser.EvaluateScriptAsync(script);
            // Blocks the calling thread for up to 5 seconds. A timeout and a script that returns
            // nothing both give null.
            if (!task.Wait(5000))
                return null;
            return task.Result.Result;
        }

        public override void LoadHtml(string html)
        {
            _browser.LoadHtml(html);
        }

        public override void LoadLargeHtml(string html)
        {
            // The HTML is served as the page at this address, so it becomes the page's origin and
            // relative links resolve against it.
            _browser.LoadHtml(html,"http://test");
        }

        public void Print()
        {
            _browser.Print();
        }

        /// <summary>
        /// Print to PDF does not work unless you specify setting.PageSize in PdfPrintSettings
        /// 
        /// For example, PdfPrintSettings settings = PdfPrintSettings.Create();
        /// settings.Orientation = PdfPrintOrientation.Landscape;
        /// settings.PageSize = new Windows.Size
        /// settings.PageSize.Width = (int)1360;
        /// settings.PageSize.Height = (int)970;
        /// /// </summary>
        public override System.Threading.Tasks.Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings = null)
        {
            // settings are passed through as given, including null.
            return _browser.PrintToPdfAsync(path, settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OnBeforePopup(IWebBrowser browser, string url, ref int x, ref int y, ref int width, ref int height)
        {
            // for security hide popup clicks on dev tools
            if (url.StartsWith("chrome-devtools://devtools/"))
                return false;

            Popup_Clicked(this, new DataEventArgs(url));
            // true cancels the popup window. The host gets only the URL through PopupClicked and
            // must open it itself.
            return true;
        }

        public void OnBeforeClose(IWebBrowser browser)
        {
        }

        public bool GetAuthCredentials(IWebBrowser browser, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password)
        {
            return false;
        }

        public bool OnLoadError(IWebBrowser browser, string url, int errorCode, ref string errorText)
        {
            
            var error = string.Format("Error with Cef Browser: ErrorCode: {0}, Url: {1}", errorCode, url);
            // Only the error code and URL reach the host; errorText is not passed on.
            Browser_Error(error);

            // Return false so we can see the error on the page if we ever need to see it
            return false;
        }

        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {

            var cefRequest = new CefRequest(request);
            var navigationType = (Html5NavigationType)request.TransitionType;

            // A handler returning true cancels this navigation. userGesture and frame are not
            // passed on.
            return OnBeforeBrowse(cefRequest, navigationType, isRedirect);
        }

        public bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            // If were here then it's probably for an external site, so we don't care to return true or false

            return true;
        }

        public bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            // Cancel requests with invalid certificates
            if (callback != null)
                callback.Dispose();
            // false cancels the request at once. The callback is disposed because it will never be
            // continued.
            return false;
        }

        public void OnPluginCrashed(IWebBrowser browserControl, IBrowser browser, string pluginPath)
        {
        }

        public CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            //You can now redirect or cancel the request or change the way postdata is handled

            var requestResponse = new CefRequestResponse(request, callback);
            var resourceArgs = new DataEventArgs<IHtml5RequestResponse>(requestResponse);
            // Raised for every resource, not only page navigations. Handlers run synchronously
            // before the load continues.
            Resource_Requested(this, resourceArgs);

            // A handler that cancelled or redirected has already answered through the callback.
            callback.Dispose();
            return requestResponse.Handled ? CefReturnValue.ContinueAsync : CefReturnValue.Continue;
        }

        public bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, IFrame frame, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return true;
        }

        public bool OnSelectClientCertificate(IWebBrowser browserControl, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
        {
            //NOTE: If you do not wish to implement this method returning false is the default behaviour
            return true;
        }

        public void OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status)
        {
            //NOTE: If you do not wish to implement this method that's perfectly fine, it's provided for informational
            // purposes only. If CEF terminates a render process you won't be able to do much with
            // the browser object anymore and should dispose of the browser gracefully and perhaps
            // show some UI indicating a problem occured.
        }

        public bool CanGetCookies(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request)
        {
            //NOTE: If you do not wish to implement this method returning true is the default
            return true;
        }

        public bool CanSetCookie(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, Cookie cookie)
        {
            //NOTE: If you do not wish to implement this method returning true is the default
            return true;
        }

        public bool OnQuotaRequest(IWebBrowser browserControl, IBrowser browser, string originUrl, long newSize, IRequestCallback callback)
        {
            return true;
        }

        public void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response, ref string newUrl)
        {
        }

        public bool OnProtocolExecution(IWebBrowser browserControl, IBrowser browser, string url)
        {
            // true lets the operating system try its registered handler for the unknown protocol:
            // only mailto: links (the mail client) go to it; any other protocol a page names is refused.
            return url.StartsWith("mailto:");
        }

        public void OnRenderViewReady(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public bool OnResourceResponse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            //If you wish to cancel the request set to true
            return false;
        }

        public IResponseFilter GetResourceResponseFilter(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return null;
        }

        public void OnResourceLoadComplete(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
        }

        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // Must be set on every path because it is an out parameter. No CefSharp-hosted popup
            // browser is ever supplied.
            newBrowser = null;

            // for security hide popup clicks on dev tools
            if (targetUrl.StartsWith("chrome-devtools://devtools/"))
                return false;

            Popup_Clicked(this, new DataEventArgs(targetUrl));
            // true cancels the popup; the URL is reported to PopupClicked instead.
            return true;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
            // The flag makes OnInitalized fire only on the first call.
            if (!_isInitialized)
            {
                _isInitialized = true;
                Initalized(this, null);
            }
        }
        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            return false;
        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
            // Don't use this for now, since it's causing a weird error message everytime we destroy the control
        }

        public void OnLoadingStateChange(IWebBrowser browserControl, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {
            // For now we don't need to know if the browser is loading
        }

        public void OnFrameLoadStart(IWebBrowser browserControl, FrameLoadStartEventArgs frameLoadStartArgs)
        {
            // We don't use this for now

        }

        public void OnFrameLoadEnd(IWebBrowser browserControl, FrameLoadEndEventArgs frameLoadEndArgs)
        {
            // We don't use this for now
        }

        
        public void OnLoadError(IWebBrowser browserControl, LoadErrorEventArgs loadErrorArgs)
        {
            // This event is triggered for random subresource loads that fail, so we do nothing for now
            // Use the "OnLoadError(IWebBrowser browser, string url, int errorCode, ref string errorText)" if we need this
            Console.WriteLine(loadErrorArgs.ErrorText);
        }

        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            isKeyboardShortcut = false;

            // For tab navigation
            if(windowsKeyCode == 9 || windowsKeyCode == 37 || windowsKeyCode == 38 || windowsKeyCode == 40 || windowsKeyCode == 39)
                return false;

            bool handled = false;
            var control = browserControl as Control;
            if (control.IsDisposed)
                return false;

            // Maps to the Windows messages WM_KEYDOWN, WM_KEYUP and WM_CHAR (0x0100 to 0x0102), or
            // their WM_SYS variants (0x0104 to 0x0106) when isSystemKey is set. Any other key type
            // leaves 0.
            var msgType = 0;
            switch (type)
            {
                case KeyType.RawKeyDown:
                    if (isSystemKey)
                        msgType = 0x0104;
                    else
                        msgType = 0x0100;
                    break;
                case KeyType.KeyUp:
                    if (isSystemKey)
                        msgType = 0x0105;
                    else
                        msgType = 0x0101;
                    break;
                case KeyType.Char:
                    if (isSystemKey)
                        msgType = 0x0106;
                    else
                        msgType = 0x0102;
                    break;
            }

            PreProcessControlState retVal = PreProcessControlState.MessageNotNeeded;
            // Flow is suppressed only for this Invoke and restored right after. RestoreFlow must
            // run on the same thread that suppressed it.
            ExecutionContext.SuppressFlow();
            // Invoke blocks the CEF thread until the UI thread has processed the message, because
            // the result decides what is returned.
            control.Invoke(new Action(() =>
            {
                Message m = new Message
                {
                    HWnd = control.Handle,
                    Msg = msgType,
                    WParam = new IntPtr(windowsKeyCode),
                    LParam = new IntPtr(nativeKeyCode)
                };

                // A message filter that consumes the key counts as handled, and control
                // preprocessing is skipped.
                bool messageProcessed = Application.FilterMessage(ref m);
                if (messageProcessed)
                {
                    retVal = PreProcessControlState.MessageProcessed;
                    return;
                }

                retVal = control.PreProcessControlMessage(ref m);
            }));
            ExecutionContext.RestoreFlow();

            // MessageNeeded makes CEF treat the key as a shortcut and report it again to
            // OnKeyEvent. MessageProcessed swallows the key.
            if (retVal == PreProcessControlState.MessageNeeded)
            {
                isKeyboardShortcut = true;
            }
            else if (retVal == PreProcessControlState.MessageProcessed)
            {
                handled = true;
            };

            return handled;
        }

        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            // Tried preventing the ctrl+c beep, but didn't have any luck.  The OnPreKeyDown also doesn't work.
            // Not sure if this is a browser issue or CefSharpissue.
            // For now we don't handle key presses
            return false;
        }

        public ICookieManager GetCookieManager()
        {
            // The same instance is returned on every call and is disposed in Dispose.
            return _cookieManager;
        }

        public bool OnBeforePluginLoad(string mimeType, string url, bool isMainFrame, string topOriginUrl, WebPluginInfo pluginInfo, ref PluginPolicy pluginPolicy)
        {
            //Use this function to test whether a plugin should be loaded
            //Set pluginPolicy to false to disable a plugin from loading
            return false;
        }

        public void OnDownloadUpdated(IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Since GenericContorl is a UserControl, the first Dispose(true) triggers multiple times, 
            // so I'm inclined to do this hack where we manually set a disposal flag
            // Need to implement a better way to warn developers when not to destory controls incorrectly
            if (disposing && !_isDisposed)
            {
                _cookieManager.Dispose();

                if(_findControl != null)
                    _findControl.Dispose();
               
                // Handlers are detached before the browser is disposed, so none of them runs
                // against a torn-down control.
                _browser.FrameLoadEnd -= _browser_FrameLoadEnd;
                _browser.IsBrowserInitializedChanged -= _browser_IsBrowserInitializedChanged;
                _browser.PreviewKeyDown -= _browser_PreviewKeyDown;
                // The request context is disposed before the browser that uses it.
                _browser.RequestContext.Dispose();
                _browser.Dispose();
            }

            _isDisposed = true;
            base.Dispose(disposing);
        }

        public void OnRequestContextInitialized(IRequestContext requestContext)
        {
            
        }


        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // Called off the UI thread. BeginInvoke returns at once, so the dialog opens later on
            // the UI thread.
            ExecutionContext.SuppressFlow();
            _browser.BeginInvoke(new MethodInvoker(()=>
            {

                if (SaveDownloadFileFilter != null)
                {
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.FileName = downloadItem.SuggestedFileName;
                    saveDialog.Filter = SaveDownloadFileFilter;

                    if (saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The download continues only after OK. A cancelled dialog or a null
                        // filter means the download is never started. showDialog is false because
                        // the path is already chosen.
                        callback.Continue(saveDialog.FileName, showDialog: false);
                    }
                }
            }));             
            ExecutionContext.RestoreFlow();

            
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
        }
    }
}
