/*
 * Support plan kinds with fixed values; the default zero matches no member.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum SupportPlanType
    {
        Email = 3,
        None = 4,
        Phone = 6
    }
}
