/*
 * Applied-status values for payments; All takes 0, the enum default.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum PaymentAppliedStatus
    {
        All = 0,
        Applied = 1,
        Unapplied = 2,
        UnappliedOnly = 3,
        NotSpecified = 4
    }
}
