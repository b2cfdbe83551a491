/*
 * Hosts a WinForms WebBrowser that fills this control and renders content into it through
 * DocumentText. The content can be XSLT output from HtmlXslTransformer over TransformSource and
 * TransformData, optionally passed through a filter delegate, or raw HTML, or XML shown as escaped
 * text. Each navigation goes through OnLinkClicked, and a LinkClicked handler that returns true
 * cancels it, so host code can take over links. A nested WebBrowser subclass changes how some
 * mouse messages are handled. The nested classes also supply static regex helpers and a name,
 * namespace and data holder for transform parameters. Disposal unhooks the browser's events,
 * disposes it and deletes the files listed in a static table shared by every instance.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class GenericHtmlControl : GenericControl, IHtmlControl, IDisposable
    {
        /// <summary>
        /// Sends the four listed mouse messages straight to DefWndProc, so WebBrowser's own WndProc
        /// never processes them; all other messages take the normal path.
        /// </summary>
        public class NorvavoWebBrowser : WebBrowser
        {
            public NorvavoWebBrowser()
            {
            }

            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    //0x0021:		// WM_MOUSEACTIVATE - get rid of annoying click activation
                    //0x0201:		// WM_LBUTTONDOWN
                    //0x0204:   // WM_RBUTTONDOWN
                    //0x0207:		// WM_MBUTTONDOWN 
                    case 0x0021:
                    case 0x0201:
                    case 0x0204:
                    case 0x0207:
                        base.DefWndProc(ref m);
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }            
            }
        }

        public class NorvavoXslExtensions
        {
            public NorvavoXslExtensions()
            {
            }

            /// <summary>
            /// The replace is case-insensitive but regex_ismatch is not: regex_replace("ABC", "b",
            /// "x") gives "AxC", while regex_ismatch("ABC", "b") is false.
            /// </summary>
            public static String regex_replace(String input, String match, String replace)
            {
                return Regex.Replace(input, match, replace, RegexOptions.IgnoreCase);
            }

            public static Boolean regex_ismatch(String input, String match)
            {
                return Regex.IsMatch(input, match);
            }
        }

        public class TransformParameter
        {
            private string _name;
            public string Name
            {
                get { return _name; }
            }

            private string _namespace;
            public string Namespace
            {
                get { return _namespace; }
            }

            private object _data;
            public object Data
            {
                get { return _data; }
            }

            /// <summary>
            /// The namespace defaults to String.Empty rather than null.
            /// </summary>
            public TransformParameter(string name, object data)
                : this(name, String.Empty, data)
            {
            }

            public TransformParameter(string name, string ns, object data)
            {
                _name = name;
                _namespace = ns;
                _data = data;
            }
        }

        // keep track of all allocated files for later disposal
        private static Hashtable _allocatedFiles = new Hashtable();

        // structured data passed in during the transformation
        protected XmlDocument _transformSource = null;
        protected XmlDocument _transformData = null;

        /// <summary>
        /// Declared as WebBrowser, but the constructor always stores a NorvavoWebBrowser here.
        /// </summary>
        private WebBrowser _browser;

        public event LinkClickedHandler LinkClicked;
        public event EventHandler DocumentCompleted;

        private bool _disposed = false;

        public XmlDocument TransformSource { get { return _transformSource; } set { _transformSource = value; } }
        public XmlDocument TransformData { get { return _transformData; } set { _transformData = value; } }

        public HtmlDocument Document { get { return _browser.Document; } }

        public bool AllowBrowserDrop
        {
            get { return _browser.AllowWebBrowserDrop; }
            set { _browser.AllowWebBrowserDrop = value; }
        }

        /// <summary>
        /// Used to determine whether we are using IHtmlControl of type IE or Chromiumm-based browser
        /// </summary>
        public bool IsHtml5 { get { return false; } }

        /// <summary>
        /// Default constructor, creates an empty web browser control.
        /// </summary>
        public GenericHtmlControl()
        {
            _browser = new NorvavoWebBrowser();
            _browser.AllowWebBrowserDrop = false;
            Controls.Add(_browser);
            _browser.Dock = DockStyle.Fill;
            // Every navigation, including clicks on links in rendered content, passes through
            // _browser_Navigating and so through OnLinkClicked.
            _browser.Navigating += new WebBrowserNavigatingEventHandler(_browser_Navigating);
            _browser.DocumentCompleted += _browser_DocumentCompleted;
            _browser.PreviewKeyDown += new PreviewKeyDownEventHandler(_browser_PreviewKeyDown);
        }

        /// <summary>
        /// Prevents the default Microsoft Internet Explorer shortcut menu from being shown.
        /// </summary>
        public void DisableRightClick()
        {
            _browser.IsWebBrowserContextMenuEnabled = false;
            _browser.AllowWebBrowserDrop = false;
        }

        public void Navigate(string url)
        {
            _browser.Navigate(url);
        }

        /// <summary>
        /// Re-raises with this control as sender, so subscribers see the host control rather than
        /// the inner browser.
        /// </summary>
        void _browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (DocumentCompleted != null)
            {
                DocumentCompleted(this, e);
            }
        }

        /// <summary>
        /// OnPreviewKeyDown raises this control's PreviewKeyDown, which is what
        /// IHtmlControl.PreviewKeyDown subscribers are attached to.
        /// </summary>
        void _browser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            OnPreviewKeyDown(e);
        }
    
        /// <summary>
        /// The finalizer path skips browser cleanup but still runs base.Dispose and
        /// CleanupTempFiles.
        /// </summary>
        ~GenericHtmlControl()
        {
            Dispose(false);
        }
        
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    // Other managed objects are touched only on an explicit Dispose; from the
                    // finalizer the browser may already have been finalized.
                    if (disposing && !_browser.IsDisposed)
                    {
                        _browser.Navigating -= new WebBrowserNavigatingEventHandler(_browser_Navigating);
                        _browser.DocumentCompleted -= _browser_DocumentCompleted;
                        _browser.PreviewKeyDown -= _browser_PreviewKeyDown;
                        _browser.Dispose();
                    }
                }
                // Set on every call, including the finalizer's, so any later call skips the
                // unhooking above.
                _disposed = true;
            }
            // some exceptions are being thrown here: System.Runtime.InteropServices.COMException: This object is currently blocked on a synchronous operation. Wait for that operation to complete, and then try again.
            catch { }
            // Each step has its own try block, so a failure in one still lets the base disposal
            // and the file cleanup run.
            try
            {
                base.Dispose(disposing);
            }
            catch
            {
            }
            try
            {
                // CleanupTempFiles is static and clears the shared table, so disposing one control
                // deletes files recorded by every instance.
                CleanupTempFiles();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renders the data transform to the browser
        /// </summary>
        public void Render(params TransformParameter[] parameters)
        {
            try
            {
                // On a transform error, the exception text is shown in the browser inside PRE tags
                // instead of being thrown to the caller.
                _browser.DocumentText = HtmlXslTransformer.TransformDocumentData(TransformSource, TransformData, parameters);
            }
            catch (Exception e)
            {
                _browser.DocumentText = "<PRE>" + e.ToString() + "</PRE>";
            }
        }

        /// <summary>
        /// Shows the transformed HTML as it is.
        /// </summary>
        public RenderFilterHandler GetRenderFilterHandler()
        {
            // An identity filter: RenderWithFilter with this delegate shows the same output as
            // Render.
            return delegate(string source) { return source; };
        }

        public void RenderWithFilter(RenderFilterHandler filter, params TransformParameter[] parameters)
        {
            try
            {
                string html = HtmlXslTransformer.TransformDocumentData(TransformSource, TransformData, parameters);
                // DynamicInvoke binds late, and an exception from the filter arrives wrapped in
                // TargetInvocationException. The catch below displays it.
                _browser.DocumentText = (string)filter.DynamicInvoke(new Object[] { html });
            }
            catch (Exception e)
            {
                _browser.DocumentText = "<PRE>" + e.ToString() + "</PRE>";
            }
        }

        public void RenderHtml(string html)
        {
            _browser.DocumentText = html;
        }

        public void RenderXml(string xml)
        {
            // Tags are escaped and a line break is put only between directly adjacent tags. For
            // example, "<a><b>" becomes "&lt;a&gt;<br/>&lt;b&gt;". Whitespace between tags
            // prevents the break.
            xml = xml.Replace("<", "&lt;").Replace(">", "&gt;").Replace("&gt;&lt;", "&gt;<br/>&lt;");
            _browser.DocumentText = xml;
        }

        public static void CleanupTempFiles()
        {
            // delete any free'ed files
            lock (_allocatedFiles)
            {
                // Delete failures are ignored, and Clear still drops those names, so each file is
                // tried only once.
                foreach (string filename in _allocatedFiles.Keys)
                {
                    try { File.Delete(filename); }
                    catch { }
                }
                _allocatedFiles.Clear();
            }
        }

        public void Print()
        {
            _browser.Print();
        }

        public void PrintPreview()
        {
            _browser.ShowPrintPreviewDialog();
        }

        /// <summary>
        /// Processes a given hyperlink click
        /// </summary>
        /// <param name="url">url</param>
        /// <returns>true if this method processed the URL</returns>
        protected virtual bool OnLinkClicked(string url)
        {
            // Returns false with no subscribers. With several subscribers, the multicast call
            // returns only the last handler's result.
            return LinkClicked != null && LinkClicked(url);
        }

        private void _browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // A true result cancels the navigation, so the browser keeps its current page and the
            // handler deals with the URL.
            e.Cancel = OnLinkClicked(e.Url.ToString());
        }

        /// <summary>
        /// Has no body, so calling it has no effect in this control.
        /// </summary>
        public void EnableFindInPage()
        {
        }

        #region IHtmlControl Members
        /// <summary>
        /// Maps the interface event onto Control.PreviewKeyDown, which _browser_PreviewKeyDown
        /// raises for keys pressed in the browser.
        /// </summary>
        event PreviewKeyDownEventHandler IHtmlControl.PreviewKeyDown
        {
            add
            {
                PreviewKeyDown += value;
            }
            remove
            {
                PreviewKeyDown -= value;
            }
        }

        /// <summary>
        /// Forwards to Control.Enabled, so the interface and the control share one enabled state.
        /// </summary>
        bool IHtmlControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }
        #endregion
    }
}
