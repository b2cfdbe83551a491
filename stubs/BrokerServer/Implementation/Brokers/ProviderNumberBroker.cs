// Stands in for the broker server's ProviderNumberBroker (serves IProviderNumberBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ProviderNumberBroker : BrokerBase, IProviderNumberBroker
    {
        public QueryServiceResponse GetProviderNumbers(int doctorID) => throw NotYet();
        public UpdateServiceResponse UpdateProviderNumbers(DataSet data) => throw NotYet();
    }
}
