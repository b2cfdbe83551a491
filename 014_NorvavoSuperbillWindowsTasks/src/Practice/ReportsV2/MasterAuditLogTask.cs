using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    /// <summary>
    /// The practice's master audit log: the report of that name in the report viewer.
    /// </summary>
    [TaskName("Master Audit Log")]
    public class MasterAuditLogTask : ReportV2ViewerTask
    {
        private const string REPORT_NAME = "Master Audit Log";

        public MasterAuditLogTask(GeneralParameters parameters) : base(WithReportName(parameters))
        {
        }

        private static GeneralParameters WithReportName(GeneralParameters parameters)
        {
            if (!parameters.ContainsKey("ReportName"))
                parameters.Add("ReportName", REPORT_NAME, true);
            return parameters;
        }
    }
}
