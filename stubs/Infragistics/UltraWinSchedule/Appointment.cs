// Stands in for Infragistics.Win.UltraWinSchedule's appointment and the calendar's appointment collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// An entry on the calendar; every change repaints the views that show its calendar.
    /// </summary>
    public class Appointment
    {
        private DateTime _start;
        private DateTime _end;
        private string _subject = string.Empty;
        private bool _allDayEvent;
        private Color _barColor = Color.Empty;
        private Owner _owner;

        public Appointment(DateTime startDateTime, DateTime endDateTime)
        {
            _start = startDateTime;
            _end = endDateTime;
            Appearance = new Appearance();
            Appearance.Changed += delegate { OnChanged(); };
        }

        internal UltraCalendarInfo CalendarInfo { get; set; }

        public DateTime StartDateTime { get { return _start; } set { _start = value; OnChanged(); } }
        public DateTime EndDateTime { get { return _end; } set { _end = value; OnChanged(); } }
        public string Subject { get { return _subject; } set { _subject = value ?? string.Empty; OnChanged(); } }
        public bool AllDayEvent { get { return _allDayEvent; } set { _allDayEvent = value; OnChanged(); } }
        public Color BarColor { get { return _barColor; } set { _barColor = value; OnChanged(); } }

        /// <summary>
        /// Null for an appointment of the unassigned owner.
        /// </summary>
        public Owner Owner { get { return _owner; } set { _owner = value; OnChanged(); } }

        /// <summary>
        /// Kept only: the views let every appointment be moved and resized.
        /// </summary>
        public bool Locked { get; set; }

        public Appearance Appearance { get; private set; }
        public object Tag { get; set; }

        /// <summary>
        /// Whether the appointment shows on the given day: it overlaps it, or it is a zero-length
        /// appointment starting on it.
        /// </summary>
        internal bool IsOnDate(DateTime date)
        {
            DateTime dayStart = date.Date, dayEnd = dayStart.AddDays(1);
            if (_end <= _start) return _start >= dayStart && _start < dayEnd;
            return _start < dayEnd && _end > dayStart;
        }

        private void OnChanged()
        {
            if (CalendarInfo != null) CalendarInfo.OnChanged();
        }
    }

    public class AppointmentsCollection : IEnumerable<Appointment>
    {
        private readonly List<Appointment> _items = new List<Appointment>();
        private readonly UltraCalendarInfo _info;

        internal AppointmentsCollection(UltraCalendarInfo info) { _info = info; }

        public int Count { get { return _items.Count; } }

        public Appointment this[int index] { get { return _items[index]; } }

        public Appointment Add(Appointment appointment)
        {
            appointment.CalendarInfo = _info;
            _items.Add(appointment);
            _info.OnChanged();
            return appointment;
        }

        /// <summary>
        /// An appointment not in the collection is ignored.
        /// </summary>
        public void Remove(Appointment appointment)
        {
            if (appointment == null || !_items.Remove(appointment)) return;
            appointment.CalendarInfo = null;
            _info.SelectedAppointments.Remove(appointment);
            _info.OnChanged();
        }

        public void Clear()
        {
            foreach (Appointment appointment in _items) appointment.CalendarInfo = null;
            _items.Clear();
            _info.SelectedAppointments.Clear();
            _info.OnChanged();
        }

        public IEnumerator<Appointment> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SelectedAppointmentsCollection : IEnumerable<Appointment>
    {
        private readonly List<Appointment> _items = new List<Appointment>();
        private readonly UltraCalendarInfo _info;

        internal SelectedAppointmentsCollection(UltraCalendarInfo info) { _info = info; }

        public int Count { get { return _items.Count; } }

        public Appointment this[int index] { get { return _items[index]; } }

        public bool Contains(Appointment appointment) { return _items.Contains(appointment); }

        /// <summary>
        /// In this stub the selection holds at most one appointment, because each call replaces it;
        /// Infragistics lets several appointments be selected at once.
        /// </summary>
        internal void Select(Appointment appointment)
        {
            _items.Clear();
            if (appointment != null) _items.Add(appointment);
            _info.OnChanged();
        }

        internal void Remove(Appointment appointment) { _items.Remove(appointment); }

        internal void Clear() { _items.Clear(); }

        public IEnumerator<Appointment> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
