namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Defines the broker for custom audit operations.
    /// </summary>
    public interface IAuditBroker
    {
        /// <summary>
        /// Inserts a provider deactivation acknowledgment audit record into NorvavoAudit.dbo.Audit
        /// </summary>
        /// <param name="pmProviderId">The id of the provider being deactivated.</param>
        UpdateServiceResponse CreateProviderDeactivateAcknowledgementAudit(int pmProviderId);

        /// <summary>
        /// Inserts a practice deactivation acknowledgment audit record into NorvavoAudit.dbo.Audit
        /// </summary>
        /// <param name="pmPracticeId">The id of the practice being deactivated.</param>
        UpdateServiceResponse CreatePracticeDeactivateAcknowledgementAudit(int pmPracticeId);
    }
}
