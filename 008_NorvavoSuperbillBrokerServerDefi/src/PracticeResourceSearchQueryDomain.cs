namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a Practice Resource query.
    /// </summary>
    public enum PracticeResourceSearchQueryDomain
    {
        /// <summary>
        /// TypeName searches on the resource type's name, which is labeled "Type".
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                ResourceName = 1,
        [EnumDescription("Type")]
                TypeName = 2
    }
}
