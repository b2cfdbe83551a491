/*
 * Prints an SVG form through System.Drawing printing, one page per entry in a list of page paths.
 * Print sets up a zero-margin portrait PrintDocument on the cached default printer. It either
 * prints directly or shows a preview when the Printing.Preview setting is true. For each page,
 * PrintDocument_PrintPage combines the printer's hard margins with the user's alignment offset and
 * hands the drawing to the PrintingDelegate. PrintNextPage then rewrites the form XML in place,
 * replacing the current page path with the next one, and after the last page the form returns to
 * its first-page XML.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Collections;
using System.Configuration;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SVGFormPrinter
    {
        private PrintDocument _pd;
        private PrintingDelegate _printingDelegate;
        private PrinterDescription _printer;
        private PrinterAlignmentController _settings;
        private XmlDocument _data;
        private XmlDocument _form;
        /// <summary>
        /// Zero-based index into _pagePaths of the page being printed.
        /// </summary>
        private int pageNumber;
        /// <summary>
        /// Snapshot of the form before any page-path replacement, used to restore it after the
        /// final page.
        /// </summary>
        private string _firstPageformXml;
        private bool _breakOnException;
        /// <summary>
        /// Passed by ref to the delegate for each page. Print rethrows it once printing ends.
        /// </summary>
        private Exception _exception;
        private ArrayList _pagePaths = new ArrayList();
        private Control _owner;
        private int _printingFormId;
        private DocumentPrintingWizardControl _wizardControl = new DocumentPrintingWizardControl();

        public SVGFormPrinter(PrintingDelegate printingDelegate, XmlDocument data,
            XmlDocument form, bool breakOnException, Control owner, int printingFormId, ArrayList pagePaths = null, 
            DocumentPrintingWizardControl wizardControl = null)
        {
            _printingDelegate = printingDelegate;
            _data = data;
            _form = form;

            _firstPageformXml = _form.InnerXml;
            // Replaces the instance created by the field initializer. When no wizard control is
            // passed, this is null and no progress is reported.
            _wizardControl = wizardControl;
            if (pagePaths != null)
            {
                _pagePaths = pagePaths;
            }

            _breakOnException = breakOnException;
            _printer = PrinterCache.Instance.GetPrinter("default", owner);
            _settings = new PrinterAlignmentController();
            _owner = owner;
            _printingFormId = printingFormId;
        }

        public void Print(string documentName)
        {
            _pd = new PrintDocument();
            _pd.DocumentName = documentName;
            _pd.DefaultPageSettings.Margins.Left = 0;
            _pd.DefaultPageSettings.Margins.Right = 0;
            _pd.DefaultPageSettings.Margins.Top = 0;
            _pd.DefaultPageSettings.Margins.Bottom = 0;
            _pd.DefaultPageSettings.Landscape = false;
            _pd.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
            _pd.PrinterSettings = _printer.PrinterSettings;
            _pd.PrinterSettings.DefaultPageSettings.Margins.Left = 0;
            _pd.PrinterSettings.DefaultPageSettings.Margins.Right = 0;
            _pd.PrinterSettings.DefaultPageSettings.Margins.Top = 0;
            _pd.PrinterSettings.DefaultPageSettings.Margins.Bottom = 0;
            _pd.PrinterSettings.DefaultPageSettings.Landscape = false;

            bool preview = false;
            try
            {
                // A missing or unparsable setting makes bool.Parse throw, which is swallowed, so
                // printing stays non-preview.
                preview = bool.Parse(ConfigurationManager.AppSettings["Printing.Preview"]);
            }
            catch { }

            if (!preview)
            {
                _pd.PrintController = new StandardPrintController();
                _pd.Print();

                // Only the non-preview path rethrows an exception recorded while the pages were
                // rendered.
                if (_exception != null)
                    throw _exception;
            }
            else
            {
                PrintPreviewDialog preview1 = new PrintPreviewDialog();
                preview1.Document = _pd;
                preview1.ShowDialog();
            }
        }
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            if (_printingDelegate == null)
                return;

            // Document names containing UB04 get a fixed extra offset added to the hard margins
            // below.
            bool UB04printing = ((PrintDocument)sender).DocumentName.Contains("UB04");

            // Get Default Calibrations (HARD Margins which should not be moved)
            PrintingOffset offset = PrinterInfo.GetPrintersHardMargins(e);

            // Get User Calibrations
            PrinterAlignmentOffset alignmentOffset = _settings[_printingFormId];
            // Falls back to the general alignment when no offset is stored for this printing form
            // ID.
            if (alignmentOffset == null)
                alignmentOffset = _settings.General;

            if (UB04printing)
            {
                offset.Left += 0.05;
                offset.Top += 0.08;
            }

            // Apply User Calibrations to Default Calibrations
            offset.Left += alignmentOffset.Left;
            offset.Top += alignmentOffset.Top;

            Rectangle rect = e.PageBounds;
            rect.Offset((int)(offset.Left * 100), (int)(offset.Top * 100));
            rect.Width += (int)(offset.Left * 100);
            rect.Height += (int)(offset.Top * 100);

            _printingDelegate.PrintForm(e, offset, _data, _form, _breakOnException, ref _exception);

            // More pages remain while pageNumber + 1 is below the path count. With three paths,
            // the form switches to path 1 after page 0 and to path 2 after page 1, and printing
            // stops after page 2. With no paths, a single page is printed.
            if (_pagePaths.Count > pageNumber + 1)
            {
                if (_wizardControl != null)
                {
                    // Supports document printing from post payment batch screen
                    _wizardControl.UpdatePrintingProgress(_pd.DocumentName, pageNumber + 2, _pagePaths.Count);
                    // Lets the UI repaint the progress. Here pageNumber + 2 is the 1-based number
                    // of the page about to print.
                    Application.DoEvents();
                }

                e.HasMorePages = true;
                PrintNextPage(_form);
            }
            else
            {
                e.HasMorePages = false;
                pageNumber = 0;
                // Restores the first-page XML and resets the counter, so the same printer object
                // can print the form again from page one.
                _form.LoadXml(_firstPageformXml);
            }
        }

        private void PrintNextPage(XmlDocument form)
        {
            string formXml = form.InnerXml;
            if (_pagePaths.Count > pageNumber)
            {
                string currentPagePath = _pagePaths[pageNumber].ToString();
                string nextPagePath = _pagePaths[pageNumber + 1].ToString();
                // This is plain text replacement, so every occurrence of the current path in the
                // form XML becomes the next path.
                formXml = formXml.Replace(currentPagePath, nextPagePath);
                form.LoadXml(formXml);
                pageNumber = pageNumber + 1;
            }
        }
    }
}
