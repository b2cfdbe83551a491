// Stands in for the broker server's CapitatedAccountBroker (serves ICapitatedAccountBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class CapitatedAccountBroker : BrokerBase, ICapitatedAccountBroker
    {
        public QueryServiceResponse GetCapitatedAccountSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetCapitatedAccountDetail(int CapitatedAccountID) => throw NotYet();
        public CreateServiceResponse CreateCapitatedAccountDetail() => throw NotYet();
        public UpdateServiceResponse UpdateCapitatedAccountDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteCapitatedAccount(int CapitatedAccountID) => throw NotYet();
    }
}
