/*
 * Keys for the data, result, mode flags and identifiers that an eligibility check task receives.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for EligibilityCheckParameters.
    /// </summary>
    public class EligibilityCheckParameters
    {
        public const string Data = "Data";
        /// <summary>
        /// The stored key is Prepopulated, not the member name.
        /// </summary>
        public const string UseInMemoryInsurancePolicyInfo = "Prepopulated";
        public const string EligibilityCheckResult = "EligibilityCheckResult";
        public const string Editing = "Editing";
        /// <summary>
        /// The stored key is Unique.
        /// </summary>
        public const string UniqueID = "Unique";
        public const string PracticeID = "PracticeID";
        public const string PatientID = "PatientID";        
    }
}
