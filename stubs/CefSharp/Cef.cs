// Stands in for CefSharp's Cef entry point: initialising succeeds and starts no engine.
using CefSharp.WinForms;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static void EnableHighDPISupport() { }

        public static bool Initialize(CefSettings settings)
        {
            IsInitialized = true;
            return true;
        }
    }
}
