namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    /// <summary>
    /// Access Type
    /// </summary>
    public enum AccessType
    {
        /// <summary>
        /// UNKNOWN is 0, so default access grants neither read nor write.
        /// </summary>
        UNKNOWN = 0,
        READ,
        WRITE
    }
}
