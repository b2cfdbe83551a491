// Stands in for CefSharp's browser, frame, request and callback types; no engine stands behind them.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public interface IWebBrowser
    {
        void Load(string url);
    }

    public interface IBrowser { }

    public interface IFrame { }

    public interface IRequest
    {
        string Method { get; }
        string Url { get; set; }
        IPostData PostData { get; }
        TransitionType TransitionType { get; }
    }

    public interface IPostData
    {
        IList<IPostDataElement> Elements { get; }
    }

    public interface IPostDataElement
    {
        byte[] Bytes { get; }
    }

    public interface IResponse { }

    public interface IResponseFilter { }

    public interface ISslInfo { }

    public interface IPopupFeatures { }

    public interface IWindowInfo { }

    public interface IBrowserSettings { }

    public interface IRequestCallback : IDisposable
    {
        void Continue(bool allow);
        void Cancel();
    }

    public interface IAuthCallback { }

    public interface ISelectClientCertificateCallback { }

    public interface IBeforeDownloadCallback
    {
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback { }

    public interface ICookieManager : IDisposable { }

    public interface IRequestContext : IDisposable { }

    public class CookieManager : ICookieManager
    {
        public void Dispose() { }
    }

    public class RequestContext : IRequestContext
    {
        private IRequestContextHandler _handler;

        public RequestContext(IRequestContextHandler handler)
        {
            // The handler is held but never called here, whereas CefSharp calls its
            // OnRequestContextInitialized once the context is ready.
            _handler = handler;
        }

        public void Dispose()
        {
            _handler = null;
        }
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public class WebPluginInfo { }

    public class JavascriptResponse
    {
        public object Result { get; set; }
    }

    public class PdfPrintSettings
    {
        public CefPdfPrintMarginType MarginType { get; set; }
        public int MarginTop { get; set; }
        public int MarginBottom { get; set; }
        public int MarginLeft { get; set; }
        public int MarginRight { get; set; }
    }

    /// <summary>The request a load hands to the handlers; they may change its Url.</summary>
    internal class Request : IRequest
    {
        /// <summary>
        /// Method is always GET, PostData always null and TransitionType always Other, whatever
        /// made the load; CefSharp reports the real request's method, body and transition.
        /// </summary>
        public Request(string url)
        {
            Url = url;
        }

        public string Method { get { return "GET"; } }
        public string Url { get; set; }
        public IPostData PostData { get { return null; } }
        public TransitionType TransitionType { get { return TransitionType.Other; } }
    }

    /// <summary>Records whether a handler cancelled the request it was given.</summary>
    internal class RequestCallback : IRequestCallback
    {
        public bool Cancelled { get; private set; }

        public void Continue(bool allow)
        {
            Cancelled = !allow;
        }

        public void Cancel()
        {
            Cancelled = true;
        }

        public void Dispose() { }
    }
}
