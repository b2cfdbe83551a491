/*
 * Maps each preset date range to a pair of named date tokens, start first and end second, which
 * the base class requests through its GetDefaultDates override. Custom gets no pair at all.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    /// <summary>
    /// The kind of a report's date range: month, quarter or year to date, or dates the user picks.
    /// </summary>
    public class ReportCustomDateRangeSetting : BaseReportCustomDateSetting
    {
        public enum ReportDateRangeType
        {
            MonthToDate,
            QuarterToDate,
            YearToDate,
            Custom
        }

        public ReportCustomDateRangeSetting(string text) : base(typeof(ReportDateRangeType), text)
        {
        }

        protected override string[] GetDefaultDates(object dateType)
        {
            // The cast unboxes dateType. It throws InvalidCastException when the object is not a
            // boxed ReportDateRangeType or a boxed value of the enum's underlying int type.
            switch ((ReportDateRangeType)dateType)
            {
                case ReportDateRangeType.MonthToDate:
                    return new[] { "FirstOfMonth", "Today" };
                case ReportDateRangeType.QuarterToDate:
                    return new[] { "FirstOfQuarter", "Today" };
                case ReportDateRangeType.YearToDate:
                    return new[] { "FirstOfYear", "Today" };
                // Custom lands here, and so does any unnamed number cast to the enum. Null means
                // there is no default pair, so both dates must come from elsewhere.
                default:
                    return null;
            }
        }
    }
}
