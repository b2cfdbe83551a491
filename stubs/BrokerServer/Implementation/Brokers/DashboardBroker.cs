// Stands in for the broker server's DashboardBroker (serves IDashboardBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class DashboardBroker : BrokerBase, IDashboardBroker
    {
        public DashboardBusinessManagerDto GetDashboardBusinessManager(int practiceId, int userID) => throw NotYet();
        public DashboardMedicalOfficeDto GetDashboardMedicalOffice(int practiceId, int userID) => throw NotYet();
        public QueryServiceResponse GetBusinessManagerKeyIndicators(int practiceId) => throw NotYet();
        public QueryServiceResponse GetMedicalOfficeKeyIndicators(int practiceId) => throw NotYet();
    }
}
