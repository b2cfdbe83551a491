
/*
 * Selects which patient case field a search matches against; every member carries an
 * EnumDescription label, with CasePayerScenario, for example, labeled Payer Scenario.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a patient case query.
    /// </summary>
    public enum PatientCaseSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                CaseName = 1,
        [EnumDescription("Payer Scenario")]
                CasePayerScenario = 2,
        [EnumDescription("Active")]
                CaseActive = 3,
        [EnumDescription("Primary Insurance")]
                CasePrimaryInsurance = 4,
        [EnumDescription("Secondary Insurance")]
                CaseSecondaryInsurance = 5
    }
}
