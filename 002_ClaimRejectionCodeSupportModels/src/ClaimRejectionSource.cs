/*
 * Identifies the source a claim rejection was taken from.
 */
namespace ClaimRejectionCodeSupport.Models
{
    public enum ClaimRejectionSource
    {
        ClaimTransaction = 0,
        ClearinghouseReport = 1,
        /// <summary>
        /// The leading underscore is required because a C# identifier cannot begin with a digit.
        /// </summary>
        _277 = 2
    }
}
