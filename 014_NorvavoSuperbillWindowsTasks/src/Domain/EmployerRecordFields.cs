/*
 * Employer column names, wrapped in a nested class so that references read
 * EmployerRecordFields.Employer.X.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class EmployerRecordFields
    {
        /// <summary>
        /// Value strings are column names such as EmployerID and ZipCode.
        /// </summary>
        public class Employer
        {
            public const string EmployerId = "EmployerID";
            public const string EmployerName = "EmployerName";
            public const string AddressLine1 = "AddressLine1";
            public const string AddressLine2 = "AddressLine2";
            public const string City = "City";
            public const string State = "State";
            public const string ZipCode = "ZipCode";
            public const string Country = "Country";
        }
    }
}
