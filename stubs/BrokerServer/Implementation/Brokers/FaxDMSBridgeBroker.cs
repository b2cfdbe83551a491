// Stands in for the broker server's FaxDMSBridgeBroker (serves ISharedFaxDMSBridgeBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class FaxDMSBridgeBroker : BrokerBase, ISharedFaxDMSBridgeBroker
    {
        public QueryServiceResponse GetCustomerPracticeForDNIS(string DNIS) => throw Uncalled();
    }
}
