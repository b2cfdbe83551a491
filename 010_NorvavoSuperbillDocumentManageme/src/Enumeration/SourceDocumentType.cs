namespace Norvavo.Superbill.DocumentManagementServer.Client.Enumeration
{
    /// <summary>
    /// SourceDocumentType
    /// </summary>
    public enum SourceDocumentType
    {
        /// <summary>
        /// For scan 
        /// </summary>
        Scan = 1,
        /// <summary>
        /// For file 
        /// </summary>
        File = 2
    }
}
