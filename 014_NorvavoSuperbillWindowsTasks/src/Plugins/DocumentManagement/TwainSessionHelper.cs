/*
 * Wraps a LEADTOOLS TwainSession to start and stop scanning, choose a TWAIN source and describe
 * what that source can do as rows for UI lists. The constructor creates the session,
 * OpenTwainSession starts it against an owner window, and CurrentTwainSource selects the scanner.
 * GetSupportedCapabilities caches the source's capability list; IsCapabilitySupported, the
 * brightness and contrast checks and SupportsDuplexMode read that cache and report false before it
 * is filled. Each GetSupported* method reads one capability and turns each value it recognises
 * into a row of a four-column table: description, raw value, sort order and default flag. The
 * table comes back as a view sorted by sort order. CloseTwainSession and Dispose shut the session
 * down and null it, so later calls that use the session throw NullReferenceException.
 */
using System;
using Leadtools.Twain;
using System.Windows.Forms;
using System.Data;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    /// <summary>
    /// This class is helper class designed to facilitate the Twain scanning sessions.
    /// </summary>
    public class TwainSessionHelper : IDisposable
    {
        #region Private members
        
        public const int TWAIN_IMAGE_BRIGHTNESS_MINIMUM = -1000;
        public const int TWAIN_IMAGE_BRIGHTNESS_MAXIMUM = 1000;
        public const int TWAIN_IMAGE_CONTRAST_MINIMUM = -1000;
        public const int TWAIN_IMAGE_CONTRAST_MAXIMUM = 1000;

        /// <summary>
        /// Column names of every table built by CreateTwainCapabilityDataTable. IS_DEFAULT is set
        /// true only for black and white, Letter, 150 dpi, single side, and a lone fixed
        /// resolution.
        /// </summary>
        public const string CAP_COL_DESCRIPTION             = "DESCRIPTION";
        public const string CAP_COL_TWAIN_CAPABILITY_VALUE  = "TWAIN_CAPABILITY_VALUE";
        public const string CAP_COL_SORT_ORDER              = "SORT_ORDER";
        public const string CAP_COL_IS_DEFAULT              = "IS_DEFAULT";

        /// <summary>
        /// Display text for the page sizes and pixel types the Get methods translate; any other
        /// TWAIN value gets no row.
        /// </summary>
        private const string PAGE_SIZE_A4       = "Size A4";
        private const string PAGE_SIZE_A5       = "Size A5";
        private const string PAGE_SIZE_A6       = "Size A6";
        private const string PAGE_SIZE_LETTER   = "Letter";
        private const string PAGE_SIZE_LEGAL    = "Legal";

        private const string PIXEL_TYPE_BW      = "Black and White";
        private const string PIXEL_TYPE_GRAY    = "Grayscale";
        private const string PIXEL_TYPE_COLOR   = "Color";
        private const string PIXEL_TYPE_PALETTE = "Palette";

        /// <summary>
        /// The only resolutions offered from enumerations and ranges; a source value must equal one
        /// of them exactly to appear.
        /// </summary>
        private const float RES_100_X_100 = 100.0f;
        private const float RES_150_X_150 = 150.0f;
        private const float RES_200_X_200 = 200.0f;
        private const float RES_240_X_240 = 240.0f;
        private const float RES_300_X_300 = 300.0f;
        private const float RES_400_X_400 = 400.0f;
        private const float RES_600_X_600 = 600.0f;

        /// <summary>
        /// Null after CloseTwainSession.
        /// </summary>
        private TwainSession _twainSession;
        /// <summary>
        /// Written only by GetSupportedCapabilities and SupportsDuplexMode; null until then, or
        /// after a failed read.
        /// </summary>
        private TwainCapabilityType[] _supportedTwainCapabilities;

        #endregion
        #region Constructor(s)

        public TwainSessionHelper()
        {
            // create the twain session
            _twainSession = new TwainSession();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Null until GetSupportedCapabilities has read the list successfully.
        /// </summary>
        public TwainCapabilityType[] SupportedCapabilities { get { return _supportedTwainCapabilities; } } 
        #endregion

        #region Public Methods
        /// <summary>
        /// Starts the session with no startup flags, registering the owner window, the application
        /// name from AppearanceManager.Strings and fixed product strings. The source and capability
        /// queries below run against this started session.
        /// </summary>
        public void OpenTwainSession(IWin32Window owner)
        {
            _twainSession.StartupFlags = TwainStartupFlags.None;
            _twainSession.Startup(owner,
                AppearanceManager.Strings["application.name"],
                "Document Management System",
                string.Empty,
                "Document Management System");
        }

        /// <summary>
        /// A second call finds the field null and does nothing; Dispose also calls this.
        /// </summary>
        public void CloseTwainSession()
        {
            if (_twainSession != null)
                _twainSession.Shutdown();
            _twainSession = null;
        }

        public string CurrentTwainSource
        {
            get { return _twainSession.SelectedSourceName; }
            set 
            {
                // Setting the name already selected skips SetAcquireSourceName.
                if (_twainSession.SelectedSourceName != value)
                {
                    _twainSession.SetAcquireSourceName(value);
                }
            }
        }        

        public DataView GetSupportedColorModes()
        {
            DataTable ds = CreateTwainCapabilityDataTable("ColorModes");
            DataRow dr;

            // The values are read with GetValues; the enumeration is walked only when the source
            // returns an Enumeration container. Otherwise the table is empty.
            TwainCapability twainColorModes = _twainSession.GetCapability(TwainCapabilityType.ICAP_PIXELTYPE, TwainGetCapabilityMode.GetValues);// Get the supported & current Color Mode

            if (twainColorModes.Information.ContainerType == TwainContainerType.Enumeration)
            {
                // Each enumerated value is converted to int and cast to TwainCapabilityValue;
                // values outside the four cases are skipped. Example: a source listing Rgb and
                // Gray gives Grayscale (sort 2) and Color (sort 3), and no row has IS_DEFAULT
                // true, because only black and white carries it.
                for (int i = 0; i < twainColorModes.Enumeration.Count; i++)
                {
                    int arrayValue = Convert.ToInt32(twainColorModes.Enumeration.GetValue(i));
                    TwainCapabilityValue colorValue = (TwainCapabilityValue)arrayValue;

                    switch (colorValue)
                    {
                        case TwainCapabilityValue.BlackAndWhite:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PIXEL_TYPE_BW;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = arrayValue;
                            dr[CAP_COL_SORT_ORDER] = 1;
                            dr[CAP_COL_IS_DEFAULT] = true;
                            ds.Rows.Add(dr);
                            break;
                        case TwainCapabilityValue.Gray:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PIXEL_TYPE_GRAY;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = arrayValue;
                            dr[CAP_COL_SORT_ORDER] = 2;
                            dr[CAP_COL_IS_DEFAULT] = false;
                            ds.Rows.Add(dr);
                            break;
                        case TwainCapabilityValue.Rgb:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PIXEL_TYPE_COLOR;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = arrayValue;
                            dr[CAP_COL_SORT_ORDER] = 3;
                            dr[CAP_COL_IS_DEFAULT] = false;
                            ds.Rows.Add(dr);
                            break;
                        case TwainCapabilityValue.Palette:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PIXEL_TYPE_PALETTE;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = arrayValue;
                            dr[CAP_COL_SORT_ORDER] = 4;
                            dr[CAP_COL_IS_DEFAULT] = false;
                            ds.Rows.Add(dr);
                            break;
                    }
                }
            }

            // Sorting by SORT_ORDER fixes the display order whatever order the source lists values
            // in. For example, Rgb then BlackAndWhite shows as Black and White, then Color.
            return new DataView(ds) { Sort = CAP_COL_SORT_ORDER };
        }

        /// <summary>
        /// Follows the color-mode pattern for ICAP_SUPPORTEDSIZES: Letter (default), Legal, A4, A5,
        /// A6 in that order. Other sizes, or a container that is not an enumeration, yield no rows.
        /// </summary>
        public DataView GetSupportedPageSizes()
        {
            DataTable ds = CreateTwainCapabilityDataTable("PageSizes");
            DataRow dr;

            TwainCapability twainPageSizes = _twainSession.GetCapability(TwainCapabilityType.ICAP_SUPPORTEDSIZES, TwainGetCapabilityMode.GetValues);

            if (twainPageSizes.Information.ContainerType == TwainContainerType.Enumeration)
            {
                for (int i = 0; i < twainPageSizes.Enumeration.Count; i++)
                {
                    int arrayValue = Convert.ToInt32(twainPageSizes.Enumeration.GetValue(i));
                    TwainCapabilityValue twainSize = (TwainCapabilityValue)arrayValue;

                    switch (twainSize)
                    {
                        case TwainCapabilityValue.UsLetter:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PAGE_SIZE_LETTER;
                            // The stored value is the same integer read from the enumeration.
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = (int)twainSize;
                            dr[CAP_COL_SORT_ORDER] = 1;
                            dr[CAP_COL_IS_DEFAULT] = true;
                            ds.Rows.Add(dr);
                            break;
                        case TwainCapabilityValue.UsLegal:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PAGE_SIZE_LEGAL;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = (int)twainSize;
                            dr[CAP_COL_SORT_ORDER] = 2;
                            dr[CAP_COL_IS_DEFAULT] = false;
                            ds.Rows.Add(dr);
                            break;
                        case TwainCapabilityValue.A4:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PAGE_SIZE_A4;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = (int)twainSize;
                            dr[CAP_COL_SORT_ORDER] = 3;
                            dr[CAP_COL_IS_DEFAULT] = false;
                            ds.Rows.Add(dr);
                            break;
                        case TwainCapabilityValue.A5:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PAGE_SIZE_A5;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = (int)twainSize;
                            dr[CAP_COL_SORT_ORDER] = 4;
                            dr[CAP_COL_IS_DEFAULT] = false;
                            ds.Rows.Add(dr);
                            break;
                        case TwainCapabilityValue.A6:
                            dr = ds.NewRow();
                            dr[CAP_COL_DESCRIPTION] = PAGE_SIZE_A6;
                            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = (int)twainSize;
                            dr[CAP_COL_SORT_ORDER] = 5;
                            dr[CAP_COL_IS_DEFAULT] = false;
                            ds.Rows.Add(dr);
                            break;
                    }
                }
            }

            return new DataView(ds) { Sort = CAP_COL_SORT_ORDER };
        }

        public DataView GetSupportedResolutions()
        {
            DataTable ds = null;

            // Only ICAP_XRESOLUTION is queried.
            TwainCapability twainResolutions = _twainSession.GetCapability(TwainCapabilityType.ICAP_XRESOLUTION, TwainGetCapabilityMode.GetValues);

            // Enumerations and ranges are filtered to the standard resolutions. Any other
            // container is read as a single value and becomes the only row, marked default,
            // without that filtering.
            if (twainResolutions.Information.ContainerType == TwainContainerType.Enumeration)
                ds = LoadImageResolutionsFromEnumeration(twainResolutions);
            else if (twainResolutions.Information.ContainerType == TwainContainerType.Range)
                ds = LoadImageResolutionFromRange(twainResolutions);
            else
            {
                // Uses the same schema as the filtered paths, so callers see one table shape.
                ds = CreateTwainCapabilityDataTable("Resolutions");
                DataRow dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = twainResolutions.OneValue.Value + "dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = (float)twainResolutions.OneValue.Value;
                dr[CAP_COL_SORT_ORDER] = 1;
                dr[CAP_COL_IS_DEFAULT] = true;
                ds.Rows.Add(dr);
            }

            return new DataView(ds) { Sort = CAP_COL_SORT_ORDER };
        }

        public DataView GetSupportedScanningSides()
        {
            DataTable ds = CreateTwainCapabilityDataTable("ScanningSides");
            // The view is created before rows are added; a DataView reflects rows added to its
            // table later, so both rows appear in sorted order.
            DataView dv = new DataView(ds);
            dv.Sort = CAP_COL_SORT_ORDER;

            //Single side scanning is always supported
            DataRow dr = ds.NewRow();
            dr[CAP_COL_DESCRIPTION] = "Single Side";
            // 0 and 1 are this class's own codes for single and double side, not TWAIN capability
            // values.
            dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = 0;
            dr[CAP_COL_SORT_ORDER] = 1;
            dr[CAP_COL_IS_DEFAULT] = true;
            ds.Rows.Add(dr);

            // SupportsDuplexMode reports false until GetSupportedCapabilities has filled the
            // cache, so that must run first for the Double Side row to appear.
            if (SupportsDuplexMode)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = "Double Side";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = 1;
                dr[CAP_COL_SORT_ORDER] = 2;
                dr[CAP_COL_IS_DEFAULT] = false;
                ds.Rows.Add(dr);
            }

            return dv;
        }

        /// <summary>
        /// Linear search of the cached list. Returns false when GetSupportedCapabilities has not
        /// run or its read failed, whatever the source supports.
        /// </summary>
        public bool IsCapabilitySupported(TwainCapabilityType capabilityType)
        {
            bool capSupported = false;
            if (_supportedTwainCapabilities != null)
            {
                for (int index = 0; index < _supportedTwainCapabilities.Length; index++)
                {
                    if (capabilityType == _supportedTwainCapabilities[index])
                    {
                        capSupported = true;
                        break;
                    }
                }
            }
            return capSupported;
        }

        public bool IsBrightnessControlSupported()
        {
            return IsCapabilitySupported(TwainCapabilityType.ICAP_BRIGHTNESS);
        }

        public bool IsContrastControlSupported()
        {
            return IsCapabilitySupported(TwainCapabilityType.ICAP_CONTRAST);
        }

        public bool IsDeviceOnline()
        {
            bool deviceOnline = false;
            try
            {
                 // Reads the default value of CAP_DEVICEONLINE. A null capability, a value that is
                 // not a boxed bool, or any exception leaves the result false.
                 TwainCapability deviceOnlineCap = _twainSession.GetCapability(TwainCapabilityType.CAP_DEVICEONLINE, TwainGetCapabilityMode.GetDefault);
                 if (deviceOnlineCap != null)
                    deviceOnline = (bool)deviceOnlineCap.OneValue.Value;
            }
            catch
            { }

            return deviceOnline;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Filters an enumerated resolution capability to the seven standard values, with 150 dpi
        /// as the default. Returns the unsorted table, which GetSupportedResolutions wraps in a
        /// sorted view.
        /// </summary>
        public DataTable LoadImageResolutionsFromEnumeration(TwainCapability resolutionCapability)
        {
            DataTable ds = CreateTwainCapabilityDataTable("Resolutions");
            DataRow dr;

            for (int i = 0; i < resolutionCapability.Enumeration.Count; i++)
            {
                // The cast unboxes, so each value must be boxed as float or InvalidCastException
                // reaches the caller. Example: values 75, 150 and 300 give 150 dpi (sort 2,
                // default) and 300 dpi (sort 5); 75 matches no constant and is dropped.
                float resolutionValue = (float)resolutionCapability.Enumeration.GetValue(i);
                if (resolutionValue == RES_100_X_100)
                {
                    dr = ds.NewRow();
                    dr[CAP_COL_DESCRIPTION] = RES_100_X_100.ToString() + " dpi";
                    dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_100_X_100;
                    dr[CAP_COL_SORT_ORDER] = 1;
                    dr[CAP_COL_IS_DEFAULT] = false;
                    ds.Rows.Add(dr);
                }
                else if (resolutionValue == RES_150_X_150)
                {
                    dr = ds.NewRow();
                    dr[CAP_COL_DESCRIPTION] = RES_150_X_150.ToString() + " dpi";
                    dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_150_X_150;
                    dr[CAP_COL_SORT_ORDER] = 2;
                    dr[CAP_COL_IS_DEFAULT] = true;
                    ds.Rows.Add(dr);
                }
                else if (resolutionValue == RES_200_X_200)
                {
                    dr = ds.NewRow();
                    dr[CAP_COL_DESCRIPTION] = RES_200_X_200.ToString() + " dpi";
                    dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_200_X_200;
                    dr[CAP_COL_SORT_ORDER] = 3;
                    dr[CAP_COL_IS_DEFAULT] = false;
                    ds.Rows.Add(dr);
                }
                else if (resolutionValue == RES_240_X_240)
                {
                    dr = ds.NewRow();
                    dr[CAP_COL_DESCRIPTION] = RES_240_X_240.ToString() + " dpi";
                    dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_240_X_240;
                    dr[CAP_COL_SORT_ORDER] = 4;
                    dr[CAP_COL_IS_DEFAULT] = false;
                    ds.Rows.Add(dr);
                }
                else if (resolutionValue == RES_300_X_300)
                {
                    dr = ds.NewRow();
                    dr[CAP_COL_DESCRIPTION] = RES_300_X_300.ToString() + " dpi";
                    dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_300_X_300;
                    dr[CAP_COL_SORT_ORDER] = 5;
                    dr[CAP_COL_IS_DEFAULT] = false;
                    ds.Rows.Add(dr);
                }
                else if (resolutionValue == RES_400_X_400)
                {
                    dr = ds.NewRow();
                    dr[CAP_COL_DESCRIPTION] = RES_400_X_400.ToString() + " dpi";
                    dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_400_X_400;
                    dr[CAP_COL_SORT_ORDER] = 6;
                    dr[CAP_COL_IS_DEFAULT] = false;
                    ds.Rows.Add(dr);
                }
                else if (resolutionValue == RES_600_X_600)
                {
                    dr = ds.NewRow();
                    dr[CAP_COL_DESCRIPTION] = RES_600_X_600.ToString() + " dpi";
                    dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_600_X_600;
                    dr[CAP_COL_SORT_ORDER] = 7;
                    dr[CAP_COL_IS_DEFAULT] = false;
                    ds.Rows.Add(dr);
                }
            }

            return ds;
        }

        /// <summary>
        /// Offers each standard resolution inside the inclusive range; the range's step is not
        /// consulted. Example: a range of 75 to 300 yields 100, 150, 200, 240 and 300 dpi, with 150
        /// as the default, and excludes 400 and 600.
        /// </summary>
        public DataTable LoadImageResolutionFromRange(TwainCapability resolutionCapability)
        {
            // For floating-point bounds, Convert.ToInt32 rounds to the nearest integer, with
            // halves going to even, so a maximum of 299.6 becomes 300 and admits 300 dpi.
            int minValue = Convert.ToInt32(resolutionCapability.Range.MinimumValue);
            int maxValue = Convert.ToInt32(resolutionCapability.Range.MaximumValue);
            DataTable ds = CreateTwainCapabilityDataTable("Resolutions");
            DataRow dr;

            if (minValue <= RES_100_X_100 && RES_100_X_100 <= maxValue)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = RES_100_X_100.ToString()+ " dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_100_X_100;
                dr[CAP_COL_SORT_ORDER] = 1;
                dr[CAP_COL_IS_DEFAULT] = false;
                ds.Rows.Add(dr);
            }

            if (minValue <= RES_150_X_150 && RES_150_X_150 <= maxValue)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = RES_150_X_150.ToString() + " dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_150_X_150;
                dr[CAP_COL_SORT_ORDER] = 2;
                dr[CAP_COL_IS_DEFAULT] = true;
                ds.Rows.Add(dr);
            }

            if (minValue <= RES_200_X_200 && RES_200_X_200 <= maxValue)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = RES_200_X_200.ToString() + " dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_200_X_200;
                dr[CAP_COL_SORT_ORDER] = 3;
                dr[CAP_COL_IS_DEFAULT] = false;
                ds.Rows.Add(dr);
            }

            if (minValue <= RES_240_X_240 && RES_240_X_240 <= maxValue)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = RES_240_X_240.ToString() + " dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_240_X_240;
                dr[CAP_COL_SORT_ORDER] = 4;
                dr[CAP_COL_IS_DEFAULT] = false;
                ds.Rows.Add(dr);
            }

            if (minValue <= RES_300_X_300 && RES_300_X_300 <= maxValue)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = RES_300_X_300.ToString() + " dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_300_X_300;
                dr[CAP_COL_SORT_ORDER] = 5;
                dr[CAP_COL_IS_DEFAULT] = false;
                ds.Rows.Add(dr);
            }

            if (minValue <= RES_400_X_400 && RES_400_X_400 <= maxValue)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = RES_400_X_400.ToString() + " dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_400_X_400;
                dr[CAP_COL_SORT_ORDER] = 6;
                dr[CAP_COL_IS_DEFAULT] = false;
                ds.Rows.Add(dr);
            }

            if (minValue <= RES_600_X_600 && RES_600_X_600 <= maxValue)
            {
                dr = ds.NewRow();
                dr[CAP_COL_DESCRIPTION] = RES_600_X_600.ToString() + " dpi";
                dr[CAP_COL_TWAIN_CAPABILITY_VALUE] = RES_600_X_600;
                dr[CAP_COL_SORT_ORDER] = 7;
                dr[CAP_COL_IS_DEFAULT] = false;
                ds.Rows.Add(dr);
            }

            return ds;
        }

        public TwainSourceInformation[] GetTwainSourceInformation()
        {
            TwainSourceInformation[] twainSourceInfo = null;
            try
            {
                twainSourceInfo = _twainSession.SourceInformation;
            }
            catch (Exception ex)
            {
                // Wraps any failure from reading SourceInformation in this message, keeping the
                // original as the inner exception.
                throw new Exception("Exception occurred in GetTwainSourceInformation()", ex);
            }

            return twainSourceInfo;
        }
         #endregion
        #region Helper Methods

        /// <summary>
        /// Builds the empty four-column schema shared by every list. The value column is typed
        /// Object, so it holds ints for pixel types, page sizes and sides, and floats for
        /// resolutions.
        /// </summary>
        private DataTable CreateTwainCapabilityDataTable(string tableName)
        {
            return new DataTable(tableName)
            {
                Columns = {
                    { CAP_COL_DESCRIPTION, Type.GetType("System.String") },
                    { CAP_COL_TWAIN_CAPABILITY_VALUE, Type.GetType("System.Object") },
                    { CAP_COL_SORT_ORDER, Type.GetType("System.Int32") },
                    { CAP_COL_IS_DEFAULT, Type.GetType("System.Boolean") }
             }
            };
        }        
        #endregion

        #region Capability Methods

        /// <summary>
        /// Refreshes the cached capability list and returns its length, or 0 when the source cannot
        /// report it.
        /// </summary>
        public int GetSupportedCapabilities()
        {
            int numCaps = 0;

            //Initialize to null before GetSupportedCapabilities() is called to make sure to wipe off the 
            //container contents from the previous call
            _supportedTwainCapabilities = null;
            //receive the supported capabilities ... 
            try
            {
                // The LEADTOOLS twain source may not support this
                _supportedTwainCapabilities = _twainSession.SupportedCapabilities;
            }
            catch (System.Exception)
            {
            }
            if (_supportedTwainCapabilities != null)
            {
                numCaps = _supportedTwainCapabilities.Length;
            }
            return numCaps;
        }

        /// <summary>
        /// Reports true when the source's current CAP_DUPLEX value is anything other than Disabled.
        /// The cache is re-read from the session only when it is already non-null, so without an
        /// earlier GetSupportedCapabilities call the answer is false. A container other than One,
        /// or any exception, also gives false.
        /// </summary>
        public bool SupportsDuplexMode
        {
            get
            {
                bool supportsDuplex = false;

                try
                {
                    if (_supportedTwainCapabilities != null)
                    {
                        // This refresh replaces the cache that IsCapabilitySupported reads.
                        _supportedTwainCapabilities = _twainSession.SupportedCapabilities;
                    }

                    if (_supportedTwainCapabilities != null)
                    {
                        for (int index = 0; index < _supportedTwainCapabilities.Length; index++)
                        {
                            if (TwainCapabilityType.CAP_DUPLEX == _supportedTwainCapabilities[index])
                            {
                                TwainCapability capDuplex = _twainSession.GetCapability(TwainCapabilityType.CAP_DUPLEX,
                                    TwainGetCapabilityMode.GetCurrent);
                                if (capDuplex.Information.ContainerType == TwainContainerType.One)
                                {
                                    supportsDuplex = ((TwainCapabilityValue)capDuplex.OneValue.Value ==
                                        TwainCapabilityValue.Disabled) ? false : true;
                                }
                                // Stops at the first CAP_DUPLEX entry, whether or not its value
                                // could be read.
                                break;
                            }
                        }
                    }
                }
                catch 
                {   }

                return supportsDuplex;
            }
        }

        #endregion

        #region IDisposable Members
        private bool _disposed;
        /// <summary>
        /// The first call shuts the session down; later calls only set the flag again.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                CloseTwainSession();
            }

            _disposed = true;

            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
