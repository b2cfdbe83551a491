/*
 * Serializable record linking a rejection code to a support URL, identified by an integer ID.
 */
using System;

namespace ClaimRejectionCodeSupport.Models
{
    [Serializable]
    public class ClaimRejectionCodeSupportURL
    {
        public int ClaimRejectionCodeSupportUrlID { get; set; }
        public string Code { get; set; }
        public string URL { get; set; }
    }
}
