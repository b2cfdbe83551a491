/*
 * Carries appointment edit, copy/paste and display requests as event arguments, buffers a pending
 * edit, keeps the calendar's resource columns, and supplies draw filters for the Infragistics day
 * view. A ResourceInfo names a column by resource type ID and resource ID, and the pair -1/-1
 * marks the "all resources" entry; ResourceInfoList holds these and finds them by display text or
 * by that ID pair. The day view asks a draw filter which elements to intercept, then calls it
 * while drawing. The base filter swaps appointment captions for the appointment's own text. The
 * timeblock subclass also colors each unselected time slot from the timeblocks of the slot's owner
 * resource, narrowed by a CurrentServiceLocation that callers share and may change between
 * repaints.
 */
namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Drawing;
    using Infragistics.Win.UltraWinSchedule;
    using Infragistics.Win;
    using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
    using Norvavo.Superbill.Windows.UI.Controls;

    /// <summary>
    /// A mutable holder, so a draw filter that keeps a reference sees later changes on its next
    /// repaint; the default of -1, or any value not above zero, turns off service-location
    /// filtering of timeblocks.
    /// </summary>
    public class CurrentServiceLocation
    {
        public int ServiceLocationID = -1;
    }

    #region AppointmentModifiedEventArgs

    public class AppointmentModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// The appointment that has been modified
        /// </summary>
        private NorvavoAppointmentBase _appointment;
        /// <summary>
        /// Gets the appointment that has been modified
        /// </summary>
        public NorvavoAppointmentBase Appointment
        {
            get
            {
                return _appointment;
            }
        }

        /// <summary>
        /// The new resource of the appointment
        /// </summary>
        private ResourceInfo _newResource;
        /// <summary>
        /// Gets the new resource of the appointment
        /// </summary>
        public ResourceInfo NewResource
        {
            get
            {
                // When the two-argument constructor was used, or null was passed as the new
                // resource, this falls back to the appointment's current resource, so handlers get
                // one value whether or not the resource changed.
                return _newResource ?? _appointment.Resource;
            }
        }

        /// <summary>
        /// The type of recurring modification selected by the user
        /// </summary>
        private RecurringSelectionType _type;
        /// <summary>
        /// Gets the type of recurring modification selected by the user
        /// or RecurringSelectionType.None if a non-recurring appointment
        /// has been changed
        /// </summary>
        public RecurringSelectionType SelectionType
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// For edits that keep the appointment on its resource; NewResource then reports the
        /// appointment's own resource.
        /// </summary>
        public AppointmentModifiedEventArgs(NorvavoAppointmentBase appointment, RecurringSelectionType type)
        {
            _appointment = appointment;
            _type = type;
        }

        public AppointmentModifiedEventArgs(NorvavoAppointmentBase appointment, ResourceInfo newResource, RecurringSelectionType type)
        {
            _appointment = appointment;
            _newResource = newResource;
            _type = type;
        }
    }
    #endregion

    #region AppointmentCopyPasteEventArgs
    public class AppointmentCopyPasteEventArgs : EventArgs
    {
        /// <summary>
        /// The appointment that has been copied
        /// </summary>
        private NorvavoAppointmentBase _copyAppointment;
        /// <summary>
        /// Gets the appointment that has been copied
        /// </summary>
        public NorvavoAppointmentBase CopyAppointment
        {
            get
            {
                return _copyAppointment;
            }
        }

        /// <summary>
        /// The start date where the appointment will be pasted
        /// </summary>
        private DateTime _pasteStartDate;
        /// <summary>
        /// Gets the start date where the appointment will be pasted
        /// </summary>
        public DateTime PasteStartDate
        {
            get
            {
                return _pasteStartDate;
            }
        }

        /// <summary>
        /// Unlike the other values here, this one can be changed after construction.
        /// </summary>
        public bool AllDay { get; set; }

        private ResourceInfo _destinationResource;
        public ResourceInfo DestinationResource
        {
            get { return _destinationResource; }
        }

        public AppointmentCopyPasteEventArgs(NorvavoAppointmentBase copyAppointment, DateTime pasteStartDate, bool allDay, ResourceInfo destinationResource)
        {
            _copyAppointment = copyAppointment;
            _pasteStartDate = pasteStartDate;
            AllDay = allDay;
            _destinationResource = destinationResource;
        }
    }
    #endregion

    #region DisplayAppointmentEventArgs
    public class DisplayAppointmentEventArgs : EventArgs
    {
        /// <summary>
        /// The appointment that needs to be displayed
        /// </summary>
        private NorvavoAppointmentBase _appointment;
        /// <summary>
        /// Gets the appointment that needs to be displayed
        /// </summary>
        public NorvavoAppointmentBase Appointment
        {
            get
            {
                return _appointment;
            }
        }

        /// <summary>
        /// Indicates whether the appointment passed is an existing one or a new one
        /// </summary>
        private bool _isExistingAppointment = false;
        /// <summary>
        /// Gets whether the appointment passed is an existing one or a new one
        /// </summary>
        public bool IsExistingAppointment
        {
            get
            {
                return _isExistingAppointment;
            }
        }

        private ResourceInfo _resource;
        public ResourceInfo Resource
        {
            get { return _resource; }
        }

        public DisplayAppointmentEventArgs(NorvavoAppointmentBase appointment, bool isExistingAppointment, ResourceInfo resource)
        {
            _appointment = appointment;
            _isExistingAppointment = isExistingAppointment;
            _resource = resource;
        }
    }

    #endregion

    #region EditAppointmentBuffer Class
    /// <summary>
    /// Holds one pending appointment edit; Empty, not a null check, tells whether anything is
    /// buffered.
    /// </summary>
    public class EditAppointmentBuffer
    {
        public NorvavoAppointmentBase _appointment;
        public ResourceInfo _newResource;

        public NorvavoAppointmentBase Appointment
        {
            get { return _appointment; }
            // Any assignment, even null, marks the buffer as filled.
            set { _appointment = value; Empty = false; }
        }

        public ResourceInfo NewResource
        {
            get { return _newResource; }
            set { _newResource = value; Empty = false; }
        }

        /// <summary>
        /// The public fields above can be written directly, which leaves this flag unchanged; only
        /// the two property setters clear it.
        /// </summary>
        public bool Empty = true;

        public EditAppointmentBuffer()
        {
            Empty = true;
        }

        /// <summary>
        /// Only resets the flag; the stored appointment and resource stay readable until
        /// overwritten.
        /// </summary>
        public void Clear()
        {
            Empty = true;
        }
    }
    #endregion

    #region ResourceInfoList
    /// <summary>
    /// A thin wrapper over a public List; SyncRoot gives callers a shared object to lock on, but no
    /// member here takes that lock itself.
    /// </summary>
    public class ResourceInfoList : IEnumerable<ResourceInfo>
    {
        private object _syncRoot = new Object();
        public bool AllResourcesExists
        {
            get
            {
                // True as soon as any entry has both IDs at -1, which is how the "all resources"
                // entry is recognized.
                bool exists = false;
                foreach (ResourceInfo info in Resources)
                {
                    if (info.AllResources)
                    {
                        exists = true;
                        break;
                    }
                }
                return exists;
            }
        }

        public List<ResourceInfo> Resources = new List<ResourceInfo>();

        public ResourceInfo this[int index]
        {
            get
            {
                return Resources[index];
            }
        }

        public int Count
        {
            get
            {
                return Resources.Count;
            }
        }

        public void Add(ResourceInfo resource)
        {
            Resources.Add(resource);
        }

        public void Clear()
        {
            Resources.Clear();
        }

        /// <summary>
        /// Matches on ToString, which returns DisplayText, using ordinal case-sensitive string
        /// equality; the first match wins and null means no entry has that text.
        /// </summary>
        public ResourceInfo Find(string name)
        {
            foreach (ResourceInfo resource in Resources)
            {
                if (resource.ToString() == name)
                {
                    return resource;
                }
            }
            return null;
        }

        /// <summary>
        /// Both IDs must match, since the same resource ID can occur under different resource
        /// types; returns the first match or null.
        /// </summary>
        public ResourceInfo FindByAppointmentResourceTypeAndResourceID(int appointmentResourceTypeID, int resourceID)
        {
            foreach (ResourceInfo resource in Resources)
            {
                if (resource.ResourceID == resourceID && resource.AppointmentResourceTypeID == appointmentResourceTypeID)
                {
                    return resource;
                }
            }
            return null;
        }

        public object SyncRoot
        {
            get { return this._syncRoot; }
        }

        #region IEnumerable<ResourceInfo> Members

        /// <summary>
        /// Yields lazily from the live list, so adding or clearing entries while a caller is still
        /// enumerating makes the List enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<ResourceInfo> GetEnumerator()
        {
            foreach (ResourceInfo resource in Resources)
            {
                yield return resource;
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
    #endregion

    #region ResourceInfo
    /// <summary>
    /// Equals and GetHashCode are not overridden, so dictionaries keyed by ResourceInfo, such as
    /// the timeblock map, match by instance and need the same objects that are set as owner tags.
    /// </summary>
    public class ResourceInfo
    {
        private String _displayText = "";
        private int _resourceTypeID = -1;
        private int _resourceID = -1;

        public int AppointmentResourceTypeID { get { return _resourceTypeID; } }

        public int ResourceID { get { return _resourceID; } }

        /// <summary>
        /// The parameterless constructor leaves both IDs at -1, so a default instance counts as the
        /// "all resources" entry with empty display text.
        /// </summary>
        public bool AllResources { get { return _resourceTypeID == -1 && _resourceID == -1; } }

        public ResourceInfo()
        {
        }

        public ResourceInfo(string displayText, int resourceTypeID, int resourceID)
        {
            _displayText = displayText;
            _resourceTypeID = resourceTypeID;
            _resourceID = resourceID;
        }

        /// <summary>
        /// Gets the Text that goes in the header of the calendar
        /// </summary>
        public String DisplayText
        {
            get { return _displayText; }
        }

        public string Key
        {
            get
            {
                // For resource type 2 and resource 15 this gives "2/15"; the "all resources" entry
                // gives "-1/-1".
                return String.Concat(AppointmentResourceTypeID.ToString(), "/", ResourceID.ToString());
            }
        }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    #endregion

    /// <summary>
    /// Intercepts day-view drawing to replace appointment captions; time slots are intercepted only
    /// when a subclass sets _drawTimelots and overrides DrawTimeslot.
    /// </summary>
    public class DayViewCaptionDrawFilter : IUIElementDrawFilter
    {
        protected bool _drawTimelots;

        protected virtual void DrawTimeslot(ref UIElementDrawParams drawParams)
        {
        }
        #region IUIElementDrawFilter Members
        /// <summary>
        /// Always returns false, so the control still does its default drawing with the appearance
        /// or text changed here.
        /// </summary>
        bool IUIElementDrawFilter.DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            switch (drawPhase)
            {
                case DrawPhase.BeforeDrawAppearance:
                    if (drawParams.Element is Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement)
                    {
                        DrawTimeslot(ref drawParams);
                    }
                    break;
                case DrawPhase.BeforeDrawElement:
                    if (drawParams.Element is Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement)
                    {
                        // The text element is found and set before the appointment element draws,
                        // so the caption drawn is the appointment's own text rather than the
                        // control's default.
                        TextUIElement textElement = (TextUIElement)drawParams.Element.GetDescendant(typeof(TextUIElement));
                        Infragistics.Win.UltraWinSchedule.Appointment appointment = (Infragistics.Win.UltraWinSchedule.Appointment)drawParams.Element.GetContext(typeof(Infragistics.Win.UltraWinSchedule.Appointment));
                        // Assumes every appointment Tag is a NorvavoAppointmentBase; any other tag
                        // makes this cast throw.
                        NorvavoAppointmentBase kAppointment = (NorvavoAppointmentBase)appointment.Tag;

                        textElement.Text = kAppointment.AppointmentText;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Asking only for the phase each element type needs keeps every other element out of
        /// DrawElement.
        /// </summary>
        DrawPhase IUIElementDrawFilter.GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (_drawTimelots && drawParams.Element is Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement)
            {
                return DrawPhase.BeforeDrawAppearance;
            }
            if (drawParams.Element is Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement)
            {
                return DrawPhase.BeforeDrawElement;
            }
            return DrawPhase.None;
        }
        #endregion
    }

    /// <summary>
    /// Colors each time slot by the timeblocks that fall in it for the slot's owner resource, and
    /// by the calendar's working hours when none fall in it.
    /// </summary>
    public class DayViewCaptionAndTimeblockDrawFilter : DayViewCaptionDrawFilter
    {
        private Dictionary<ResourceInfo, NorvavoLegendTimeblocks> _timeblocks;
        private UltraCalendarInfo _info;
        private Color _nonWorkingColor;
        private Color _workingColor;
        private Color _highlightColor;
        private CurrentServiceLocation _serviceLocationID;

        public DayViewCaptionAndTimeblockDrawFilter(Dictionary<ResourceInfo, NorvavoLegendTimeblocks> timeblocks, CurrentServiceLocation serviceLocationID, UltraCalendarInfo calendarInfo)
        {
            _drawTimelots = true;
            _timeblocks = timeblocks;
            _serviceLocationID = serviceLocationID;
            _info = calendarInfo;
            // The non-working color is used only when no timeblock covers the slot and its start
            // is outside the day's working hours.
            _nonWorkingColor = Color.FromArgb(181, 182, 0);
            _workingColor = Color.FromArgb(255, 255, 189);
            _highlightColor = Color.FromArgb(24, 24, 115);
        }

        protected override void DrawTimeslot(ref UIElementDrawParams drawParams)
        {
            Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement element = (Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement)drawParams.Element;
            // Selected slots take the highlight color and skip the timeblock lookup entirely.
            if (element.SelectableItem != null && element.SelectableItem.IsSelected)
            {
                drawParams.AppearanceData.BackColor = _highlightColor;
            }
            else
            {
                DateTime start, end;
                Infragistics.Win.UltraWinSchedule.Owner owner;
                GetDatesForTimeslot(drawParams.Element, out start, out end, out owner);

                // An owner whose tag is not a ResourceInfo gives a null resource, and the slot
                // keeps the working color.
                drawParams.AppearanceData.BackColor = GetTimeSlotBackColor(start, end, owner.Tag as ResourceInfo);
            }
        }

        private void GetDatesForTimeslot(UIElement element, out DateTime start, out DateTime end, out Infragistics.Win.UltraWinSchedule.Owner owner)
        {
            // Defaults to today at midnight and a null owner when the element is not a time slot.
            start = DateTime.Now.Date;
            end = DateTime.Now.Date;
            owner = null;
            Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement timeSlot = element as Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement;

            if (timeSlot != null)
            {
                Infragistics.Win.UltraWinSchedule.TimeSlot slot = timeSlot.GetContext(typeof(Infragistics.Win.UltraWinSchedule.TimeSlot), true) as Infragistics.Win.UltraWinSchedule.TimeSlot;
                // The slot gives only times of day, so the calendar date comes from the parent
                // element's context and the two are joined.
                DateTime date = (DateTime)timeSlot.Parent.GetContext(typeof(DateTime), true);
                start = date.Date.Add(slot.StartTime.TimeOfDay);
                // Adds 59 seconds to the slot's end time, so a slot ending at 09:15 queries up to
                // 09:15:59.
                end = date.Date.Add(slot.EndTime.TimeOfDay).AddSeconds(59);
                owner = timeSlot.GetContext(typeof(Infragistics.Win.UltraWinSchedule.Owner), true) as Infragistics.Win.UltraWinSchedule.Owner;
            }
        }

        private Color GetTimeSlotBackColor(DateTime start, DateTime end, ResourceInfo resource)
        {
            Color color = _workingColor;
            if (resource != null)
            {
                // The dictionary indexer throws KeyNotFoundException if this resource instance has
                // no timeblock entry.
                List<NorvavoAppointmentBase> appointments = _timeblocks[resource].GetAppointmentsByDate(start, end);

                // Based on service location id, remove unavailable timeblocks
                if (_serviceLocationID.ServiceLocationID > 0)
                {
                    // Walks backwards so that removing an entry does not shift the entries still
                    // to be checked.
                    for (int i = appointments.Count - 1; i >= 0; i--)
                    {
                        // Every entry is cast to NorvavoTimeblock, so the timeblock lists must
                        // hold only timeblocks once a service location is set, or this cast
                        // throws.
                        NorvavoTimeblock currentTimeBlock = (NorvavoTimeblock)appointments[i];
                        if (currentTimeBlock.AllowAllServiceLocations == false)
                        {
                            // A timeblock survives only if it allows every service location or
                            // lists the current one among its allowed locations.
                            if (!currentTimeBlock.AllowedServiceLocations.Contains(_serviceLocationID.ServiceLocationID))
                            {
                                appointments.Remove(currentTimeBlock);
                                continue;
                            }
                        }
                    }
                }

                // One timeblock gives its color directly, several go to the largest-overlap rule,
                // and none falls back to working hours.
                if (appointments.Count == 1)
                {
                    color = appointments[0].Color;
                }
                else if (appointments.Count > 1)
                {
                    color = GetAppointmentColor(appointments, start, end);
                }
                else
                {
                    color = IsWorkingHour(start) ? _workingColor : _nonWorkingColor;
                }
            }
            return color;
        }

        /// <summary>
        /// Picks the color of the appointment that overlaps the slot longest. The three branches
        /// cover every case: wholly inside the slot, starting at or before the slot start, or
        /// otherwise ending at or after the slot end. With a slot 09:00 to 09:15:59, an appointment
        /// 08:30 to 09:10 scores 10 minutes and one 09:05 to 10:00 scores 10:59, so the second
        /// wins. Ties keep the earlier appointment, and if every overlap is zero or less the
        /// working color is returned.
        /// </summary>
        private Color GetAppointmentColor(List<NorvavoAppointmentBase> appointments, DateTime start, DateTime end)
        {
            Color color = _workingColor;
            long duration = 0;
            long overlap = 0;

            foreach (NorvavoAppointmentBase appt in appointments)
            {
                if ((start <= appt.StartDate) && (end >= appt.EndDate))
                {
                    overlap = appt.EndDate.Ticks - appt.StartDate.Ticks;
                }
                else if (start >= appt.StartDate)
                {
                    // Measured from the slot start to the appointment end, so an appointment that
                    // also runs past the slot end scores more than the slot length.
                    overlap = appt.EndDate.Ticks - start.Ticks;
                }
                else if (end <= appt.EndDate)
                {
                    overlap = end.Ticks - appt.StartDate.Ticks;
                }

                if (overlap > duration)
                {
                    duration = overlap;
                    color = appt.Color;
                }
            }
            return color;
        }


        /// <summary>
        /// Uses the calendar's settings for that weekday; both bounds are inclusive, so with
        /// working hours 08:00 to 17:00 a slot starting at 17:00 counts as working and one at 17:15
        /// does not.
        /// </summary>
        private bool IsWorkingHour(DateTime date)
        {
            Infragistics.Win.UltraWinSchedule.DayOfWeek dow = _info.DaysOfWeek[date.DayOfWeek];
            if (!dow.IsWorkDay)
            {
                return false;
            }
            if (date.TimeOfDay < dow.WorkDayStartTime.TimeOfDay || date.TimeOfDay > dow.WorkDayEndTime.TimeOfDay)
            {
                return false;
            }
            return true;
        }
    }
}
