// Stands in for the broker server's WorkersCompContactBroker (serves IWorkersCompContactBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class WorkersCompContactBroker : BrokerBase, IWorkersCompContactBroker
    {
        public QueryServiceResponse GetWorkersCompContactDetail(int workersCompContactInfoID) => throw NotYet();
        public CreateServiceResponse CreateWorkersCompContactDetail() => throw NotYet();
        public UpdateServiceResponse UpdateWorkersCompContactetail(DataSet data) => throw NotYet();
        public QueryServiceResponse GetWorkersCompContactSummary(SearchCriteria sc) => throw NotYet();
        public UpdateServiceResponse DeleteWorkersCompContact(int workersCompContactInfoID) => throw NotYet();
    }
}
