// Stands in for the Infragistics.Win.UltraWinSchedule enums that the calendar sets.
namespace Infragistics.Win.UltraWinSchedule
{
    public enum SelectType { Default, None, Single, Extended, Continuous }

    public enum DayViewGroupingStyle { Default, ByDate, ByOwner }

    public enum TimeDisplayStyleEnum { Default, None, ActivityTitle }

    public enum TipStyleActivity { Default, None, ActivityPreview }

    public enum FirstDayOfWeek { Default, Sunday, Monday }

    /// <summary>
    /// Numbered like System.DayOfWeek.
    /// </summary>
    public enum DayOfWeekEnum { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }

    /// <summary>
    /// Each value is its length in minutes.
    /// </summary>
    public enum TimeSlotInterval
    {
        OneMinute = 1,
        TwoMinutes = 2,
        ThreeMinutes = 3,
        FourMinutes = 4,
        FiveMinutes = 5,
        SixMinutes = 6,
        TenMinutes = 10,
        TwelveMinutes = 12,
        FifteenMinutes = 15,
        TwentyMinutes = 20,
        ThirtyMinutes = 30,
        SixtyMinutes = 60
    }
}
