/*
 * Describes one patient case: its flags for accident, employment, pregnancy and similar
 * conditions, referral and payer details, primary and secondary insurance summaries, and the full
 * list of its insurance policies. Almost every field is nullable so a partial case can be carried;
 * the constructor only makes sure the policy list starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Insurance;
using Newtonsoft.Json;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Patient
{
    [Serializable]
    public class PatientCaseDto
    {
        public PatientCaseDto()
        {
            // Starting with an empty list lets callers add policies without a null check; the
            // setter is public, so a caller can still replace the list or set it to null.
            InsurancePolicies = new List<InsurancePolicyDto>();
        }

        public int? PatientCaseID { get; set; }
        public int? PracticeID { get; set; }
        public int? PatientID { get; set; }
        public bool? Active { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public int? ReferringPhysicianID { get; set; }
        public string ReferringPhysicianDisplayName { get; set; }
        public bool? AutoAccidentRelatedFlag { get; set; }
        public string AutoAccidentRelatedState { get; set; }
        public bool? AbuseRelatedFlag { get; set; }
        public bool? HomeboundRelatedFlag { get; set; }
        public bool? EmergencyRelated { get; set; }
        public bool? EmploymentRelatedFlag { get; set; }
        public bool? OtherAccidentRelatedFlag { get; set; }
        public bool? PregnancyRelatedFlag { get; set; }

        public bool? EPSDTFlag { get; set; }
        public int? EPSDTCodeID { get; set; }
        public bool? FamilyPlanningFlag { get; set; }
        public bool? ShowExpiredInsurancePolicies { get; set; }
        public int? WorkersCompContactInfoID { get; set; }
        public string WorkersCompOfficeName { get; set; }
        public int? PayerScenarioID { get; set; }
        public string PayerScenarioName { get; set; }

        /// <summary>
        /// These summary fields are stored separately from InsurancePolicies; nothing in this class
        /// derives them from the list or keeps the two in step.
        /// </summary>
        public string PrimaryInsuranceName { get; set; }
        public string PrimaryPolicyNumber { get; set; }
        public DateTime? PrimaryStartDate { get; set; }
        public DateTime? PrimaryEndDate { get; set; }

        public string SecondaryInsuranceName { get; set; }
        public string SecondaryPolicyNumber { get; set; }
        public DateTime? SecondaryStartDate { get; set; }
        public DateTime? SecondaryEndDate { get; set; }

        public string CaseNumber { get; set; }
        /// <summary>
        /// One of the few non-nullable fields, so it reads false when not supplied.
        /// </summary>
        public bool StatementActive { get; set; }
        public bool? Deletable { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }

        public IList<InsurancePolicyDto> InsurancePolicies { get; set; }
    }
}
