/*
 * Holds mutable data about ignoring adjustments: a contractual-adjustment total, a flag, one code
 * and a map of code lists. Neither reference property ever returns null; each falls back to an
 * empty string or an empty dictionary.
 */
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    public class IgnoreAdjustmentData
    {
        private string _ignoredAdjustmentCode;
        private Dictionary<string, List<string>> _ignoredAdjustmentCodes;

        public int TotalContractualAdjustments { get; set; }

        public bool IgnoreAdjustment { get; set; }

        public string IgnoredAdjustmentCode
        {
            get
            {
                if (this._ignoredAdjustmentCode != null)
                {
                    return this._ignoredAdjustmentCode;
                }
                return "";
            }
            set
            {
                this._ignoredAdjustmentCode = value;
            }
        }

        /// <summary>
        /// While unset, every read builds a new dictionary that is never stored, so entries added
        /// to it are dropped; assign a dictionary through the setter first.
        /// </summary>
        public Dictionary<string,List<string>> IgnoredAdjustmentCodes {
            get {
                if (this._ignoredAdjustmentCodes != null){
                    return this._ignoredAdjustmentCodes;
                }
                return new Dictionary<string,List<string>>();
            }
            set{
                this._ignoredAdjustmentCodes = value;
            }
        }
    }
}
