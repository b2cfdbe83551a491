/*
 * Period lengths, implicitly numbered: Month is 0, Quarter 1, Year 2.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard
{
    public enum PeriodType
    {
        Month,
        Quarter,
        Year
    }
}
