/*
 * Claim states with fixed values, so the default zero is InProcess.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    public enum ClaimState
    {
        InProcess = 0,
        Error = 1,
        Sent = 2,
        Complete = 3
    }
}
