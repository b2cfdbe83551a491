/*
 * A flat property bag describing one insurance company: address, contact, billing codes,
 * clearinghouse payer and electronic-claim settings. Most optional settings are nullable so that
 * not supplied can be told apart from false or 0, while a few, such as EClaimsAccepts,
 * BillSecondaryInsurance and the two billing form IDs, are plain values that read false or 0 when
 * never assigned. It has no behavior; InsurancePolicyDto embeds it as its InsuranceCompany.
 */
using ClaimRejectionCodeSupport.Models;
using Newtonsoft.Json;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Insurance
{
    public class InsuranceCompanyDto
    {
        public int InsuranceCompanyID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }

        public string ContactPrefix { get; set; }
        public string ContactFirstName { get; set; }
        public string ContactMiddleName { get; set; }
        public string ContactLastName { get; set; }
        public string ContactSuffix { get; set; }
        public string Phone { get; set; }
        public string PhoneExt { get; set; }
        public string Fax { get; set; }
        public string FaxExt { get; set; }

        public string InsuranceProgramCode { get; set; }
        /// <summary>
        /// Null here means no practice was supplied; null and 0 stay distinct for every int? in
        /// this class.
        /// </summary>
        public int? PracticeID { get; set; }
        public int? ReferringProviderNumberTypeID { get; set; }
        public int? ProviderNumberTypeID { get; set; }
        public int? GroupNumberTypeID { get; set; }
        public int? LocalUseProviderNumberTypeID { get; set; }
        public string HCFADiagnosisReferenceFormatCode { get; set; }
        public string HCFASameAsInsuredFormatCode { get; set; }
        public string EDIPayerNumber { get; set; }
        public string Notes { get; set; }
        public string ReviewCode { get; set; }
        public int? ClearinghousePayerID { get; set; }
        public string ClearinghousePayerDisplayName { get; set; }
        /// <summary>
        /// Typed int? rather than bool?, so values other than 0 and 1 can be stored.
        /// </summary>
        public int? IsGovernment { get; set; }
        public string StateSpecific { get; set; }
        public string ApprovalStatus { get; set; }
        public bool? Deletable { get; set; }
        public string CreatorPractice { get; set; }
        public int? CreatedPracticeID { get; set; }

        public bool? EClaimsRequiresEnrollment { get; set; }
        public bool? EClaimsRequiresAuthorization { get; set; }
        public bool? EClaimsPaperOnly { get; set; }
        public int? EClaimsResponseLevel { get; set; }
        /// <summary>
        /// Not nullable: an instance built without this value reports false, the same as an
        /// explicit no.
        /// </summary>
        public bool EClaimsAccepts { get; set; }
        public int? EClaimsEnrollmentStatusID { get; set; }
        public bool? EClaimsDisable { get; set; }

        public bool? UseSecondaryElectronicBilling { get; set; }
        public bool? UseCoordinationOfBenefits { get; set; }
        public bool? ExcludePatientPayment { get; set; }

        public int? NorvavoInsuranceCompanyID { get; set; }
        public bool BillSecondaryInsurance { get; set; }
        /// <summary>
        /// Defaults to 0 when not set; the class itself does not check that the ID names a real
        /// form.
        /// </summary>
        public int BillingFormID { get; set; }
        public int SecondaryPrecedenceBillingFormID { get; set; }
        public string DefaultAdjustmentCode { get; set; }

        public int? AcceptAssignment { get; set; }
        public bool? SupportsPatientEligibilityRequests { get; set; }

        public bool? UseFacilityID { get; set; }

        public string AnesthesiaType { get; set; }

        /// <summary>
        /// Stands apart from ClearinghousePayerID; nothing in this class ties the two together.
        /// </summary>
        public int? ClearinghouseID { get; set; }
    }
}
