namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Enumerates a query for Procedure Code category groups
    /// </summary>
    public enum ProcedureCodeCategorySearchQueryDomain
    {
        /// <summary>
        /// All = 0 searches the name, description and notes.
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                ProcedureCodeCategoryName = 1,
        [EnumDescription("Description")]
                Description = 2,
        [EnumDescription("Notes")]
                Notes = 3
    }
}
