/*
 * Event delegate that passes a sender and ReportFindCompleteEventArgs.
 */
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public delegate void ReportFindCompleteEventHandler(object sender, ReportFindCompleteEventArgs e);
}
