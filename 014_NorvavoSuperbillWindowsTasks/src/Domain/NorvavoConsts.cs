namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Table and column names of the patient record a task is handed (the eligibility report's
    /// "PATIENT" table).
    /// </summary>
    public static class ConstsOld
    {
        public const string TABLE_PATIENT = "PATIENT";
        public const string COLUMN_PATIENTID = "PatientID";
        public const string COLUMN_FULLNAME = "FullName";
        public const string COLUMN_PATIENTDISPLAYNAME = "PatientDisplayName";
    }

    /// <summary>
    /// Names and limits the tasks share.
    /// </summary>
    public static class NorvavoConsts
    {
        public static class ReportConsts
        {
            public enum ConstDiagCode
            {
                /// <summary>Diagnosis code columns of an encounter (its orphan codes 1 to 12).</summary>
                MAXDIAGS = 12
            }
        }

        public static class Eligibility
        {
            public const string REQUESTID = "RequestID";
        }

        public static class Encounter
        {
            public const string ELEMENT_PATIENTID = "PatientID";
            public const string ELEMENT_PATIENTDISPLAYNAME = "PatientDisplayName";
        }

        /// <summary>Keys of a task's GeneralParameters.</summary>
        public static class Task
        {
            public const string PARAMETER_UNIQUE = "Unique";
            public const string PARAMETER_DATA = "Data";
        }
    }
}
