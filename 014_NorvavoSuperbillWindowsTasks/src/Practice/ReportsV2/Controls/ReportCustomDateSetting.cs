namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    /// <summary>
    /// The kind of a report's single date: today or a date the user picks.
    /// </summary>
    public class ReportCustomDateSetting : BaseReportCustomDateSetting
    {
        public enum ReportDateType
        {
            Today,
            Custom
        }

        public ReportCustomDateSetting(string text) : base(typeof(ReportDateType), text)
        {
        }

        protected override string[] GetDefaultDates(object dateType)
        {
            return (ReportDateType)dateType == ReportDateType.Today ? new[] { "Today", "Today" } : null;
        }
    }
}
