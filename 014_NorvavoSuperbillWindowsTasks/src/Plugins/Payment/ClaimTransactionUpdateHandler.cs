/*
 * Event delegate that passes a sender and ClaimTransactionUpdateEventArgs.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public delegate void ClaimTransactionUpdateHandler(object sender, ClaimTransactionUpdateEventArgs args);
}
