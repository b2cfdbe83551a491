// Stands in for the broker server's SharedDiagnosisBroker (serves ISharedDiagnosisBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class SharedDiagnosisBroker : BrokerBase, ISharedDiagnosisBroker
    {
        public QueryServiceResponse GetDiagnosisSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetICD10DiagnosisSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetDiagnosisDetail(int DiagnosisID) => throw NotYet();
        public CreateServiceResponse CreateDiagnosisDetail() => throw NotYet();
        public UpdateServiceResponse UpdateDiagnosisDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteDiagnosis(int DiagnosisID) => throw NotYet();
    }
}
