/*
 * Hosts a scheduler calendar that builds two permission-gated context menus and turns menu clicks
 * into events that a hosting form handles. EnforceSecurity fills the permission flags. The actions
 * menu is built in the constructor, and the per-appointment menu is extended when the
 * confirmation-status data source is assigned, so both read the flags as they stand at that
 * moment. Before the per-appointment menu is shown, PreprocessCalendarContextMenu uses the stored
 * item indexes to check the current status and enable or disable entries. The batch eligibility
 * action gathers the active day's patient appointments, reduces them to distinct provider/case
 * pairs, posts one batch to the eligibility service and reports the outcome in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    internal class CalendarControl : CalendarControlBase
    {
        /// <summary>
        /// Column read from each confirmation-status row to label its "Change Status" submenu item.
        /// </summary>
        private const string _StatusDisplay = "Name";

        /// <summary>
        /// Column holding the status code, which is compared with and written to the appointment's
        /// ConfirmationStatusCode.
        /// </summary>
        private const string _StatusCode = "AppointmentConfirmationStatusCode";
        
        /// <summary>
        /// Column used as the ValueMember of the service-location list, so SelectedValue is this ID
        /// and is later cast to int.
        /// </summary>
        private const string _ServiceLocationID = "ServiceLocationID";

        /// <summary>
        /// Column shown as the text of each service location in the list.
        /// </summary>
        private const string _ServiceLocationDisplay = "Name";

        /// <summary>
        /// Shown when posting the batch throws for any reason other than the recognised no-policies
        /// service error.
        /// </summary>
        private const string MESSAGE_ERROR_STARTING_ELIGIBILITY_BATCH = 
            "There was a problem beginning the batch eligibility check.  \n\nPlease wait a few minutes, and try again.";

        /// <summary>
        /// Shown when GatherAppointmentsForBatchEligibilityCheck yields nothing for the active day.
        /// </summary>
        private const string MESSAGE_NO_APPOINTMENTS_FOR_ELIGIBILITY_BATCH =
            "All appointments in the current calendar view that can be checked for eligibility have already been checked, so your batch eligibility check was not started.  \n\nYou can still check eligibility for individual appointments by opening up an appointment and clicking the Check Eligibility button, or opening up the specific patient case.";

        /// <summary>
        /// Shown when no gathered appointment has both a patient case and at least one provider, so
        /// no provider/case pair can be formed.
        /// </summary>
        private const string MESSAGE_NO_PROVIDERS_OR_CASES_FOR_ELIGIBILITY_BATCH =
            "All appointments in the current calendar view that can be checked for eligibility are missing either a Provider or Case.  \n\nPlease make sure your appointments have a Provider as a resource, and have a Case assigned that has at least one Insurance Policy in it.";

        /// <summary>
        /// Shown when the service's response batch has ServiceDisabled set.
        /// </summary>
        private const string MESSAGE_ELIGIBILITY_BATCHES_UNAVAILABLE =
            "Eligibility batch service is not available at this time.  Please try again later.";

        /// <summary>
        /// Shown when the response batch has no CreateStamp, which this code reads as every pair
        /// already pending.
        /// </summary>
        private const string MESSAGE_ALL_APPOINTMENTS_ARE_ALREADY_PENDING =
            "All appointments in the current calendar view that can be checked for eligibility are already pending an eligibility check.  \n\nPlease allow some time for your existing eligibility batches to complete.";

        private const string MESSAGE_ELIGIBILITY_BATCH_RECEIVED =
            "Your eligibility batch request has been received, and will be processed in the order received.  \n\nPlease allow some time for the batch to complete.  \n\nYou can refresh the calendar in a few minutes to see the results.";

        /// <summary>
        /// Shown only for a WebException whose parsed error has code ERROR_INVALID_ARGUMENTS and
        /// message NO POLICIES.
        /// </summary>
        private const string MESSAGE_NO_POLICIES =
            "Unable to begin Eligibility Batch: All Patient Cases that can be checked are missing an Insurance Policy.  \n\nPlease ensure all Patient Cases in the current view have a valid Insurance Policy.";

        /// <summary>
        /// Each of these events only hands the request to subscribers; this control performs none
        /// of the actions itself. When an event has no subscriber, the click does nothing.
        /// </summary>
        public event EventHandler<AppointmentModifiedEventArgs> AppointmentStatusModified;
        public event EventHandler<AppointmentModifiedEventArgs> DisplayPatient;
        public event EventHandler<AppointmentModifiedEventArgs> EncounterFormPrintClicked;
        public event EventHandler<AppointmentModifiedEventArgs> DifferentEncounterFormPrintClicked;
        public event EventHandler<AppointmentModifiedEventArgs> CreateEncounterClicked;
        public event EventHandler<AppointmentModifiedEventArgs> CreatePaymentClicked;
        public event EventHandler DisplayFindAppointment;
        public event EventHandler DisplayAppointmentsDetailReport;
        public event EventHandler PrintEncounterForms;
        public event EventHandler PrintEncounterFormsByTime;
        public event EventHandler DisplayAddReasons;
        public event EventHandler DisplayAddResources;
        public event EventHandler DisplayAppointmentOptions;
        public event EventHandler<DataEventArgs<int>> ServiceLocationChanged;

        /// <summary>
        /// Shown from the Actions button, positioned above it by Event_ActionsButton_Click; it is
        /// rebuilt from scratch by CreateActionsContextMenu.
        /// </summary>
        private ContextMenu _actionsContextMenu;
        /// <summary>
        /// Stays null unless view-patient permission was granted when the actions menu was built,
        /// which is why SelectionType checks it for null.
        /// </summary>
        private MenuItem _runBatchEligibilityCheckMenuItem;
        private DataView _appointmentConfirmationStatuses;
        private DataView _serviceLocations;
        // Each item of _calendarContextMenuStatuses saves its data row in the Row member.
        // The rows correspond row-by-row to the _appointmentConfirmationStatuses.
        private DataMenuItem[] _calendarContextMenuStatuses;
        /// <summary>
        /// Timeblocks per resource, passed to the timeblock draw filter when timeblock display is
        /// turned on.
        /// </summary>
        private Dictionary<ResourceInfo, NorvavoLegendTimeblocks> _timeblocks;
        /// <summary>
        /// Sent with every eligibility batch alongside the customer ID.
        /// </summary>
        private readonly int _practiceID;

        /// <summary>
        /// Permission flags filled by EnforceSecurity. The menu builders only read them, so a
        /// permission change takes effect only after the menus are built again.
        /// </summary>
        private bool _securityNewEncounter;
        private bool _securityViewPatient;
        private bool _securityEditPatient;
        private bool _securityPrintEncounterForm;
        private bool _securityFindAppointment;
        private bool _securityPrintAppointments;
        private bool _securityFindReasons;
        private bool _securityFindResources;
        private bool _securityReadEditAppointmentOptions;
        private bool _securityFindEncounterForm;
        private bool _securityNewPayment;
        private bool _encountersEnabled;

        /// <summary>
        /// Positions returned by MenuItems.Add for optional per-appointment items. A value of -1
        /// means the item was not added, and PreprocessCalendarContextMenu skips it.
        /// </summary>
        private int _calendarContextOpenPatientFormIndex = -1;
        private int _calendarContextPrintEncounterFormIndex = -1;
        private int _calendarContextPrintDifferentEncounterFormIndex = -1;
        private int _calendarContextCreateEncounterIndex = -1;
        private int _calendarContextCreatePaymentIndex = -1;

        private bool _displayTimeblock = false;
        /// <summary>
        /// Written by the service-location handler and passed to the timeblock draw filter when
        /// timeblocks are shown.
        /// </summary>
        private readonly CurrentServiceLocation _serviceLocationID = new CurrentServiceLocation();

        /// <summary>
        /// Returns or sets whether to display Timeblocks or not.
        /// </summary>
        public bool DisplayTimeblocks
        {
            get
            {
                return _displayTimeblock;
            }
            set
            {
                // Only a real change swaps the draw filter, so setting the same value again does
                // not build a new filter.
                if (_displayTimeblock != value)
                {
                    _displayTimeblock = value;
                    ToggleDisplayTimeblock();
                }
            }
        }

        #region Bindable Properties

        /// <summary>
        /// Returns or sets whether to display the Legend or not.
        /// </summary>
        public bool DisplayLegend
        {
            get
            {
                return _control.LegendVisible;
            }
            set
            {
                // Passed straight to the inner control, so this property holds no state of its
                // own.
                _control.LegendVisible = value;
            }
        }

        /// <summary>
        /// Exposes the inner legend's sorted collection directly; callers change the legend's own
        /// items.
        /// </summary>
        public SortedDictionary<TimeblockLegendItem, TimeblockLegendItem> LegendItems
        {
            get
            {
                return this._control.Legend.LegendItems;
            }
        }

        public Dictionary<ResourceInfo, NorvavoLegendTimeblocks> Timeblocks
        {
            get { return _timeblocks; }
            // Replacing the dictionary does not affect a timeblock filter that is already
            // installed. That filter keeps the dictionary it was given until DisplayTimeblocks is
            // turned off and on again.
            set { _timeblocks = value; }
        }

        public DataView AppointmentConfirmationStatusesDataSource
        {
            get
            {
                return _appointmentConfirmationStatuses;
            }
            set
            {
                // Null is stored but nothing is rebuilt. Assigning a non-null view adds the status
                // submenu and the other optional items to the calendar context menu.
                _appointmentConfirmationStatuses = value;
                if (_appointmentConfirmationStatuses != null)
                {
                    BindAppointmentConfirmationStatusesData();
                }
            }
        }

        public DataView ServiceLocationsDataSource
        {
            get
            {
                return _serviceLocations;
            }
            set
            {
                // Null is stored without rebinding, so the list keeps its previous DataSource.
                _serviceLocations = value;
                if (_serviceLocations != null)
                {
                    BindServiceLocationsData();
                }
            }
        }
        
        /// <summary>
        /// Read by BindAppointmentConfirmationStatusesData, so it must be set before the status
        /// data source for the encounter and payment items to appear.
        /// </summary>
        public bool EncountersEnabled
        {
            get { return _encountersEnabled; }
            set { _encountersEnabled = value; }
        }

        /// <summary>
        /// This overrides the setter to enable the batch eligibility check menu item only when
        /// a single day is selected.
        /// </summary>
        public override DateSelectionType SelectionType
        {
            get { return base.SelectionType; }
            set
            {
                // The base value is set first, and the menu item is adjusted afterwards only when
                // it exists.
                base.SelectionType = value;
                if (_runBatchEligibilityCheckMenuItem == null)
                    return;
                switch (value)
                {
                    // Week, work week and month views disable the batch check. Day and any other
                    // selection type enable it.
                    case DateSelectionType.Week:
                    case DateSelectionType.Workweek:
                    case DateSelectionType.Month:
                        _runBatchEligibilityCheckMenuItem.Enabled = false;
                        break;
                    case DateSelectionType.Day:
                    default:
                        _runBatchEligibilityCheckMenuItem.Enabled = true;
                        break;
                }
            }
        }

        #endregion Bindable Properties

        #region Non-bindable Properties

        private NorvavoAppointment CurrentAppointment
        {
            // Null when the current appointment is not a NorvavoAppointment. Callers here
            // dereference it without checking.
            get { return this._currentAppointment as NorvavoAppointment; }
        }

        #endregion Non-bindable Properties

        #region Bind Data Sources to Controls

        /// <summary>
        /// The call sets up the MenuItem list to be generated when the CalendarContentMenu is popped up.
        /// </summary>
        private void BindAppointmentConfirmationStatusesData()
        {
            // One submenu item per status row in view order. PreprocessCalendarContextMenu and
            // Event_CalendarContextMenu_ChangeStatus rely on this index-for-index match.
            _calendarContextMenuStatuses = new DataMenuItem[_appointmentConfirmationStatuses.Count];
            for (int i = 0; i < _appointmentConfirmationStatuses.Count; i++)
            {
                // The row is kept on the item, so the change-status handler can read the status
                // code from whichever item was clicked.
                DataMenuItem item = new DataMenuItem(Convert.ToString(_appointmentConfirmationStatuses[i][_StatusDisplay]), Event_CalendarContextMenu_ChangeStatus)
                {
                    Row = _appointmentConfirmationStatuses[i]
                };
                _calendarContextMenuStatuses[i] = item;
            }
            //If the current security role allows changing appointment status, add that to the calendar context menu
            if (_securityEditAppointment)
                _calendarContextMenu.MenuItems.Add("Change Status", _calendarContextMenuStatuses);
            //If the current security role allows editing patients, add that to the calendar context menu
            if (_securityEditPatient)
            {
                MenuItem menuOpenPatient = new MenuItem("Show Patient ...", Event_CalendarContextMenu_OpenPatient);
                // MenuItems.Add returns the new item's position, which is kept so the item can be
                // enabled or disabled before the menu pops up.
                _calendarContextOpenPatientFormIndex = _calendarContextMenu.MenuItems.Add(menuOpenPatient);
            }
            //If the current security role allows new encounters and encounters are enabled, add menu items for that
            if (_securityNewEncounter && _encountersEnabled)
            {
               // Both the permission and EncountersEnabled must be true; otherwise the index stays
               // -1 and the item is never touched.
               MenuItem menuCreateEncounter = new MenuItem("Create Encounter...", Event_CalendarContextMenu_CreateEncounter);
               _calendarContextCreateEncounterIndex = _calendarContextMenu.MenuItems.Add(menuCreateEncounter);
               
            }
            //If the current security role allows new payments and encounters are enabled, add that to the calendar context menu
            if (_securityNewPayment && _encountersEnabled)
            {
               MenuItem menuCreatePayment = new MenuItem("Create Payment...", Event_CalendarContextMenu_CreatePayment);
               _calendarContextCreatePaymentIndex = _calendarContextMenu.MenuItems.Add(menuCreatePayment);
            }
            //If the current security role allows printing encounter forms, add that to the calendar context menu
            if (_securityPrintEncounterForm)
            {
                //Add seperator
                _calendarContextMenu.MenuItems.Add("-");
                // The two print items are always added together, which
                // PreprocessCalendarContextMenu relies on when it uses the "different" index to
                // guard both.
                MenuItem menuPrintEncounterForm = new MenuItem("Print Encounter Form", Event_CalendarContextMenu_PrintEncounterForm);
                _calendarContextPrintEncounterFormIndex = _calendarContextMenu.MenuItems.Add(menuPrintEncounterForm);
                MenuItem menuPrintDifferentEncounterForm = new MenuItem("Print Different Encounter Form", Event_CalendarContextMenu_PrintDifferentEncounterForm);
                _calendarContextPrintDifferentEncounterFormIndex = _calendarContextMenu.MenuItems.Add(menuPrintDifferentEncounterForm);
            }
            
        }

        private void BindServiceLocationsData()
        {
            // DisplayMember and ValueMember are set before DataSource so the list binds with the
            // right columns.
            _control.ServiceLocations.DisplayMember = _ServiceLocationDisplay;
            _control.ServiceLocations.ValueMember = _ServiceLocationID;
            _control.ServiceLocations.DataSource = _serviceLocations;
        }

        #endregion Bind Data Sources to Controls

        public CalendarControl(int practiceID) : base()
        {
            _practiceID = practiceID;
            // Create the main Actions Context Menu
            this._actionsContextMenu = new ContextMenu();
            // The Actions menu is attached to the button, but it is opened by the Click handler so
            // it can be placed above the button.
            _control.ActionsButton.ContextMenu = this._actionsContextMenu;
            _control.ActionsButton.Click += new EventHandler(Event_ActionsButton_Click);
            _control.ActionsButton.EnabledChanged += base.Event_Button_EnabledChanged;
            // Selecting a location records its ID and raises ServiceLocationChanged.
            _control.ServiceLocations.SelectedValueChanged += Event_ServiceLocations_SelectedValueChanged;

            // Maintain the current day in the DayView timebar caption
            _control.DayControl.DrawFilter = new DayViewCaptionDrawFilter();
            

            // Create the main Actions context menu
            CreateActionsContextMenu();
        }

        public void RefreshLegend()
        {
            _control.RefreshLegend();
        }

        #region Security Enforcement

        protected override void EnforceSecurity()
        {
            // Base checks run first; every flag below is then recomputed from the current
            // permissions.
            base.EnforceSecurity();
            _securityNewAppointment = SystemSettingsController.HasPermission(SecurityPermission.SchedulerNewAppointment);
            _securityEditAppointment = SystemSettingsController.HasPermission(SecurityPermission.SchedulerEditAppointment);
            _securityDeleteAppointment = SystemSettingsController.HasPermission(SecurityPermission.SchedulerDeleteAppointment);
            _securityViewPatient = SystemSettingsController.HasPermission(SecurityPermission.SchedulerViewPatient);
            _securityEditPatient = SystemSettingsController.HasPermission(SecurityPermission.SchedulerEditPatient);
            _securityPrintEncounterForm = SystemSettingsController.HasPermission(SecurityPermission.SchedulerPrintEncounterForm);
            _securityFindAppointment = SystemSettingsController.HasPermission(SecurityPermission.SchedulerFindAppointment);
            _securityPrintAppointments = SystemSettingsController.HasPermission(SecurityPermission.SchedulerPrintAppointments);
            _securityFindReasons = SystemSettingsController.HasPermission(SecurityPermission.SchedulerFindReasons);
            _securityFindResources = SystemSettingsController.HasPermission(SecurityPermission.SchedulerFindResources);
            // Either the read or the edit permission is enough to show the Appointment Options
            // item.
            _securityReadEditAppointmentOptions = SystemSettingsController.HasPermission(SecurityPermission.SchedulerReadAppointmentOptions) || SystemSettingsController.HasPermission(SecurityPermission.SchedulerEditAppointmentOptions);
            _securityFindEncounterForm = SystemSettingsController.HasPermission(SecurityPermission.FindEncounterForm);
            _securityNewEncounter = SystemSettingsController.HasPermission(SecurityPermission.NewEncounter);
            _securityNewPayment = SystemSettingsController.HasPermission(SecurityPermission.NewPayment);
        }

        protected override void PreprocessCalendarContextMenu()
        {
            // Checks the one status item whose code equals the appointment's code; if none match,
            // no status is checked.
            string checkStatusCode = CurrentAppointment.ConfirmationStatusCode;
            for(int index = 0; index < _appointmentConfirmationStatuses.Count; index++)
                _calendarContextMenuStatuses[index].Checked = checkStatusCode == (Convert.ToString(_calendarContextMenuStatuses[index].Row[_StatusCode]));

            // This block runs only when the print items exist. The Show Patient item is enabled or
            // disabled only inside it, so without print permission its state is left as it was.
            if(_calendarContextPrintDifferentEncounterFormIndex >= 0)
            {
                NorvavoPatientAppointment pa = _currentAppointment as NorvavoPatientAppointment;
                // Print and Show Patient are enabled only for a patient appointment; plain Print
                // also needs a default encounter template.
                if (pa != null)
                {
                    //We can enable these only if there is a patient
                    _calendarContextMenu.MenuItems[_calendarContextPrintEncounterFormIndex].Enabled = pa.HasDefaultEncounterTemplate;
                    _calendarContextMenu.MenuItems[_calendarContextPrintDifferentEncounterFormIndex].Enabled = true;
                    if (_calendarContextOpenPatientFormIndex > -1)
                        _calendarContextMenu.MenuItems[_calendarContextOpenPatientFormIndex].Enabled = true;
                }
                else
                {
                    _calendarContextMenu.MenuItems[_calendarContextPrintEncounterFormIndex].Enabled = false;
                    _calendarContextMenu.MenuItems[_calendarContextPrintDifferentEncounterFormIndex].Enabled = false;
                    if (_calendarContextOpenPatientFormIndex > -1)
                        _calendarContextMenu.MenuItems[_calendarContextOpenPatientFormIndex].Enabled = false;
                }
                //If the current security role doesn't allow printing *different* encounter forms (that don't match the default template), disable that feature
                if (!_securityFindEncounterForm)
                    _calendarContextMenu.MenuItems[_calendarContextPrintDifferentEncounterFormIndex].Enabled = false;
            }
            if(_calendarContextCreateEncounterIndex >= 0)
            {
                NorvavoPatientAppointment pa = _currentAppointment as NorvavoPatientAppointment;
                // Create Encounter and Create Payment need a patient appointment, whichever
                // appointment type the others are.
                _calendarContextMenu.MenuItems[_calendarContextCreateEncounterIndex].Enabled = (pa != null);
            }
            if (_calendarContextCreatePaymentIndex >= 0)
            {
                NorvavoPatientAppointment pa = _currentAppointment as NorvavoPatientAppointment;
                _calendarContextMenu.MenuItems[_calendarContextCreatePaymentIndex].Enabled = (pa != null);
            }
            // For an appointment whose type is "G", every item in the menu is disabled, overriding
            // every choice made above.
            if(CurrentAppointment.AppointmentType == "G")
                foreach(MenuItem menuItem in _calendarContextMenu.MenuItems)
                    menuItem.Enabled = false;
        }

        #endregion Security Enforcement

        /// <summary>
        /// Sets the DrawFilter property for the appropriate Timebar on the DayView accounting for whether to
        /// display timeblocks.
        /// </summary>
        private void ToggleDisplayTimeblock()
        {
            // A new filter is built on each toggle, capturing the current Timeblocks dictionary,
            // _serviceLocationID and CalendarInfo. Turning timeblocks off goes back to
            // caption-only drawing.
            _control.DayControl.DrawFilter = _displayTimeblock ? (new DayViewCaptionAndTimeblockDrawFilter(Timeblocks, _serviceLocationID, CalendarInfo)) as IUIElementDrawFilter : new DayViewCaptionDrawFilter();
        }


        #region Calendar Context Menu Handlers

        /// <summary>
        /// Handles changing the appointment status.  Changes the appointment status, then fires the event 
        /// to save the updated appointment.
        /// </summary>
        private void Event_CalendarContextMenu_ChangeStatus(object sender, EventArgs e)
        {
            DataMenuItem item = sender as DataMenuItem;
            // The clicked item's stored row supplies the new code, which is written to the
            // appointment before the shared modify helper runs.
            CurrentAppointment.ConfirmationStatusCode = Convert.ToString(item.Row[_StatusCode]);
            RecurringSelectionType doNotCareAboutSelectionType;
            // The status event is raised only when the helper returns true, and it passes on the
            // recurrence choice the helper produced.
            if (OnAppointmentModifiedHelper(_currentAppointment, out doNotCareAboutSelectionType))
            {
                OnAppointmentStatusModified(_currentAppointment, doNotCareAboutSelectionType);
            }
        }

        protected virtual void OnAppointmentStatusModified(NorvavoAppointmentBase appointment, RecurringSelectionType type)
        {
            if (this.AppointmentStatusModified != null)
                this.AppointmentStatusModified(this, new AppointmentModifiedEventArgs(appointment, type));
        }

        private void Event_CalendarContextMenu_OpenPatient(object sender, EventArgs e)
        {
            // There is no recurrence choice for opening a patient, so None is sent.
            if (DisplayPatient != null)
                DisplayPatient(this, new AppointmentModifiedEventArgs(_currentAppointment, RecurringSelectionType.None));
        }

        private void Event_CalendarContextMenu_PrintEncounterForm(object sender, EventArgs e)
        {
            OnEncounterFormPrintClicked(_currentAppointment);
        }
        private void Event_CalendarContextMenu_CreateEncounter(object sender, EventArgs e)
        {
            OnCreateEncounterClicked(_currentAppointment);
        }
        private void Event_CalendarContextMenu_CreatePayment(object sender, EventArgs e)
        {
            OnCreatePaymentClicked(_currentAppointment);
        }

        /// <summary>
        /// Protected virtual raisers like this let a subclass react to or replace the event before
        /// subscribers are notified.
        /// </summary>
        protected virtual void OnEncounterFormPrintClicked(NorvavoAppointmentBase appointment)
        {
            if (this.EncounterFormPrintClicked != null)
                this.EncounterFormPrintClicked(this, new AppointmentModifiedEventArgs(appointment, RecurringSelectionType.None));
        }
        protected virtual void OnCreateEncounterClicked(NorvavoAppointmentBase appointment)
        {
            if (this.CreateEncounterClicked != null)
                this.CreateEncounterClicked(this, new AppointmentModifiedEventArgs(appointment, RecurringSelectionType.None));
        }
        protected virtual void OnCreatePaymentClicked(NorvavoAppointmentBase appointment)
        {
            if (this.CreatePaymentClicked != null)
                this.CreatePaymentClicked(this, new AppointmentModifiedEventArgs(appointment, RecurringSelectionType.None));
        }

        private void Event_CalendarContextMenu_PrintDifferentEncounterForm(object sender, EventArgs e)
        {
            OnDifferentEncounterFormPrintClicked(_currentAppointment);
        }

        protected virtual void OnDifferentEncounterFormPrintClicked(NorvavoAppointmentBase appointment)
        {
            if (this.DifferentEncounterFormPrintClicked != null)
                this.DifferentEncounterFormPrintClicked(this, new AppointmentModifiedEventArgs(appointment, RecurringSelectionType.None));
        }

        #endregion Calendar Context Menu Handlers

        #region Actions Context Menu

        private void CreateActionsContextMenu()
        {
            // The menu is cleared first, so it can be rebuilt without duplicating items.
            _actionsContextMenu.MenuItems.Clear();
            if (_securityNewAppointment)
                _actionsContextMenu.MenuItems.Add("New Appointment...", Event_ActionsContextMenu_NewAppointment);
            if (_securityFindAppointment)
                _actionsContextMenu.MenuItems.Add("Find Appointment...", Event_ActionsContextMenu_FindAppointment);

            if(_securityViewPatient)
            {
                _runBatchEligibilityCheckMenuItem = new MenuItem("Run Batch Eligibility Check...", Event_ActionsContextMenu_RunBatchEligibilityCheck);
                _actionsContextMenu.MenuItems.Add(_runBatchEligibilityCheckMenuItem);
            }

            //Separator

            if (_actionsContextMenu.MenuItems.Count > 0)
                _actionsContextMenu.MenuItems.Add("-");

            if (_securityPrintAppointments)
                _actionsContextMenu.MenuItems.Add("Print Appointments...", Event_ActionsContextMenu_AppointmentsDetailReport);

            //Determine the text and function to be called for the printEncounterForms  menu item. If the AppointmentEncounterPrintOrderFeatureEnabled flag is enabled then the user has
            //the new option to choose to print the forms in the order of last name or time.
            if (_securityPrintEncounterForm)
            {
                // Both labels call the same handler. The feature flag only changes the wording and
                // adds the separate by-time item below.
                if (PracticeController.AppointmentEncounterPrintOrderFeatureEnabled)
                {
                    _actionsContextMenu.MenuItems.Add("Print Encounter Forms by Last Name...", Event_ActionsContextMenu_PrintEncounterFormsbyLastName);
                }
                else
                {
                    _actionsContextMenu.MenuItems.Add("Print Encounter Forms...", Event_ActionsContextMenu_PrintEncounterFormsbyLastName);
                }
            }

            if (PracticeController.AppointmentEncounterPrintOrderFeatureEnabled && _securityPrintEncounterForm)
            {
                _actionsContextMenu.MenuItems.Add("Print Encounter Forms by Time ...", Event_ActionsContextMenu_PrintEncounterFormsbyTime);
            }

            //Separator
            if (_actionsContextMenu.MenuItems.Count > 0)
            {
                // Adds a separator only if the last item is not already one; this prevents two
                // separators in a row when a group is empty.
                if (_actionsContextMenu.MenuItems[_actionsContextMenu.MenuItems.Count - 1].Text != "-")
                    _actionsContextMenu.MenuItems.Add("-");
            }

            if (_securityFindReasons)
                _actionsContextMenu.MenuItems.Add("Add/Remove Reasons...", Event_ActionsContextMenu_AddReasons);
            
            if (_securityFindResources)
                _actionsContextMenu.MenuItems.Add("Add/Remove Resources...", Event_ActionsContextMenu_AddResources);
            //Separator
            if (_actionsContextMenu.MenuItems.Count > 0)
            {
                if (_actionsContextMenu.MenuItems[_actionsContextMenu.MenuItems.Count - 1].Text != "-")
                    _actionsContextMenu.MenuItems.Add("-");
            }
            
            if (_securityReadEditAppointmentOptions)
                _actionsContextMenu.MenuItems.Add("Appointment Options", Event_ActionsContextMenu_AppointmentOptions);
            
            // Removes a trailing separator. For example, with only Print Appointments granted, the
            // menu becomes "Print Appointments...", "-", and this step trims it to the single
            // item.
            if(_actionsContextMenu.MenuItems.Count > 1 && _actionsContextMenu.MenuItems[_actionsContextMenu.MenuItems.Count - 1].Text == "-")
                _actionsContextMenu.MenuItems.RemoveAt(_actionsContextMenu.MenuItems.Count - 1);

            //If there are NO menu items, then the user doesn't have any rights to this set, so fully
            //disable it.
            if(_actionsContextMenu.MenuItems.Count == 0)
                _control.ActionsButton.Enabled = false;
        }

        private void Event_ActionsContextMenu_FindAppointment(object sender, EventArgs e)
        {
            OnDisplayFindAppointment();
        }

        protected virtual void OnDisplayFindAppointment()
        {
            if (this.DisplayFindAppointment != null)
                this.DisplayFindAppointment(this, EventArgs.Empty);
        }

        private void Event_ActionsContextMenu_NewAppointment(object sender, EventArgs e)
        {
            // Start and end are both the current hour with minutes and seconds zeroed, so at 14:37
            // the new appointment runs 14:00 to 14:00.
            Appointment appt = new Appointment(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0));
            // If there's only one resouce selected, set the new appointment owner to that resource
            if (CurrentResources.Count == 1)
                appt.Owner = CalendarInfo.Owners[CurrentResources[0].Key];
            // The false argument is passed unchanged to the dialog request; its meaning is defined
            // by DisplayAppointmentDialogEventArgs.
            DisplayAppointmentDialogEventArgs args = new DisplayAppointmentDialogEventArgs(appt, false);
            OnDisplayAppointment(args);
        }

        private void Event_ActionsContextMenu_AppointmentsDetailReport(object sender, EventArgs e)
        {
            OnDisplayAppointmentsDetailReport();
        }

        protected virtual void OnDisplayAppointmentsDetailReport()
        {
            if (this.DisplayAppointmentsDetailReport != null)
                this.DisplayAppointmentsDetailReport(this, EventArgs.Empty);
        }

        private void Event_ActionsContextMenu_PrintEncounterFormsbyLastName(object sender, EventArgs e)
        {
            OnPrintEncounterForms();
        }
        private void Event_ActionsContextMenu_PrintEncounterFormsbyTime(object sender, EventArgs e)
        {
            OnPrintEncounterFormsByTime();
        }


        protected virtual void OnPrintEncounterForms()
        {
            if (this.PrintEncounterForms != null)
                this.PrintEncounterForms(this, EventArgs.Empty);
        }

        protected virtual void OnPrintEncounterFormsByTime()
        {
            if (this.PrintEncounterFormsByTime != null)
                this.PrintEncounterFormsByTime(this, EventArgs.Empty);
        }

        private void Event_ActionsContextMenu_AddReasons(object sender, EventArgs e)
        {
            // The clicked menu item and its arguments are forwarded as sender, not this control;
            // the same is true for Add Resources and Appointment Options.
            if (this.DisplayAddReasons != null)
                this.DisplayAddReasons(sender, e);
        }

        private void Event_ActionsContextMenu_AddResources(object sender, EventArgs e)
        {
            if (this.DisplayAddResources != null)
                this.DisplayAddResources(sender, e);
        }

        private void Event_ActionsContextMenu_AppointmentOptions(object sender, EventArgs e)
        {
            if (this.DisplayAppointmentOptions != null)
                this.DisplayAppointmentOptions(sender, e);
        }

        private void Event_ServiceLocations_SelectedValueChanged(object sender, EventArgs args)
        {
            // A null selection, as can happen while the list is rebinding, is ignored, so neither
            // the stored ID nor the event changes.
            if (_control.ServiceLocations.SelectedValue != null)
            {
                // The ValueMember column must hold an int for this unboxing cast to succeed.
                _serviceLocationID.ServiceLocationID = (int)_control.ServiceLocations.SelectedValue;
                var eventArgs = new DataEventArgs<int>(_serviceLocationID.ServiceLocationID);
                OnServiceLocationChanged(eventArgs);
            }
        }

        private void Event_ActionsContextMenu_RunBatchEligibilityCheck(object sender, EventArgs e)
        {
            // The lazy gathering sequence is copied into a list, so it runs exactly once and its
            // count can be checked.
            var patientAppointments = new List<NorvavoPatientAppointment>(GatherAppointmentsForBatchEligibilityCheck());

            if(patientAppointments.Count == 0)
            {
                MessageBox.Show(this, MESSAGE_NO_APPOINTMENTS_FOR_ELIGIBILITY_BATCH, "No Appointments To Check");
                return;
            }

            // The pairs are also materialised once, both to check their count and to build the
            // batch.
            var providerCasePairs = new List<ProviderCasePair>(ReduceAppointmentsToDistinctProvidersAndCases(patientAppointments));

            if(providerCasePairs.Count == 0)
            {
                MessageBox.Show(this, MESSAGE_NO_PROVIDERS_OR_CASES_FOR_ELIGIBILITY_BATCH, "No Providers / Cases");
                return;
            }

            // The batch is identified by customer, practice and the active day's date. One item is
            // added for each distinct provider/case pair.
            var customerID = SystemSettingsController.CustomerId;
            var practiceID = this._practiceID;
            var retryNum = "30";
            var batch = new EligibilityBatch(
                customerID, 
                practiceID, 
                retryNum, 
                this.CalendarInfo.ActiveDay.Date.ToString(string.Format("{0:yyyy/MM/dd}", this.CalendarInfo.ActiveDay.Date)));
            foreach (var providerCasePair in providerCasePairs)
            {
                var item = new EligibilityBatchItem(
                    providerCasePair.ProviderID,
                    providerCasePair.PatientCaseID);
                batch.EligibilityBatchItems.Add(item);
            }

            EligibilityBatch responseBatch;

            // The inner catch handles only the service's no-policies error. Every other failure,
            // including a rethrown WebException, reaches the outer catch, which shows the general
            // error and returns.
            try
            {
                try
                {
                    responseBatch = new EligibilityServiceClient().PostEligibilityBatch(batch);
                }
                catch (System.Net.WebException ex)
                {
                    // When the error body cannot be parsed, the rethrow sends it to the outer
                    // catch.
                    var errorResponse = EligibilityServiceClient.TryParseServiceError(ex);
                    if(errorResponse == null)
                    {
                        throw;
                    }

                    if(errorResponse.ResponseStatus.ErrorCode == "ERROR_INVALID_ARGUMENTS" 
                        && errorResponse.ResponseStatus.Message == "NO POLICIES")
                    {
                        MessageBox.Show(
                            this, 
                            MESSAGE_NO_POLICIES, 
                            "No Insurance Policies");
                    }
                    else
                    {
                        throw;
                    }

                    // Reached only after the no-policies message; the other branch has already
                    // rethrown.
                    return;
                }
            }
            catch{
                MessageBox.Show(this, MESSAGE_ERROR_STARTING_ELIGIBILITY_BATCH, "Error Beginning Batch");
                return;
            }

            // A response was received, but the service reports itself disabled, so no batch was
            // queued.
            if(responseBatch.ServiceDisabled)
            {
                MessageBox.Show(this, MESSAGE_ELIGIBILITY_BATCHES_UNAVAILABLE, "Eligibility Batches Unavailable");
                return;
            }

            // A missing CreateStamp means the service created no batch, which is reported as every
            // appointment already pending.
            if(responseBatch.CreateStamp.HasValue == false)
            {
                MessageBox.Show(this, MESSAGE_ALL_APPOINTMENTS_ARE_ALREADY_PENDING, "All Appointments Are Already Pending");
                return;
            }

            MessageBox.Show(this, MESSAGE_ELIGIBILITY_BATCH_RECEIVED, "Eligibility Batch Received");
        }

        /// <summary>
        /// Each pair is checked against the ones already emitted, and the pair is yielded only if
        /// it is new. For example, two appointments for provider 5 and case 12 give one pair (5,
        /// 12).
        /// </summary>
        private static IEnumerable<ProviderCasePair> ReduceAppointmentsToDistinctProvidersAndCases(
            IEnumerable<NorvavoPatientAppointment> patientAppointments)
        {
            var pairs = new List<ProviderCasePair>();
            foreach (var patientAppointment in patientAppointments)
            {
                // Appointments without a patient case or without any provider cannot form a pair
                // and are skipped.
                if(patientAppointment.PatientCaseID.HasValue == false || patientAppointment.Providers.Count == 0)
                    continue;

                KeyValuePair<int, AppointmentProvider>? anyProvider = null;
                // Only the first provider in enumeration order is used; any other providers on the
                // same appointment are ignored.
                foreach (var provider in patientAppointment.Providers)
                {
                    anyProvider = provider;
                    break;
                }

                if (!anyProvider.HasValue) continue;
                var pair = new ProviderCasePair
                               {
                                   ProviderID = anyProvider.Value.Key,
                                   PatientCaseID = patientAppointment.PatientCaseID.Value
                               };

                // List.Contains uses ProviderCasePair's Equals, so pairs with equal IDs count as
                // duplicates even though they are different objects.
                if (pairs.Contains(pair)) continue;

                pairs.Add(pair);
                yield return pair;
            }
        }

        /// <summary>
        /// Yields the active day's patient appointments lazily, skipping a case only after an
        /// earlier appointment for that case has been recorded.
        /// </summary>
        private IEnumerable<NorvavoPatientAppointment> GatherAppointmentsForBatchEligibilityCheck()
        {
            var patientCaseIDs = new List<int>();
            var referralCodes = new List<string>();

            // Appointments are taken from the calendar's Appointments dictionary, grouped by resource.
            foreach (var providerAppointments in this.Appointments)
            {
                ResourceInfo resource = providerAppointments.Key;
                var norvavoAppointments = providerAppointments.Value;

                // The window is the active day converted to UTC, covering 24 hours. Both ends are
                // inclusive, so an appointment starting exactly at endDate is included.
                DateTime startDate = this.CalendarInfo.ActiveDay.Date.ToUniversalTime();
                DateTime endDate = startDate.AddDays(1);

                foreach (AppointmentBase ab in norvavoAppointments)
                {
                    if(ab.StartDateTime >= startDate && ab.StartDateTime <= endDate)
                    {
                        // Only patient appointments are yielded; any other appointment type is
                        // skipped.
                        var norvavoAppointment = ab as NorvavoAppointmentBase;
                        if(norvavoAppointment == null)
                            continue;

                        var patientAppointment = norvavoAppointment as NorvavoPatientAppointment;
                        if(patientAppointment == null)
                            continue;

                        // An appointment without a case reads as 0. Because 0 is never recorded,
                        // every such appointment is yielded and later dropped during pair
                        // reduction.
                        if (!patientCaseIDs.Contains(patientAppointment.PatientCaseID.GetValueOrDefault()))
                        {
                            yield return patientAppointment;

                            // A case is recorded only when its ID is positive and it has a
                            // referral code, so a repeated case without a referral code is yielded
                            // again.
                            if(patientAppointment.PatientCaseID.GetValueOrDefault() > 0 && string.IsNullOrEmpty(patientAppointment.ReferralCode) == false)
                            {
                                patientCaseIDs.Add(patientAppointment.PatientCaseID.GetValueOrDefault());
                                referralCodes.Add(patientAppointment.ReferralCode);
                            }
                        }
                    }
                }
            }
        }

        #endregion Actions Context Menu

        #region Event Handlers and Event Trigger Methods

        /// <summary>
        /// Subscribers receive the newly selected service location ID in the event data.
        /// </summary>
        protected virtual void OnServiceLocationChanged(DataEventArgs<int> e)
        {
            if(ServiceLocationChanged!=null)
            {
                ServiceLocationChanged(this, e);
            }
        }

        /// <summary>
        /// A value-style key for batch items; equality compares both IDs and is what the
        /// deduplication in ReduceAppointmentsToDistinctProvidersAndCases relies on.
        /// </summary>
        private sealed class ProviderCasePair : IEquatable<ProviderCasePair>
        {
            public int ProviderID { get; set; }
            public int PatientCaseID { get; set; }

            public bool Equals(ProviderCasePair other)
            {
                return this.ProviderID == other.ProviderID && this.PatientCaseID == other.PatientCaseID;
            }
        }

        private void Event_ActionsButton_Click(object sender, EventArgs e)
        {
            var contextMenuItemCount = 0;
            // Separators are not counted toward the height estimate; only real items are.
            foreach (MenuItem menuItem in this._actionsContextMenu.MenuItems)
            {
                if(menuItem.Text != "-")
                    contextMenuItemCount++;
            }

            // Allows 26 pixels per real item and opens the menu that far above the button. For
            // example, 5 items give an offset of -130.
            var menuOffset = 26 * contextMenuItemCount;

            this._actionsContextMenu.Show(this._control.ActionsButton, new System.Drawing.Point(0, -menuOffset));
        }

        #endregion Event Handlers and Event Trigger Methods
    }
}
