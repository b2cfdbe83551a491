/*
 * Declares enumerations for list filters, search-query domains, statuses and record kinds. Members
 * with a display label carry an EnumDescription text, and members listed after the labelled ones
 * usually carry none. Some enums give one number several names, and some pairs of enums reuse a
 * member name with a different number, so convert between enums by name and compare values rather
 * than names. Where an enum names zero, that member is what an unassigned field or default(T)
 * holds; where it does not, such a field holds an unnamed value.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Filter on the active state of a record.
    /// </summary>
    public enum ActiveFilterType
    {
        /// <summary>
        /// All is -1 here, not 0 as in the search-domain enums, leaving Inactive at 0 and Active at
        /// 1; a field never assigned therefore reads as Inactive, not All.
        /// </summary>
        [EnumDescription("All")]
        All = -1,
        [EnumDescription("Inactive")]
        Inactive = 0,
        [EnumDescription("Active")]
        Active = 1,
        /// <summary>
        /// ActiveFilterAll (2) is a separate value from All (-1) despite the name, and neither it
        /// nor ActiveOnly (3) carries an EnumDescription label.
        /// </summary>
        ActiveFilterAll = 2,
        ActiveOnly = 3
    }

    /// <summary>
    /// Used to filter lists of appointments.
    /// </summary>
    public enum AppointmentType
    {
        /// <summary>
        /// For all types of appointments
        /// </summary>
        [EnumDescription("All")]
        All = 0,
        /// <summary>
        /// For other appointments, not related to a patient or encounter
        /// </summary>
        [EnumDescription("Other")]
        Other = 1,
        /// <summary>
        /// For patients only
        /// </summary>
        [EnumDescription("Patient")]
        Patient = 2,
        /// <summary>
        /// Both, Appointment, NotSet and Visit (3 to 6) carry no label; NotSet is a named value of
        /// its own, while the zero default is All.
        /// </summary>
        Both = 3,
        Appointment = 4,
        NotSet = 5,
        Visit = 6
    }

    /// <summary>
    /// Search query domains for AppointmentReasonSearchQuery.
    /// </summary>
    public enum AppointmentReasonSearchQueryDomain
    {
        /// <summary>
        /// Labels differ from member names here: DurationMinutes shows as "Duration" and
        /// ResourceCount as "# of Resources", so Enum.Parse accepts the member name but not the
        /// label text.
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        Name = 1,
        [EnumDescription("Duration")]
        DurationMinutes = 2,
        [EnumDescription("# of Resources")]
        ResourceCount = 3,
        [EnumDescription("Description")]
        Description = 4
    }

    /// <summary>
    /// Search query domains for AppointmentSearchQuery.
    /// </summary>
    public enum AppointmentSearchQueryDomain
    {
        /// <summary>
        /// All = 0 means an unassigned domain field equals All. Members 1 to 8 carry labels;
        /// TicketNumber is shown as "Ticket #" and Resource as "Resources".
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Patient")]
        Patient = 1,
        [EnumDescription("Subject")]
        Subject = 2,
        [EnumDescription("Location")]
        Location = 3,
        [EnumDescription("Notes")]
        Notes = 4,
        [EnumDescription("Resources")]
        Resource = 5,
        [EnumDescription("Reason")]
        Reason = 6,
        [EnumDescription("Status")]
        Status = 7,
        [EnumDescription("Ticket #")]
        TicketNumber = 8,
        /// <summary>
        /// Id (9) and AppointmentID (10) are distinct values, so a switch must handle each; Default
        /// is the named value 11, not the zero default, which is All.
        /// </summary>
        Id = 9,
        AppointmentID = 10,
        Default = 11
    }

    /// <summary>
    /// Search query domains for AttorneySearchQuery.
    /// </summary>
    public enum AttorneySearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        Name = 1,
        [EnumDescription("Address")]
        Address = 2,
        [EnumDescription("Phone")]
        Phone = 3
    }

    /// <summary>
    /// Filter for combobox 
    /// </summary>
    public enum DoctorFilterType
    {
        /// <summary>
        /// show all 
        /// </summary>
        [EnumDescription("All")]
        All = -1,
        /// <summary>
        /// show internal
        /// </summary>
        [EnumDescription("Internal Providers")]
        Internal = 0,
        /// <summary>
        /// show external
        /// </summary>
        [EnumDescription("External Providers")]
        External = 1,
        /// <summary>
        /// Unlabelled filters follow with gaps: 4, 10, 11 and 14 to 16 name no member, so casting
        /// one of those numbers gives a DoctorFilterType that Enum.IsDefined rejects.
        /// </summary>
        Anyone = 2,
        IndividualOnly = 3,
        None = 5,
        OnlyRenderingProviders = 6,
        Primary = 7,
        ReferringOnly = 8,
        AnyProvider = 9,
        Referring = 12,
        AllRendering = 13,
        SuperbillOnly = 17,
        // The kind of a provider record: its External flag, 0 for the practice's own and 1 for a
        // referring physician (a new provider's flag is set from it, and read back into it).
        Provider = Internal,
        /// <summary>
        /// Each alias is the same number as its target, so Doctor == Internal holds, and ToString
        /// on 0 may print any of Internal, Provider, Doctor or InternalProvider (likewise 1 for the
        /// External names). Compare values rather than names; a switch cannot list an alias beside
        /// its target, since that is a duplicate case label.
        /// </summary>
        Doctor = Internal,
        InternalProvider = Internal,
        ReferringProvider = External,
        Referral = External,
        ReferringPhysician = External
    }

    /// <summary>
    /// No labels here; DoctorName (1) and Name (4) are distinct domains despite the similar names.
    /// </summary>
    public enum DoctorSearchQueryDomain
    {
        All = 0,
        DoctorName = 1,
        DoctorSSN = 2,
        DoctorUPIN = 3,
        Name = 4
    }

    /// <summary>
    /// Values start at 1 and skip 3, so an unassigned BusinessRuleFormType holds 0 and a cast from
    /// 3 gives no member; only 2 has two names.
    /// </summary>
    public enum BusinessRuleFormType
    {
        Claim = 1
       , Appointment = 2
       // The appointments' encounter forms, which the printing controller prints as Appointment.
       , AppointmentDocument = Appointment
       , EncounterForm = 4
       , ReceivePayment = 5
       , ClaimForm = 6
       , PatientEncounter = 7
    }

    public enum CapitatedAccountSearchQueryDomain
    {
        All = 0,
        CapitatedAccountID = 1,
        CapitatedAccountName = 2
    }

    /// <summary>
    /// Types of credit cards supported.  DO NOT CHANGE VALUES.
    /// </summary>
    public enum CreditCardType
    {
        /// <summary>
        /// Visa card.
        /// </summary>
        Visa = 1,
        /// <summary>
        /// MasterCard.
        /// </summary>
        Mastercard = 2,
        /// <summary>
        /// AmericanExpress.
        /// </summary>
        AmericanExpress = 3,
        /// <summary>
        /// Discover
        /// </summary>
        Discover = 4,
        /// <summary>
        /// Not recognized
        /// </summary>
        Unknown = 5
    }

    /// <summary>
    /// The only member is PaymentRecord = 1, so an unassigned CategoryRecordType holds 0, which
    /// names nothing.
    /// </summary>
    public enum CategoryRecordType
    {
        [EnumDescription("Payment Record")]
        PaymentRecord = 1
    }

    /// <summary>
    /// Default is 0 and so also the value of an unassigned filter; Sent (1) and SentMessage (5) are
    /// distinct values.
    /// </summary>
    public enum ConversationStateFilter
    {
        Default = 0,
        Sent = 1,
        Flagged = 2,
        Archived = 3,
        NoConversationState = 4,
        SentMessage = 5,
        Open = 6
    }

    /// <summary>
    /// Search query domains for AdjustmentSearchQuery.
    /// </summary>
    public enum AdjustmentSearchQueryDomain
    {
        /// <summary>
        /// AdjustmentCode is labelled "Code"; Enum.Parse needs the member name, not the label.
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Code")]
        AdjustmentCode = 1,
        [EnumDescription("Description")]
        Description = 2
    }

    /// <summary>
    /// Search query domains for CategorySearchQuery.
    /// </summary>
    public enum CategorySearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        CategoryName = 1,
        [EnumDescription("Description")]
        Description = 2,
        [EnumDescription("Record Type")]
        RecordTypeName = 3
    }

    /// <summary>
    /// Numbered 1 to 10 with no zero member, so an unassigned ClaimResponseStatus holds 0, which
    /// Enum.IsDefined rejects. Rejected, acknowledged and unknown each exist for both clearinghouse
    /// and payer, but the numbers are not paired: AcknowledgedByClearinghouse is 3 and
    /// AcknowledgedByPayer is 6.
    /// </summary>
    public enum ClaimResponseStatus
    {
        RejectedAtNorvavo = 1
        , SentToClearinghouse = 2
        , AcknowledgedByClearinghouse = 3
        , RejectedAtClearinghouse = 4
        , RejectedAtPayer = 5
        , AcknowledgedByPayer = 6
        , Paid = 7
        , Denied = 8
        , UnknownByClearinghouse = 9
        , UnknownByPayer = 10
    }

    public enum ClaimSearchQueryParameter
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Encounter ID")]
        EncounterID = 1,
        [EnumDescription("Claim ID")]
        ClaimID = 2,
        [EnumDescription("Service Date")]
        DateOfService = 3,
        [EnumDescription("Procedure")]
        ProcedureCode = 4,
        [EnumDescription("Patient Name")]
        PatientName = 5,
        [EnumDescription("Patient ID")]
        PatientID = 6,
        [EnumDescription("Billed To")]
        AssignedToDisplayName = 7,
        [EnumDescription("Clearinghouse Tracking #")]
        ClearinghouseTrackingNumber = 8,
        [EnumDescription("Payer Tracking #")]
        PayerTrackingNumber = 9,
        [EnumDescription("Issue Type")]
        IssueType = 10,
        [EnumDescription("Billed As")]
        PayerType = 11,
        /// <summary>
        /// EncounterIssue (12) and EligibilityIssueTypeID (13) carry no label, and EncounterIssue
        /// is a value apart from the labelled IssueType (10).
        /// </summary>
        EncounterIssue = 12,
        EligibilityIssueTypeID = 13
    }

    /// <summary>
    /// ReadyForInsurance is 0, so an unassigned ClaimStatus reads as ReadyForInsurance rather than
    /// Any (5).
    /// </summary>
    public enum ClaimStatus
    {
        ReadyForInsurance = 0
        , ReadyForInsuranceElectronicOnly = 1
        , ReadyForPatient = 2
        , Completed = 3
        , Pending = 4
        , Any = 5
    }

    /// <summary>
    /// Types of professional/institutional claims supported by Norvavo.  DO NOT CHANGE VALUES.
    /// </summary>
    public enum ClaimType
    {
        /// <summary>
        /// Professional is 0 and therefore the value of an unassigned ClaimType.
        /// </summary>
        Professional = 0,
        Institutional = 1
    }

    /// <summary>
    /// Search query domains for ClearinghouseConnectionSearchQuery.
    /// </summary>
    public enum ClearinghouseConnectionSearchQueryDomain
    {
        /// <summary>
        /// Labels differ from member names in wording and case: SubmitterEtin shows as
        /// "SubmitterETIN" and ClearinghouseConnectionID as "ID", so match on the member, not the
        /// text.
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        ClearinghouseConnectionID = 1,
        [EnumDescription("SubmitterETIN")]
        SubmitterEtin = 2,
        [EnumDescription("Submitter Name")]
        SubmitterName = 3,
        [EnumDescription("Submitter Contact Name")]
        SubmitterContactName = 4,
        [EnumDescription("Submitter Contact Phone")]
        SubmitterContactPhone = 5,
        [EnumDescription("Submitter Contact Email")]
        SubmitterContactEmail = 6,
        [EnumDescription("SumitterContactFax")]
        SubmitterContactFax = 7,
        [EnumDescription("Receiver Name")]
        ReceiverName = 8,
        [EnumDescription("Connection Name")]
        ClearinghouseConnectionName = 9,
        [EnumDescription("ReceiverETIN")]
        ReceiverEtin = 10,
        [EnumDescription("Claim Login")]
        ClaimLogin = 11,
        [EnumDescription("Claim Password")]
        ClaimPassword = 12,
        [EnumDescription("Notes")]
        Notes = 13
    }

    /// <summary>
    /// Search query domains for AdministratorClearinghousePayerSearchQuery.
    /// </summary>
    public enum ClearinghousePayerSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        ClearinghousePayerID = 1,
        [EnumDescription("Payer ID")]
        PayerNumber = 2,
        [EnumDescription("Payer Name")]
        Name = 3,
        [EnumDescription("Clearinghouse")]
        Clearinghouse = 4,
        [EnumDescription("State Scope")]
        StateSpecific = 5,
        [EnumDescription("Enrollment Required")]
        IsEnrollmentRequired = 6,
        [EnumDescription("Provider ID Required")]
        IsProviderIdRequired = 7,
        [EnumDescription("Test Required")]
        IsTestRequired = 8,
        [EnumDescription("Payer Type")]
        PayerType = 9,
        [EnumDescription("Participating")]
        IsParticipating = 10
    }

    /// <summary>
    /// Search query domains for ClearinghousePayerSelectorSearchQuery.
    /// </summary>
    public enum ClearinghousePayerSelectorQueryDomain
    {
        /// <summary>
        /// Names repeat those of ClearinghousePayerSearchQueryDomain, but the numbers do not:
        /// StateSpecific is 4 here and 5 there, and IsEnrollmentRequired is 5 here and 6 there.
        /// Casting that enum's StateSpecific (5) into this one gives IsEnrollmentRequired, so
        /// convert by name.
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        ClearinghousePayerID = 1,
        [EnumDescription("Payer ID")]
        PayerNumber = 2,
        [EnumDescription("Payer Name")]
        Name = 3,
        [EnumDescription("State")]
        StateSpecific = 4,
        [EnumDescription("Enrollment Required")]
        IsEnrollmentRequired = 5
    }

    /// <summary>
    /// Combo box options for the ClearinghouseResponse reviewed status
    /// </summary>
    public enum ClearinghouseResponseReviewedStatus
    {
        /// <summary>
        /// All (0), None (3) and Any (4) are three separate values, as are Unreviewed (2) and
        /// OnlyUnReviewed (5); none carries a label.
        /// </summary>
        All = 0,
        Reviewed = 1,
        Unreviewed = 2,
        None = 3,
        Any = 4,
        OnlyUnReviewed = 5
    }

    /// <summary>
    /// Search query domains for ClearinghouseResponseSearchQuery.
    /// </summary>
    public enum ClearinghouseResponseSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        ClearinghouseResponseID = 1,
        [EnumDescription("Source Name")]
        SourceName = 2,
        [EnumDescription("Notes")]
        Notes = 3,
        [EnumDescription("Receive Date")]
        ReceiveDate = 4,
        /// <summary>
        /// AdvancedSearch (5) has no label; in the Admin variant below, 5 is PracticeName, so
        /// casting between the two enums turns one into the other.
        /// </summary>
        AdvancedSearch = 5
    }

    /// <summary>
    /// Search query domains for ClearinghouseResponseSearchQuery.
    /// </summary>
    public enum ClearinghouseResponseSearchQueryDomainAdmin
    {
        /// <summary>
        /// Members 0 to 4 match ClearinghouseResponseSearchQueryDomain by name, number and label;
        /// only 5 differs.
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        ClearinghouseResponseID = 1,
        [EnumDescription("Source Name")]
        SourceName = 2,
        [EnumDescription("Notes")]
        Notes = 3,
        [EnumDescription("Receive Date")]
        ReceiveDate = 4,
        [EnumDescription("Practice Name")]
        PracticeName = 5
    }

    /// <summary>
    /// Values come in bands of ten: 0 to 2 general, 10s claim reports, 20s patient statement
    /// reports, 30s ERA. Each band opens with its Unknown and All member, so a value's band is its
    /// tens digit, e.g. ERAProviderPaymentEFT 35 / 10 = 3, and the band's All member is that digit
    /// times ten plus one, here 31 (AllERA).
    /// </summary>
    public enum ClearinghouseResponseType
    {
        Unknown = 0,
        All = 1,

        UnknownClaim = 10,
        AllClaim = 11,
        ClaimPayerResponseReport = 12,
        ClaimDailyClaimsVerificationStatement = 13,
        ClaimBillingInvoiceConfirmationListing = 14,

        UnknownPatientStatement = 20,
        AllPatientStatement = 21,
        PatientStatementBatchReport = 22,
        PatientStatementMoveReport = 23,
        PatientStatementCASSReport = 24,

        UnknownERA = 30,
        AllERA = 31,
        ERAExplanationOfProviderPaymentImage = 32,
        ERAExplanationOfProviderPaymentANSI = 33,
        ERAExplanationOfProviderPaymentNSF = 34,
        ERAProviderPaymentEFT = 35
    }

    /// <summary>
    /// Search query domains for ClearinghouseResponseTypeSearchQuery.
    /// </summary>
    public enum ClearinghouseResponseTypeSearchQueryDomain
    {
        /// <summary>
        /// Labels cover 0 to 4 and then Claim (10), Total (14) and Clearinghouse (15); 5 to 9 and
        /// 11 to 13 have none. Claim (10) and Claims (11) are distinct values.
        /// </summary>
        [EnumDescription("All")]
        All = 0,
        [EnumDescription("Claim Processing")]
        ClaimProcessing = 1,
        [EnumDescription("Electronic Remittance")]
        ERA = 2,
        [EnumDescription("Patient Statements")]
        PatientStatements = 3,
        [EnumDescription("Other Reports")]
        OtherReports = 4,
        Received = 5,
        Validations = 6,
        Rejected = 7,
        Pending = 8,
        SubmittedTest = 9,
        [EnumDescription("Claims")]
        Claim = 10,
        Claims = 11,
        ElectronicRemittance = 12,
        ClaimAcknowledgementReports = 13,
        /// <summary>
        /// Total and Clearinghouse share the label "All" with All (0), so that text alone does not
        /// tell the three values apart.
        /// </summary>
        [EnumDescription("All")]
        Total = 14,
        [EnumDescription("All")]
        Clearinghouse = 15
    }

    /// <summary>
    /// Search query domains for ContractSearchForReplicationQuery.
    /// </summary>
    public enum ContractSearchForReplicationQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Contract Name")]
        ContractName = 1,
        [EnumDescription("Practice Name")]
        PracticeName = 2
    }

    /// <summary>
    /// Search query domains for ContractSearchQuery.
    /// </summary>
    public enum ContractSearchQueryDomain
    {
        /// <summary>
        /// ContractName is 1 in both contract enums, but 2 means PracticeName in the replication
        /// enum above and ContractDescription here.
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        ContractName = 1,
        [EnumDescription("Description")]
        ContractDescription = 2
    }

    /// <summary>
    /// Search query domains for CustomerSearchQuery.
    /// </summary>
    public enum CustomerSearchQueryDomain
    {
        /// <summary>
        /// ID (1) is a member of its own, separate from All (0); CompanyName is labelled "Name" and
        /// ContactName "Primary Contact".
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        ID = 1,
        [EnumDescription("Name")]
        CompanyName = 2,
        [EnumDescription("Address")]
        Address = 3,
        [EnumDescription("Primary Contact")]
        ContactName = 4,
        [EnumDescription("Phone")]
        ContactPhone = 5,
        [EnumDescription("Type")]
        Type = 6,
        [EnumDescription("Email")]
        ContactEmail = 7
    }

    /// <summary>
    /// Types of DMS operation requests.  DO NOT CHANGE VALUES.
    /// </summary>
    public enum DMSOperation
    {
        /// <summary>
        /// Add is 0, so an unassigned DMSOperation reads as Add.
        /// </summary>
        Add = 0,
        Confirm = 1,
        Retrieve = 2,
        Delete = 3
    }

    /// <summary>
    /// Types of software edition deployments.  DO NOT CHANGE VALUES.
    /// </summary>
    public enum EditionType
    {
        /// <summary>
        /// No member is 0, and 4, 6 and 8 to 11 name nothing; Max (7) is an edition, not an upper
        /// bound, since OpenPM (12) and Suite (13) exceed it.
        /// </summary>
        Complete = 1,
        Plus = 2,
        Basic = 3,
        Trial = 5,
        Max = 7,
        OpenPM = 12,
        Suite = 13
    }

    /// <summary>
    /// Numbered 1 to 13 with no zero; Patient (1) and PatientId (12), and Payment (5) and PaymentId
    /// (11), are distinct record types.
    /// </summary>
    public enum DMSRecordType
    {
        Patient = 1
      , Encounter = 2
      , Appointment = 3
      , Claim = 4
      , Payment = 5
      , Provider = 6
      , PrintingFormDetails = 7
      , PatientEncounterAppointment = 8
      , PatientSuperbill = 9
      , TransactionId = 10
      , PaymentId = 11
      , PatientId = 12
      , Doctor = 13

    }

    /// <summary>
    /// Search query domains for DepartmentSearchQuery.
    /// </summary>
    public enum DepartmentSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        DepartmentName = 1,
        [EnumDescription("Description")]
        DepartmentDescription = 2
    }

    /// <summary>
    /// Search query domains for DiagnosisSearchQuery.
    /// </summary>
    public enum DiagnosisSearchQueryDomain
    {
        /// <summary>
        /// OfficialName (2) and LocalName (3) are separate domains; DiagnosisCode is labelled just
        /// "Code".
        /// </summary>
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Code")]
        DiagnosisCode = 1,
        [EnumDescription("Official Name")]
        OfficialName = 2,
        [EnumDescription("Local Name")]
        LocalName = 3
    }

    /// <summary>
    /// Search query domains for DocumentSearchQuery.
    /// </summary>
    public enum DocumentSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Document ID")]
        ID = 1,
        [EnumDescription("Label")]
        Label = 2,
        [EnumDescription("Name")]
        Name = 3,
        [EnumDescription("File type")]
        Type = 4,
        [EnumDescription("Notes")]
        Notes = 5,
    }

    /// <summary>
    /// Search query domains for EdiHackSearchQueryDomain.
    /// </summary>
    public enum EdiHacksSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Payer Number")]
        PayerNumber = 1
        ,
        [EnumDescription("Customer ID")]
        CustomerID = 2
    }

    /// <summary>
    /// Search query domains for EmployerSearchQuery.
    /// </summary>
    public enum EmployerSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        EmployerID = 1,
        [EnumDescription("Name")]
        EmployerName = 2,
        [EnumDescription("Address")]
        EmployerAddress = 3
    }

    /// <summary>
    /// Encounter issue types.
    /// </summary>
    public enum EncounterIssueTypes
    {
        /// <summary>
        /// None is 0, so an unassigned issue type reads as None. The enum has no [Flags] attribute,
        /// so Action (3) is its own value, not Eligibility (1) combined with
        /// EligibilityOrAuthorization (2).
        /// </summary>
        None = 0
        , Eligibility = 1
        , EligibilityOrAuthorization = 2
        , Action = 3
    }

    /// <summary>
    /// Search query domains for EncounterSearchQuery.
    /// </summary>
    public enum EncounterSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Encounter ID")]
        EncounterID = 1,
        [EnumDescription("Date")]
        EncounterDate = 2,
        [EnumDescription("Provider")]
        DoctorName = 3,
        [EnumDescription("Patient Name")]
        PatientName = 4,
        [EnumDescription("Primary Insurance")]
        PrimaryInsurancePlan = 5,
        [EnumDescription("Patient ID")]
        PatientID = 6,
        [EnumDescription("Patient SSN")]
        SSN = 7,
        [EnumDescription("Batch ID")]
        BatchID = 8,
        [EnumDescription("Issue Type")]
        IssueType = 9,
        /// <summary>
        /// Members 10 to 19 carry no label, and several pair by name with labelled ones while
        /// keeping distinct numbers, e.g. DoctorName (3) and ProviderName (13), SSN (7) and
        /// PatientSSN (17); a switch treats each as a separate case.
        /// </summary>
        Id = 10,
        SpecificEncounterID = 11,
        None = 12,
        ProviderName = 13,
        ServiceDate = 14,
        PrimaryInsurance = 15,
        PatientAccountNo = 16,
        PatientSSN = 17,
        Provider = 18,
        ServiceDateRange = 19,
        /// <summary>
        /// InsuranceNames and EligibilityTrackingStatus carry System.ComponentModel.Description
        /// instead of EnumDescription; the "Primary Insurance" text repeats the label of
        /// PrimaryInsurancePlan (5).
        /// </summary>
        [System.ComponentModel.Description("Primary Insurance")]
        InsuranceNames = 20,
        [System.ComponentModel.Description("Eligibility Tracking Status")]
        EligibilityTrackingStatus = 21
    }

    /// <summary>
    /// Encounter statuses.  DO NOT CHANGE VALUES.
    /// </summary>
    public enum EncounterStatus
    {
        /// <summary>
        /// All is listed first but is 8, after Unpayable (7), and None is 11; no member is 0, 9 or
        /// 10, so an unassigned EncounterStatus is an unnamed value.
        /// </summary>
        [EnumDescription("All")]
        All = 8,
        /// <summary>
        /// Labels and names differ: InProgress shows as "Draft" and Submitted as "Review", while a
        /// separate Draft member is 14, so the label "Draft" and the member Draft are different
        /// values.
        /// </summary>
        [EnumDescription("Draft")]
        InProgress = 1,
        [EnumDescription("Review")]
        Submitted = 2,
        [EnumDescription("Approved")]
        Approved = 3,
        [EnumDescription("Rejected")]
        Rejected = 4,
        [EnumDescription("Billed")]
        Billed = 5,
        [EnumDescription("Collected")]
        Collected = 6,
        [EnumDescription("Unpayable")]
        Unpayable = 7,
        [EnumDescription("None")]
        None = 11,
        /// <summary>
        /// PaymentEOB to NoResponse (12 to 25) carry no label; SAVED_AS_DRAFT (17) is yet another
        /// value beside InProgress (1) and Draft (14).
        /// </summary>
        PaymentEOB = 12,
        Finalized = 13,
        Draft = 14,
        New = 15,
        Unknown = 16,
        SAVED_AS_DRAFT = 17,
        NOT_APPROVED_MARKED_AS_PROBLEMATIC = 18,
        NeedsApproval = 19,
        Paid = 20,
        Closed = 21,
        Problem = 22,
        Held = 23,
        Reviewed = 24,
        NoResponse = 25
    }

    /// <summary>
    /// Search query domains for GroupSearchQuery.
    /// </summary>
    public enum GroupSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        GroupName = 1,
        [EnumDescription("Description")]
        Description = 2
    }

    /// <summary>
    /// Dashboard types supported by Norvavo.  DO NOT CHANGE VALUES.
    /// </summary>
    public enum DashboardType
    {
        /// <summary>
        /// Starts at 1, so an unassigned DashboardType holds 0 and names neither dashboard.
        /// </summary>
        [EnumDescription("Medical Office")]
        MedicalOffice = 1,
        [EnumDescription("Business Office")]
        BusinessOffice = 2
    }
}
