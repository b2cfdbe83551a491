/*
 * Abstract base for HTML5 browser controls: a static factory builds the Chromium-backed
 * CefHtml5Control, and protected raise-helpers let that subclass turn browser callbacks into
 * public events. Each helper raises its event only when it has subscribers, and Title_Changed
 * first moves itself onto the UI thread. The abstract members cover navigation, scripting,
 * printing, find and JavaScript binding for the subclass to supply.
 */
using System;
using System.Windows.Forms;
using CefSharp;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// This class is used for controls with HTML5 content
    /// This was created in place of a WebBrowser internal control because that control does not properly handle HTML5 controls
    /// </summary>
    public abstract class GenericHtml5Control: GenericControl
    {
        public abstract String Title { get; }

        /// <summary>
        /// As NewInstance(exceptionHandler) with no handler: a failure only gives null.
        /// </summary>
        public static GenericHtml5Control NewInstance()
        {
            // Passing null explicitly picks the one-parameter overload; a bare NewInstance() here
            // would resolve back to this method and recurse.
            return NewInstance(null);
        }

        public static GenericHtml5Control NewInstance(Action<Exception> exceptionHandler = null)
        {
            try{
                // Any exception from building the control is caught and handed to the handler if
                // one was given, so callers must be ready for a null result.
                return new CefHtml5Control();
            }catch(Exception e){
                if (exceptionHandler != null) exceptionHandler(e);
            }

            return null;
        }

        public event EventHandler OnInitalized;
        protected void Initalized(object sender, EventArgs e)
        {
            // Passes this rather than sender, so subscribers always receive the control itself.
            if (OnInitalized != null) OnInitalized(this, e);
        }

        public event DataEventHandler PopupClicked;

        protected void Popup_Clicked(object sender, DataEventArgs e)
        {
            if (PopupClicked != null)
                PopupClicked(this, e);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void Property_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        public event EventHandler TitleChanged;

        protected void Title_Changed(object sender, EventArgs e)
        {
            // From a non-UI thread the call is queued with BeginInvoke and returns at once; the
            // queued call then sees InvokeRequired as false and raises the event.
            if (this.InvokeRequired)
            {
                MethodInvoker method = null;
                method = () => Title_Changed(sender, e);
                this.BeginInvoke(method);
                return;
            }
            // Subscribers receive null EventArgs, not e.
            if (TitleChanged != null) TitleChanged(this, null);
        }

        public event DataEventHandler<IHtml5RequestResponse> OnResourceRequested;

        protected void Resource_Requested(object sender, DataEventArgs<IHtml5RequestResponse> resourceArgs)
        {
            if (OnResourceRequested != null) 
                OnResourceRequested(this, resourceArgs);
        }

        public event System.Windows.Forms.WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        protected void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Unlike the other helpers this forwards sender, which for CefHtml5Control is the
            // inner ChromiumWebBrowser, not this control.
            if (DocumentCompleted != null) DocumentCompleted(sender, e);
        }

        public event BeforeBrowseHandler BeforeBrowse;

        protected bool OnBeforeBrowse(IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            // With several subscribers only the last handler's return value comes back; with none,
            // false lets CefSharp continue the navigation.
            if (BeforeBrowse != null)
                return BeforeBrowse(this, request, navigationType, isRedirect);

            return false;
        }

        public event DataEventHandler<String> OnBrowserError;

        protected void Browser_Error(String error)
        {
            if (OnBrowserError != null) OnBrowserError(this, new DataEventArgs<String>(error));
        }


        public abstract void ShowFindModalWindow();
        public abstract void ShouldShowDevTools();
        public abstract System.Threading.Tasks.Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings = null);
        public abstract void Navigate(String url);
        public abstract void ExecuteScript(String script);
        public abstract void ExecuteScript(String script, params Object[] args);
        public abstract Object EvaluateScript(String script);
        public abstract void LoadHtml(String html);
        public abstract void LoadLargeHtml(String html);
        public abstract void RegisterJavascriptObject(string javascriptName, Object obj);

        /// <summary>
        /// CefHtml5Control shows its save dialog only when this is non-null, using it as the
        /// SaveFileDialog filter; when it is null, no download target is ever given.
        /// </summary>
        public string SaveDownloadFileFilter { get; set;}

        public abstract void CreateFindModalWindow();
    }

}
