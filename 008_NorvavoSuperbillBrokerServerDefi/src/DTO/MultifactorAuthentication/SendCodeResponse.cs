namespace Norvavo.Superbill.BrokerServer.Definition.DTO.MultifactorAuthentication
{
    using System;

    /// <summary>
    ///     Used in response of send code restful endpoint
    /// </summary>
    [Serializable]
    public class SendCodeResponse
    {
        /// <summary>
        ///     The user guid
        /// </summary>
        public Guid UserGuid { get; set; }

        /// <summary>
        ///     The system name
        /// </summary>
        public string SystemName { get; set; }

        /// <summary>
        ///     The send code status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        ///     The number of retries left
        /// </summary>
        public int RetriesLeft { get; set; }

        /// <summary>
        ///     The number of resends left
        /// </summary>
        public int ResendsLeft { get; set; }
    }
}
