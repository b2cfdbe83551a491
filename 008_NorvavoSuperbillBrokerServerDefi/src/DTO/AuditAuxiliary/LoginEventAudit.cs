namespace Norvavo.Superbill.BrokerServer.Definition.DTO.AuditAuxiliary
{
    using System;

    /// <summary>
    ///     BillAudLoginEvent save request.
    /// </summary>
    public class LoginEventAudit
    {
        /// <summary>
        ///     Gets/Sets Id
        /// </summary>
        public long id { get; set; }

        /// <summary>
        ///     Gets/Sets Customer Id
        /// </summary>
        public long customerId { get; set; }

        /// <summary>
        ///     Gets/Sets user's equivalent guid on practice managment side
        /// </summary>
        public Guid practiceGuid { get; set; }

        /// <summary>
        ///     Gets/Sets user's current email address
        /// </summary>
        public string loginUserEmailAddress { get; set; }

        /// <summary>
        ///     Gets/Sets login auditing action
        /// </summary>
        public string auditAction { get; set; }

        /// <summary>
        ///     Gets/Sets login status
        /// </summary>
        public string status { get; set; }

        /// <summary>
        ///     Gets/Sets user's login IP address
        /// </summary>
        public string loginIPAddress { get; set; }

        /// <summary>
        ///     Gets/Sets login application
        /// </summary>
        public string loginApp { get; set; }
    }
}
