/*
 * Patient and patient alert column names, held in nested classes so that references read
 * PatientRecordFields.Patient.X or PatientRecordFields.PatientAlert.X.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for PatientRecordFields.
    /// </summary>
    public class PatientRecordFields
    {
        /// <summary>
        /// Column names for a patient record. Values use ID where member names use Id.
        /// </summary>
        public class Patient
        {
            public const string PatientId = "PatientID";
            public const string PracticeId = "PracticeID";
            public const string Prefix = "Prefix";
            public const string FirstName = "FirstName";
            public const string MiddleName = "MiddleName";
            public const string LastName = "LastName";
            public const string Suffix = "Suffix";
            public const string AddressLine1 = "AddressLine1";
            public const string AddressLine2 = "AddressLine2";
            public const string City = "City";
            public const string State = "State";
            public const string ZipCode = "ZipCode";
            public const string Country = "Country";
            /// <summary>
            /// Names the column for the flag that says the guarantor differs from the patient. The
            /// guarantor's own columns are in GuarantorRecordFields.
            /// </summary>
            public const string GuarantorDifferent = "GuarantorDifferent";
            public const string DefaultServiceLocationID = "DefaultServiceLocationID";
            public const string DOB = "DOB";
            public const string Gender = "Gender";
        }

        /// <summary>
        /// Columns for an alert message and the flags that choose where it is shown.
        /// </summary>
        public class PatientAlert
        {
            public const string AlertMessage = "AlertMessage";
            /// <summary>
            /// Member names describe the situation, while values are ShowIn...Flag column names.
            /// For example, DisplayingPatientDetails maps to ShowInPatientFlag.
            /// </summary>
            public const string DisplayingPatientDetails = "ShowInPatientFlag";
            public const string SchedulingAppointments = "ShowInAppointmentFlag";
            public const string EnteringEncounters = "ShowInEncounterFlag";
            public const string ViewingClaimDetails = "ShowInClaimFlag";
            public const string PostingPayments = "ShowInPaymentFlag";
            public const string PreparingPatientStatements = "ShowInPatientStatementFlag";
        }

    }
}
