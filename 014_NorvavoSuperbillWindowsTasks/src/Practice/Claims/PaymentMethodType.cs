using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    /// <summary>
    /// Repeat lets the authorization view be shown again.
    /// </summary>
    public enum PaymentAuthViewResult
    {
        Repeat,
        Approved,
        Denied
    }

    public enum ChargeModes
    {
        CreditCardPresent,
        CreditCardNotPresent,
        ECheck
    }
}
