namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Payment
{
    using System;
    using Norvavo.Superbill.AuditLog.Core;
    using Norvavo.Superbill.AuditLog.Data.Entity;
    using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;

    /// <summary>
    ///     Payment DTO
    /// </summary>
    [AuditClass(EntityName = "Payment", AuditType = AuditType.Revenue)]
    public class Payment : BaseAuditLog
    {
        /// <summary>
        ///     Gets or Sets PaymentID
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityGuid)]
        public int? PaymentID { get; set; }

        /// <summary>
        ///     Gets or Sets EntityText
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.EntityText)]
        public string EntityText { get; set; }

        /// <summary>
        ///     Gets or Sets SubEntityText
        /// </summary>
        [AuditProperty(AuditAttributeType = AuditAttributeType.SubEntityText)]
        public string SubEntityText { get; set; }

        /// <summary>
        ///     Gets or Sets PaymentNumber
        /// </summary>
        [AuditProperty(AuditAttributeName = "PaymentNumber")]
        public string PaymentNumber { get; set; }

        /// <summary>
        ///     Gets or Sets BatchID
        /// </summary>
        [AuditProperty(AuditAttributeName = "BatchID")]
        public string BatchID { get; set; }

        /// <summary>
        ///     Gets or Sets PostingDate
        /// </summary>
        [AuditProperty(AuditAttributeName = "PostingDate")]
        public DateTime? PostingDate { get; set; }

        /// <summary>
        ///     Gets or Sets PatientPayerName
        /// </summary>
        [AuditProperty(AuditAttributeName = "PatientPayerName")]
        public string PatientPayerName { get; set; }

        /// <summary>
        ///     Gets or Sets InsurancePayerName
        /// </summary>
        [AuditProperty(AuditAttributeName = "InsurancePayerName")]
        public string InsurancePayerName { get; set; }

        /// <summary>
        ///     Gets or Sets OtherPayerName
        /// </summary>
        [AuditProperty(AuditAttributeName = "OtherPayerName")]
        public string OtherPayerName { get; set; }

        /// <summary>
        ///     Gets or Sets AppointmentID
        /// </summary>
        [AuditProperty(AuditAttributeName = "AppointmentID")]
        public string AppointmentID { get; set; }

        /// <summary>
        ///     Gets or Sets PaymentCategoryDescription
        /// </summary>
        [AuditProperty(AuditAttributeName = "PaymentCategoryDescription")]
        public string PaymentCategoryDescription { get; set; }

        /// <summary>
        ///     Gets or Sets PaymentCategoryID
        /// </summary>
        public string PaymentCategoryID { get; set; }

        /// <summary>
        ///     Gets or Sets PaymentMethodDescription
        /// </summary>
        [AuditProperty(AuditAttributeName = "PaymentMethodDescription")]
        public string PaymentMethodDescription { get; set; }

        /// <summary>
        ///     Gets or Sets PaymentMethodCode
        /// </summary>
        public string PaymentMethodCode { get; set; }

        /// <summary>
        ///     Gets or Sets AdjudicationDate
        /// </summary>
        [AuditProperty(AuditAttributeName = "AdjudicationDate")]
        public DateTime? AdjudicationDate { get; set; }

        /// <summary>
        ///     Gets or Sets PaymentAmount
        /// </summary>
        [AuditProperty(AuditAttributeName = "PaymentAmount")]
        public decimal? PaymentAmount { get; set; }

        /// <summary>
        ///     Gets or Sets Description
        /// </summary>
        [AuditProperty(AuditAttributeName = "Description")]
        public string Description { get; set; }
    }
}
