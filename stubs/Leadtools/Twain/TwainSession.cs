// Stands in for Leadtools.Twain's TWAIN session: a scanner (a device), so the stand-in reports that no TWAIN
// source is present: no sources are listed and choosing, querying or acquiring from one throws a TwainException.
using System;
using System.Windows.Forms;

namespace Leadtools.Twain
{
    [Flags]
    public enum TwainStartupFlags { None = 0 }

    [Flags]
    public enum TwainUserInterfaceFlags { None = 0, Show = 1 }

    public class TwainException : Exception
    {
        public TwainException(string message) : base(message) { }
    }

    public class TwainSourceInformation
    {
        public string Name { get; set; }
    }

    public class TwainAcquirePageEventArgs : EventArgs
    {
        public TwainAcquirePageEventArgs(IRasterImage image) { Image = image; }

        public IRasterImage Image { get; private set; }

        /// <summary>
        /// Set to stop the scan after this page.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public delegate void TwainAcquirePageEventHandler(object sender, TwainAcquirePageEventArgs e);

    /// <summary>
    /// The frame to scan, in inches from the top left corner of the page.
    /// </summary>
    public class TwainFrame
    {
        public float LeftMargin { get; set; }
        public float TopMargin { get; set; }
        public float RightMargin { get; set; }
        public float BottomMargin { get; set; }
    }

    public class TwainSession
    {
        private const string NoSource = "No TWAIN source (scanner) is present.";

        /// <summary>
        /// Never raised: no page is ever scanned.
        /// </summary>
        public event TwainAcquirePageEventHandler AcquirePage
        {
            add { }
            remove { }
        }

        /// <summary>
        /// False: no TWAIN source manager is present on this machine.
        /// </summary>
        public static bool IsAvailable(IWin32Window owner)
        {
            return false;
        }

        public TwainStartupFlags StartupFlags { get; set; }

        public TwainSourceInformation[] SourceInformation { get { return new TwainSourceInformation[0]; } }

        public TwainCapabilityType[] SupportedCapabilities { get { return new TwainCapabilityType[0]; } }

        public string SelectedSourceName { get { return null; } }

        // Device settings: kept only, since no source is ever selected.
        public int ImageUnit { get; set; }
        public int ImageBitsPerPixel { get; set; }
        public float ImageBrightness { get; set; }
        public float ImageContrast { get; set; }
        public int PaperSize { get; set; }
        public TwainFrame ImageFrame { get; set; }
        public float XResolution { get; set; }
        public float YResolution { get; set; }
        public bool EnableDuplex { get; set; }

        public void Startup(IWin32Window owner, string manufacturer, string productFamily, string version, string application)
        {
        }

        public void Shutdown()
        {
        }

        public void SetAcquireSourceName(string name)
        {
            throw new TwainException(NoSource);
        }

        public TwainCapability GetCapability(TwainCapabilityType capabilityType, TwainGetCapabilityMode mode)
        {
            throw new TwainException(NoSource);
        }

        public void SetCapability(TwainCapability capability, TwainSetCapabilityMode mode)
        {
            throw new TwainException(NoSource);
        }

        public void ShowProgress(bool show)
        {
            throw new TwainException(NoSource);
        }

        public void Acquire(TwainUserInterfaceFlags flags)
        {
            throw new TwainException(NoSource);
        }
    }
}
