using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Lists the available security permissions. These constant values provide the links into the security permission table between the data and the code.
    /// Values will not change once written, and we will not reuse a value in the future if it is deprecated.
    /// Do not change the numeric values given to these enum list items. They cannot be renumbered.
    /// </summary>
    [Serializable]
    public enum SecurityPermission
    {
        /// <summary>
        /// Value 0 is kept so an unset permission never matches a real one.
        /// </summary>
        Unknown = 0,  //invalid, place holder

        //Sign On
        SignOnToPractitioner = 1,    //no-longer used
        /// <summary>
        /// Retired values stay listed so their numbers are never handed out again.
        /// </summary>
        SignOnToServiceManager = 2,  //no-longer used
        SignOnToFaxDMSBridge = 3,    //no-longer used
        SignOnToNorvavo = 4,

        //Patients
        FindPatient = 5,
        NewPatient = 6,
        ReadPatient = 7,
        EditPatient = 8,
        DeletePatient = 9,
        CheckPatientEligibility = 10,

        FindPatientEligibilityReport = 11,
        ReadPatientEligibilityReport = 12,

        FindEmployer = 13,
        NewEmployer = 14,
        ReadEmployer = 15,
        EditEmployer = 16,
        PrintEmployer = 17,
        DeleteEmployer = 18,

        //Appointments
        FindAppointment = 19,
        NewAppointment = 20,
        ReadAppointment = 21,
        EditAppointment = 22,
        PrintAppointments = 23,
        DeleteAppointment = 24,
        ReadDailyCalendar = 25,
        ReadWeeklyCalendar = 26,
        ReadMonthlyCalendar = 27,

        FindResource = 28,
        NewResource = 29,
        ReadResource = 30,
        EditResource = 31,
        DeleteResource = 32,

        FindAppointmentReason = 33,
        NewAppointmentReason = 34,
        ReadAppointmentReason = 35,
        EditAppointmentReason = 36,
        DeleteAppointmentReason = 37,

        ReadAppointmentOptions = 38,
        EditAppointmentOptions = 39,

        PrintEncounterForm = 40,

        FindTimeblock = 41,
        NewTimeblock = 42,
        ReadTimeblock = 43,
        EditTimeblock = 44,
        DeleteTimeblock = 45,
        ReadDailyTimeblockCalendar = 46,
        ReadWeeklyTimeblockCalendar = 47,
        OverrideTimeblockViolation = 48,

        //Encounters
        FindEncounter = 49,
        NewEncounter = 50,
        ReadEncounter = 51,
        EditEncounter = 52,
        PrintEncounter = 53,
        DeleteEncounter = 54,
        /// <summary>
        /// The value is kept even though only bulk approval uses it.
        /// </summary>
        ApproveEncounter = 55, //This is currently bulk only, keep the number
        SubmitEncounter = 56,
        RejectEncounter = 57,

        FindMobileEncounter = 58,
        NewMobileEncounter = 59,
        ReadMobileEncounter = 60,
        EditMobileEncounter = 61,
        DeleteMobileEncounter = 62,
        ConvertMobileEncounter = 63,

        /// <summary>
        /// Added after the mobile encounter block, so it sits apart from the other encounter
        /// actions.
        /// </summary>
        UnapproveEncounter = 64,

        PerformCodeCheck = 65,
        OverrideDuplicateEncounter = 66,
        EncounterLayout = 67,

        //Reports
        ReadDashboardReporting = 68,
        ReadKeyIndicatorsSummary = 69,
        ReadKeyIndicatorsSummaryComparePrevYear = 70,
        ReadKeyIndicatorsDetail = 71,
        ReadPaymentsSummary = 72,
        ReadPaymentsDetail = 73,
        ReadPaymentApplication = 74,
        ReadARAgingSummary = 75,
        ReadARAgingByInsurance = 76,
        ReadARAgingByPatient = 77,
        ReadARAgingDetail = 78,
        ReadProviderProductivity = 79,
        ReadPatientBalanceSummary = 80,
        ReadPatientBalanceDetail = 81,
        ReadPatientTransactionsSummary = 82,
        ReadPatientTransactionsDetail = 83,
        ReadPatientReferralsSummary = 84,
        ReadPatientReferralsDetail = 85,
        ReadPatientHistory = 86,
        ReadPatientFinancialHistory = 87,
        ReadRefundSummary = 88,
        ReadRefundDetail = 89,
        ReadCompanyIndicatorsSummary = 90,
        ReadProcedurePaymentsSummary = 91,
        ReadDailyReport = 92,
        ReadFeeScheduleDetail = 93,
        ReadMissedCopays = 94,
        ReadAccountActivityReport = 95,
        ReadUnpaidInsuranceClaimsReport = 96,
        ReadPatientContactListReport = 97,
        /// <summary>
        /// Permission rows store these numbers, so a new report permission must take the next
        /// unused value, never a gap.
        /// </summary>
        ReadOldReports = 98,
        EditReportClosingDate = 99,
        ReadPatientStatementReport = 100,
        ReadPatientStatementDeliveryReport = 101,
        ReadEncountersDetailReport = 102,
        ReadEncountersSummaryReport = 103,
        ReadProviderNumbersReport = 104,
        ReadPaymentByProcedureReport = 105,
        ReadPayerMixSummaryReport = 106,
        ReadReferringPhysiciansReport = 107,
        ReadServiceLocationsReport = 108,
        ReadGroupNumbersReport = 109,
        ReadProvidersReport = 110,
        ReadPatientsSummaryReport = 111,
        ReadDenialsSummaryReport = 112,
        ReadDenialsDetailReport = 113,
        ReadPaymentsApplicationSummaryReport = 114,
        ReadAdjustmentsSummaryReport = 115,
        ReadAdjustmentsDetailReport = 116,
        ReadChargesSummaryReport = 117,
        ReadChargesDetailReport = 118,
        ReadUserProductivityReport = 119,
        ReadCompanyUserProductivityReport = 120,
        ReadItemizationOfChargesReport = 121,
        ReadPaymentReceiptReport = 122,
        ReadPatientDetailReport = 123,
        ReadContractManagementSummaryReport = 124,
        ReadContractManagementDetailReport = 125,
        ReadUnappliedAnalysisReport = 126,
        ReadDaysAnalysisReport = 127,
        ReadPatientCollectionsSummaryReport = 128,
        ReadPatientCollectionsDetailReport = 129,
        ReadInsuranceCollectionsSummaryReport = 130,
        ReadInsuranceCollectionsDetailReport = 131,
        ReadCustomerAccountSummary = 132,
        ReadCustomerAccountDetailReport = 133,
        ReadMobileEncounterReport = 134,
        ReadDaysRevenueOutstandingAnalysisReport = 135,
        ReadPatientDemographicExport = 136,
        ReadUnpaidInsuranceClaimsExport = 137,
        ReadMobileEncountersDetailReport = 138,
        ReadMobileEncountersSummaryReport = 139,
        ReadAppointmentSummaryReport = 140,
        ReadAppointmentDetailReport = 141,
        ReadMissedEncountersReport = 142,
        ReadSettledChargesSummaryReport = 143,
        ReadMissingDocumentsReport = 144,
        ReadChargesExport = 145,
        ReadPatientInsuranceAuthorizationReport = 146,
        ReadProviderUtilizationReport = 147,
        ReadUnscheduledAnalysisReport = 148,


        /// <summary>
        /// Stands apart from EditReportClosingDate so that a role can be given one without the
        /// other.
        /// </summary>
        OverrideReportClosingDateRestrictions = 149,

        KeyIndicatorsReportingDashboard = 150,

        //Practice
        ReadContactInformation = 151,
        EditContactInformation = 152,

        FindProvider = 153,
        ManageProvider = 154,
        ReadProvider = 155,
        EditProvider = 156,
        EditProviderTypeForProvider = 157,
        DeleteProvider = 158,

        FindServiceLocation = 159,
        NewServiceLocation = 160,
        EditServiceLocation = 161,
        ReadServiceLocation = 162,
        DeleteServiceLocation = 163,

        FindGroupNumber = 164,
        NewGroupNumber = 165,
        ReadGroupNumber = 166,
        EditGroupNumber = 167,
        DeleteGroupNumber = 168,

        FindFeeSchedule = 169,
        NewFeeSchedule = 170,
        ReadFeeSchedule = 171,
        EditFeeSchedule = 172,
        DeleteFeeSchedule = 173,

        FindReferringPhysician = 174,
        NewReferringPhysician = 175,
        ReadReferringPhysician = 176,
        EditReferringPhysician = 177,
        DeleteReferringPhysician = 178,

        FindEncounterForm = 179,
        NewEncounterForm = 180,
        ReadEncounterForm = 181,
        EditEncounterForm = 182,
        DeleteEncounterForm = 183,

        EditPatientStatementOptions = 184,
        ReadPatientStatementOptions = 185,

        EditElectronicClaimsOptions = 186,
        ReadElectronicClaimsOptions = 187,

        /// <summary>
        /// There is no Read value; holding Delete also grants read access.
        /// </summary>
        NewKFaxDNIS = 188,
        DeleteKFaxDNIS = 189, // Read is encoded into delete
        OperateFaxDMSBridge = 190,

        //Use of old enum EditClearinghouseOptions
        EditIntegrationOptions = 191,

        FindEdiHack = 192,
        ReadEdiHack = 193,
        EditEdiHack = 194,

        //Claims
        ChangeClosingDate = 195,  //Change the date used to determine what is open or closed
        ChangeClosingBooksOptions = 196,  //Turn the feature on or off
        OverrideVoidClaimRestrictions = 197,
        OverrideClaimChargeEditRestrictions = 198,
        OverridePaymentEditRestrictions = 199,
        OverrideRefundEditRestrictions = 200,
        OverrideCapitatedAccountEditRestrictions = 201,

        FindClaim = 202,
        NewClaim = 203,
        ReadClaim = 204,
        EditClaim = 205,
        DeleteClaim = 206,
        SendElectronicClaims = 207,
        PrintPaperClaims = 208,
        CreatePatientStatements = 209,
        PostClaimTransactions = 210,
        DeleteClaimTransaction = 211,
        ApplyPayment = 212,

        FindPayment = 213,
        NewPayment = 214,
        ReadPayment = 215,
        EditPayment = 216,
        DeletePayment = 217,

        FindRefund = 218,
        NewRefund = 219,
        ReadRefund = 220,
        EditRefund = 221,
        DeleteRefund = 222,

        FindCapitatedAccount = 223,
        NewCapitatedAccount = 224,
        ReadCapitatedAccount = 225,
        EditCapitatedAccount = 226,
        DeleteCapitatedAccount = 227,

        //Clearinghouse Results (part of my claims)
        FindClearinghouseReport = 228,
        /// <summary>
        /// Widens FindClearinghouseReport to reports from every practice.
        /// </summary>
        FindClearinghouseReportAllPractices = 229,
        ReadClearinghouseReport = 230,
        MarkClearinghouseReportReviewed = 231,

        //Integration
        CreditCardECheckAuthorization = 232,

        //Corporate
        FindPractice = 233,
        /// <summary>
        /// Lets a user act across all practices, not just the ones they are assigned to.
        /// </summary>
        AccessAllPractices = 234,
        ManagePractice = 235,
        ReadPractice = 236,
        EditPractice = 237,
        EditMetricsForPractice = 238,
        ManageAccount = 239,
        ViewMasterAuditLog = 240,
        DeletePractice = 241,

        FindUserAccount = 242,
        NewUserAccount = 243,
        ReadUserAccount = 244,
        EditUserAccount = 245,
        DeleteUserAccount = 246,
        ResetUserAccountPassword = 247,

        FindSharedUserAccount = 248,
        NewSharedUserAccount = 249,
        ReadSharedUserAccount = 250,
        EditSharedUserAccount = 251,
        DeleteSharedUserAccount = 252,

        FindSecurityGroup = 253,
        NewSecurityGroup = 254,
        ReadSecurityGroup = 255,
        EditSecurityGroup = 256,
        DeleteSecurityGroup = 257,

        ReadSecurityOptions = 258,
        EditSecurityOptions = 259,
        ManageWebUserRoles = 260,

        FindAllInsuranceCompanies = 261,
        FindInsuranceCompany = 262,
        NewInsuranceCompany = 263,
        ReadInsuranceCompany = 264,
        EditInsuranceCompany = 265,
        DeleteInsuranceCompany = 266,
        MergeInsuranceCompanies = 267,

        FindAllInsurancePlans = 268,
        FindInsurancePlan = 269,
        NewInsurancePlan = 270,
        ReadInsurancePlan = 271,
        EditInsurancePlan = 272,
        DeleteInsurancePlan = 273,
        MergeInsurancePlans = 274,

        FindElectronicPayerConnection = 275,
        ReadElectronicPayerConnection = 276,
        NewElectronicPayerConnection = 277,
        EditElectronicPayerConnection = 278,
        DeleteElectronicPayerConnection = 279,

        // new as of 2.2 beta
        FindAllPracticeEnrollmentStatuses = 280,

        //Corporate Admin Shared
        FindProcedure = 281,
        NewProcedure = 282,
        ReadProcedure = 283,
        EditProcedure = 284,
        DeleteProcedure = 285,

        FindProcedureModifier = 286,
        NewProcedureModifier = 287,
        ReadProcedureModifier = 288,
        EditProcedureModifier = 289,
        DeleteProcedureModifier = 290,

        FindDiagnosis = 291,
        NewDiagnosis = 292,
        ReadDiagnosis = 293,
        EditDiagnosis = 294,
        DeleteDiagnosis = 295,

        FindAdjustmentCode = 296,
        NewAdjustmentCode = 297,
        ReadAdjustmentCode = 298,
        EditAdjustmentCode = 299,
        DeleteAdjustmentCode = 300,

        /// <summary>
        /// This block lists New before Find. Only the numbers matter, so the order is not a rule.
        /// </summary>
        NewProcedureCategory=301,
        EditProcedureCategory=302,
        ReadProcedureCategory=303,
        FindProcedureCategory=304,
        DeleteProcedureCategory=305,

        FindCustomer = 306,
        NewCustomer = 307,
        ReadCustomer = 308,
        EditCustomer = 309,
        DeleteCustomer = 310,
        EditMetricsForCustomer = 311,

        FindClearinghouseConnection = 312,
        NewClearinghouseConnection = 313,
        ReadClearinghouseConnection = 314,
        EditClearinghouseConnection = 315,
        DeleteClearinghouseConnection = 316,

        /// <summary>
        /// The Shared blocks mirror the practice-level permissions with their own numbers, so each
        /// one is granted on its own.
        /// </summary>
        FindSharedInsuranceCompany = 317,
        NewSharedInsuranceCompany = 318,
        ReadSharedInsuranceCompany = 319,
        EditSharedInsuranceCompany = 320,
        DeleteSharedInsuranceCompany = 321,
        MergeSharedInsuranceCompanies = 322,

        FindSharedInsurancePlan = 323,
        NewSharedInsurancePlan = 324,
        ReadSharedInsurancePlan = 325,
        EditSharedInsurancePlan = 326,
        DeleteSharedInsurancePlan = 327,
        MergeSharedInsurancePlans = 328,

        FindSharedProcedure = 329,
        NewSharedProcedure = 330,
        ReadSharedProcedure = 331,
        EditSharedProcedure = 332,
        DeleteSharedProcedure = 333,

        FindSharedProcedureModifier = 334,
        NewSharedProcedureModifier = 335,
        ReadSharedProcedureModifier = 336,
        EditSharedProcedureModifier = 337,
        DeleteSharedProcedureModifier = 338,

        FindSharedDiagnosis = 339,
        NewSharedDiagnosis = 340,
        ReadSharedDiagnosis = 341,
        EditSharedDiagnosis = 342,
        DeleteSharedDiagnosis = 343,

        FindSharedProcedureCategory=344,
        NewSharedProcedureCategory=345,
        ReadSharedProcedureCategory=346,
        EditSharedProcedureCategory=347,
        DeleteSharedProcedureCategory=348,

        /// <summary>
        /// Covers only the user's own account, apart from the Find, Read and Edit UserAccount
        /// permissions.
        /// </summary>
        ReadOwnUserAccount = 349,
        EditOwnUserAccount = 350,

        //Document Management
        ManageDocuments = 351,

        //Practice Admin
        FindContract = 352,
        NewContract = 353,
        ReadContract = 354,
        EditContract = 355,
        DeleteContract = 356,

        FindAttorney = 357,
        NewAttorney = 358,
        ReadAttorney = 359,
        EditAttorney = 360,
        DeleteAttorney = 361,

        FindWorkersCompContact = 362,
        NewWorkersCompContact = 363,
        ReadWorkersCompContact = 364,
        EditWorkersCompContact = 365,
        DeleteWorkersCompContact = 366,

        FindBusinessRule = 367,
        NewBusinessRule = 368,
        ReadBusinessRule = 369,
        EditBusinessRule = 370,
        DeleteBusinessRule = 371,

        FindProcedureMacro = 372,
        NewProcedureMacro = 373,
        ReadProcedureMacro = 374,
        EditProcedureMacro = 375,
        DeleteProcedureMacro = 376,

        FindDepartment = 377,
        NewDepartment = 378,
        ReadDepartment = 379,
        EditDepartment = 380,
        DeleteDepartment = 381,

        HidePatientJournalNotes = 382,
        ShowHiddenPatientJournalNotes = 383,

        FindPayerScenario = 384,
        NewPayerScenario = 385,
        ReadPayerScenario = 386,
        EditPayerScenario = 387,
        DeletePayerScenario = 388,

        UseRemoteDesktopAssistance = 389,

        NewUserRole = 390,
        ReadUserRole = 391,
        EditUserRole = 392,
        DeleteUserRole = 393,
        FindUserRole = 394,

        NewCategory = 395,
        ReadCategory = 396,
        EditCategory = 397,
        DeleteCategory = 398,
        FindCategory = 399,

        NewCollectionCategory = 400,
        EditCollectionCategory = 401,
        ReadCollectionCategory = 402,
        DeleteCollectionCategory = 403,
        FindCollectionCategory = 404,

        NewSubscriptionEdition = 405,
        EditSubscriptionEdition = 406,
        ReadSubscriptionEdition = 407,
        DeleteSubscriptionEdition = 408,
        FindSubscriptionEdition = 409,

        ViewAllSupportCases = 410,
        EditClaimSettingsMode = 411,
        WebServiceCreateCustomer = 412,
        /// <summary>
        /// Task permissions start here. AssignTaskToUser is separate from EditUserTask.
        /// </summary>
        NewUserTask = 413,
        ReadUserTask = 414,
        EditUserTask = 415,
        DeleteUserTask = 416,
        FindUserTask = 417,
        AssignTaskToUser = 418,

        NewPatientReferralSource = 419,
        ReadPatientReferralSource = 420,
        EditPatientReferralSource = 421,
        DeletePatientReferralSource = 422,
        FindPatientReferralSource = 423,

        NorvavoAdminAccountManagement = 424,

        CopyERA = 425,
        MoveERA = 426,

        NewIntegrationLogEntry = 427,
        ReadIntegrationLogEntry = 428,
        EditIntegrationLogEntry = 429,
        
        ReadIntegrationEvent = 430,
        EditIntegrationEvent = 431,

        SendHL7Message = 432,

        EditHL7IntegratonOptions = 433,

        ManagePatientPortal = 434,  

        ReadMostCommonlyUsedDiagnosisCodes = 435,

        ViewRcmPortal = 436,

        /// <summary>
        /// This is the highest value in use. The next permission must take 438.
        /// </summary>
        ReadRevenueCyclePerformanceReport = 437
    }
}
