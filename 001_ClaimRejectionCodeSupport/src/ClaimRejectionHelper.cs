/*
 * Splits claim rejection text into description and error sections, then finds the known reject
 * codes named in each error section. GetClaimRejectionMessages calls ParseErrorMessages, which
 * chooses an ordered list of parsing strategies by source and keeps the output of the first one
 * that yields anything. It then scans each error section with GetRejectCodesInMessage. No state is
 * kept between calls.
 */
using ClaimRejectionCodeSupport.Models;
using ClaimRejectionCodeSupport.Parsing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClaimRejectionCodeSupport
{
    public class ClaimRejectionHelper
    {
        public static IEnumerable<ClaimRejectionResult> GetClaimRejectionMessages(string text, IEnumerable<ClaimRejectionCodeSupportURL> claimRejectionCodeSupportURLs, ClaimRejectionSource claimRejectionSource)
        {
            // Empty or null text and a null code list both return an empty sequence, and every
            // later return path also gives a non-null sequence.
            if (string.IsNullOrEmpty(text) 
                || claimRejectionCodeSupportURLs == null)
            {
                return Enumerable.Empty<ClaimRejectionResult>();
            }

            IEnumerable<ClaimRejectionParseResult> results = ParseErrorMessages(text, claimRejectionSource);

            if (results == null)
            {
                return Enumerable.Empty<ClaimRejectionResult>();
            }

            // ToList runs parsing and code lookup once, here, instead of on every enumeration by
            // the caller.
            return results
                .Select(
                pr => new ClaimRejectionResult()
                {
                    OriginalText = pr.OriginalText,
                    Description = pr.Description,
                    ErrorMessages = pr.ErrorMessages,
                    ClaimRejectionMessages = GetRejectCodesInMessage(pr.ErrorMessages, claimRejectionCodeSupportURLs).Select(r => r.Value).ToList()
                })
                .ToList();
        }

        public static IEnumerable<ClaimRejectionParseResult> ParseErrorMessages(string text, ClaimRejectionSource claimRejectionSource)
        {
            IEnumerable<IClaimRejectionParsingStrategy> parsers;

            switch (claimRejectionSource)
            {
                case ClaimRejectionSource.ClaimTransaction:
                    // The array order is the try order, so the "Error Message:" split gets the
                    // first chance and the parentheses rule only runs when that split finds
                    // nothing.
                    parsers = new IClaimRejectionParsingStrategy[] { new ClaimTransactionErrorMessageParsingStrategy(), new ClaimTransactionParenthesesParsingStrategy() };
                    break;
                case ClaimRejectionSource.ClearinghouseReport:
                    parsers = new IClaimRejectionParsingStrategy[] { new ClearinghouseReportMedAvantParsingStrategy(), new ClearinghouseReportInternalValidationParsingStrategy(), new ClearinghouseReportParamountParsingStrategy() };
                    break;
                default:
                    // Any source other than these two throws instead of returning an empty result.
                    throw new Exception("Unsupported Claim Rejection Source Type");
            }

            foreach (IClaimRejectionParsingStrategy parser in parsers)
            {
                IEnumerable<ClaimRejectionParseResult> claimRejectionParseResults = parser.FindErrorMessages(text);

                // A strategy can report that the text is not in its format with either null or an
                // empty sequence, and both cases fall through to the next strategy.
                if (claimRejectionParseResults != null && claimRejectionParseResults.Any())
                {
                    return claimRejectionParseResults;
                }
            }

            return Enumerable.Empty<ClaimRejectionParseResult>();

        }

        /// <summary>
        /// Finds the first case-insensitive occurrence of each listed code and keys it by its
        /// index, so the values read in text order. For "Missing A12 and B3" with codes B3 then
        /// A12, A12 is found at 8 and B3 at 16, so the values are A12 then B3. When two codes start
        /// at the same index, the one earlier in the supplied list is kept.
        /// </summary>
        public static SortedList<int, ClaimRejectionMessage> GetRejectCodesInMessage(string text, IEnumerable<ClaimRejectionCodeSupportURL> claimRejectionCodeSupportURLs)
        {
            var rejectCodesInMessage = new SortedList<int, ClaimRejectionMessage>();

            foreach (ClaimRejectionCodeSupportURL claimRejectionCodeSupportURL in claimRejectionCodeSupportURLs)
            {
                int index = text.IndexOf(claimRejectionCodeSupportURL.Code, StringComparison.OrdinalIgnoreCase);

                if (index > -1 && !rejectCodesInMessage.ContainsKey(index))
                {
                    rejectCodesInMessage.Add(index, new ClaimRejectionMessage() { Message = claimRejectionCodeSupportURL.Code, URL = claimRejectionCodeSupportURL.URL });
                }
            }

            return rejectCodesInMessage;
        }
    }
}
