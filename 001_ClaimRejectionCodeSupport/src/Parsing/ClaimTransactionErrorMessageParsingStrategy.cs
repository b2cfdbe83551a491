/*
 * Splits claim transaction text on the literal "Error Message:", giving the text before it as the
 * description and the text after it as the error messages, without the marker.
 */
using ClaimRejectionCodeSupport.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClaimRejectionCodeSupport.Parsing
{
    public class ClaimTransactionErrorMessageParsingStrategy : IClaimRejectionParsingStrategy
    {
        public IEnumerable<ClaimRejectionParseResult> FindErrorMessages(string text)
        {
            string[] sections = text.Split(new string[] { "Error Message:" }, StringSplitOptions.RemoveEmptyEntries);

            // Exactly two pieces are needed, so a marker at the very start or end, or one that
            // appears twice, gives no result.
            if (sections.Length == 2)
            {
                return new ClaimRejectionParseResult[] { new ClaimRejectionParseResult() { OriginalText = text, Description = sections[0], ErrorMessages = sections[1] } };
            }

            return Enumerable.Empty<ClaimRejectionParseResult>();
        }
    }
}
