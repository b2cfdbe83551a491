namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a ServiceLocation query.
    /// </summary>
    public enum ServiceLocationSearchQueryDomain
    {
        /// <summary>
        /// All = 0 searches every location field shown below.
        /// </summary>
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                LocationName = 1,
        [EnumDescription("Address")]
                LocationAddress = 2,
        [EnumDescription("Phone")]
                LocationPhone = 3,
        [EnumDescription("Fax")]
                LocationFax = 4,
        [EnumDescription("Place of Service")]
                LocationPlaceOfService = 5
    }
}
