/*
 * Numbers each feature explicitly from Appointments = 0 through Basic = 60 with no gaps, so any
 * persisted or transmitted number maps to the same member only while these assignments stay fixed.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// The software features that can be enabled for a practice.
	/// </summary>
	public enum SoftwareFeature
	{
		Appointments = 0,
		CodeScrubbing = 1,
		ElectronicClaims = 2,
		Eligibility = 3,
		PatientStatements = 4,
		DocumentManagement = 5,
		Faxing = 6,
		Practitioner = 7,
		PracticeFusionIntegration = 8, 
		Encounters = 9,
		PracticeFusionSync = 10,
		PracticeFusion = 11,
		Scheduling = 12,
		Calendar = 13,
		Documents = 14,
		AppointmentManagement = 15,
		/// <summary>
		/// NoSoftwareFeature, 16, None, 17, and Undefined, 19, are three separate values, and none
		/// of them is 0; the enum default, 0, is Appointments.
		/// </summary>
		NoSoftwareFeature = 16,
		None = 17,
		Scheduler = 18,
		Undefined = 19,
		HighVolumeAppointments = 20,
		AppointmentOrScheduling = 21,
		MobileClientHub = 22,
		kFax = 23,
		RevenueCycle = 24,
		FlaggedMessages = 25,
		/// <summary>
		/// Several names overlap, such as Document, 26, and Documents, 14, or Appointment, 29, and
		/// Appointments, 0; each is its own value.
		/// </summary>
		Document = 26,
		DocumentManagementServer = 27,
		IncludeDocumentManagementModule = 28,
		Appointment = 29,
		Billing = 30,
		EClaims = 31,
		PatientStatementsSend = 32,
		EClaimsSend = 33,
		DunningManagementAsAService = 34,
		BillingService = 35,
		BillingModule = 36,
		ClaimManagement = 37,
		EHR = 38,
		ClaimStatus = 39,
		WorkCompClaims = 40,
		EncountersFromClinicalVisits = 41,
		EHREntrySuperBill = 42,
		Reports = 43,
		Claims = 44,
		Handheld = 45,
		Clearinghouse = 46,
		EmailSendReceive = 47,
		EFaxSendReceive = 48,
		EncounterV3ReviewQueue = 49,
		VerificationOfBenefits = 50,
		EcsPatientRegistration = 51,
		EligibilityRequestProcessing = 52,
		SendPatientStatementsInstaMed = 53,
		PracticeSettingsEncounterDetails = 54,
		ClearinghouseRemittances = 55,
		FaxInMailBox = 56,
		CreateClaims = 57,
		Principal = 58,
		UseEncounterForms = 59,
		Basic = 60
	}
}
