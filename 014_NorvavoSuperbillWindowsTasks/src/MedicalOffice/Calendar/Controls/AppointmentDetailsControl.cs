// ReSharper disable once CheckNamespace
namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Data;
    using Norvavo.Superbill.Windows.Tasks.Domain;
    using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
    using Norvavo.Superbill.Windows.Tasks.Upsell;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Windows.Forms;
    using Norvavo.Windows.UI.Controls;
    using Norvavo.Windows.UI.Controls.Tasks;

    /// <summary>
    /// Edits a single appointment through a tab strip. The strip holds a General tab, a Log tab
    /// when editing, a Recurrence tab while the appointment recurs, and optional Documents and
    /// Tasks tabs. Data comes in through the *DataSource setters, and each setter binds its part
    /// into the child controls. SaveAppointment and the tab-change handler push user edits back
    /// into the row views. Every action that needs outside work, such as patient, case or
    /// authorization lookup, saving or eligibility, is raised as an event. All reads and writes use
    /// row 0 of the appointment and recurrence views.
    /// </summary>
    public class AppointmentDetailsControl : TemplateFormControl, IPatientAlertDetailControl
    {
        #region Constants

        // tab names
        public const string _GENERAL_TAB_ = "General";
        public const string _LOG_TAB_ = "Log";
        public const string _RECURRENCE_TAB_ = "Recurrence";
        public const string _DOCUMENTS_TAB_ = "Documents";
        public const string _USER_TASKS_TAB_ = "Tasks";

        // combo box/column names
        private const string _ResourceDisplay = "Name";
        private const string _ReasonDisplay = "Name";
        private const string _LocationDisplay = "Name";
        /// <summary>
        /// ServiceLocationID is both the ValueMember of the locations combo and the appointment
        /// column bound to its SelectedValue, so the combo selects the location whose ID equals the
        /// row's value.
        /// </summary>
        private const string _LocationID = "ServiceLocationID";
        private const string _StatusDisplay = "Name";
        private const string _StatusCode = "AppointmentConfirmationStatusCode";
        private const string _AppointmentResourceTypeID = "AppointmentResourceTypeID";
        private const string _DefaultEncounterTemplateID = "DefaultEncounterTemplateID";
        private const string _ResourceID = "ResourceID";
        private const string _AppointmentToAppointmentReasonID = "AppointmentToAppointmentReasonID";
        /// <summary>
        /// Column in the selected-reasons view where 1 marks the primary reason and 0 the rest. The
        /// reasons grid shows the primary row in bold, and Set as Primary and reason deletion each
        /// leave one row set while any remain.
        /// </summary>
        private const string _PrimaryAppointment = "PrimaryAppointment";

        // tables and relationship names
        private const string _AppointmentReasonTable = "AppointmentReason";
        private const string _AppointmentResourceTable = "AppointmentResource";
        /// <summary>
        /// Relation followed by AddResourcesBasedOnReason from a reason row to the resource rows
        /// that should be added with it by default.
        /// </summary>
        private const string _AppointmentDefaultReasonToResourceRelationship = "AppointmentDefaultReasonToResourceRelation";
        /// <summary>
        /// Relation from each default-resource row to its detail rows. The first undeleted detail
        /// supplies the name that is added and is then deleted, so it cannot be added twice.
        /// </summary>
        private const string _AppointmentResourceToResourceDetailRelationship = "AppointmentResourceToResourceDetailRelation";

        // context menu item texts
        private const string _ReasonsMenuDefault = "Set as Primary";

        // yes/no dialog text
        private const string _ConfirmDelete = "Are you sure you want to remove {0} from this appointment?";
        /// <summary>
        /// Asked before RecalculateEndDate replaces the end with the start plus the sum of all
        /// selected reason durations.
        /// </summary>
        private const string _ConfirmRecalculate = "Recalculate the end time by adding the durations for each appointment reason?";
        private const string _ConfirmRemoveRecurrence = "Are you sure you want to remove the recurrence of this appointment?";
        /// <summary>
        /// Asked in PrepareRecurrenceDataStartAndEndDates when the end time falls in an earlier
        /// hour than the start. Yes moves the end to the following day, and No keeps the end
        /// earlier than the start.
        /// </summary>
        private const string _ConfirmUserRecurrenceEndDate = "Recurrence will be set to span a day.  Is that what you meant?";
        /// <summary>
        /// Text of the placeholder row inserted at index 0 of the reasons table. While index 0 is
        /// selected, the reasons Add button stays disabled.
        /// </summary>
        private const string _SelectReason = "Please select a reason -->";
        /// <summary>
        /// Text of the placeholder row for the resources combo. It gets sort value 0 so it stays
        /// first, and index 0 keeps the resources Add button disabled.
        /// </summary>
        private const string _SelectResource = "Please select a resource -->";

        // DataView sort added to the combobox datasource
        private const string _ResourceDataSortColumn = "DataViewSort";
        /// <summary>
        /// Sort value given to every real resource row, including rows put back when a selected
        /// resource is removed. The placeholder gets 0, so a view sorted on this column and then on
        /// Name lists the placeholder first and the real resources alphabetically after it.
        /// </summary>
        private const int _ResourceDataSort = 1;

        // payer scenario of self-paying patients
        private const int _SelfPayPayerScenarioID = 11;
        #endregion

        #region FocusedControl Enum
        /// <summary>
        /// Targets for SetFocusToControl. None matches no case there, so focus is left unchanged.
        /// </summary>
        public enum FocusedControl
        {
            None,
            LocationsComboBox,
            AuthorizationButton,
            StartDatePicker,
        }
        #endregion

        #region Members

        /// <summary>
        /// Error panel docked at the top and hidden until a caller sets DisplayMessage.
        /// </summary>
        private MessagePanel _messagePanel;
        /// <summary>
        /// Second top panel, in alert mode. Event_PatientAppointmentType_Changed shows it only when
        /// the patient radio button is checked and the message is not empty.
        /// </summary>
        private MessagePanel _alertMessagePanel;

        // tabs
        private TabStrip _tabs;
        /// <summary>
        /// Stays null until the appointment first becomes recurring. The stored page lets RemoveTab
        /// take the same tab off again.
        /// </summary>
        private TabStripPage _recurringTab;
        /// <summary>
        /// Null when documents are disabled at load. ToggleRecurringAppointment replaces this page
        /// when it moves Documents behind Recurrence.
        /// </summary>
        private TabStripPage _documentsTab;
        private TabStripPage _userTasksTab;
        /// <summary>
        /// These panels are created with the field rather than in OnLoadTask.
        /// DocumentControlPluginPanel and UserTaskPluginPanel can therefore hand them out before
        /// their tabs are added.
        /// </summary>
        private readonly Panel _generalPanel = new Panel();
        private readonly Panel _logPanel = new Panel();
        private readonly Panel _recurrencePanel = new Panel();
        private readonly Panel _documentsPanel = new Panel();
        private readonly Panel _userTaskPluginPanel = new Panel();

        // General tab controls
        private AppointmentDetailsGeneral _generalControl;

        /// <summary>
        /// Created only when the constructor's editing flag is set. BindAppointmentData checks it
        /// for null before it fills the created and modified labels.
        /// </summary>
        private ApointmentLogControl _appointmentLogControl;
        private TabStripPage _logTab;

        // Reoccurring tab controls
        private AppointmentDetailsRecurrence _recurrenceControl;

        // bottom buttons

        //FB35923
        private SaveButton _saveButton;
        private Button _cancelButton;
        private Button _removeRecurrenceButton;
        private Button _eligibilityButton;
        /// <summary>
        /// A flat Button used only to display the eligibility status with an icon.
        /// ApplyEligibilityStatusToEligibilityLabel sets its colour, text, image and visibility.
        /// </summary>
        private Button _eligibilityStatusLabel;
        /// <summary>
        /// Stays null unless CreateCollectPatientPaymentButton is called.
        /// </summary>
        private Button _collectPatientPayment;


        // context menus
        private ContextMenu _reasonsContextMenu;
        /// <summary>
        /// Both context menus are built once in the constructor and shown again on each right-click
        /// over their grid.
        /// </summary>
        private ContextMenu _resourcesContextMenu;

        // data views
        // DataView of appointment
        private DataView _appointment;

        // DataView of appointment recurrence
        private DataView _appointmentRecurrence;
        /// <summary>
        /// Holds the AppointmentReason and AppointmentResource tables behind the two combos. A
        /// resource chosen for the appointment is removed from the resource table, and it is put
        /// back when it is removed from the appointment.
        /// </summary>
        private DataSet _reasonsAndResources;
        /// <summary>
        /// Reasons chosen for the appointment, shown in the reasons grid. Their
        /// DefaultDurationMinutes values move the end time as reasons are added and removed.
        /// </summary>
        private DataView _reasonsSelected;
        /// <summary>
        /// Resources chosen for the appointment. Each row is moved here from the resources combo
        /// and moved back on delete.
        /// </summary>
        private DataView _resourcesSelected;
        private DataView _locations;
        private DataView _statuses;

        // data setup
        private XmlDocument _reasonsGridSetupData;

        private XmlDocument _resourcesGridSetupData;

        // UI Control State
        private int _practiceID = -1;

        /// <summary>
        /// Starts at -1 and is replaced by the constructor argument. It is copied into every new
        /// reason and resource row and into the recurrence row on save.
        /// </summary>
        private int _appointmentID = -1;
        /// <summary>
        /// Decides whether recurrence data is bound or cleared, whether the Recurrence tab exists,
        /// whether the description is shown, and whether SaveAppointment ends the recurrence row's
        /// edit.
        /// </summary>
        private bool _recurringAppointment;
        /// <summary>
        /// Must be set before OnLoadTask, which adds the Documents tab only when this is true.
        /// ToggleRecurringAppointment reads it again when it reorders tabs.
        /// </summary>
        private bool _documentsEnabled = true;
        /// <summary>
        /// Must be set before OnLoadTask, which adds the Tasks tab only when this is true.
        /// ToggleRecurringAppointment reads it again when it reorders tabs.
        /// </summary>
        private bool _userTasksEnabled = true;
        /// <summary>
        /// Set on the first Dispose call, so handlers are unhooked and children disposed only once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Stays false until the first AppointmentDataSource assignment has finished binding. Until
        /// then Event_StartDatePicker_ObjectValueChanged does nothing, so the binding itself cannot
        /// rewrite StartDate or EndDate.
        /// </summary>
        private bool _appointmentDataLoaded;

        #endregion

        #region Events

        /// <summary>
        /// Hides the base class Cancel event. It is raised only by the Cancel button.
        /// </summary>
        public new event EventHandler Cancel;

        /// <summary>
        /// Raised by the Save button, which does nothing else. SaveAppointment is the public method
        /// that copies the controls into the rows.
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// Raised by the recurrence button before the Recurrence tab is added and before
        /// BindAppointmentRecurrenceData reads the recurrence view.
        /// </summary>
        public event EventHandler RecurrenceAdded;

        public event EventHandler RecurrenceRemoved;
        public event EventHandler PatientClick;
        public event EventHandler PatientDetailClick;
        /// <summary>
        /// The handler fills Response and Data on the LookupEventArgs.
        /// Event_PatientText_ValidateText copies them back into the text box's validation
        /// arguments.
        /// </summary>
        public event EventHandler<LookupEventArgs> PatientValidate;
        public event EventHandler PatientRemove;

        public event EventHandler AuthorizationClick;
        public event EventHandler AuthorizationRemove;
        public event EventHandler CaseClick;
        public event EventHandler CaseDetailClick;
        public event EventHandler CaseRemove;
        public event EventHandler SelectTabPage;
        public event EventHandler SelectAppointmentType;
        /// <summary>
        /// Raised with the clicked button's text as sender, not this control. Subscribers can
        /// therefore tell "Check Eligibility" from "Show Eligibility Report".
        /// </summary>
        public event EventHandler CheckEligibilityClick;
        /// <summary>
        /// Raised with the Collect Patient Payment button as sender and null event arguments.
        /// </summary>
        public event EventHandler CollectPatientPayment;

        #endregion

        #region Properties

        public TabStrip TabControl
        {
            get
            {
                return _tabs;
            }
        }

        public bool DocumentsEnabled
        {
            get
            {
                return _documentsEnabled;
            }
            set
            {
                _documentsEnabled = value;
            }
        }

        public bool UserTasksEnabled
        {
            get
            {
                return _userTasksEnabled;
            }

            set
            {
                _userTasksEnabled = value;
            }
        }

        public bool SaveButtonEnabled
        {
            get { return _saveButton.Enabled; }
            set { _saveButton.Enabled = value; }
        }

        /// <summary>
        /// The setter binds every General control to the new view. It refreshes the recurrence
        /// description when recurrence data is already present. Only then does it mark the data as
        /// loaded, so this setter and AppointmentRecurrenceDataSource may be assigned in either
        /// order.
        /// </summary>
        public DataView AppointmentDataSource
        {
            get
            {
                return _appointment;
            }
            set
            {
                _appointment = value;
                BindAppointmentData();

                if (_appointment != null && _appointmentRecurrence != null)
                {
                    UpdateRecurrenceDescription();
                }

                // Set last so that start-date change events fired by the bindings above leave the
                // row alone.
                _appointmentDataLoaded = true;
            }
        }

        /// <summary>
        /// Assigning this fills the three recurrence lookup combos first, so the SelectedValue
        /// assignments in BindAppointmentRecurrenceData find matching items. The value must not be
        /// null, because every branch reads it.
        /// </summary>
        public DataView AppointmentRecurrenceDataSource
        {
            get
            {
                return _appointmentRecurrence;
            }
            set
            {
                _appointmentRecurrence = value;
                
                BindRecurrenceOrdinalTypeData();
                BindRecurrenceMonthTypeData();
                BindRecurrenceDayTypeData();

                if (_recurringAppointment)
                {
                    // Copies the stored recurrence fields into the Recurrence tab controls. It
                    // does nothing when the view has no rows.
                    BindAppointmentRecurrenceData();

                    if (_appointment != null && _appointmentRecurrence != null)
                    {
                        UpdateRecurrenceDescription();
                    }
                }
                else
                {
                    // For a non-recurring appointment, the table's rows are removed. Count then
                    // becomes 0, which turns PrepareRecurrenceDataForSave and
                    // PrepareRecurrenceDataStartAndEndDates into no-ops.
                    _appointmentRecurrence.Table.Rows.Clear();
                }
            }
        }

        /// <summary>
        /// The setter changes the supplied data set: it inserts placeholder rows and adds a sort
        /// column to the resource table. Assign it once per data set, because adding the
        /// DataViewSort column a second time throws DuplicateNameException.
        /// </summary>
        public DataSet ReasonsAndResourcesDataSource
        {
            get
            {
                return _reasonsAndResources;
            }
            set
            {
                _reasonsAndResources = value;

                BindReasonsAndResourcesData();
            }
        }

        public DataView ReasonsSelectedDataSource
        {
            get
            {
                return _reasonsSelected;
            }
            set
            {
                _reasonsSelected = value;

                BindReasonsSelectedData();
            }
        }

        /// <summary>
        /// This setter and ReasonsAndResourcesDataSource can be assigned in either order. Whichever
        /// is set second removes the already selected resources from the combo options.
        /// </summary>
        public DataView ResourcesSelectedDataSource
        {
            get
            {
                return _resourcesSelected;
            }
            set
            {
                _resourcesSelected = value;

                BindResourcesSelectedData();
            }
        }

        public DataView LocationsDataSource
        {
            get
            {
                return _locations;
            }
            set
            {
                _locations = value;

                BindLocationsData();
            }
        }

        public DataView StatusesDataSource
        {
            get
            {
                return _statuses;
            }
            set
            {
                _statuses = value;

                BindStatusesData();
            }
        }

        public bool PatientAppointment
        {
            get { return _generalControl.PatientAppointment; }
        }

        public bool AllDay
        {
            get { return _generalControl.AllDayCheckBox.Checked; }
        }

        public string AlertMessage
        {
            get { return _alertMessagePanel.Message; }
            set { _alertMessagePanel.Message = value; }
        }

        public bool DisplayAlertMessage
        {
            get { return _alertMessagePanel.Visible; }
            set { _alertMessagePanel.Visible = value; }
        }

        // ErrorMessage (property) (public)
        public string ErrorMessage
        {
            get
            {
                return _messagePanel.Message;
            }

            set
            {
                _messagePanel.Message = value;
            }
        }

        public bool DisplayMessage
        {
            get
            {
                return _messagePanel.Visible;
            }

            set
            {
                _messagePanel.Visible = value;
            }
        }

        /// <summary>
        /// The getter reads only the General start picker. The setter applies the same interval to
        /// both General time pickers and both Recurrence time pickers.
        /// </summary>
        public int TimeSlotIntervalMinutes
        {
            get
            {
                return _generalControl.StartTimePicker.IntervalMinutes;
            }

            set
            {
                _generalControl.StartTimePicker.IntervalMinutes = value;
                _generalControl.EndTimePicker.IntervalMinutes = value;
                _recurrenceControl.StartTimePicker.IntervalMinutes = value;
                _recurrenceControl.EndTimePicker.IntervalMinutes = value;
            }
        }

        /// <summary>
        /// Panel for document plugin content. It is shown only if DocumentsEnabled was true when
        /// OnLoadTask ran.
        /// </summary>
        public Panel DocumentControlPluginPanel
        {
            get { return _documentsPanel; }
        }

        public Panel UserTaskPluginPanel
        {
            get { return _userTaskPluginPanel; }
        }
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Builds the tabs, panels, child controls and bottom buttons, but binds no data. Callers
        /// must assign the data sources afterwards. The recurring flag is only stored here, and
        /// OnLoadTask adds the Recurrence tab. Editing decides whether the Log tab and its control
        /// exist.
        /// </summary>
        public AppointmentDetailsControl(int practiceID, int appointmentID, bool recurringAppointment, bool editing)
        {
            _practiceID = practiceID;
            _appointmentID = appointmentID;
            _recurringAppointment = recurringAppointment;

            MainDockPadding.Top = 10;
            MainDockPadding.Left = 5;
            MainDockPadding.Right = 5;

            _tabs = new TabStrip();
            _tabs.AddTab(_GENERAL_TAB_, _generalPanel);
            _tabs.SelectionChanged += Event_Tabs_TabIndexChanged;
            _tabs.Location = new Point(100, 100);
            _tabs.Width = 400;
            _tabs.Dock = DockStyle.Fill;
            AddControl(_tabs);

            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.Padding = new Padding(5, 0, 5, 5);
            AddControl(_messagePanel);

            if (editing)
            {
                // The Log tab comes right after General. Documents and Tasks are added in
                // OnLoadTask, so they follow it.
                _logTab = _tabs.AddTab(_LOG_TAB_, _logPanel);
                _appointmentLogControl = new ApointmentLogControl();
                _logPanel.Controls.Add(_appointmentLogControl);
            }

            _alertMessagePanel = new MessagePanel();
            _alertMessagePanel.Visible = false;
            _alertMessagePanel.Dock = DockStyle.Top;
            _alertMessagePanel.Padding = new Padding(5, 0, 5, 5);
            _alertMessagePanel.AlertMode = true;
            AddControl(_alertMessagePanel);

            // The General and Recurrence child controls are created here. Later members, such as
            // Dispose, TimeSlotIntervalMinutes and every binding method, dereference them without
            // null checks.
            InitGeneral();
            InitRecurrence();

            //FB35923: Add Save button with popup menu
            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += Event_Save_Click;
            _saveButton.TabIndex = 100;
            AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += Event_Cancel_Click;
            _cancelButton.TabIndex = 101;
            AddButton(_cancelButton);

            _removeRecurrenceButton = new Button();
            _removeRecurrenceButton.Text = "Remove Recurrence";
            _removeRecurrenceButton.Click += Event_RemoveRecurring_Click;
            _removeRecurrenceButton.TabIndex = 102;
            AddButton(_removeRecurrenceButton);

            // Has no text here. BindAppointmentData applies an eligibility status, which gives the
            // button its text and makes it visible.
            _eligibilityButton = new Button();
            _eligibilityButton.TabIndex = 103;
            _eligibilityButton.Click += Event_CheckEligibility_Click;
            _eligibilityButton.Visible = false;
            AddButton(_eligibilityButton);

            _eligibilityStatusLabel = new Button();
            _eligibilityStatusLabel.ImageAlign = ContentAlignment.MiddleLeft;
            _eligibilityStatusLabel.TabIndex = 104;

            //make sure that we don't have other button colors
            //that show throught if mouse is hovering over the 
            //check eligibility button and we bing the color to red
            _eligibilityStatusLabel.FlatAppearance.BorderSize = 0;
            _eligibilityStatusLabel.FlatAppearance.MouseOverBackColor = Color.Transparent;
            _eligibilityStatusLabel.FlatAppearance.MouseDownBackColor = Color.Transparent;
            _eligibilityStatusLabel.FlatAppearance.BorderColor = Color.FromArgb(0, Color.Transparent);

            // Stays hidden until a non-null eligibility status is applied by
            // ApplyEligibilityStatusToEligibilityLabel.
            _eligibilityStatusLabel.Visible = false;
            AddButton(_eligibilityStatusLabel);

            _reasonsContextMenu = CreateReasonsContextMenu();
            _resourcesContextMenu = CreateResourcesContextMenu();
        }

        /// <summary>
        /// Adding this button in 
        /// Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentDetailsControl
        /// is confusing, as it would be nice to move it to 
        /// Norvavo.Superbill.Windows.Tasks.Dispositions.AppointmentDetailsControl
        /// but is complicated to do so until UI is finalized.
        /// </summary>
        public void CreateCollectPatientPaymentButton()
        {
            // Not created by the constructor, so _collectPatientPayment stays null unless a caller
            // runs this method. Its click is relayed through the CollectPatientPayment event.
            _collectPatientPayment = new Button();
            _collectPatientPayment.Text = "Collect Patient Payment";
            _collectPatientPayment.Click += CollectPatientPayment_Click;
            _collectPatientPayment.BackColor = Color.FromArgb(129, 209, 129);
            AddButton(_collectPatientPayment);
        }

        /// <summary>
        /// Appends the Documents and Tasks tabs after General and Log, according to the two flags.
        /// It then applies the recurring state without switching tabs, so a recurring appointment
        /// opens on General while its Recurrence tab still sits before Documents and Tasks. The
        /// base load runs last.
        /// </summary>
        public override void OnLoadTask()
        {
            if (DocumentsEnabled)
            {
                _documentsTab = _tabs.AddTab(_DOCUMENTS_TAB_, _documentsPanel);
            }
            else
            {
                _documentsTab = null;
            }

            if (UserTasksEnabled)
            {
                // AddTab is unlogical here, we're transferring the tab because
                // we don't want to add the tab to the options
                // if the plugin don't exists
                _userTasksTab = _tabs.AddTab(_USER_TASKS_TAB_, _userTaskPluginPanel);
            }
            else
            {
                _userTasksTab = null;
            }

            ToggleRecurringAppointment(_recurringAppointment, false);
            base.OnLoadTask();
        }

        /// <summary>
        /// Unhooks the handlers wired in the constructor, InitGeneral and InitRecurrence, then
        /// disposes both child controls. The _disposed flag stops this from repeating on a second
        /// call. base.Dispose sits in finally, so it runs even if unhooking throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!_disposed)
                {
                    // remove events
                    _tabs.SelectionChanged -= Event_Tabs_TabIndexChanged;
                    _saveButton.Click -= Event_Save_Click;
                    _cancelButton.Click -= Event_Cancel_Click;
                    _removeRecurrenceButton.Click -= Event_RemoveRecurring_Click;

                    _generalControl.PatientButton.Click -= Event_PatientButton_Click;
                    _generalControl.PatientText.DoubleClicked -= Event_PatientText_Clicked;
                    _generalControl.PatientText.Cleared -= Event_PatientText_Remove;
                    _generalControl.PatientText.ValidateText -= Event_PatientText_ValidateText;
                    _generalControl.AuthorizationButton.Click -= Event_AuthorizationButton_Click;
                    _generalControl.Authorization.DeleteEvent -= Event_Authorization_Remove;
                    _generalControl.CaseButton.Click -= Event_CaseButton_Click;
                    _generalControl.Case.DoubleClicked -= Event_CaseDetail_Clicked;
                    _generalControl.Case.DeleteEvent -= Event_Case_Remove;
                    _generalControl.ReasonsAddButton.Click -= Event_ReasonsAddButton_Click;
                    _generalControl.ResourcesAddButton.Click -= Event_ResourcesAddButton_Click;
                    _generalControl.RecalculateButton.Click -= Event_RecalculateButton_Click;
                    _generalControl.ReasonsComboBox.SelectedIndexChanged -= Event_ReasonsComboBox_SelectedIndexChanged;
                    _generalControl.ResourcesComboBox.SelectedIndexChanged -= Event_ResourcesComboBox_SelectedIndexChanged;
                    _generalControl.ReasonsAddButton.EnabledChanged -= Event_Button_EnabledChanged;
                    _generalControl.ResourcesAddButton.EnabledChanged -= Event_Button_EnabledChanged;
                    _generalControl.RecalculateButton.EnabledChanged -= Event_Button_EnabledChanged;
                    _generalControl.PatientButton.EnabledChanged -= Event_Button_EnabledChanged;
                    _generalControl.AuthorizationButton.EnabledChanged -= Event_Button_EnabledChanged;
                    _generalControl.RecurrenceButton.Click -= Event_RecurrenceButton_Click;
                    _generalControl.PatientAppointmentRadioButton.CheckedChanged -= Event_PatientAppointmentType_Changed;
                    _generalControl.StartDatePicker.ObjectValueChanged -= Event_StartDatePicker_ObjectValueChanged;
                    _generalControl.ReasonsGrid.MouseUp -= Event_ReasonsGrid_MouseUp;
                    _generalControl.ReasonsGrid.DeleteKeyDown -= Event_ReasonsGrid_Delete;
                    _generalControl.ResourcesGrid.MouseUp -= Event_ResourcesGrid_MouseUp;
                    _generalControl.ResourcesGrid.DeleteKeyDown -= Event_ResourcesGrid_Delete;

                    DetachRecurrenceEvents();

                    _generalControl.Dispose();
                    _recurrenceControl.Dispose();
                }
                _disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        /// <summary>
        /// Overload used by user actions: it also binds recurrence data and selects the Recurrence
        /// tab when turning recurrence on.
        /// </summary>
        private void ToggleRecurringAppointment(bool recurring)
        {
            ToggleRecurringAppointment(recurring, true);
        }

        /// <summary>
        /// Switches the UI between recurring and single-date modes. When an appointment is bound,
        /// it writes the flag into the row's IsRecurring column. Turning recurrence off removes the
        /// Recurrence tab and returns to the first tab. Turning it on adds the tab and normalizes
        /// all-day times, and the all-day step needs an appointment row bound.
        /// </summary>
        private void ToggleRecurringAppointment(bool recurring, bool moveToRecurring)
        {
            // set recurring flag
            if (_appointment != null)
            {
                _appointment[0]["IsRecurring"] = recurring;
            }

            _recurringAppointment = recurring;

            _removeRecurrenceButton.Visible = recurring;

            // The General tab shows one of two date panels depending on the mode.
            _generalControl.DateRecurrencePanel.Visible = recurring;
            _generalControl.DateNonRecurrencePanel.Visible = !recurring;

            if (!recurring)
            {
                // remove recurring tab
                if (_recurringTab != null)
                {
                    _tabs.RemoveTab(_recurringTab);

                    for (int i = 0; i < _tabs.TabPages.Count; i++)
                    {
                        if (_tabs.TabPages[i].Title == _GENERAL_TAB_)
                        {
                            _tabs.SelectedIndex = i;
                        }
                    }

                    _tabs.SelectedIndex = 0;
                }
            }
            else
            {
                // AddTab only appends. Tasks and Documents are taken off and re-added after
                // Recurrence, which keeps the order General, Log, Recurrence, Documents, Tasks.
                if (UserTasksEnabled)
                {
                    _tabs.RemoveTab(_userTasksTab);
                }

                if (DocumentsEnabled)
                {
                    _tabs.RemoveTab(_documentsTab);
                }

                // add recurring tab
                _recurringTab = _tabs.AddTab(_RECURRENCE_TAB_, _recurrencePanel);

                if (DocumentsEnabled)
                {
                    _documentsTab = _tabs.AddTab(_DOCUMENTS_TAB_, _documentsPanel);
                }

                if (UserTasksEnabled)
                {
                    _userTasksTab = _tabs.AddTab(_USER_TASKS_TAB_, _userTaskPluginPanel);
                }

                // True for user actions. Recurrence fields are bound from the row before the
                // Recurrence tab is selected. OnLoadTask passes false so loading stays on the
                // current tab.
                if (moveToRecurring)
                {
                    // select recurring tab
                    BindAppointmentRecurrenceData();

                    for (int i = 0; i < _tabs.TabPages.Count; i++)
                    {
                        if (_tabs.TabPages[i].Title == _RECURRENCE_TAB_)
                        {
                            _tabs.SelectedIndex = i;
                        }
                    }
                }

                // fix time for all day
                if ((bool)_appointment[0]["AllDay"])
                {
                    // Recurring all-day appointments are stretched to whole days. A start at 9:30
                    // becomes midnight of the same day. An end at 17:00 becomes midnight at the
                    // start of the next day, computed as 17:00 plus 24 hours minus 17 hours. The
                    // Recurrence time pickers are updated with the same values.
                    _appointment[0].BeginEdit();

                    DateTime dtTemp = (DateTime)_appointment[0]["StartDate"];
                    dtTemp = dtTemp - dtTemp.TimeOfDay;
                    _appointment[0]["StartDate"] = dtTemp;
                    _recurrenceControl.StartTimePicker.Date = dtTemp;

                    dtTemp = (DateTime)_appointment[0]["EndDate"];
                    dtTemp = dtTemp + TimeSpan.FromHours(24) - dtTemp.TimeOfDay;
                    _appointment[0]["EndDate"] = dtTemp;
                    _recurrenceControl.EndTimePicker.Date = dtTemp;

                    _appointment[0].EndEdit();
                }
            }
        }

        /// <summary>
        /// Creates the General tab control and subscribes to all of its events. Dispose unhooks the
        /// same list, so a handler added here should also be removed there.
        /// </summary>
        private void InitGeneral()
        {
            // General tab
            _generalControl = new AppointmentDetailsGeneral();
            _generalControl.Dock = DockStyle.Fill;
            _generalPanel.Controls.Add(_generalControl);

            _generalControl.PatientButton.Click += Event_PatientButton_Click;
            _generalControl.PatientText.DoubleClicked += Event_PatientText_Clicked;
            _generalControl.PatientText.Cleared += Event_PatientText_Remove;
            _generalControl.PatientText.ValidateText += Event_PatientText_ValidateText;
            _generalControl.AuthorizationButton.Click += Event_AuthorizationButton_Click;
            _generalControl.Authorization.DeleteEvent  += Event_Authorization_Remove;
            _generalControl.CaseButton.Click += Event_CaseButton_Click;
            _generalControl.Case.DoubleClicked += Event_CaseDetail_Clicked;
            _generalControl.Case.DeleteEvent += Event_Case_Remove;
            _generalControl.ReasonsAddButton.Click += Event_ReasonsAddButton_Click;
            _generalControl.ResourcesAddButton.Click += Event_ResourcesAddButton_Click;
            _generalControl.RecalculateButton.Click += Event_RecalculateButton_Click;
            _generalControl.ReasonsComboBox.SelectedIndexChanged += Event_ReasonsComboBox_SelectedIndexChanged;
            _generalControl.ResourcesComboBox.SelectedIndexChanged += Event_ResourcesComboBox_SelectedIndexChanged;
            _generalControl.ReasonsAddButton.EnabledChanged += Event_Button_EnabledChanged;
            _generalControl.ResourcesAddButton.EnabledChanged += Event_Button_EnabledChanged;
            _generalControl.RecalculateButton.EnabledChanged += Event_Button_EnabledChanged;
            _generalControl.PatientButton.EnabledChanged += Event_Button_EnabledChanged;
            _generalControl.AuthorizationButton.EnabledChanged += Event_Button_EnabledChanged;
            _generalControl.RecurrenceButton.Click += Event_RecurrenceButton_Click;
            _generalControl.PatientAppointmentRadioButton.CheckedChanged += Event_PatientAppointmentType_Changed;
            _generalControl.StartDatePicker.ObjectValueChanged += Event_StartDatePicker_ObjectValueChanged;
            _generalControl.ReasonsGrid.MouseUp += Event_ReasonsGrid_MouseUp;
            _generalControl.ReasonsGrid.DeleteKeyDown += Event_ReasonsGrid_Delete;
            _generalControl.ResourcesGrid.MouseUp += Event_ResourcesGrid_MouseUp;
            _generalControl.ResourcesGrid.DeleteKeyDown += Event_ResourcesGrid_Delete;
            _generalControl.ConfirmationStatusComboBox.SelectedIndexChanged += Event_ConfirmationStatusComboBox_SelectedIndexChanged;
        }

        private void Event_ConfirmationStatusComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The Recurrence tab's start date picker shares the start-date handler with the General
        /// tab's picker. That handler reads only the General pickers.
        /// </summary>
        private void InitRecurrence()
        {
            // Recurrence tab
            _recurrenceControl = new AppointmentDetailsRecurrence();
            _recurrenceControl.Dock = DockStyle.Fill;
            _recurrencePanel.Controls.Add(_recurrenceControl);
            _recurrenceControl.StartDatePicker.ObjectValueChanged += Event_StartDatePicker_ObjectValueChanged;
        }

        /// <summary>
        /// Hooks only the four pattern radio buttons. BindAppointmentRecurrenceData calls this at
        /// its end, after it has finished setting the controls.
        /// </summary>
        private void AttachRecurrenceEvents()
        {
            if (_recurrenceControl != null)
            {
                _recurrenceControl.Daily.CheckedChanged += Event_RecurrenceControl_CheckedChanged;
                _recurrenceControl.Weekly.CheckedChanged += Event_RecurrenceControl_CheckedChanged;
                _recurrenceControl.Monthly.CheckedChanged += Event_RecurrenceControl_CheckedChanged;
                _recurrenceControl.Yearly.CheckedChanged += Event_RecurrenceControl_CheckedChanged;
            }
        }

        /// <summary>
        /// Besides the four pattern radio buttons, this also removes the Recurrence start date
        /// picker handler added in InitRecurrence.
        /// </summary>
        private void DetachRecurrenceEvents()
        {
            if (_recurrenceControl != null)
            {
                _recurrenceControl.Daily.CheckedChanged -= Event_RecurrenceControl_CheckedChanged;
                _recurrenceControl.Weekly.CheckedChanged -= Event_RecurrenceControl_CheckedChanged;
                _recurrenceControl.Monthly.CheckedChanged -= Event_RecurrenceControl_CheckedChanged;
                _recurrenceControl.Yearly.CheckedChanged -= Event_RecurrenceControl_CheckedChanged;
                _recurrenceControl.StartDatePicker.ObjectValueChanged -= Event_StartDatePicker_ObjectValueChanged;
            }
        }

        /// <summary>
        /// Sets ReadOnly from the UpdateObject permission when editing an existing appointment and
        /// from CreateObject otherwise. It then enables or disables the controls to match. The
        /// patient button also needs the CreateEligibility permission. The base implementation runs
        /// last.
        /// </summary>
        protected override void EnforceSecurity()
        {
            // Enforce permissions for Authorizations
            bool hasCreateAuthorizationPermission = SystemSettingsController.HasPermission(SecurityPermission.CreateEligibility);
            bool hasViewAuthorizationPermission = SystemSettingsController.HasPermission(SecurityPermission.ViewEligibility) || SystemSettingsController.HasPermission(SecurityPermission.UpdateEligibility);

            if (Editing)
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.UpdateObject);
            }
            else
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.CreateObject);
            }

            _saveButton.Enabled = !ReadOnly;
            _removeRecurrenceButton.Enabled = !ReadOnly;

            _generalControl.RecalculateButton.Enabled = !ReadOnly;
            _generalControl.PatientButton.Enabled = hasCreateAuthorizationPermission && !ReadOnly;
            _generalControl.AuthorizationButton.Enabled = !ReadOnly;
            _generalControl.ReasonsComboBox.Enabled = !ReadOnly;
            _generalControl.ResourcesComboBox.Enabled = !ReadOnly;
            _generalControl.CaseButton.Enabled = !ReadOnly;
            _generalControl.RecurrenceButton.Enabled = !ReadOnly;
            _generalControl.PatientAppointmentRadioButton.Enabled = _generalControl.OtherAppointmentRadioButton.Enabled = !ReadOnly;

            _recurrencePanel.Enabled = !ReadOnly;

            if (ReadOnly)
            {
                // In read-only mode the grids lose their right-click menus and Delete-key
                // handling, so reasons and resources cannot be removed.
                _generalControl.ReasonsGrid.MouseUp -= Event_ReasonsGrid_MouseUp;
                _generalControl.ReasonsGrid.DeleteKeyDown -= Event_ReasonsGrid_Delete;
                _generalControl.ResourcesGrid.MouseUp -= Event_ResourcesGrid_MouseUp;
                _generalControl.ResourcesGrid.DeleteKeyDown -= Event_ResourcesGrid_Delete;
            }

            if (ReadOnly || !hasViewAuthorizationPermission)
            {
                // Double-clicking the patient name opens details only when editing is allowed and
                // the user has view or update eligibility permission.
                _generalControl.PatientText.DoubleClicked -= Event_PatientText_Clicked;
            }

            base.EnforceSecurity();
        }

        #region Context Menus

        /// <summary>
        /// Set as Primary marks the current grid row as primary. Delete reuses the grid's
        /// Delete-key handler, so the same confirmation and end-time adjustment apply.
        /// </summary>
        private ContextMenu CreateReasonsContextMenu()
        {
            return new ContextMenu
            {
                MenuItems =
                {
                    { _ReasonsMenuDefault, Event_Reasons_SetDefault_Click },
                    { "Delete", Event_ReasonsGrid_Delete }
                }
            };
        }

        /// <summary>
        /// Delete reuses the resources grid's Delete-key handler, which returns the resource to the
        /// combo.
        /// </summary>
        private ContextMenu CreateResourcesContextMenu()
        {
            return new ContextMenu
            {
                MenuItems =
                {
                    { "Delete", Event_ResourcesGrid_Delete }
                }
            };
        }
        #endregion

        public bool IsPatientAppointment()
        {
            return _generalControl.PatientAppointment;
        }

        /// <summary>
        /// Fills the General tab's description only for recurring appointments, using
        /// AppointmentHelper on row 0 of both views. Both views must be non-null with at least one
        /// row.
        /// </summary>
        private void UpdateRecurrenceDescription()
        {
            if (_recurringAppointment)
            {
                _generalControl.RecurrenceDescription.Text = AppointmentHelper.CreateRecurrenceString(
                                                                _appointment[0].Row, _appointmentRecurrence[0].Row);
            }
        }

        #region Data Binding

        /// <summary>
        /// Binds the General controls to row 0 of the appointment view. StartDate and EndDate are
        /// each bound to both a date picker and a time picker, so both show the same column. The
        /// Recurrence pickers are filled once by copying, not by binding. The method ends by
        /// applying the eligibility status to the two eligibility buttons.
        /// </summary>
        private void BindAppointmentData()
        {
            AddBinding(_generalControl.PatientText, "Text", _appointment, "PatientName");
            AddBinding(_generalControl.Case, "Text", _appointment, "PatientCaseName");
            AddBinding(_generalControl.SubjectText, "Text", _appointment, "Subject");
            AddBinding(_generalControl.Authorization, "Text", _appointment, "AuthorizationNumber");
            AddBinding(_generalControl.NotesText, "Text", _appointment, "Notes");
            _appointment.Table.Columns[_LocationID].ReadOnly = false; // allow for location edit
            AddBinding(_generalControl.LocationsComboBox, "SelectedValue", _appointment, _LocationID);
            AddBinding(_generalControl.ConfirmationStatusComboBox, "SelectedValue", _appointment, _StatusCode);
            AddBinding(_generalControl.StartDatePicker, "ObjectValue", _appointment, "StartDate");
            AddBinding(_generalControl.EndDatePicker, "ObjectValue", _appointment, "EndDate");
            AddBinding(_generalControl.StartTimePicker, "Date", _appointment, "StartDate");
            AddBinding(_generalControl.EndTimePicker, "Date", _appointment, "EndDate");
            AddBinding(_generalControl.AllDayCheckBox, "Checked", _appointment, "AllDay");

            // "P" selects the patient appointment type. Any other value, including DBNull, which
            // Convert.ToString turns into an empty string, selects the other type.
            if (Convert.ToString(_appointment[0]["AppointmentType"]) == "P")
            {
                _generalControl.PatientAppointment = true;
            }
            else
            {
                _generalControl.PatientAppointment = false;
            }

            // These copies are not bound. They stay in sync only through
            // Event_Tabs_TabIndexChanged and the recurrence save step, which copy values between
            // the tabs.
            _recurrenceControl.StartDatePicker.ObjectValue = _appointment[0]["StartDate"];
            _recurrenceControl.StartTimePicker.Date = (DateTime)_appointment[0]["StartDate"];
            _recurrenceControl.EndTimePicker.Date = (DateTime)_appointment[0]["EndDate"];

            if (_appointmentLogControl != null)
            {
                _appointmentLogControl.LabelCreatedByText = _appointment[0]["CreatedUser"].ToString();
                _appointmentLogControl.LabelCreatedDateText = _appointment[0]["CreatedDate"].ToString();
                _appointmentLogControl.LabelLastModifiedDateText = _appointment[0]["ModifiedDate"].ToString();
                _appointmentLogControl.LabelLastModifiedByText = _appointment[0]["ModifiedUser"].ToString();
            }

            // The same status drives both the action button and the status label.
            var status = DetermineEligibilityStatus(_appointment[0]);
            ApplyEligibilityStatusToEligibilityButton(_eligibilityButton, status);
            ApplyEligibilityStatusToEligibilityLabel(_eligibilityStatusLabel, status);
        }


        /// <summary>
        /// Returns null for any appointment type other than a patient appointment, which hides the
        /// status label. The type is the first character of the trimmed, upper-cased value, and an
        /// empty value counts as not a patient appointment.
        /// </summary>
        private EligibilityStatus? DetermineEligibilityStatus(DataRowView row)
        {
            var appointmentTypeText = row["AppointmentType"].ToString().ToUpper().Trim();
            if (appointmentTypeText.Length == 0 || appointmentTypeText[0] != 'P')
            {
                return null;
            }
            // A payer scenario equal to _SelfPayPayerScenarioID returns SelfPay without reading
            // EligibilityStatus. A missing column or DBNull counts as no scenario.
            // XmlConvert.ToInt32 throws on text that is not an integer.
            var payerScenarioID = row.DataView.Table.Columns.Contains("PayerScenarioID") ? row["PayerScenarioID"] : null;
            var payerScenarioId = payerScenarioID != null && payerScenarioID != DBNull.Value ? new int?(XmlConvert.ToInt32(payerScenarioID.ToString())) : null;
            if (payerScenarioId == _SelfPayPayerScenarioID)
            {
                return EligibilityStatus.SelfPay;
            }

            // Uses the same missing-or-DBNull handling. The integer is cast to EligibilityStatus
            // without a range check. A number outside the enum's cases reaches the default branch
            // of the two Apply methods, which throws NotImplementedException.
            var eligibilityStatusValue = row.DataView.Table.Columns.Contains("EligibilityStatus") ? row["EligibilityStatus"] : null;
            var eligibilityStatus = eligibilityStatusValue != null && eligibilityStatusValue != DBNull.Value
                                        ? new int?(XmlConvert.ToInt32(eligibilityStatusValue.ToString()))
                                        : null;
            return eligibilityStatus.HasValue ? new EligibilityStatus?((EligibilityStatus)eligibilityStatus.Value) : null;
        }


        /// <summary>
        /// Copies row 0 of the recurrence view into the Recurrence tab controls and does nothing
        /// when the view is empty. The pattern handlers are detached first. Otherwise setting Type
        /// would fire Event_RecurrenceControl_CheckedChanged, which resets fields from the start
        /// date and rewrites the row halfway through loading.
        /// </summary>
        private void BindAppointmentRecurrenceData()
        {
            if (_appointmentRecurrence.Count > 0)
            {
                DetachRecurrenceEvents();

                _recurrenceControl.RangeType = Convert.ToString(_appointmentRecurrence[0]["RangeType"]);
                _recurrenceControl.Occurrences.Text = Convert.ToString(_appointmentRecurrence[0]["RangeEndOccurrences"]);
                // With no stored range end date, the end date picker shows the General tab's end
                // date instead.
                if (_appointmentRecurrence[0]["RangeEndDate"] != DBNull.Value)
                {
                    _recurrenceControl.RecurrenceEndDatePicker.ObjectValue = _appointmentRecurrence[0]["RangeEndDate"];
                }
                else
                {
                    _recurrenceControl.RecurrenceEndDatePicker.ObjectValue = _generalControl.EndDatePicker.ObjectValue;
                }

                _recurrenceControl.Type = Convert.ToString(_appointmentRecurrence[0]["Type"]);

                // Daily
                _recurrenceControl.DailyType = Convert.ToString(_appointmentRecurrence[0]["DailyType"]);
                _recurrenceControl.DailyNumDays.Text = Convert.ToString(_appointmentRecurrence[0]["DailyNumDays"]);

                // Weekly
                _recurrenceControl.WeeklyNumWeeks.Text = Convert.ToString(_appointmentRecurrence[0]["WeeklyNumWeeks"]);
                _recurrenceControl.WeeklySunday.Checked =
                    _appointmentRecurrence[0]["WeeklyOnSunday"] != DBNull.Value &&
                    Convert.ToBoolean(_appointmentRecurrence[0]["WeeklyOnSunday"]);
                _recurrenceControl.WeeklyMonday.Checked =
                    _appointmentRecurrence[0]["WeeklyOnMonday"] != DBNull.Value && 
                    Convert.ToBoolean(_appointmentRecurrence[0]["WeeklyOnMonday"]);
                _recurrenceControl.WeeklyTuesday.Checked =
                    _appointmentRecurrence[0]["WeeklyOnTuesday"] != DBNull.Value &&
                    Convert.ToBoolean(_appointmentRecurrence[0]["WeeklyOnTuesday"]);
                _recurrenceControl.WeeklyWednesday.Checked =
                    _appointmentRecurrence[0]["WeeklyOnWednesday"] != DBNull.Value && 
                    Convert.ToBoolean(_appointmentRecurrence[0]["WeeklyOnWednesday"]);
                _recurrenceControl.WeeklyThursday.Checked =
                    _appointmentRecurrence[0]["WeeklyOnThursday"] != DBNull.Value && 
                    Convert.ToBoolean(_appointmentRecurrence[0]["WeeklyOnThursday"]);
                _recurrenceControl.WeeklyFriday.Checked =
                    _appointmentRecurrence[0]["WeeklyOnFriday"] != DBNull.Value && 
                    Convert.ToBoolean(_appointmentRecurrence[0]["WeeklyOnFriday"]);
                _recurrenceControl.WeeklySaturday.Checked =
                    _appointmentRecurrence[0]["WeeklyOnSaturday"] != DBNull.Value && 
                    Convert.ToBoolean(_appointmentRecurrence[0]["WeeklyOnSaturday"]);

                // Monthly
                _recurrenceControl.MonthlyType = Convert.ToString(_appointmentRecurrence[0]["MonthlyType"]);
                _recurrenceControl.MonthlyDayOfMonth.Text =
                    Convert.ToString(_appointmentRecurrence[0]["MonthlyDayOfMonth"]);
                _recurrenceControl.MonthlyWeekTypeOfMonth.SelectedValue =
                    Convert.ToString(_appointmentRecurrence[0]["MonthlyWeekTypeOfMonth"]);
                _recurrenceControl.MonthlyTypeOfDay.SelectedValue =
                    Convert.ToString(_appointmentRecurrence[0]["MonthlyTypeOfDay"]);

                // MonthlyType, set above, decides which monthly radio is checked. The single
                // stored month count goes into the text box of that branch. With neither radio
                // checked, it is not shown.
                if (_recurrenceControl.MonthlyDayXOfMonth.Checked)
                {
                    _recurrenceControl.MonthlyNumMonths.Text =
                        Convert.ToString(_appointmentRecurrence[0]["MonthlyNumMonths"]);
                }
                else if (_recurrenceControl.MonthlyDayTypeOfMonth.Checked)
                {
                    _recurrenceControl.MonthlyNumMonths2.Text =
                        Convert.ToString(_appointmentRecurrence[0]["MonthlyNumMonths"]);
                }

                // Yearly
                _recurrenceControl.YearlyType = Convert.ToString(_appointmentRecurrence[0]["YearlyType"]);
                // The stored month fills both yearly month combos, because both yearly branches
                // read a month.
                _recurrenceControl.YearlyMonth.SelectedValue = Convert.ToString(_appointmentRecurrence[0]["YearlyMonth"]);
                _recurrenceControl.YearlyMonth2.SelectedValue = Convert.ToString(_appointmentRecurrence[0]["YearlyMonth"]);
                _recurrenceControl.YearlyWeekTypeOfMonth.SelectedValue =
                    Convert.ToString(_appointmentRecurrence[0]["YearlyDayTypeOfMonth"]);
                _recurrenceControl.YearlyDayOfWeek.SelectedValue =
                    Convert.ToString(_appointmentRecurrence[0]["YearlyTypeOfDay"]);
                _recurrenceControl.YearlyDayOfMonth.Text =
                    Convert.ToString(_appointmentRecurrence[0]["YearlyDayOfMonth"]);

                AttachRecurrenceEvents();
            }
        }

        /// <summary>
        /// Fills default values for the chosen pattern from the Recurrence tab's start date, with
        /// every interval set to 1. For a start on Wednesday the 17th: Weekly ticks only Wednesday.
        /// Monthly gets day 17, ordinal "third" and day type "Wednesday". Yearly gets the start's
        /// month, day 17, "third" and "Wednesday". An unknown Type changes nothing.
        /// </summary>
        private void UpdateRecurrenceUIFromStartDate()
        {
            DateTime startDate = (DateTime)_recurrenceControl.StartDatePicker.ObjectValue;

            string numSelection = "1";

            switch (_recurrenceControl.Type)
            {
                case "D":
                {
                    // Daily
                    _recurrenceControl.DailyNumDays.Text = numSelection;
                    break;
                }

                case "W":
                {
                    // Weekly
                    _recurrenceControl.WeeklyNumWeeks.Text = numSelection;

                    // All seven days are cleared first, so only the start date's weekday stays
                    // checked.
                    _recurrenceControl.WeeklySunday.Checked = false;
                    _recurrenceControl.WeeklyMonday.Checked = false;
                    _recurrenceControl.WeeklyTuesday.Checked = false;
                    _recurrenceControl.WeeklyWednesday.Checked = false;
                    _recurrenceControl.WeeklyThursday.Checked = false;
                    _recurrenceControl.WeeklyFriday.Checked = false;
                    _recurrenceControl.WeeklySaturday.Checked = false;

                    if (startDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        _recurrenceControl.WeeklySunday.Checked = true;
                    }
                    else if (startDate.DayOfWeek == DayOfWeek.Monday)
                    {
                        _recurrenceControl.WeeklyMonday.Checked = true;
                    }
                    else if (startDate.DayOfWeek == DayOfWeek.Tuesday)
                    {
                        _recurrenceControl.WeeklyTuesday.Checked = true;
                    }
                    else if (startDate.DayOfWeek == DayOfWeek.Wednesday)
                    {
                        _recurrenceControl.WeeklyWednesday.Checked = true;
                    }
                    else if (startDate.DayOfWeek == DayOfWeek.Thursday)
                    {
                        _recurrenceControl.WeeklyThursday.Checked = true;
                    }
                    else if (startDate.DayOfWeek == DayOfWeek.Friday)
                    {
                        _recurrenceControl.WeeklyFriday.Checked = true;
                    }
                    else if (startDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        _recurrenceControl.WeeklySaturday.Checked = true;
                    }

                    break;
                }

                case "M":
                {
                    // Monthly
                    _recurrenceControl.MonthlyNumMonths.Text = numSelection;

                    _recurrenceControl.MonthlyDayOfMonth.Text = startDate.Day.ToString();
                    // The ordinal and weekday names are assigned as Text. They match the TypeName
                    // display values in the tables built by BindRecurrenceOrdinalTypeData and
                    // BindRecurrenceDayTypeData.
                    _recurrenceControl.MonthlyWeekTypeOfMonth.Text = GetOrdinalString(startDate);
                    _recurrenceControl.MonthlyTypeOfDay.Text = startDate.DayOfWeek.ToString();
                    _recurrenceControl.MonthlyNumMonths2.Text = numSelection;

                    break;
                }

                case "Y":
                {
                    // Yearly
                    _recurrenceControl.YearlyMonth.Text = ((AppointmentHelper.Month)startDate.Month).ToString();
                    _recurrenceControl.YearlyDayOfMonth.Text = startDate.Day.ToString();
                    _recurrenceControl.YearlyWeekTypeOfMonth.Text = GetOrdinalString(startDate);
                    _recurrenceControl.YearlyDayOfWeek.Text = startDate.DayOfWeek.ToString();
                    _recurrenceControl.YearlyMonth2.Text = ((AppointmentHelper.Month)startDate.Month).ToString();

                    break;
                }
            }
        }

        /// <summary>
        /// Names the week of the month from the day number divided by 7. Days 1–7 give "first",
        /// 8–14 "second", 15–21 "third", 22–28 "forth" and 29–31 "last". For example, 17 / 7 ≈ 2.43
        /// gives "third".
        /// </summary>
        private string GetOrdinalString(DateTime date)
        {
            string retVal = "";

            // Decimal division makes day 7 give exactly 1, so it stays in "first". Integer
            // division would truncate 8 / 7 to 1 and put day 8 in "first" as well.
            decimal dtDecimal = (decimal)date.Day / 7;

            if (dtDecimal <= 1)
            {
                retVal = "first";
            }
            else if (dtDecimal <= 2)
            {
                retVal = "second";
            }
            else if (dtDecimal <= 3)
            {
                retVal = "third";
            }
            else if (dtDecimal <= 4)
            {
                retVal = "forth";
            }
            else if (dtDecimal <= 5)
            {
                retVal = "last";
            }

            return retVal;
        }

        /// <summary>
        /// Builds the week-of-month lookup. Codes "1" to "4" and "L" are the stored values, and the
        /// TypeName texts are what GetOrdinalString produces.
        /// </summary>
        private void BindRecurrenceOrdinalTypeData()
        {
            DataTable recurrenceOrdinalType = new DataTable();
            recurrenceOrdinalType.Columns.Add("Type", typeof(string));
            recurrenceOrdinalType.Columns.Add("TypeName", typeof(string));

            DataRow row = recurrenceOrdinalType.NewRow();
            row["Type"] = "1";
            row["TypeName"] = "first";
            recurrenceOrdinalType.Rows.Add(row);

            row = recurrenceOrdinalType.NewRow();
            row["Type"] = "2";
            row["TypeName"] = "second";
            recurrenceOrdinalType.Rows.Add(row);

            row = recurrenceOrdinalType.NewRow();
            row["Type"] = "3";
            row["TypeName"] = "third";
            recurrenceOrdinalType.Rows.Add(row);

            row = recurrenceOrdinalType.NewRow();
            row["Type"] = "4";
            row["TypeName"] = "forth";
            recurrenceOrdinalType.Rows.Add(row);

            row = recurrenceOrdinalType.NewRow();
            row["Type"] = "L";
            row["TypeName"] = "last";
            recurrenceOrdinalType.Rows.Add(row);

            _recurrenceControl.MonthlyWeekTypeOfMonth.DisplayMember = "TypeName";
            _recurrenceControl.MonthlyWeekTypeOfMonth.ValueMember = "Type";
            _recurrenceControl.MonthlyWeekTypeOfMonth.DataSource = recurrenceOrdinalType;

            _recurrenceControl.YearlyWeekTypeOfMonth.DisplayMember = "TypeName";
            _recurrenceControl.YearlyWeekTypeOfMonth.ValueMember = "Type";
            // The copy gives each combo its own table. Two combos bound to one table in the same
            // BindingContext share one CurrencyManager position and would change selection
            // together.
            _recurrenceControl.YearlyWeekTypeOfMonth.DataSource = recurrenceOrdinalType.Copy();
        }

        private void BindRecurrenceMonthTypeData()
        {
            DataTable recurrenceMonthType = new DataTable();
            recurrenceMonthType.Columns.Add("Type", typeof(string));
            recurrenceMonthType.Columns.Add("TypeName", typeof(string));

            // One row per AppointmentHelper.Month member. The integer value is stored in a string
            // column, so SelectedValue is compared as text against the stored YearlyMonth.
            foreach (AppointmentHelper.Month enumValue in Enum.GetValues(typeof(AppointmentHelper.Month)))
            {
                DataRow newRow = recurrenceMonthType.NewRow();

                newRow["Type"] = (int)enumValue;
                newRow["TypeName"] = enumValue.ToString();

                recurrenceMonthType.Rows.Add(newRow);
            }


            _recurrenceControl.YearlyMonth.DisplayMember = "TypeName";
            _recurrenceControl.YearlyMonth.ValueMember = "Type";
            _recurrenceControl.YearlyMonth.DataSource = recurrenceMonthType;

            _recurrenceControl.YearlyMonth2.DisplayMember = "TypeName";
            _recurrenceControl.YearlyMonth2.ValueMember = "Type";
            _recurrenceControl.YearlyMonth2.DataSource = recurrenceMonthType.Copy();
        }

        /// <summary>
        /// Builds the day-type lookup with single-letter codes as stored values. Each combo gets
        /// its own copy, for the same shared-position reason as the ordinal lookup.
        /// </summary>
        private void BindRecurrenceDayTypeData()
        {
            DataTable recurrenceDayOfWeek = new DataTable();
            recurrenceDayOfWeek.Columns.Add("Type", typeof(string));
            recurrenceDayOfWeek.Columns.Add("TypeName", typeof(string));

            DataRow row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "D";
            row["TypeName"] = "day";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "K";
            row["TypeName"] = "weekday";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "E";
            row["TypeName"] = "weekend day";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "S";
            row["TypeName"] = "Sunday";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "M";
            row["TypeName"] = "Monday";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "T";
            row["TypeName"] = "Tuesday";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "W";
            row["TypeName"] = "Wednesday";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "R";
            row["TypeName"] = "Thursday";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "F";
            row["TypeName"] = "Friday";
            recurrenceDayOfWeek.Rows.Add(row);

            row = recurrenceDayOfWeek.NewRow();
            row["Type"] = "A";
            row["TypeName"] = "Saturday";
            recurrenceDayOfWeek.Rows.Add(row);


            _recurrenceControl.MonthlyTypeOfDay.DisplayMember = "TypeName";
            _recurrenceControl.MonthlyTypeOfDay.ValueMember = "Type";
            _recurrenceControl.MonthlyTypeOfDay.DataSource = recurrenceDayOfWeek;

            _recurrenceControl.YearlyDayOfWeek.DisplayMember = "TypeName";
            _recurrenceControl.YearlyDayOfWeek.ValueMember = "Type";
            _recurrenceControl.YearlyDayOfWeek.DataSource = recurrenceDayOfWeek.Copy();
        }

        /// <summary>
        /// Prepares the reason and resource tables in place and binds them to their combos. Both
        /// get a placeholder row at index 0 that keeps its Add button disabled. Resources also get
        /// a sort column, so the placeholder stays first even when rows are deleted and added back.
        /// </summary>
        private void BindReasonsAndResourcesData()
        {
            // reasons combobox setup for gotten appointment reasons
            // add a first row to the table to act as an instruction to the user
            DataTable table = _reasonsAndResources.Tables[_AppointmentReasonTable];
            DataRow newRow = table.NewRow();
            newRow["Name"] = _SelectReason;
            // Inserting at 0 instead of appending makes the placeholder the combo's first item.
            table.Rows.InsertAt(newRow, 0);

            // now create a DataView of that table
            _generalControl.ReasonsComboBox.DataSource = _reasonsAndResources.Tables[_AppointmentReasonTable].DefaultView;
            _generalControl.ReasonsComboBox.DisplayMember = _ReasonDisplay;

            // resources combobox setup for gotten resources
            table = _reasonsAndResources.Tables[_AppointmentResourceTable];
            // Every real resource row gets sort value 1 here. Rows added back later by
            // Event_ResourcesGrid_Delete also get 1.
            table.Columns.Add(_ResourceDataSortColumn, typeof(int));
            foreach (DataRow row in table.Rows)
            {
                row[_ResourceDataSortColumn]  = _ResourceDataSort;
            }

            // add a first row to the table to act as an instruction to the user
            newRow = table.NewRow();
            newRow["Name"] = _SelectResource;
            newRow[_ResourceDataSortColumn]  = 0;
            table.Rows.InsertAt(newRow, 0);

            // now create a DataView of that table
            DataView dv = new DataView(_reasonsAndResources.Tables[_AppointmentResourceTable])
            {
                RowStateFilter = DataViewRowState.CurrentRows,
                Sort = _ResourceDataSortColumn + ", " + _ResourceDisplay
            };
            // The view sorts by the sort column and then by Name, and shows only current rows, so
            // rows deleted from the table leave the combo.
            _generalControl.ResourcesComboBox.DataSource = dv;
            _generalControl.ResourcesComboBox.DisplayMember = _ResourceDisplay;

            // If selected resources were assigned first, they are removed from the available list
            // now.
            if (_resourcesSelected != null)
            {
                // remove selected resources from combobox options
                RemoveSelectedResources();
            }
        }

        /// <summary>
        /// BoldField marks the primary reason in bold, and the grid shows no column headers.
        /// </summary>
        private void BindReasonsSelectedData()
        {
            _generalControl.ReasonsGrid.BoldField = _PrimaryAppointment;
            _generalControl.ReasonsGrid.DataSource = _reasonsSelected;
            _generalControl.ReasonsGrid.DisplayColumnHeaders = false;
            _generalControl.ReasonsGrid.MaxRowScrollRegions = 1;
        }

        private void BindResourcesSelectedData()
        {
            _generalControl.ResourcesGrid.DataSource = _resourcesSelected;
            _generalControl.ResourcesGrid.DisplayColumnHeaders = false;
            _generalControl.ResourcesGrid.MaxRowScrollRegions = 1;

            if (_reasonsAndResources != null)
            {
                // remove selected resources from combobox options
                RemoveSelectedResources();
            }
        }

        /// <summary>
        /// For each selected resource, deletes the first available-resource row with the same
        /// resource type and resource ID. Then it accepts changes, so the deleted rows are removed
        /// from the table and no longer appear in the combo. A selected resource with no match
        /// changes nothing.
        /// </summary>
        private void RemoveSelectedResources()
        {
            foreach (DataRowView row in _resourcesSelected)
            {
                DataRow[] found =
                    _reasonsAndResources.Tables[_AppointmentResourceTable].Select(
                        _AppointmentResourceTypeID + " = '" + Convert.ToString(row[_AppointmentResourceTypeID]) + "' and " + _ResourceID + " = " +
                        Convert.ToString(row[_ResourceID]));

                if (found.Length > 0)
                {
                    found[0].Delete();
                }
            }

            // AcceptChanges removes the deleted rows from the table. Pending changes made to this
            // table elsewhere are committed too.
            _reasonsAndResources.Tables[_AppointmentResourceTable].AcceptChanges();
        }

        private void BindLocationsData()
        {
            _generalControl.LocationsComboBox.DisplayMember = _LocationDisplay;
            _generalControl.LocationsComboBox.ValueMember = _LocationID;
            _generalControl.LocationsComboBox.DataSource = _locations;
        }

        private void BindStatusesData()
        {
            _generalControl.ConfirmationStatusComboBox.DisplayMember = _StatusDisplay;
            _generalControl.ConfirmationStatusComboBox.ValueMember = _StatusCode;
            _generalControl.ConfirmationStatusComboBox.DataSource = _statuses;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Makes the grid's current row the only primary reason. Position below 0 means the grid
        /// has no current row, so nothing happens.
        /// </summary>
        private void Event_Reasons_SetDefault_Click(object sender, EventArgs e)
        {
            if (_generalControl.ReasonsGrid.BindingManager.Position < 0)
            {
                return;
            }

            DataRowView selRow = _generalControl.ReasonsGrid.BindingManager.Current as DataRowView;
            int selAppointmentToAppointmentReasonID = Convert.ToInt32(selRow[_AppointmentToAppointmentReasonID]);

            selRow[_PrimaryAppointment] = 1;
            selRow.EndEdit();

            // Clears the flag on every other row that still has it, so only one primary remains.
            // Rows whose flag is already 0 are left unedited.
            foreach (DataRowView row in _reasonsSelected)
            {
                if (Convert.ToInt32(row[_AppointmentToAppointmentReasonID]) != selAppointmentToAppointmentReasonID &&
                    Convert.ToInt32(row[_PrimaryAppointment]) != 0)
                {
                    row[_PrimaryAppointment] = 0;
                    row.EndEdit();
                }
            }
        }

        private void Event_Cancel_Click(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, e);
            }
        }

        /// <summary>
        /// Pushes all control values into the rows. Recurrence comes first because it can rewrite
        /// the start and end in both the row and the General pickers. PrepareDataForSave then
        /// copies the General time pickers into the row. Finally it ends the pending row edits. The
        /// recurrence view must be non-null even when the appointment does not recur.
        /// </summary>
        public void SaveAppointment()
        {
            PrepareRecurrenceDataForSave();
            PrepareDataForSave();

            //FB36124
            if (_generalControl.ConfirmationStatusComboBox.Text.Equals("no-show", StringComparison.OrdinalIgnoreCase) || _generalControl.ConfirmationStatusComboBox.Text.Equals("cancelled", StringComparison.OrdinalIgnoreCase))
            {
                 // Only for a confirmation status shown as no-show or cancelled, matched
                 // case-insensitively, and only when the practice has this feature setting
                 // enabled. Negated partner and customer checks, a check on the selected
                 // resources, and a check on whether the dialog was already shown are combined by
                 // EvalConditions. A true result opens the dialog with Show, which does not wait
                 // for it to close.
                 var darkFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-db-upsell");
                 if (darkFeatureEnabled)
                 {
                     var showUpsell = new[]
                         {
                             !UpsellConditions.IsQuestPartner(), !UpsellConditions.IsPracticeFusionPartner(),
                             !UpsellConditions.IsDigiChartPartner(), !UpsellConditions.IsWebPTPartner(),
                             !UpsellConditions.IsBilcoCustomer(),
                             !UpsellConditions.AnyProviderWithWellaLix(_resourcesSelected.Table.Rows),
                             !UpsellConditions.HasUpsellDialogBeenShown()
                         }.EvalConditions();

                     if (showUpsell)
                     {
                         // show new upsell
                         var dlg = new UpsellDialog(new WellalixBrowserTask("http://ads.vendor.example/documents/ads/wellalix/wellalix-no-show.html", _practiceID));
                         dlg.Show();
                     }
                 }
            }

            // now end the current edits
            _appointment[0].EndEdit();

            // The recurrence row is ended only for recurring appointments. Non-recurring
            // appointments have no rows after AppointmentRecurrenceDataSource cleared them.
            if (_recurringAppointment)
            {
                _appointmentRecurrence[0].EndEdit();
            }
        }

        private void Event_Save_Click(object sender, EventArgs e)
        {
            if (Save != null)
            {
                Save(this, e);
            }
        }

        /// <summary>
        /// After the user confirms, raises RecurrenceRemoved before the UI leaves recurring mode.
        /// Subscribers therefore run while the Recurrence tab and the IsRecurring flag are still
        /// set.
        /// </summary>
        private void Event_RemoveRecurring_Click(object sender, EventArgs e)
        {
            // confirm remove recurrence
            if (DialogResult.Yes != MessageBoxHelper.ShowQuestion(_ConfirmRemoveRecurrence))
            {
                return;
            }

            if (RecurrenceRemoved != null)
            {
                RecurrenceRemoved(this, e);
            }

            ToggleRecurringAppointment(false);
        }

        /// <summary>
        /// Copies the General tab controls into row 0 of the appointment view. When the appointment
        /// type changed, it first clears the fields that belong only to the old type.
        /// </summary>
        private void PrepareDataForSave()
        {
            DataRowView row = _appointment[0];

            // AppointmentType
            string appointmentType = Convert.ToString(row["AppointmentType"]);
            // Runs only when the stored type differs from the radio buttons. Pending bound edits
            // are committed first, so they cannot be applied after the clearing below.
            if ((appointmentType == "P" && !_generalControl.PatientAppointment) ||
                (appointmentType == "O" && _generalControl.PatientAppointment))
            {
                // apointment type changed, end all the current edits
                BindingContext[_appointment].EndCurrentEdit();
                row["AppointmentType"] = _generalControl.PatientAppointment ? "P" : "O";

                // For a patient appointment the free-text subject is cleared. For any other
                // appointment, patient, case and authorization data are cleared and every selected
                // reason is deleted.
                if (_generalControl.PatientAppointment)
                {
                    // remove subject
                    row["Subject"] = DBNull.Value;
                }
                else
                {
                    // remove reasons and cleaardown demographics for the patient
                    row["PatientID"] = DBNull.Value;
                    row["PatientPrefix"] = DBNull.Value;
                    row["PatientFirstName"] = DBNull.Value;
                    row["PatientMiddleName"] = DBNull.Value;
                    row["PatientLastName"] = DBNull.Value;
                    row["PatientSuffix"] = DBNull.Value;
                    row["PatientCaseID"] = DBNull.Value;
                    row["PatientCaseName"] = DBNull.Value;
                    row["InsurancePolicyAuthorizationID"] = DBNull.Value;

                    // now remove all the reasons selected currently
                    for (int i = _reasonsSelected.Count - 1; i >= 0; i--)
                    {
                        // Deleting from the end keeps the lower indices valid, because each delete
                        // removes a row from the view and shifts the rows after it.
                        _reasonsSelected[i].Delete();
                    }
                }
            }

            // The subject text is saved only for appointments of the other type.
            if (!_generalControl.PatientAppointment)
            {
                // subject
                row["Subject"] = _generalControl.SubjectText.Text;
            }

            // start and end times
            row["StartDate"] = _generalControl.StartTimePicker.Date;
            // Start and end come from the time pickers, not the date pickers.
            row["EndDate"] = _generalControl.EndTimePicker.Date;

            // Confirmation Status
            row[_StatusCode] = _generalControl.ConfirmationStatusComboBox.SelectedValue == null ? DBNull.Value : _generalControl.ConfirmationStatusComboBox.SelectedValue;

            // Location ID
            row[_LocationID] = _generalControl.LocationsComboBox.SelectedValue == null ? DBNull.Value : _generalControl.LocationsComboBox.SelectedValue;

            // notes
            row["Notes"] = _generalControl.NotesText.Text;

            // All Day
            if (Convert.ToBoolean(row["AllDay"]))
            {
                // For all-day appointments both General date pickers are set to midnight on the
                // start's date. Only the pickers change here, and the row keeps the times written
                // above.
                DateTime temp = Convert.ToDateTime(row["StartDate"]);
                _generalControl.StartDatePicker.ObjectValue = new DateTime(temp.Year, temp.Month, temp.Day);
                _generalControl.EndDatePicker.ObjectValue = _generalControl.StartDatePicker.ObjectValue;
            }

            // CalendarDate is written only when the view's table has that column.
            if (row.DataView.Table.Columns.Contains("CalendarDate"))
            {
                row["CalendarDate"] = _generalControl.StartTimePicker.Date;
            }
        }

        /// <summary>
        /// Rebuilds row 0 of the recurrence view from the Recurrence tab. Every column is set to
        /// DBNull first, so values from a previously chosen pattern or range do not survive. Only
        /// the fields of the checked pattern and range are then written. It does nothing when the
        /// view is empty.
        /// </summary>
        private void PrepareRecurrenceDataForSave()
        {
            if (_appointmentRecurrence.Count > 0)
            {
                DataRowView recurrenceRow = _appointmentRecurrence[0];

                for (int i = 0; i < recurrenceRow.Row.Table.Columns.Count; i++)
                {
                    recurrenceRow[i] = DBNull.Value;
                }

                // AppointmentID
                recurrenceRow["AppointmentID"] = _appointmentID;

                // Recurring types
                recurrenceRow["Type"] = _recurrenceControl.Type;

                // Daily saves the day count only for the every-X-days variant. Text that does not
                // parse becomes DBNull through ParseNumeric.
                if (_recurrenceControl.Daily.Checked)
                {
                    // Daily
                    recurrenceRow["DailyType"] = _recurrenceControl.DailyType;

                    if (_recurrenceControl.DailyEveryXDays.Checked)
                    {
                        recurrenceRow["DailyNumDays"] = ParseNumeric(_recurrenceControl.DailyNumDays);
                    }
                }
                else if (_recurrenceControl.Weekly.Checked)
                {
                    // Weekly
                    recurrenceRow["WeeklyNumWeeks"] = ParseNumeric(_recurrenceControl.WeeklyNumWeeks);
                    recurrenceRow["WeeklyOnSunday"] = _recurrenceControl.WeeklySunday.Checked;
                    recurrenceRow["WeeklyOnMonday"] = _recurrenceControl.WeeklyMonday.Checked;
                    recurrenceRow["WeeklyOnTuesday"] = _recurrenceControl.WeeklyTuesday.Checked;
                    recurrenceRow["WeeklyOnWednesday"] = _recurrenceControl.WeeklyWednesday.Checked;
                    recurrenceRow["WeeklyOnThursday"] = _recurrenceControl.WeeklyThursday.Checked;
                    recurrenceRow["WeeklyOnFriday"] = _recurrenceControl.WeeklyFriday.Checked;
                    recurrenceRow["WeeklyOnSaturday"] = _recurrenceControl.WeeklySaturday.Checked;
                }
                else if (_recurrenceControl.Monthly.Checked)
                {
                    // Monthly
                    recurrenceRow["MonthlyType"] = _recurrenceControl.MonthlyType;

                    // The month count comes from a different text box for each monthly variant,
                    // but it is saved to the same column.
                    if (_recurrenceControl.MonthlyDayXOfMonth.Checked)
                    {
                        recurrenceRow["MonthlyDayOfMonth"] = ParseNumeric(_recurrenceControl.MonthlyDayOfMonth);
                        recurrenceRow["MonthlyNumMonths"] = ParseNumeric(_recurrenceControl.MonthlyNumMonths);
                    }
                    else if (_recurrenceControl.MonthlyDayTypeOfMonth.Checked)
                    {
                        recurrenceRow["MonthlyWeekTypeOfMonth"] = _recurrenceControl.MonthlyWeekTypeOfMonth.SelectedValue;
                        recurrenceRow["MonthlyTypeOfDay"] = _recurrenceControl.MonthlyTypeOfDay.SelectedValue;
                        recurrenceRow["MonthlyNumMonths"] = ParseNumeric(_recurrenceControl.MonthlyNumMonths2);
                    }
                }
                else if (_recurrenceControl.Yearly.Checked)
                {
                    // Yearly
                    recurrenceRow["YearlyType"] = _recurrenceControl.YearlyType;

                    // With neither yearly radio checked, only YearlyType is saved.
                    if (_recurrenceControl.YearlyDayOfYear.Checked)
                    {
                        recurrenceRow["YearlyMonth"] = _recurrenceControl.YearlyMonth.SelectedValue;
                        recurrenceRow["YearlyDayOfMonth"] = ParseNumeric(_recurrenceControl.YearlyDayOfMonth);
                    }
                    else if (_recurrenceControl.YearlyTypeOfDay.Checked)
                    {
                        recurrenceRow["YearlyTypeOfDay"] = _recurrenceControl.YearlyDayOfWeek.SelectedValue;
                        recurrenceRow["YearlyDayTypeOfMonth"] = _recurrenceControl.YearlyWeekTypeOfMonth.SelectedValue;
                        recurrenceRow["YearlyMonth"] = _recurrenceControl.YearlyMonth2.SelectedValue;
                    }
                }

                // Range
                recurrenceRow["RangeType"] = _recurrenceControl.RangeType;

                // End-after saves both the occurrence count and the end date. End-by saves only
                // the date. With neither checked, both range columns stay DBNull.
                if (_recurrenceControl.EndAfter.Checked)
                {
                    recurrenceRow["RangeEndOccurrences"] = ParseNumeric(_recurrenceControl.Occurrences);
                    recurrenceRow["RangeEndDate"] = _recurrenceControl.RecurrenceEndDatePicker.ObjectValue;
                }
                else if (_recurrenceControl.EndBy.Checked)
                {
                    recurrenceRow["RangeEndDate"] = _recurrenceControl.RecurrenceEndDatePicker.ObjectValue;
                }

                // The row's fields are committed before the date helper reads them.
                recurrenceRow.EndEdit();

                // start date, end date, start time, end time
                PrepareRecurrenceDataStartAndEndDates();
            }
        }

        /// <summary>
        /// Uses the recurrence row to derive the first occurrence and the range end. It builds the
        /// start from that date and the start time, and the end from the same date and the end
        /// time. It then writes both into the appointment row and into the pickers on both tabs.
        /// </summary>
        private void PrepareRecurrenceDataStartAndEndDates()
        {
            if (_appointmentRecurrence.Count > 0)
            {
                DataRow recurrenceRow = _appointmentRecurrence[0].Row;

                // The picker's start date is replaced by the date AppointmentHelper computes from
                // the current value and the recurrence row. The end-date calculation below uses
                // this adjusted start.
                _recurrenceControl.StartDatePicker.ObjectValue =
                    AppointmentHelper.GetStartDateFromRecurrence((DateTime)_recurrenceControl.StartDatePicker.ObjectValue, recurrenceRow);

                _recurrenceControl.RecurrenceEndDatePicker.ObjectValue =
                    AppointmentHelper.GetEndDateFromOccurrences((DateTime)_recurrenceControl.StartDatePicker.ObjectValue,
                                                                (DateTime)_recurrenceControl.RecurrenceEndDatePicker.ObjectValue, recurrenceRow);

                DateTime startDt = (DateTime)_recurrenceControl.StartDatePicker.ObjectValue;
                // Seconds are dropped. A start date with a 9:30 start time gives 9:30:00 on that
                // date.
                DateTime start = new DateTime(startDt.Year, ((DateTime)_recurrenceControl.StartDatePicker.ObjectValue).Month, ((DateTime)_recurrenceControl.StartDatePicker.ObjectValue).Day,
                    _recurrenceControl.StartTimePicker.Date.Hour, _recurrenceControl.StartTimePicker.Date.Minute, 0);

                DateTime dTip = start;
                DateTime end = new DateTime(dTip.Year, dTip.Month, dTip.Day, _recurrenceControl.EndTimePicker.Date.Hour,
                    _recurrenceControl.EndTimePicker.Date.Minute, 0);

                // A 22:00 start with a 01:00 end triggers the question, and Yes gives 01:00 on the
                // next day. A 10:45 start with a 10:15 end has the same hour and is not asked
                // about, so the end stays earlier than the start.
                if (start > end && start.Hour > end.Hour &&
                    DialogResult.Yes == MessageBoxHelper.ShowQuestion(_ConfirmUserRecurrenceEndDate))
                {
                    end = end.AddDays(1d);
                }

                _appointment[0]["StartDate"] = start;
                _appointment[0]["EndDate"] = end;

                _generalControl.StartDatePicker.ObjectValue = start;
                _generalControl.StartTimePicker.Date = start;

                _generalControl.EndDatePicker.ObjectValue = end;
                _generalControl.EndTimePicker.Date = end;

                _recurrenceControl.StartDatePicker.ObjectValue = start;
                _recurrenceControl.StartTimePicker.Date = start;

                _recurrenceControl.EndTimePicker.Date = end;

                // The range end date is written back only for end-after and end-by ranges, because
                // it may have been recalculated above.
                if (_recurrenceControl.EndAfter.Checked || _recurrenceControl.EndBy.Checked)
                {
                    recurrenceRow["RangeEndDate"] = _recurrenceControl.RecurrenceEndDatePicker.ObjectValue;
                }
            }
        }

        /// <summary>
        /// Commits pending bound edits before subscribers react, so they see the row with the
        /// latest typed values. The authorization and case buttons do the same.
        /// </summary>
        private void Event_PatientButton_Click(object sender, System.EventArgs e)
        {
            // end current edits
            BindingContext[_appointment].EndCurrentEdit();

            if (PatientClick != null)
            {
                PatientClick(this, e);
            }
        }

        private void Event_PatientText_Clicked(object sender, EventArgs e)
        {
            if (this.PatientDetailClick != null)
                this.PatientDetailClick(this, e);
        }
        private void Event_PatientText_Remove(object sender, EventArgs e)
        {
            if (PatientRemove != null)
            {
                PatientRemove(this, e);
            }
        }
        /// <summary>
        /// Translates the text box's validation into a LookupEventArgs. If nobody subscribes, the
        /// validation arguments are left unchanged.
        /// </summary>
        private void Event_PatientText_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            if (PatientValidate != null)
            {
                LookupEventArgs lookupEvt = new LookupEventArgs(arg.Text);
                PatientValidate(this, lookupEvt);
                arg.Response = lookupEvt.Response;
                arg.Text = lookupEvt.Data;
            }
        }

        /// <summary>
        /// The setter reads the first //grid/columns element of the document as the grid's column
        /// layout. It needs a non-null document. A document without that element sets the columns
        /// to null.
        /// </summary>
        public XmlDocument ReasonsGridSetupData
        {
            get
            {
                return _reasonsGridSetupData;
            }
            set
            {
                _reasonsGridSetupData = value;
                _generalControl.ReasonsGrid.Columns = _reasonsGridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
            }
        }

        public XmlDocument ResourcesGridSetupData
        {
            get
            {
                return _resourcesGridSetupData;
            }
            set
            {
                _resourcesGridSetupData = value;
                _generalControl.ResourcesGrid.Columns = _resourcesGridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
            }
        }

        public XmlDocument ReasonsComboBoxSetupData
        {
            get
            {
                return _generalControl.ReasonsComboBox.ColumnSetup;
            }
            set
            {
                _generalControl.ReasonsComboBox.ColumnSetup = value;
            }
        }

        /// <summary>
        /// Adds the reason selected in the combo to the appointment and pushes the end time out by
        /// its default duration. It also adds the reason's default resources and resets the combo
        /// to the placeholder, which disables the Add button again. With the end at 10:00 and a
        /// 30-minute reason, the end becomes 10:30.
        /// </summary>
        private void Event_ReasonsAddButton_Click(object sender, System.EventArgs e)
        {
            DataRowView newRow = _reasonsSelected.AddNew();
            DataRowView reasonRow = _generalControl.ReasonsComboBox.SelectedItem as DataRowView;

            newRow["PracticeID"] = _practiceID;
            newRow["AppointmentID"] = _appointmentID;
            newRow["AppointmentReasonID"] = reasonRow["AppointmentReasonID"];
            newRow["Name"] = reasonRow["Name"];
            newRow["DefaultDurationMinutes"] = reasonRow["DefaultDurationMinutes"];
            newRow["DefaultColorCode"] = reasonRow["DefaultColorCode"];
            // Count already includes the new row, so the first reason added gets 1 and becomes
            // primary, and later ones get 0.
            newRow[_PrimaryAppointment] = _reasonsSelected.Count == 1 ? 1 : 0;

            newRow.EndEdit();

            _generalControl.ReasonsGrid.RefreshRows();

            AddMinutesToEndTime(Convert.ToInt32(reasonRow["DefaultDurationMinutes"]));

            // now add in any resources related to the reason row
            AddResourcesBasedOnReason(reasonRow);

            // reset back to display first element in combo box
            _generalControl.ReasonsComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Adds every default resource linked to the reason whose first detail row is still
        /// present. Deleting that detail afterwards makes a second reason with the same default
        /// skip it, because the RowState check then sees Deleted.
        /// </summary>
        private void AddResourcesBasedOnReason(DataRowView reasonRow)
        {
            DataRow[] resources =
                reasonRow.Row.GetChildRows(_AppointmentDefaultReasonToResourceRelationship);

            DataRow[] details;

            foreach (DataRow resource in resources)
            {
                details = resource.GetChildRows(_AppointmentResourceToResourceDetailRelationship);

                // This condition check, check first if appoitment resource is already added, then if we found in our table
                // at that appoitment resource and if it isn't deleted. 
                if (details.Length > 0 && details[0].RowState != DataRowState.Deleted)
                {
                    AddSelectedResource(resource, Convert.ToString(details[0]["Name"]));
                    details[0].Delete();
                }
            }
        }

        /// <summary>
        /// SelectedItem is assumed to be a row view. The Add button is enabled only when the combo
        /// is off the placeholder.
        /// </summary>
        private void Event_ResourcesAddButton_Click(object sender, System.EventArgs e)
        {
            DataRowView resourceRow = _generalControl.ResourcesComboBox.SelectedItem as DataRowView;

            AddResourceFromCombobox(resourceRow.Row);
        }

        /// <summary>
        /// Adds a resource by type and ID when it is still among the combo options. A resource that
        /// is already selected has been removed from the table and is not found, so nothing is
        /// added twice.
        /// </summary>
        public void AddDefaultResource(int appointmentResourceTypeID, int resourceID, string name)
        {
            var resStr = String.Format("{0} = {1} AND {2} = {3}",
                _AppointmentResourceTypeID, appointmentResourceTypeID, _ResourceID, resourceID);
            var matchingResource = _reasonsAndResources.Tables[_AppointmentResourceTable].Select(resStr);

            if (matchingResource.Length == 0)
            {
                // resource is not in the pull down
                return;
            }

            AddResourceFromCombobox(matchingResource[0]);
        }

        /// <summary>
        /// Moves a resource row from the combo options into the selected resources. The deletion is
        /// accepted at once, so the row leaves the table and the combo. The combo then returns to
        /// the placeholder.
        /// </summary>
        private void AddResourceFromCombobox(DataRow resourceRow)
        {
            AddSelectedResource(resourceRow, Convert.ToString(resourceRow["Name"]));

            // remove resource from resources combobox
            resourceRow.Delete();
            _reasonsAndResources.Tables[_AppointmentResourceTable].AcceptChanges();

            // reset back to display first element in combo box
            _generalControl.ResourcesComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Appends a selected-resource row stamped with this practice and appointment. The name is
        /// passed in, because callers take it either from the resource row or from a detail row.
        /// </summary>
        private void AddSelectedResource(DataRow resourceRow, string name)
        {
            DataRowView newRow = _resourcesSelected.AddNew();

            newRow["PracticeID"] = _practiceID;
            newRow["AppointmentID"] = _appointmentID;
            newRow[_AppointmentResourceTypeID] = resourceRow[_AppointmentResourceTypeID];
            newRow[_ResourceID] = resourceRow[_ResourceID];
            newRow["Name"] = name;
            newRow[_DefaultEncounterTemplateID] = resourceRow[_DefaultEncounterTemplateID];

            newRow.EndEdit();
        }

        /// <summary>
        /// Removes the current reason after confirmation. The end time is pulled back by the
        /// reason's default duration. If the removed reason was primary, the first remaining reason
        /// becomes primary. Removing a 30-minute primary reason from a list that also holds a
        /// 15-minute reason moves the end back 30 minutes and makes the 15-minute reason primary.
        /// </summary>
        private void Event_ReasonsGrid_Delete(object sender, System.EventArgs e)
        {
            if (_generalControl.ReasonsGrid.BindingManager.Position < 0)
            {
                return;
            }

            DataRowView row = _generalControl.ReasonsGrid.BindingManager.Current as DataRowView;

            if (DialogResult.Yes != MessageBoxHelper.ShowQuestion(string.Format(_ConfirmDelete, Convert.ToString(row["Name"]))))
            {
                return;
            }

            AddMinutesToEndTime(Convert.ToInt32(row["DefaultDurationMinutes"]) * -1);

            // The primary flag is read before the delete, because the row view cannot be read
            // afterwards.
            bool primary = Convert.ToBoolean(row[_PrimaryAppointment]);

            row.Delete();

            if (primary && _reasonsSelected.Count > 0)
            {
                _reasonsSelected[0][_PrimaryAppointment] = 1;
                _reasonsSelected[0].EndEdit();
            }
        }

        /// <summary>
        /// Removes the current resource after confirmation and first puts a matching row back into
        /// the combo options. The new row gets sort value 1, so it sorts among the real resources
        /// after the placeholder.
        /// </summary>
        private void Event_ResourcesGrid_Delete(object sender, System.EventArgs e)
        {
            if (_generalControl.ResourcesGrid.BindingManager.Position < 0)
            {
                return;
            }

            DataRowView row = _generalControl.ResourcesGrid.BindingManager.Current as DataRowView;
            if (DialogResult.Yes != MessageBoxHelper.ShowQuestion(string.Format(_ConfirmDelete, Convert.ToString(row["Name"]))))
            {
                return;
            }

            // The added row stays in the Added state, which the combo's current-rows view shows.
            // No AcceptChanges is needed.
            DataRow rerun = _reasonsAndResources.Tables[_AppointmentResourceTable].NewRow();

            rerun["Name"] = row["Name"];
            rerun[_AppointmentResourceTypeID] = row[_AppointmentResourceTypeID];
            rerun[_ResourceID] = row[_ResourceID];
            rerun[_ResourceDataSortColumn] = _ResourceDataSort;
            rerun[_DefaultEncounterTemplateID] = row[_DefaultEncounterTemplateID];
            _reasonsAndResources.Tables[_AppointmentResourceTable].Rows.Add(rerun);

            row.Delete();
        }

        private void Event_AuthorizationButton_Click(object sender, System.EventArgs e)
        {
            // end current edits
            BindingContext[_appointment].EndCurrentEdit();

            // let's hope the host modal shows first, this works :P
            if (AuthorizationClick != null)
            {
                AuthorizationClick(this, e);
            }
        }

        private void Event_Authorization_Remove(object sender, System.EventArgs e)
        {
            if (AuthorizationRemove != null)
            {
                AuthorizationRemove(this, e);
            }
        }

        private void Event_CaseButton_Click(object sender, System.EventArgs e)
        {
            // end current edits
            BindingContext[_appointment].EndCurrentEdit();

            // let's hope the host modal shows first, this works :P
            if (CaseClick != null)
            {
                CaseClick(this, e);
            }
        }

        private void Event_CaseDetail_Clicked(object sender, EventArgs e)
        {
            if (CaseDetailClick != null)
            {
                CaseDetailClick(this, e);
            }
        }

        private void Event_Case_Remove(object sender, System.EventArgs e)
        {
            if (CaseRemove != null)
            {
                CaseRemove(this, e);
            }
        }

        /// <summary>
        /// Runs RecalculateEndDate only after the user confirms.
        /// </summary>
        private void Event_RecalculateButton_Click(object sender, System.EventArgs e)
        {
            // confirm recalculation
            if (DialogResult.Yes != MessageBoxHelper.ShowQuestion(_ConfirmRecalculate))
            {
                return;
            }

            RecalculateEndDate();
        }

        /// <summary>
        /// Ignores the click when the sender is not a Button, when the button has no text, or when
        /// nobody subscribes. The button text is then passed on as the event's sender.
        /// </summary>
        private void Event_CheckEligibility_Click(object sender, EventArgs e)
        {
            // Run Eligibility Profile report or check Eligibility

            var button = sender as Button;
            if (button == null)
            {
                return;
            }

            var buttonText = button.Text;
            if (string.IsNullOrEmpty(buttonText))
            {
                return;
            }

            if (this.CheckEligibilityClick == null)
            {
                return;
            }

            this.CheckEligibilityClick(buttonText, e);
        }

        /// <summary>
        /// Passes the button as sender and null event arguments, so subscribers must not read the
        /// arguments.
        /// </summary>
        private void CollectPatientPayment_Click(object sender, EventArgs e)
        {
            if (CollectPatientPayment != null)
            {
                CollectPatientPayment(sender, null);
            }
        }

        #endregion

        #region Support Functions

        /// <summary>
        /// Sets the end to the start plus the sum of all selected reason durations. With a 9:00
        /// start and reasons of 30 and 15 minutes, the end becomes 9:45.
        /// </summary>
        private void RecalculateEndDate()
        {
            int numMinutes = 0;
            foreach (DataRowView row in _reasonsSelected)
            {
                numMinutes += Convert.ToInt32(row["DefaultDurationMinutes"]);
            }

            UpdateEndTime(Convert.ToDateTime(_generalControl.StartDatePicker.ObjectValue).AddMinutes(numMinutes));
        }

        /// <summary>
        /// Shifts the current end by the given minutes, which may be negative. An end of 10:30 with
        /// -30 gives 10:00.
        /// </summary>
        private void AddMinutesToEndTime(int minutes)
        {
            UpdateEndTime(Convert.ToDateTime(_generalControl.EndDatePicker.ObjectValue).AddMinutes(minutes));
        }

        /// <summary>
        /// Writes the new end into the row and the end date picker, then links the end time picker
        /// to that date picker again.
        /// </summary>
        private void UpdateEndTime(DateTime newDateTime)
        {
            _appointment[0]["EndDate"] = newDateTime;
            _generalControl.EndDatePicker.ObjectValue = newDateTime;
            _generalControl.EndTimePicker.DatePicker = _generalControl.EndDatePicker;
        }

        /// <summary>
        /// A right-click shows the menu at the click point, given in the grid's own coordinates.
        /// </summary>
        private void Event_ReasonsGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _reasonsContextMenu.Show(sender as Control, new Point(e.X, e.Y));
            }
        }

        private void Event_ResourcesGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _resourcesContextMenu.Show(sender as Control, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Index 0 is the placeholder row, so the Add button is enabled only when a real reason is
        /// selected.
        /// </summary>
        private void Event_ReasonsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // check if reason has been selected in combobox
            _generalControl.ReasonsAddButton.Enabled = _generalControl.ReasonsComboBox.SelectedIndex != 0;
        }

        private void Event_ResourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // check if resource has been selected in combobox
            _generalControl.ResourcesAddButton.Enabled = _generalControl.ResourcesComboBox.SelectedIndex != 0;
        }

        /// <summary>
        /// Raises RecurrenceAdded first, so subscribers run before the recurrence view is read. It
        /// then switches to recurring mode on the Recurrence tab and fills that tab's defaults from
        /// the start date.
        /// </summary>
        private void Event_RecurrenceButton_Click(object sender, EventArgs e)
        {
            if (RecurrenceAdded != null)
            {
                RecurrenceAdded(this, e);
            }

            // move to recurring tab
            ToggleRecurringAppointment(true);
            UpdateRecurrenceUIFromStartDate();
        }

        /// <summary>
        /// On a switch to General while recurring, it saves the Recurrence tab into the recurrence
        /// row and refreshes the description. That save also writes the start and end into the
        /// General pickers. On any other tab selection, it copies the General start date, start
        /// time and end time into the Recurrence pickers. SelectTabPage is raised last.
        /// </summary>
        private void Event_Tabs_TabIndexChanged(object sender, EventArgs e)
        {
            // prepare for recurring appointment data save
            if (_tabs.SelectedTab.Title == _GENERAL_TAB_ && _recurringAppointment)
            {
                PrepareRecurrenceDataForSave();
                UpdateRecurrenceDescription();
            }
            else
            {
                _recurrenceControl.StartDatePicker.ObjectValue = _generalControl.StartDatePicker.ObjectValue;
                _recurrenceControl.StartTimePicker.Date = _generalControl.StartTimePicker.Date;
                _recurrenceControl.EndTimePicker.Date = _generalControl.EndTimePicker.Date;
            }

            if (SelectTabPage != null)
            {
                SelectTabPage(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// CheckedChanged also fires on the radio button that was unchecked. Only the newly checked
        /// one fills the defaults and rewrites the recurrence row.
        /// </summary>
        private void Event_RecurrenceControl_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                // update
                UpdateRecurrenceUIFromStartDate();
                PrepareRecurrenceDataForSave();
            }
        }

        /// <summary>
        /// The alert panel follows the radio button that raised the event. It is visible only when
        /// that button is checked and an alert message is set.
        /// </summary>
        private void Event_PatientAppointmentType_Changed(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            _alertMessagePanel.Visible = radioButton.Checked && _alertMessagePanel.Message != "";

            if (SelectAppointmentType != null)
            {
                SelectAppointmentType(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ignored until the appointment data has loaded. The new General start date is combined
        /// with the General start time into StartDate. If the start now falls on a different day
        /// from the end, the end moves to the start's day and keeps its time.
        /// </summary>
        private void Event_StartDatePicker_ObjectValueChanged(object sender, System.EventArgs e)
        {
            if (_appointmentDataLoaded)
            {
                // set start date time
                DateTime startDate = Convert.ToDateTime(_generalControl.StartDatePicker.ObjectValue);
                DateTime endDate = Convert.ToDateTime(_generalControl.EndDatePicker.ObjectValue);

                DateTime time = _generalControl.StartTimePicker.Date;
                _appointment[0]["StartDate"] = new DateTime(startDate.Year, startDate.Month, startDate.Day, time.Hour, time.Minute, time.Second);

                // if there is a date change, move the end date and time, plus move StartTimePicker and EndTimePicker on the Recurring tab
                if (startDate.Date != endDate.Date)
                {
                    // With a start moved to the next day at 9:00 and the end still at 10:00 on the
                    // old day, the end becomes 10:00 on the start's new day.
                    UpdateEndTime(new DateTime(startDate.Year, startDate.Month, startDate.Day, endDate.Hour, endDate.Minute, endDate.Second));
                }
            }
        }

        /// <summary>
        /// Returns the trimmed text as an int. For text that is empty, not a number, or out of int
        /// range, it blanks the text box and returns DBNull. For example, " 12 " gives 12, and
        /// "abc" gives DBNull.
        /// </summary>
        private object ParseNumeric(TextBox textbox)
        {
            try
            {
                return int.Parse(textbox.Text.Trim());
            }
            catch
            {
                textbox.Text = "";
                return DBNull.Value;
            }
        }

        private void PrintTabbedControlsInfo(Control parent, bool isTopControl)
        {
            try
            {
                foreach (Control chldCtrl in parent.Controls)
                {
                    this.PrintTabbedControlsInfo(chldCtrl, false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves keyboard focus to the requested General tab control. None and any other value
        /// leave focus where it is.
        /// </summary>
        public void SetFocusToControl(FocusedControl _controlToSetFocus)
        {                        
            PrintTabbedControlsInfo(this, true);
            switch (_controlToSetFocus)
            {
                case FocusedControl.AuthorizationButton:
                    _generalControl.AuthorizationButton.Focus();
                    break;
                case FocusedControl.LocationsComboBox:
                    _generalControl.LocationsComboBox.Focus();
                    break;
                case FocusedControl.StartDatePicker:
                    _generalControl.StartDatePicker.Focus();
                    break;
            }
        }

        /// <summary>
        /// Returns the title of the selected tab, which is one of the tab title constants.
        /// </summary>
        public string GetTabPageTitle()
        {
            return _tabs.SelectedTab.Title;
        }

        /// <summary>
        /// Maps an eligibility status to the colour, text, icon and visibility of the status label.
        /// Null hides it, and values outside the listed cases throw. The leading spaces in the
        /// texts sit beside the icon, which the constructor aligned to the middle left. The button
        /// panel is refreshed afterwards so the change is repainted.
        /// </summary>
        private void ApplyEligibilityStatusToEligibilityLabel(Button button, EligibilityStatus? status)
        {
            var color = default(Color);
            string text;

            Image image;
            bool visible;
            switch (status)
            {
                case EligibilityStatus.Eligible:
                    color = Color.Green;
                    text = "     Patient is eligible";
                    image = Properties.Resources.Eligibility_Eligible;
                    visible = true;
                    break;
                case EligibilityStatus.Ineligible:
                    color = Color.Red;
                    text = "     Patient is ineligible";
                    image = Properties.Resources.Eligibility_Ineligible;
                    visible = true;
                    break;
                case EligibilityStatus.SelfPay:
                    color = Color.Green;
                    text = "     Patient self-pays";
                    image = Properties.Resources.Eligibility_SelfPay;
                    visible = true;
                    break;
                case EligibilityStatus.Unknown:
                    color = Color.Peru;
                    text = "     Eligibility is unknown";
                    image = Properties.Resources.Eligibility_Unknown;
                    visible = true;
                    break;
                case EligibilityStatus.MultipleStatus:
                    color = Color.Black;
                    text = "View Eligibility Report";
                    image = null;
                    visible = true;
                    break;
                case null:
                    color = Color.Transparent;
                    text = string.Empty;
                    image = null;
                    visible = false;
                    break;
                default:
                    throw new NotImplementedException("Unexpected EligibilityStatus: " + status);
            }

            button.ForeColor = color;
            button.Text = text;
            button.Image = image;
            button.Visible = visible;

            _buttonPanel.Refresh();
        }

        /// <summary>
        /// Sets the action button's text from the status and always makes it visible. Unknown,
        /// SelfPay and null read "Check Eligibility". Eligible, Ineligible and MultipleStatus read
        /// "Show Eligibility Report". Any other value throws.
        /// </summary>
        private void ApplyEligibilityStatusToEligibilityButton(Button button, EligibilityStatus? status)
        {
            var verbiage = default(string);

            switch (status)
            {
                case EligibilityStatus.Unknown:
                case EligibilityStatus.SelfPay:
                    verbiage = "Check Eligibility";
                    break;
                case EligibilityStatus.Eligible:
                case EligibilityStatus.Ineligible:
                case EligibilityStatus.MultipleStatus:
                    verbiage = "Show Eligibility Report";
                    break;
                case null:
                    verbiage = "Check Eligibility";
                    break;
                default:
                    throw new NotImplementedException("Unexpected EligibilityStatus: " + status);
            }

            button.Text = verbiage;
            // The button is disabled only for SelfPay. Null, and every other status that reaches
            // this line, leaves it enabled.
            button.Enabled = status != EligibilityStatus.SelfPay || status == null;
            button.Visible = true;

            _buttonPanel.Refresh();
        }

        #endregion
    }
}
