// Stands in for Infragistics.Win.UltraWinSchedule's UltraCalendarInfo and UltraCalendarLook: the data the
// schedule views share (owners, appointments, selection, work days) and their colours.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraCalendarInfo : Component
    {
        private readonly Dictionary<DateTime, Day> _days = new Dictionary<DateTime, Day>();
        private Day _activeDay;

        public UltraCalendarInfo()
        {
            Owners = new OwnersCollection(this);
            Appointments = new AppointmentsCollection(this);
            SelectedAppointments = new SelectedAppointmentsCollection(this);
            SelectedDateRanges = new SelectedDateRanges(this);
            DaysOfWeek = new DaysOfWeekCollection();
            _activeDay = GetDay(DateTime.Today, true);
        }

        public OwnersCollection Owners { get; private set; }
        public AppointmentsCollection Appointments { get; private set; }
        public SelectedAppointmentsCollection SelectedAppointments { get; private set; }
        public SelectedDateRanges SelectedDateRanges { get; private set; }
        public DaysOfWeekCollection DaysOfWeek { get; private set; }
        public FirstDayOfWeek FirstDayOfWeek { get; set; }
        public SelectType SelectTypeActivity { get; set; }

        public Day ActiveDay
        {
            get { return _activeDay; }
            set { _activeDay = value ?? GetDay(DateTime.Today, true); OnChanged(); }
        }

        public event EventHandler AfterSelectedDateRangeChange;

        /// <summary>
        /// Raised before a view would open its appointment dialog; the stand-in has no dialog of its own,
        /// so nothing opens when no handler cancels.
        /// </summary>
        public event DisplayAppointmentDialogEventHandler BeforeDisplayAppointmentDialog;

        /// <summary>
        /// Any change the views show: they repaint on it.
        /// </summary>
        internal event EventHandler Changed;

        /// <summary>
        /// The same Day object for the same date; null for a date not asked for before unless create is true.
        /// </summary>
        public Day GetDay(DateTime date, bool create)
        {
            Day day;
            if (!_days.TryGetValue(date.Date, out day) && create)
            {
                day = new Day(date);
                _days[date.Date] = day;
            }
            return day;
        }

        /// <summary>
        /// Whether any appointment falls on the date.
        /// </summary>
        internal bool HasActivity(DateTime date)
        {
            foreach (Appointment appointment in Appointments)
            {
                if (appointment.IsOnDate(date)) return true;
            }
            return false;
        }

        internal void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        internal void OnAfterSelectedDateRangeChange()
        {
            if (AfterSelectedDateRangeChange != null) AfterSelectedDateRangeChange(this, EventArgs.Empty);
            OnChanged();
        }

        internal void OnBeforeDisplayAppointmentDialog(Appointment appointment, bool isExistingAppointment)
        {
            if (BeforeDisplayAppointmentDialog != null)
                BeforeDisplayAppointmentDialog(this, new DisplayAppointmentDialogEventArgs(appointment, isExistingAppointment));
        }
    }

    public class UltraCalendarLook : Component
    {
        public UltraCalendarLook()
        {
            TodayAppearance = new Appearance();
            DayWithActivityAppearance = new Appearance();
        }

        public Appearance TodayAppearance { get; private set; }
        public Appearance DayWithActivityAppearance { get; private set; }
    }
}
