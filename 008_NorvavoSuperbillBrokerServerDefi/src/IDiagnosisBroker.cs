/*
 * Reads diagnosis templates, categories and codes, with parallel ICD10 variants for summary,
 * detail, create and update. DeleteDiagnosis has no ICD10 counterpart.
 */
#region Using

using System.Data;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IDiagnosisBroker
    {
        QueryServiceResponse GetDiagnosisTemplateSummary(int practiceID);

        QueryServiceResponse GetDiagnosisCategorySummary(int templateID);

        /// <summary>
        /// getalldiagcodes defaults to false in both GetDiagnosisSummary overloads, so callers may
        /// omit it. The longer overload also takes template and category IDs.
        /// </summary>
        QueryServiceResponse GetDiagnosisSummary(int active, SearchCriteria sc, bool getalldiagcodes = false);

        QueryServiceResponse GetDiagnosisSummary(int active, int templateID, int categoryID, SearchCriteria sc, bool getalldiagcodes = false);

        /// <summary>
        /// The ICD10 summary takes only the active flag and criteria, with no getalldiagcodes
        /// option.
        /// </summary>
        QueryServiceResponse GetICD10DiagnosisSummary(int active, SearchCriteria sc);

        QueryServiceResponse GetDiagnosisSummaryForFeeSchedule(ParameterizedSearchCriteria sc);

        QueryServiceResponse GetDiagnosisDetail(int DiagnosisID);

        QueryServiceResponse GetICD10DiagnosisDetail(int DiagnosisID);

        CreateServiceResponse CreateDiagnosisDetail();

        CreateServiceResponse CreateICD10DiagnosisDetail();

        UpdateServiceResponse UpdateDiagnosisDetail(DataSet data);

        UpdateServiceResponse UpdateICD10DiagnosisDetail(DataSet data);

        UpdateServiceResponse DeleteDiagnosis(int DiagnosisID);
    }
}
