// Stands in for CefSharp's WinForms start-up settings; they are kept and read by nothing.
using System.Collections.Generic;

namespace CefSharp.WinForms
{
    public class CefSettings
    {
        public CefSettings()
        {
            CefCommandLineArgs = new Dictionary<string, string>();
        }

        public string LogFile { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; private set; }

        public void DisableGpuAcceleration()
        {
            CefCommandLineArgs["disable-gpu"] = "1";
        }
    }
}
