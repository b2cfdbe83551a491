using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    /// <summary>
    /// Repeat lets the authorization view be shown again. None: the view was closed without a
    /// choice.
    /// </summary>
    public enum PaymentAuthViewResult
    {
        None,
        Repeat,
        Approved,
        Denied
    }

    /// <summary>
    /// None: no way of charging chosen yet.
    /// </summary>
    public enum ChargeModes
    {
        None,
        CreditCardPresent,
        CreditCardNotPresent,
        ECheck
    }
}
