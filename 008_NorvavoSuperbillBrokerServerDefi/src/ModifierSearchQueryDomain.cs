namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a procedure modifier query.
    /// </summary>
    public enum ModifierSearchQueryDomain
    {
        /// <summary>
        /// The value names differ from the labels shown: ModifierName is labeled "Name".
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                ModifierName = 1,
        [EnumDescription("Description")]
                ModifierDescription = 2
    }
}
