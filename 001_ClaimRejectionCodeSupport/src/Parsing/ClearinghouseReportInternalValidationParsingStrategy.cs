/*
 * Parses internal validation reports. The middle of three dash-separated sections is split into
 * claims at runs of two or more CRLF pairs, and each claim that has a red span followed by a colon
 * is split at that span.
 */
using ClaimRejectionCodeSupport.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ClaimRejectionCodeSupport.Parsing
{
    public class ClearinghouseReportInternalValidationParsingStrategy : IClaimRejectionParsingStrategy
    {
        private const string ClaimSectionSeparator = "-----------------------------------------------------------------------------";
        private const string ClaimSeparatorRegex = @"(?:\r\n){2,}";
        private const string ClaimErrorIndicatorRegex = @"(\s+)(<span style=""color: red;"">)(.*?)(</span>:)";

        public IEnumerable<ClaimRejectionParseResult> FindErrorMessages(string text)
        {
            string[] sections = text.Split(new string[] { ClaimSectionSeparator }, StringSplitOptions.RemoveEmptyEntries);

            if (sections.Length != 3)
            {
                // Unlike the shared helper, a layout mismatch returns null here, and the caller
                // treats null the same as an empty result.
                return null;
            }

            // The split is at the start of the match, so the leading whitespace and the red span
            // go into ErrorMessages, not Description. Claims without the span are dropped.
            return Regex.Split(sections[1], ClaimSeparatorRegex)
                .Where(c => !string.IsNullOrEmpty(c.Trim()))
                .Select(c => new { OriginalText = c, ErrorIndicator = Regex.Match(c, ClaimErrorIndicatorRegex) })
                .Where(c => c.ErrorIndicator.Success)
                .Select(x => new ClaimRejectionParseResult() { OriginalText = x.OriginalText, Description = x.OriginalText.Substring(0, x.ErrorIndicator.Index), ErrorMessages = x.OriginalText.Substring(x.ErrorIndicator.Index) });
        }
    }
}
