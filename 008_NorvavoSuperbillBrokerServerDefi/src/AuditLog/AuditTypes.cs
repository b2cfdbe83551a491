namespace Norvavo.Superbill.AuditLog.Data.Entity
{
    public enum AuditType
    {
        Revenue,
        ClaimTransaction
    }

    /// <summary>
    /// None is the value of a property recorded by AuditAttributeName alone.
    /// </summary>
    public enum AuditAttributeType
    {
        None = 0,
        EntityCustomerId,
        EntityPracticeId,
        EntityUserId,
        EntityGuid,
        EntityText,
        SubEntityText,
        PaymentId
    }
}
