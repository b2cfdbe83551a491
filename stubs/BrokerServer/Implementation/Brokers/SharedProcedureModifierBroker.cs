// Stands in for the broker server's SharedProcedureModifierBroker (serves ISharedProcedureModifierBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class SharedProcedureModifierBroker : BrokerBase, ISharedProcedureModifierBroker
    {
        public QueryServiceResponse GetProcedureModifierSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureModifierDetail(string code) => throw NotYet();
        public CreateServiceResponse CreateProcedureModifierDetail() => throw NotYet();
        public UpdateServiceResponse UpdateProcedureModifierDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteProcedureModifier(string code) => throw NotYet();
    }
}
