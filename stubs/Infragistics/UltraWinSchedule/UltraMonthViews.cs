// Stands in for Infragistics.Win.UltraWinSchedule's month views: the one-month view of appointments
// (UltraMonthViewSingle) and the date picker (UltraMonthViewMulti, on the Windows Forms MonthCalendar).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// Weeks of days from FirstVisibleDay, each day listing its appointments. A click selects the day, a
    /// double-click asks for the appointment dialog, the wheel and Page Up/Down scroll by weeks and raise AfterScroll.
    /// </summary>
    public class UltraMonthViewSingle : Control
    {
        private const int DayHeaderHeight = 16;
        private const int LineHeight = 15;

        private UltraCalendarInfo _calendarInfo;
        private DateTime _firstVisibleDate;
        private int _visibleWeeks = 6;

        public UltraMonthViewSingle()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            TabStop = true;
            BackColor = SystemColors.Window;
            _firstVisibleDate = WeekStart(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
        }

        public event AfterScrollEventHandler AfterScroll;

        public UltraCalendarLook CalendarLook { get; set; }
        public TimeDisplayStyleEnum TimeDisplayStyle { get; set; }
        /// <summary>
        /// TipStyleActivity is stored but never read here, so this stub shows no tooltips for
        /// appointments, unlike Infragistics, where the property controls whether activity tips
        /// appear.
        /// </summary>
        public TipStyleActivity TipStyleActivity { get; set; }

        public UltraCalendarInfo CalendarInfo
        {
            get { return _calendarInfo; }
            set
            {
                if (_calendarInfo != null) _calendarInfo.Changed -= CalendarInfo_Changed;
                _calendarInfo = value;
                if (_calendarInfo != null) _calendarInfo.Changed += CalendarInfo_Changed;
                Invalidate();
            }
        }

        public VisibleDay FirstVisibleDay { get { return new VisibleDay(_firstVisibleDate); } }

        public int VisibleWeeks
        {
            get { return _visibleWeeks; }
            set { _visibleWeeks = Math.Max(1, value); Invalidate(); }
        }

        /// <summary>
        /// Shows the week of the date first; scrolling raises AfterScroll.
        /// </summary>
        public void ScrollDayIntoView(DateTime date, bool activate)
        {
            ScrollTo(WeekStart(date));
            if (activate && _calendarInfo != null) _calendarInfo.ActiveDay = _calendarInfo.GetDay(date, true);
        }

        private void ScrollTo(DateTime firstDate)
        {
            if (firstDate == _firstVisibleDate) return;
            _firstVisibleDate = firstDate;
            Invalidate();
            if (AfterScroll != null) AfterScroll(this, new AfterScrollEventArgs());
        }

        /// <summary>
        /// Weeks always start on Sunday here, because the date's DayOfWeek is subtracted whatever
        /// the culture or calendar settings say, unlike Infragistics, which starts weeks on the
        /// first day of the week set in UltraCalendarInfo.
        /// </summary>
        private static DateTime WeekStart(DateTime date)
        {
            return date.Date.AddDays(-(int)date.DayOfWeek);
        }

        private Rectangle DayBounds(int index)
        {
            int width = Math.Max(1, ClientSize.Width), height = Math.Max(1, ClientSize.Height);
            int column = index % 7, row = index / 7;
            int left = width * column / 7, top = height * row / _visibleWeeks;
            return new Rectangle(left, top, width * (column + 1) / 7 - left, height * (row + 1) / _visibleWeeks - top);
        }

        private int DayIndexAt(Point point)
        {
            for (int i = 0; i < _visibleWeeks * 7; i++)
            {
                if (DayBounds(i).Contains(point)) return i;
            }
            return -1;
        }

        private List<Appointment> AppointmentsOn(DateTime date)
        {
            if (_calendarInfo == null) return new List<Appointment>();
            return _calendarInfo.Appointments
                .Where(a => a.IsOnDate(date) && (a.Owner == null || a.Owner.Visible || _calendarInfo.Owners.Count == 1))
                .OrderBy(a => a.AllDayEvent ? 0 : 1).ThenBy(a => a.StartDateTime).ToList();
        }

        private Appointment AppointmentAt(Point point)
        {
            int index = DayIndexAt(point);
            if (index < 0) return null;
            int line = (point.Y - DayBounds(index).Top - DayHeaderHeight) / LineHeight;
            List<Appointment> appointments = AppointmentsOn(_firstVisibleDate.AddDays(index));
            return point.Y - DayBounds(index).Top >= DayHeaderHeight && line < appointments.Count ? appointments[line] : null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Of CalendarLook this stub reads only TodayAppearance.BackColor, for the header of
            // today, and DayWithActivityAppearance's bold flag in the date picker below;
            // Infragistics applies the look's other appearances as well.
            Color todayColor = CalendarLook != null ? CalendarLook.TodayAppearance.BackColor : Color.Empty;
            IList<DateTime> selected = _calendarInfo == null ? new List<DateTime>() : _calendarInfo.SelectedDateRanges.Dates;
            for (int i = 0; i < _visibleWeeks * 7; i++)
            {
                DateTime date = _firstVisibleDate.AddDays(i);
                Rectangle bounds = DayBounds(i);
                Rectangle header = new Rectangle(bounds.X, bounds.Y, bounds.Width, DayHeaderHeight);
                Color headerColor = selected.Contains(date) ? SystemColors.Highlight
                    : date == DateTime.Today && !todayColor.IsEmpty ? todayColor : SystemColors.Control;
                using (Brush brush = new SolidBrush(headerColor)) g.FillRectangle(brush, header);
                string caption = date.Day == 1 || i == 0 ? date.ToString("MMM d") : date.Day.ToString();
                TextRenderer.DrawText(g, caption, Font, header, selected.Contains(date) ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
                g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);

                int y = bounds.Y + DayHeaderHeight;
                foreach (Appointment a in AppointmentsOn(date))
                {
                    if (y + LineHeight > bounds.Bottom) break;
                    string text = TimeDisplayStyle == TimeDisplayStyleEnum.None || a.AllDayEvent ? a.Subject : a.StartDateTime.ToString("h:mm tt") + " " + a.Subject;
                    Rectangle line = new Rectangle(bounds.X + 2, y, bounds.Width - 4, LineHeight);
                    if (!a.Appearance.BackColor.IsEmpty)
                        using (Brush brush = new SolidBrush(a.Appearance.BackColor)) g.FillRectangle(brush, line);
                    if (!a.BarColor.IsEmpty)
                        using (Brush brush = new SolidBrush(a.BarColor)) g.FillRectangle(brush, line.X, line.Y + 2, 4, line.Height - 4);
                    TextRenderer.DrawText(g, text, Font, new Rectangle(line.X + 6, line.Y, line.Width - 6, line.Height), ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                    y += LineHeight;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            int index = DayIndexAt(e.Location);
            if (_calendarInfo != null && index >= 0)
            {
                DateTime date = _firstVisibleDate.AddDays(index);
                _calendarInfo.SelectedAppointments.Select(AppointmentAt(e.Location));
                _calendarInfo.ActiveDay = _calendarInfo.GetDay(date, true);
                _calendarInfo.SelectedDateRanges.Select(date, date);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            int index = DayIndexAt(e.Location);
            if (_calendarInfo != null && index >= 0 && e.Button == MouseButtons.Left)
            {
                Appointment hit = AppointmentAt(e.Location);
                if (hit != null)
                {
                    _calendarInfo.OnBeforeDisplayAppointmentDialog(hit, true);
                }
                else
                {
                    DateTime date = _firstVisibleDate.AddDays(index);
                    _calendarInfo.OnBeforeDisplayAppointmentDialog(new Appointment(date, date), false);
                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollTo(_firstVisibleDate.AddDays(-7 * (e.Delta / 120)));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.PageUp || keyData == Keys.PageDown || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.PageDown) ScrollTo(_firstVisibleDate.AddDays(7 * _visibleWeeks));
            else if (e.KeyCode == Keys.PageUp) ScrollTo(_firstVisibleDate.AddDays(-7 * _visibleWeeks));
        }

        private void CalendarInfo_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _calendarInfo != null) _calendarInfo.Changed -= CalendarInfo_Changed;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A MonthCalendar bound to the calendar's selected days: picking days selects them in the calendar
    /// (raising AfterSelectedDateRangeChange once), days with appointments show bold when the look says so,
    /// and showing another month raises VisibleMonthsChanged.
    /// </summary>
    public class UltraMonthViewMulti : MonthCalendar
    {
        private UltraCalendarInfo _calendarInfo;
        private bool _syncing;
        private DateTime _shownMonth;

        public UltraMonthViewMulti()
        {
            MaxSelectionCount = 42;
            _shownMonth = ShownMonth();
        }

        public event EventHandler VisibleMonthsChanged;

        public UltraCalendarLook CalendarLook { get; set; }

        /// <summary>
        /// Kept only: MonthCalendar draws its own border.
        /// </summary>
        public UIElementBorderStyle BorderStyle { get; set; }

        public UltraCalendarInfo CalendarInfo
        {
            get { return _calendarInfo; }
            set
            {
                if (_calendarInfo != null) _calendarInfo.Changed -= CalendarInfo_Changed;
                _calendarInfo = value;
                if (_calendarInfo != null) _calendarInfo.Changed += CalendarInfo_Changed;
                SyncFromCalendar();
            }
        }

        public Month FirstMonth { get { return new Month(ShownMonth()); } }

        public override void Refresh()
        {
            SyncFromCalendar();
            base.Refresh();
        }

        private DateTime ShownMonth()
        {
            DateTime start = GetDisplayRange(true).Start;
            return new DateTime(start.Year, start.Month, 1);
        }

        private void CalendarInfo_Changed(object sender, EventArgs e)
        {
            if (!_syncing) SyncFromCalendar();
        }

        private void SyncFromCalendar()
        {
            if (_calendarInfo == null || IsDisposed) return;
            _syncing = true;
            try
            {
                IList<DateTime> dates = _calendarInfo.SelectedDateRanges.Dates;
                DateTime start = dates.Count > 0 ? dates[0] : _calendarInfo.ActiveDay.Date;
                DateTime end = dates.Count > 0 ? dates[dates.Count - 1] : start;
                if (end > start.AddDays(MaxSelectionCount - 1)) end = start.AddDays(MaxSelectionCount - 1);
                if (SelectionStart != start || SelectionEnd != end) SelectionRange = new SelectionRange(start, end);

                bool bold = CalendarLook != null && CalendarLook.DayWithActivityAppearance.FontData.Bold == DefaultableBoolean.True;
                List<DateTime> active = new List<DateTime>();
                if (bold)
                {
                    // Days are checked for bolding only in a 49-day window that starts a week
                    // before the first shown month, so when the MonthCalendar shows several
                    // months, days with activity in the later months stay plain, unlike
                    // Infragistics, which marks them in every visible month.
                    DateTime first = ShownMonth().AddDays(-7);
                    for (DateTime d = first; d < first.AddDays(49); d = d.AddDays(1))
                    {
                        if (_calendarInfo.HasActivity(d)) active.Add(d);
                    }
                }
                if (!active.SequenceEqual(BoldedDates)) BoldedDates = active.ToArray();
            }
            finally
            {
                _syncing = false;
            }
            CheckShownMonth();
        }

        protected override void OnDateChanged(DateRangeEventArgs drevent)
        {
            base.OnDateChanged(drevent);
            if (!_syncing && _calendarInfo != null)
            {
                _syncing = true;
                try
                {
                    _calendarInfo.ActiveDay = _calendarInfo.GetDay(drevent.Start, true);
                    _calendarInfo.SelectedDateRanges.Select(drevent.Start, drevent.End);
                }
                finally
                {
                    _syncing = false;
                }
                SyncFromCalendar();
            }
            CheckShownMonth();
        }

        private void CheckShownMonth()
        {
            DateTime shown = ShownMonth();
            if (shown == _shownMonth) return;
            _shownMonth = shown;
            if (VisibleMonthsChanged != null) VisibleMonthsChanged(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _calendarInfo != null) _calendarInfo.Changed -= CalendarInfo_Changed;
            base.Dispose(disposing);
        }
    }
}
