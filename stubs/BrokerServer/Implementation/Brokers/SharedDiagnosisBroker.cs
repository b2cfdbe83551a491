// Stands in for the broker server's SharedDiagnosisBroker (serves ISharedDiagnosisBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// The shared diagnosis lists: the stand-in keeps one of each, so these are the records
    /// IDiagnosisBroker serves.
    /// </summary>
    public class SharedDiagnosisBroker : BrokerBase, ISharedDiagnosisBroker
    {
        public QueryServiceResponse GetDiagnosisSummary(SearchCriteria sc)
        {
            Session();
            return DiagnosisBroker.Summary(0, 0, 0, sc, false, false);
        }

        public QueryServiceResponse GetICD10DiagnosisSummary(SearchCriteria sc)
        {
            Session();
            return DiagnosisBroker.Summary(0, 0, 0, sc, false, true);
        }

        public QueryServiceResponse GetDiagnosisDetail(int DiagnosisID)
        {
            Session();
            return DiagnosisBroker.Detail(DiagnosisBroker.Icd9, DiagnosisID);
        }

        public CreateServiceResponse CreateDiagnosisDetail()
        {
            Session();
            return DiagnosisBroker.Blank(DiagnosisBroker.Icd9);
        }

        public UpdateServiceResponse UpdateDiagnosisDetail(DataSet data)
        {
            Session();
            return DiagnosisBroker.Update(DiagnosisBroker.Icd9, data);
        }

        public UpdateServiceResponse DeleteDiagnosis(int DiagnosisID)
        {
            Session();
            return GeneralBroker.Remove(DiagnosisBroker.Icd9, DiagnosisID);
        }
    }
}
