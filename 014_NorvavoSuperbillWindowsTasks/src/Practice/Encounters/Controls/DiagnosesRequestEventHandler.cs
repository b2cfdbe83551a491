/*
 * Event delegate that passes a sender and DiagnosesRequestEventArgs.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public delegate void DiagnosesRequestEventHandler(object sender, DiagnosesRequestEventArgs e);
}
