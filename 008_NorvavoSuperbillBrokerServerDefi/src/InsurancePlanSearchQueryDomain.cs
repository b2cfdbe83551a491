/*
 * Selects which insurance plan field a search matches against; members 0 to 6 carry
 * EnumDescription labels.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a Insurance Plan query.
    /// </summary>
    public enum InsurancePlanSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Insurance Company")]
        InsuranceCompany = 1,
        [EnumDescription("Plan Name")]
                PlanName = 2,
        [EnumDescription("Address")]
                Address = 3,
        [EnumDescription("Phone")]
                Phone = 4,
        [EnumDescription("EDI Payer Number")]
                EDIPayerNumber = 5,
        [EnumDescription("Clearinghouse")]
                Clearinghouse = 6,
                /// <summary>
                /// None, Name and PayerPlanName, values 7 to 9, carry no label, and Name is a
                /// distinct value from PlanName, 2.
                /// </summary>
                None = 7,
                Name = 8,
                PayerPlanName = 9
    }
}
