// Stands in for Infragistics.Win.UltraWinSchedule's day view: a column per shown day and owner, time slots down
// the side, the calendar's appointments on them, dragging and resizing, double-click, Delete and tool tips.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule.DayView;

namespace Infragistics.Win.UltraWinSchedule
{
    public class UltraDayView : Control
    {
        private const int TimeBarWidth = 64;
        private const int RowHeight = 20;
        private const int DragDistance = 4;

        private static readonly Color WorkingColor = Color.FromArgb(255, 255, 213);
        private static readonly Color NonWorkingColor = Color.FromArgb(255, 244, 188);

        private UltraCalendarInfo _calendarInfo;
        private IUIElementDrawFilter _drawFilter;
        private TimeSlotInterval _timeSlotInterval = TimeSlotInterval.ThirtyMinutes;
        private TimeSlotsCollection _timeSlots = new TimeSlotsCollection(30);
        private readonly VScrollBar _scrollBar = new VScrollBar();
        private readonly ToolTip _toolTip = new ToolTip();

        // The selected run of time slots, in the column of _selectedDate and _selectedOwner.
        private DateTime? _selectedDate;
        private Owner _selectedOwner;
        private int _selectedFirst = -1;
        private int _selectedLast = -1;

        private Placed _pressed;
        private Point _pressPoint;
        private Point _dragPoint;
        private bool _dragging;
        private bool _resizing;
        private Appointment _hovered;

