// Stands in for CefSharp's enumerations.
namespace CefSharp
{
    /// <summary>Values line up with the host's navigation types, so a cast carries the meaning over.</summary>
    public enum TransitionType
    {
        LinkClicked = 0,
        FormSubmitted = 1,
        BackForward = 2,
        Reload = 3,
        FormResubmitted = 4,
        Other = 5,
        LinkDropped = 6
    }

    public enum CefReturnValue
    {
        Cancel,
        Continue,
        ContinueAsync
    }

    public enum KeyType
    {
        RawKeyDown,
        KeyUp,
        Char
    }

    public enum CefPdfPrintMarginType
    {
        Default,
        Custom
    }

    public enum LogSeverity
    {
        Default
    }

    public enum WindowOpenDisposition { }

    public enum CefErrorCode { }

    public enum CefTerminationStatus { }

    public enum UrlRequestStatus { }

    public enum CefEventFlags { }

    public enum PluginPolicy { }
}
