/*
 * Hosts an HTML5 browser control behind IHtmlControl. NewInstance picks between it and
 * GenericHtmlControl from a flag, and falls back to GenericHtmlControl when constructing it
 * throws. The private constructor creates the inner control, docks it to fill this control and
 * wires keyboard, popup and navigation handlers. Rendering, scripting and printing calls are
 * forwarded to that inner control, and link navigations are handed to LinkClicked subscribers,
 * marshalled to the UI thread when needed.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class CompatibleHtml5Control : GenericControl, IHtmlControl
    {
        /// <summary>
        /// Set only by EnableFindInPage; it gates the Ctrl+F handler so the find window is shown
        /// only after it has been created.
        /// </summary>
        private bool _canFindInPage;
        public const string FT_NAME = "dark-feature.pm-use-only-html5";
        private GenericHtml5Control _html5Control;
        

        public event LinkClickedHandler LinkClicked;
        public static IHtmlControl NewInstance(bool isFtEnabled)
        {
            if (!isFtEnabled)
            {
                return CreateOldControl();
            }
            else
            {
                return CreateNewControl();
            }
        }

        private static IHtmlControl CreateOldControl()
        {
            return new GenericHtmlControl();
        }

        private static IHtmlControl CreateNewControl()
        {
            // Any exception from the constructor yields a GenericHtmlControl instead, including
            // the one the error callback throws if that callback runs during construction.
            try
            {
                return new CompatibleHtml5Control();
            }
            catch (Exception)
            {
                // Likely Chromium Exception for missed dependency
                return new GenericHtmlControl();
            }
        }

        private CompatibleHtml5Control()
        {
            Control control = null;
            control = _html5Control = GenericHtml5Control.NewInstance(e =>
            {
                // Errors reported by the inner control are rethrown as a plain Exception carrying
                // only the message.
                throw new Exception(e.Message);
            });

            control.PreviewKeyDown += Control_PreviewKeyDown;

            SetFullSize(control);
        }

        private void Control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.F && _canFindInPage)
            {
                _html5Control.ShowFindModalWindow();
            }

            // Every key, not only Ctrl+F, is raised again on this control's own PreviewKeyDown,
            // which is what IHtmlControl.PreviewKeyDown subscribes to.
            OnPreviewKeyDown(e);
        }

        private void SetFullSize(Control control)
        {
            control.Left = 0;
            control.Top = 0;
            control.Dock = DockStyle.Fill;

            Controls.Add(control);
            SetHtml5ControlEventHandlers();
        }

        private void SetHtml5ControlEventHandlers()
        {
            _html5Control.PopupClicked += (s, args) =>
            {
                Uri uri;
                // Only absolute http or https URIs are opened with the system's default handler;
                // relative URIs, other schemes and unparseable data are ignored.
                if (Uri.TryCreate(args.Data.ToString(), UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(uri.AbsoluteUri);
                }
            };
            _html5Control.BeforeBrowse += _html5Control_BeforeBrowse;
        }

        public  void ExecuteScript(string script) { _html5Control.ExecuteScript(script); }
        public  void ExecuteScript(string script, params object[] args) { _html5Control.ExecuteScript(script, args); }
        public  object EvaluateScript(string script) { return _html5Control.EvaluateScript(script); }
        
        public void RenderHtml(string html)
        {
            _html5Control.LoadLargeHtml(html);
        }
       

        public void PrintPreview()
        {
            _html5Control.ExecuteScript("window.print();");
        }



        public void RenderXml(string xml)
        {
            // "<" must be escaped before ">" so that "&gt;&lt;" marks the boundary between
            // adjacent tags, where an unescaped line break is inserted: "<a><b>" becomes
            // "&lt;a&gt;<br/>&lt;b&gt;".
            xml = xml.Replace("<", "&lt;").Replace(">", "&gt;").Replace("&gt;&lt;", "&gt;<br/>&lt;");
            _html5Control.LoadLargeHtml(xml);
        }

        public XmlDocument TransformSource { get; set; }
        public XmlDocument TransformData { get; set; }

        /// <summary>
        /// Only link clicks reach LinkClicked. Other navigation types, and link clicks with no
        /// subscriber, return false; otherwise the subscriber's bool is returned.
        /// </summary>
        private bool _html5Control_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            if (navigationType == Html5NavigationType.LinkClicked)
            {
                if (LinkClicked == null) return false;    
                if (InvokeRequired)
                {
                    // Flow of the execution context is suppressed only around the cross-thread
                    // Invoke and restored right after, so the UI-thread call runs without the
                    // caller's context.
                    ExecutionContext.SuppressFlow();
                    var result = (bool)Invoke(LinkClicked, new object[] { request.Url });
                    ExecutionContext.RestoreFlow();
                    return result;
                }
                else
                {
                    return LinkClicked(request.Url);
                }
            }
            return false;
        }

        ~CompatibleHtml5Control()
        {
            Dispose(false);
        }

        /// <summary>
        /// Base disposal is followed by a generation-0 collection, and any exception from either is
        /// swallowed, so this also runs quietly from the finalizer with disposing false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
                GC.Collect(0);
            }
            catch
            {

            }
        }


        /// <summary>
        /// Shows the transformed HTML as it is.
        /// </summary>
        public RenderFilterHandler GetRenderFilterHandler()
        {
            return delegate(string source) { return source; };
        }

        public void RenderWithFilter(RenderFilterHandler filter, params GenericHtmlControl.TransformParameter[] parameters)
        {
            var html = HtmlXslTransformer.TransformDocumentData(TransformSource, TransformData, parameters);
            // The filter is called late-bound through DynamicInvoke and its result cast to string,
            // so it must take one string and return one.
            html = (string)filter.DynamicInvoke(html);

            EventHandler onInitalized = null;
            // The HTML is not loaded immediately; it is loaded when the inner control raises
            // OnInitalized.
            onInitalized = (s, args) =>
            {
                _html5Control.LoadLargeHtml(html);
            };
            _html5Control.OnInitalized -= onInitalized;
            _html5Control.OnInitalized += onInitalized;
        }

        public void EnableFindInPage()
        {
            _canFindInPage = true;
            // Creating the find window here is what lets the Ctrl+F handler show it later.
            _html5Control.CreateFindModalWindow();
        }

        public bool IsHtml5
        {
            get { return true; }
        }

        event PreviewKeyDownEventHandler IHtmlControl.PreviewKeyDown
        {
            add { PreviewKeyDown += value; }
            remove { PreviewKeyDown -= value; }
        }

        bool IHtmlControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }
    }
}
