/*
 * Delegate that returns a bool. With several handlers attached, the caller sees only the last
 * handler's result.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public delegate bool ApplyTransactionEvent(object sender);
}
