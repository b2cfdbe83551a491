// Stands in for the broker server's InstrumentationBroker: LocalBrokerFactory names it, but no broker interface or getter uses it.
namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class InstrumentationBroker : BrokerBase
    {
    }
}
