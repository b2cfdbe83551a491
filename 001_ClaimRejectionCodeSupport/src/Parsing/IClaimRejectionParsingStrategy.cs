/*
 * Contract for one report format's parser, and the implementations here return null or an empty
 * sequence when the text is not in their format.
 */
using ClaimRejectionCodeSupport.Models;
using System.Collections.Generic;

namespace ClaimRejectionCodeSupport.Parsing
{
    interface IClaimRejectionParsingStrategy
    {
        IEnumerable<ClaimRejectionParseResult> FindErrorMessages(string text);
    }
}
