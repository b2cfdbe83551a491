/*
 * Shared parser for reports laid out as header, body and footer between separator lines, where
 * each claim in the body is split at an error marker.
 */
using ClaimRejectionCodeSupport.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ClaimRejectionCodeSupport.Parsing
{
    public class ClaimRejectionParsingHelper
    {
        public static IEnumerable<ClaimRejectionParseResult> ParseStandardReportFormat(string text, string claimSectionSeparator, string claimSeparatorRegex, string claimErrorIndicatorRegex)
        {
            // Exactly three non-empty sections are needed, and any other count yields an empty
            // sequence.
            string[] sections = text.Split(new string[] { claimSectionSeparator }, StringSplitOptions.RemoveEmptyEntries);

            if (sections.Length != 3)
            {
                return Enumerable.Empty<ClaimRejectionParseResult>();
            }

            // The split point is just past the end of the marker, so the marker stays in
            // Description, and claims without a marker are dropped. The query is lazy and is
            // evaluated again on each enumeration.
            return Regex.Split(sections[1], claimSeparatorRegex)
                .Where(c => !string.IsNullOrEmpty(c.Trim()))
                .Select(c => new { OriginalText = c, ErrorIndicator = Regex.Match(c, claimErrorIndicatorRegex) })
                .Select(c => new { c.OriginalText, SplitIndex = c.ErrorIndicator.Success ? c.OriginalText.IndexOf(c.ErrorIndicator.Value, StringComparison.OrdinalIgnoreCase) + c.ErrorIndicator.Length : -1 })
                .Where(c => c.SplitIndex > -1)
                .Select(x => new ClaimRejectionParseResult() { OriginalText = x.OriginalText, Description = x.OriginalText.Substring(0, x.SplitIndex), ErrorMessages = x.OriginalText.Substring(x.SplitIndex) });
        }
    }
}
