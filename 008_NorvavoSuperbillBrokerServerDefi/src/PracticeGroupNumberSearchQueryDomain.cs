/*
 * Selects which group number field a search matches against; every member carries a label, with
 * ServiceLocationName shown as Service Location(s).
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Enum for query by group number
    /// </summary>
    public enum PracticeGroupNumberSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Type")]
                Type = 1,
        [EnumDescription("Number")]
                Number = 2,
        [EnumDescription("Payer")]
                Payer = 3,
        [EnumDescription("Service Location(s)")]
                ServiceLocationName = 4
    }
}
