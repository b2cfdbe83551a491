namespace Norvavo.Superbill.BrokerServer.Definition.DTO.AuditAuxiliary
{
    /// <summary>
    ///     Auditing info when we lock/unlock user account, norvavo timeout happens.
    /// </summary>
    public class LockUserEvent
    {
        /// <summary>
        ///     Gets/Sets user's id
        /// </summary>
        public long userId { get; set; }

        /// <summary>
        ///     Gets/Sets user's norvavo id
        /// </summary>
        public long norvavoId { get; set; }

        /// <summary>
        ///     Gets/Sets lock action IP Address
        /// </summary>
        public string lockIPAddress { get; set; }

        /// <summary>
        ///     Gets/Sets action that is performed.
        /// </summary>
        public string action { get; set; }

        /// <summary>
        ///     Gets/Sets source location (web, commondesktop, dekstophost, gui)
        /// </summary>
        public string sourceLocation { get; set; }

        /// <summary>
        ///     Gets/Sets modified by user.
        /// </summary>
        public string modifiedBy { get; set; }
    }
}
