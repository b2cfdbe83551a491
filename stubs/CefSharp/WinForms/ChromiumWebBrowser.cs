// Stands in for CefSharp's WinForms browser control: a plain panel that renders nothing. It reports creation
// once its handle exists and runs every load through the request and load handlers, so hosts behave as with
// a browser whose pages are blank; scripts do nothing and evaluate to null.
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp.Internals;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Panel, IWebBrowser
    {
        public ChromiumWebBrowser()
        {
            JavascriptObjectRepository = new JavascriptObjectRepository();
        }

        public IRequestContext RequestContext { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public ILoadHandler LoadHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; private set; }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<IsBrowserInitializedChangedEventArgs> IsBrowserInitializedChanged;

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (IsBrowserInitializedChanged != null)
                IsBrowserInitializedChanged(this, new IsBrowserInitializedChangedEventArgs());
            if (LifeSpanHandler != null)
                LifeSpanHandler.OnAfterCreated(this, null);
        }

        /// <summary>
        /// The handlers run, and FrameLoadEnd fires, before Load returns and on the caller's
        /// thread; CefSharp loads asynchronously and raises these on its own threads.
        /// </summary>
        public void Load(string url)
        {
            var request = new Request(url);
            if (RequestHandler != null)
            {
                if (RequestHandler.OnBeforeBrowse(this, null, null, request, false, false))
                    return;
                var callback = new RequestCallback();
                if (RequestHandler.OnBeforeResourceLoad(this, null, null, request, callback) == CefReturnValue.Cancel || callback.Cancelled)
                    return;
            }

            var args = new FrameLoadEndEventArgs(request.Url);
            if (LoadHandler != null)
                LoadHandler.OnFrameLoadEnd(this, args);
            if (FrameLoadEnd != null)
                FrameLoadEnd(this, args);
        }

        public void LoadHtml(string html)
        {
            Load("data:text/html;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(html)));
        }

        public void LoadHtml(string html, string url)
        {
            // The html is ignored and only url is loaded, while CefSharp serves the html as the
            // page at that url.
            Load(url);
        }

        public void ExecuteScriptAsync(string script) { }

        public void ExecuteScriptAsync(string methodName, params object[] args) { }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult(new JavascriptResponse());
        }

        public Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings)
        {
            // No page is rendered, so no PDF can be written.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Print, ShowDevTools, Find and StopFinding do nothing here, while CefSharp opens the
        /// print dialog and the developer tools and searches the page.
        /// </summary>
        public void Print() { }

        public void ShowDevTools() { }

        public void Find(int identifier, string searchText, bool forward, bool matchCase, bool findNext) { }

        public void StopFinding(bool clearSelection) { }
    }
}
