/*
 * String keys for passing data into a patient case detail task. Some keys carry plain identifiers
 * and flags, such as practice, case, patient and editing state. Others carry prepared data views
 * or a binding context, so the task can reuse data that is already loaded. Each constant's value
 * is the literal key, so callers must use the constant itself rather than the member name.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for CaseDetailParameters.
	/// </summary>
	public class CaseDetailParameters
	{
		public const string PracticeID = "PracticeID";
		public const string PatientCaseID = "PatientCaseID";
		public const string Editing = "Editing";
		public const string PatientID = "PatientID";
        public const string PatientName = "PatientName";
        /// <summary>
        /// Key for the LoadData entry, kept separate from the data view entries below.
        /// </summary>
        public const string LoadData = "LoadData";
        /// <summary>
        /// Each key from here through PatientCaseDateTypeDataView names a data view entry that a
        /// caller can hand to the task.
        /// </summary>
        public const string CaseDataView = "CaseDataView";
        public const string PatientDataView = "PatientDataView";
        public const string PayerScenariosDataView = "PayerScenariosDataView";
        public const string StatesDataView = "StatesDataView";
        public const string InsuranceDataView = "InsuranceDataView";
        public const string AuthorizationDataView = "AuthorizationDataView";
        public const string AttorneyDataView = "AttorneyDataView";
        public const string WorkersCompDataView = "WorkersCompDataView";
        public const string BindingContext = "BindingContext";
        public const string PatientCaseDateDataView = "PatientCaseDateDataView";
        public const string PatientCaseDateTypeDataView = "PatientCaseDateTypeDataView";
        /// <summary>
        /// The value is upper-case EPSDTCODES, while PatientCaseDetailRecord.EPSDTCodes is spelled
        /// EPSDTCodes, so the two strings differ in case.
        /// </summary>
        public const string EPSDTCodesDateView = "EPSDTCODES";
        /// <summary>
        /// Same string as PatientCaseDetailRecord.ElegibilityCheckHistory, so one literal serves as
        /// both the parameter key and the table name.
        /// </summary>
        public const string EligibilityCheckHistory = "ELIGIBILITYCHECKHISTORY";
        public const string PatientDOB = "PatientDOB";
	}
}
