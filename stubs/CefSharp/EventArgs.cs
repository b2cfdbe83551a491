// Stands in for CefSharp's browser event arguments.
using System;

namespace CefSharp
{
    public class FrameLoadEndEventArgs : EventArgs
    {
        /// <summary>
        /// Only the url is kept, not CefSharp's frame and status.
        /// </summary>
        public FrameLoadEndEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }

    public class FrameLoadStartEventArgs : EventArgs { }

    public class LoadingStateChangedEventArgs : EventArgs { }

    public class LoadErrorEventArgs : EventArgs
    {
        public string ErrorText { get; set; }
    }

    public class IsBrowserInitializedChangedEventArgs : EventArgs { }
}
