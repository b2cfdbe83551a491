/*
 * Describes one insurance policy with its insured party, adjuster, plan and company details
 * flattened into a single object, plus an optional nested InsuranceCompanyDto. The class has no
 * constructor or logic, so InsuranceCompany and other reference fields start null, while amounts,
 * IDs and flags start at 0 or false. Plan and company fields here are kept side by side with the
 * nested object, and nothing in the class keeps them in step.
 */
using System;
using ClaimRejectionCodeSupport.Models;
using Newtonsoft.Json;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Insurance
{
    public class InsurancePolicyDto
    {
        public int PracticeID { get; set; }
        public int InsurancePolicyID { get; set; }
        public int InsuranceCompanyPlanID { get; set; }
        public int InsuranceCompanyID { get; set; }
        public int PatientCaseID { get; set; }
        public int PatientID { get; set; }
        /// <summary>
        /// A plain int with no range check; 0 is both the default and a value a caller could set.
        /// </summary>
        public int Precedence { get; set; }
        public string PolicyNumber { get; set; }
        public string GroupNumber { get; set; }
        /// <summary>
        /// Copay and Deductible are non-nullable decimals, so an unset amount reads as 0 and cannot
        /// be told from a real zero.
        /// </summary>
        public decimal Copay { get; set; }
        public decimal Deductible { get; set; }
        /// <summary>
        /// Nullable dates, so a missing date stays distinct from any real date, including
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? PolicyStartDate { get; set; }
        public DateTime? PolicyEndDate { get; set; }
        public bool CardOnFile { get; set; }
        public string RELATIONTOINSURED { get; set; }
        public string INSUREDPrefix { get; set; }
        public string INSUREDFirstName { get; set; }
        public string INSUREDMiddleName { get; set; }
        public string INSUREDLastName { get; set; }
        public string INSUREDSuffix { get; set; }
        public string INSUREDSSN { get; set; }
        public DateTime? INSUREDDOB { get; set; }
        public bool INSUREDTHROUGHEMPLOYER { get; set; }
        public string INSUREDEMPLOYER { get; set; }
        public string INSUREDGender { get; set; }
        public string INSUREDAddressLine1 { get; set; }
        public string INSUREDAddressLine2 { get; set; }
        public string INSUREDCity { get; set; }
        public string INSUREDState { get; set; }
        public string INSUREDCountry { get; set; }
        public string INSUREDZipCode { get; set; }
        public string INSUREDPhone { get; set; }
        public string INSUREDPhoneExt { get; set; }
        public string DependentPolicyNumber { get; set; }
        public string Notes { get; set; }

        public string AdjusterPrefix { get; set; }
        public string AdjusterFirstName { get; set; }
        public string AdjusterMiddleName { get; set; }
        public string AdjusterLastName { get; set; }
        public string AdjusterSuffix { get; set; }
        /// <summary>
        /// Phone, PhoneExt, Fax and FaxExt follow the adjuster names; the plan's phone is held
        /// separately in Phone1 and PhoneExt1.
        /// </summary>
        public string Phone { get; set; }
        public string PhoneExt { get; set; }
        public string Fax { get; set; }
        public string FaxExt { get; set; }

        // InsuranceCompanyPlan properties
        public int? InsuranceProgramTypeID { get; set; }
        public string PlanName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
        public string Phone1 { get; set; }
        public string PhoneExt1 { get; set; }

        // InsuranceCompany properties
        public string InsuranceCompanyName { get; set; }
        public string InsuranceProgramCode { get; set; }

        public bool Active { get; set; }
        public bool? Deletable { get; set; }

        public string GroupName { get; set; }
        public string ReleaseOfInformation { get; set; }

        /// <summary>
        /// Null unless a caller sets it; InsuranceCompanyID and InsuranceCompanyName above may
        /// disagree with the values inside it.
        /// </summary>
        public InsuranceCompanyDto InsuranceCompany { get; set; }
    }
}
