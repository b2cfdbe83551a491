using System;

namespace ClaimRejectionCodeSupport.Models
{
    /// <summary>
    /// This represents a claim rejection message, which these days
    /// usually consists of a piece of text and a URL to a webpage 
    /// containing further information.
    /// </summary>
    [Serializable]
    public class ClaimRejectionMessage
    {
        /// <summary>
        /// Message and URL are independent; either may be null, so callers should check before
        /// rendering a link.
        /// </summary>
        public string Message { get; set; }
        public string URL { get; set; }
    }
}
