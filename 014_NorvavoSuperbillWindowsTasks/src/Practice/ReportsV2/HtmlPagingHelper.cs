using System;
using System.Collections.Generic;
using System.IO;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Text;
using System.Text.RegularExpressions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    /// This class will parse the table headers and create a new instance of the partial html file (i.e. these files are broken out by page and the css is on each page in the <head> so
    /// there is no issue with styling).
    /// </summary>
    public class HtmlPagingHelper
    {
        //REGEX Substrings
        private const string REGEX_WILDCARD = "([\\s\\S]+?)";
        /// <summary>
        /// Removes a 100%-wide header cell's attributes so the cell cannot stretch past the column
        /// layout; the replacement keeps only the second capture, the cell content.
        /// </summary>
        private const string REGEX_FIND_TD_WIDTH = "<td width=\"100%\"{0}>{0}</td>";
        /// <summary>
        /// Used on truncated input, where the closing tag may not be loaded yet, so it matches
        /// greedily to the end of the string instead of requiring "&lt;/td&gt;".
        /// </summary>
        private const string REGEX_FIND_TD_SPLIT_WIDTH = "<td width=\"100%\"{0}>([\\s\\S]+)";
        private const string REGEX_REPLACE_TD_WIDTH = "<td>$2</td>";
        private const string REGEX_FIND_BODY = "<body{0}>{0}ID=\"oReportDiv\"{0}</body>";
        private const string REGEX_FIND_BODY_WITH_SCROLLBARS = "<body{0}>{0}overflow:auto;{0}</body>";
        private const string REGEX_FIND_BODY_WITHOUT_SCROLLBARS = "<body{0}>{0}{0}</body>";
        /// <summary>
        /// Keeps the body attributes and wraps everything after them in &lt;center&gt;, so each
        /// page is centred the same way the split pages are.
        /// </summary>
        private const string REGEX_REPLACE_BODY = "<body$1><center>$2$3</center></body>";

        /// <summary>
        /// Groups 1-11 capture the header and groups 12 onward the rows; the {1} slot holds the
        /// repeated multi-table pattern, which adds three groups per extra table.
        /// </summary>
        private const string REGEX_FIND_HEADER = "{0}<body{0}>{0}ID=\"oReportDiv\"{0}<table{0}>{0}<table{0}>{1}{0}</table>{0}<table{0}>{0}</tr>([\\s\\S]+)";
        private const string REGEX_FIND_HEADER_WITH_SCROLLBARS = "{0}<body{0}>{0}overflow:auto;{0}<table{0}>{0}<table{0}>{1}{0}</table>{0}<table{0}>{0}</tr>([\\s\\S]+)";
        private const string REGEX_FIND_HEADER_WITHOUT_SCROLLBARS = "{0}<body{0}>{0}{0}<table{0}>{0}<table{0}>{1}{0}</table>{0}<table{0}>{0}</tr>([\\s\\S]+)";
        /// <summary>
        /// Each REGEX_FIND_MULTI_TABLE adds three wildcard groups, one before the table, one in the
        /// tag and one inside it; group arithmetic in Split depends on this count.
        /// </summary>
        private const int REGEX_FIND_MULTI_TABLE_FORMAT_COUNT = 3;
        private const string REGEX_FIND_MULTI_TABLE = "{0}<table{0}>{0}</table>";

        private const string HEADER_REPLACE_MULTI_TABLE_FORMAT = "{0}<table{1}>{2}</table>";
        /// <summary>
        /// Eleven slots match the eleven captured header groups; the report content gets
        /// "&lt;center&gt;" inserted after slot 3 and is closed by PAGE_END.
        /// </summary>
        private const string HEADER_FORMAT = "{0}<body{1}>{2}{3}<center><table{4}>{5}<table{6}>{7}</table>{8}<table{9}>{10}</tr>";

        private const string PAGE_END = "</center></body></html>";

        private bool _htmlContainsScrollbars;
        private int _extraHeaderLength;
        private string _uniqueID = "";

        public HtmlPagingHelper(string uniqueID)
        {
            this._uniqueID = uniqueID;
        }

        public HtmlPagingHelper(string uniqueID, bool htmlContainsScrollbars, int extraHeaderLength) : this(uniqueID)
        {
            _htmlContainsScrollbars = htmlContainsScrollbars;
            _extraHeaderLength = extraHeaderLength;
        }

        /// <summary>
        /// Centres a report in place when it is shown whole rather than split into pages.
        /// </summary>
        public void ProcessHtml(ref string html)
        {
            PreProcessHtml(ref html);

            bool hasOverrideInBody = this.hasOverrideInBody(html);

            
            // The body pattern depends on how the report renders: scrollbars with overflow:auto,
            // scrollbars without it, or the default report div.
            string regexFind = string.Format(_htmlContainsScrollbars ? (hasOverrideInBody ? REGEX_FIND_BODY_WITH_SCROLLBARS : REGEX_FIND_BODY_WITHOUT_SCROLLBARS) : REGEX_FIND_BODY, REGEX_WILDCARD);
            

            Regex rg = new Regex(regexFind, RegexOptions.IgnoreCase);

            html = rg.Replace(html, REGEX_REPLACE_BODY);
        }

        /// <summary>
        /// Returns temp file paths, one per page. The list is empty when the header pattern does
        /// not match. newPageDelimiter marks a row end, and each cut is made just past it.
        /// </summary>
        public List<string> Split(byte[] bytes, int headerColumnsWithTablesCount, int pageCharacterCount, int headerExtractCharacterCount, ref string newPageDelimiter)
        {
            string rawHtml = "";
            string pageHeaderHtml = "";
            string pageBodyHtml = "";

            List<string> pages = new List<string>();

            int headerMatchCount = 0;

            Match headerMatch = null;

            bool htmlSplit = false;


            // Only the first headerExtractCharacterCount bytes are decoded here; when the input is
            // larger, the rest is streamed in by CreatePagesComplex.
            htmlSplit = this.GetHtml(bytes, ref rawHtml, headerExtractCharacterCount);

            PreProcessHtml(ref rawHtml, htmlSplit);

            string regexFind;
            string headerReplaceMultiTableFormat;


            this.GetFindHeaderRegex(headerColumnsWithTablesCount, this.hasOverrideInBody(rawHtml), out regexFind, out headerReplaceMultiTableFormat);

            headerMatch = Regex.Match(rawHtml, regexFind, RegexOptions.IgnoreCase);

            // Fewer than twelve groups means the header was not found and no pages are produced.
            if (headerMatch.Groups.Count >= 12)
            {
                if (headerColumnsWithTablesCount <= 0)
                {
                    //headerMatch.Groups[12].ToString(); has the row values.
                    pageHeaderHtml = string.Format(HEADER_FORMAT, headerMatch.Groups[1].ToString(), headerMatch.Groups[2].ToString(), headerMatch.Groups[3].ToString(), headerMatch.Groups[4].ToString(), headerMatch.Groups[5].ToString(), headerMatch.Groups[6].ToString(), headerMatch.Groups[7].ToString(), headerMatch.Groups[8].ToString(), headerMatch.Groups[9].ToString(), headerMatch.Groups[10].ToString(), headerMatch.Groups[11].ToString());
                    // Group 12 is the remainder after the header's first "</tr>", which is the row
                    // data.
                    headerMatchCount = 12;
                }
                else
                {
                    //First table header tables are over-reporting the number of groups matched.  
                    int currentParenthesisGroup = headerColumnsWithTablesCount * REGEX_FIND_MULTI_TABLE_FORMAT_COUNT;

                    // With n header tables the multi-table groups sit at 8 through 8+3n, so the
                    // rows land at 3n+12; for example, n=2 puts the rows in group 18.
                    if (headerMatch.Groups.Count >= (currentParenthesisGroup + 12))
                    {
                        string[] headerMultiTable = new string[currentParenthesisGroup + 1];
                        for (int xx = 0; xx <= currentParenthesisGroup; xx++)
                        {
                            headerMultiTable[xx] = headerMatch.Groups[xx + 8].ToString();
                        }

                        string tableSubsectionHeaders = string.Format(headerReplaceMultiTableFormat, headerMultiTable);

                        //headerMatch.Groups[12].ToString(); has the row values.
                        pageHeaderHtml = string.Format(HEADER_FORMAT, headerMatch.Groups[1].ToString(), headerMatch.Groups[2].ToString(), headerMatch.Groups[3].ToString(), headerMatch.Groups[4].ToString(), headerMatch.Groups[5].ToString(), headerMatch.Groups[6].ToString(), headerMatch.Groups[7].ToString(), tableSubsectionHeaders, headerMatch.Groups[currentParenthesisGroup + 9].ToString(), headerMatch.Groups[currentParenthesisGroup + 10].ToString(), headerMatch.Groups[currentParenthesisGroup + 11].ToString());
                        headerMatchCount = currentParenthesisGroup + 12;
                    }
                }

                // Moves the first _extraHeaderLength characters of row data into the header, so
                // every page repeats them.
                if (_extraHeaderLength > 0)
                {
                    int newRowFirstCharCount = _extraHeaderLength;

                    //Protection if new rows dont' exist (such as trying to grab 4 chars on </table>
                    if (newRowFirstCharCount > headerMatch.Groups[headerMatchCount].Length)
                        newRowFirstCharCount = headerMatch.Groups[headerMatchCount].Length;

                    pageHeaderHtml += headerMatch.Groups[headerMatchCount].ToString().Substring(0, newRowFirstCharCount);

                    pageBodyHtml = headerMatch.Groups[headerMatchCount].ToString().Substring(newRowFirstCharCount);
                }
                else
                {
                    pageBodyHtml = headerMatch.Groups[headerMatchCount].ToString();
                }

                // Complex paging is needed when only part of the bytes was decoded; otherwise the
                // whole document is already in memory.
                if (htmlSplit)
                {
                    this.CreatePagesComplex(ref pageHeaderHtml, ref pageBodyHtml, bytes, pageCharacterCount, pages, headerExtractCharacterCount, ref newPageDelimiter);
                }
                else
                {
                    this.CreatePagesSimple(ref pageHeaderHtml, ref pageBodyHtml, pageCharacterCount, pages, ref newPageDelimiter);
                }
            }

            return pages;
        }

        /// <summary>
        /// Do a check to see if the body contains an overflow defined.  
        /// This will also be defined for certain <div> tags, so isolate based off body index
        /// </summary>
        /// <param name="html"></param>
        /// <returns>Return true if the body contains an overflow:auto</returns>
        private bool hasOverrideInBody(string html)
        {
            // Only matches after the first "body" count, so overflow declared earlier is ignored.
            // If "body" is absent the index is -1, and IndexOf then throws.
            int bodyTagPosition = html.ToLower().IndexOf("body");

            return html.ToLower().IndexOf("overflow:auto", bodyTagPosition) > 0;

        }
        
        /// <summary>
        /// Returns true when the input is longer than headerExtractCharacterCount and only a prefix
        /// was decoded. ASCII decoding maps each byte to one char, so byte and char offsets stay
        /// equal.
        /// </summary>
        private bool GetHtml(byte[] bytes, ref string html, int headerExtractCharacterCount)
        {
            bool htmlSplit = false;
            //Boundaries (htmlStartIndex + pageCharacterCount < html.Length instead of Normal htmlStartIndex + pageCharacterCount[ - [newline-cont].Length -  , "</tr></table></td>".Length] <[=] html.Length)
            //   newline-cont: <tr><td></td></tr>
            //   "</tr></table></td>".Length: The footer padding.
            if (bytes.Length > headerExtractCharacterCount)
            {
                //No multiple bytes, so a static size isn't to bad.

                //Extract enough for the header portion.  

                html = Encoding.ASCII.GetString(bytes, 0, headerExtractCharacterCount);

                htmlSplit = true;
            }
            else
            {
                html = Encoding.ASCII.GetString(bytes);
            }

            return htmlSplit;
        }

        private void PreProcessHtml(ref string html)
        {
            this.PreProcessHtml(ref html, false);
        }

        /// <summary>
        /// Split input uses the greedy pattern because the truncated text may end before the header
        /// cell closes.
        /// </summary>
        private void PreProcessHtml(ref string html, bool htmlSplit)
        {
            //Remove width property of Header <td> -- Overrides the <td></td> regex match.
            //Removing for HTML splits, keep for IE8,9

            if (!htmlSplit)
            {
                Regex rgTdWidthRemove = new Regex(string.Format(REGEX_FIND_TD_WIDTH, REGEX_WILDCARD), RegexOptions.IgnoreCase);

                html = rgTdWidthRemove.Replace(html, REGEX_REPLACE_TD_WIDTH);
            }
            else
            {
                Regex rgTdWidthRemove = new Regex(string.Format(REGEX_FIND_TD_SPLIT_WIDTH, REGEX_WILDCARD), RegexOptions.IgnoreCase);

                html = rgTdWidthRemove.Replace(html, REGEX_REPLACE_TD_WIDTH);
            }
        }



        private void GetFindHeaderRegex(int headerColumnsWithTablesCount, bool isWithScroll, out string regularExpression, out string headerReplaceMultiTableFormat)
        {
            string regexFindHeader = "";
            string headerReplaceMultiTable = "";

            //Searching for striated tables in the header is a way to individually style portions of the header (split tables)
            if (headerColumnsWithTablesCount > 0)
            {
                string regexFindMultiTable;
                this.GetMultiTableRegex(headerColumnsWithTablesCount, out regexFindMultiTable, out headerReplaceMultiTable);

                regexFindMultiTable = string.Format(regexFindMultiTable, REGEX_WILDCARD);

                regexFindHeader = string.Format((_htmlContainsScrollbars ? (isWithScroll ? REGEX_FIND_HEADER_WITH_SCROLLBARS : REGEX_FIND_HEADER_WITHOUT_SCROLLBARS) : REGEX_FIND_HEADER), REGEX_WILDCARD, regexFindMultiTable);
            }
            else
            {
                regexFindHeader = string.Format((_htmlContainsScrollbars ? (isWithScroll ? REGEX_FIND_HEADER_WITH_SCROLLBARS : REGEX_FIND_HEADER_WITHOUT_SCROLLBARS) : REGEX_FIND_HEADER), REGEX_WILDCARD, "");
            }

            regularExpression = regexFindHeader;
            headerReplaceMultiTableFormat = headerReplaceMultiTable;
        }

        /// <summary>
        /// Builds the repeated find pattern and a matching format string whose placeholders go 0 to
        /// 3n; for example, n=2 gives {0}-{5} for the tables and {6} for the trailing text.
        /// </summary>
        private void GetMultiTableRegex(int repetitions, out string regexFindMultiTable, out string headerReplaceMultiTableFormat)
        {
            StringBuilder regexFindMultiBuilder = new StringBuilder();
            StringBuilder headerReplaceMultiTableBuilder = new StringBuilder();

            for (int j = 0; j < repetitions; j++)
            {
                regexFindMultiBuilder.Append(REGEX_FIND_MULTI_TABLE);

                headerReplaceMultiTableBuilder.AppendFormat(HEADER_REPLACE_MULTI_TABLE_FORMAT, "{" + (REGEX_FIND_MULTI_TABLE_FORMAT_COUNT * j) + "}", "{" + (REGEX_FIND_MULTI_TABLE_FORMAT_COUNT * j + 1) + "}", "{" + (REGEX_FIND_MULTI_TABLE_FORMAT_COUNT * j + 2) + "}");

            }

            regexFindMultiTable = regexFindMultiBuilder.ToString();
            headerReplaceMultiTableFormat = headerReplaceMultiTableBuilder.ToString() + "{" + (REGEX_FIND_MULTI_TABLE_FORMAT_COUNT * repetitions) + "}";

        }

        /// <summary>
        /// Streams the remaining bytes into the buffer, cuts a page at the first delimiter at or
        /// after pageCharacterCount, and repeats. The buffer capacity doubles when no delimiter is
        /// found yet.
        /// </summary>
        private void CreatePagesComplex(ref string headerHtml, ref string rowDataHtml, byte[] additionalRowData, int pageCharacterCount, List<string> pages, int headerExtractCharacterCount, ref string newPageDelmiter)
        {
            //Current has the initial header with X lines parsed, however we need to know where the next page delimiter is
            //to ensure that our boundary is correct (also we will add more to find the end of the <tr>, which is where we will cut that page off perfectly)

            StringBuilder sbHtml = new StringBuilder(Math.Max(rowDataHtml.Length, Convert.ToInt32(pageCharacterCount * 1.1)));   //Only grab what we think we need, allow to double.
            sbHtml.Append(rowDataHtml);

            int indexNextPageBoundary = 0;

            int bytesIndex = headerExtractCharacterCount; //Since we actually read the html, not just strings, we have to manipulate the byte offset.  So we will set this to extract and load after the break
            int additionalByteToInsertCount = 0;    //Helper variable

            // Also keeps going after the bytes run out while the buffer still holds at least a
            // page, so the buffered pages get flushed.
            while (bytesIndex < additionalRowData.Length || sbHtml.Length >= pageCharacterCount)
            {
                //Load the stringbuilder array from the pageCharacterCount, find the row line, and load the rowDataHtml up to that point.
                if (sbHtml.Length < sbHtml.Capacity && bytesIndex < additionalRowData.Length)
                {
                    //Grab a maximum of sbHtml.Length pieces, if not then grab the remaining bytes

                    additionalByteToInsertCount = sbHtml.Capacity - sbHtml.Length;

                    // Clamps the read so it never runs past the end of the byte array.
                    if (additionalRowData.Length <= (additionalByteToInsertCount + bytesIndex))
                    {
                        //End of bytes - only grab the remaining amount of bytes.
                        additionalByteToInsertCount = additionalRowData.Length - bytesIndex;
                    }

                    sbHtml.Append(Encoding.ASCII.GetString(additionalRowData, bytesIndex, additionalByteToInsertCount));

                    bytesIndex += additionalByteToInsertCount;

                }

                rowDataHtml = sbHtml.ToString();

                //We need a way out of the WHILE loop.  Stop when the row data is less than the page length
                if (rowDataHtml.Length >= pageCharacterCount)
                {
                    

                    // The search starts at pageCharacterCount, so each page is at least that long
                    // unless it is the last one.
                    indexNextPageBoundary = rowDataHtml.IndexOf(newPageDelmiter, pageCharacterCount, StringComparison.CurrentCultureIgnoreCase);
                    
                    //Found a row match to find complete HTML lenght pages
                    if (indexNextPageBoundary > 0)
                    {
                        // Adds the length of "</tr>", which assumes the delimiter starts with that
                        // closing tag.
                        indexNextPageBoundary += (@"</tr>").Length;
   
                        //Save the complete page.  As it is at the boundary, leave the pageBodyHtml as is, and
                        //then just adjust the rowData by calculating the size
                        pages.Add(SavePage(ref headerHtml, ref rowDataHtml, PAGE_END, 0, indexNextPageBoundary));

                        //Now that we saved it, remove what we used in the rowDataHtml.

                        sbHtml.Remove(0, indexNextPageBoundary);
                    }
                    else if (bytesIndex >= additionalRowData.Length)
                    {
                        // No delimiter is left and there are no bytes to load, so the remainder
                        // becomes the final page.
                        break;
                    }
                    else
                    {
                        //Extend the string builder
                        sbHtml.Capacity = sbHtml.Capacity * 2;
                    }
                }
            }//End While

            if (rowDataHtml.Length > 0)
            {
                //Whatever is left is also a page that we need to chop up.  As this will be the last page, we can go right to the '</tr>' index and call it a day

                
                rowDataHtml = sbHtml.ToString();

                //Chop the HTML back to the last row.
                PreProcessHtml(ref rowDataHtml, true);

                // Trims any partial trailing row so the last page ends on a complete "</tr>".
                rowDataHtml = rowDataHtml.Substring(0, rowDataHtml.LastIndexOf(@"</tr>", StringComparison.CurrentCultureIgnoreCase) + (@"</tr>").Length);

                pages.Add(SavePage(ref headerHtml, ref rowDataHtml, PAGE_END, 0, rowDataHtml.Length));
            }
        }

        /// <summary>
        /// Cuts the in-memory row data at the first delimiter at or after each pageCharacterCount
        /// step. The tail is always written as the last page.
        /// </summary>
        private void CreatePagesSimple(ref string headerHtml, ref string rowDataHtml, int pageCharacterCount, List<string> pages, ref string newPageDelimiter)
        {
            int indexNextPageBoundary = 0;
            int indexCurrentPageStart = 0;

            //Loop Format:
            //Current has the initial header with X lines parsed, however we need to know where the next page delimiter is
            //to ensure that our boundary is correct (also we will add more to find the end of the <tr>, which is where we will cut that page off perfectly)

            indexNextPageBoundary = pageCharacterCount;

            //Final page contains greedyRows at the end.  
            while (indexNextPageBoundary < rowDataHtml.Length || indexNextPageBoundary < 0)
            {
                int indexDelimiter = rowDataHtml.IndexOf(newPageDelimiter, indexNextPageBoundary, StringComparison.CurrentCultureIgnoreCase);

                // With no further delimiter, the rest of the data goes to the final page.
                if (indexDelimiter < 0)
                {
                    indexNextPageBoundary = rowDataHtml.Length;
                    break;
                }

                indexNextPageBoundary = indexDelimiter + (@"</tr>").Length;

                pages.Add(SavePage(ref headerHtml, ref rowDataHtml, PAGE_END, indexCurrentPageStart, indexNextPageBoundary - indexCurrentPageStart));

                indexCurrentPageStart = indexNextPageBoundary;

                indexNextPageBoundary += pageCharacterCount;
            }

            //Last Page.
            if (indexNextPageBoundary >= rowDataHtml.Length)
            {
                pages.Add(SavePage(ref headerHtml, ref rowDataHtml, PAGE_END, indexCurrentPageStart, rowDataHtml.Length - indexCurrentPageStart));
            }
        }

        /// <summary>
        /// Save the HTML file to the hard drive.  Returns a local path.
        /// Defaults for the following:
        /// htmlStartIndex = 0, htmlLength = html.Length
        /// </summary>
        /// <param name="header"></param>
        /// <param name="html"></param>
        /// <param name="htmlStartIndex"></param>
        /// <param name="htmlLength"></param>
        /// <returns>Return the path to the temp file</returns>
        private string SavePage(ref string header, ref string html, string pageEnd, int htmlStartIndex, int htmlLength)
        {
            // Each page gets its own temp file under this helper's unique ID; the writer
            // overwrites rather than appends.
            string tempHtmlFileName = ResourceLoader.GetTempFileName(this._uniqueID, ".html");

            //Write out full html to temp file.
            StreamWriter FILE = new StreamWriter(tempHtmlFileName, false);

            FILE.Write(header);

            FILE.Write(html.Substring(htmlStartIndex, htmlLength));

            FILE.Write(pageEnd);

            FILE.Close();

            return tempHtmlFileName;

        }

    }
}
