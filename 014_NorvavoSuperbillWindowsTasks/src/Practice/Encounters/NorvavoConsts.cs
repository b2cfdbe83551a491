namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    /// <summary>
    /// Names and limits the encounter detail shares with the tasks it starts.
    /// </summary>
    public static class NorvavoConsts
    {
        public static class Task
        {
            // The parameters the eligibility report view reads ("Unique" makes each request start
            // its own task).
            public const string PARAMETER_UNIQUE = "Unique";
            public const string PARAMETER_DATA = "Data";
        }

        public static class Encounter
        {
            public const string ELEMENT_PATIENTID = "PatientID";
            public const string ELEMENT_PATIENTDISPLAYNAME = "PatientDisplayName";
        }

        public static class Eligibility
        {
            public const string REQUESTID = "RequestID";
        }

        public static class ReportConsts
        {
            public enum ConstDiagCode
            {
                // A claim holds at most twelve diagnosis codes; so does the orphan code row.
                MAXDIAGS = 12
            }
        }
    }

    /// <summary>
    /// The patient table and column names of the eligibility report view's patient row.
    /// </summary>
    public static class ConstsOld
    {
        public const string TABLE_PATIENT = "PATIENT";
        public const string COLUMN_PATIENTID = "PatientID";
        public const string COLUMN_FULLNAME = "FullName";
        public const string COLUMN_PATIENTDISPLAYNAME = "PatientDisplayName";
    }
}
