/*
 * Declares diagnosis listing, with a separate ICD-10 summary, plus reading, creating, updating
 * from a DataSet and deleting a diagnosis by ID.
 */
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ISharedDiagnosisBroker
    {
        QueryServiceResponse GetDiagnosisSummary(SearchCriteria sc);
        QueryServiceResponse GetICD10DiagnosisSummary(SearchCriteria sc);
        QueryServiceResponse GetDiagnosisDetail(int DiagnosisID);

        CreateServiceResponse CreateDiagnosisDetail();
        UpdateServiceResponse UpdateDiagnosisDetail(DataSet data);
        UpdateServiceResponse DeleteDiagnosis(int DiagnosisID);
   }
}
