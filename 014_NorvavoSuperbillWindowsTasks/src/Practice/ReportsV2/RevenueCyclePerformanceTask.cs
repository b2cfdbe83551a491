/*
 * Shows the page at /practice-health-ui/ in the embedded browser, as a task titled Revenue Cycle
 * Performance. The TaskName attribute registers it under revenue-cycle-performance.
 */
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    [TaskName(TASK_NAME)]
    public class RevenueCyclePerformanceTask : GalvatronHtml5Task
    {
        public const string TASK_NAME = "revenue-cycle-performance";
        private const string TITLE = "Revenue Cycle Performance";

        public RevenueCyclePerformanceTask(int practiceId) : base (practiceId)
        {
            SetTitle(TITLE);
            InitBrowser("/practice-health-ui/", false);
        }
    }
}
