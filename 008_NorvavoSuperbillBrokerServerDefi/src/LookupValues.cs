using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    // IDs and codes of the broker's lookup tables that the tasks compare with or write into rows.

    /// <summary>
    /// CUSTOMER.PartnerID of a partner-owned customer; 1 is a customer of no partner.
    /// </summary>
    public enum PartnerType
    {
        RelayHealth = 2
    }

    /// <summary>
    /// PRACTICE.EhrDataMigrationStatus; 0 is a practice with no migration.
    /// </summary>
    public enum EhrMigrationStatus
    {
        Migrating = 1
    }

    /// <summary>
    /// BillingNumberInsuranceScopeID of a group number: every insurer, one company or one plan.
    /// </summary>
    public enum BillingNumberInsuranceScopeType
    {
        None = 1,
        InsuranceCompany = 2,
        InsurancePlan = 3
    }

    /// <summary>
    /// The same BillingNumberInsuranceScopeID values as the provider-number screens name them.
    /// </summary>
    public enum BillingNumberInsuranceScopeTypes
    {
        AllInsurances = 1,
        CompanySpecific = 2,
        PlanSpecific = 3
    }

    /// <summary>
    /// BillingNumberInsuranceScopeID of a provider number used only for secondary insurance payments.
    /// </summary>
    public enum ProviderNumberInsuranceScope
    {
        SecondaryInsurancePayments = 4
    }

    /// <summary>
    /// AttachConditionsTypeID of a group number.
    /// </summary>
    public enum AttachConditionsType
    {
        PracticeOrServiceLocation = 1
    }

    /// <summary>
    /// AttachConditionsTypeID of a provider number.
    /// </summary>
    public enum ProviderNumberAttachConditions
    {
        IndividualOrNPI = 2
    }

    /// <summary>
    /// DocumentTypeID of a document uploaded from a file, which the document lists read as the
    /// task's DocumentType.File (a scan is 1).
    /// </summary>
    public enum DMSDocumentType
    {
        Patient = 2
    }

    /// <summary>
    /// DocumentStatusTypeID of a document; a new document keeps this status until it is uploaded.
    /// </summary>
    public enum DocumentStatusType
    {
        AttachedUploadFailed = 1
    }

    /// <summary>
    /// PRACTICE.EClaimsEnrollmentStatusId.
    /// </summary>
    public enum EClaimsEnrollmentStatusCode
    {
        NotEnrolled = 1
    }

    /// <summary>
    /// The same IDs under the name the encounters home uses; 2 is a completed enrollment (the
    /// claim browser compares with it too).
    /// </summary>
    public enum eClaimsEnrollmentStatus
    {
        Completed = 2
    }

    /// <summary>
    /// Where a patient note goes; CreatePatientJournalNote takes the sum of the flags.
    /// </summary>
    [Flags]
    public enum NoteType
    {
        None = 0,
        Patient = 1,
        Statement = 2
    }

    /// <summary>
    /// Patient financial reports; numbered after ReportType, as both list in one print menu.
    /// </summary>
    public enum FinancialReportType
    {
        PatientTransactionDetail = 12,
        PatientBalanceDetail = 13,
        PatientStatement = 14
    }

    /// <summary>
    /// ReportId of a report the report viewer opens.
    /// </summary>
    public enum SBCoReportType
    {
        PatientStatement = 1
    }

    /// <summary>
    /// AppointmentResourceTypeID of a scheduled resource.
    /// </summary>
    public enum AppointmentResourceType
    {
        Doctor = 1
    }

    /// <summary>
    /// ResponseType of a clearinghouse report: its ClearinghouseResponseType.
    /// </summary>
    public enum FileType
    {
        MoveReport = (int)ClearinghouseResponseType.PatientStatementMoveReport,
        CASSReport = (int)ClearinghouseResponseType.PatientStatementCASSReport,
        X12_835 = (int)ClearinghouseResponseType.ERAExplanationOfProviderPaymentANSI
    }

    /// <summary>
    /// ClaimTypeID values (ClaimType) under the name an encounter screen uses.
    /// </summary>
    public enum EncounterClaimType
    {
        HCFA1500 = (int)ClaimType.Professional
    }

    /// <summary>
    /// ClaimTypeID values under the name the encounter code check uses.
    /// </summary>
    public enum ClaimTypeID
    {
        UB04 = (int)ClaimType.Institutional
    }

    /// <summary>
    /// Column of the claim count result set of claim printing.
    /// </summary>
    public enum PrintingClaimCountResultSetColumns
    {
        cnt = 0
    }

    /// <summary>
    /// Claim buckets a claim browser opens on (its bucket filter ID); 0 is no bucket.
    /// </summary>
    public enum ClaimBrowserState
    {
        ReadyToSubmit = 1,
        RejectedClaim = 2,
        DeniedClaim = 3,
        NoResponseClaim = 4
    }

    public static class ClaimStatusFilter
    {
        public const int Rejected = (int)ClaimBrowserState.RejectedClaim;
        public const int Denied = (int)ClaimBrowserState.DeniedClaim;
        public const int PendingPayer = 5;
    }

    public static class SuperbillEnumerations
    {
        public enum AssignedClaimStatus
        {
            Rejected = (int)ClaimBrowserState.RejectedClaim,
            Denied = (int)ClaimBrowserState.DeniedClaim,
            NoResponse = (int)ClaimBrowserState.NoResponseClaim
        }
    }

    /// <summary>
    /// PayerTypeCode of a payment.
    /// </summary>
    public static class PaymentPayerType
    {
        public const string InsuranceCode = "I";
        public const string PatientCode = "P";
        public const string OtherCode = "O";
    }
}

namespace Norvavo.Superbill
{
    using Norvavo.Superbill.BrokerServer.Definition;

    /// <summary>
    /// ClaimTypeID values (ClaimType) under the names the encounter views use; these files see
    /// only this namespace.
    /// </summary>
    public enum ClaimTypeEnum
    {
        CMS1500 = (int)ClaimType.Professional
    }

    public enum EncounterClaimTypeEnum
    {
        Professional = (int)ClaimType.Professional,
        Institutional = (int)ClaimType.Institutional
    }
}
