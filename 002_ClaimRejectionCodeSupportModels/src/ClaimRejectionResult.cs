/*
 * Serializable result carrying a rejection's original text, description and error messages, plus
 * any message-and-URL pairs attached to it.
 */
using System;
using System.Collections.Generic;

namespace ClaimRejectionCodeSupport.Models
{
    [Serializable]
    public class ClaimRejectionResult
    {
        public string OriginalText { get; set; }
        public string Description { get; set; }
        public string ErrorMessages { get; set; }
        public IEnumerable<ClaimRejectionMessage> ClaimRejectionMessages { get; set; }
    }
}
