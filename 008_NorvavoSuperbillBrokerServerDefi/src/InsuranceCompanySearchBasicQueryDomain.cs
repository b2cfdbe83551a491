namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a basic Insurance Company query.
    /// </summary>
    public enum InsuranceCompanySearchBasicQueryDomain
    {
        /// <summary>
        /// All = 0 searches every field. The other values select a single column, and the
        /// descriptions are the labels shown on screen.
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                Name = 1,
        [EnumDescription("Address")]
                Address = 2,
        [EnumDescription("Phone")]
                Phone = 3
    }
}
