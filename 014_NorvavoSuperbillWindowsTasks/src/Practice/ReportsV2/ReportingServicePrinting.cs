using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Xml;
using System.Text;

using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    /// Prints reports rendered by the reporting service as EMF pages.
    /// </summary>
    public class ReportingServicePrinting
    {
        /// <summary>
        /// Holds a {0} placeholder for StartPage that has to be filled with string.Format before
        /// use.
        /// </summary>
        private const string EMF_DEVICE_INFO_PAGES = "<DeviceInfo><OutputFormat>emf</OutputFormat>" +
        "<PrintDpiX>96</PrintDpiX>" +
        "<PrintDpiY>96</PrintDpiY>" +
        "<StartPage>{0}</StartPage>" +
        "</DeviceInfo>";
        /// <summary>
        /// Rendering at 96 DPI sets the EMF coordinate scale that ReportDrawPage's offset
        /// multiplier depends on.
        /// </summary>
        private const string EMF_DEVICE_INFO = "<DeviceInfo><OutputFormat>emf</OutputFormat>" +
        "<PrintDpiX>96</PrintDpiX>" +
        "<PrintDpiY>96</PrintDpiY>" +
        "</DeviceInfo>";
        /// <summary>
        /// PrintDocument, to handle printing props and events
        /// </summary>
        private PrintDocument _pd;
        /// <summary>
        /// Metafile, to render print each page
        /// </summary>
        private MemoryStream _currentPageStream;
        /// <summary>
        /// MetaFile handler
        /// </summary>
        private Metafile _metafile;
        /// <summary>
        /// MetaDelegate handler
        /// </summary>
        private Graphics.EnumerateMetafileProc _metaDelegate;
        /// <summary>
        /// rendered report in an array of byte[]
        /// </summary>
        private byte[][] _renderedReport;
        /// <summary>
        /// Number of report pages
        /// </summary>
        private int _numberOfPages;
        /// <summary>
        /// current printing page
        /// </summary>
        private int _currentPrintingPage;
        /// <summary>
        /// last printing page
        /// </summary>
        private int _lastPrintingPage;
        /// <summary>
        /// The id of the report config
        /// </summary>
        private int _reportConfigID;
        /// <summary>
        /// The id of the report partition
        /// </summary>
        private int _reportPartitionID;
        /// <summary>
        /// Report path
        /// </summary>
        private string _reportPath;
        /// <summary>
        /// Report parameters
        /// </summary>
        private Hashtable _parameters;
        /// <summary>
        /// The printer settings controller, holds the current printerinformation and per printer hard margins
        /// </summary>
        private PrinterAlignmentController _settings;

        private double _additionalLeftOffset;
        private double _additionalTopOffset;

        /// <summary>
        /// Report rendered page event handler
        /// </summary>
        public event ReportPageRenderedEventHandler PageRendered;

        /// <summary>
        /// Report ready event handler
        /// </summary>
        public event EventHandler ReportRendered;

        /// <summary>
        /// Report error event handler
        /// </summary>
        public event EventHandler ReportError;

        /// <summary>
		/// ReportingServicePrinting Constructor
		/// </summary>		
        public ReportingServicePrinting(int reportConfigID, int reportPartitionID, string reportPath, Hashtable parameters)
		{
            _reportConfigID = reportConfigID;
            _reportPartitionID = reportPartitionID;
            _reportPath = reportPath;
            // The FRIENDLY_VALUE_ keys are dropped before any render call, so the server only
            // receives the real parameter values.
            _parameters = RemoveFriendlyValues(parameters);
            _settings = new PrinterAlignmentController();
            _pd = new PrintDocument();
            _pd.PrintPage += new PrintPageEventHandler(Event_PrintPage);

            // The general offsets are read once here and added to the per-printer hard margins on
            // every page.
            _additionalLeftOffset = _settings.GeneralLeftOffset;
            _additionalTopOffset = _settings.GeneralTopOffset;
		}

        /// <summary>
        /// Initializes the rdlc report
        /// </summary>
        public void InitializeReport()
        {
            try
            {
                // The page count has to be known before printing, because the page-range dialog
                // and ExecutePrint both size their range from it.
                GetPageCount();
                _pd.DefaultPageSettings.Landscape = IsLandscape();
            }
            catch (Exception ex)
            {
                OnReportError();
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Create a print dialog to specify a printer to print to and setup options
        /// </summary>
        public bool ShowUserPrintReportSettings(Control owner)
        {
            if (_pd == null)
            {
                return false;
            }

            // When rendering failed or gave no pages, the dialog is not shown and the caller gets
            // false.
            if (_numberOfPages < 1)
            {
                return false;
            }

            PrintDialog printDialog = new PrintDialog();
            printDialog.UseEXDialog = true;
            printDialog.Document = _pd;
            _pd.PrinterSettings.FromPage = 1;
            _pd.PrinterSettings.ToPage = _numberOfPages;
            _pd.PrinterSettings.MinimumPage = 1;
            _pd.PrinterSettings.MaximumPage = _numberOfPages;
            printDialog.AllowSomePages = true;
            printDialog.ShowHelp = true;
            
            DialogResult result = DialogResult.Cancel;
            if (owner != null)
            {
                // The dialog is marshalled onto the owner's UI thread, since this method may be
                // called from a worker thread.
                owner.Invoke((MethodInvoker)delegate { result = printDialog.ShowDialog(owner); });
            }
            else
            {
                result = printDialog.ShowDialog();
            }

            if (result == DialogResult.OK)
            {
                // The chosen range is kept so that Print and Event_PrintPage print only those
                // pages.
                _currentPrintingPage = _pd.PrinterSettings.FromPage;
                _lastPrintingPage = _pd.PrinterSettings.ToPage;
            }
            else
            {
                return false;
            }

            return true;
        }

        public void Print()
        {
            try
            {
                // Nothing is printed until a page range has been set, either by the dialog or by
                // ExecutePrint.
                if (_currentPrintingPage > 0 && _lastPrintingPage > 0)
                {
                    // Load pages into this object
                    RenderPages();
                    OnReportRendered();

                    // _pd will handle printing
                    _pd.Print(); 
                }
            }
            catch (Win32Exception exw)
            {
                // Native error 1223 is the Win32 ERROR_CANCELLED code, so a print the user cancels
                // raises neither an error message nor the error event.
                if (1223 != exw.NativeErrorCode)
                {
                    ExceptionHandler.HandleException(exw);
                    OnReportError();
                }                
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                OnReportError();
            }
        }

        public PrinterSettings GetPrinterSettings(Control owner)
        {
            // The cache is cleared so the default printer is looked up again rather than served
            // from an earlier lookup.
            PrinterCache.Instance.ClearCache();

            var printerDescription = PrinterCache.Instance.GetPrinter("default", owner);
            if (printerDescription != null)
            {
                return printerDescription.PrinterSettings;
            }

            return null;
        }

        /// <summary>
        /// Print all pages to the default or specified printer
        /// </summary>
        public bool PrintAllPages(Control owner)
        {
            var settings = GetPrinterSettings(owner);

            if (settings != null)
            {
                _pd.PrinterSettings = settings;
                PrintDelegate printer = new PrintDelegate(ExecutePrint);
                // Rendering and printing run on a thread-pool thread, and ExecutePrintFinished
                // calls EndInvoke on completion so the async call is completed.
                printer.BeginInvoke(new AsyncCallback(ExecutePrintFinished), null);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Print all pages to the default or specified printer
        /// </summary>
        public bool PrintAllPages(PrinterSettings settings)
        {
            _pd.PrinterSettings = settings;
            // This overload runs synchronously on the calling thread.
            ExecutePrint();
            return true;
        }

        #region private methods finish printing

        private void ExecutePrintFinished(IAsyncResult r)
        {
            PrintDelegate printer = (PrintDelegate)((AsyncResult)r).AsyncDelegate;
            printer.EndInvoke(r);
        }

        private delegate void PrintDelegate();
        private void ExecutePrint()
        {
            InitializeReport();
            // Resets the range to the whole report, overriding any range chosen earlier in the
            // dialog.
            _currentPrintingPage = 1;
            _lastPrintingPage = _numberOfPages;
            Print();
        }

        #endregion

        #region private methods manage print document

        /// <summary>
        /// Manage every page to send it to the printer
        /// </summary>
        private void Event_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Printing stops by default; more pages are requested only after a page has actually
            // been drawn.
            ev.HasMorePages = false;
            if (_currentPrintingPage <= _lastPrintingPage)
            {
                if (MoveToPage(_currentPrintingPage))
                {
                    PrintingOffset offset = PrinterInfo.GetPrintersHardMargins(ev);

                    offset.Left += _additionalLeftOffset;
                    offset.Top += _additionalTopOffset;
                    ReportDrawPage(ev.Graphics, offset);
                    _currentPrintingPage++;
                    // The range is inclusive; for example from 2 to 3 prints two pages, then
                    // HasMorePages becomes false.
                    if (_currentPrintingPage <= _lastPrintingPage)
                    {
                        ev.HasMorePages = true;
                    }
                }
            }
        }

        /// <summary>
        /// Moves to the specified page
        /// </summary>
        /// <param name="page"></param>
        private bool MoveToPage(int page)
        {
            // Indexes with the current page counter rather than the page argument; both hold the
            // same value when called from Event_PrintPage.
            if (_renderedReport[_currentPrintingPage - 1] == null)
            {
                return false;
            }
            _currentPageStream = new MemoryStream(_renderedReport[_currentPrintingPage - 1]);
            _currentPageStream.Position = 0;

            // The previous page's metafile is disposed before the next one is loaded, so only one
            // GDI metafile is held at a time.
            if (_metafile != null)
            {
                _metafile.Dispose();
                _metafile = null;
            }

            _metafile = new Metafile(_currentPageStream);
            return true;
        }

        /// <summary>
        /// Draw the current report page to an specified Graphics
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        private void ReportDrawPage(Graphics g, PrintingOffset offset)
        {
            if (_currentPageStream == null || _currentPageStream.Length == 0 || _metafile == null)
            {
                return;
            }

            // Serialises drawing on this instance, since _metaDelegate and _metafile are shared
            // fields.
            lock (this)
            {
                int width = _metafile.Width;
                int height = _metafile.Height;

                _metaDelegate = new Graphics.EnumerateMetafileProc(MetafileCallback);

                // The offsets are scaled by 50 into metafile drawing units; for example a 0.2
                // offset becomes 10 units.
                int x = (int)(offset.Left * 50);
                int y = (int)(offset.Top * 50);

                // The three points give the upper-left, upper-right and lower-left corners of the
                // destination, which places the page shifted by the offset with its size
                // unchanged.
                Point[] points = new Point[3];
                Point point1 = new Point(x, y);
                Point point2 = new Point(width + x, y);
                Point point3 = new Point(x, height + y);
                points[0] = point1;
                points[1] = point2;
                points[2] = point3;
                g.EnumerateMetafile(_metafile, points, _metaDelegate);
                _metaDelegate = null;
            }
        }

        /// <summary>
        /// Callback used for output of one metafile record.
        /// with this callbak method we simulate the Metafile.EnumerateMetafile behavior
        /// to add additional horizonmtal and vertical offsets, because after conversion
        /// to WinForms.Metafile these propreties are read-only so we couldn't add
        /// any offsets directoly to the image
        /// </summary>
        /// <param name="recordType">The kind of EMF+ record to be played back</param>
        /// <param name="flags">Specifies a collection of 16 flags</param>
        /// <param name="dataSize">The size of the data in bytes</param>
        /// <param name="data">Pointer to a buffer that contains the record parameters</param>
        /// <param name="callbackData">Pointer to callback data, needed to playback previouse metafile records</param>
        /// <returns></returns>
        private bool MetafileCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)
        {
            // copy data to byte array
            byte[] recordData = null;
            // Records with no data pointer are played back with a null array instead of copying.
            if (data != IntPtr.Zero)
            {
                recordData = new byte[dataSize];
                System.Runtime.InteropServices.Marshal.Copy(data, recordData, 0, dataSize);
            }

            _metafile.PlayRecord(recordType, flags, dataSize, recordData);
            return true;
        }

        #endregion

        /// <summary>
        /// Check if the Report is Landscape 
        /// </summary>
        /// <returns>true if the report is landscape</returns>
        private bool IsLandscape()
        {
            string pageHeight;
            string heightStr = "";
            string widthStr = "";

            byte[] encByte = null;
            double height;
            double width;

            XmlDocument document = new XmlDocument();
            UTF8Encoding encoding = new UTF8Encoding();

            encByte = GetReportDefinition();
            pageHeight = encoding.GetString(encByte);
            // Everything before the first "<" is dropped so that LoadXml does not fail on leading
            // bytes such as a byte-order mark.
            pageHeight = pageHeight.Substring(pageHeight.IndexOf("<"));

            document.LoadXml(pageHeight);

            XmlNodeList nodeList = document.GetElementsByTagName("PageHeight");

            if (nodeList.Count > 0)
            {
                int i = 0;
                // Takes the leading numeric part of the size and stops at a letter such as "in" or
                // "cm". Characters at or below '.' do not stop the scan, so "11in" gives 11.
                for (; i < nodeList[0].InnerXml.Length; i++)
                {
                    if ((nodeList[0].InnerXml[i] < '0' || nodeList[0].InnerXml[i] > '9') && nodeList[0].InnerXml[i] > '.')
                    {
                        break;
                    }
                }

                heightStr = nodeList[0].InnerXml.Substring(0, i);
                height = Convert.ToDouble(heightStr, System.Globalization.CultureInfo.InvariantCulture);

                // Assumes a PageWidth element exists whenever PageHeight does; if it is missing,
                // indexing throws and InitializeReport reports an error.
                nodeList = document.GetElementsByTagName("PageWidth");
                i = 0;
                for (; i < nodeList[0].InnerXml.Length; i++)
                {
                    if ((nodeList[0].InnerXml[i] < '0' || nodeList[0].InnerXml[i] > '9') && nodeList[0].InnerXml[i] > '.')
                    {
                        break;
                    }
                }

                widthStr = nodeList[0].InnerXml.Substring(0, i);
                width = Convert.ToDouble(widthStr, System.Globalization.CultureInfo.InvariantCulture);

                // Landscape only when the page is strictly wider than it is tall, so a square page
                // prints in portrait.
                if (height < width)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Renders the first page to get the number of report pages
        /// </summary>
        private void GetPageCount()
        {
            string deviceInfo = EMF_DEVICE_INFO;
            ReportServiceResponse response = RenderPage(deviceInfo);

            if (response != null)
            {
                _numberOfPages = response.TotalPages;
                // Only the first page is kept from this call; the other slots stay null until
                // RenderPages fills them.
                _renderedReport = new byte[_numberOfPages][];
                _renderedReport[0] = response.Data;
            }

        }

        /// <summary>
        /// Render the report pages in "IMAGE" format and in bytes to be able to 
        /// load it to the memory stream and print it next time
        /// </summary>	
        private void RenderPages()
        {
            IReportBroker reportBroker = BrokerFactory.GetReportBroker();
            ReportPrintServiceResponse response = reportBroker.RenderPrint(_reportConfigID, _reportPartitionID, _reportPath, _parameters, "IMAGE", EMF_DEVICE_INFO);

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
            }
            _renderedReport = response.Data;
        }

        /// <summary>
        /// Remove FRIENDLY_VALUE from parameter list
        /// </summary>
        private Hashtable RemoveFriendlyValues(Hashtable parameters)
        {
            Hashtable newParameters = new Hashtable();

            // The loop casts every key to string, so a non-string key throws an
            // InvalidCastException.
            foreach (string key in parameters.Keys)
            {
                if (!key.Contains("FRIENDLY_VALUE_"))
                {
                    newParameters.Add(key, parameters[key]);
                }
            }
            return newParameters;
        }

        private ReportServiceResponse RenderPage(string deviceInfo)
        {
            IReportBroker reportBroker = BrokerFactory.GetReportBroker();
            ReportServiceResponse response = reportBroker.RenderReport(_reportConfigID, _reportPartitionID, _reportPath, _parameters, "IMAGE", deviceInfo);

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return null;
            }
            return response;
        }

        private byte[] GetReportDefinition()
        {
            IReportBroker reportBroker = BrokerFactory.GetReportBroker();
            ReportServiceResponse response = reportBroker.GetReportDefinition(_reportConfigID, _reportPartitionID, _reportPath);

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return null;
            }

            return response.Data;
        }

        protected virtual void OnPageRendered(int currentPage, int totalPages)
        {
            if (PageRendered != null)
            {
                PageRendered(this, new ReportPageRenderEventArgs(currentPage, totalPages));
            }
        }

        protected virtual void OnReportRendered()
        {
            if (ReportRendered != null)
            {
                ReportRendered(this, EventArgs.Empty);
            }
        }

        protected virtual void OnReportError()
        {
            if (ReportError != null)
            {
                ReportError(this, EventArgs.Empty);
            }
        }

    }

    /// <summary>
    /// Event argument class for rendered report page
    /// </summary>
    public class ReportPageRenderEventArgs : EventArgs
    {
        /// <summary>
        /// Current page being rendered into image
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Total pages in the report
        /// </summary>
        private int _totalPages;

        /// <summary>
        /// Current page being rendered into image
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
        }
        /// <summary>
        /// Total pages in the report
        /// </summary>
        public int TotalPages
        {
            get
            {
                return _totalPages;
            }
        }

        /// <summary>
        /// Constructor:  ReportPageRenderEventArgs
        /// </summary>
        /// <param name="currentPage">Current page rendered as image</param>
        /// <param name="totalPages">Total pages in the report</param>
        public ReportPageRenderEventArgs(int currentPage, int totalPages)
        {
            _currentPage = currentPage;
            _totalPages = totalPages;
        }
    }
}
