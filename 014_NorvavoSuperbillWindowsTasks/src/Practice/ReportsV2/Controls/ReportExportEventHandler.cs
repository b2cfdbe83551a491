/*
 * Delegate for report export events, plus the export formats, each tagged with an EnumDescription
 * string.
 */
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public delegate void ReportExportEventHandler(object sender, ReportExportEventArgs e);

    public enum ReportExportType
    {
        [EnumDescription("Excel")]
        Excel,

        [EnumDescription("PDF")]
        PDF,

        [EnumDescription("CSV")]
        CSV,
    }
}
