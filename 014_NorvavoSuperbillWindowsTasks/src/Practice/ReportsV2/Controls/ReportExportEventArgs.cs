/*
 * Carries the export format picked on a report viewer's export button to handlers of its export
 * event; the format is fixed at construction.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public class ReportExportEventArgs : EventArgs
    {
        private ReportExportType _exportType;

        public ReportExportType ExportType
        {
            get { return _exportType; }
        }

        public ReportExportEventArgs(ReportExportType exportType)
        {
            _exportType = exportType;
        }
    }
}
