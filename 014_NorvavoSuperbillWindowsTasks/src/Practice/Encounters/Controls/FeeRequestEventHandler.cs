/*
 * Delegate that returns a decimal fee. With several handlers attached, only the last result comes
 * back.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public delegate decimal FeeRequestEventHandler(object sender, FeeRequestEventArgs e);
}
