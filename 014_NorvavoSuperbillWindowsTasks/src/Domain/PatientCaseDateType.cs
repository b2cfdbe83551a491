/*
 * Column names for case date types, including flags for ranges and multiple dates.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class PatientCaseDateType
    {
        public const string PatientCaseDateTypeID = "PatientCaseDateTypeID";
        public const string Name = "Name";
        public const string AllowDateRange = "AllowDateRange";
        public const string AllowMultipleDates = "AllowMultipleDates";
    }
}
