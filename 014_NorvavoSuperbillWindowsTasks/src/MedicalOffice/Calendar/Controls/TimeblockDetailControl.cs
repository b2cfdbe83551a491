/*
 * Edits one timeblock in a tabbed form. The General tab is always present. The Recurrence,
 * Permitted Locations and Permitted Reasons tabs are added and removed as the user turns
 * recurrence and the do-not-schedule option on and off. A caller assigns DataViews through the
 * data-source properties, and each setter binds its view to the child editors. The location and
 * reason setters also remove from each combobox any item already listed in its grid, so an ID sits
 * in only one of the two places. Adding and deleting grid rows then moves rows between the
 * combobox tables and the grid views. Save and Cancel only raise events, while SaveTimeBlockDetail
 * writes the do-not-schedule flag, the rebuilt recurrence row and the recomputed start and end
 * dates back into the views in a fixed order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Crownwood.Magic.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	/// <summary>
	/// This class is the entire timeblock detail page.  It contains the tabstrip pages, and hooks it to an event that switches between tabs.
	/// </summary>
	public class TimeblockDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
	{
		/// <summary>
		/// Shown by Event_RemoveRecurrence_Click; any answer other than Yes leaves the recurrence
		/// in place and raises nothing.
		/// </summary>
		private const string PROMPT_REMOVE_RECURRENCE = "Are you sure you want to remove the recurrence of this timeblock?";
		/// <summary>
		/// Asked by PrepareRecurrenceDataStartAndEndDates when the rebuilt end time falls earlier
		/// in the day than the start; Yes pushes the end to the next day.
		/// </summary>
		private const string ASK_USER_FOR_RECURRENCE_END_DATE = "Recurrence will be set to span a day.  Is that what you meant?";
		/// <summary>
		/// Format string for the grid delete confirmation; {0} receives the Name column of the grid
		/// row about to be removed.
		/// </summary>
		private const string _ConfirmDelete = "Are you sure you want to remove {0} from this timeblock?";
		/// <summary>
		/// Caption given to the placeholder row that DataHelper.AddNoneRecord puts in the location
		/// table; while it is selected at index 0 the Add button stays disabled.
		/// </summary>
		private const string _SelectLocation = "Please select a location -->";
		/// <summary>
		/// Placeholder caption for both reason comboboxes, which share one table and so share this
		/// single placeholder row.
		/// </summary>
		private const string _SelectReason = "Please select a reason -->";
		/// <summary>
		/// Combobox tables sort on this column and then Name; DeleteItemFromGrid writes 1 here for
		/// rows it moves back from a grid.
		/// </summary>
		private const string _OrderColumn = "Order";
		/// <summary>
		/// Display text of the only row in the reasons limit combobox;
		/// Event_AllowedReasonsAddButton_Click turns this text into a limit of 0.
		/// </summary>
		private const string _NoLimit = "No limit";
		/// <summary>
		/// Tab titles double as keys: Event_Tabs_SelectionChanged compares the selected title with
		/// _TabGeneral, and ToggleRecurringTimeblock looks the Recurrence page up by
		/// _TabRecurrence.
		/// </summary>
		private const string _TabGeneral = "General";
		private const string _TabLocations = "Permitted Locations";
		private const string _TabReasons = "Permitted Reasons";
		private const string _TabRecurrence = "Recurrence";


		
        /// <summary>
        /// Columns copied from a location combobox row into a new grid row and back again; set once
        /// in the constructor.
        /// </summary>
        private readonly string[] _ServiceLocationColumns;
        /// <summary>
        /// Reason counterpart of _ServiceLocationColumns, used for both the allowed and the denied
        /// grids.
        /// </summary>
        private readonly string[] _AppointmentReasonColumns;


		#region Events
		/// <summary>
		/// Cancel and Save are raised with empty EventArgs; the control neither closes nor saves on
		/// its own when they fire.
		/// </summary>
		public event System.EventHandler Cancel;
		public event System.EventHandler Save;
		/// <summary>
		/// AddRecurrence is raised before the Recurrence tab appears; RemoveRecurrence is raised
		/// only after the user confirms, and before the tab is removed.
		/// </summary>
		public event System.EventHandler AddRecurrence;
		public event System.EventHandler RemoveRecurrence;
		#endregion

		#region Time Blocks
		/// <summary>
		/// The setter applies one slot interval to all four time pickers, start and end on both the
		/// General and Recurrence tabs. The getter reads only the General start picker, so it
		/// reports the shared value only when the interval was set through this property.
		/// </summary>
		public int TimeSlotIntervalMinutes
		{
			get { return _general.StartTimePicker.IntervalMinutes; }
			set 
			{
				_general.StartTimePicker.IntervalMinutes = value;
				_general.EndTimePicker.IntervalMinutes = value;
				_recurrence.StartTimePicker.IntervalMinutes = value;
				_recurrence.EndTimePicker.IntervalMinutes = value;
			}
		}
		#endregion
	
		#region Tab Constructors
		/// <summary>
		/// Tab strip holding the four panels. Only General is added in the constructor; the other
		/// pages are added and removed while the form is in use.
		/// </summary>
		protected Norvavo.Superbill.Windows.UI.Controls.TabStrip _tabs = new Norvavo.Superbill.Windows.UI.Controls.TabStrip();
        /// <summary>
        /// Page handles returned by AddTab, kept so that RemoveTab can drop the same page later.
        /// _locationsTab and _reasonsTab are reset to null once removed, whereas _recurringTab
        /// keeps its last value.
        /// </summary>
        protected Norvavo.Superbill.Windows.UI.Controls.TabStripPage _recurringTab;
        protected Norvavo.Superbill.Windows.UI.Controls.TabStripPage _locationsTab;
        protected Norvavo.Superbill.Windows.UI.Controls.TabStripPage _reasonsTab;

		/// <summary>
		/// Child editors, one for each tab; the constructor docks each one to fill its own panel.
		/// </summary>
		protected TimeblockDetailGeneral _general	= new TimeblockDetailGeneral();
		protected TimeblockDetailRecurrence _recurrence = new TimeblockDetailRecurrence();
		protected
		TimeblockDetailPermittedLocations _locations = new TimeblockDetailPermittedLocations();
		protected
		TimeblockDetailPermittedReasons _reasons = new TimeblockDetailPermittedReasons();

		/// <summary>
		/// Wrappers that the tab strip shows. EnforceSecurity disables all four together when the
		/// control is read-only.
		/// </summary>
		protected System.Windows.Forms.Panel _generalPanel = new Panel();
		protected System.Windows.Forms.Panel _recurrencePanel = new Panel();
		protected System.Windows.Forms.Panel _permittedLocationsPanel = new Panel();
		protected System.Windows.Forms.Panel _permittedReasonsPanel = new Panel();

		protected Norvavo.Superbill.Windows.UI.Controls.SaveButton _saveBtn = new Norvavo.Superbill.Windows.UI.Controls.SaveButton();
		protected System.Windows.Forms.Button _cancelBtn = new Button();
		protected System.Windows.Forms.Button _removeRecurrenceBtn = new Button();

		/// <summary>
		/// Copied into every row that AddItemToGrid adds to a location or reason grid; _timeblockID
		/// is also written into the recurrence row on save.
		/// </summary>
		protected int _practiceID = -1;
		protected int _timeblockID = -1;
		/// <summary>
		/// Whether the timeblock currently recurs. It gates recurrence binding, description
		/// refreshes, the General-tab rebuild on tab switch and the recurrence EndEdit in
		/// SaveTimeBlockDetail.
		/// </summary>
		protected bool _recurringTimeblock;
		/// <summary>
		/// Row 0 of _timeblockGeneralData is the single timeblock record; most methods index it
		/// directly and throw if the view is empty.
		/// </summary>
		protected System.Data.DataView _timeblockGeneralData;
		protected System.Data.DataView _timeblockRecurrenceData;
		protected System.Data.DataView _timeblockLegendData;
		protected System.Data.DataView _serviceLocationData;
		protected System.Data.DataView _appointmentReasonData;
		/// <summary>
		/// A second view over the same reason table as _appointmentReasonData, bound to the denied
		/// combobox. Each combobox therefore keeps its own position, while a row deleted from the
		/// table disappears from both.
		/// </summary>
		protected System.Data.DataView _appointmentReasonData2;
		protected System.Data.DataView _limitAppointmentData;
		protected System.Data.DataView _timeblockToServiceLocations;

		// the allowed and deny must be different data views since the display name lists may be different and effect each other upon removal
		protected System.Data.DataView _timeblockToAllowedReasons;
		protected System.Data.DataView _timeblockToDeniedReasons;
	
		/// <summary>
		/// Hidden at first; callers fill and show it through ErrorMessage and DisplayMessage.
		/// </summary>
		protected Norvavo.Superbill.Windows.UI.Controls.MessagePanel _messagePanel;
		/// <summary>
		/// Grid layout documents; each setter passes the document's //grid/columns element to its
		/// grid.
		/// </summary>
		protected XmlDocument _locationsGridSetupData;
		protected XmlDocument _allowedReasonsGridSetupData;
		protected XmlDocument _deniedReasonsGridSetupData;
		/// <summary>
		/// One-item Delete menus, built at the end of the constructor and shown on a right-click
		/// over the matching grid.
		/// </summary>
		private ContextMenu _locationsContextMenu;
		private ContextMenu _allowedReasonsContextMenu;
		private ContextMenu _deniedReasonsContextMenu;
		/// <summary>
		/// Chooses the permission EnforceSecurity checks: edit rights for an existing timeblock,
		/// create rights otherwise.
		/// </summary>
		protected bool _isEditing;
		/// <summary>
		/// Set once general data is bound. Until then Event_StartDatePicker_ObjectValueChanged
		/// ignores picker changes that happen while the controls are being set up.
		/// </summary>
		private bool _timeblockDataLoaded = false;
		#endregion

		#region Constructors
		// public constructors
		public TimeblockDetailControl( int practiceID, int timeblockID, bool recurringTimeblock, bool isEditing )
		{
			// The constructor stores the arguments and then wires the child events. It lays out
			// the General tab, message panel and buttons, applies security and builds the grid
			// context menus, in that order. No data is bound here; that waits for the data-source
			// properties.
			_practiceID = practiceID;
			_timeblockID = timeblockID;
			_recurringTimeblock = recurringTimeblock;
			_isEditing = isEditing;

            _ServiceLocationColumns    = new string[] {"ServiceLocationID", "Name"};
            _AppointmentReasonColumns  = new string[] {"AppointmentReasonID", "Name"};
			// Each combobox is tagged with its Add button so that the shared
			// Event_Combobox_SelectedIndexChanged can find the button. A combobox whose Tag is not
			// a Button would fail in that handler.
			_reasons.AllowedReasonsCombobox.Tag = _reasons.AllowedReasonsAddButton;
			_reasons.DeniedReasonsCombobox.Tag = _reasons.DeniedReasonsAddButton;
			_locations.LocationCombobox.Tag = _locations.LocationsAddButton;

			// hook up event handlers
			_general.ColorCodeButton.Click += new EventHandler(Event_ColorCodeButton_Click);
			_general.RecurrenceButton.Click += new EventHandler(this.Event_RecurrenceButton_Click);
	
			_general.TimeblockNameComboBox.SelectionChangeCommitted += new EventHandler(this.Event_TimeblockNameComboBox_SelectionChangeCommitted);
			// Delete-key and right-click menu deletions go through the same Event_*_Delete
			// handlers, so both paths confirm and move the row back to its combobox.
			_locations.LocationsGrid.MouseUp += new MouseEventHandler(Event_LocationsGrid_MouseUp);
            _locations.LocationsGrid.DeleteKeyDown += new EventHandler(Event_LocationsGrid_Delete);
			_reasons.AllowedReasonsGrid.MouseUp += new MouseEventHandler(Event_AllowedReasonsGrid_MouseUp);
			_reasons.AllowedReasonsGrid.DeleteKeyDown += new EventHandler(Event_AllowedReasonsGrid_Delete);
			_reasons.DeniedReasonsGrid.MouseUp += new MouseEventHandler(Event_DeniedReasonsGrid_MouseUp);
			_reasons.DeniedReasonsGrid.DeleteKeyDown += new EventHandler(Event_DeniedReasonsGrid_Delete);
			_locations.LocationCombobox.SelectedIndexChanged += new EventHandler(Event_Combobox_SelectedIndexChanged);
			_reasons.AllowedReasonsCombobox.SelectedIndexChanged += new EventHandler(Event_Combobox_SelectedIndexChanged);
			_reasons.DeniedReasonsCombobox.SelectedIndexChanged += new EventHandler(Event_Combobox_SelectedIndexChanged);
			_locations.LocationsAddButton.Click += new EventHandler(Event_LocationsAddButton_Click);
			_reasons.AllowedReasonsAddButton.Click += new EventHandler(Event_AllowedReasonsAddButton_Click);
			_reasons.DeniedReasonsAddButton.Click += new EventHandler(Event_DeniedReasonsAddButton_Click);
			_locations.LocationsAddButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
			_reasons.AllowedReasonsAddButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
			_reasons.DeniedReasonsAddButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
			// Each radio button's Tag holds the type code that the CheckedChanged handlers pass on
			// to the enable/disable helpers.
			_locations.AllowAll.CheckedChanged += new EventHandler(Event_LocationsRadioButton_CheckedChanged);
			_locations.AllowOnlySpecific.CheckedChanged += new EventHandler(Event_LocationsRadioButton_CheckedChanged);
			_reasons.AllowAll.CheckedChanged += new EventHandler(Event_ReasonsRadioButton_CheckedChanged);
			_reasons.AllowSpecificReasons.CheckedChanged += new EventHandler(Event_ReasonsRadioButton_CheckedChanged);
			_reasons.DenySpecificReasons.CheckedChanged += new EventHandler(Event_ReasonsRadioButton_CheckedChanged);
			_general.DoNotScheduleCheckbox.CheckedChanged += new EventHandler(Event_GeneralDoNotSchedule_CheckedChanged);
			_general.LimitToCheckbox.CheckedChanged += new EventHandler(Event_GeneralLimitTo_CheckedChanged);
			_general.DisplayExplanationCheckbox.CheckedChanged += new EventHandler(Event_GeneralDisplayExplanation_CheckedChanged);
			// Both start date pickers share this handler, which keeps the General end date on the
			// same day as the General start date.
			_general.StartDatePicker.ObjectValueChanged += new EventHandler(Event_StartDatePicker_ObjectValueChanged);
			_recurrence.StartDatePicker.ObjectValueChanged += new EventHandler(Event_StartDatePicker_ObjectValueChanged);

			// Padding that the base class applies around its main content area.
			this.MainDockPadding.Top = 10;
			this.MainDockPadding.Left = 5;
			this.MainDockPadding.Right = 5;

			_general.Dock = DockStyle.Fill;
			_generalPanel.Controls.Add(_general);
		
			_recurrence.Dock = DockStyle.Fill;
			_recurrencePanel.Controls.Add(_recurrence);
		
			_locations.Dock = DockStyle.Fill;
			_permittedLocationsPanel.Controls.Add(_locations);
		
			_reasons.Dock = DockStyle.Fill;
			_permittedReasonsPanel.Controls.Add(_reasons);
		
			// Only General is added here; Recurrence comes from ToggleRecurringTimeblock, and
			// Locations and Reasons come from HandleDoNotScheduleEnableDisable.
			_tabs.AddTab(_TabGeneral, _generalPanel);
			_tabs.Location = new System.Drawing.Point(100, 100);
			_tabs.Width = 400;
			_tabs.Dock = DockStyle.Fill;
			_tabs.SelectionChanged += new EventHandler(Event_Tabs_SelectionChanged);

			AddControl(_tabs);

			// Docked to the top above the tabs and hidden until DisplayMessage is set.
			_messagePanel = new Norvavo.Superbill.Windows.UI.Controls.MessagePanel();
			_messagePanel.Visible = false;
			_messagePanel.Dock = DockStyle.Top;
			_messagePanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			AddControl(_messagePanel);

			_saveBtn.Text = "Save";
			_saveBtn.Click += new EventHandler(Event_Save_Click);
			AddButton(_saveBtn);

			_cancelBtn.Text = "Cancel";
			_cancelBtn.Click += new EventHandler(Event_Cancel_Click);
			AddButton(_cancelBtn);

			// This button is visible only while the timeblock recurs; ToggleRecurringTimeblock
			// sets its visibility.
			_removeRecurrenceBtn.Text = "Remove Recurrence";
			_removeRecurrenceBtn.Click += new EventHandler(Event_RemoveRecurrence_Click);
			AddButton(_removeRecurrenceBtn);

			// Runs after the Save button and the panels exist, because it sets their Enabled
			// state.
			EnforceSecurity();

			// Each menu's Delete item calls the same handler as the grid's Delete key.
			_locationsContextMenu = CreateContextMenu(new EventHandler(Event_LocationsGrid_Delete));
			_allowedReasonsContextMenu = CreateContextMenu(new EventHandler(Event_AllowedReasonsGrid_Delete));
			_deniedReasonsContextMenu = CreateContextMenu(new EventHandler(Event_DeniedReasonsGrid_Delete));


		}

		/// <summary>
		/// ReadOnly comes from the edit permission when editing an existing timeblock and from the
		/// create permission otherwise. The Save button and all four panels follow ReadOnly before
		/// the base class applies its own rules.
		/// </summary>
		protected override void EnforceSecurity()
		{
			if (_isEditing)
				ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditTimeblockData);
			else
				ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.CreateTimeblockData);
			
			_saveBtn.Enabled = !this.ReadOnly;
			_generalPanel.Enabled = !this.ReadOnly;
			_recurrencePanel.Enabled = !this.ReadOnly;
			_permittedLocationsPanel.Enabled = !this.ReadOnly;
			_permittedReasonsPanel.Enabled = !this.ReadOnly;

			base.EnforceSecurity();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Assigning this binds every General control to row 0, fills the limit lookup tables and
		/// then marks the data as loaded, so that later start-date changes begin adjusting the end
		/// date.
		/// </summary>
		public DataView TimeblockGeneralDataSource
		{
			get { return _timeblockGeneralData; }
			set 
			{
				_timeblockGeneralData = value;
				BindTimeblockGeneralData();
				BindTimeblockLimitData();
				
				_timeblockDataLoaded = true;
			}
		}

		/// <summary>
		/// The ordinal, month and day-type comboboxes are always filled. For a recurring timeblock
		/// the row is then loaded into the Recurrence tab and the description is refreshed once
		/// general data is also present. For a non-recurring timeblock the table is emptied, and
		/// with zero rows the Prepare methods return early.
		/// </summary>
		public DataView TimeblockRecurrenceDataSource
		{
			get { return _timeblockRecurrenceData; }
			set 
			{
				_timeblockRecurrenceData = value;
				BindRecurrenceOrdinalTypeData();
				BindRecurrenceMonthTypeData();
				BindRecurrenceDayTypeData();

				if (_recurringTimeblock)
				{
					BindTimeblockRecurrenceData();
					if (_timeblockGeneralData != null && _timeblockRecurrenceData != null)
						UpdateRecurrenceDescription();
				}
				else
					_timeblockRecurrenceData.Table.Rows.Clear();
			}
		}
		/// <summary>
		/// Lists the timeblock names and colors offered in the General name combobox.
		/// </summary>
		public DataView TimeblockLegendDataSource
		{
			get { return _timeblockLegendData; }
			set
			{
				_timeblockLegendData = value;
				BindTimeblockLegendData();
			}
		}
		/// <summary>
		/// The incoming view is replaced by the one AddNoneRecord returns with the placeholder row.
		/// This and TimeblockToServiceLocationDataSource may be set in either order, because the
		/// removal of already-chosen locations only runs once both are present.
		/// </summary>
		public DataView ServiceLocationDataSource
		{
			get { return _serviceLocationData; }
			set
			{ 
				_serviceLocationData = value;
				BindServiceLocationData();
			}
		}
		/// <summary>
		/// Assigning this binds the locations grid and strips matching IDs from the location
		/// combobox, if its data is already set.
		/// </summary>
		public DataView TimeblockToServiceLocationDataSource
		{
			get { return _timeblockToServiceLocations; }
			set
			{
				_timeblockToServiceLocations = value;
				BindTimeblockToServiceLocationData();
			}
		}
		/// <summary>
		/// Replaced by a view that includes the placeholder row, and shared by both reason
		/// comboboxes through a second view on the same table.
		/// </summary>
		public DataView AppointmentReasonDataSource
		{
			get { return _appointmentReasonData; }
			set
			{
				_appointmentReasonData = value;
				BindAppointmentReasonData();
			}
		}
		/// <summary>
		/// Wraps the incoming view's table in a fresh view filtered to Allowed = 1, so the allowed
		/// and denied grids can share one table while each shows only its own rows. The incoming
		/// view's own filter and sort are not carried over, and value must not be null.
		/// </summary>
		public DataView TimeblockToAllowedAppointmentReasonDataSource
		{
			get { return _timeblockToAllowedReasons; }
			set
			{
				_timeblockToAllowedReasons = new DataView(value.Table);
				_timeblockToAllowedReasons.RowFilter = "Allowed = 1";
				BindTimeblockToAllowedReasonsData();
			}
		}
		/// <summary>
		/// Same table as the allowed grid, filtered to Allowed = 0; rows added with Allowed false
		/// land only here.
		/// </summary>
		public DataView TimeblockToDeniedAppointmentReasonDataSource
		{
			get { return _timeblockToDeniedReasons; }
			set
			{
				_timeblockToDeniedReasons = new DataView(value.Table);
				_timeblockToDeniedReasons.RowFilter = "Allowed = 0";
				BindTimeblockToDeniedReasonsData();
			}
		}
		/// <summary>
		/// Caller-supplied Name/ID list for the General limit combobox.
		/// </summary>
		public DataView LimitAppointmentDataSource
		{
			get { return _limitAppointmentData; }
			set
			{
				_limitAppointmentData = value;
				BindLimitAppointmentData();
			}
		}
		/// <summary>
		/// Hands the //grid/columns element to the locations grid; if the document lacks that
		/// element, the as cast passes null.
		/// </summary>
		public XmlDocument LocationsGridSetupData
		{
			get { return _locationsGridSetupData; }
			set
			{
				_locationsGridSetupData = value;
				_locations.LocationsGrid.Columns = _locationsGridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
			}
		}
		public XmlDocument AllowedReasonsGridSetupData
		{
			get { return _allowedReasonsGridSetupData; }
			set
			{
				_allowedReasonsGridSetupData = value;
				_reasons.AllowedReasonsGrid.Columns = _allowedReasonsGridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
			}
		}
		public XmlDocument DeniedReasonsGridSetupData
		{
			get { return _deniedReasonsGridSetupData; }
			set
			{
				_deniedReasonsGridSetupData = value;
				_reasons.DeniedReasonsGrid.Columns = _deniedReasonsGridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
			}
		}
		/// <summary>
		/// Text of the message panel; it is shown only while DisplayMessage is true.
		/// </summary>
		public string ErrorMessage
		{
			get { return _messagePanel.Message; }
			set	{ _messagePanel.Message = value; }
		}
		public bool DisplayMessage
		{
			get { return _messagePanel.Visible; }
			set { _messagePanel.Visible = value; }
		}
		#endregion

		#region Bind Data
		/// <summary>
		/// Binds the General tab, the location Type and the reason Type to row 0, so an empty view
		/// throws. StartDate and EndDate each feed both a date picker and a time picker. The
		/// Recurrence pickers are assigned by value rather than bound, which is why other methods
		/// copy dates into them by hand. At the end the enable/disable helpers are called directly
		/// so that controls and tabs match the bound values when the form is first shown.
		/// </summary>
		private void BindTimeblockGeneralData()
		{
			this.AddBinding(_general.TimeblockNameComboBox, "Text", _timeblockGeneralData, "TimeblockName");
			base.AddBinding(_general.ColorSwatch, "Text", _timeblockGeneralData, "TimeblockColor");
			this.AddBinding(_general.TimeblockDescTextBox, "Text", _timeblockGeneralData, "TimeblockDescription");
			this.AddBinding(_general.StartDatePicker, "ObjectValue", _timeblockGeneralData, "StartDate");
			this.AddBinding(_general.EndDatePicker, "ObjectValue", _timeblockGeneralData, "EndDate");
			this.AddBinding(_general.StartTimePicker, "Date", _timeblockGeneralData, "StartDate");
			this.AddBinding(_general.EndTimePicker, "Date", _timeblockGeneralData, "EndDate");
			this.AddBinding(_general.AllDayCheckBox, "Checked", _timeblockGeneralData, "AllDay");
			this.AddBinding(_general.NotesTextBox, "Text", _timeblockGeneralData, "Notes");
	
			DataRowView rowData = _timeblockGeneralData[0];

			_recurrence.StartDatePicker.ObjectValue = rowData["StartDate"];
			// These casts require StartDate and EndDate to hold DateTime values, not DBNull.
			_recurrence.StartTimePicker.Date = (System.DateTime)rowData["StartDate"];
			_recurrence.EndTimePicker.Date = (System.DateTime)rowData["EndDate"];

			this.AddBinding(_general.DoNotScheduleCheckbox, "Checked", _timeblockGeneralData, "DoNotSchedule");
			this.AddBinding(_general.AllowOverbookingCheckbox, "Checked", _timeblockGeneralData, "AllowOverbooking");
			this.AddBinding(_general.LimitToCheckbox, "Checked", _timeblockGeneralData, "LimitTo");
			this.AddBinding(_general.LimitAppointmentCombobox, "SelectedValue", _timeblockGeneralData, "LimitToAmount");
			this.AddBinding(_general.DisplayExplanationCheckbox, "Checked", _timeblockGeneralData, "DisplayDenialExplanation");
			this.AddBinding(_general.DeniedAppointmentExplanation, "Text", _timeblockGeneralData, "DenialExplanation");

			// Type is a code string. Locations treat "A" as all and any other code as specific;
			// reasons use "A", "S" and "D".
			this.AddBinding(_locations, "Type", _timeblockGeneralData, "PermittedLocationsType");
			this.AddBinding(_reasons, "Type", _timeblockGeneralData, "PermittedReasonsType");

			// fire off checkbox checked events
			HandleLimitToEnableDisable(_general.LimitToCheckbox.Checked);
			HandleDisplayExplanationEnableDisable(_general.DisplayExplanationCheckbox.Checked);
			// When unchecked, this adds the Locations and Reasons tabs; when checked, it removes
			// them and disables the rules panel.
			HandleDoNotScheduleEnableDisable(_general.DoNotScheduleCheckbox.Checked);

			// handle fire off enable disable of both grids
			HandleLocationEnableDisable(_locations.Type);
			HandleReasonEnableDisable(_reasons.Type);
		}



		/// <summary>
		/// Loads the first recurrence row into the Recurrence tab and does nothing when there are
		/// no rows. The pattern radio events are detached while the type is set; otherwise
		/// Event_Recurrence_CheckedChanged would reseed the controls with start-date defaults and
		/// rewrite the row in the middle of the load.
		/// </summary>
		private void BindTimeblockRecurrenceData()
		{
			if (_timeblockRecurrenceData.Count > 0)
			{
				DataRowView recurrenceRowData = _timeblockRecurrenceData[0];
			
				DetachRecurrenceEvents();
				_recurrence.RangeType = Convert.ToString(recurrenceRowData["RangeType"]);
				_recurrence.Occurrences.Text = Convert.ToString(recurrenceRowData["RangeEndOccurrences"]);
				// When no range end date is stored, the General end date fills the recurrence end
				// picker.
				if (recurrenceRowData["RangeEndDate"] != System.DBNull.Value)
					_recurrence.RecurrenceEndDatePicker.ObjectValue = recurrenceRowData["RangeEndDate"];
				else
					_recurrence.RecurrenceEndDatePicker.ObjectValue = _general.EndDatePicker.ObjectValue;
				
				_recurrence.Type = Convert.ToString(recurrenceRowData["Type"]);
				_recurrence.DailyType = Convert.ToString(recurrenceRowData["DailyType"]);
				_recurrence.DailyNumDays.Text = Convert.ToString(recurrenceRowData["DailyNumDays"]);

				_recurrence.WeeklyNumWeeks.Text = Convert.ToString(recurrenceRowData["WeeklyNumWeeks"]);
				// A DBNull weekday column reads as unchecked; the same rule applies to each day
				// below.
				_recurrence.WeeklySunday.Checked = (recurrenceRowData["WeeklyOnSunday"]	!= System.DBNull.Value && Convert.ToBoolean(recurrenceRowData["WeeklyOnSunday"]));
				_recurrence.WeeklyMonday.Checked = (recurrenceRowData["WeeklyOnMonday"] != System.DBNull.Value && Convert.ToBoolean(recurrenceRowData["WeeklyOnMonday"]));
				_recurrence.WeeklyTuesday.Checked = (recurrenceRowData["WeeklyOnTuesday"]	!= System.DBNull.Value && Convert.ToBoolean(recurrenceRowData["WeeklyOnTuesday"]));
				_recurrence.WeeklyWednesday.Checked = (recurrenceRowData["WeeklyOnWednesday"]	!= System.DBNull.Value && Convert.ToBoolean(recurrenceRowData["WeeklyOnWednesday"]));
				_recurrence.WeeklyThursday.Checked = (recurrenceRowData["WeeklyOnThursday"]	!= System.DBNull.Value && Convert.ToBoolean(recurrenceRowData["WeeklyOnThursday"]));
				_recurrence.WeeklyFriday.Checked = (recurrenceRowData["WeeklyOnFriday"]	!= System.DBNull.Value && Convert.ToBoolean(recurrenceRowData["WeeklyOnFriday"]));
				_recurrence.WeeklySaturday.Checked = (recurrenceRowData["WeeklyOnSaturday"] != System.DBNull.Value && Convert.ToBoolean(recurrenceRowData["WeeklyOnSaturday"]));

				_recurrence.MonthlyType = Convert.ToString(recurrenceRowData["MonthlyType"]);
				_recurrence.MonthlyDayOfMonth.Text = Convert.ToString(recurrenceRowData["MonthlyDayOfMonth"]);
				_recurrence.MonthlyWeekTypeOfMonth.SelectedValue = Convert.ToString(recurrenceRowData["MonthlyWeekTypeOfMonth"]);
				_recurrence.MonthlyTypeOfDay.SelectedValue = Convert.ToString(recurrenceRowData["MonthlyTypeOfDay"]);

				// Both monthly options store their interval in MonthlyNumMonths, so the value goes
				// only to the textbox that belongs to the option MonthlyType just checked.
				if (_recurrence.MonthlyDayXOfMonth.Checked)
					_recurrence.MonthlyNumMonths.Text = Convert.ToString(recurrenceRowData["MonthlyNumMonths"]);
				else if  (_recurrence.MonthlyDayTypeOfMonth.Checked)
					_recurrence.MonthlyNumMonths2.Text = Convert.ToString(recurrenceRowData["MonthlyNumMonths"]);


				_recurrence.YearlyType = Convert.ToString(recurrenceRowData["YearlyType"]);
				_recurrence.YearlyMonth.SelectedValue = Convert.ToString(recurrenceRowData["YearlyMonth"]);
				// Both yearly options keep their month in the one YearlyMonth column, so both
				// month comboboxes receive it.
				_recurrence.YearlyMonth2.SelectedValue = Convert.ToString(recurrenceRowData["YearlyMonth"]);
				_recurrence.YearlyWeekTypeOfMonth.SelectedValue = Convert.ToString(recurrenceRowData["YearlyDayTypeOfMonth"]);
				_recurrence.YearlyDayOfWeek.SelectedValue = Convert.ToString(recurrenceRowData["YearlyTypeOfDay"]);
				_recurrence.YearlyDayOfMonth.Text = Convert.ToString(recurrenceRowData["YearlyDayOfMonth"]);

				// Detaching before attaching leaves exactly one subscription for each radio
				// button, even when this method runs more than once.
				AttachRecurrenceEvents();
			}
		}

		/// <summary>
		/// Binds the legend through AddComboboxBinding with TimeblockName and TimeblockColor, then
		/// sets SelectedIndex to -1 so that no legend entry starts out selected.
		/// </summary>
		private void BindTimeblockLegendData()
		{
			this.AddComboboxBinding(_general.TimeblockNameComboBox, _timeblockLegendData, "TimeblockName", "TimeblockColor");
			_general.TimeblockNameComboBox.SelectedIndex = -1;
		}
		/// <summary>
		/// Builds two in-memory lookup tables. The General limit combobox gets values 1 to 20. For
		/// example, i = 0 yields Value 1 with "1 appointment", and i = 4 yields Value 5 with "5
		/// appointments".
		/// </summary>
		private void BindTimeblockLimitData()
		{
			// create a special table for the general tab's limit combobox
			DataTable limitData = new DataTable();
			limitData.Columns.Add("Value", typeof(string));
			limitData.Columns.Add("Display", typeof(string));

			for (int i = 0; i < 20; i++)
			{
				DataRow row = limitData.NewRow();
				row["Value"] = i + 1;
				row["Display"] = string.Format((i > 0) ? "{0} appointments" : "{0} appointment", i + 1);
				limitData.Rows.Add(row);
			}

			_general.LimitAppointmentCombobox.DisplayMember = "Display";
			_general.LimitAppointmentCombobox.ValueMember = "Value";
			_general.LimitAppointmentCombobox.DataSource = limitData;


			// Create another special table for the reasons tab's limit combobox.
			// It holds only a No Limit record.
			limitData = new DataTable();
			limitData.Columns.Add("Value", typeof(string));
			limitData.Columns.Add("Display", typeof(string));

			DataRow _row = limitData.NewRow();
			_row["Value"] = 0;
			_row["Display"] = _NoLimit;
			limitData.Rows.Add(_row);

			_reasons.LimitPerTimeblockCombobox.DisplayMember = "Display";
			_reasons.LimitPerTimeblockCombobox.ValueMember = "Value";
			_reasons.LimitPerTimeblockCombobox.DataSource = limitData;
		}
		
		private void BindServiceLocationData()
		{
			// AddNoneRecord returns a new view that includes the placeholder row, and that view
			// replaces the field.
			_serviceLocationData = Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.AddNoneRecord(_serviceLocationData.Table, "Name", "ServiceLocationID", _OrderColumn, _SelectLocation);
			// Index 0 is treated as the placeholder by the SelectedIndex reset here and by the
			// Add-button rule, so the Order values must sort the placeholder first.
			_serviceLocationData.Sort = "Order, Name";
			this.AddComboboxBinding(_locations.LocationCombobox, _serviceLocationData, "Name", "ServiceLocationID");
			_locations.LocationCombobox.SelectedIndex = 0;
			
			// Has no effect until the grid view is also set.
			RemoveSelectedLocations();
		}

		private void BindAppointmentReasonData()
		{
			_appointmentReasonData = Norvavo.Superbill.Windows.Tasks.Controllers.DataHelper.AddNoneRecord(_appointmentReasonData.Table, "Name", "AppointmentReasonID", _OrderColumn, _SelectReason);
			_appointmentReasonData.Sort = "Order, Name";
			// Both views sit on one table. A reason moved into either grid therefore disappears
			// from both comboboxes, and DeleteItemFromGrid returns it to both.
			_appointmentReasonData2 = new DataView(_appointmentReasonData.Table);
			_appointmentReasonData2.Sort = "Order, Name";
			this.AddComboboxBinding(_reasons.AllowedReasonsCombobox, _appointmentReasonData, "Name", "AppointmentReasonID");
			_reasons.AllowedReasonsCombobox.SelectedIndex = 0;

			this.AddComboboxBinding(_reasons.DeniedReasonsCombobox, _appointmentReasonData2, "Name", "AppointmentReasonID");
			_reasons.DeniedReasonsCombobox.SelectedIndex = 0;
			
			// Runs only once the allowed view, the denied view and this data are all present.
			RemoveSelectedAppointmentReasons();
		}

		/// <summary>
		/// Binds the General limit combobox to the caller's view, shown by Name with ID as the
		/// value, and clears the selection.
		/// </summary>
		private void BindLimitAppointmentData()
		{
			this.AddComboboxBinding(_general.LimitAppointmentCombobox, _limitAppointmentData, "Name", "ID");
			_general.LimitAppointmentCombobox.SelectedIndex = -1;
		}

		/// <summary>
		/// Headers are hidden and only one scroll region is allowed; the layout itself comes from
		/// LocationsGridSetupData.
		/// </summary>
		private void BindTimeblockToServiceLocationData()
		{
			_locations.LocationsGrid.DataSource = _timeblockToServiceLocations;
			_locations.LocationsGrid.DisplayColumnHeaders = false;
			_locations.LocationsGrid.MaxRowScrollRegions = 1;
			
			RemoveSelectedLocations();
		}

		private void BindTimeblockToAllowedReasonsData()
		{
			_reasons.AllowedReasonsGrid.DataSource = _timeblockToAllowedReasons;
			_reasons.AllowedReasonsGrid.DisplayColumnHeaders = false;
			_reasons.AllowedReasonsGrid.MaxRowScrollRegions = 1;
			
			RemoveSelectedAppointmentReasons();
		}
		private void BindTimeblockToDeniedReasonsData()
		{
			_reasons.DeniedReasonsGrid.DataSource = _timeblockToDeniedReasons;
			_reasons.DeniedReasonsGrid.DisplayColumnHeaders = false;
			_reasons.DeniedReasonsGrid.MaxRowScrollRegions = 1;
			
			RemoveSelectedAppointmentReasons();
		}
	    /// <summary>
	    /// Removes locations already in the grid from the combobox; skipped until both views exist.
	    /// </summary>
	    private void RemoveSelectedLocations()
	    {
	        if (_timeblockToServiceLocations != null && _serviceLocationData != null)
	        {
	            // remove any locations from the combobox that already allowed / denied
	            RemoveSelectedItems(_timeblockToServiceLocations, _serviceLocationData.Table, "ServiceLocationID");
	        }
	    }
	    /// <summary>
	    /// Each reason is removed once for the allowed grid and once for the denied grid, from the
	    /// one shared combobox table.
	    /// </summary>
	    private void RemoveSelectedAppointmentReasons()
	    {
	        if (_timeblockToAllowedReasons != null && _timeblockToDeniedReasons != null && _appointmentReasonData != null)
	        {
	            // remove any reasons from the combobox that already allowed / denied
	            RemoveSelectedItems(_timeblockToAllowedReasons, _appointmentReasonData.Table, "AppointmentReasonID");
	            RemoveSelectedItems(_timeblockToDeniedReasons, _appointmentReasonData.Table, "AppointmentReasonID");
	        }
	    }
	    /// <summary>
	    /// For each row visible in the grid view, deletes the first combobox row with the same ID.
	    /// For example, a grid row with ServiceLocationID 7 removes the combobox row matched by
	    /// "ServiceLocationID = 7". The filter is built by concatenation, so IDs must be numeric.
	    /// AcceptChanges is then called on the grid view's table, marking its rows unchanged.
	    /// </summary>
	    private void RemoveSelectedItems(DataView grid, DataTable combobox, string idColumn)
		{
			foreach(DataRowView row in grid)
			{
				DataRow[] cbRowsToDelete = combobox.Select(idColumn + " = " + Convert.ToString(row[idColumn]));
				if (cbRowsToDelete.Length > 0)
					cbRowsToDelete[0].Delete();
			}
			
			grid.Table.AcceptChanges();
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Subscribes the shared handler to all four pattern radio buttons; it is called only after
		/// a recurrence load.
		/// </summary>
		private void AttachRecurrenceEvents()
		{
			_recurrence.Daily.CheckedChanged += new EventHandler(Event_Recurrence_CheckedChanged);
			_recurrence.Weekly.CheckedChanged += new EventHandler(Event_Recurrence_CheckedChanged);
			_recurrence.Monthly.CheckedChanged += new EventHandler(Event_Recurrence_CheckedChanged);
			_recurrence.Yearly.CheckedChanged += new EventHandler(Event_Recurrence_CheckedChanged);
		}
		/// <summary>
		/// Removing a handler that was never added is a no-op, so this is harmless on the first
		/// load.
		/// </summary>
		private void DetachRecurrenceEvents()
		{
			_recurrence.Daily.CheckedChanged -= new EventHandler(Event_Recurrence_CheckedChanged);
			_recurrence.Weekly.CheckedChanged -= new EventHandler(Event_Recurrence_CheckedChanged);
			_recurrence.Monthly.CheckedChanged -= new EventHandler(Event_Recurrence_CheckedChanged);
			_recurrence.Yearly.CheckedChanged -= new EventHandler(Event_Recurrence_CheckedChanged);
		}

		/// <summary>
		/// Enables the combobox's tagged Add button only when a real item is selected rather than
		/// the placeholder at index 0.
		/// </summary>
		private void Event_Combobox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cbx = sender as ComboBox;
			Button btn = cbx.Tag as Button;
			btn.Enabled = (cbx.SelectedIndex == 0) ? false : true;
		}

		/// <summary>
		/// Resets the controls of the current recurrence type to defaults taken from the Recurrence
		/// start date: an interval of 1, and for weekly only the start's weekday checked. Example:
		/// a start on a Tuesday the 15th with type M gives day 15, ordinal "third" (15/7 ≈ 2.14)
		/// and day "Tuesday".
		/// </summary>
		private void UpdateRecurrenceUIFromStartDate()
		{
			// The picker must hold a DateTime; a null value fails this cast.
			System.DateTime startDate = (System.DateTime)_recurrence.StartDatePicker.ObjectValue;
			string defaultRecurrenceValue = "1";
			switch (_recurrence.Type)
			{
				case "D":	// daily
					_recurrence.DailyNumDays.Text = defaultRecurrenceValue;
					break;
				case "W":	// weekly
					_recurrence.WeeklyNumWeeks.Text = defaultRecurrenceValue;
					_recurrence.WeeklySunday.Checked = false;
					_recurrence.WeeklyMonday.Checked = false;
					_recurrence.WeeklyTuesday.Checked = false;
					_recurrence.WeeklyWednesday.Checked = false;
					_recurrence.WeeklyThursday.Checked = false;
					_recurrence.WeeklyFriday.Checked = false;
					_recurrence.WeeklySaturday.Checked = false;
					if (startDate.DayOfWeek == System.DayOfWeek.Sunday)
						_recurrence.WeeklySunday.Checked = true;
					else if (startDate.DayOfWeek == System.DayOfWeek.Monday)
						_recurrence.WeeklyMonday.Checked = true;
					else if (startDate.DayOfWeek == System.DayOfWeek.Tuesday)
						_recurrence.WeeklyTuesday.Checked = true;
					else if (startDate.DayOfWeek == System.DayOfWeek.Wednesday)
						_recurrence.WeeklyWednesday.Checked = true;
					else if (startDate.DayOfWeek == System.DayOfWeek.Thursday)
						_recurrence.WeeklyThursday.Checked = true;
					else if (startDate.DayOfWeek == System.DayOfWeek.Friday)
						_recurrence.WeeklyFriday.Checked = true;
					else if (startDate.DayOfWeek == System.DayOfWeek.Saturday)
						_recurrence.WeeklySaturday.Checked = true;
					break;
				case "M":	// monthly
					_recurrence.MonthlyNumMonths.Text = defaultRecurrenceValue;
					_recurrence.MonthlyDayOfMonth.Text = startDate.Day.ToString();
					// Text is matched by display name, which is why GetOrdinalString returns the
					// same words that the ordinal table displays, and why the weekday names match
					// the day-type table.
					_recurrence.MonthlyWeekTypeOfMonth.Text = GetOrdinalString(startDate);
					_recurrence.MonthlyTypeOfDay.Text = startDate.DayOfWeek.ToString();
					_recurrence.MonthlyNumMonths2.Text = defaultRecurrenceValue;
					break;
				case "Y":	// yearly
					// The cast to Month and ToString give the same name that
					// BindRecurrenceMonthTypeData wrote into TypeName, so the text selects the
					// matching row.
					_recurrence.YearlyMonth.Text = ((AppointmentHelper.Month)startDate.Month).ToString();
					_recurrence.YearlyDayOfMonth.Text = startDate.Day.ToString();
					_recurrence.YearlyWeekTypeOfMonth.Text = GetOrdinalString(startDate);
					_recurrence.YearlyDayOfWeek.Text = startDate.DayOfWeek.ToString();
					_recurrence.YearlyMonth2.Text = ((AppointmentHelper.Month)startDate.Month).ToString();
					break;
			}
		}
		/// <summary>
		/// Copies the checkbox state straight into row 0 rather than relying on the binding; does
		/// nothing on an empty view.
		/// </summary>
		private void PrepareDoNotSchedule()
		{
			if (_timeblockGeneralData.Count < 1)
				return;
			
			DataRowView generalData = _timeblockGeneralData[0];
			generalData["DoNotSchedule"] = _general.DoNotScheduleCheckbox.Checked;
		}

		/// <summary>
		/// Copies the full DateTimes from the General time pickers into row 0. For all-day blocks
		/// it then sets both date pickers to midnight of the start day. If the table has a
		/// CalendarDate column, that column gets the start as well. It runs last in
		/// SaveTimeBlockDetail, so the pickers already hold the dates that
		/// PrepareRecurrenceDataStartAndEndDates recomputed.
		/// </summary>
		private void PrepareDataForSave()
		{
			if (_timeblockGeneralData.Count < 1)
				return;
			
			DataRowView generalData = _timeblockGeneralData[0];

			generalData["StartDate"] = _general.StartTimePicker.Date;
			generalData["EndDate"] = _general.EndTimePicker.Date;
			if (Convert.ToBoolean(generalData["AllDay"]))
			{
				System.DateTime startDate = Convert.ToDateTime(generalData["StartDate"]);
				_general.StartDatePicker.ObjectValue = new System.DateTime(startDate.Year, startDate.Month, startDate.Day);
				_general.EndDatePicker.ObjectValue = _general.StartDatePicker.ObjectValue;
			}
			if (generalData.DataView.Table.Columns.Contains("CalendarDate"))
				generalData["CalendarDate"] = _general.StartTimePicker.Date;

		}
	
		/// <summary>
		/// Rebuilds row 0 of the recurrence view from the Recurrence tab and returns early when the
		/// view is empty. Numeric text goes through ParseNumeric, so an unparsable entry is stored
		/// as DBNull and its textbox is cleared. This runs on save, on each pattern radio change
		/// and when a recurring block switches back to General.
		/// </summary>
		private void PrepareRecurrenceDataForSave()
		{
			if (_timeblockRecurrenceData.Count < 1)
				return;

			DataRowView timeblockRecurrenceRow = _timeblockRecurrenceData[0];
			
			// first, set all columns to DBNull
			for (int i = 0; i < timeblockRecurrenceRow.Row.Table.Columns.Count; i++)
				timeblockRecurrenceRow[i] = System.DBNull.Value;

			// then, fill in with real values based on the UI controls
			timeblockRecurrenceRow["TimeblockID"] = _timeblockID;
			timeblockRecurrenceRow["Type"] = _recurrence.Type;

			// Pattern
			if (_recurrence.Daily.Checked)
			{
				timeblockRecurrenceRow["DailyType"] = _recurrence.DailyType;
				if (_recurrence.DailyEveryXDays.Checked)
					timeblockRecurrenceRow["DailyNumDays"] = this.ParseNumeric(_recurrence.DailyNumDays);
			}
			else if (_recurrence.Weekly.Checked)
			{
				timeblockRecurrenceRow["WeeklyNumWeeks"] = ParseNumeric(_recurrence.WeeklyNumWeeks);
				timeblockRecurrenceRow["WeeklyOnSunday"] = _recurrence.WeeklySunday.Checked;
				timeblockRecurrenceRow["WeeklyOnMonday"] = _recurrence.WeeklyMonday.Checked;
				timeblockRecurrenceRow["WeeklyOnTuesday"] = _recurrence.WeeklyTuesday.Checked;
				timeblockRecurrenceRow["WeeklyOnWednesday"] = _recurrence.WeeklyWednesday.Checked;
				timeblockRecurrenceRow["WeeklyOnThursday"] = _recurrence.WeeklyThursday.Checked;
				timeblockRecurrenceRow["WeeklyOnFriday"] = _recurrence.WeeklyFriday.Checked;
				timeblockRecurrenceRow["WeeklyOnSaturday"] = _recurrence.WeeklySaturday.Checked;
			}
			else if (_recurrence.Monthly.Checked)
			{
				timeblockRecurrenceRow["MonthlyType"] = _recurrence.MonthlyType;
				if (_recurrence.MonthlyDayXOfMonth.Checked)
				{
					timeblockRecurrenceRow["MonthlyDayOfMonth"] = ParseNumeric(_recurrence.MonthlyDayOfMonth);
					timeblockRecurrenceRow["MonthlyNumMonths"] = ParseNumeric(_recurrence.MonthlyNumMonths);
				}
				else if (_recurrence.MonthlyDayTypeOfMonth.Checked)
				{
					timeblockRecurrenceRow["MonthlyWeekTypeOfMonth"] = _recurrence.MonthlyWeekTypeOfMonth.SelectedValue;
					timeblockRecurrenceRow["MonthlyTypeOfDay"] = _recurrence.MonthlyTypeOfDay.SelectedValue;
					timeblockRecurrenceRow["MonthlyNumMonths"] = ParseNumeric(_recurrence.MonthlyNumMonths2);
				}
			}
			else if (_recurrence.Yearly.Checked)
			{
				timeblockRecurrenceRow["YearlyType"] = _recurrence.YearlyType;
				if (_recurrence.YearlyDayOfYear.Checked)
				{
					timeblockRecurrenceRow["YearlyMonth"] = _recurrence.YearlyMonth.SelectedValue;
					timeblockRecurrenceRow["YearlyDayOfMonth"] = ParseNumeric(_recurrence.YearlyDayOfMonth);
				}
				else if (_recurrence.YearlyTypeOfDay.Checked)
				{
					timeblockRecurrenceRow["YearlyTypeOfDay"] = _recurrence.YearlyDayOfWeek.SelectedValue;
					timeblockRecurrenceRow["YearlyDayTypeOfMonth"] = _recurrence.YearlyWeekTypeOfMonth.SelectedValue;
					timeblockRecurrenceRow["YearlyMonth"] = _recurrence.YearlyMonth2.SelectedValue;
				}
			}


			// Range
			timeblockRecurrenceRow["RangeType"] = _recurrence.RangeType;

			// "End after" stores both the count and the picker date, "end by" stores only the
			// date, and any other range leaves both DBNull.
			if (_recurrence.EndAfter.Checked)
			{
				timeblockRecurrenceRow["RangeEndOccurrences"] = ParseNumeric(_recurrence.Occurrences);
				timeblockRecurrenceRow["RangeEndDate"] = _recurrence.RecurrenceEndDatePicker.ObjectValue;
			}
			else if (_recurrence.EndBy.Checked)
				timeblockRecurrenceRow["RangeEndDate"] = _recurrence.RecurrenceEndDatePicker.ObjectValue;

			timeblockRecurrenceRow.EndEdit();

			// We have to recalculate the start and end dates because of the numerical
			// recurrence options with certain settings (see "Do not allow this timeblock
			// to overlap another" control, will not be set properly unless we do what
			// is listed below
			PrepareRecurrenceDataStartAndEndDates();
		}

		/// <summary>
		/// Uses AppointmentHelper to move the start to the first date the pattern actually hits and
		/// to derive the range end from the occurrence count. It then rebuilds start and end on
		/// that day with the times from the Recurrence time pickers. The results go into the
		/// general row and into every General and Recurrence date and time picker, so that all of
		/// them agree.
		/// </summary>
		private void PrepareRecurrenceDataStartAndEndDates()
		{
			if (_timeblockRecurrenceData.Count < 1)
				return;
			
			DataRow row = _timeblockRecurrenceData[0].Row;

			// First, get an accurate start and end date via recurrence pattern
			_recurrence.StartDatePicker.ObjectValue = 
				AppointmentHelper.GetStartDateFromRecurrence((System.DateTime)_recurrence.StartDatePicker.ObjectValue, row);
			_recurrence.RecurrenceEndDatePicker.ObjectValue = 
				AppointmentHelper.GetEndDateFromOccurrences((System.DateTime)_recurrence.StartDatePicker.ObjectValue, (System.DateTime)_recurrence.RecurrenceEndDatePicker.ObjectValue, row);

			// Reconstruct the start and end dates so the time is synchronized with the same day as the start date
			System.DateTime startDate = new System.DateTime(((System.DateTime)_recurrence.StartDatePicker.ObjectValue).Year, 
				((System.DateTime)_recurrence.StartDatePicker.ObjectValue).Month, ((System.DateTime)_recurrence.StartDatePicker.ObjectValue).Day,
				_recurrence.StartTimePicker.Date.Hour, _recurrence.StartTimePicker.Date.Minute, 0);
			// The end takes the same day as the start, worked out from the recurrence, with the
			// time from the end time picker.
			System.DateTime endDate = new System.DateTime(startDate.Year, 
				startDate.Month, startDate.Day, 
				_recurrence.EndTimePicker.Date.Hour, _recurrence.EndTimePicker.Date.Minute, 0);

			// For this to happen, one of the dates must be different. Specifying the start
			// date first in the param list guarantees that it starts first, thus the end
			// date can be set lexicographically after the start date.
			if(startDate > endDate && startDate.Hour > endDate.Hour)
				if ( System.Windows.Forms.DialogResult.Yes == MessageBoxHelper.ShowQuestion(ASK_USER_FOR_RECURRENCE_END_DATE))
					endDate = endDate.AddDays(1);
			
			// set timeblock start and end date to new data.
			_timeblockGeneralData[0]["StartDate"] = startDate;
			_timeblockGeneralData[0]["EndDate"] = endDate;

			// Update others - otherwise they are out of sync with DataView.
			_general.StartDatePicker.ObjectValue = startDate;
			_general.StartTimePicker.Date = startDate;
			_general.EndDatePicker.ObjectValue = endDate;
			_general.EndTimePicker.Date = endDate;
			_recurrence.StartDatePicker.ObjectValue = startDate;
			_recurrence.StartTimePicker.Date = startDate;
			_recurrence.EndTimePicker.Date = endDate;

			// AppointmentHelper may have changed the range end above, so for "end after" and "end
			// by" the new value is written back to the row.
			if (_recurrence.EndAfter.Checked || _recurrence.EndBy.Checked)
				row["RangeEndDate"] = _recurrence.RecurrenceEndDatePicker.ObjectValue;
		}
	
		#endregion
		
		#region Controller Helpers
		public enum FocusedControl
		{
			None,
			TimeblockName
		}

		/// <summary>
		/// Both enum values, None included, put focus on the name combobox.
		/// </summary>
		public void SetFocusToControl(FocusedControl controlToSetFocus)
		{
			switch (controlToSetFocus)
			{
				case FocusedControl.None:
				case FocusedControl.TimeblockName:
					_general.TimeblockNameComboBox.Focus();
					break;
			}
		}

		/// <summary>
		/// Maps a day of the month to a week-of-month word by dividing by 7: days 1-7 give "first",
		/// 8-14 "second", 15-21 "third", 22-28 "forth" and 29-31 "last". For example, 14/7 = 2
		/// gives "second", and 29/7 ≈ 4.14 gives "last". The words match the ordinal table's
		/// display names so they can be assigned to combobox Text.
		/// </summary>
		private string GetOrdinalString(System.DateTime date)
		{
			string ordinalString = "";
			decimal ordinalNumber = (decimal)date.Day / 7;

			if (ordinalNumber <= 1)
				ordinalString = "first";
			else if (ordinalNumber <= 2)
				ordinalString = "second";	
			else if (ordinalNumber <= 3)
				ordinalString = "third";
			else if (ordinalNumber <= 4)
				ordinalString = "forth";
			else if (ordinalNumber <= 5)
				ordinalString = "last";

			return ordinalString;
		}

		/// <summary>
		/// Codes 1 to 4 and L, with display words. The yearly combobox gets a Copy because two
		/// controls bound to one table in the same BindingContext would share a position, and
		/// picking in one would move the other.
		/// </summary>
		private void BindRecurrenceOrdinalTypeData()
		{
			DataTable RecurrenceMonthTypeData = new DataTable();
			RecurrenceMonthTypeData.Columns.Add("Type", typeof(string));
			RecurrenceMonthTypeData.Columns.Add("TypeName", typeof(string));

			DataRow dr = RecurrenceMonthTypeData.NewRow();
			dr["Type"]="1";
			dr["TypeName"]="first";
			RecurrenceMonthTypeData.Rows.Add(dr);

			dr = RecurrenceMonthTypeData.NewRow();
			dr["Type"]="2";
			dr["TypeName"]="second";
			RecurrenceMonthTypeData.Rows.Add(dr);

			dr = RecurrenceMonthTypeData.NewRow();
			dr["Type"]="3";
			dr["TypeName"]="third";
			RecurrenceMonthTypeData.Rows.Add(dr);

			dr = RecurrenceMonthTypeData.NewRow();
			dr["Type"]="4";
			dr["TypeName"]="forth";
			RecurrenceMonthTypeData.Rows.Add(dr);

			dr = RecurrenceMonthTypeData.NewRow();
			dr["Type"]="L";
			dr["TypeName"]="last";
			RecurrenceMonthTypeData.Rows.Add(dr);

			_recurrence.MonthlyWeekTypeOfMonth.DisplayMember = "TypeName";
			_recurrence.MonthlyWeekTypeOfMonth.ValueMember = "Type";
			_recurrence.MonthlyWeekTypeOfMonth.DataSource = RecurrenceMonthTypeData;

			_recurrence.YearlyWeekTypeOfMonth.DisplayMember = "TypeName";
			_recurrence.YearlyWeekTypeOfMonth.ValueMember = "Type";
			_recurrence.YearlyWeekTypeOfMonth.DataSource = RecurrenceMonthTypeData.Copy();
		}

		/// <summary>
		/// Builds one row per Month enum value, with its integer as Type and its name as TypeName;
		/// the second yearly combobox gets a Copy for the same position reason.
		/// </summary>
		private void BindRecurrenceMonthTypeData()
		{
			DataTable recurrenceMonthTypeData = new DataTable();
			recurrenceMonthTypeData.Columns.Add("Type", typeof(string));
			recurrenceMonthTypeData.Columns.Add("TypeName", typeof(string));

			foreach(System.Enum value in System.Enum.GetValues(typeof(AppointmentHelper.Month)))
			{
				DataRow row = recurrenceMonthTypeData.NewRow();
				row["Type"] = (int)(AppointmentHelper.Month)value;
				row["TypeName"] = value.ToString();
				recurrenceMonthTypeData.Rows.Add(row);
			}

			_recurrence.YearlyMonth.DisplayMember = "TypeName";
			_recurrence.YearlyMonth.ValueMember = "Type";
			_recurrence.YearlyMonth.DataSource = recurrenceMonthTypeData;

			_recurrence.YearlyMonth2.DisplayMember = "TypeName";
			_recurrence.YearlyMonth2.ValueMember = "Type";
			_recurrence.YearlyMonth2.DataSource = recurrenceMonthTypeData.Copy();
		}


		/// <summary>
		/// Single-letter codes for day kinds and weekdays, with Thursday as R and Saturday as A;
		/// these are the values PrepareRecurrenceDataForSave stores.
		/// </summary>
		private void BindRecurrenceDayTypeData()
		{
			DataTable recurrenceDayTypeData = new DataTable();
			recurrenceDayTypeData.Columns.Add("Type", typeof(string));
			recurrenceDayTypeData.Columns.Add("TypeName", typeof(string));

			DataRow dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="D";
			dr["TypeName"]="day";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="K";
			dr["TypeName"]="weekday";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="E";
			dr["TypeName"]="weekend day";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="S";
			dr["TypeName"]="Sunday";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="M";
			dr["TypeName"]="Monday";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="T";
			dr["TypeName"]="Tuesday";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="W";
			dr["TypeName"]="Wednesday";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="R";
			dr["TypeName"]="Thursday";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="F";
			dr["TypeName"]="Friday";
			recurrenceDayTypeData.Rows.Add(dr);

			dr = recurrenceDayTypeData.NewRow();
			dr["Type"]="A";
			dr["TypeName"]="Saturday";
			recurrenceDayTypeData.Rows.Add(dr);

			_recurrence.MonthlyTypeOfDay.DisplayMember = "TypeName";
			_recurrence.MonthlyTypeOfDay.ValueMember = "Type";
			_recurrence.MonthlyTypeOfDay.DataSource = recurrenceDayTypeData;

			_recurrence.YearlyDayOfWeek.DisplayMember = "TypeName";
			_recurrence.YearlyDayOfWeek.ValueMember = "Type";
			_recurrence.YearlyDayOfWeek.DataSource = recurrenceDayTypeData.Copy();
		}

		/// <summary>
		/// Writes the new end into row 0 and into the end date picker, then assigns that picker to
		/// the end time picker's DatePicker.
		/// </summary>
		private void UpdateEndTime(System.DateTime newDateTime)
		{
			_timeblockGeneralData[0]["EndDate"] = newDateTime;
			_general.EndDatePicker.ObjectValue = newDateTime;
			_general.EndTimePicker.DatePicker = _general.EndDatePicker;
		}
		/// <summary>
		/// Returns the trimmed text as a boxed int. If parsing fails, the textbox is blanked and
		/// DBNull is returned. For example, " 3 " gives 3, while "3x" gives DBNull and an empty
		/// box.
		/// </summary>
		private object ParseNumeric(System.Windows.Forms.TextBox textbox)
		{
			object ret;
			try
			{
				ret = Int32.Parse(textbox.Text.Trim());
			}
			catch
			{
				textbox.Text = "";
				ret = System.DBNull.Value;
			}
			return ret;
		}
	
		/// <summary>
		/// Defaults to switching to the Recurrence tab and loading its data.
		/// </summary>
		private void ToggleRecurringTimeblock(bool recurring)
		{
			this.ToggleRecurringTimeblock(recurring, true);
		}

		/// <summary>
		/// Flags the row and the field, shows Remove Recurrence and the matching General panel, and
		/// adds or removes the Recurrence tab.
		/// </summary>
		private void ToggleRecurringTimeblock(bool recurring, bool moveToRecurring)
		{
			// Skipped when no general data has been assigned yet.
			if (_timeblockGeneralData != null)
				_timeblockGeneralData[0]["IsRecurring"] = recurring;
			_recurringTimeblock = recurring;
				
			_removeRecurrenceBtn.Visible = recurring;

			_general.RecurrencePanel.Visible = recurring;
			_general.NoRecurrencePanel.Visible = !recurring;

			if (!recurring)
			{
				if (_recurringTab != null)
					_tabs.RemoveTab(_recurringTab);
			}
			else
			{
				// Always Add Recurrence Tab
				HandleDoNotScheduleEnableDisable(true);
				_recurringTab = _tabs.AddTab(_TabRecurrence, _recurrencePanel);
				HandleDoNotScheduleEnableDisable(_general.DoNotScheduleCheckbox.Checked);

				// OnLoadTask passes false, so opening a recurring timeblock neither jumps to the
				// Recurrence tab nor reloads the recurrence row here.
				if (moveToRecurring)
				{
					_tabs.SelectedTab = _tabs.TabPages[_TabRecurrence];
					BindTimeblockRecurrenceData();
				}

				// When transitioning from a non-recurring timeblock to recurring
				// timeblock, the user may select All Day, in which case we need
				// to update the Timeblock's DataRowView with the new value so
				// when we go to the General tab, we don't receive an exception
				// saying the dates don't line up because the view did not get updated.
				// For the same reason, we must update the start and end recurrence picker
				// times.
				if ((bool)_timeblockGeneralData[0]["AllDay"])
				{
					_timeblockGeneralData[0].BeginEdit();
					System.DateTime startDate = (System.DateTime)_timeblockGeneralData[0]["StartDate"];
					startDate -= startDate.TimeOfDay;
					_timeblockGeneralData[0]["StartDate"] = startDate;
					_recurrence.StartTimePicker.Date = startDate;
	
					System.DateTime endDate = (System.DateTime)_timeblockGeneralData[0]["EndDate"];
					// Moves the end to the next midnight; for example, an end at 09:30 gains 14:30
					// and lands on 00:00 of the following day.
					endDate += System.TimeSpan.FromHours(24) - endDate.TimeOfDay;
					_timeblockGeneralData[0]["EndDate"] = endDate;
					_recurrence.EndTimePicker.Date = endDate;
					_timeblockGeneralData[0].EndEdit();
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Read-only views of checkbox and radio state that callers query on save.
		/// </summary>
		public bool AllDay 
		{
			get { return _general.AllDayCheckBox.Checked; } 
		}
		public bool AllowSpecificLocations
		{
			get { return _locations.AllowOnlySpecific.Checked; }
		}
		public bool AllowSpecificReasons
		{
			get { return _reasons.AllowSpecificReasons.Checked; }
		}
		public bool DenySpecificReasons
		{
			get { return _reasons.DenySpecificReasons.Checked; }
		}

		/// <summary>
		/// Shows or hides the recurrence pieces to match the flag given to the constructor, without
		/// changing the selected tab, before the base class loads.
		/// </summary>
		public override void OnLoadTask()
		{
			ToggleRecurringTimeblock(_recurringTimeblock, false);		
			base.OnLoadTask ();
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Builds the General summary text from the general row and the recurrence row; both views
		/// need a row 0.
		/// </summary>
		private void UpdateRecurrenceDescription()
		{
			if (_recurringTimeblock)
				_general.RecurrenceDescription.Text = Appointments.AppointmentHelper.CreateRecurrenceString(_timeblockGeneralData[0].Row, _timeblockRecurrenceData[0].Row);
		}

		/// <summary>
		/// Generic function to create a context menu for any of the three grids in this timeblock
		/// </summary>
		private ContextMenu CreateContextMenu(EventHandler handler)
		{
			return new ContextMenu(new MenuItem[] { new MenuItem("Delete", handler) });
		}

		/// <summary>
		/// Returns early when the grid has no current row (Position below 0). Otherwise it asks for
		/// confirmation using the row's Name, then copies the given columns into a new
		/// combobox-table row with Order 1. It adds that row, deletes the grid row and moves the
		/// grid back to its first row.
		/// </summary>
		private void DeleteItemFromGrid(MultilineGrid grid, DataTable comboboxData, string[] columns)
		{
			if (grid.BindingManager.Position < 0)
				return;

			DataRowView row = grid.BindingManager.Current as DataRowView;
			if (DialogResult.Yes != Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper.ShowQuestion(String.Format(_ConfirmDelete, Convert.ToString(row["Name"]))))
				return;
			
			DataRow newRow = comboboxData.NewRow();
			newRow[_OrderColumn] = 1;
			foreach(string column in columns)
				newRow[column] = row[column];
			
			comboboxData.Rows.Add(newRow);
			row.Delete();
			grid.BindingManager.Position = 0;
		}

		/// <summary>
		/// Creates a grid row from the selected combobox item. It stamps the practice and timeblock
		/// IDs, copies the given columns, and sets Allowed and LimitPerTimeblock only when they are
		/// supplied. It then commits with EndEdit, deletes the combobox row and resets the
		/// selection to the placeholder. For the reason views, Allowed decides which filtered grid
		/// shows the new row.
		/// </summary>
		private void AddItemToGrid(DataView gridData, System.Windows.Forms.ComboBox combobox, string[] columns, bool? allowed, int? limitPerTimeblock)
		{
			DataRowView newRow = gridData.AddNew();
			DataRowView comboBoxRow = combobox.SelectedItem as DataRowView;
			newRow["PracticeID"] = _practiceID;
			newRow["TimeblockID"] = _timeblockID;
			
			foreach(string column in columns)
				newRow[column] = comboBoxRow[column];
			
			if (allowed != null)
				newRow["Allowed"] = allowed;
			if (limitPerTimeblock != null)
				newRow["LimitPerTimeblock"] = limitPerTimeblock;
			
			newRow.EndEdit();
			// Deleting the source row keeps each ID in only one place; DeleteItemFromGrid does the
			// reverse.
			comboBoxRow.Delete();
			combobox.SelectedIndex = 0;
		}
		#endregion
	
		#region Events
		/// <summary>
		/// Copies the chosen legend row's first two columns into row 0 as name and color, so the
		/// legend view's column order matters. EndCurrentEdit then pushes the values to the bound
		/// controls.
		/// </summary>
		private void Event_TimeblockNameComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			DataRowView dataRowView = (DataRowView)_general.TimeblockNameComboBox.SelectedItem;
			_timeblockGeneralData[0]["TimeblockName"] = dataRowView[0];
			_timeblockGeneralData[0]["TimeblockColor"] = dataRowView[1];
			
			this.BindingContext[_timeblockGeneralData].EndCurrentEdit();
		}
		/// <summary>
		/// The event is raised first; then the Recurrence tab is shown and loaded, and its controls
		/// are reseeded from the start date.
		/// </summary>
		private void Event_RecurrenceButton_Click(object sender, EventArgs e)
		{
			if (this.AddRecurrence != null)
				this.AddRecurrence(this, e);
			
			ToggleRecurringTimeblock(true);
			UpdateRecurrenceUIFromStartDate();
		}

		/// <summary>
		/// Opens the color picker preset to the swatch color. A new choice is stored as an ARGB
		/// int, and focus then moves to the description box.
		/// </summary>
		private void Event_ColorCodeButton_Click(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.FullOpen = true;
			colorDialog.Color = _general.ColorSwatch.BackColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				_timeblockGeneralData[0]["TimeblockColor"] = colorDialog.Color.ToArgb();
				this.BindingContext[_timeblockGeneralData].EndCurrentEdit();
			}
			_general.TimeblockDescTextBox.Focus();
		}

		private void Event_RemoveRecurrence_Click(object sender, EventArgs e)
		{
			if (DialogResult.Yes != Norvavo.Superbill.Windows.Tasks.Controllers.MessageBoxHelper.ShowQuestion(PROMPT_REMOVE_RECURRENCE))
				return;

			if (this.RemoveRecurrence != null)
				this.RemoveRecurrence(this, e);
			
			ToggleRecurringTimeblock(false);
		}

		public void SaveTimeBlockDetail()
		{
			// We must call PrepareDoNotSchedule() and PrepareRecurrenceDataForSave before 
			// PrepareDataForSave, because otherwise they will not get called with the
			// proper recurrence information
			PrepareDoNotSchedule();
			PrepareRecurrenceDataForSave(); // PrepareRecurrenceDataForSave also handles the dates
			PrepareDataForSave();
			// Row 0 must exist; EndEdit commits the values written above.
			_timeblockGeneralData[0].EndEdit();

			if (_recurringTimeblock)
				_timeblockRecurrenceData[0].EndEdit();
		}

		private void Event_Save_Click(object sender, EventArgs e)
		{
			if (this.Save != null)
				this.Save(this, new EventArgs());
		}

		private void Event_Cancel_Click(object sender, EventArgs e)
		{
			if (this.Cancel != null)
				this.Cancel(this, new EventArgs());
		}
		/// <summary>
		/// Fires for both the radio being cleared and the one being set; only the newly checked one
		/// reseeds the defaults and rewrites the row.
		/// </summary>
		private void Event_Recurrence_CheckedChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked)
			{
				UpdateRecurrenceUIFromStartDate();
				PrepareRecurrenceDataForSave();
			}
		}

		private void Event_Tabs_SelectionChanged(object sender, EventArgs e)
		{
			// Returning to General on a recurring block rebuilds the recurrence row and dates and
			// refreshes the description. Any other switch copies the General start and end into
			// the Recurrence pickers.
			if (_tabs.SelectedTab.Title == _TabGeneral && _recurringTimeblock) // General timeblock
			{
				PrepareRecurrenceDataForSave();
				UpdateRecurrenceDescription();
			}
			else
			{
				_recurrence.StartDatePicker.ObjectValue = _general.StartDatePicker.ObjectValue;
				_recurrence.StartTimePicker.Date = _general.StartTimePicker.Date;
				_recurrence.EndTimePicker.Date = _general.EndTimePicker.Date;
			}
		}

		private void Event_LocationsGrid_Delete(object sender, EventArgs e)
		{
			// _ServiceLocationColumns lists the columns copied back to the location table.
			DeleteItemFromGrid(_locations.LocationsGrid, _serviceLocationData.Table, _ServiceLocationColumns);
		}

		private void Event_AllowedReasonsGrid_Delete(object sender, EventArgs e)
		{
			DeleteItemFromGrid(_reasons.AllowedReasonsGrid, _appointmentReasonData.Table, _AppointmentReasonColumns);
		}

		private void Event_DeniedReasonsGrid_Delete(object sender, EventArgs e)
		{
			// _appointmentReasonData2 shares its table with the allowed combobox, so the returned
			// reason reappears in both.
			DeleteItemFromGrid(_reasons.DeniedReasonsGrid, _appointmentReasonData2.Table, _AppointmentReasonColumns);
		}

		private void Event_LocationsAddButton_Click(object sender, EventArgs e)
		{
			AddItemToGrid(_timeblockToServiceLocations, _locations.LocationCombobox, _ServiceLocationColumns, null, null);
		}

		private void Event_AllowedReasonsAddButton_Click(object sender, EventArgs e)
		{
			// "No limit" maps to 0. Any other text goes through TryParse, which also leaves 0 when
			// the text is not a whole number.
			int limit = 0;
			if (_reasons.LimitPerTimeblockCombobox.Text == _NoLimit)
				limit = 0;
			else
				int.TryParse(_reasons.LimitPerTimeblockCombobox.Text, out limit);
			
			AddItemToGrid(_timeblockToAllowedReasons, _reasons.AllowedReasonsCombobox, _AppointmentReasonColumns, true, limit);
		}
		private void Event_DeniedReasonsAddButton_Click(object sender, EventArgs e)
		{
			// Denied rows carry Allowed false and no limit.
			AddItemToGrid(_timeblockToDeniedReasons, _reasons.DeniedReasonsCombobox, _AppointmentReasonColumns, false, null);
		}

		private void Event_LocationsGrid_MouseUp(object sender, MouseEventArgs e)
		{
			// Only the right button opens the menu, at the click point relative to the grid.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
				_locationsContextMenu.Show(sender as Control, new Point(e.X, e.Y));
		}

		private void Event_AllowedReasonsGrid_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
				_allowedReasonsContextMenu.Show(sender as Control, new Point(e.X, e.Y));
		}

		private void Event_DeniedReasonsGrid_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
				_deniedReasonsContextMenu.Show(sender as Control, new Point(e.X, e.Y));
		}

		/// <summary>
		/// Example: a start at 09:00 on one day and an end at 17:00 on another day become an end at
		/// 17:00 on the start's day. Seconds come from the old end.
		/// </summary>
		private void Event_StartDatePicker_ObjectValueChanged(object sender, EventArgs e)
		{
			if (_timeblockDataLoaded)
			{
				// Get start and end times from clock pickers
				System.DateTime startTime = System.Convert.ToDateTime(_general.StartDatePicker.ObjectValue);
				System.DateTime endTime = System.Convert.ToDateTime(_general.EndDatePicker.ObjectValue);

				// If the start date != end date (i.e. an appointment must be a same-day event)
				// update the end date with the new start date's day and the end
				// time time.
				if (startTime.Date != endTime.Date)
					UpdateEndTime(new System.DateTime(startTime.Year, startTime.Month, startTime.Day, endTime.Hour, endTime.Minute, endTime.Second));
			}
		}

		private void Event_LocationsRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			
			// Only enabled radio buttons react. The Tag holds the Type code passed to the helper.
			if (rb.Enabled)
				HandleLocationEnableDisable(rb.Tag.ToString());
		}

		/// <summary>
		/// "A" disables the combobox and the grid, and any other code enables them. The Add button
		/// is always disabled here and turns on again only when a real combobox item is selected.
		/// </summary>
		private void HandleLocationEnableDisable(string locationType)
		{
			bool enabledFlag = true;
			if (locationType == "A")
				enabledFlag = false;
			else
				enabledFlag = true;

			_locations.LocationsAddButton.Enabled = false;
			_locations.LocationCombobox.Enabled = enabledFlag;
			_locations.LocationsGrid.Enabled = enabledFlag;
		}

		private void Event_ReasonsRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			
			if (rb.Enabled)
				HandleReasonEnableDisable(rb.Tag.ToString());	
		}

		/// <summary>
		/// "A" disables both sides, "S" enables only the allowed combobox, limit and grid, and "D"
		/// enables only the denied side. Any other code leaves both sides enabled, and both Add
		/// buttons are always disabled.
		/// </summary>
		private void HandleReasonEnableDisable(string reasonType)
		{
			bool allowedControlsEnableFlag = true;
			bool deniedControlsEnableFlag = true;

			switch (reasonType)
			{
				case "A":
					allowedControlsEnableFlag = false;
					deniedControlsEnableFlag = false;
					break;
				case "S":
					allowedControlsEnableFlag = true;
					deniedControlsEnableFlag = false;
					break;
				case "D":
					allowedControlsEnableFlag = false;
					deniedControlsEnableFlag = true;
					break;
			}
			
			_reasons.AllowedReasonsAddButton.Enabled = false;
			_reasons.DeniedReasonsAddButton.Enabled = false;
			
			_reasons.AllowedReasonsCombobox.Enabled = allowedControlsEnableFlag;
			_reasons.LimitPerTimeblockCombobox.Enabled = allowedControlsEnableFlag;
			_reasons.AllowedReasonsGrid.Enabled = allowedControlsEnableFlag;
			
			_reasons.DeniedReasonsCombobox.Enabled = deniedControlsEnableFlag;
			_reasons.DeniedReasonsGrid.Enabled = deniedControlsEnableFlag;
		}

		private void Event_GeneralDoNotSchedule_CheckedChanged(object sender, EventArgs e)
		{
			HandleDoNotScheduleEnableDisable(_general.DoNotScheduleCheckbox.Checked);
		}

		/// <summary>
		/// Checked removes the Locations and Reasons tabs and clears their handles. Unchecked adds
		/// both at the end of the strip. Either way the General rules panel is enabled only while
		/// the box is unchecked.
		/// </summary>
		private void HandleDoNotScheduleEnableDisable(bool checkboxChecked)
		{
			if (checkboxChecked)
			{
				if (_locationsTab != null)
				{
					_tabs.RemoveTab(_locationsTab);
					_locationsTab = null;
				}
				if (_reasonsTab != null)
				{
					_tabs.RemoveTab(_reasonsTab);
					_reasonsTab = null;
				}
			}
			else
			{
				_locationsTab = _tabs.AddTab(_TabLocations, _permittedLocationsPanel);
				_reasonsTab = _tabs.AddTab(_TabReasons, _permittedReasonsPanel);
			}
			_general.TimeblockRulesControlsPanel.Enabled = !checkboxChecked;
		}

		private void Event_GeneralLimitTo_CheckedChanged(object sender, EventArgs e)
		{
			HandleLimitToEnableDisable(_general.LimitToCheckbox.Checked);
		}

		/// <summary>
		/// The General limit combobox is usable only while "limit to" is checked.
		/// </summary>
		private void HandleLimitToEnableDisable(bool checkboxChecked)
		{
			_general.LimitAppointmentCombobox.Enabled = checkboxChecked;
		}

		private void Event_GeneralDisplayExplanation_CheckedChanged(object sender, EventArgs e)
		{
			HandleDisplayExplanationEnableDisable(_general.DisplayExplanationCheckbox.Checked);
		}

		/// <summary>
		/// The explanation text box is usable only while "display explanation" is checked.
		/// </summary>
		private void HandleDisplayExplanationEnableDisable(bool checkboxChecked)
		{
			_general.DeniedAppointmentExplanation.Enabled = checkboxChecked;
		}
		#endregion
	}
}
