namespace Norvavo.Superbill.BrokerServer.Definition.DTO.MultifactorAuthentication
{
    using System;

    /// <summary>
    ///     Used in the response of verify multi factor code restful endpoint
    /// </summary>
    [Serializable]
    public class VerifyCodeResponse
    {
        /// <summary>
        ///     The user guid
        /// </summary>
        public Guid UserGuid { get; set; }

        /// <summary>
        ///     The verify status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        ///     Number of attempts left
        /// </summary>
        public int RetriesLeft { get; set; }
    }
}
