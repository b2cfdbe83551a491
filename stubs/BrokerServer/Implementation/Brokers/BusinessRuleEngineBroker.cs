// Stands in for the broker server's BusinessRuleEngineBroker (serves IBusinessRuleEngineBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class BusinessRuleEngineBroker : BrokerBase, IBusinessRuleEngineBroker
    {
        public QueryServiceResponse GetBusinessRuleSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public UpdateServiceResponse DeleteBusinessRule(int businessRuleID) => throw NotYet();
        public CreateServiceResponse CreateBusinessRuleDetail() => throw NotYet();
        public QueryServiceResponse GetBusinessRuleDetail(int businessRuleID) => throw NotYet();
        public UpdateServiceResponse UpdateBusinessRuleDetail(DataSet data) => throw NotYet();
        public int NoOp() => throw Uncalled();
    }
}
