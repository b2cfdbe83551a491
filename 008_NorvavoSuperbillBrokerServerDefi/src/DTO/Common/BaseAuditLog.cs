namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Common
{
    using Norvavo.Superbill.AuditLog.Core;
    using Norvavo.Superbill.AuditLog.Data.Entity;

    /// <summary>
    ///     Common Base Audit Log Class
    /// </summary>
    public class BaseAuditLog
    {
        /// <summary>
        /// Gets or Sets CustomerID
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityCustomerId)]
        public int CustomerID { get; set; }

        /// <summary>
        /// Gets or Sets PracticeID
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityPracticeId)]
        public int PracticeID { get; set; }

        /// <summary>
        /// Gets or Sets UserID
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityUserId)]
        public int UserID { get; set; }
    }
}
