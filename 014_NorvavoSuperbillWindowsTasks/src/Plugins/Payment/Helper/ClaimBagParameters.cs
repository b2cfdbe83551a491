/*
 * Names the keys of claim bag values as string constants, so every user refers to a key through
 * one spelling instead of repeating literals.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    class ClaimBagParameters
    {
        /// <summary>
        /// Flag keys come first, then identifier keys, then the charge; each value is spelled the
        /// same as its constant's name.
        /// </summary>
        public const string IsVoided = "IsVoided";
        public const string IsSettled = "IsSettled";
        public const string HasNextInstitutionalPayer = "HasNextInstitutionalPayer";
        public const string HasPayments = "HasPayments";
        public const string CopayNeeded = "CopayNeeded";
        public const string NonCurrentPaymentAdjustments = "NonCurrentPaymentAdjustments";
        public const string ExternalAdjustments = "ExternalAdjustments";

        public const string EncounterID = "EncounterID";
        public const string ClaimID = "ClaimID";

        public const string PatientID = "PatientID";
        public const string PatientName = "PatientName";
        public const string ProcedureCode = "ProcedureCode";

        public const string CurrentCharge = "CurrentCharge";
    }
}
