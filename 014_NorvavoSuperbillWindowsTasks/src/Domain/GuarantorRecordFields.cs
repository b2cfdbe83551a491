/*
 * Guarantor column names, nested so that references read GuarantorRecordFields.Guarantor.X.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class GuarantorRecordFields
    {
        public class Guarantor
        {
            /// <summary>
            /// The guarantor columns are keyed by PatientID, the same string that
            /// PatientRecordFields.Patient.PatientId uses.
            /// </summary>
            public const string PatientID = "PatientID";
            public const string Prefix = "Prefix";
            public const string FirstName = "FirstName";
            public const string MiddleName = "MiddleName";
            public const string LastName = "LastName";
            public const string Suffix = "Suffix";
            /// <summary>
            /// Names the column for the guarantor's relation to the patient.
            /// </summary>
            public const string RelationToPatient = "RelationToPatient";
            public const string AddressLine1 = "AddressLine1";
            public const string AddressLine2 = "AddressLine2";
            public const string City = "City";
            public const string State = "State";
            public const string Country = "Country";
            public const string ZipCode = "ZipCode";
            public const string DOB = "DOB";
            public const string SSN = "SSN";
        }
    }
}
