namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    public enum UserEmailVerifiedType
    {
        /// <summary>
        /// Unverified is 0, so it is the default for a new value.
        /// </summary>
        Unverified,
        Legacy, // Verification not required
        Verified // Verification succeeded
    }
}
