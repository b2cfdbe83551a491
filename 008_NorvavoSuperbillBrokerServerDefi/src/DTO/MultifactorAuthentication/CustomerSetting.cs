namespace Norvavo.Superbill.BrokerServer.Definition.DTO.MultifactorAuthentication
{
    using System;

    /// <summary>
    ///     The access configs for multi factor authentication
    /// </summary>
    [Serializable]
    public class CustomerSetting
    {
        /// <summary>
        ///     The system name
        /// </summary>
        public string SystemName { get; set; }

        /// <summary>
        ///     The customer id
        /// </summary>
        public long CustomerId { get; set; }

        /// <summary>
        ///     Whether or not multi factor authentication is enabled
        /// </summary>
        public bool MfaEnabled { get; set; }
    }
}
