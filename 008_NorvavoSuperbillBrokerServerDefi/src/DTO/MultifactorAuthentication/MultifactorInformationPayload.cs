namespace Norvavo.Superbill.BrokerServer.Definition.DTO.MultifactorAuthentication
{
    using Authentication;
    using Newtonsoft.Json;

    /// <summary>
    ///     Multi factor authentication information.
    /// </summary>
    public class MultifactorInformationPayload
    {
        /// <summary>
        ///     Whether or not multi factor authentication is required.
        /// </summary>
        [JsonProperty("NeedMfa")]
        public bool MultifactorAuthenticationRequired { get; set; }

        /// <summary>
        ///     The multifactor authentication methods.
        /// </summary>
        [JsonProperty("MfaOptions")]
        public MultifactorMethod[] MultifactorMethods { get; set; } = new MultifactorMethod[] { };
    }
}
