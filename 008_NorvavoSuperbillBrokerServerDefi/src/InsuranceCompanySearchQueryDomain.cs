/*
 * Selects which insurance company field a search matches against; every member except ALL carries
 * an EnumDescription label.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for an Insurance Company query.
    /// </summary>
    public enum InsuranceCompanySearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                Name = 1,
        [EnumDescription("Address")]
                Address = 2,
        [EnumDescription("Phone")]
                Phone = 3,
        [EnumDescription("EDI Payer Number")]
                EDIPayerNumber = 4,
        [EnumDescription("Clearinghouse")]
                Clearinghouse = 5,
                /// <summary>
                /// ALL is a separate value, 6, from All, 0, and has no label.
                /// </summary>
                ALL = 6
    }
}
