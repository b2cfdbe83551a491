/*
 * Eligibility check outcomes valued 0 to 6, followed by alias names that reuse those values.
 */
using System.Web;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
    public enum EligibilityStatus
    {
        /// <summary>
        /// Zero, so an unset status field reads as Unknown.
        /// </summary>
        Unknown = 0,
        Eligible = 1,
        Ineligible = 2,
        SelfPay = 3,
        PayerNotSupported = 4,
        MultipleStatus = 5,
        ErrorReturnedFromPayer = 6,
        // The other names the encounter screens give these statuses.
        EligibilityStatusNotDetermined = Unknown,
        EligibilityCannotBeDetermined = Unknown,
        /// <summary>
        /// Because aliases share values, Enum.ToString on a status may return either name.
        /// </summary>
        NotEligible = Ineligible,
        PatientIsNotEligible = Ineligible,
        EligibilityCheckNotSupported = PayerNotSupported
    }
}
