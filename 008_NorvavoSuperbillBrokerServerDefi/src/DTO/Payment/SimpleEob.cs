namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Payment
{
    using System.Collections.Generic;
    using Norvavo.Superbill.AuditLog.Core;
    using Norvavo.Superbill.AuditLog.Data.Entity;
    using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;

    /// <summary>
    ///     SimpleEOB DTO
    /// </summary>
    [AuditClass(EntityName = "PaymentClaim", AuditType = AuditType.Revenue)]
    public class SimpleEob : BaseAuditLog
    {
        /// <summary>
        ///     Gets or Sets PaymentID
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityGuid)]
        public int? PaymentID { get; set; }

        /// <summary>
        ///     Gets or Sets Entity Text
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityText)]
        public string EntityText { get; set; }

        /// <summary>
        ///     Gets or Sets Subentity Text
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.SubEntityText)]
        public string SubEntityText { get; set; }

        /// <summary>
        ///     Gets or Sets ClaimID
        /// </summary>
        public int? ClaimID { get; set; }

        /// <summary>
        ///     Gets or Sets EncounterID
        /// </summary>
        [AuditProperty(AuditAttributeName = "EncounterID")]
        public long? EncounterID { get; set; }

        /// <summary>
        ///     Gets or Sets Notes
        /// </summary>
        [AuditProperty(AuditAttributeName = "Notes")]
        public string Notes { get; set; }

        /// <summary>
        ///     Gets or Sets SimpleEob
        /// </summary>
        [AuditProperty(AuditAttributeName = "SimpleEOB")]
        public string SimpleEOB { get; set; }

        /// <summary>
        ///     Gets Or Sets a List of SimpleEobType
        /// </summary>
        public List<SimpleEobType> SimpleEobType { get; set; }
    }
}
