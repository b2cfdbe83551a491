/*
 * Event delegate that passes a sender and ServiceLineSelectionEventArgs.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public delegate void SelectedServiceLineChangedHandler(object sender, ServiceLineSelectionEventArgs args);
}
