/*
 * Drives one scan job through a Leadtools TWAIN session, using a hidden form as the session's
 * owner window. When the form loads, it starts the session, selects the configured source, applies
 * the ScanSettings and calls Acquire. Each page raises AcquirePage with a running count unless the
 * cancel flag is set. AcquireFinished then reports the page count and any error, and the form
 * closes, which shuts the session down. The cancel flag is guarded by a static reader-writer lock
 * so another thread can set Cancelled while pages arrive. A static helper tests on a separate
 * thread whether a source starts on a hidden form, and caches the answer per source name.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Leadtools;
using Leadtools.Twain;

using Norvavo.Windows.UI.Controllers;

using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// The scan starts from the Load event, so showing the form is what runs the job. Subscribers
    /// must be attached before the form is shown.
    /// </summary>
    public class TwainController : Form, IDisposable, ICancellable
    {
        /// <summary>
        /// Page size codes are compared with ScanSettings.PageSize and passed straight to
        /// PaperSize. Codes without a constant here still reach PaperSize, but the manual frame
        /// fallback ignores them.
        /// </summary>
        private const int PageSizeNone = 0;
        private const int PageSizeA4 = 1;
        private const int PageSizeUsLetter = 3;
        private const int PageSizeUsLegal = 4;
        private const int PageSizeA5 = 5;
        private const int PageSizeA6 = 13;

        /// <summary>
        /// Compared with the source's current duplex value; any other value counts as duplex
        /// capable.
        /// </summary>
        private const int DuplexNone = 0;

        /// <summary>
        /// The ScanningSide value that turns duplex on; every other value turns it off.
        /// </summary>
        private const int ScanningSideDoubleSided = 1;

        /// <summary>
        /// Created in InitTwainSession, so it is null until the form has loaded.
        /// </summary>
        private TwainSession _twainSession;
        /// <summary>
        /// Set right after Startup so CloseTwainSession shuts the session down even if a later
        /// setup step throws.
        /// </summary>
        private bool _twainSessionStarted;
        /// <summary>
        /// Read once per session; it decides whether Acquire shows the source's own dialog and
        /// whether the progress display is turned off.
        /// </summary>
        private bool _isUIControllable;
        private bool _disposed;

        /// <summary>
        /// Reset at the start of each acquisition and incremented only for pages that are accepted.
        /// </summary>
        private int _totalPages;
        private bool _isCancelled;

        private ScanSettings _scanSettings;

        private System.ComponentModel.Container components;

        /// <summary>
        /// Static, so every controller instance shares this one lock for its cancel flag.
        /// </summary>
        private static ReaderWriterLock RWLock = new ReaderWriterLock();

        /// <summary>
        /// Keyed by source name and never cleared, so each source is probed at most once per
        /// process, and a false result also sticks.
        /// </summary>
        private static Dictionary<string, bool> _backgroundScanningSupportedCache = new Dictionary<string, bool>();

        public delegate void TwainAcquirePageEventHandler(object sender, TwainAcquirePageEventArgs e);
        public delegate void TwainAcquireFinishedEventHandler(object sender, TwainAcquireFinishedEventArgs e);

        public event TwainAcquirePageEventHandler AcquirePage;
        public event EventHandler AcquireStarted;
        public event TwainAcquireFinishedEventHandler AcquireFinished;

        /// <summary>
        /// Only stores the settings. No TWAIN call happens until the Load handler runs.
        /// </summary>
        public TwainController(ScanSettings scanSettings)
        {
            _scanSettings = scanSettings;

            InitializeComponent();
        }

        /// <summary>
        /// Startup must come before source selection and every capability call. An exception from
        /// any step that is not caught below propagates to the Load handler, which reports it and
        /// closes the form.
        /// </summary>
        private void InitTwainSession()
        {
            _twainSession = new TwainSession();
            _twainSession.AcquirePage += new Leadtools.Twain.TwainAcquirePageEventHandler(TwainSession_AcquirePage);
            _twainSession.StartupFlags = TwainStartupFlags.None;
            _twainSession.Startup(this, string.Empty, string.Empty, string.Empty, string.Empty);
            _twainSessionStarted = true;

            //select source device
            _twainSession.SetAcquireSourceName(_scanSettings.AcquireSourceName);

            // Queried before the settings are applied, with the selected source in place.
            _isUIControllable = IsUIControllable();

            // Process _scanSettings
            int pageSize = _scanSettings.PageSize;
            // PageSizeNone leaves the source's own page size untouched.
            if (pageSize != PageSizeNone)
                SetPageSize(pageSize);

            // Each setter swallows its own exceptions, so a setting the source rejects is skipped
            // and the rest are still applied.
            SetPixelType(_scanSettings.PixelType);
            SetImageBitDepth(_scanSettings.BitDepth);
            SetResolution(_scanSettings.Resolution);
            SetImageBrightness(_scanSettings.Brightness);
            SetImageContrast(_scanSettings.Contrast);

            SetFeederEnabled(_scanSettings.FeederEnabled);

            // Duplex is written only when the source reports duplex hardware, so single-sided
            // sources never see the property set.
            if (SupportsDuplexMode)
                _twainSession.EnableDuplex = (_scanSettings.ScanningSide == ScanningSideDoubleSided);

            // Progress is hidden only for sources that can run without their UI, and a failure
            // there is ignored.
            if (_isUIControllable)
            {
                try
                {
                    _twainSession.ShowProgress(false);
                } catch {}
            }
        }

        /// <summary>
        /// Set the bit depth of image acquisition
        /// </summary>
        /// <param name="bitDepth">bits per pixel</param>
        private void SetImageBitDepth(int bitDepth)
        {
            try
            {
                // The unit is forced to 0 before the bit depth is compared, and the bit depth is
                // written only if it differs from the current value.
                int currentUnit = _twainSession.ImageUnit;
                if (currentUnit != 0)
                    _twainSession.ImageUnit = 0;
                //only set when we need to
                if (_twainSession.ImageBitsPerPixel != bitDepth)
                    _twainSession.ImageBitsPerPixel = bitDepth;
            }
            catch (Exception)
            {

            }
        }

        private void SetImageBrightness(int brightnessValue)
        {
            // Zero means keep the source default, so a brightness of exactly 0 cannot be
            // requested; negative values are passed through.
            if (brightnessValue == 0)
                return;
            try
            {
                _twainSession.ImageBrightness = (float)brightnessValue;
            }
            catch (Exception)
            {

            }
        }

        private void SetImageContrast(int contrastValue)
        {
            // Same rule as brightness: 0 keeps the source default.
            if (contrastValue == 0)
                return;
            try
            {
                _twainSession.ImageContrast = (float)contrastValue;
            }
            catch (Exception)
            {

            }
        }

        private void SetPageSize(int pageSize)
        {
            try
            {
                // PaperSize is used when the source reports a nonzero supported size. Otherwise a
                // frame sized in inches is set, and unknown codes leave the frame as it is.
                if (SupportPageSizing())
                {
                    _twainSession.PaperSize = pageSize;
                }
                else
                {
                    //twain source does not support page sizing, do it manually
                    TwainFrame twainFrame = CreateTwainFrameFromPageSize(pageSize);
                    if (twainFrame != null)
                        _twainSession.ImageFrame = twainFrame;
                }
            }
            catch (Exception)
            {

            }
        }


        private void SetPixelType(int pixelType)
        {
            try
            {
                // Reuses the current-value container returned by the source and writes only when
                // its item type is UInt16; other layouts are left alone.
                TwainCapability capability = _twainSession.GetCapability(TwainCapabilityType.ImagePixelType, TwainGetCapabilityMode.GetCurrent);

                if (capability != null && capability.OneValue.ItemType == TwainItemType.UInt16)
                {
                    capability.OneValue.Value = pixelType;
                    _twainSession.SetCapability(capability, TwainSetCapabilityMode.Set);
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// The same value goes to both axes, so a resolution of 300 gives 300 x 300.
        /// </summary>
        private void SetResolution(float resolution)
        {
            try
            {
                //make sure the resolution settings is not 0
                if (resolution > 0)
                {
                    _twainSession.XResolution = resolution;
                    _twainSession.YResolution = resolution;
                }
            }
            catch (Exception)
            {

            }
        }

        private void SetFeederEnabled(bool enabled)
        {
            try
            {
                // Builds a one-value boolean capability from scratch instead of querying the
                // source first, so the outcome rests entirely on whether Set succeeds.
                TwainCapability capability = new TwainCapability();
                capability.Information.ContainerType = TwainContainerType.OneValue;
                capability.Information.Type = TwainCapabilityType.FeederEnabled;
                capability.OneValue.ItemType = TwainItemType.Bool;
                capability.OneValue.Value = enabled;

                _twainSession.SetCapability(capability, TwainSetCapabilityMode.Set);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns false when the query throws, returns null, or is not a boolean, which makes
        /// Acquire show the source UI.
        /// </summary>
        private bool IsUIControllable()
        {
            bool uiControllable = false;

            try
            {
                TwainCapability capability = _twainSession.GetCapability(TwainCapabilityType.UIControllable, TwainGetCapabilityMode.GetCurrent);

                if (capability != null && capability.OneValue.ItemType == TwainItemType.Bool)
                    uiControllable = (bool)capability.OneValue.Value;
            }
            catch { }

            return uiControllable;
        }

        /// <summary>
        /// The probe thread starts a session against a 1x1 invisible form, selects the source and
        /// queries supported sizes. Any exception marks the source unsupported. Join blocks the
        /// caller until the probe ends, and Shutdown is always tried, with its errors ignored.
        /// </summary>
        public static bool SupportsBackgroundScanning(string sourceName)
        {
            if (_backgroundScanningSupportedCache.ContainsKey(sourceName))
                return _backgroundScanningSupportedCache[sourceName];

            bool supportsBackgroundScanning = true;

            Thread thread = new Thread(delegate()
            {
                TwainSession session = new TwainSession();

                try
                {
                    using (Form theForm = new Form())
                    {
                        theForm.Size = new Size(1, 1);
                        theForm.Visible = false;
                        theForm.ShowInTaskbar = false;

                        session.StartupFlags = TwainStartupFlags.None;
                        session.Startup(theForm, AppearanceManager.Strings["application.name"], "Document Management System", string.Empty, "Document Management System");

                        // An unknown source name throws here, which also yields false.
                        session.SetAcquireSourceName(sourceName);

                        //Try to get a capability 
                        session.GetCapability(TwainCapabilityType.ImageSupportedSizes, TwainGetCapabilityMode.QuerySupport); 
                    }
                }
                catch
                {
                    supportsBackgroundScanning = false;
                }
                finally
                {
                    try
                    {
                        session.Shutdown();
                    }
                    catch { }
                }
            }); 
            thread.Start();
            thread.Join();

            _backgroundScanningSupportedCache[sourceName] = supportsBackgroundScanning;
            return supportsBackgroundScanning;
        }

        /// <summary>
        /// Waits at most one second for the lock; on timeout the exception is swallowed and the
        /// flag reads as not cancelled.
        /// </summary>
        private bool ReadCancelFlag()
        {
            bool cancelFlag = false;

            try
            {
                RWLock.AcquireReaderLock(new TimeSpan(0, 0, 1));
                try
                {
                    cancelFlag = _isCancelled;
                }
                finally
                {
                    RWLock.ReleaseReaderLock();
                }
            }
            catch (Exception)
            {

            }

            return cancelFlag;
        }

        /// <summary>
        /// On a one-second timeout the new value is dropped silently.
        /// </summary>
        private void UpdateCancelFlag(bool cancelled)
        {
            try
            {
                RWLock.AcquireWriterLock(new TimeSpan(0, 0, 1));
                try
                {
                    _isCancelled = cancelled;
                }
                finally
                {
                    RWLock.ReleaseWriterLock();
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Margins are in inches, derived from millimetres: A4 is 210 / 25.4 = 8.2677 by 297 / 25.4
        /// = 11.6929. Codes with no case return null.
        /// </summary>
        private TwainFrame CreateTwainFrameFromPageSize(int pageSize)
        {
            TwainFrame twainFrame = null;

            switch (pageSize)
            {
                case PageSizeUsLetter:
                    twainFrame = new TwainFrame();
                    twainFrame.LeftMargin = 0.0f;
                    twainFrame.TopMargin = 0.0f;
                    twainFrame.RightMargin = 8.5f;
                    twainFrame.BottomMargin = 11.0f;
                    break;
                case PageSizeUsLegal:
                    twainFrame = new TwainFrame();
                    twainFrame.LeftMargin = 0.0f;
                    twainFrame.TopMargin = 0.0f;
                    twainFrame.RightMargin = 8.5f;
                    twainFrame.BottomMargin = 14.0f;
                    break;
                case PageSizeA4:
                    twainFrame = new TwainFrame();
                    twainFrame.LeftMargin = 0.0f;
                    twainFrame.TopMargin = 0.0f;
                    twainFrame.RightMargin = 8.2677f;
                    twainFrame.BottomMargin = 11.6929f;
                    break;
                case PageSizeA5:
                    twainFrame = new TwainFrame();
                    twainFrame.LeftMargin = 0.0f;
                    twainFrame.TopMargin = 0.0f;
                    twainFrame.RightMargin = 5.8268f;
                    twainFrame.BottomMargin = 8.2677f;
                    break;
                case PageSizeA6:
                    twainFrame = new TwainFrame();
                    twainFrame.LeftMargin = 0.0f;
                    twainFrame.TopMargin = 0.0f;
                    twainFrame.RightMargin = 4.1339f;
                    twainFrame.BottomMargin = 5.8268f;
                    break;
                default:
                    break;
            }

            return twainFrame;
        }

        #region Public accessor methods ******************************************
        /// <summary>
        /// True whenever the support query does not throw a TwainException. Other exception types
        /// propagate to the caller, and the session must already be started.
        /// </summary>
        public bool SupportsAutoDocumentFeeder
        {
            get
            {
                bool ret = false;
                try
                {
                    TwainCapability capability = _twainSession.GetCapability(TwainCapabilityType.FeederEnabled, TwainGetCapabilityMode.QuerySupport);
                    ret = true;
                }
                catch (TwainException)
                {
                }
                return ret;
            }
        }

        /// <summary>
        /// Requires a one-value container. For example, a current value of 1 gives true, 0 gives
        /// false, and any error gives false.
        /// </summary>
        public bool SupportsDuplexMode
        {
            get
            {
                bool ret = false;
                try
                {
                    TwainCapability capability = _twainSession.GetCapability(TwainCapabilityType.Duplex, TwainGetCapabilityMode.GetCurrent);

                    if (capability.Information.ContainerType == TwainContainerType.OneValue)
                        ret = (Convert.ToInt32(capability.OneValue.Value) != DuplexNone);
                }
                catch { }
                
                return ret;
            }
        }

        /// <summary>
        /// True only when the current supported-size value is a nonzero UInt16.
        /// </summary>
        private bool SupportPageSizing()
        {
            bool ret = false;

            try
            {
                TwainCapability capability = _twainSession.GetCapability(TwainCapabilityType.ImageSupportedSizes, TwainGetCapabilityMode.GetCurrent);

                if (capability != null && capability.OneValue.ItemType == TwainItemType.UInt16)
                    ret = (int)capability.OneValue.Value != PageSizeNone;
            }
            catch { }

            return ret;
        }

        /// <summary>
        /// Can be set from another thread during acquisition; it is checked as each page arrives.
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return ReadCancelFlag();
            }
            set
            {
                UpdateCancelFlag(value);
            }
        }
        #endregion ********************************************************************

        #region Private utility functions **********************************************      
        /// <summary>
        /// Release the twain session
        /// </summary>
        private void CloseTwainSession()
        {
            // The guard makes repeated calls harmless, since both Closing and IDisposable.Dispose
            // call it.
            if (_twainSessionStarted)
            {
                _twainSession.Shutdown();
                _twainSessionStarted = false;
            }
        }
        #endregion *********************************************************************

        #region Form Event Handlers
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "TwainController";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TwainController_Closing);
            this.Load += new System.EventHandler(this.TwainController_Load);

        }
        #endregion

        #region GUI event handlers **************************************************
        /// <summary>
        /// Shrinks the form to 1x1, moves it off screen and hides it, because the form only serves
        /// as the session's owner window.
        /// </summary>
        private void TwainController_Load(object sender, EventArgs e)
        {
            Size = new Size(1, 1);
            Left = -1;
            Top = -1;
            ShowInTaskbar = false;

            Name = "Twain Controller";
            Visible = false;

            try
            {
                InitTwainSession();
            }
            catch (Exception ex)
            {
                // If setup fails, subscribers get zero pages and the exception message, and no
                // acquisition is tried.
                if (AcquireFinished != null)
                    AcquireFinished(this, new TwainAcquireFinishedEventArgs(0, ex.Message));

                Close();
                return;
            }

            AcquireImage();
        }

        /// <summary>
        /// Raises AcquireStarted before scanning and AcquireFinished afterwards, even when Acquire
        /// throws. The form then closes, so each controller runs exactly one acquisition.
        /// </summary>
        private void AcquireImage()
        {
            _totalPages = 0;
            
            string errorMessage = string.Empty;

            if (AcquireStarted != null)
                AcquireStarted(this, new EventArgs());
            
            try
            {
                // Sources that can run without their UI scan without a dialog; all others show
                // their own dialog.
                if (_isUIControllable)
                    _twainSession.Acquire(TwainUserInterfaceFlags.None);
                else
                    _twainSession.Acquire(TwainUserInterfaceFlags.Show);
            }
            catch (TwainException)
            {
                //ignore
            }
            catch (Exception e)
            {
                // A TwainException is ignored, so AcquireFinished gets an empty message; any other
                // exception passes its message on.
                errorMessage = e.Message;
            }
            finally
            {
                if (AcquireFinished != null)
                    AcquireFinished(this, new TwainAcquireFinishedEventArgs(_totalPages, errorMessage));

                Close();
            }
        }
        #endregion

        #region Event handler for Twain events ***************************************
        /// <summary>
        /// Accepted pages are numbered from 1. For example, the third accepted page raises
        /// AcquirePage with 3. Once cancelled, e.Cancel is set and the page is neither counted nor
        /// forwarded.
        /// </summary>
        private void TwainSession_AcquirePage(object sender, Leadtools.Twain.TwainAcquirePageEventArgs e)
        {
            bool cancelled = ReadCancelFlag();

            if (!cancelled)
            {
                _totalPages++;

                if (AcquirePage != null)
                    AcquirePage(this, (new TwainAcquirePageEventArgs(_totalPages, e.Image)));
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion *********************************************************************

        /// <summary>
        /// Shutting the session down here covers both the normal path and the setup-failure path,
        /// since both end in Close.
        /// </summary>
        private void TwainController_Closing(object sender, CancelEventArgs e)
        {
            CloseTwainSession();
        }

        #region Clean up any resources being used.
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container; the TWAIN session is released through
            // Closing or IDisposable.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Dispose the class
        /// <summary>
        /// An explicit interface implementation, so it runs when the object is disposed through an
        /// IDisposable reference, such as a using block. The session is closed only on the first
        /// call.
        /// </summary>
        void IDisposable.Dispose()
        {
            //Take yourself off the Finalization queue 
            //to prevent finalization code for this object
            //from executing a second time.
            if (!_disposed)
                CloseTwainSession();

            _disposed = true;
            base.Dispose();
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
