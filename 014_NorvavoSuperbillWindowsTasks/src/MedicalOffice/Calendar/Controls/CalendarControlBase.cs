/*
 * Hosts a CalendarGeneral scheduling control and turns its Infragistics interactions into checked,
 * higher-level events for the owning task. Resources are bound from a ResourceInfoList into a
 * checked list with at most six checked at once. Appointments are held per resource in the
 * _appointments dictionary, which the remove, clear, copy and update paths all walk or index.
 * Resizes and moves are buffered in _appointmentEdited between a left MouseDown and MouseUp, then
 * applied after single-day and recurrence checks. The built-in appointment dialog, in-place
 * editing, delete prompt and tooltip are cancelled and replaced by DisplayAppointment,
 * AppointmentDeleted, a custom confirmation and the class's own ToolTip. Copy and paste use a
 * private buffer holding a copy of the appointment under the last MouseDown, and the point
 * recorded by that MouseDown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinSchedule;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// Subclasses can override the protected On... methods to change how events are raised, and
    /// PreprocessCalendarContextMenu to adjust the appointment menu just before it is shown.
    /// </summary>
    internal class CalendarControlBase : TemplateFormControl
    {
        #region Error Messages

        /// <summary>
        /// {0} receives _appointmentType; shown when a recurring appointment is dragged to a
        /// different day of the year.
        /// </summary>
        private const string _RecurringAppointmentMoveError = "Sorry, you can't change the date of a recurring {0} in this view.";

        // The entire appointment must be on a single day. Appointments that occur over mulitple days are not supported. 
        private const string _AppointmentEndDateSameError = "Sorry, you can't set the start and end date the same.";
        /// <summary>
        /// Shown by OnAppointmentModifiedHelper when an edited appointment spans two dates, unless
        /// it ends in hour 0 of the day after its start.
        /// </summary>
        private const string _AppointmentEndDateDifferentDateError = "Sorry, you can't set the start and end date to a different day.";

        /// <summary>
        /// {0} is _appointmentType and {1} the appointment's abbreviated text; only a Yes answer
        /// lets a non-recurring delete go ahead.
        /// </summary>
        private const string _ConfirmDelete = "Are you sure you want to delete this {0} for {1}?";
        /// <summary>
        /// {0} receives _MaxSelectedResources when the resource list raises MaxSelectedReached.
        /// </summary>
        private const string _SelectedResourcesMaxReached = "Sorry, you can only select {0} resources at once.";

        #endregion Error Messages

        // 6 is the max, because the views use a common base which by default will place 6 label controls
        // beside a date month control. We could make this a variable but we don't need to.
        private const int _MaxSelectedResources = 6;

        /// <summary>
        /// Created and docked in the constructor; every property and handler below reads through
        /// it.
        /// </summary>
        protected CalendarGeneral _control;
        /// <summary>
        /// Noun inserted into the move error, the delete confirmation and the series-or-occurrence
        /// dialog.
        /// </summary>
        protected string _appointmentType = "appointment";

        /// <summary>
        /// Shown on right-click over an appointment; its Copy and Delete items depend on the
        /// security flags when the constructor builds it.
        /// </summary>
        protected ContextMenu _calendarContextMenu;
        /// <summary>
        /// Shown on right-click over empty calendar space while the copy buffer holds an
        /// appointment; it contains only the Paste item, and only with new-appointment permission.
        /// </summary>
        private ContextMenu _calendarTimeslotContextMenu;

        /// <summary>
        /// Created whether or not it is added to the timeslot menu; MouseDown sets its Enabled
        /// state before each display.
        /// </summary>
        private MenuItem _pasteMenuItem;
        
        /// <summary>
        /// Pushed into every resource's appointment collection by the UseReasonColor setter.
        /// </summary>
        private bool _useReasonColor;
        /// <summary>
        /// Read only while BindResourcesData runs, so it must be set before ResourcesDataSource is
        /// assigned to have any effect.
        /// </summary>
        private bool _defaultFirstResource;
        /// <summary>
        /// Set when the Infragistics control asks to show its own tooltip, which is cancelled, and
        /// cleared by DisableTooltip; MouseMove shows the custom tooltip only while it is true.
        /// </summary>
        private bool _displayTooltip;

        /// <summary>
        /// Appointment under the pointer at the last MouseDown, or null over empty space; the copy,
        /// delete and move-guard paths act on it.
        /// </summary>
        protected NorvavoAppointmentBase _currentAppointment;
        /// <summary>
        /// Holds a copy made by the resource's collection, not the live appointment; always set
        /// through CopyAppointmentBuffer.
        /// </summary>
        private NorvavoAppointmentBase _copyAppointment;
        /// <summary>
        /// Client coordinates of the last MouseDown, used later to find the paste target's day,
        /// owner and time slot.
        /// </summary>
        private Point _currentPoint;
        /// <summary>
        /// Resource checked by default after binding: the first one, or the second when
        /// DefaultFirstResource is false and there are at least two.
        /// </summary>
        private ResourceInfo _defaultResourceInfo;
        private ResourceInfoList _resources;
        /// <summary>
        /// Appointments per resource; removal and clearing walk every key rather than a single
        /// resource.
        /// </summary>
        private Dictionary<ResourceInfo, NorvavoAppointments> _appointments;

        /// <summary>
        /// Collects the appointment and target resource from resize and move events between a left
        /// MouseDown and MouseUp.
        /// </summary>
        private EditAppointmentBuffer _appointmentEdited;

        /// <summary>
        /// The new and delete flags gate the menu items, Ctrl+V and deletion; they must hold their
        /// final values before the constructor builds the menus.
        /// </summary>
        protected bool _securityNewAppointment;
        protected bool _securityEditAppointment;
        protected bool _securityDeleteAppointment;

        /// <summary>
        /// Replaces the Infragistics appointment tooltip, which is always cancelled; disposed in
        /// Dispose.
        /// </summary>
        private ToolTip _toolTip;
        /// <summary>
        /// Text currently set on _toolTip; compared on each mouse move so SetToolTip runs only when
        /// the hovered appointment's text differs.
        /// </summary>
        private string _currentTooltipCaption;

        /// <summary>
        /// Builds the calendar UI and subscribes to every calendar event this class translates.
        /// </summary>
        public CalendarControlBase()
        {
            _appointments = new Dictionary<ResourceInfo, NorvavoAppointments>();
            // EnforceSecurity runs before the two menus are built, because
            // CreateCalendarContextMenu and CreateCalendarTimeslotContextMenu read the security
            // flags once and the menus are not rebuilt later.
            EnforceSecurity();

            this.ButtonPanelVisible = false;

            _appointmentEdited = new EditAppointmentBuffer();
            _toolTip = new ToolTip();
            _currentTooltipCaption = "";

            // Calendar Context Menu
            _calendarContextMenu = new ContextMenu();

            // Timeslot Context Menu 
            _calendarTimeslotContextMenu = new ContextMenu();

            CreateCalendarContextMenu();
            CreateCalendarTimeslotContextMenu();


            // Calendar events are wired only after this point, so every handler finds the edit
            // buffer, tooltip and menus already created.
            _control = new CalendarGeneral
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            this.AddControl(_control);

            // The list enforces the limit itself and raises MaxSelectedReached, handled below with
            // a message.
            _control.Resources.MaxSelectedItems = _MaxSelectedResources;

            _control.RefreshButton.Click += new EventHandler(Event_RefreshButtonClick);

            _control.Resources.SelectedItemsChanged += new EventHandler(Event_Resources_SelectedItemsChanged);
            _control.Resources.MaxSelectedReached += new EventHandler(Event_Resources_MaxSelectedReached);

            _control.VisibleDaysSpanNewMonth += new EventHandler(Event_VisibleDaysSpanNewMonth);
            _control.VisibleDaysChanged += new EventHandler(Event_VisibleDaysChanged);

            // Opening an appointment is intercepted here: OnDisplayAppointment cancels the dialog
            // and raises DisplayAppointment instead.
            _control.CalendarInfo.BeforeDisplayAppointmentDialog += new DisplayAppointmentDialogEventHandler(Event_BeforeDisplayAppointmentDialog);

            _control.DateControl.VisibleMonthsChanged += new EventHandler(Event_DateControl_VisibleMonthsChanged);

            // Resize and move events only fill _appointmentEdited; the change is checked and
            // published on MouseUp.
            _control.DayControl.AfterAppointmentResized += new AfterAppointmentResizedEventHandler(Event_DayControl_AfterAppointmentResized);
            _control.DayControl.AfterAppointmentsMoved += new AfterAppointmentsMovedEventHandler(Event_DayControl_AfterAppointmentsMoved);

            // Always cancelled, so appointment text cannot be edited in place.
            _control.DayControl.BeforeAppointmentEdited += new BeforeAppointmentEditedEventHandler(Event_DayControl_BeforeAppointmentEdited);

            _control.DayControl.BeforeAppointmentsMoved += new BeforeAppointmentsMovedEventHandler(Event_DayControl_BeforeAppointmentsMoved);
            _control.DayControl.BeforeAppointmentsDeleted += new BeforeAppointmentsDeletedEventHandler(Event_DayControl_BeforeAppointmentsDeleted);

            // MouseDown, MouseMove and MouseUp drive the context menus, the custom tooltip and the
            // commit of buffered edits.
            _control.DayControl.MouseUp +=new MouseEventHandler(Event_DayControl_MouseUp);
            _control.DayControl.KeyDown += new KeyEventHandler(Event_DayControl_KeyDown);
            _control.DayControl.MouseDown += new MouseEventHandler(Event_DayControl_MouseDown);
            _control.MonthControl.AfterScroll +=new AfterScrollEventHandler(Event_MonthControl_AfterScroll);
            _control.DayControl.MouseMove += new MouseEventHandler(Event_DayControl_MouseMove);
            _control.DayControl.BeforeAppointmentToolTipDisplayed += new BeforeAppointmentToolTipDisplayedEventHandler(Event_DayControl_BeforeAppointmentToolTipDisplayed);
        }

        /// <summary>
        /// _currentAppointment was set by the MouseDown that starts the drag, so the check applies
        /// to the appointment the user grabbed.
        /// </summary>
        private void Event_DayControl_BeforeAppointmentsMoved(object sender, CancelableAppointmentsEventArgs e)
        {
            // if the CurrentTask is G (ie reserved task) then stop it. 
            if (_currentAppointment.AppointmentType == "G")
            {
                e.Cancel = true;
                return;
            }
            return;
        }

        /// <summary>
        /// The ToolTip is a component rather than a child control, so it is disposed explicitly,
        /// and only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Control's Event Handling

        /// <summary>
        /// Each event is raised by a matching On... method or handler, and the raise is skipped
        /// when there are no subscribers.
        /// </summary>
        public event EventHandler VisibleDaysChanged;
        public event EventHandler VisibleMonthChanged;
        public event EventHandler<DisplayAppointmentEventArgs> DisplayAppointment;
        public event EventHandler VisibleMonthScroll;
        public event EventHandler<AppointmentModifiedEventArgs> AppointmentDeleted;
        public event EventHandler<AppointmentModifiedEventArgs> AppointmentModified;
        public event EventHandler RefreshButtonClicked;
        public event EventHandler<AppointmentCopyPasteEventArgs> AppointmentPaste;

        public event EventHandler ResourceChanged;

        #endregion

        /// <summary>
        /// Assigning a non-null list adds each resource to the checked list and checks the default
        /// one; assigning null only clears the field.
        /// </summary>
        public ResourceInfoList ResourcesDataSource
        {
            get
            {
                return _resources;
            }
            set
            {
                _resources = value;

                if (_resources != null)
                {
                    BindResourcesData();
                }
            }
        }

        public ListBoxSelector ResourcesControl
        {
            get
            {
                return _control.Resources;
            }
        }

        public ResourceInfo DefaultResourceInfo
        {
            get
            {
                return _defaultResourceInfo;
            }
        }

        /// <summary>
        /// Resources whose collections UpdateAppointment writes edited times into; each entry must
        /// be a key of Appointments or that lookup throws.
        /// </summary>
        public ResourceInfoList CurrentResources
        {
            get;
            set;
        }

        /// <summary>
        /// Month and year of the first month shown in the date control; also used as the fallback
        /// date below.
        /// </summary>
        public int DateControlMonth
        {
            get
            {
                return _control.DateControl.FirstMonth.MonthNumber;
            }
        }

        public int DateControlYear
        {
            get
            {
                return _control.DateControl.FirstMonth.Year.YearNumber;
            }
        }

        /// <summary>
        /// In Month view the month control's first visible day, otherwise the day view's first
        /// visible day; with no visible days, the 1st of the date control's first month.
        /// </summary>
        public DateTime DisplayedFirstDay
        {
            get
            {
                if (_control.SelectionType == DateSelectionType.Month)
                {
                    return _control.MonthControl.FirstVisibleDay.Date;
                }
                else if (_control.DayControl.VisibleDays.Count > 0)
                {
                    return _control.DayControl.VisibleDays[0].Date;
                }
                else
                {
                    return new DateTime(DateControlYear, DateControlMonth, 1);
                }
            }
        }

        public DateTime DisplayedLastDay
        {
            get
            {
                if (_control.SelectionType == DateSelectionType.Month)
                {
                    DateTime firstDate = _control.MonthControl.FirstVisibleDay.Date;
                    // Ends one minute before the day after the last visible week. Example: first
                    // visible day a Sunday with six weeks shown gives 42 days later at midnight,
                    // minus a minute, which is 23:59 on the sixth Saturday.
                    return firstDate.AddDays((_control.MonthControl.VisibleWeeks * 7)).AddMinutes(-1.0);
                }
                else if (_control.DayControl.VisibleDays.Count > 0)
                {
                    // Returns the last visible day's date at midnight, not its end time.
                    return _control.DayControl.VisibleDays[_control.DayControl.VisibleDays.Count - 1].Date;
                }
                else
                {
                    return new DateTime(DateControlYear, DateControlMonth, 1);
                }
            }
        }

        /// <summary>
        /// In Month view returns the 1st of the month of the day control's first visible day, so
        /// the range covers the calendar month rather than the visible weeks; other views use
        /// DisplayedFirstDay.
        /// </summary>
        public DateTime AppointmentFirstDay
        {
            get
            {
                if (_control.SelectionType == DateSelectionType.Month)
                {
                    return new DateTime(_control.DayControl.VisibleDays[0].Date.Year,
                                        _control.DayControl.VisibleDays[0].Date.Month,
                                        1);
                }
                else
                {
                    return DisplayedFirstDay;
                }
            }
        }

        public DateTime AppointmentLastDay
        {
            get
            {
                if (_control.SelectionType == DateSelectionType.Month)
                {
                    // If the start date is the 1st of the month, just go forward one month and back one day. 
                    // This should give us our end.  
                    DateTime startDate = AppointmentFirstDay;
                    // Example: 1st of February in a leap year becomes 1st of March, then 29
                    // February.
                    return startDate.AddMonths(1).AddDays(-1.0);
                }
                else
                {
                    return DisplayedLastDay;
                }
            }
        }

        /// <summary>
        /// The getter reads Sunday only, which matches every day because the setter writes the same
        /// time into all seven.
        /// </summary>
        public DateTime WorkDayStartTime
        {
            get
            {
                return _control.CalendarInfo.DaysOfWeek[System.DayOfWeek.Sunday].WorkDayStartTime;
            }
            set
            {
                foreach (System.DayOfWeek day in Enum.GetValues(typeof(System.DayOfWeek)))
                {
                    // Seconds and the date part are dropped, so 8:30:45 is stored as 08:30 on
                    // 1/1/0001.
                    _control.CalendarInfo.DaysOfWeek[day].WorkDayStartTime = new DateTime(1, 1, 1, value.Hour, value.Minute, 0);
                }
                // Scrolls the day view so the new work-day start is the first visible slot.
                SetFirstViewableTimeSlot();
            }
        }

        /// <summary>
        /// Same pattern as WorkDayStartTime, but the setter does not move the first visible time
        /// slot.
        /// </summary>
        public DateTime WorkDayEndTime
        {
            get
            {
                return _control.CalendarInfo.DaysOfWeek[System.DayOfWeek.Sunday].WorkDayEndTime;
            }
            set
            {
                foreach (System.DayOfWeek day in Enum.GetValues(typeof(System.DayOfWeek)))
                {
                    _control.CalendarInfo.DaysOfWeek[day].WorkDayEndTime = new DateTime(1, 1, 1, value.Hour, value.Minute, 0);
                }
            }
        }

        /// <summary>
        /// The getter returns the enum's numeric value, which this class treats as a minute count,
        /// as SetFirstViewableTimeSlot does.
        /// </summary>
        public int TimeSlotIntervalMinutes
        {
            get
            {
                return Convert.ToInt32(_control.DayControl.TimeSlotInterval);
            }
            set
            {
                // Rounds up to the nearest supported interval: 7 becomes 10, 25 becomes 30, zero
                // or negative becomes one minute, and anything above 60 leaves the interval as it
                // was.
                if (value <= 1)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.OneMinute;
                else if (value <= 2)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.TwoMinutes;
                else if (value <= 3)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.ThreeMinutes;
                else if (value <= 4)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.FourMinutes;
                else if (value <= 5)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.FiveMinutes;
                else if (value <= 6)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.SixMinutes;
                else if (value <= 10)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.TenMinutes;
                else if (value <= 12)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.TwelveMinutes;
                else if (value <= 15)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.FifteenMinutes;
                else if (value <= 20)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.TwentyMinutes;
                else if (value <= 30)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.ThirtyMinutes;
                else if (value <= 60)
                    _control.DayControl.TimeSlotInterval = TimeSlotInterval.SixtyMinutes;

                // Runs for every value, so the first visible slot is recalculated for the interval
                // in effect.
                SetFirstViewableTimeSlot();
            }
        }

        /// <summary>
        /// Stored and pushed into each current resource collection; collections added to
        /// Appointments afterwards are not updated from here.
        /// </summary>
        public bool UseReasonColor
        {
            get
            {
                return _useReasonColor;
            }
            set
            {
                _useReasonColor = value;
                foreach (ResourceInfo resource in _appointments.Keys)
                {
                    // Each collection is treated as InfragisticsAppointments to reach
                    // ShowAppointmentColor.
                    InfragisticsAppointments appointments = _appointments[resource] as InfragisticsAppointments;
                    appointments.ShowAppointmentColor = value;
                }
            }
        }

        public virtual DateSelectionType SelectionType
        {
            get
            {
                return _control.SelectionType;
            }
            set
            {
                _control.SelectionType = value;
            }
        }

        /// <summary>
        /// Write-only pass-through to the hosted control.
        /// </summary>
        public bool LoadCalendarByMonth
        {
            set
            {
                _control.LoadCalendarByMonth = value;
            }
        }

        public bool DefaultFirstResource
        {
            get
            {
                return _defaultFirstResource;
            }
            set
            {
                _defaultFirstResource = value;
            }
        }

        public UltraCalendarInfo CalendarInfo
        {
            get
            {
                return _control.CalendarInfo;
            }
        }

        /// <summary>
        /// The setter replaces the whole dictionary; later clears, removals, copies and updates use
        /// the new one.
        /// </summary>
        public Dictionary<ResourceInfo, NorvavoAppointments> Appointments
        {
            get
            {
                return _appointments;
            }
            set
            {
                _appointments = value;
            }
        }

        /// <summary>
        /// Maps each checked row to the ResourceInfo at the same index in _resources, which relies
        /// on BindResourcesData adding rows in list order. Returns an empty list when nothing is
        /// checked.
        /// </summary>
        public List<AppointmentResourceSetting> SelectedResources
        {
            get
            {
                List<AppointmentResourceSetting> settings = new List<AppointmentResourceSetting>();

                foreach (int index in _control.Resources.CheckedIndices)
                {
                    settings.Add(new AppointmentResourceSetting()
                    {
                        AppointmentResourceTypeID = _resources[index].AppointmentResourceTypeID,
                        ResourceID = _resources[index].ResourceID
                    });
                }

                return settings;
            }
        }

        /// <summary>
        /// This property ensures the system does not break if the ComboBox's value is set to a value
        /// which is represented in a string, not an Integer. It won't crash but the Service Location 
        /// will not be handled properly if you call this when the ComboBox is being filled with data. 
        /// </summary>
        public int SelectedServiceLocationID
        {
            get
            {
                // SelectedValue can be a non-int, for example null or a string, while the combo
                // box is being filled; those cases return -1.
                var o = _control.ServiceLocations.SelectedValue;
                if (o is int)
                {
                    return (int)o;
                }
                else
                {
                    return -1;
                }
            }
        }

        public void ShowAddNote()
        {
            // Calls the hosted control's click handler directly, with a null sender.
            _control.button1_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the modal series-or-occurrence dialog; type receives the dialog's choice even when
        /// it is cancelled, and the result is true only for OK.
        /// </summary>
        public bool OpenSeriesOrOccurrence(RecurringItemStyle style, NorvavoAppointmentBase appointment, out RecurringSelectionType type)
        {
            RecurringItemForm selection = new RecurringItemForm(style, appointment.AppointmentTextAbbreviated, _appointmentType);
            bool success = (DialogResult.OK == selection.ShowDialog());
            type = selection.SelectionType;
            return success;
        }

        public void RemoveAppointment(NorvavoAppointmentBase appointment)
        {
            // Compared by UniqueID because the buffer holds a copy, not the same object.
            if (CopyAppointmentBuffer != null && CopyAppointmentBuffer.UniqueID == appointment.UniqueID)
            {
                CopyAppointmentBuffer = null;
            }

            // Every resource's collection is asked to remove the ID, so the appointment is removed
            // from whichever resources list it.
            foreach (ResourceInfo resource in _appointments.Keys)
            {
                _appointments[resource].RemoveAppointment(appointment.UniqueID);
            }

            this.RefreshDateControl();
        }

        public void RefreshDateControl()
        {
            _control.DateControl.Refresh();
        }

        /// <summary>
        /// Empties every resource's collection but keeps the dictionary keys; the copy buffer
        /// survives unless clearCopyBuffer is true, so a copied appointment can still be pasted
        /// after a reload.
        /// </summary>
        public void ClearAppointments(bool clearCopyBuffer)
        {
            if (clearCopyBuffer)
            {
                CopyAppointmentBuffer = null;
            }

            // Reset so the menu actions do not act on an appointment that was cleared.
            _currentAppointment = null;
            foreach (ResourceInfo resource in _appointments.Keys)
            {
                _appointments[resource].ClearAppointments();
            }
        }

        /// <summary>
        /// Example: resources A, B, C with DefaultFirstResource false adds all three and checks B;
        /// with true, or with only A, it checks A. An empty list adds nothing and leaves the
        /// default unset.
        /// </summary>
        private void BindResourcesData()
        {
            if (_resources.Count > 0)
            {
                AddResourceToControl(_resources[0]);
                _defaultResourceInfo = _resources[0];

                for (int i = 1; i < _resources.Count; i++)
                {
                    AddResourceToControl(_resources[i]);

                    // default to the 2nd resource for the dropdown controls
                    if (!_defaultFirstResource && i == 1)
                    {
                        _defaultResourceInfo = _resources[i];
                    }
                }

                // Setting the value first makes SelectedIndex point at the default's row, which is
                // then checked.
                _control.Resources.SelectedValue = _defaultResourceInfo;
                _control.Resources.Items[_control.Resources.SelectedIndex].CheckState = CheckState.Checked;
            }
        }

        private void AddResourceToControl(ResourceInfo resource)
        {
            _control.Resources.Items.Add(new DevExpress.XtraEditors.Controls.CheckedListBoxItem(resource));
        }

        /// <summary>
        /// Replaces the checked set with saved settings. An empty list returns before anything is
        /// unchecked, keeping the current selection, and settings with no matching resource are
        /// skipped. Example: two settings of which one matches checks only that one; if none match,
        /// the first resource is checked instead.
        /// </summary>
        public void SelectResources(List<AppointmentResourceSetting> resources)
        {
            if (resources.Count == 0)
            {
                return;
            }

            // BeginUpdate batches the uncheck and the checks; EndUpdate sits in finally so it runs
            // even when a lookup throws.
            _control.Resources.BeginUpdate();
            _control.Resources.UnCheckAll();

            try
            {
                int numSelected = 0;
                ResourceInfo resource;
                foreach (AppointmentResourceSetting resourceSetting in resources)
                {
                    resource = _resources.FindByAppointmentResourceTypeAndResourceID(resourceSetting.AppointmentResourceTypeID, resourceSetting.ResourceID);
                    if (resource != null)
                    {
                        // As in BindResourcesData, selecting the value moves SelectedIndex to that
                        // resource's row before it is checked.
                        _control.Resources.SelectedValue = resource;
                        _control.Resources.Items[_control.Resources.SelectedIndex].CheckState = CheckState.Checked;
                        numSelected++;
                    }
                }

                // If none of the SelectedResources are actually named resources, select the first resource as a default.
                if (numSelected == 0 && _resources.Count > 0)
                {
                    resource = _resources.FindByAppointmentResourceTypeAndResourceID(_resources[0].AppointmentResourceTypeID, _resources[0].ResourceID);
                    if (resource != null)
                    {
                        _control.Resources.SelectedValue = resource;
                        _control.Resources.Items[_control.Resources.SelectedIndex].CheckState = CheckState.Checked;
                    }
                }
            }
            finally
            {
                _control.Resources.EndUpdate();
            }
        }

        /// <summary>
        /// IDs of zero or less are ignored, leaving the current location selected.
        /// </summary>
        public void SelectServiceLocation(int serviceLocationID)
        {
            if (serviceLocationID > 0)
            {
                _control.ServiceLocations.SelectedValue = serviceLocationID;
            }
        }

        /// <summary>
        /// Scrolls the day view to the slot that holds the work-day start. Example: 15-minute slots
        /// and an 8:30 start give 60/15 = 4 slots an hour, 4 × 8 = 32, plus 30/15 = 2, so slot 34.
        /// Minutes that are not a multiple round down: 8:20 gives 32 + 1 = 33, the 8:15 slot.
        /// </summary>
        private void SetFirstViewableTimeSlot()
        {
            int firstSlot = 0;

            // Get the number of time slots in an hour and add that to our firstSlot.
            int numberOfSlotsInHour = (60 / Convert.ToInt32(_control.DayControl.TimeSlotInterval));
            firstSlot += numberOfSlotsInHour * WorkDayStartTime.Hour;

            // If the start minutes aren't 0, add the number of slots based on the minute interval to the firstSlot. 
            if (WorkDayStartTime.Minute != 0)
            {
                firstSlot += (WorkDayStartTime.Minute / Convert.ToInt32(_control.DayControl.TimeSlotInterval));
            }

            // Set our First Visible Time Slot.
            _control.DayControl.FirstVisibleTimeSlot = _control.DayControl.TimeSlots[firstSlot];
        }

        /// <summary>
        /// Called on left MouseUp after a resize or move. When the checks pass, the new start, end
        /// and all-day flag are copied from the Infragistics appointment held in Tag into the
        /// matching appointment of every resource in CurrentResources, then AppointmentModified
        /// reports the appointment and its drop resource.
        /// </summary>
        private void UpdateAppointment(EditAppointmentBuffer appointment)
        {
            Infragistics.Win.UltraWinSchedule.Appointment currentInfragisticsAppointment = appointment.Appointment.Tag as Infragistics.Win.UltraWinSchedule.Appointment;

            RecurringSelectionType type;
            if (OnAppointmentModifiedHelper(appointment.Appointment, out type))
            {
                NorvavoAppointmentBase updatedAppointment;
                foreach (ResourceInfo resource in CurrentResources)
                {
                    updatedAppointment = _appointments[resource].FindAppointment(appointment.Appointment.UniqueID);
                    if (updatedAppointment != null)
                    {
                        updatedAppointment.StartDate = currentInfragisticsAppointment.StartDateTime;
                        updatedAppointment.EndDate = currentInfragisticsAppointment.EndDateTime;
                        updatedAppointment.AllDayEvent = currentInfragisticsAppointment.AllDayEvent;
                    }
                }

                OnAppointmentModified(appointment.Appointment, appointment.NewResource, type);
            }

            // Runs whether or not the edit was accepted.
            _control.DayControl.Refresh();
        }

        // control event handling

        #region Private Events

        private void Event_RefreshButtonClick(object sender, EventArgs e)
        {
            OnRefreshButtonClicked();
        }

        /// <summary>
        /// Also called on each rejected edit in OnAppointmentModifiedHelper so listeners reload the
        /// view.
        /// </summary>
        protected virtual void OnRefreshButtonClicked()
        {
            if (RefreshButtonClicked != null)
            {
                RefreshButtonClicked(this, EventArgs.Empty);
            }
        }

        private void Event_VisibleDaysSpanNewMonth(object sender, EventArgs e)
        {
            // Day-view navigation into another month reports the same VisibleMonthChanged as the
            // date control.
            OnVisibleMonthChanged();
        }

        protected virtual void OnVisibleMonthChanged()
        {
            if (VisibleMonthChanged != null)
            {
                VisibleMonthChanged(this, EventArgs.Empty);
            }
        }

        private void Event_VisibleDaysChanged(object sender, EventArgs e)
        {
            OnVisibleDaysChanged();
        }

        protected virtual void OnVisibleDaysChanged()
        {
            if (VisibleDaysChanged != null)
            {
                VisibleDaysChanged(this, EventArgs.Empty);
            }
        }

        private void Event_BeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e)
        {
            OnDisplayAppointment(e);
        }

        /// <summary>
        /// The Infragistics dialog is always cancelled and DisplayAppointment raised instead, after
        /// the custom tooltip is cleared.
        /// </summary>
        protected virtual void OnDisplayAppointment(DisplayAppointmentDialogEventArgs e)
        {
            DisableTooltip();

            e.Cancel = true;

            DisplayAppointmentEventArgs displayArgs;
            // A slot with no Tag has no NorvavoAppointmentBase yet, so a NorvavoSubjectAppointment
            // is built from the slot's times, with the resource found by owner name or null when
            // there is no owner.
            if (e.Appointment.Tag == null)
            {
                NorvavoAppointmentBase appointment = new NorvavoSubjectAppointment();
                appointment.StartDate = e.Appointment.StartDateTime;
                appointment.EndDate = e.Appointment.EndDateTime;

                displayArgs = new DisplayAppointmentEventArgs(appointment, e.IsExistingAppointment, e.Appointment.Owner != null ? _resources.Find(e.Appointment.Owner.Name) : null);
            }
            else
            {
                displayArgs = new DisplayAppointmentEventArgs(e.Appointment.Tag as NorvavoAppointmentBase, e.IsExistingAppointment, _resources.Find(e.Appointment.Owner.Name));
            }

            if (DisplayAppointment != null)
            {
                DisplayAppointment(this, displayArgs);
            }
        }

        private void Event_DayControl_BeforeAppointmentEdited(object sender, CancelableAppointmentEventArgs e)
        {
            e.Cancel = true;
        }

        private void Event_DateControl_VisibleMonthsChanged(object sender, EventArgs e)
        {
            // In Month view the month control is scrolled to the 1st of the date control's first
            // month so both show the same month; VisibleMonthChanged is raised in every view.
            if (SelectionType == DateSelectionType.Month)
            {
                _control.MonthControl.ScrollDayIntoView(new DateTime(DateControlYear, DateControlMonth, 1), true);
            }
            OnVisibleMonthChanged();
        }

        private void Event_MonthControl_AfterScroll(object sender, AfterScrollEventArgs e)
        {
            if (VisibleMonthScroll != null)
            {
                VisibleMonthScroll(this, EventArgs.Empty);
            }
        }

        private void Event_DayControl_AfterAppointmentResized(object sender, AppointmentEventArgs e)
        {
            // Only records the change; nothing is committed until MouseUp. The new resource is
            // looked up by the owner's name.
            _appointmentEdited.Appointment = e.Appointment.Tag as NorvavoAppointmentBase ;
            _appointmentEdited.NewResource = _resources.Find(e.Appointment.Owner.Name);
        }

        private void Event_DayControl_AfterAppointmentsMoved(object sender, AfterAppointmentsMovedEventArgs e)
        {
            // For a multi-appointment move only the first appointment is recorded; an empty move
            // leaves the buffer as it was.
            if (e.Appointments.Length > 0)
            {
                _appointmentEdited.Appointment = e.Appointments[0].Tag as NorvavoAppointmentBase;
                _appointmentEdited.NewResource = _resources.Find(e.Appointments[0].Owner.Name);
            }
        }

        private void Event_DayControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Commits only for the left button and only when a resize or move filled the buffer
            // after the left MouseDown cleared it.
            if (e.Button == MouseButtons.Left && !_appointmentEdited.Empty)
            {
                UpdateAppointment(_appointmentEdited);
            }
        }

        /// <summary>
        /// Returns true when the edit may be published; each rejection shows a message and raises
        /// RefreshButtonClicked so listeners reload. type stays None unless a recurring
        /// appointment's dialog sets it.
        /// </summary>
        protected bool OnAppointmentModifiedHelper(NorvavoAppointmentBase a, out RecurringSelectionType type)
        {
            // The Infragistics appointment in Tag already holds the dragged times, while a itself
            // still holds the earlier ones.
            var appointment = a.Tag as Appointment;
            type = RecurringSelectionType.None;

            // don't let users shorten the window to 0
            if (appointment.StartDateTime == appointment.EndDateTime)
            {
                MessageBoxHelper.ShowInformation(_AppointmentEndDateSameError);
                OnRefreshButtonClicked();
                return false;
            }

            // A cross-midnight edit passes only when it ends in hour 0 of the next day: 22:00 to
            // 00:00 next day is accepted, while 22:00 to 01:00 next day, or any end two days
            // later, is rejected.
            if (appointment.StartDateTime.Date != appointment.EndDateTime.Date)
            {
                if (appointment.EndDateTime.Hour != 0 || appointment.StartDateTime.Date.AddDays(1) != appointment.EndDateTime.Date)
                {
                    MessageBoxHelper.ShowInformation(_AppointmentEndDateDifferentDateError);
                    OnRefreshButtonClicked();
                    return false;
                }
            }

            if (a.RecurringAppointment)
            {
                // a.StartDate still holds the pre-drag date, because UpdateAppointment copies the
                // new times only after this returns true, so a changed day of the year means the
                // appointment moved days.
                if (appointment.StartDateTime.DayOfYear != a.StartDate.DayOfYear)
                {
                    // Recurring Item style - we don't support rescheduling these days.
                    MessageBoxHelper.ShowInformation(string.Format(_RecurringAppointmentMoveError, _appointmentType));
                    OnRefreshButtonClicked();
                    return false;
                }

                // A cancelled series-or-occurrence choice also rejects the edit.
                if (!OpenSeriesOrOccurrence(RecurringItemStyle.Resize, a, out type))
                {
                    OnRefreshButtonClicked();
                    return false;
                }
            }
                
            return true;
        }

        protected virtual void OnAppointmentModified(NorvavoAppointmentBase appointment, ResourceInfo newResource, RecurringSelectionType type)
        {
            if (AppointmentModified != null)
            {
                AppointmentModified(this, new AppointmentModifiedEventArgs(appointment, newResource, type));
            }
        }

        private void Event_DayControl_BeforeAppointmentsDeleted(object sender, BeforeAppointmentsDeletedEventArgs e)
        {
            // The built-in prompt is switched off because OnAppointmentDeletedHelper asks its own
            // question.
            e.DisplayPromptMsg = false;
            // Without delete permission the delete is always cancelled; with it, only the first
            // appointment of the selection is checked and reported.
            if (_securityDeleteAppointment)
            {
                if (!OnAppointmentDeletedHelper(e.Appointments[0].Tag as NorvavoAppointmentBase))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Raises AppointmentDeleted when the user confirms: recurring appointments carry the
        /// series-or-occurrence choice, others need a Yes to the confirmation. Returns false when
        /// the user backs out.
        /// </summary>
        private bool OnAppointmentDeletedHelper(NorvavoAppointmentBase a)
        {
            if (a.RecurringAppointment)
            {
                //Recurring item style
                RecurringSelectionType type;
                if (!OpenSeriesOrOccurrence(RecurringItemStyle.Delete, a, out type))
                {
                    // don't cancel out on the Infragistics side or they'll send out a popup saying delete cancelled
                    return false;
                }
                OnAppointmentDeleted(a, type);
            }
            else if (DialogResult.Yes == MessageBoxHelper.ShowQuestion(string.Format(_ConfirmDelete, _appointmentType, a.AppointmentTextAbbreviated)))
            {
                OnAppointmentDeleted(a);
            }
            else
            {
                // don't cancel out on the Infragistics side or they'll send out a popup saying delete cancelled
                return false;
            }
            return true;
        }

        protected virtual void OnAppointmentDeleted(NorvavoAppointmentBase appointment)
        {
            // Non-recurring deletions report RecurringSelectionType.None.
            OnAppointmentDeleted(appointment, RecurringSelectionType.None);
        }

        protected virtual void OnAppointmentDeleted(NorvavoAppointmentBase appointment, RecurringSelectionType type)
        {
            if (AppointmentDeleted != null)
            {
                AppointmentDeleted(this, new AppointmentModifiedEventArgs(appointment, type));
            }
        }

        protected virtual void OnAppointmentPaste(AppointmentCopyPasteEventArgs e)
        {
            if (AppointmentPaste != null)
            {
                AppointmentPaste(this, e);
            }
        }

        private void Event_DayControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C copies without a permission check; Ctrl+V pastes only with new-appointment
            // permission, at the point of the last MouseDown.
            if (e.KeyData == (Keys.Control | Keys.C))
            {
                CopyAppointment();
            }
            else if (e.KeyData == (Keys.Control | Keys.V) && _securityNewAppointment)
            {
                PasteAppointment();
            }
        }

        private void Event_Resources_SelectedItemsChanged(object sender, EventArgs e)
        {
            OnResourceChanged();
        }

        private void Event_Resources_MaxSelectedReached(object sender, EventArgs e)
        {
            MessageBoxHelper.ShowInformation(string.Format(_SelectedResourcesMaxReached, _MaxSelectedResources));
        }

        protected virtual void OnResourceChanged()
        {
            if (ResourceChanged != null)
            {
                ResourceChanged(this, EventArgs.Empty);
            }
        }

        #endregion Private Events

        /// <summary>
        /// Built once from the security flags; with neither flag set the menu is empty but is still
        /// shown on right-click over an appointment.
        /// </summary>
        private void CreateCalendarContextMenu()
        {
            _calendarContextMenu.MenuItems.Clear();

            if (_securityNewAppointment)
            {
                _calendarContextMenu.MenuItems.Add("Copy", new EventHandler(Event_CalendarContextMenu_Copy));
            }

            if (_securityDeleteAppointment)
            {
                _calendarContextMenu.MenuItems.Add("Delete", new EventHandler(Event_CalendarContextMenu_Delete));
            }
        }

        private void Event_CalendarContextMenu_Copy(object sender, EventArgs e)
        {
            CopyAppointment();
        }

        private void Event_CalendarContextMenu_Delete(object sender, EventArgs e)
        {
            // The helper's result is not used here; it raises AppointmentDeleted itself when the
            // user confirms.
            OnAppointmentDeletedHelper(_currentAppointment);
        }

        private void CreateCalendarTimeslotContextMenu()
        {
            _calendarTimeslotContextMenu.MenuItems.Clear();

            _pasteMenuItem = new MenuItem("Paste", new EventHandler(Event_CalendarTimeslotContextMenu_PasteAppointment));

            if (_securityNewAppointment)
            {
                _calendarTimeslotContextMenu.MenuItems.Add(_pasteMenuItem);
            }
        }

        private void Event_CalendarTimeslotContextMenu_PasteAppointment(object sender, EventArgs e)
        {
            PasteAppointment();
        }

        /// <summary>
        /// Empty hook called just before the appointment menu is shown, so subclasses can adjust
        /// _calendarContextMenu for _currentAppointment.
        /// </summary>
        protected virtual void PreprocessCalendarContextMenu()
        {
        }

        private NorvavoAppointmentBase CopyAppointmentBuffer
        {
            get
            {
                return _copyAppointment;
            }
            set
            {
                // A non-null value is copied by the collection of the appointment's own Resource,
                // which must be a key in _appointments; null clears the buffer.
                _copyAppointment = value == null ? null : _appointments[value.Resource].CopyAppointment(value);
            }
        }

        private void CopyAppointment()
        {
            // With no appointment under the last MouseDown this clears the buffer.
            CopyAppointmentBuffer = _currentAppointment;
        }

        /// <summary>
        /// Paste targets the point of the last MouseDown, and the target resource comes from the
        /// owner's Tag. It returns without raising anything when the buffer is empty or no day is
        /// under the point, and for a timed copy also when no time slot is there.
        /// </summary>
        private void PasteAppointment()
        {
            if (CopyAppointmentBuffer == null)
            {
                return;
            }

            VisibleDay visibleDay = _control.DayControl.GetVisibleDayFromPoint(_currentPoint);
            Owner owner = _control.DayControl.GetOwnerFromPoint(_currentPoint);

            if (visibleDay == null)
            {
                return;
            }

            DateTime newStart;
            // An all-day copy starts at midnight of the clicked day; a timed one starts at the
            // slot's time, so a 09:30 slot gives 09:30 on the clicked day.
            if (CopyAppointmentBuffer.AllDayEvent)
            {
                newStart = visibleDay.Date;
            }
            else
            {
                TimeSlot timeSlot = _control.DayControl.GetTimeSlotFromPoint(_currentPoint);
                if (timeSlot == null)
                {
                    return;
                }
                newStart = visibleDay.Date.AddTicks(timeSlot.StartTime.Ticks);
            }

            AppointmentCopyPasteEventArgs e = new AppointmentCopyPasteEventArgs(CopyAppointmentBuffer,
                newStart,
                CopyAppointmentBuffer.AllDayEvent,
                owner.Tag as ResourceInfo);

            OnAppointmentPaste(e);
        }

        /// <summary>
        /// Sets text only when it differs, so moving within one appointment, or between
        /// appointments with the same text, does not reset the tooltip.
        /// </summary>
        private void ShowTooltip(Infragistics.Win.UltraWinSchedule.Appointment a)
        {
            if (_currentTooltipCaption != (a.Tag as NorvavoAppointmentBase).AppointmentText)
            {
                _currentTooltipCaption = (a.Tag as NorvavoAppointmentBase).AppointmentText;
                _toolTip.SetToolTip(_control.DayControl, _currentTooltipCaption);   
            }
        }

        /// <summary>
        /// Does nothing unless the tooltip is active; clearing the caption lets the next
        /// ShowTooltip set text again even for the same appointment.
        /// </summary>
        private void DisableTooltip()
        {
            if (_displayTooltip)
            {
                _toolTip.SetToolTip(_control.DayControl, "");
                _displayTooltip = false;
                _currentTooltipCaption = "";
            }
        }

        /// <summary>
        /// The custom tooltip appears only after the Infragistics control has requested its own
        /// tooltip, which sets _displayTooltip; moving off appointments calls DisableTooltip, so
        /// that request must come again.
        /// </summary>
        private void Event_DayControl_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            Appointment appointment = _control.DayControl.GetAppointmentFromPoint(point);

            if (appointment != null && _displayTooltip)
            {
                ShowTooltip(appointment);
            }
            else
            {
                DisableTooltip();
            }
        }

        private void Event_DayControl_BeforeAppointmentToolTipDisplayed(object sender, BeforeAppointmentToolTipDisplayedEventArgs e)
        {
            // Turn off the Infragistics Tooltip by cancelling it here. 
            e.Cancel = true;
            // Marks hovering as ready for a tooltip, which MouseMove then shows.
            _displayTooltip = true;
        }

        /// <summary>
        /// Every press records the point and the appointment under it, used later for copy, delete,
        /// paste and the move guard.
        /// </summary>
        private void Event_DayControl_MouseDown(object sender, MouseEventArgs e)
        {
            _currentPoint = new Point(e.X, e.Y);
            Appointment appointment = _control.DayControl.GetAppointmentFromPoint(_currentPoint);

            VisibleDay visibleDay = _control.DayControl.GetVisibleDayFromPoint(_currentPoint);
            TimeSlot timeSlot = _control.DayControl.GetTimeSlotFromPoint(_currentPoint);

            _currentAppointment = appointment != null ? appointment.Tag as NorvavoAppointmentBase : null;

            if (e.Button == MouseButtons.Left)  
            {
                DisableTooltip();
                // Clearing here means the next MouseUp commits only edits made during this press.
                _appointmentEdited.Clear();
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (_currentAppointment != null)
                {
                    PreprocessCalendarContextMenu();

                    _calendarContextMenu.Show(this.ActiveControl, _currentPoint);
                }
                else if (CopyAppointmentBuffer != null && visibleDay != null)
                {
                    // Paste is enabled only when the target matches the copy: an all-day
                    // appointment needs a point with no time slot, and a timed one needs a slot.
                    // Otherwise the menu still opens with Paste disabled.
                    if ((timeSlot == null && CopyAppointmentBuffer.AllDayEvent) ||
                        (timeSlot != null && !CopyAppointmentBuffer.AllDayEvent))
                    {
                       _pasteMenuItem.Enabled = true;
                    }
                    else
                    {
                        _pasteMenuItem.Enabled = false;
                    }

                    _calendarTimeslotContextMenu.Show(this.ActiveControl, _currentPoint);
                }
            }//else if e.Button == right
        }
    }
}
