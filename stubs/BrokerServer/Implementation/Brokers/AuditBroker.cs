// Stands in for the broker server's AuditBroker (serves IAuditBroker from the in-memory Store).
using System;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Security;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Records that a user acknowledged the warning that a provider or practice being deactivated
    /// keeps other subscriptions (DEACTIVATEACKNOWLEDGEMENT).
    /// </summary>
    public class AuditBroker : BrokerBase, IAuditBroker
    {
        private static UpdateServiceResponse Acknowledge(string kind, int id)
        {
            SecurityChecker.SecuritySession session = Session();
            DataSet data = Store.Blank("DEACTIVATEACKNOWLEDGEMENT");
            data.Tables[0].Rows.Add(null, kind, id, session.CustomerId, session.UserId, DateTime.Now);
            return new UpdateServiceResponse(Store.Save(data, "DEACTIVATEACKNOWLEDGEMENT"));
        }

        public UpdateServiceResponse CreateProviderDeactivateAcknowledgementAudit(int pmProviderId) => Acknowledge("Provider", pmProviderId);
        public UpdateServiceResponse CreatePracticeDeactivateAcknowledgementAudit(int pmPracticeId) => Acknowledge("Practice", pmPracticeId);
    }
}
