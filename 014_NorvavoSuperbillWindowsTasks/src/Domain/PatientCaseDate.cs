/*
 * Column names for a dated entry on a patient case. Each entry is typed by PatientCaseDateTypeID
 * and has audit columns.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class PatientCaseDate
    {
        public const string PatientCaseDateID = "PatientCaseDateID";
        public const string PracticeID = "PracticeID";
        public const string PatientCaseID = "PatientCaseID";
        public const string PatientCaseDateTypeID = "PatientCaseDateTypeID";
        /// <summary>
        /// StartDate and EndDate together allow a range when the date type permits one. See
        /// PatientCaseDateType.AllowDateRange.
        /// </summary>
        public const string StartDate = "StartDate";
        public const string EndDate = "EndDate";
        public const string CreatedDate = "CreatedDate";
        public const string CreatedUserID = "CreatedUserID";
        public const string ModifiedDate = "ModifiedDate";
        public const string ModifiedUserID = "ModifiedUserID";
    }
}
