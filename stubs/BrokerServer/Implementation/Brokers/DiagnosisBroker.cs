// Stands in for the broker server's DiagnosisBroker (serves IDiagnosisBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class DiagnosisBroker : BrokerBase, IDiagnosisBroker
    {
        public QueryServiceResponse GetDiagnosisTemplateSummary(int practiceID) => throw NotYet();
        public QueryServiceResponse GetDiagnosisCategorySummary(int templateID) => throw NotYet();
        public QueryServiceResponse GetDiagnosisSummary(int active, SearchCriteria sc, bool getalldiagcodes = false) => throw NotYet();
        public QueryServiceResponse GetDiagnosisSummary(int active, int templateID, int categoryID, SearchCriteria sc, bool getalldiagcodes = false) => throw NotYet();
        public QueryServiceResponse GetICD10DiagnosisSummary(int active, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetDiagnosisSummaryForFeeSchedule(ParameterizedSearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetDiagnosisDetail(int DiagnosisID) => throw NotYet();
        public QueryServiceResponse GetICD10DiagnosisDetail(int DiagnosisID) => throw NotYet();
        public CreateServiceResponse CreateDiagnosisDetail() => throw NotYet();
        public CreateServiceResponse CreateICD10DiagnosisDetail() => throw NotYet();
        public UpdateServiceResponse UpdateDiagnosisDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse UpdateICD10DiagnosisDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteDiagnosis(int DiagnosisID) => throw NotYet();
    }
}
