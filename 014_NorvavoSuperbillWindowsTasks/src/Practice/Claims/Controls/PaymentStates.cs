/*
 * Payment steps. Default is 0, so an unset field reads as Default.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public enum PaymentStates
    {
        Default,
        ReadyForCredit,
        ReadyForECheck,
        Authorized
    }
}
