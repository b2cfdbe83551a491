/*
 * Prints a list of SVG form pages through System.Drawing.Printing, one page per PrintPage event,
 * or shows them in a preview dialog when the "Printing.Preview" app setting is true. The
 * constructor loads page 0 into the single XmlDocument _form. Each PrintPage event hands _form and
 * a printer offset to the delegate's RenderFormPage. SetNextPageToRender then advances
 * _currentPageNumberDisplayed, loads the next page's markup into the same _form and sets
 * HasMorePages. During preview, reaching the end resets the tracker and reloads the first page so
 * the next pass starts again from page 0. Print must be called after construction, and its page
 * state is shared across the whole run.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SvgMultiPageFormPrinter
    {
        #region Public/Internal Accessors

        /// <summary>
        /// Created lazily on first access; PrintPage indexes it by the first page's form id.
        /// </summary>
        public PrinterAlignmentController PrinterAlignmentSettings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = new PrinterAlignmentController();
                }
                return _settings;
            }
        }

        /// <summary>
        /// Fetched once from PrinterCache under the key "default" for the owner control, then kept
        /// for this instance's lifetime.
        /// </summary>
        public PrinterDescription DefaultPrinterDescription
        {
            get
            {
                if (_printer == null)
                {
                    _printer = PrinterCache.Instance.GetPrinter("default", _owner);
                }
                return _printer;
            }
        }

        #endregion

        #region Fields

        private readonly XmlDocument _form = new XmlDocument();
        private readonly MultiPrintingDelegate _printingDelegate;
        private int _totalCopies = 1;
        private PrinterDescription _printer;
        private PrinterAlignmentController _settings;
        private readonly IList<FormPage> _pages;
        /// <summary>
        /// Index into _pages of the page whose markup is currently loaded in _form.
        /// </summary>
        private int _currentPageNumberDisplayed;
        private int _copyNumber;
        private bool _isUsingCollation;
        private readonly string _firstPageFormXml;
        private readonly bool _shouldBreakOnException;
        private readonly Control _owner;
        private readonly int _printingFormId;
        #endregion

        #region Constructors

        public SvgMultiPageFormPrinter(MultiPrintingDelegate printingDelegate, IList<FormPage> pages, bool shouldBreakOnException, Control owner)   
        {
            // Pages are read before any argument check, so an empty list throws here before the
            // delegate is validated.
            var formPage = pages[0];

            if (printingDelegate == null)
            {
                throw new ArgumentNullException("printingDelegate", "No delegate assigned");
            }

            _printingDelegate = printingDelegate;

            _form.LoadXml(formPage.Svg.OuterXml);
            _pages = pages;
            // Keeps the first page's markup so FinishRenderingPreview can restore _form after a
            // preview pass.
            _firstPageFormXml = _form.OuterXml;
            _shouldBreakOnException = shouldBreakOnException;
            _owner = owner;
            // Only the first page's form id is kept, so every page uses the same alignment entry.
            _printingFormId = formPage.FormId;
        }
        #endregion

        #region Public/Internal Methods

        public void Print(
            string documentName)
        {
            var document = new PrintDocument();
            document.DocumentName = documentName;
            document.DefaultPageSettings.Margins.Left = 0;
            document.DefaultPageSettings.Margins.Right = 0;
            document.DefaultPageSettings.Margins.Top = 0;
            document.DefaultPageSettings.Margins.Bottom = 0;
            document.DefaultPageSettings.Landscape = false;

            document.PrintPage +=
                PrintDocument_PrintPage;
     
            // The cached printer's settings replace the document's own, so their margins and
            // orientation are zeroed as well as the document defaults.
            document.PrinterSettings = DefaultPrinterDescription.PrinterSettings;
            document.PrinterSettings.DefaultPageSettings.Margins.Left = 0;
            document.PrinterSettings.DefaultPageSettings.Margins.Right = 0;
            document.PrinterSettings.DefaultPageSettings.Margins.Top = 0;
            document.PrinterSettings.DefaultPageSettings.Margins.Bottom = 0;
            document.PrinterSettings.DefaultPageSettings.Landscape = false;

            _totalCopies = document.PrinterSettings.Copies;
            _isUsingCollation = document.PrinterSettings.Collate;

            bool printingToPreview = false;
            try
            {
                // A missing or empty setting means a real print; a value bool.Parse cannot read,
                // such as "yes", throws FormatException and also falls back to a real print.
                string printingToPreviewConfiguration =
                    ConfigurationManager.AppSettings["Printing.Preview"];
                if (!string.IsNullOrEmpty(printingToPreviewConfiguration))
                {
                    printingToPreview = bool.Parse(printingToPreviewConfiguration);
                }
            }
            catch (FormatException)
            {
                printingToPreview = false;
            }
            if (!printingToPreview)
            {
                // StandardPrintController prints without the default progress dialog that
                // PrintDocument shows otherwise.
                document.PrintController = new
                    StandardPrintController();
                document.Print();
            }
            else
            {
                var ppd = new PrintPreviewDialog {Document = document};
                // The preview dialog drives PrintPage through a preview controller, so IsPreview
                // is true during those calls.
                ppd.ShowDialog();
            }
        }

        private void PrintDocument_PrintPage(
            object sender,
            PrintPageEventArgs e)
        {
            // The page offset is the printer's hard margins plus the alignment for this form id,
            // or the General alignment when no entry exists for it.
            var documentPrintingOffset =
                PrinterInfo.GetPrintersHardMargins(e);
            var alignmentSettings = PrinterAlignmentSettings[_printingFormId] ?? PrinterAlignmentSettings.General;
            documentPrintingOffset.Left += alignmentSettings.Left;
            documentPrintingOffset.Top += alignmentSettings.Top;
            int widenBoundsBy = (int)documentPrintingOffset.Left*100;
            int shiftBoundsBy = (int)documentPrintingOffset.Top*100;
            
            var bounds = e.PageBounds;
            bounds.Offset(widenBoundsBy,
                          shiftBoundsBy);
            bounds.Width += widenBoundsBy;
            bounds.Height += shiftBoundsBy;
            
            // Renders whatever page _form holds now; the next page is loaded only after this call
            // returns.
            _printingDelegate.RenderFormPage(
                e, documentPrintingOffset, _form, _shouldBreakOnException);

            
            bool printingToPreview = false;
            // IsPreview decides whether reaching the last page resets the tracker to page 0 for a
            // later pass.
            var document = (PrintDocument)sender;
            if (document != null)
            {
                printingToPreview = document.PrintController.IsPreview;
            }
            e.HasMorePages = SetNextPageToRender(printingToPreview);
        }

        /// <summary>
        /// Increments before loading. With 3 pages, printing page 0 moves the tracker to 1, loads
        /// page 1 and returns true. After page 2 it reaches 3, which is at least Count, so it
        /// returns false. In print mode it then stays at 3 with page 2 still loaded.
        /// </summary>
        private bool SetNextPageToRender(
            bool isRenderingPreview)
        {
            _currentPageNumberDisplayed++;
            var pageToLoad = _currentPageNumberDisplayed;
            bool existMorePages = false;
            var areAllPagesLoaded = pageToLoad >= _pages.Count;
            if (isRenderingPreview)
            {
                existMorePages = LoadPreviewPage(
                    areAllPagesLoaded, pageToLoad);
            }
            else if (pageToLoad < _pages.Count)
            {
                loadFormPage(pageToLoad);
                existMorePages = true;
            }
            return existMorePages;
        }

        /// <summary>
        /// Past the last page it ends the run through FinishRenderingPreview; otherwise it loads
        /// the page and reports that more follow.
        /// </summary>
        private bool LoadPreviewPage(bool areAllPagesLoaded, int pageToLoad)
        {
            bool existMorePages;
            if (areAllPagesLoaded)
            {
                existMorePages = FinishRenderingPreview();
            }
            else
            {
                loadFormPage(pageToLoad);
                existMorePages = true;
            }
            return existMorePages;
        }

        private int SetPageTrackerToPreviousPage()
        {
            _copyNumber++;
            _currentPageNumberDisplayed--;
            return _currentPageNumberDisplayed;
        }

        private int RestartPageTrackerDueToASetOfCopiesHasBeenFinished()
        {
            _currentPageNumberDisplayed = 0;
            _copyNumber++;
            return _currentPageNumberDisplayed;
        }

        /// <summary>
        /// Resets the tracker to 0 and restores page 0's markup so a repeated render starts from
        /// the beginning, then returns false to end the current run.
        /// </summary>
        private bool FinishRenderingPreview()
        {
            _currentPageNumberDisplayed = 0;
            _form.LoadXml(_firstPageFormXml);
            return false;
        }

        #endregion

        #region Non-Public/Nor-Internal Methods

        /// <summary>
        /// Replaces _form's content by reparsing the page's OuterXml, so the delegate always reads
        /// the same document instance.
        /// </summary>
        private void loadFormPage(int pageToLoad)
        {
            FormPage formPage = _pages[pageToLoad];

            var pageXml = formPage.Svg;
            string xmlAsString = pageXml.OuterXml;
            _form.LoadXml(xmlAsString);
        }
        #endregion
    }
}
