namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Authentication
{
    /// <summary>
    ///     Data Transfer Object - Authorization
    /// </summary>
    public class AuthorizationDto
    {
        /// <summary>
        ///     Gets or Sets id
        /// </summary>
        public int id { get; set; }

        /// <summary>
        ///     Gets or Sets token
        /// </summary>
        public string token { get; set; }

        /// <summary>
        ///     Gets or Sets session ID (for Cookie-based authentication)
        /// </summary>
        public string sessionId { get; set; }

        /// <summary>
        ///     Gets or Sets createdDate
        /// </summary>
        public long createdDateTime { get; set; }
    }
}
