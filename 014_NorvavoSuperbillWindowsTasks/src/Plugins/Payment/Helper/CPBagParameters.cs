/*
 * Defines string constants used as named keys, each constant's text equal to its own name. With no
 * access modifier, the class is internal to its assembly and has no members besides these
 * constants.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    class CPBagParameters
    {
        /// <summary>
        /// Several of these texts also appear in CPLVBagParameters, PDPBagParameters and
        /// DPBagParameters, and equal constant strings cannot be told apart once used as keys.
        /// </summary>
        public const string HasReversal = "HasReversal";
        public const string IsDenial = "IsDenial";
        public const string IsEncounterDenial = "IsEncounterDenial";
        public const string OriginalCharge = "OriginalCharge";
        public const string Allowed = "Allowed";
        public const string Stage = "Stage";
        public const string IsUnknown = "IsUnknown";
        public const string HasCrossover = "HasCrossover";
        public const string HasPayments = "HasPayments";
        public const string SumPayments = "SumPayments";
        public const string HasCopayNeededInfo = "HasCopayNeededInfo";
        public const string CopayNeeded = "CopayNeeded";
        public const string HasContractualAdjustments = "HasContractualAdjustments";
        public const string ContractualAdjustments = "ContractualAdjustments";
        public const string NextPayerAction = "NextPayerAction";
        public const string UnappliedAmount = "UnappliedAmount";
        public const string IsError = "IsError";
        public const string ClaimPaidTrackingEnabled = "ClaimPaidTrackingEnabled";
        public const string ClaimPaidUnappliedAmount = "ClaimPaidUnappliedAmount";
    }
}