        public UltraDayView()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            TabStop = true;
            BackColor = SystemColors.Window;
            _scrollBar.Dock = DockStyle.Right;
            _scrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_scrollBar);
            FirstVisibleTimeSlot = _timeSlots[8 * 60 / 30];
        }

        public event AfterAppointmentResizedEventHandler AfterAppointmentResized;
        public event AfterAppointmentsMovedEventHandler AfterAppointmentsMoved;
        public event BeforeAppointmentEditedEventHandler BeforeAppointmentEdited;
        public event BeforeAppointmentsMovedEventHandler BeforeAppointmentsMoved;
        public event BeforeAppointmentsDeletedEventHandler BeforeAppointmentsDeleted;
        public event BeforeAppointmentToolTipDisplayedEventHandler BeforeAppointmentToolTipDisplayed;

        public DefaultableBoolean ShowOwnerHeader { get; set; }
        public DayViewGroupingStyle GroupingStyle { get; set; }
        public UltraCalendarLook CalendarLook { get; set; }

        public UltraCalendarInfo CalendarInfo
        {
            get { return _calendarInfo; }
            set
            {
                if (_calendarInfo != null) _calendarInfo.Changed -= CalendarInfo_Changed;
                _calendarInfo = value;
                if (_calendarInfo != null) _calendarInfo.Changed += CalendarInfo_Changed;
                UpdateScrollBar();
                Invalidate();
            }
        }

        public IUIElementDrawFilter DrawFilter
        {
            get { return _drawFilter; }
            set { _drawFilter = value; Invalidate(); }
        }

        /// <summary>
        /// A change keeps the first shown time of day.
        /// </summary>
        public TimeSlotInterval TimeSlotInterval
        {
            get { return _timeSlotInterval; }
            set
            {
                int firstMinute = FirstVisibleTimeSlot.Index * (int)_timeSlotInterval;
                _timeSlotInterval = value;
                _timeSlots = new TimeSlotsCollection((int)value);
                ClearSlotSelection();
                UpdateScrollBar();
                FirstVisibleTimeSlot = _timeSlots[firstMinute / (int)value];
            }
        }

        public TimeSlotsCollection TimeSlots { get { return _timeSlots; } }

        public TimeSlot FirstVisibleTimeSlot
        {
            get { return _timeSlots[Math.Min(_scrollBar.Value, _timeSlots.Count - 1)]; }
            set
            {
                UpdateScrollBar();
                int top = Math.Max(0, _scrollBar.Maximum - _scrollBar.LargeChange + 1);
                _scrollBar.Value = Math.Max(0, Math.Min(value.Index, top));
            }
        }

        /// <summary>
        /// The selected days of the calendar, or its active day when none is selected.
        /// </summary>
        public VisibleDaysCollection VisibleDays { get { return new VisibleDaysCollection(VisibleDates()); } }

        public Appointment GetAppointmentFromPoint(Point point)
        {
            Placed placed = BuildLayout().AppointmentAt(point);
            return placed == null ? null : placed.Appointment;
        }

        public VisibleDay GetVisibleDayFromPoint(Point point)
        {
            Column column = BuildLayout().ColumnAt(point);
            return column == null ? null : new VisibleDay(column.Date);
        }

        public Owner GetOwnerFromPoint(Point point)
        {
            Column column = BuildLayout().ColumnAt(point);
            return column == null ? null : column.Owner;
        }

        /// <summary>
        /// Null above the time slots (headers and all-day area) and outside the columns.
        /// </summary>
        public TimeSlot GetTimeSlotFromPoint(Point point)
        {
            return BuildLayout().SlotAt(point, _timeSlots);
        }

        #region Layout

        private sealed class Column
        {
            public DateTime Date;
            public Owner Owner;
            public Rectangle Bounds;
            public UIElement Element;
        }

        private sealed class Placed
        {
            public Appointment Appointment;
            public Column Column;
            public Rectangle Bounds;
            public bool AllDay;
        }

        private sealed class ViewLayout
        {
            public List<Column> Columns = new List<Column>();
            public List<Placed> Appointments = new List<Placed>();
            public int SlotTop;
            public int FirstSlot;
            public int SlotCount;
            public Rectangle SlotArea;

            public Column ColumnAt(Point point)
            {
                return Columns.FirstOrDefault(c => c.Bounds.Contains(point));
            }

            public TimeSlot SlotAt(Point point, TimeSlotsCollection slots)
            {
                if (ColumnAt(point) == null || !SlotArea.Contains(point)) return null;
                int index = FirstSlot + (point.Y - SlotTop) / RowHeight;
                return index < slots.Count ? slots[index] : null;
            }

            public Placed AppointmentAt(Point point)
            {
                for (int i = Appointments.Count - 1; i >= 0; i--)
                {
                    Placed placed = Appointments[i];
                    Rectangle bounds = placed.AllDay ? placed.Bounds : Rectangle.Intersect(placed.Bounds, SlotArea);
                    if (bounds.Contains(point)) return placed;
                }
                return null;
            }
        }

        private List<DateTime> VisibleDates()
        {
            if (_calendarInfo == null) return new List<DateTime> { DateTime.Today };
            IList<DateTime> dates = _calendarInfo.SelectedDateRanges.Dates;
            return dates.Count > 0 ? dates.ToList() : new List<DateTime> { _calendarInfo.ActiveDay.Date };
        }

        private List<Owner> VisibleOwners()
        {
            List<Owner> owners = new List<Owner>();
            if (_calendarInfo == null) return owners;
            owners.AddRange(_calendarInfo.Owners.Where(o => o.Visible));
            if (owners.Count == 0) owners.Add(_calendarInfo.Owners.UnassignedOwner);
            return owners;
        }

        private bool IsOwnedBy(Appointment appointment, Owner owner)
        {
            Owner own = appointment.Owner ?? _calendarInfo.Owners.UnassignedOwner;
            return own == owner;
        }

        private int HeaderHeight
        {
            get { return ShowOwnerHeader == DefaultableBoolean.True ? 2 * RowHeight : RowHeight; }
        }

        private ViewLayout BuildLayout()
        {
            ViewLayout layout = new ViewLayout();
            List<DateTime> dates = VisibleDates();
            List<Owner> owners = VisibleOwners();
            if (owners.Count == 0) owners.Add(null);

            List<KeyValuePair<DateTime, Owner>> cells = new List<KeyValuePair<DateTime, Owner>>();
            if (GroupingStyle == DayViewGroupingStyle.ByOwner)
                foreach (Owner o in owners) foreach (DateTime d in dates) cells.Add(new KeyValuePair<DateTime, Owner>(d, o));
            else
                foreach (DateTime d in dates) foreach (Owner o in owners) cells.Add(new KeyValuePair<DateTime, Owner>(d, o));

            int width = Math.Max(1, ClientSize.Width - TimeBarWidth - _scrollBar.Width);
            for (int i = 0; i < cells.Count; i++)
            {
                int left = TimeBarWidth + width * i / cells.Count;
                int right = TimeBarWidth + width * (i + 1) / cells.Count;
                Column column = new Column { Date = cells[i].Key, Owner = cells[i].Value };
                column.Bounds = new Rectangle(left, 0, right - left, ClientSize.Height);
                column.Element = column.Owner == null
                    ? new UIElement(null, column.Bounds, column.Date, new VisibleDay(column.Date))
                    : new UIElement(null, column.Bounds, column.Date, new VisibleDay(column.Date), column.Owner);
                layout.Columns.Add(column);
            }

            // All-day appointments first, one row each within their column.
            int allDayRows = 1;
            if (_calendarInfo != null)
            {
                foreach (Column column in layout.Columns)
                {
                    int row = 0;
                    foreach (Appointment a in _calendarInfo.Appointments)
                    {
                        if (!a.AllDayEvent || !IsOwnedBy(a, column.Owner) || !a.IsOnDate(column.Date)) continue;
                        Rectangle bounds = new Rectangle(column.Bounds.X + 2, HeaderHeight + row * RowHeight + 1, column.Bounds.Width - 4, RowHeight - 2);
                        layout.Appointments.Add(new Placed { Appointment = a, Column = column, Bounds = bounds, AllDay = true });
                        row++;
                    }
                    allDayRows = Math.Max(allDayRows, row);
                }
            }

            layout.SlotTop = HeaderHeight + allDayRows * RowHeight + 2;
            layout.FirstSlot = FirstVisibleTimeSlot.Index;
            layout.SlotCount = Math.Max(1, (ClientSize.Height - layout.SlotTop) / RowHeight);
            layout.SlotArea = new Rectangle(TimeBarWidth, layout.SlotTop, width, Math.Max(0, ClientSize.Height - layout.SlotTop));

            if (_calendarInfo != null)
            {
                foreach (Column column in layout.Columns) PlaceTimedAppointments(layout, column);
            }
            return layout;
        }

        /// <summary>
        /// Overlapping appointments share the column side by side, each in the first lane free at its start.
        /// </summary>
        private void PlaceTimedAppointments(ViewLayout layout, Column column)
        {
            int minutes = (int)_timeSlotInterval;
            DateTime dayStart = column.Date, dayEnd = column.Date.AddDays(1);
            List<Appointment> appointments = _calendarInfo.Appointments
                .Where(a => !a.AllDayEvent && IsOwnedBy(a, column.Owner) && a.IsOnDate(column.Date))
                .OrderBy(a => a.StartDateTime).ToList();
            List<DateTime> laneEnds = new List<DateTime>();
            List<KeyValuePair<Appointment, int>> lanes = new List<KeyValuePair<Appointment, int>>();
            foreach (Appointment a in appointments)
            {
                DateTime end = a.EndDateTime > a.StartDateTime ? a.EndDateTime : a.StartDateTime.AddMinutes(minutes);
                int lane = laneEnds.FindIndex(e => e <= a.StartDateTime);
                if (lane < 0)
                {
                    lane = laneEnds.Count;
                    laneEnds.Add(end);
                }
                else laneEnds[lane] = end;
                lanes.Add(new KeyValuePair<Appointment, int>(a, lane));
            }

            int laneWidth = Math.Max(1, (column.Bounds.Width - 8) / Math.Max(1, laneEnds.Count));
            foreach (KeyValuePair<Appointment, int> entry in lanes)
            {
                Appointment a = entry.Key;
                DateTime start = a.StartDateTime < dayStart ? dayStart : a.StartDateTime;
                DateTime end = a.EndDateTime > dayEnd ? dayEnd : a.EndDateTime;
                double top = layout.SlotTop + ((start - dayStart).TotalMinutes / minutes - layout.FirstSlot) * RowHeight;
                double bottom = layout.SlotTop + ((end - dayStart).TotalMinutes / minutes - layout.FirstSlot) * RowHeight;
                if (bottom - top < RowHeight / 2) bottom = top + RowHeight;
                Rectangle bounds = new Rectangle(column.Bounds.X + 4 + entry.Value * laneWidth, (int)top, laneWidth - 2, (int)(bottom - top));
                layout.Appointments.Add(new Placed { Appointment = a, Column = column, Bounds = bounds });
            }
        }

        private void UpdateScrollBar()
        {
            ViewLayout layout = _calendarInfo == null ? null : BuildLayout();
            int visible = layout == null ? Math.Max(1, ClientSize.Height / RowHeight) : layout.SlotCount;
            _scrollBar.Minimum = 0;
            _scrollBar.Maximum = _timeSlots.Count - 1;
            _scrollBar.LargeChange = Math.Max(1, Math.Min(visible, _timeSlots.Count));
            _scrollBar.SmallChange = 1;
            int top = Math.Max(0, _scrollBar.Maximum - _scrollBar.LargeChange + 1);
            if (_scrollBar.Value > top) _scrollBar.Value = top;
        }

        #endregion

        #region Painting

        private sealed class SlotSelection : ISelectableItem
        {
            public bool IsSelected { get; set; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            ViewLayout layout = BuildLayout();
            int minutes = (int)_timeSlotInterval;
            Color todayColor = CalendarLook != null ? CalendarLook.TodayAppearance.BackColor : Color.Empty;

            // Time bar: the hour at each full hour.
            for (int i = 0; i < layout.SlotCount && layout.FirstSlot + i < _timeSlots.Count; i++)
            {
                TimeSlot slot = _timeSlots[layout.FirstSlot + i];
                if (slot.StartTime.Minute != 0 && i != 0) continue;
                Rectangle bounds = new Rectangle(0, layout.SlotTop + i * RowHeight, TimeBarWidth - 4, RowHeight);
                TextRenderer.DrawText(g, slot.StartTime.ToString("h:mm tt"), Font, bounds, ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }

            foreach (Column column in layout.Columns)
            {
                Rectangle dayHeader = new Rectangle(column.Bounds.X, 0, column.Bounds.Width, RowHeight);
                Color headerColor = column.Date == DateTime.Today && !todayColor.IsEmpty ? todayColor : SystemColors.Control;
                using (Brush brush = new SolidBrush(headerColor)) g.FillRectangle(brush, dayHeader);
                g.DrawRectangle(SystemPens.ControlDark, dayHeader);
                TextRenderer.DrawText(g, column.Date.ToString("ddd M/d"), Font, dayHeader, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                if (ShowOwnerHeader == DefaultableBoolean.True && column.Owner != null)
                {
                    Rectangle ownerHeader = new Rectangle(column.Bounds.X, RowHeight, column.Bounds.Width, RowHeight);
                    g.FillRectangle(SystemBrushes.Control, ownerHeader);
                    g.DrawRectangle(SystemPens.ControlDark, ownerHeader);
                    TextRenderer.DrawText(g, column.Owner.Name, Font, ownerHeader, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
                g.DrawLine(SystemPens.ControlDark, column.Bounds.X, layout.SlotTop - 1, column.Bounds.Right, layout.SlotTop - 1);

                for (int i = 0; i < layout.SlotCount && layout.FirstSlot + i < _timeSlots.Count; i++)
                {
                    TimeSlot slot = _timeSlots[layout.FirstSlot + i];
                    Rectangle bounds = new Rectangle(column.Bounds.X, layout.SlotTop + i * RowHeight, column.Bounds.Width, RowHeight);
                    bool selected = IsSlotSelected(column, slot.Index);
                    AppearanceData appearance = new AppearanceData
                    {
                        BackColor = selected ? SystemColors.Highlight : IsWorkingTime(column.Date.AddMinutes(slot.Index * minutes)) ? WorkingColor : NonWorkingColor,
                        ForeColor = ForeColor
                    };
                    TimeSlotUIElement element = new TimeSlotUIElement(column.Element, bounds, slot, new SlotSelection { IsSelected = selected });
                    if (!Filter(DrawPhase.BeforeDrawAppearance, element, g, appearance))
                    {
                        using (Brush brush = new SolidBrush(appearance.BackColor)) g.FillRectangle(brush, bounds);
                    }
                    g.DrawLine(SystemPens.ControlLight, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
                }
                g.DrawLine(SystemPens.ControlDark, column.Bounds.Right - 1, 0, column.Bounds.Right - 1, ClientSize.Height);
            }

            Region clip = g.Clip;
            foreach (Placed placed in layout.Appointments)
            {
                g.Clip = new Region(placed.AllDay ? ClientRectangle : layout.SlotArea);
                DrawAppointment(g, placed);
            }
            g.Clip = clip;

            if (_dragging && _pressed != null)
            {
                using (Pen pen = new Pen(ForeColor) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                {
                    Rectangle ghost = _pressed.Bounds;
                    if (_resizing) ghost.Height = Math.Max(RowHeight / 2, _dragPoint.Y - ghost.Top);
                    else ghost.Offset(_dragPoint.X - _pressPoint.X, _dragPoint.Y - _pressPoint.Y);
                    g.DrawRectangle(pen, ghost);
                }
            }
        }

        private void DrawAppointment(Graphics g, Placed placed)
        {
            Appointment a = placed.Appointment;
            AppointmentUIElement element = new AppointmentUIElement(placed.Column.Element, placed.Bounds, a);
            TextUIElement text = new TextUIElement(element, placed.Bounds, a.Subject);
            AppearanceData appearance = new AppearanceData
            {
                BackColor = a.Appearance.BackColor.IsEmpty ? Color.White : a.Appearance.BackColor,
                ForeColor = a.Appearance.ForeColor.IsEmpty ? ForeColor : a.Appearance.ForeColor
            };
            if (Filter(DrawPhase.BeforeDrawElement, element, g, appearance)) return;

            Rectangle bounds = placed.Bounds;
            using (Brush brush = new SolidBrush(appearance.BackColor)) g.FillRectangle(brush, bounds);
            Rectangle bar = new Rectangle(bounds.X, bounds.Y, 6, bounds.Height);
            using (Brush brush = new SolidBrush(a.BarColor.IsEmpty ? SystemColors.Highlight : a.BarColor)) g.FillRectangle(brush, bar);
            bool selected = _calendarInfo.SelectedAppointments.Contains(a);
            using (Pen pen = new Pen(selected ? SystemColors.Highlight : SystemColors.ControlDarkDark, selected ? 2 : 1))
                g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);

            Rectangle textBounds = new Rectangle(bounds.X + 8, bounds.Y, bounds.Width - 10, bounds.Height);
            Image image = a.Appearance.ImageAsBitmap;
            if (image != null)
            {
                int x = a.Appearance.ImageHAlign == HAlign.Right ? bounds.Right - image.Width - 2 : textBounds.X;
                g.DrawImage(image, x, bounds.Y + 2, image.Width, Math.Min(image.Height, Math.Max(0, bounds.Height - 4)));
                if (a.Appearance.ImageHAlign == HAlign.Right) textBounds.Width -= image.Width + 2;
                else { textBounds.X += image.Width + 2; textBounds.Width -= image.Width + 2; }
            }
            TextRenderer.DrawText(g, text.Text, Font, textBounds, appearance.ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// Hands the element to the draw filter when it filters the phase; true when the filter drew it itself.
        /// </summary>
        private bool Filter(DrawPhase phase, UIElement element, Graphics g, AppearanceData appearance)
        {
            // In this stub only time slot appearances and appointment elements reach the draw
            // filter, each for a single phase, whereas Infragistics offers every UI element it
            // draws to the filter for each phase the filter asks for.
            if (_drawFilter == null) return false;
            UIElementDrawParams drawParams = new UIElementDrawParams(element, g, appearance);
            if ((_drawFilter.GetPhasesToFilter(ref drawParams) & phase) == 0) return false;
            return _drawFilter.DrawElement(phase, ref drawParams);
        }

        private bool IsWorkingTime(DateTime time)
        {
            if (_calendarInfo == null) return true;
            DayOfWeek day = _calendarInfo.DaysOfWeek[time.DayOfWeek];
            return day.IsWorkDay && time.TimeOfDay >= day.WorkDayStartTime.TimeOfDay && time.TimeOfDay < day.WorkDayEndTime.TimeOfDay;
        }

        private bool IsSlotSelected(Column column, int index)
        {
            return _selectedDate == column.Date && _selectedOwner == column.Owner
                && index >= Math.Min(_selectedFirst, _selectedLast) && index <= Math.Max(_selectedFirst, _selectedLast);
        }

        private void ClearSlotSelection()
        {
            _selectedDate = null;
            _selectedOwner = null;
            _selectedFirst = _selectedLast = -1;
        }

        #endregion

        #region Mouse and keyboard

        private void CalendarInfo_Changed(object sender, EventArgs e)
        {
            UpdateScrollBar();
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (_calendarInfo != null && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right))
            {
                ViewLayout layout = BuildLayout();
                Placed hit = layout.AppointmentAt(e.Location);
                Column column = layout.ColumnAt(e.Location);
                if (hit != null)
                {
                    ClearSlotSelection();
                    _calendarInfo.SelectedAppointments.Select(hit.Appointment);
                    if (e.Button == MouseButtons.Left)
                    {
                        _pressed = hit;
                        _pressPoint = e.Location;
                        _resizing = !hit.AllDay && e.Y >= hit.Bounds.Bottom - DragDistance;
                    }
                }
                else if (column != null)
                {
                    TimeSlot slot = layout.SlotAt(e.Location, _timeSlots);
                    int index = slot == null ? -1 : slot.Index;
                    // Shift extends the run in the same column; a right click inside the run keeps it.
                    if ((ModifierKeys & Keys.Shift) != 0 && _selectedFirst >= 0 && index >= 0 && _selectedDate == column.Date && _selectedOwner == column.Owner)
                    {
                        _selectedLast = index;
                    }
                    else if (!(e.Button == MouseButtons.Right && IsSlotSelected(column, index)))
                    {
                        _selectedDate = column.Date;
                        _selectedOwner = column.Owner;
                        _selectedFirst = _selectedLast = index;
                    }
                    _calendarInfo.SelectedAppointments.Select(null);
                    if (_calendarInfo.ActiveDay.Date != column.Date) _calendarInfo.ActiveDay = _calendarInfo.GetDay(column.Date, true);
                }
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_pressed != null && e.Button == MouseButtons.Left)
            {
                if (!_dragging && (Math.Abs(e.X - _pressPoint.X) > DragDistance || Math.Abs(e.Y - _pressPoint.Y) > DragDistance))
                {
                    CancelableAppointmentsEventArgs args = new CancelableAppointmentsEventArgs(new[] { _pressed.Appointment });
                    if (!_resizing && BeforeAppointmentsMoved != null) BeforeAppointmentsMoved(this, args);
                    if (args.Cancel) _pressed = null;
                    else _dragging = true;
                }
                if (_dragging)
                {
                    _dragPoint = e.Location;
                    Invalidate();
                }
            }
            else
            {
                UpdateToolTip(e.Location);
            }
            base.OnMouseMove(e);
        }

        private void UpdateToolTip(Point point)
        {
            Appointment appointment = _calendarInfo == null ? null : GetAppointmentFromPoint(point);
            if (appointment == _hovered) return;
            _hovered = appointment;
            string tip = null;
            if (appointment != null)
            {
                BeforeAppointmentToolTipDisplayedEventArgs args = new BeforeAppointmentToolTipDisplayedEventArgs(appointment);
                if (BeforeAppointmentToolTipDisplayed != null) BeforeAppointmentToolTipDisplayed(this, args);
                if (!args.Cancel) tip = appointment.Subject;
            }
            _toolTip.SetToolTip(this, tip);
        }

        /// <summary>
        /// A drag ends here, before the control's MouseUp is raised: a move keeps the length and follows the
        /// days and slots the pointer crossed, a resize sets the end to the end of the slot let go on.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_pressed != null && _dragging && e.Button == MouseButtons.Left)
            {
                if (_resizing) FinishResize(e.Location);
                else FinishMove(e.Location);
            }
            _pressed = null;
            _dragging = false;
            _resizing = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        private void FinishResize(Point point)
        {
            Appointment a = _pressed.Appointment;
            TimeSlot slot = BuildLayout().SlotAt(point, _timeSlots);
            if (slot == null) return;
            DateTime end = a.StartDateTime.Date.AddMinutes((slot.Index + 1) * (int)_timeSlotInterval);
            if (end <= a.StartDateTime || end == a.EndDateTime) return;
            a.EndDateTime = end;
            if (AfterAppointmentResized != null) AfterAppointmentResized(this, new AppointmentEventArgs(a));
        }

        private void FinishMove(Point point)
        {
            ViewLayout layout = BuildLayout();
            Column target = layout.ColumnAt(point);
            if (target == null) return;
            Appointment a = _pressed.Appointment;
            TimeSpan shift = target.Date - _pressed.Column.Date;
            TimeSlot from = layout.SlotAt(_pressPoint, _timeSlots);
            TimeSlot to = layout.SlotAt(point, _timeSlots);
            if (!_pressed.AllDay && from != null && to != null)
                shift += TimeSpan.FromMinutes((to.Index - from.Index) * (int)_timeSlotInterval);
            Owner owner = target.Owner;
            if (shift == TimeSpan.Zero && IsOwnedBy(a, owner)) return;
            TimeSpan length = a.EndDateTime - a.StartDateTime;
            a.StartDateTime = a.StartDateTime + shift;
            a.EndDateTime = a.StartDateTime + length;
            a.Owner = owner;
            if (AfterAppointmentsMoved != null) AfterAppointmentsMoved(this, new AfterAppointmentsMovedEventArgs(new[] { a }));
        }

        /// <summary>
        /// On an appointment: the dialog for it; on empty slots: the dialog for a new appointment over the
        /// selected slots (or the whole day in the all-day area), owned by the column's owner.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (_calendarInfo != null && e.Button == MouseButtons.Left)
            {
                ViewLayout layout = BuildLayout();
                Placed hit = layout.AppointmentAt(e.Location);
                Column column = layout.ColumnAt(e.Location);
                if (hit != null)
                {
                    _calendarInfo.OnBeforeDisplayAppointmentDialog(hit.Appointment, true);
                }
                else if (column != null)
                {
                    int minutes = (int)_timeSlotInterval;
                    TimeSlot slot = layout.SlotAt(e.Location, _timeSlots);
                    Appointment a;
                    if (slot == null)
                    {
                        a = new Appointment(column.Date, column.Date.AddDays(1)) { AllDayEvent = true };
                    }
                    else
                    {
                        int first = slot.Index, last = slot.Index;
                        if (IsSlotSelected(column, slot.Index))
                        {
                            first = Math.Min(_selectedFirst, _selectedLast);
                            last = Math.Max(_selectedFirst, _selectedLast);
                        }
                        a = new Appointment(column.Date.AddMinutes(first * minutes), column.Date.AddMinutes((last + 1) * minutes));
                    }
                    a.Owner = column.Owner;
                    _calendarInfo.OnBeforeDisplayAppointmentDialog(a, false);
                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int top = Math.Max(0, _scrollBar.Maximum - _scrollBar.LargeChange + 1);
            _scrollBar.Value = Math.Max(0, Math.Min(top, _scrollBar.Value - e.Delta / 120 * 3));
        }

        /// <summary>
        /// Delete removes the selected appointments unless BeforeAppointmentsDeleted cancels (asking first
        /// while DisplayPromptMsg stays true); F2 asks BeforeAppointmentEdited, and as the stand-in has no
        /// in-place editor, an edit that is not cancelled changes nothing.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || _calendarInfo == null || _calendarInfo.SelectedAppointments.Count == 0) return;
            Appointment[] selected = _calendarInfo.SelectedAppointments.ToArray();
            if (e.KeyCode == Keys.Delete)
            {
                BeforeAppointmentsDeletedEventArgs args = new BeforeAppointmentsDeletedEventArgs(selected);
                if (BeforeAppointmentsDeleted != null) BeforeAppointmentsDeleted(this, args);
                if (args.Cancel) return;
                if (args.DisplayPromptMsg && MessageBox.Show(this, "Delete the selected appointment?", "Delete",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                foreach (Appointment a in selected) _calendarInfo.Appointments.Remove(a);
            }
            else if (e.KeyCode == Keys.F2 && BeforeAppointmentEdited != null)
            {
                BeforeAppointmentEdited(this, new CancelableAppointmentEventArgs(selected[0]));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_calendarInfo != null) _calendarInfo.Changed -= CalendarInfo_Changed;
                _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
