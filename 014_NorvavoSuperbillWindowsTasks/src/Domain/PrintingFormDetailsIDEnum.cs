/*
 * Three printing enumerations: a print mode choice, and two number sets for the same list of claim
 * forms.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public enum PrintStatusEnum
    {
        UseDefault,
        WithBackground,
        WithoutBackground,
        AutoFromDefinition,
        PrintAll
    }

    public enum PrintingFormIDEnum
    {
        UB04 = 25,
        CMS1500_with_NPI_numbers = 19,
        CMS1500_02_12_with_background = 27,
        CMS1500 = 1,
        CMS1500_02_12 = 26,
        CMS1500_with_NPI_numbers_and_background = 22,
        CMS1500_with_background = 11,
    }

    /// <summary>
    /// Member names match PrintingFormIDEnum but the numbers differ, so conversion must go by name:
    /// UB04 is 25 there and 89 here.
    /// </summary>
    public enum PrintingFormDetailsIDEnum
    {
        UB04 = 89,
        CMS1500_with_NPI_numbers = 76,
        CMS1500_02_12_with_background = 92,
        CMS1500 = 1,
        CMS1500_02_12 = 91,
        CMS1500_with_NPI_numbers_and_background = 80,
        CMS1500_with_background = 16,
    }
}
