// Stands in for the broker server's ServiceLocationBroker (serves IServiceLocationBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ServiceLocationBroker : BrokerBase, IServiceLocationBroker
    {
        public QueryServiceResponse GetServiceLocationSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public CreateServiceResponse CreateServiceLocationDetail() => throw NotYet();
        public QueryServiceResponse GetServiceLocationDetail(int locationID) => throw NotYet();
        public QueryServiceResponse GetPracticeServiceLocations(int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateServiceLocationDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteServiceLocation(int serviceLocationID) => throw NotYet();
        public QueryServiceResponse GetServiceLocationSummaryAbridged(int PracticeID) => throw NotYet();
    }
}
