/*
 * Builds a printable report from plain text, with a record ID, file name and received date block
 * under the title and half-inch margins.
 */
using System.Drawing.Printing;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.TextPrinting
{
    public class ClearinghouseTransmissionVerificationReport : ReportPrintTextDocument
    {
        #region Private members
        private const string _Title = "Clearinghouse Transmission Verification Report";
        private const string _TitleDetailsFormat =
"\nRecord ID:                 {0}\nFile Name:                 {1}\nReceived Date:             {2}";
        #endregion

        public ClearinghouseTransmissionVerificationReport(string text, string recordId, string fileName, string receivedDate)
            : base("Clearinghouse Transmission Verification Report", text)
        {
            // The leading newline splits the details into four lines, a blank one and then three,
            // and the base header reserves height for all four.
            TitleDetails = string.Format(_TitleDetailsFormat, recordId, fileName, receivedDate);
            // Margins are in hundredths of an inch, so 50 gives half an inch on each side.
            DefaultPageSettings.Margins = new Margins(50, 50, 50, 50);
        }
    }
}
