/*
 * Event delegate that passes a sender and ServiceDatesRequestEventArgs.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public delegate void ServiceDatesRequestEventHandler(object sender, ServiceDatesRequestEventArgs e);
}
