/*
 * Status values for mobile encounters; All takes 0, the enum's default value.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum MobileEncounterStatus
    {
        All = 0,
        ForReview = 1,
        Processed = 2
    }
}
