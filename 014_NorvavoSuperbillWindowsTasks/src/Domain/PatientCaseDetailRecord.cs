/*
 * Table names inside a patient case detail DataSet, used to pick its parts by name.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Summary description for PatientCaseDetailRecord.
    /// </summary>
    public class PatientCaseDetailRecord
    {
        public const string PatientTableName = "PATIENT";
        public const string PatientGuarantor = "PATIENTGUARANTOR";
        public const string InsurancePoliciesTableName = "INSURANCEPOLICIES";
        public const string InsurancePolicyAuthorizationsTableName = "INSURANCEPOLICYAUTHORIZATIONS";
        /// <summary>
        /// The case table is named CASEDETAILS, not after the member name.
        /// </summary>
        public const string PatientCaseTableName = "CASEDETAILS";
        public const string PatientCaseDateTableName = "PATIENTCASEDATES";
        public const string PatientCaseDateTypeTableName = "PATIENTCASEDATETYPES";
        public const string AttorneyTableName = "ATTORNEYDETAILS";
        public const string WorkersCompTableName = "WORKERSCOMPDETAILS";
        public const string PayerScenarios = "PAYERSCENARIOS";
        public const string States = "STATES";
        /// <summary>
        /// Mixed case EPSDTCodes, unlike the other upper-case table names and the
        /// CaseDetailParameters key EPSDTCODES.
        /// </summary>
        public const string EPSDTCodes = "EPSDTCodes";
        /// <summary>
        /// The value is ELIGIBILITYCHECKHISTORY, the same string as
        /// CaseDetailParameters.EligibilityCheckHistory.
        /// </summary>
        public const string ElegibilityCheckHistory = "ELIGIBILITYCHECKHISTORY";
    }
}
