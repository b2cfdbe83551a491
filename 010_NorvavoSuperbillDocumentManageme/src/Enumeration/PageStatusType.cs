namespace Norvavo.Superbill.DocumentManagementServer.Client.Enumeration
{
    /// <summary>
    /// Page status type
    /// </summary>
    public enum PageStatusType
    {
        /// <summary>
        /// Page is in normal state
        /// </summary>
        Normal = 1,
        /// <summary>
        /// Page is in error state
        /// </summary>
        Error = 2,
        /// <summary>
        /// Page is in unprocessed state
        /// </summary>
        Unprocessed = 3,
    }
}
