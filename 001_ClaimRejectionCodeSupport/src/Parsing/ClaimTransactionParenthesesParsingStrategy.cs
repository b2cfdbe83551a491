/*
 * Treats everything inside the outermost parentheses as the error messages and the text before the
 * first '(' as the description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClaimRejectionCodeSupport.Models;

namespace ClaimRejectionCodeSupport.Parsing
{
    public class ClaimTransactionParenthesesParsingStrategy : IClaimRejectionParsingStrategy
    {
        public IEnumerable<ClaimRejectionParseResult> FindErrorMessages(string text)
        {
            int firstParenthesesIndex = text.IndexOf('(');
            int finalParenthesesIndex = text.LastIndexOf(')');

            if (firstParenthesesIndex != -1 && finalParenthesesIndex != -1 && finalParenthesesIndex > firstParenthesesIndex)
            {
                // For "Denied (A1, B2)" the '(' is at 7 and the last ')' is at 14, which gives
                // Substring(8, 6) = "A1, B2". Text after the last ')' is kept only in
                // OriginalText.
                string errorMessages = text.Substring(firstParenthesesIndex + 1, finalParenthesesIndex - firstParenthesesIndex - 1);

                return new ClaimRejectionParseResult[] { new ClaimRejectionParseResult() { OriginalText = text, Description = text.Substring(0, firstParenthesesIndex), ErrorMessages = errorMessages } };
            }

            return Enumerable.Empty<ClaimRejectionParseResult>();
        }
    }
}
