/*
 * Selects which provider field a search matches against; members 0 to 8 carry labels that drop the
 * Doctor prefix, such as DoctorNPI shown as NPI.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Enumeration of queries that one can run against the Provider domain.
    /// </summary>
    public enum ProviderSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                DoctorName = 1,
        [EnumDescription("Office Phone")]
                DoctorWorkPhone = 2,
        [EnumDescription("Mobile Phone")]
                DoctorMobilePhone = 3,
        [EnumDescription("Home Phone")]
                DoctorHomePhone = 4,
        [EnumDescription("Email")]
                DoctorEmail = 5,
        [EnumDescription("NPI")]
                DoctorNPI = 6,
        [EnumDescription("Active")]
                DoctorActive = 7,
        [EnumDescription("Type")]
                DoctorType = 8,
                /// <summary>
                /// EXACTMATCHVERIFY, 9, and ByName, 10, carry no label, and ByName is a different
                /// value from DoctorName, 1.
                /// </summary>
                EXACTMATCHVERIFY = 9,
                ByName = 10
    }
}
