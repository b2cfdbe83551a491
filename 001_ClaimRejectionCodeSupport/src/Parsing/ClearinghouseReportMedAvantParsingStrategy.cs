/*
 * Parses one clearinghouse report format through the shared helper and counts a claim as rejected
 * when it has a red bold span or the text "Gateway-REJ".
 */
using ClaimRejectionCodeSupport.Models;
using System.Collections.Generic;
using System.Linq;

namespace ClaimRejectionCodeSupport.Parsing
{
    public class ClearinghouseReportMedAvantParsingStrategy : IClaimRejectionParsingStrategy
    {
        private const string ClaimDescriptionAreaSeparator = "-------------------------------------------------------------------------------------------------------------------------------------";
        private const string ClaimErrorIndicatorRegex = @"((<span style=""color: red; font-weight: bold;"">)(.*?)(</span>))|(Gateway-REJ)";
        /// <summary>
        /// It is passed as a regex but holds no metacharacters, so it matches each literal double
        /// CRLF.
        /// </summary>
        private const string ClaimSeparator = "\r\n\r\n";

        public IEnumerable<ClaimRejectionParseResult> FindErrorMessages(string text)
        {
            // Each helper result is copied into a new object with the same three fields.
            return ClaimRejectionParsingHelper.ParseStandardReportFormat(
                text,
                ClaimDescriptionAreaSeparator,
                ClaimSeparator,
                ClaimErrorIndicatorRegex)
                .Select(x => new ClaimRejectionParseResult() { OriginalText = x.OriginalText, Description = x.Description, ErrorMessages = x.ErrorMessages });
        }
    }
}
