// Stands in for Infragistics.Win.UltraWinSchedule's days: a calendar day, the work hours of each weekday, the
// selected date ranges, the days a view shows, its time slots and the month shown by a date picker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Day
    {
        internal Day(DateTime date) { Date = date.Date; }

        public DateTime Date { get; private set; }
    }

    /// <summary>
    /// The settings of one weekday. Only the time of day of the work times counts.
    /// </summary>
    public class DayOfWeek
    {
        internal DayOfWeek(System.DayOfWeek day)
        {
            IsWorkDay = day != System.DayOfWeek.Saturday && day != System.DayOfWeek.Sunday;
            WorkDayStartTime = new DateTime(1, 1, 1, 8, 0, 0);
            WorkDayEndTime = new DateTime(1, 1, 1, 17, 0, 0);
        }

        public bool IsWorkDay { get; set; }
        public DateTime WorkDayStartTime { get; set; }
        public DateTime WorkDayEndTime { get; set; }
    }

    public class DaysOfWeekCollection
    {
        private readonly DayOfWeek[] _days = new DayOfWeek[7];

        internal DaysOfWeekCollection()
        {
            for (int i = 0; i < 7; i++) _days[i] = new DayOfWeek((System.DayOfWeek)i);
        }

        public int Count { get { return _days.Length; } }

        public DayOfWeek this[System.DayOfWeek day] { get { return _days[(int)day]; } }

        public DayOfWeek this[DayOfWeekEnum day] { get { return _days[(int)day]; } }
    }

    public class DateRange
    {
        internal DateRange(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
    }

    /// <summary>
    /// The selected days, read as runs of consecutive days. Each change raises the calendar's
    /// AfterSelectedDateRangeChange.
    /// </summary>
    public class SelectedDateRanges : IEnumerable<DateRange>
    {
        private readonly SortedSet<DateTime> _dates = new SortedSet<DateTime>();
        private readonly UltraCalendarInfo _info;

        internal SelectedDateRanges(UltraCalendarInfo info) { _info = info; }

        public int Count { get { return Ranges().Count; } }

        public DateRange this[int index] { get { return Ranges()[index]; } }

        /// <summary>
        /// Every selected day, in order.
        /// </summary>
        internal IList<DateTime> Dates { get { return _dates.ToList(); } }

        public void Add(Day day) { Add(day.Date, day.Date); }

        public void Add(DateTime date) { Add(date, date); }

        public void Add(DateTime startDate, DateTime endDate)
        {
            AddDays(startDate, endDate);
            _info.OnAfterSelectedDateRangeChange();
        }

        public void Remove(DateTime date)
        {
            if (_dates.Remove(date.Date)) _info.OnAfterSelectedDateRangeChange();
        }

        public void Clear()
        {
            _dates.Clear();
            _info.OnAfterSelectedDateRangeChange();
        }

        /// <summary>
        /// Replaces the selection with one range and raises the change once, as a click in a view does.
        /// </summary>
        internal void Select(DateTime startDate, DateTime endDate)
        {
            _dates.Clear();
            AddDays(startDate, endDate);
            _info.OnAfterSelectedDateRangeChange();
        }

        private void AddDays(DateTime startDate, DateTime endDate)
        {
            if (endDate < startDate)
            {
                DateTime swap = startDate;
                startDate = endDate;
                endDate = swap;
            }
            for (DateTime d = startDate.Date; d <= endDate.Date; d = d.AddDays(1)) _dates.Add(d);
        }

        private List<DateRange> Ranges()
        {
            List<DateRange> ranges = new List<DateRange>();
            DateTime? start = null, last = null;
            foreach (DateTime d in _dates)
            {
                if (last == null || d != last.Value.AddDays(1))
                {
                    if (start != null) ranges.Add(new DateRange(start.Value, last.Value));
                    start = d;
                }
                last = d;
            }
            if (start != null) ranges.Add(new DateRange(start.Value, last.Value));
            return ranges;
        }

        public IEnumerator<DateRange> GetEnumerator() { return Ranges().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class VisibleDay
    {
        internal VisibleDay(DateTime date) { Date = date.Date; }

        public DateTime Date { get; private set; }
    }

    public class VisibleDaysCollection : IEnumerable<VisibleDay>
    {
        private readonly List<VisibleDay> _days;

        internal VisibleDaysCollection(IEnumerable<DateTime> dates)
        {
            _days = dates.Select(d => new VisibleDay(d)).ToList();
        }

        public int Count { get { return _days.Count; } }

        public VisibleDay this[int index] { get { return _days[index]; } }

        public IEnumerator<VisibleDay> GetEnumerator() { return _days.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// A slot of the day view. Its times fall on 1 January of year 1, so their ticks are the time of day;
    /// the last slot of a day ends at 23:59:59.
    /// </summary>
    public class TimeSlot
    {
        internal TimeSlot(int index, int minutes)
        {
            Index = index;
            StartTime = DateTime.MinValue.AddMinutes(index * minutes);
            DateTime end = StartTime.AddMinutes(minutes);
            EndTime = end.Day == 1 ? end : new DateTime(1, 1, 1, 23, 59, 59);
        }

        internal int Index { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
    }

    public class TimeSlotsCollection : IEnumerable<TimeSlot>
    {
        private readonly List<TimeSlot> _slots = new List<TimeSlot>();

        internal TimeSlotsCollection(int minutes)
        {
            for (int i = 0; i < 24 * 60 / minutes; i++) _slots.Add(new TimeSlot(i, minutes));
        }

        public int Count { get { return _slots.Count; } }

        public TimeSlot this[int index] { get { return _slots[index]; } }

        public IEnumerator<TimeSlot> GetEnumerator() { return _slots.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Year
    {
        internal Year(int yearNumber) { YearNumber = yearNumber; }

        public int YearNumber { get; private set; }
    }

    public class Month
    {
        internal Month(DateTime date)
        {
            MonthNumber = date.Month;
            Year = new Year(date.Year);
        }

        public int MonthNumber { get; private set; }
        public Year Year { get; private set; }
    }
}
