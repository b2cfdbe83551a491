using System;
using System.Linq;
using System.Drawing.Printing;
using System.Drawing;
using System.Globalization;
using System.IO;

using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.TextPrinting {
    /// <summary>
    /// Printable Text document
    /// </summary>
    public class ReportPrintTextDocument : PrintDocument {
        #region Publicly accessible properties
        /// <summary>
        /// The constructor wraps the text in a reader, and the page count comes from that text, so
        /// replacing the reader after construction changes what is printed but not the "of Y"
        /// total.
        /// </summary>
        public TextReader DocumentReader { get { return _documentReader; } set { _documentReader = value; } }
        /// <summary>
        /// Title of the document
        /// </summary>
        public virtual string Title { get { return _title; } set { _title = value; } }
        /// <summary>
        /// Header of page - replicated for every page
        /// </summary>
        public virtual string TitleDetails { get { return _titleDetails; } set { _titleDetails = value; } }
        /// <summary>
        /// Flag to determine if the header (Title + TitleDetails) is printed on every page or only page 1
        /// </summary>
        public virtual bool IncludeHeaderOnAllPages { get { return _includeHeaderOnAllPages; } set { _includeHeaderOnAllPages = value; } }
        #endregion

        #region Publicly accessible constructors
        /// <summary>
        /// Create a new instance of the printable text document
        /// </summary>
        /// <param name="title">Title</param>
        /// <param name="text">Text</param>
        public ReportPrintTextDocument(string title, string text) {
            _title = title;

            _settings = new PrinterAlignmentController();
            _documentReader = new StringReader(text);
            // float.Parse uses the invariant culture, so "15.75" parses as fifteen and three
            // quarters whatever the current decimal separator is.
            _titleFont = new Font("Times New Roman", float.Parse("15.75", CultureInfo.InvariantCulture), FontStyle.Regular, GraphicsUnit.Point);
            _titleDetailsFont = new Font("Courier New", float.Parse("9", CultureInfo.InvariantCulture), FontStyle.Regular, GraphicsUnit.Point);
            _footerFont = new Font("Times New Roman", float.Parse("9.75", CultureInfo.InvariantCulture), FontStyle.Regular, GraphicsUnit.Point);
            _mainTextFont = new Font("Courier New", float.Parse("9.75", CultureInfo.InvariantCulture), FontStyle.Regular, GraphicsUnit.Point);

            // The line count splits on '\n' only, while ReadLine also breaks on '\r' alone, so
            // text with lone carriage returns yields more printed lines than counted.
            string[] lines = text.Split('\n');

            // A trailing newline leaves an empty last element that ReadLine never returns, so it
            // is not counted; "a\nb\n" gives 2 lines. Empty text gives one element, "", so the
            // count is 0.
            if (lines[lines.Length - 1] == "") _totalLines = lines.Length - 1;
            else _totalLines = lines.Length;

            _offsetLeft = (float)_settings.GeneralLeftOffset;
            _offsetTop = (float)_settings.GeneralTopOffset;
        }
        #endregion

        #region Protected class members
        /// <summary>
        /// Calculates the line height for the title
        /// </summary>
        /// <param name="g">Graphics object to be used for calculation</param>
        /// <returns>Line height for the title</returns>
        protected virtual float TitleLineHeight(Graphics g) {
            float height = 0;
            // Reference comparison with "" is not a null check, so a null Title gets a line height
            // here and then fails when printed.
            if (_title != "")
                height = _titleFont.GetHeight(g);
            return height;
        }

        /// <summary>
        /// Calculates the line height for the title details
        /// </summary>
        /// <param name="g">Graphics object to be used for calculation</param>
        /// <returns>Line height for the title details</returns>
        protected virtual float TitleDetailsLineHeight(Graphics g) {
            float height = 0;
            if (_titleDetails != "")
                height = _titleDetailsFont.GetHeight(g);
            return height;
        }

        /// <summary>
        /// Calculates the height for the title details
        /// </summary>
        /// <param name="g">Graphics object to be used for calculation</param>
        /// <returns>Height for the title details</returns>
        protected virtual float TitleDetailsHeight(Graphics g) {
            float height = 0;
            // TitleDetails is split on '\n' the same way when it is printed, so the reserved
            // height matches the number of printed lines; a leading '\n' counts as one blank line.
            if (_titleDetails != "") {
                height = TitleDetailsLineHeight(g);
                string[] titleDetails = TitleDetails.Split('\n');
                height = titleDetails.Length * height;
            }
            return height;
        }

        /// <summary>
        /// Calculates the line height for the footer component
        /// </summary>
        /// <param name="g">Graphics object to be used for calculation</param>
        /// <returns>Line height for the footer component</returns>
        protected virtual float FooterLineHeight(Graphics g) {
            return _footerFont.GetHeight(g);
        }

        private const string _FooterFormat = "Page {0} of {1}";
        /// <summary>
        /// Footer of page - replicated for every page and modified to indicate current page and total pages
        /// </summary>
        protected virtual string Footer { get { return string.Format(_FooterFormat, _currentPage, _totalPages); } }

        /// <summary>
        /// Calculates the header height
        /// </summary>
        /// <param name="g">Graphics object to be used for calculation</param>
        /// <returns>Header height (title height + title details height + 10px)</returns>
        protected virtual float HeaderHeight(Graphics g) {
            // The extra 10 units leave room below the rule drawn under the header, so body text
            // does not touch it.
            return TitleLineHeight(g) + TitleDetailsHeight(g) + 10;
        }

        /// <summary>
        /// Raises PrintDocument.BeginPrint event
        /// </summary>
        /// <param name="e">PrintEventArgs</param>
        protected override void OnBeginPrint(PrintEventArgs e) {
            base.OnBeginPrint(e);
            _currentPage = 0;
        }

        /// <summary>
        /// Raises PrintDocument.PrintPage event
        /// </summary>
        /// <param name="args">PrintDocument.PrintPageEventArgs</param>
        protected override void OnPrintPage(PrintPageEventArgs args) {
            base.OnPrintPage(args);

            // The page counter is reset when printing begins, so printing the same instance a
            // second time numbers pages from one.
            _currentPage++;
            float yvalue = args.MarginBounds.Top;
            float xvalue = args.MarginBounds.Left;
            // This keeps the margin top, because yvalue moves down while the header is printed and
            // the body still starts from the top plus headerHeight.
            float topMargin = yvalue; //Note: x = 0 at MarginsBounds.Left  and y = 0 at  MarginBounds.Top

            float titleLineHeight = TitleLineHeight(args.Graphics);
            float titleDetailsHeight = TitleDetailsHeight(args.Graphics);

            float mainTextLineHeight = _mainTextFont.GetHeight(args.Graphics);

            float headerHeight = 0;
            float linesPerPage = 0;

            //Print Header
            if (_includeHeaderOnAllPages || (!_includeHeaderOnAllPages && _currentPage == 1)) {
                // On later pages with the header off, headerHeight stays 0, so the body text
                // starts at the top margin.
                PrintText(new StringReader(Title), 1, yvalue, xvalue, titleLineHeight, _titleFont, args.Graphics, TextAlignment.Center, args.MarginBounds.Width);
                yvalue += titleLineHeight;

                string[] titleDetailsLines = TitleDetails.Split('\n');
                PrintText(new StringReader(TitleDetails), titleDetailsLines.Length, yvalue, xvalue,
                    TitleDetailsLineHeight(args.Graphics), _titleDetailsFont, args.Graphics);
                yvalue += titleDetailsHeight;

                // The rule extends 5 units past each margin and uses the same printer offsets as
                // the text so it stays aligned with it.
                args.Graphics.DrawLine(Pens.Black, xvalue - 5 + OffsetLeft, yvalue + OffsetTop, args.MarginBounds.Right + 5 + OffsetLeft, yvalue + OffsetTop);
                headerHeight = HeaderHeight(args.Graphics);
            }

            //lines per page = largest int which is <= ((height of margins - height of header - footer height) / the height of the main text)
            linesPerPage = (int)Math.Floor((args.MarginBounds.Height - headerHeight - FooterLineHeight(args.Graphics)) / mainTextLineHeight) - 1;

            //Calculate total number of pages
            if (_currentPage == 1) {
                if (_includeHeaderOnAllPages) {
                    // linesPerPage is a float, so this division is not truncated: 130 lines at 60
                    // per page gives Ceiling(2.17) = 3 pages.
                    _totalPages = (int)Math.Ceiling(_totalLines / linesPerPage);
                }
                else {
                    int linesWoHeaderAfterFirstPage = _totalLines - (int)linesPerPage;
                    int linesPerPageWithoutHeader = 0;
                    float remainingLines = 0.0f;

                    if (linesWoHeaderAfterFirstPage > 0) {
                        // Later pages have no header, so they use the full margin height; this is
                        // the body capacity per page, despite the name.
                        remainingLines = (int)Math.Floor((args.MarginBounds.Height - FooterLineHeight(args.Graphics)) / mainTextLineHeight) - 1;

                        //If the document fits on a single page, remainingLines will be considered as 0  
                        linesPerPageWithoutHeader = (int)Math.Ceiling(linesWoHeaderAfterFirstPage / remainingLines);
                    }

                    //Add 1 to get the first page where the text get written
                    _totalPages = linesPerPageWithoutHeader + 1;
                }
            }

            //Print Main Text
            args.HasMorePages = PrintText(_documentReader, linesPerPage, topMargin + headerHeight, xvalue, mainTextLineHeight, _mainTextFont, args.Graphics);

            //Print footer
            float footerLineHeight = FooterLineHeight(args.Graphics);
            // The footer sits on the last line inside the bottom margin and is right-aligned,
            // independent of how many body lines were printed.
            yvalue = args.MarginBounds.Bottom - footerLineHeight;
            PrintText(new StringReader(Footer), 1, yvalue, xvalue, footerLineHeight, _footerFont, args.Graphics, TextAlignment.Right, args.MarginBounds.Width);

        }

        /// <summary>
        /// Prints the text specified from the text reader
        /// </summary>
        /// <param name="reader">Text reader object</param>
        /// <param name="linesToPrint">Number of lines to be printed on the current page - typically LinesPerPage</param>
        /// <param name="topMargin">topMargin of Text to be printed</param>
        /// <param name="leftMargin">leftMargin of Text to be printed</param>
        /// <param name="lineHeight">Line height for text being printed</param>
        /// <param name="font">Font for the text being printed</param>
        /// <param name="g">Graphics object for the Text being printed</param>
        /// <returns>True: if there are additional pages to be printed. False: if this is the last page to be printed</returns>
        protected bool PrintText(TextReader reader, float linesToPrint, float topMargin, float leftMargin, float lineHeight, Font font, Graphics g) {
            return PrintText(reader, linesToPrint, topMargin, leftMargin, lineHeight, font, g, TextAlignment.Left, 0);
        }

        /// <summary>
        /// Prints the text specified from the text reader
        /// </summary>
        /// <param name="reader">Text reader object</param>
        /// <param name="linesToPrint">Number of lines to be printed on the current page - typically LinesPerPage</param>
        /// <param name="topMargin">TopMargin of Text to be printed</param>
        /// <param name="leftMargin">LeftMargin of Text to be printed</param>
        /// <param name="lineHeight">Line height for text being printed</param>
        /// <param name="font">Font for the text being printed</param>
        /// <param name="g">Graphics object for the Text being printed</param>
        /// <param name="alignment">Text alignment: Left, Center, Right</param>
        /// <param name="width">Width of the printing area</param>
        /// <returns>True: if there are additional pages to be printed. False: if this is the last page to be printed</returns>
        protected bool PrintText(TextReader reader, float linesToPrint, float topMargin, float leftMargin, float lineHeight, Font font, 
                                            Graphics g, TextAlignment alignment, int width) {
            float yPos = 0;
            float xPos = 0;
            int i = 0;
            string line = null;

            while (i < linesToPrint && (line = reader.ReadLine()) != null) {
                // Trailing NUL characters are removed so that fixed-width padding neither prints
                // nor affects the width measured for alignment.
                line = line.TrimEnd(new char[]{'\0'});

                yPos = topMargin + (i * lineHeight);

                if (alignment == TextAlignment.Left) xPos = leftMargin;
                else if (alignment == TextAlignment.Center)
                    xPos = ((width - g.MeasureString(line, font).Width) / 2) + leftMargin;
                else if (alignment == TextAlignment.Right)
                    xPos = (width - g.MeasureString(line, font).Width) + leftMargin;

                g.DrawString(line, font, Brushes.Black, xPos + OffsetLeft, yPos + OffsetTop, new StringFormat());
                ++i;
            }
            // The return ignores the reader; printing ends once the current page reaches the
            // total pages.
            return (_currentPage >= _totalPages) ? false : true;
        }
        #endregion

        #region Protected properties
        /// <summary>
        /// Printer alignment settings
        /// </summary>
        private PrinterAlignmentController _settings;
        /// <summary>
        /// Buffered portion of text document being printed
        /// </summary>
        private TextReader _documentReader;
        /// <summary>
        /// Title font
        /// </summary>
        private Font _titleFont;
        /// <summary>
        /// Title details font
        /// </summary>
        private Font _titleDetailsFont;
        /// <summary>
        /// Footer font
        /// </summary>
        private Font _footerFont;
        /// <summary>
        /// Main text font
        /// </summary>
        private Font _mainTextFont;

        /// <summary>
        /// Current page number
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Total pages
        /// </summary>
        private int _totalPages;
        /// <summary>
        /// Total lines
        /// </summary>
        private int _totalLines;

        /// <summary>
        /// Top offset
        /// </summary>
        private float _offsetTop;
        /// <summary>
        /// The alignment settings are scaled by 100 to display units, which are hundredths of an
        /// inch, so a setting of 0.1 moves output 10 units.
        /// </summary>
        protected virtual float OffsetTop { get { return _offsetTop * 100; } }
        /// <summary>
        /// LeftOffset
        /// </summary>
        private float _offsetLeft;
        protected virtual float OffsetLeft { get { return _offsetLeft * 100; } }
        /// <summary>
        /// Flag to include the header (Title + TitleDetails) on all pages or just page 1
        /// </summary>
        private bool _includeHeaderOnAllPages;
        #endregion

        #region Private members
        /// <summary>
        /// The title and details start as "", which the height methods treat as absent; assigning
        /// null instead defeats that check.
        /// </summary>
        private string _title = "";
        private string _titleDetails = "";
        #endregion
    }
}
