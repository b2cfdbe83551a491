namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a License query.
    /// </summary>
    public enum LicenseSearchQueryDomain
    {
        /// <summary>
        /// All = 0 means every field. The other values pick one column.
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("License Name")]
                LicenseName = 1,
        [EnumDescription("License ID")]
                LicenseID = 2
    }
}
