namespace Norvavo.Superbill.BrokerServer.Definition.DTO.MultifactorAuthentication
{
    using System;

    /// <summary>
    ///     Response for a check user status request
    /// </summary>
    public class CheckUserStatusResponse
    {
        /// <summary>
        ///     The user's status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        ///     The guid of the user
        /// </summary>
        public Guid UserGuid { get; set; }
    }
}
