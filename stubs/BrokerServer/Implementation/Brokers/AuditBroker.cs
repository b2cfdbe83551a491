// Stands in for the broker server's AuditBroker (serves IAuditBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class AuditBroker : BrokerBase, IAuditBroker
    {
        public UpdateServiceResponse CreateProviderDeactivateAcknowledgementAudit(int pmProviderId) => throw NotYet();
        public UpdateServiceResponse CreatePracticeDeactivateAcknowledgementAudit(int pmPracticeId) => throw NotYet();
    }
}
