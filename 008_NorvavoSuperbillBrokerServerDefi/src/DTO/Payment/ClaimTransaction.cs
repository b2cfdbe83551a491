/*
 * Describes one claim transaction as an audit-log entry. It extends BaseAuditLog, the class
 * attribute tags it with the ClaimTransaction audit type and entity name, and each AuditProperty
 * tag links a property to an audit attribute. Untagged properties, such as the claim ids, the two
 * codes, Amount, TotalBalance, IsNew and IsModified, travel with the object but carry no audit
 * mapping.
 */
using Norvavo.Superbill.AuditLog.Core;
using Norvavo.Superbill.AuditLog.Data.Entity;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Payment
{
    [AuditClass(AuditType = AuditType.ClaimTransaction, EntityName = "ClaimTransaction")]
    public class ClaimTransaction : BaseAuditLog
    {
        /// <summary>
        /// The first three tagged properties name their audit attribute by an AuditAttributeType
        /// value, while every later tagged property names it by a string.
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.PaymentId)]
        public int? PaymentID { get; set; }

        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityText)]
        public string EntityText { get; set; }

        [AuditProperty(AuditAttributeType = AuditAttributeType.SubEntityText)]
        public string SubEntityText { get; set; }

        public long? ClaimID { get; set; }

        public long? ClaimTransactionID { get; set; }


        /// <summary>
        /// EncounterID is the only non-nullable id here, so it reads 0 when unset, while PaymentID,
        /// ClaimID, ClaimTransactionID and PatientId read null.
        /// </summary>
        [AuditProperty(AuditAttributeName = "EncounterID")]
        public long EncounterID { get; set; }

        [AuditProperty(AuditAttributeName = "PatientID")]
        public long? PatientId { get; set; }

        [AuditProperty(AuditAttributeName = "DateOfService")]
        public DateTime? DateOfService { get; set; }

        [AuditProperty(AuditAttributeName = "ProcedureCode")]
        public string ProcedureCode { get; set; }

        [AuditProperty(AuditAttributeName = "Payment")]
        public decimal? Payment { get; set; }

        /// <summary>
        /// Adjustment and Transfer are strings, while Payment and PatResp are decimal?, so only the
        /// latter two hold numeric amounts.
        /// </summary>
        [AuditProperty(AuditAttributeName = "Adjustment")]
        public string Adjustment { get; set; }

        public string DetailDescriptionTitle { get; set; }

        [AuditProperty(AuditAttributeName = "AdjustmentDescription")]
        public string AdjustmentDescription { get; set; }

        [AuditProperty(AuditAttributeName = "PatResp")]
        public decimal? PatResp { get; set; }

        [AuditProperty(AuditAttributeName = "Transfer")]
        public string Transfer { get; set; }

        public string AdjustmentCode { get; set; }
        public string ClaimTransactionTypeCode { get; set; }

        [AuditProperty(AuditAttributeName = "Notes")]
        public string Notes { get; set; }

        [AuditProperty(AuditAttributeName = "Rebill")]
        public string Rebill { get; set; }

        [AuditProperty(AuditAttributeName = "FollowUpDate")]
        public DateTime? FollowUpDate { get; set; }

        public decimal? Amount { get; set; }

        [AuditProperty(AuditAttributeName = "InsuranceCompanyName")]
        public string InsuranceCompanyName { get; set; }

        public decimal? TotalBalance { get; set; }
        public bool? IsNew { get; set; }
        public bool? IsModified { get; set; }

        [AuditProperty(AuditAttributeName = "Status")]
        public string Status { get; set; }
    }
}
