/*
 * Shared DataTable helpers and name constants for DataSet tables and relations. One static method
 * fills defaults for required columns, and the other switches DateTime columns to unspecified
 * time-zone mode. The nested classes group table and relation names by area, so both sides of a
 * DataSet exchange refer to the same strings.
 */
using System;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// Table names that are shared by both server and client
	/// </summary>
	public class Tables
	{
		/// <summary>
		/// Set Default values on Not Null columns
		/// </summary>
		/// <param name="table"></param>
		public static void SetNotNullableDefaults(DataTable table)
		{
			// A null table is ignored rather than rejected, so callers can pass a table that a
			// DataSet may not contain.
			if (table == null)
				return;

			foreach (DataColumn column in table.Columns)
			{
				// A column is changed only if it rejects nulls, is not auto-numbered and has no
				// default yet, so an existing default is never overwritten.
				if (column.AllowDBNull == false && !column.AutoIncrement && column.DefaultValue == DBNull.Value)
				{
					// Only string, bool, int, DateTime and decimal columns get defaults, and types
					// such as long or double keep DBNull. DateTime.Now is read once per column
					// when this method runs, so every row added later defaults to that same
					// moment.
					if (column.DataType == typeof(string))
						column.DefaultValue = "";

					else if (column.DataType == typeof(bool))
						column.DefaultValue = false;

					else if (column.DataType == typeof(int))
						column.DefaultValue = 0;

					else if (column.DataType == typeof(DateTime))
						column.DefaultValue = DateTime.Now;

					else if (column.DataType == typeof(Decimal))
						column.DefaultValue = 0.0M;
				}
			}
		}

		/// <summary>
		/// Set unspecified DateTime mode on date columns
		/// </summary>
		/// <param name="table"></param>
		public static void SetUnspecifiedTimezone(DataTable table)
		{
			if (table == null)
				return;

			foreach (DataColumn column in table.Columns)
			{
				if (!column.AutoIncrement)
				{
					// Unspecified mode makes DataSet serialization carry these values with no
					// time-zone offset or conversion, so a time keeps its clock reading across
					// zones.
					if (column.DataType == typeof(DateTime))
						column.DateTimeMode = DataSetDateTime.Unspecified;
				}
			}
		}

		/// <summary>
		/// The names in these classes must match the TableName or RelationName actually used,
		/// because lookups in a DataSet go by string.
		/// </summary>
		public class GeneralData
		{
			public const string AdjustmentsTable = "ADJUSTMENTS";
			public const string AdjustmentGroupsTable = "ADJUSTMENTGROUPS";
			public const string AdjustmentReasonsTable = "ADJUSTMENTREASONS";
			public const string ChangeStatusReasons = "CHANGESTATUSREASONS";
			public const string RemittanceRemark = "RemittanceRemark";
			public const string ClaimTransactionTypeErrorsTable = "ClaimTransactionTypeErrors";
			public const string DeactivationTopic = "DEACTIVATIONTOPIC";
		}

		public class UserData
		{
			public const string NotificationTable = "USERNOTIFICATION";
		}

		public class ClaimData
		{
			public const string RebillResults = "RebillResults";
			public const string UncollectibleResults = "UncollectibleResults";
         public const string CollectibleResults = "CollectibleResults";
		}

		/// <summary>
		/// PatientNewData shares the Patient, PatientGuarantor, PatientCase and PatientJournalNote
		/// values with PatientData, so a table named through either class matches the other.
		/// </summary>
		public class PatientNewData
		{
			public const string Patient = "PATIENT";
			public const string PatientGuarantor = "PATIENTGUARANTOR";
			public const string PatientCase = "CASEDETAILS";
			public const string PatientJournalNote = "PATIENTJOURNALNOTE";
		}

		public class PatientData
		{
			public const string Patient = "PATIENT";
			public const string PatientGuarantor = "PATIENTGUARANTOR";
			public const string InsurancePolicies = "INSURANCEPOLICIES";
			public const string InsurancePolicyAuthorizations = "INSURANCEPOLICYAUTHORIZATIONS";
			public const string PatientActivitySummary = "PATIENTACTIVITYSUMMARY";
			public const string PatientActivityDetail = "PATIENTACTIVITYDETAIL";
			public const string PatientTotalBalance = "PATIENTTOTALBALANCE";
			public const string PatientCase = "CASEDETAILS";
			public const string PatientCaseDate = "PATIENTCASEDATES";
			public const string Attorney = "ATTORNEYDETAILS";
			public const string WorkersComp = "WORKERSCOMPDETAILS";
			public const string PatientAlert = "PATIENTALERTS";
			public const string PatientJournalNote = "PATIENTJOURNALNOTE";
			public const string EligibilityCheckHistory = "ELIGIBILITYCHECKHISTORY";
		}

		/// <summary>
		/// These strings name DataRelations, not tables, so they belong in a DataSet's Relations
		/// collection rather than its Tables collection.
		/// </summary>
		public class PatientDataRelations
		{
			public const string PatientCaseToInsurancePolicy = "PatientCaseInsurancePolicy";
			public const string PatientCaseToPatientCaseDate = "PatientCasePatientCaseDate";
			public const string InsurancePolicyToElegibilityCheckHistory = "InsurancePolicyEligibilityCheckHistory";
		}

		public class CalendarData
		{
			public const string AppointmentTable = "Appointment";
			/// <summary>
			/// This value differs only in case from PatientData.Patient. DataSet table lookups
			/// ignore case unless two tables' names differ only in case, and then the exact
			/// spelling is required.
			/// </summary>
			public const string PatientTable = "Patient";
			public const string AppointmentToResourceTable = "AppointmentToResource";
			public const string DoctorTable = "Doctors";
		}

		public class CalendarDataRelations
		{
			/// <summary>
			/// The Patient and Doctor names here are relation names and share no value with the
			/// CalendarData table names.
			/// </summary>
			public const string AppointmentToResource = "AppointmentToResourceRelation";
			public const string Patient = "PatientRelation";
			public const string Doctor = "DoctorRelation";
			public const string Timeblock = "TimeblockToServiceLocationRelation";
		}

		public class TimeblockData
		{
			// Table Names
			public const string TimeblockTable = "Timeblock";
			/// <summary>
			/// Same value as AppointmentValidationData.TimeblockRecurrenceTable.
			/// </summary>
			public const string TimeblockRecurrenceTable = "TimeblockRecurrence";
			public const string AppointmentResourceTable = "AppointmentResource";
			public const string ServiceLocationTable = "TimeblockToServiceLocation";
			public const string AppointmentReasonTable = "TimeblockToAppointmentReason";
		}

		public class TimeblockOverbookData
		{
			// Table Names
			public const string TimeblockOverbookedTable = "TimeblockOverbooked";
		}

		public class AppointmentValidationData
		{
			// Table Names
			public const string ResourceDetailTable = "Resource";
			public const string ResourcesOverbookedTable = "ResourcesOverbooked";
			public const string TimeblockResourcesViolationTable = "TimeblockResourceViolation";
			public const string TimeblockRecurrenceTable = "TimeblockRecurrence";
			public const string TimeblockServiceLocationViolationTable = "TimeblockServiceLocation";
			public const string TimeblockGeneralViolationTable = "TimeblockGeneralViolation";
			public const string TimeblockReasonViolationTable = "TimeblockReasonViolation";
			public const string TimeblockReasonLimitViolationTable = "TimeblockReasonLimitViolation";

			// Relationship names
			public const string RelationshipResourcesOverbooked = "ResourcesOverbookedRelationship";
			public const string RelationshipTimeblockRecurrenceViolation = "TimeblockRecurrenceViolationRelationship";
			public const string RelationshipTimeblockServiceLocationViolation = "TimeblockServiceLocationViolationRelationship";
			public const string RelationshipTimeblockGeneralRecurrence = "TimeblockGeneralRecurrenceRelationship";
			public const string RelationshipTimeblockReasonRecurrence = "TimelbockReasonRecurrenceRelationship";
			public const string RelationshipTimeblockReasonLimitRecurrence = "TimeblockReasonLimitRecurrenceRelationship";
		}

		public class PreferenceData
		{
			// Table Names
			public const string PreferenceTable = "Preference";

		}

		public class CustomerData
		{
			public const string PendingPracticeFusionToken = "pending_e4912af0-a4d8-4a24-b64d-3748a596c36a";
		}

      /// <summary>
      /// Unlike the classes above, the payment groups are static, so they can't be instantiated.
      /// </summary>
      public static class PaymentData
      {
         // Table Names
         public const string PaymentTable = "PAYMENT";
         public const string PaymentMethodCodes = "PAYMENTMETHODCODES";
         public const string PayerTypeCodes = "PAYERTYPECODES";
         /// <summary>
         /// AdjustmentCodes repeats the value of GeneralData.AdjustmentsTable. AssignmentTable and
         /// PaymentClaimsTable repeat names that are also used in PaymentDetailData and
         /// PaymentFromERADetailData.
         /// </summary>
         public const string AdjustmentCodes = "ADJUSTMENTS";
         public const string AssignmentTable = "CLAIMASSIGNMENTOPTIONS";
         public const string PaymentPatientsTable = "PAYMENTPATIENTS";
         public const string PaymentClaimsTable = "PAYMENTCLAIMS";
         public const string PaymentTypeTable = "PAYMENTTYPES";
      }

      public static class PaymentDetailData
      {
         // Table Names
         public const string PatientTable = "PATIENTS";
         public const string EncounterTable = "ENCOUNTERS";
         public const string ServiceLineTable = "SERVICELINES";
         public const string AssignmentOptionTable = "CLAIMASSIGNMENTOPTIONS";
         public const string PayersTable = "PAYERS";
         public const string PaymentClaimDetails = "PAYMENTCLAIMS";
         public const string ClaimTransactions = "CLAIMTRANSACTIONS";
         public const string ClaimDetails = "CLAIM";
         public const string LastClaimTransactionIDs = "LASTCLAIMTRANSACTIONIDS";

         // relation name
         public const string PatientsToEncountersRelation = "PatientsToEncounters";
         /// <summary>
         /// These four are relation names inside the payment detail DataSet, kept apart from the
         /// table names above.
         /// </summary>
         public const string PatientsToServiceLinesRelation = "PatientsToServiceLines";
         public const string EncountersToServiceLinesRelation = "EncountersToServiceLines";
         public const string ServiceLinesToAssignmentOptionsRelation = "ServiceLinesToAssignmentOptions";  
      }

      public static class PaymentFromERADetailData
      {
         // Table Names
         public const string PaymentTable = "Payment";
         /// <summary>
         /// Payment and Patients here differ only in case from PaymentData.PaymentTable and
         /// PaymentDetailData.PatientTable. A DataSet that holds both spellings needs exact names
         /// in its lookups.
         /// </summary>
         public const string PatientTable = "Patients";
         public const string EncounterTable = "Encounters";
         public const string ClaimTable = "Claims";
         public const string ClaimTransactions = "CLAIMTRANSACTIONS";
         public const string LastClaimTransactionIDs = "LASTCLAIMTRANSACTIONIDS";
         public const string PayersTable = "PAYERS";
         public const string ClaimDetails = "CLAIM";
         public const string AssignmentOptionTable = "CLAIMASSIGNMENTOPTIONS";
         public const string PaymentClaimsTable = "PAYMENTCLAIMS";
      }
   }
}
