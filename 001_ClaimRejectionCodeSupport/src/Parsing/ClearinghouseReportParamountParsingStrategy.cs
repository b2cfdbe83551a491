/*
 * Parses another clearinghouse report format through the shared helper, where the marker runs from
 * a whitespace-prefixed "REJ" to the next CRLF.
 */
using ClaimRejectionCodeSupport.Models;
using System.Collections.Generic;

namespace ClaimRejectionCodeSupport.Parsing
{
    public class ClearinghouseReportParamountParsingStrategy : IClaimRejectionParsingStrategy
    {
        private const string ClaimSectionSeparator = "----------------------------------------------------------------------------------------------------------------------------";
        private const string ClaimSeparatorRegex = @"(?:\r\n){2,}";
        /// <summary>
        /// For "ID 5 REJ bad code\r\nmore" the match starts at 4 and is 15 long, so the split is at
        /// 19. Description runs through the CRLF, and ErrorMessages is "more".
        /// </summary>
        private const string ClaimErrorIndicatorRegex = @"(\sREJ)(.*?)(\r\n)";

        public IEnumerable<ClaimRejectionParseResult> FindErrorMessages(string text)
        {
            return ClaimRejectionParsingHelper.ParseStandardReportFormat(
                text,
                ClaimSectionSeparator,
                ClaimSeparatorRegex,
                ClaimErrorIndicatorRegex);
        }
    }
}
