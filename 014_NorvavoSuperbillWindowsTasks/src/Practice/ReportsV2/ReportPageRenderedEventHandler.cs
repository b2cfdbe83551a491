/*
 * Event delegate that passes a sender and ReportPageRenderEventArgs.
 */
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    public delegate void ReportPageRenderedEventHandler(object sender, ReportPageRenderEventArgs e);
}
