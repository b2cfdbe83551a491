/*
 * Drives the appointment editor for one appointment, which can be an existing record, a new one,
 * or a single occurrence of a recurring series that has not been saved yet. The constructor checks
 * the GeneralParameters and picks one of three start overloads. Each leads into InitTask, which
 * builds the AppointmentDetailsControl, wires its events and loads the working DataSet from the
 * appointment broker. Every handler reads and writes row 0 of that DataSet's Appointment table,
 * and selector tasks write their results back into it. Saving runs PrepareDataSet, ValidateData,
 * SaveAppointmentData and UpdateAppointmentData in that order, then closes. OnUnload reports the
 * outcome through OnResult and AppointmentModified.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task;
using Norvavo.Superbill.Windows.UI.Controls;

using static Norvavo.Windows.Forms.LookupBox;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
	/// <summary>
	/// Fields used here but not declared here, such as _practiceID, _editing and _control, come
	/// from the base class chain, as do SetStartEndDate and SetDefaultAppointmentOptions.
	/// </summary>
	[TaskName("Appointment Details")]
	[HelpTopicId("70", HelpTopicIdType.Edit)]
	[HelpTopicId("264")]
	[SoftwareFeatureRestriction(SoftwareFeature.Calendar)]
	public class AppointmentDetailsTask : AppointmentDetailBaseTask
	{
		#region Constants

		/// <summary>
		/// These are keys that callers put into GeneralParameters. Several of them are also used as
		/// column names on the Appointment row: StartDate, EndDate, the patient name parts and
		/// DefaultServiceLocationID. Renaming one therefore changes both the parameter contract and
		/// the column access.
		/// </summary>
		public const string ParameterAppointmentID = "AppointmentID";
		public const string ParameterEditing = "Editing";
		public const string ParameterStartDate = "StartDate";
		public const string ParameterEndDate = "EndDate";
		public const string ParameterRecurring = "Recurring";
		public const string ParameterRecurrenceSeriesOpened = "RecurrenceSeriesOpened";
		public const string ParameterPracticeID = "Practice";
		public const string ParameterPatientID = "PatientID";
		public const string ParameterPatientPrefix = "PatientPrefix";
		public const string ParameterPatientFirstName = "PatientFirstName";
		public const string ParameterPatientMiddleName = "PatientMiddleName";
		public const string ParameterPatientLastName = "PatientLastName";
		public const string ParameterPatientSuffix = "PatientSuffix";
		public const string ParameterDefaultServiceLocationID = "DefaultServiceLocationID";
		public const string ParameterAppointmentResourceTypeID = "AppointmentResourceTypeID";
		public const string ParameterResourceID = "ResourceID";
		public const string ParameterResourceDisplayName = "ResourceDisplayName";

		const string _Title = "Appointment Details";

		const string _PatientSelectorTask = "Patient Selector";
		const string _PatientSelectorTaskBlockReason = "Please finish selecting a Patient";
		const string _PatientSelectorPatientID = "PatientID";

		const string _ServiceLocationTable = "SERVICELOCATIONS";

		const string _AppointmentOverbookedTable = "AppointmentOverbooked";

		const string _AppointmentConfirmationStatusTable = "AppointmentConfirmationStatus";
		const string _AppointmentConfirmationStatusSort = "Name";

		const string _AppointmentTable = "Appointment";
		const string _AppointmentAppointmentID = "AppointmentID";
		const string _AppointmentUniqueID = "UniqueID";
		/// <summary>
		/// Column prefix handed to DataHelper.PrefixedNameExpression, which builds the computed
		/// PatientName column on the Appointment table.
		/// </summary>
		const string _AppointmentPatientPrefix = "Patient";
		const string _AppointmentPatientName = "PatientName";
		const string _AppointmentResources = "Resources";
		const string _AppointmentPrimaryReason = "PrimaryReason";

		const string _AppointmentReasonTable = "AppointmentReason";
		const string _AppointmentDetailReasonTable = "AppointmentDetailReason";
		const string _AppointmentReasonDuration = "Duration";
		/// <summary>
		/// DataColumn expression: a reason with DefaultDurationMinutes 30 shows "30 mins".
		/// </summary>
		const string _AppointmentReasonDurationExpression = "DefaultDurationMinutes + ' mins'";
		const string _AppointmentReasonText = "DisplayText";
		/// <summary>
		/// DataColumn expression: a reason named Checkup with PrimaryAppointment = 1 shows "Checkup
		/// (Primary)". Any other value shows just "Checkup".
		/// </summary>
		const string _AppointmentReasonTextExpression = "Name + IIF(PrimaryAppointment = 1, ' (Primary)', '')";
		const string _AppointmentReasonName = "Name";

		const string _AppointmentDetailResourceTable = "AppointmentDetailResource";
		const string _AppointmentResourceTypeID = "AppointmentResourceTypeID";
		const string _ResourceID = "ResourceID";
		const string _AppointmentResourceName = "Name";

		const string _AppointmentRecurrenceTable = "AppointmentRecurrence";

		const string _ValidationError_Patient = "Patient needs to be selected.";
		const string _ValidationError_Subject = "Subject needs to be filled out.";
		const string _ValidationError_ServiceLocation = "Service Location needs to be selected.";
		const string _ValidationError_Resource = "At least one resource needs to be selected.";
		const string _ValidationError_SameDate = "The start and end date and time can't be the same.";
		const string _ValidationError_EndDate = "The end date has to be after the start date.";

		const string _PatientRequiredForPatientCase = "You need to select a patient before selecting a case";
		const string _PatientCaseRequiredForAuthorization = "You need to select a case before selecting an authorization";

		const string _AppointmentDeletedError = "This appointment was deleted please click cancel";
		const string _AskToCopyDocuments = "This appointment was created from a recurring appointment. Would you like\nto automatically attach the documents for the recurrence to this appointment?";
		const string _DocumentsNotAvailable = "Sorry, documents will not be available for this appointment until you have saved";
		const string _TasksNotAvailable = "Sorry, tasks will not be available for this appointment until you have saved";

		private const string PROMP_CANCEL_TASK = "Are you sure you want to cancel and abort your change to appointment record?";

		/// <summary>
		/// Help topic IDs picked by Event_SelectTabPage and Event_SelectAppointmentType depending
		/// on the tab and on whether the appointment is being edited.
		/// </summary>
		const string _EditHelpTopicID = "70";
		const string _PatientHelpTopicID = "265";
		const string _OtherHelpTopicID = "267";
		const string _DocumentsHelpTopicID = "215";

		#endregion

		#region Member Variables

		/// <summary>
		/// The single editor control. InitTask also assigns it to the inherited _control.
		/// </summary>
		AppointmentDetailsControl _appointmentControl;
		DocumentContainerPlugin _documentContainer;
		UserTaskContainerPlugin _userTaskContainer;
		/// <summary>
		/// Focus target queued by the selector result handlers. OnTaskActivated applies it once and
		/// then resets it to None.
		/// </summary>
		AppointmentDetailsControl.FocusedControl _setFocusTo = AppointmentDetailsControl.FocusedControl.None;

		/// <summary>
		/// -1 means a new, unsaved appointment. For an occurrence opened from a recurring series,
		/// this holds the series' appointment ID rather than an occurrence ID.
		/// </summary>
		int _appointmentID = -1;
		bool _recurring = false;
		bool _recurrenceSeriesOpened = false;
		/// <summary>
		/// Becomes true only after a successful save. OnUnload uses it to decide whether the
		/// DataSet is returned under "Data".
		/// </summary>
		bool _result = false;
		/// <summary>
		/// Tells the caller to redraw the calendar. It is set when the appointment turns out to be
		/// deleted, when an occurrence is loaded, or when resources or the recurrence change on
		/// save.
		/// </summary>
		bool _refreshCalendar = false;

		/// <summary>
		/// Working data for the whole task. Row 0 of the Appointment table is the record that every
		/// handler edits.
		/// </summary>
		DataSet _appointment = null;
		GeneralParameters _appointmentDetailTaskParameters;
		/// <summary>
		/// Read once in the constructor, before InitTask can call DisplayPatientAlerts, which
		/// returns early when this is false.
		/// </summary>
		private bool _canReadPatient;

		public event TaskResultHandler AppointmentModified;

		/// <summary>
		/// Set in OnLoadTask from the practice's software features. Event_Save reads it again
		/// before offering to copy documents from the series.
		/// </summary>
		bool _allowDocuments = false;

		#endregion

		#region Constructor

		public AppointmentDetailsTask(GeneralParameters parameters)
		{
			_appointmentDetailTaskParameters = parameters;

			// Must be read before the start overloads run, because InitTask may already show
			// patient alerts.
			_canReadPatient = SystemSettingsController.HasPermission(SecurityPermission.PatientView);

			// validate GeneralParameters
			bool edit = false;
			bool recurring = false;
			int practiceID = -1;

			// if Editing and Practice parameters were given - then will open appointment with intent to edit
			if (parameters.ContainsKey(ParameterEditing) && parameters.ContainsKey(ParameterPracticeID))
			{
				edit = (bool)parameters[ParameterEditing];
				practiceID = (int)parameters[ParameterPracticeID];
			}
			else
			{
				throw new ArgumentException("Editing and Practice parameters required in GeneralParameters");
			}

			// if Recurring was given, assign else if not given and editing throw exception
			if (edit && parameters.ContainsKey(ParameterRecurring))
			{
				recurring = (bool)parameters[ParameterRecurring];
			}
			else if (edit && !parameters.ContainsKey(ParameterRecurring))
			{
				throw new ArgumentException("Recurring parameter required in GeneralParameters when in edit mode");
			}

			// if not editing, for new appointment and StartDate was given
			if (!edit && parameters.ContainsKey(ParameterStartDate))
			{
				// create new appointment with given start date
				this.AppointmentDetailsTaskStart(practiceID, (DateTime)parameters[ParameterStartDate]);
			}
			else if (!edit && !parameters.ContainsKey(ParameterStartDate))
			{
				throw new ArgumentException("StartDate parameter required in GeneralParameters when creating a new appointment");
			}

			// if edit mode and not recurring show existing
			if (edit && !recurring && parameters.ContainsKey(ParameterAppointmentID))
			{
				this.AppointmentDetailsTaskStart(practiceID, (int)parameters[ParameterAppointmentID]);
			}
			else if (edit && !recurring && !parameters.ContainsKey(ParameterAppointmentID))
			{
				throw new ArgumentException("AppointmentID parameter required in GeneralParameters when opening an existing appointment");
			}

			// if edit mode show appointment based on start date
			if (edit && recurring == true && parameters.ContainsKey(ParameterRecurrenceSeriesOpened) && parameters.ContainsKey(ParameterAppointmentID) && parameters.ContainsKey(ParameterStartDate) && parameters.ContainsKey(ParameterEndDate))
			{
				// AppointmentID is now actually the first appointment id, we are not querying the db for the id any more
				this.AppointmentDetailsTaskStart(practiceID, (int)parameters[ParameterAppointmentID], recurring, (bool)parameters[ParameterRecurrenceSeriesOpened], (DateTime)parameters[ParameterStartDate], (DateTime)parameters[ParameterEndDate]);
			}
			else if (edit)
			{
				if (recurring)
				{
					if (!parameters.ContainsKey(ParameterRecurrenceSeriesOpened) || !parameters.ContainsKey(ParameterAppointmentID) || !parameters.ContainsKey(ParameterStartDate) || !parameters.ContainsKey(ParameterEndDate))
					{
						throw new ArgumentException(string.Format("{0}, {1}, {2}, and {3} parameters required in GeneralParameters when opening a recurring appointment", ParameterRecurrenceSeriesOpened, ParameterAppointmentID, ParameterStartDate, ParameterEndDate));
					}
				}
			}

			// Column lists keyed by upper-case table name. They are passed to ClosingMessage
			// together with the DataViews it is given.
			Dictionary<string, List<string>> editColumns = new Dictionary<string, List<string>>();
			editColumns.Add(_AppointmentTable.ToUpper(), new List<string>(new string[] { "IsRecurring" }));

			// Must come after InitTask, because the control and its data sources are created
			// there. The dialog title falls back to "Appointment Detail" when there is no active
			// form.
			ClosingMessage = new ClosingMessage(PROMP_CANCEL_TASK, (Form.ActiveForm != null ? Form.ActiveForm.Text : "Appointment Detail"), Control, DialogResult.Yes, new DataView[] { _appointmentControl.AppointmentDataSource, _appointmentControl.AppointmentRecurrenceDataSource, _appointmentControl.ResourcesSelectedDataSource, _appointmentControl.LocationsDataSource, _appointmentControl.StatusesDataSource}, editColumns);
			ClosingMessage.ShowMessage = true;
		}

		#endregion

		#region Detail Task Start

		/// <summary>
		/// Existing, non-recurring appointment. Both dates are DateTime.Now because InitTask does
		/// not read them on this path.
		/// </summary>
		private void AppointmentDetailsTaskStart(int practiceID, int appointmentID)
		{
			this.InitTask(practiceID, appointmentID, true, DateTime.Now, DateTime.Now, false, false);
		}

		/// <summary>
		/// Occurrence or series of a recurring appointment. The dates are the occurrence's own
		/// start and end.
		/// </summary>
		private void AppointmentDetailsTaskStart(int practiceID, int appointmentID, bool recurring, bool recurrenceSeriesOpened, DateTime startDate, DateTime endDate)
		{
			this.InitTask(practiceID, appointmentID, true, startDate, endDate, recurring, recurrenceSeriesOpened);
		}

		/// <summary>
		/// New appointment. Only startDate is used, and the end date is derived later in
		/// CreateAppointmentDetail.
		/// </summary>
		private void AppointmentDetailsTaskStart(int practiceID, DateTime startDate)
		{
			this.InitTask(practiceID, -1, false, startDate, DateTime.Now, false, false);
		}

		/// <summary>
		/// Shared start-up routine. It stores the mode flags, creates and wires the control, then
		/// loads or creates the DataSet. Next it binds statuses, locations, reasons, resources and
		/// recurrence to the control, and finally applies any resource or default location passed
		/// in by the caller. If the appointment cannot be loaded, it returns early and leaves only
		/// the "deleted" overlay bound.
		/// </summary>
		private void InitTask(int practiceID, int appointmentID, bool edit, DateTime startDate, DateTime endDate, bool recurring, bool recurrenceSeriesOpened)
		{
			// save initial parameters
			_practiceID = practiceID;
			_appointmentID = appointmentID;
			_editing = edit;
			_recurring = recurring;
			_recurrenceSeriesOpened = recurrenceSeriesOpened;

			SetTitle(_Title);

			// create the control
			_control = _appointmentControl = new AppointmentDetailsControl(_practiceID, _appointmentID, _recurring && _recurrenceSeriesOpened, _editing);
			_appointmentControl.Editing = _editing;

			// set appointment control's TimeSlotInterval based on the slotInterval Setting
			int timeSlotInterval = 0;
			base.SetDefaultAppointmentOptions(ref timeSlotInterval);
			_appointmentControl.TimeSlotIntervalMinutes = timeSlotInterval;

			// register control events
			_appointmentControl.Cancel += new EventHandler(Event_Cancel);
			_appointmentControl.Save += new EventHandler(Event_Save);

			// Ctrl+S runs the same Event_Save handler as the Save button.
			RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(SaveButton)));

			_appointmentControl.PatientClick += new EventHandler(Event_PatientClick);
			_appointmentControl.PatientDetailClick += new EventHandler(Event_PatientDetailClick);
			_appointmentControl.PatientValidate += new EventHandler<LookupEventArgs>(Event_PatientValidate);
			_appointmentControl.PatientRemove += new EventHandler(Event_PatientRemove);
			_appointmentControl.AuthorizationClick += new EventHandler(Event_AuthorizationClick);
			_appointmentControl.AuthorizationRemove += new EventHandler(Event_AuthorizationRemove);
			_appointmentControl.CaseClick += new EventHandler(Event_CaseClick);
			_appointmentControl.CaseDetailClick += new EventHandler(Event_CaseDetailClick);
			_appointmentControl.CaseRemove += new EventHandler(Event_CaseRemove);
			_appointmentControl.RecurrenceAdded += new EventHandler(Event_RecurrenceAdded);
			_appointmentControl.RecurrenceRemoved += new EventHandler(Event_RecurrenceRemoved);
			_appointmentControl.SelectTabPage += new EventHandler(Event_SelectTabPage);
			_appointmentControl.SelectAppointmentType += new EventHandler(Event_SelectAppointmentType);
			_appointmentControl.CheckEligibilityClick += new EventHandler(Event_CheckEligibilityClick);
			_appointmentControl.CollectPatientPayment += Detail_CollectPatientPayment;

			// load grid setup data
			_appointmentControl.ReasonsGridSetupData = AppointmentDetailsTask.LoadDocumentFromResource(GetType(), "Grid_AppointmentDetails_Reasons.xml");
			_appointmentControl.ResourcesGridSetupData = AppointmentDetailsTask.LoadDocumentFromResource(GetType(), "Grid_AppointmentDetails_Resources.xml");

			_appointmentControl.ReasonsComboBoxSetupData = AppointmentDetailsTask.LoadDocumentFromResource(GetType(), "MultiColumnComboBox_AppointmentDetails_Reasons.xml");

			if (_editing)
			{
				// load data from database
				if (IsFromRecurring())
				{
					// appointmentID is now actually the recurring appointment ID and this is called to load the recurring details for first occurance
					_appointment = GetAppointmentDetail(startDate, endDate);
				}
				else
				{
					// when appointmentID is an id of an appointment it works fine
					_appointment = GetAppointmentDetail();
				}

				// check to see if the appointment was deleted by someone else
				if (_appointment == null || _appointment.Tables[_AppointmentTable].Rows.Count == 0)
				{
					// outside process deleted appointment, user clicked on it, add a control to set appointment not exist
					SetAppointmentNoLongerExists();
					return;
				}

				// Patient alerts are shown only when the loaded appointment already has a patient.
				if (_appointment.Tables[_AppointmentTable].Rows[0]["PatientID"] != DBNull.Value)
				{
					DisplayPatientAlerts(Convert.ToInt32(_appointment.Tables[_AppointmentTable].Rows[0]["PatientID"]));
				}
			}
			else
			{
				// create new appointment data
				_appointment = CreateAppointmentDetail(startDate);

				if (_appointmentDetailTaskParameters.ContainsKey(ParameterPatientID))
				{
					UpdatePatientInfo(_appointmentDetailTaskParameters);
				}
			}

			// configure displayed Appointment Status list
			DataView statuses = new DataView(_appointment.Tables[_AppointmentConfirmationStatusTable]);

			// filter out Tentative status
			string appointmentStatus = (string)_appointment.Tables[_AppointmentTable].Rows[0]["AppointmentConfirmationStatusCode"];
			// With the status feature off, the Tentative row is deleted from the status table. The
			// exception is an existing appointment whose code is already "T", which keeps
			// Tentative so the current value still appears.
			if (false == PracticeController.CalendarAppointmentStatusFeatureEnabled)
			{
				// If not editing (i.e. new appointment), or if editing but the appointment status is not Tentative..
				if (!(_editing && appointmentStatus == "T"))
				{
					foreach (DataRowView statusView in statuses)
					{
						DataRow statusRow = statusView.Row;
						if ((string)statusRow["Name"] == "Tentative")
						{
							statusRow.Delete();
						}
					}
				}
			}
			// Sorting by Name gives the status list a stable alphabetical order, whatever order
			// the broker returned.
			statuses.Sort = _AppointmentConfirmationStatusSort;

			_appointmentControl.StatusesDataSource = statuses;

			// The reason catalogue table gets its Duration column here. The detail reason table
			// gets its own in CreateAppointmentDetail or GetAppointmentDetail.
			DataTable dt2 = _appointment.Tables[_AppointmentReasonTable];
			dt2.Columns.Add(_AppointmentReasonDuration, typeof(string), _AppointmentReasonDurationExpression);

			_appointmentControl.LocationsDataSource = _appointment.Tables[_ServiceLocationTable].DefaultView;

			// The whole DataSet is handed over so the control can reach both the catalogue tables
			// and the selected reason and resource tables.
			_appointmentControl.ReasonsAndResourcesDataSource = _appointment;

			// CalendarDate is added as an empty column when the returned Appointment table does
			// not already have it.
			if (!_appointment.Tables[_AppointmentTable].Columns.Contains("CalendarDate"))
			{
				_appointment.Tables[_AppointmentTable].Columns.Add("CalendarDate", typeof(DateTime));
			}
			_appointmentControl.AppointmentDataSource = _appointment.Tables[_AppointmentTable].DefaultView;
			_appointmentControl.AppointmentRecurrenceDataSource = _appointment.Tables[_AppointmentRecurrenceTable].DefaultView;
			_appointmentControl.ReasonsSelectedDataSource = _appointment.Tables[_AppointmentDetailReasonTable].DefaultView;
			_appointmentControl.ResourcesSelectedDataSource = _appointment.Tables[_AppointmentDetailResourceTable].DefaultView;

            // The quick-pay button appears only for an appointment loaded by ID (_appointmentID is
            // not -1) that has a patient, and only when PortalHelper allows it.
            if (_appointmentID != -1 && _appointment.Tables[_AppointmentTable].Rows[0]["PatientID"] != DBNull.Value && PortalHelper.ShowCollectPatientPaymentButton())
            {
                _appointmentControl.CreateCollectPatientPaymentButton();
            }

            // All three resource keys must be present. A partial set is ignored, and the values
            // must be boxed ints because they are cast directly.
            if (_appointmentDetailTaskParameters.ContainsKey(ParameterAppointmentResourceTypeID) && _appointmentDetailTaskParameters.ContainsKey(ParameterResourceID) && _appointmentDetailTaskParameters.ContainsKey(ParameterResourceDisplayName))
			{
				UpdateResource(_appointmentDetailTaskParameters);
			}

			// Any value whose string form parses as an int is accepted, for example 12 or "12".
			// Because this runs last, it overrides the location that CreateAppointmentDetail
			// preselects when only one location exists.
			int defaultServiceLocationId;
			if(_appointmentDetailTaskParameters.ContainsKey(ParameterDefaultServiceLocationID)
				&& int.TryParse(Convert.ToString(_appointmentDetailTaskParameters[ParameterDefaultServiceLocationID]), out defaultServiceLocationId))
			{
				UpdateServiceLocation(defaultServiceLocationId);
			}
		}
		#endregion

		#region Event Handlers

	    /// <summary>
	    /// Opens Collect Patient Payment with the practice ID, the patient ID and the EHR patient
	    /// ID. The EHR ID is 0 when translation fails. Without a patient, only a message box is
	    /// shown.
	    /// </summary>
	    private void Detail_CollectPatientPayment(object sender, EventArgs e)
        {
            if (_appointment.Tables[0].Rows[0]["PatientId"] == DBNull.Value)
	        {
	            MessageBox.Show("Can only use quick pay when a patient is assigned to this appointment.");
	            return;
	        }

            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("practiceId", _practiceID, true);
            parameters.Add("patientId", Convert.ToInt32(_appointment.Tables[0].Rows[0]["PatientID"]), true);
            parameters.Add("ehrPatientId", TranslatePmPatientidToEhrPatientId(getPmPatientId()));
            TaskRequest request = new TaskRequest("Collect Patient Payment");
            request.Parameters = parameters;
            OnSwitchTo(request);
        }

		/// <summary>
		/// The sender carries the action text. A null sender, a non-string sender or an empty
		/// string does nothing. The patient ID is read through XmlConvert, so a missing column or a
		/// null value both count as "no patient".
		/// </summary>
		void Event_CheckEligibilityClick(object sender, EventArgs e)
		{
			string eligibilityAction = sender as string;
			if (String.IsNullOrEmpty(eligibilityAction))
			{
				return;
			}
			object rawPatientId = _appointment.Tables[_AppointmentTable].Columns.Contains("PatientID")
				? _appointment.Tables[_AppointmentTable].Rows[0]["PatientID"] : null;
			int? currentPatient = (rawPatientId == null || rawPatientId == DBNull.Value)
				? (int?)null : XmlConvert.ToInt32(rawPatientId.ToString());
			if (currentPatient == null)
			{
				MessageBox.Show(string.Format("Unable to {0}: Please choose a Patient first.", eligibilityAction.ToLower()),
					"No Patient Selected", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}
			// Only the two known captions are handled. Any other non-empty text throws
			// NotImplementedException.
			switch (eligibilityAction)
			{
				case "Check Eligibility":
					// Every request carries a new Guid under "Unique", and it passes the patient
					// with Prepopulated set to false.
					GeneralParameters parameters = new GeneralParameters();
					parameters.Add("Unique", Guid.NewGuid(), true);
					parameters.Add("PatientID", currentPatient.Value, false);
					parameters.Add("Prepopulated", false, false);
					OnSwitchTo(new TaskRequest("Eligibility Check Task")
					{
						Parameters = parameters
					});
					break;
				case "Show Eligibility Report":
					// The report task expects a DataRowView, so a one-row PATIENT table is built
					// here from the appointment's patient ID, name and EligibilityHistoryID.
					DataSet eligibilityReportPatientDataSet = new DataSet();
					eligibilityReportPatientDataSet.Tables.Add("PATIENT");
					eligibilityReportPatientDataSet.Tables["PATIENT"].Columns.Add("PatientID", typeof(int));
					eligibilityReportPatientDataSet.Tables["PATIENT"].Columns.Add("FullName", typeof(string));
					eligibilityReportPatientDataSet.Tables["PATIENT"].Columns.Add("RequestID", typeof(int));
					DataRow patientRow = eligibilityReportPatientDataSet.Tables["PATIENT"].NewRow();
					patientRow["PatientID"] = currentPatient.Value;
					patientRow["FullName"] = _appointment.Tables[_AppointmentTable].Rows[0][_AppointmentPatientName];
					patientRow["RequestID"] = _appointment.Tables[_AppointmentTable].Rows[0]["EligibilityHistoryID"];
					eligibilityReportPatientDataSet.Tables["PATIENT"].Rows.Add(patientRow);
					GeneralParameters reportParams = new GeneralParameters();
					reportParams.Add("Unique", Guid.NewGuid(), true);
					reportParams.Add("Data", patientRow.Table.DefaultView[0], false);
					OnSwitchTo(new TaskRequest("Eligibility Report View Task")
					{
						Parameters = reportParams
					});
					break;
				default:
					throw new NotImplementedException("Unexpected command for Eligibility Button: " + eligibilityAction);
			}
		}


		/// <summary>
		/// Decides which plugin tabs are available. Documents require edit mode, a
		/// PracticeController section with the Documents feature, and the AppointmentDocumentsEdit
		/// permission. Tasks require edit mode and the AppointmentTasksAdd permission. Anything
		/// else disables that tab.
		/// </summary>
		public override void OnLoadTask()
		{
			if (Section is PracticeController)
		    {
                _allowDocuments = (Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.Documents);
		    }
			
			// attach the Document Plugin
			if (_editing &&
				(SystemSettingsController.HasPermission(SecurityPermission.AppointmentDocumentsEdit) && _allowDocuments))
			{
                GeneralParameters parameters = new GeneralParameters();
				parameters.Add("RecordType", DMSRecordType.Appointment);
				parameters.Add("RecordID", _appointmentID);
				parameters.Add("PracticeID", _practiceID);
				// The container is created even for an unsaved occurrence, with the series ID as
				// RecordID. Event_Save later reads its DocumentsCount to offer copying the series'
				// documents.
				_documentContainer = new DocumentContainerPlugin(parameters, _appointmentControl.TabControl, "Documents");
				_documentContainer.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.DocumentsAddAppointment);

				// An occurrence opened from a series has no record of its own yet, so a message
				// label fills the Documents panel instead of the plugin.
				if (IsFromRecurring())
				{
					// if recurring, the recurring appointment needs to be saved first
					// since this is an event for not yet created appointments, add message and disable everything
					Label docsMessage = new Label();
					_appointmentControl.DocumentControlPluginPanel.Controls.Add(docsMessage);
					docsMessage.TextAlign = ContentAlignment.MiddleCenter;
					docsMessage.Text = AppointmentDetailsTask._DocumentsNotAvailable;
					docsMessage.Dock = DockStyle.Fill;
				}
				else
				{
					// load the document plugin on the Documents Tab in place of the panel
					AttachPluginControl(_appointmentControl.DocumentControlPluginPanel, _documentContainer);					
				}
			}
			else
			{
				// disable documents tab
				_appointmentControl.DocumentsEnabled = false;
			}

			// attach task plugin
			if (_editing && SystemSettingsController.HasPermission(SecurityPermission.AppointmentTasksAdd))
			{
				GeneralParameters parameters = new GeneralParameters();
				parameters.Add("RecordType", DMSRecordType.Appointment);
				parameters.Add("RecordID", _appointmentID);
				parameters.Add("PracticeID", _practiceID);

				// create a container for the task plugin
				_userTaskContainer = new UserTaskContainerPlugin(parameters, _appointmentControl.TabControl, "Tasks");
				

				// The same rule applies to the Tasks tab: an unsaved occurrence shows a message
				// instead of the plugin.
				if (IsFromRecurring())
				{
					// show a message similar to Documents because tasks can't be added to unsaved appointments
					Label tasksMessage = new Label();
					_appointmentControl.UserTaskPluginPanel.Controls.Add(tasksMessage);
					tasksMessage.TextAlign = ContentAlignment.MiddleCenter;
					tasksMessage.Text = AppointmentDetailsTask._TasksNotAvailable;
					tasksMessage.Dock = DockStyle.Fill;
				}
				else
				{
					// load the plugin, tell it to display as an embedded task
					this.AttachPluginControl(_appointmentControl.UserTaskPluginPanel,_userTaskContainer);
				}
			}
			else
			{
				// disable tasks tab
				_appointmentControl.UserTasksEnabled = false;
			}

			// The control's own load step runs before the base task's load step.
			_appointmentControl.OnLoadTask();
			base.OnLoadTask();
		}

		/// <summary>
		/// Unhooks the handlers that InitTask subscribed and detaches the plugins. It then builds
		/// the result hashtable with Refresh, Recurring and RecurrenceSeriesOpened, plus Data after
		/// a successful save. The same result object goes first to OnResult and then to
		/// AppointmentModified. The finally block makes sure base.OnUnload runs even if reporting
		/// throws.
		/// </summary>
		protected override void OnUnload()
		{
			try
			{
				// unregister control events
				_appointmentControl.Cancel -= new EventHandler(Event_Cancel);
				_appointmentControl.Save -= new EventHandler(Event_Save);

				_appointmentControl.PatientClick -= new EventHandler(Event_PatientClick);
				_appointmentControl.PatientDetailClick -= new EventHandler(Event_PatientDetailClick);
				_appointmentControl.PatientValidate -= new EventHandler<LookupEventArgs>(Event_PatientValidate);
				_appointmentControl.PatientRemove -= new EventHandler(Event_PatientRemove);
				_appointmentControl.AuthorizationClick -= new EventHandler(Event_AuthorizationClick);
				_appointmentControl.AuthorizationRemove -= new EventHandler(Event_AuthorizationRemove);
				_appointmentControl.CaseClick -= new EventHandler(Event_CaseClick);
				_appointmentControl.CaseDetailClick -= new EventHandler(Event_CaseDetailClick);
				_appointmentControl.CaseRemove -= new EventHandler(Event_CaseRemove);
				_appointmentControl.RecurrenceAdded -= new EventHandler(Event_RecurrenceAdded);
				_appointmentControl.RecurrenceRemoved -= new EventHandler(Event_RecurrenceRemoved);

				_appointmentControl.SelectTabPage -= new EventHandler(Event_SelectTabPage);
				_appointmentControl.SelectAppointmentType -= new EventHandler(Event_SelectAppointmentType);

				// detach the plugins
				DetachPluginControl(_documentContainer);
				DetachPluginControl(_userTaskContainer);

				if (_documentContainer != null)
				{
					_documentContainer.Dispose();
				}

				// save result
				HashtableResultObject result;
				Hashtable results = new Hashtable();
				results.Add("Refresh", _refreshCalendar);
				results.Add(ParameterRecurring, _recurring);
				results.Add(ParameterRecurrenceSeriesOpened, _recurrenceSeriesOpened);

				if (_result)
				{
					results.Add("Data", _appointment);
				}

				result = new HashtableResultObject(_result, results);

				OnResult(result);
				OnAppointmentModified(result);
			}
			finally
			{
				base.OnUnload();
			}
		}
		#endregion

		#region Supporting Methods

		/// <summary>
		/// Recurring true and series not opened gives true, which means save must create a new
		/// appointment from the series. Recurring true with the series opened gives false, and so
		/// does a non-recurring appointment.
		/// </summary>
		private bool IsFromRecurring()
		{
			return _recurring && !_recurrenceSeriesOpened;
		}

		/// <summary>
		/// Puts a full-size message over the editor, disables Save and flags a calendar refresh, so
		/// the caller redraws a view that still shows the deleted appointment.
		/// </summary>
		private void SetAppointmentNoLongerExists()
		{
			Label appointmentDeleted = new Label();
			appointmentDeleted.Dock = DockStyle.Fill;
			appointmentDeleted.TextAlign = ContentAlignment.MiddleCenter;
			appointmentDeleted.Text = _AppointmentDeletedError;
			_appointmentControl.Controls.Add(appointmentDeleted);
			appointmentDeleted.BringToFront();
			_appointmentControl.SaveButtonEnabled = false;

			// refresh calendar since appointment was deleted
			_refreshCalendar = true;
		}

		/// <summary>
		/// Runs before ValidateData. For all-day appointments it re-applies SetStartEndDate to the
		/// row's own dates with allDay true, and timed appointments are left as they are.
		/// </summary>
		private void PrepareDataSet()
		{
			if (_appointmentControl.AllDay)
			{
				DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];
				SetStartEndDate(row, (DateTime)row[ParameterStartDate], (DateTime)row[ParameterEndDate], _appointmentControl.AllDay);
			}
		}

		/// <summary>
		/// Collects every failure instead of stopping at the first one. For example, a patient
		/// appointment with no patient and equal start and end times returns false with two
		/// messages. All-day appointments skip both date checks.
		/// </summary>
		private bool ValidateData(out ArrayList errorMessages)
		{
			ArrayList list = new ArrayList();
			DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];

			if (_appointmentControl.PatientAppointment && row["PatientID"] == DBNull.Value)
			{
				list.Add(_ValidationError_Patient);
			}

			// Convert.ToString turns DBNull into an empty string, so a null subject fails this
			// check just as "" does.
			if (!_appointmentControl.PatientAppointment
				&& Convert.ToString(row["Subject"]) == string.Empty)
			{
				list.Add(_ValidationError_Subject);
			}

			if (row["ServiceLocationID"] == DBNull.Value)
			{
				list.Add(_ValidationError_ServiceLocation);
			}

			// CurrentRows excludes resources the user has removed, so a list whose rows are all
			// marked deleted still counts as empty.
			DataView resources = new DataView(_appointment.Tables[_AppointmentDetailResourceTable]);
			resources.RowStateFilter = DataViewRowState.CurrentRows;
			if (resources.Count == 0)
			{
				list.Add(_ValidationError_Resource);
			}

			if (!_appointmentControl.AllDay && Convert.ToDateTime(row[ParameterStartDate]) == Convert.ToDateTime(row[ParameterEndDate]))
			{
				list.Add(_ValidationError_SameDate);
			}

			if (!_appointmentControl.AllDay && Convert.ToDateTime(row[ParameterStartDate]) > Convert.ToDateTime(row[ParameterEndDate]))
			{
				list.Add(_ValidationError_EndDate);
			}

			// The recurrence is checked only when its first row exists and is not marked deleted.
			// Errors come from AppointmentHelper, measured against the appointment's start date.
			if (_appointment.Tables.Contains(_AppointmentRecurrenceTable) && _appointment.Tables[_AppointmentRecurrenceTable].Rows.Count > 0 && _appointment.Tables[_AppointmentRecurrenceTable].Rows[0].RowState != DataRowState.Deleted)
			{
				// if recurring..
				DataRow recurrence = _appointment.Tables[_AppointmentRecurrenceTable].Rows[0];

				var errors = AppointmentHelper.GetRecurrenceErrors(recurrence, (DateTime)row[ParameterStartDate]);
				foreach(string error in errors)
				{
					list.Add(error);
				}
			}

			errorMessages = list;
			if (list.Count > 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Joins the current resource names with ", ", for example "X, Y". A new DataView shows
		/// current rows only, so removed resources are left out.
		/// </summary>
		private string GetResourcesString()
		{
			string str = "";
			DataView view = new DataView(_appointment.Tables[_AppointmentDetailResourceTable]);
			foreach (DataRowView row in view)
			{
				str += (str == "" ? "" : ", ") + Convert.ToString(row[_AppointmentResourceName]);
			}
			return str;
		}

		/// <summary>
		/// Returns the first reason flagged as primary, or an empty string when none is.
		/// </summary>
		private string GetPrimaryReason()
		{
			string str = "";
			DataView view = new DataView(_appointment.Tables[_AppointmentDetailReasonTable]);
			view.RowFilter = "PrimaryAppointment = 1";
			if (view.Count > 0)
			{
				str = Convert.ToString(view[0][_AppointmentReasonName]);
			}
			return str;
		}

		#region Patient Case

		/// <summary>
		/// Sets the case to the patient's default case. When the patient has none, or the broker
		/// call fails, the case is cleared. EndEdit commits the change on the row.
		/// </summary>
		private void PrepopulateCase(int patientID)
		{
			DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];

			DataView dv = GetDefaultPatientCase(patientID);
			if (dv != null && dv.Count > 0)
			{
				row["PatientCaseID"] = dv[0]["PatientCaseID"];
				row["PatientCaseName"] = dv[0]["Name"];
			}
			else
			{
				row["PatientCaseID"] = DBNull.Value;
				row["PatientCaseName"] = "";
			}

			row.EndEdit();
		}

		#endregion

		#region Patient Alert

		/// <summary>
		/// Does nothing without patient view permission. Otherwise alerts are added to the control
		/// and a top padding of 5 leaves room for them.
		/// </summary>
		private void DisplayPatientAlerts(int patientID)
		{
			if (!_canReadPatient)
			{
				return;
			}

			PatientAlertHelper.DisplayPatientAlerts(patientID, _appointmentControl, PatientAlertSource.Appointment);
			this._appointmentControl.MainDockPadding.Top = 5;
		}

		#endregion

		#region Patient/Provider/Resource Update

		/// <summary>
		/// Fills the patient from caller parameters. The "PatientID" key used here has the same
		/// value as ParameterPatientID.
		/// </summary>
		private void UpdatePatientInfo(GeneralParameters parameters)
		{
			UpdatePatientInfo(Convert.ToInt32(parameters["PatientID"]),
				Convert.ToString(parameters[ParameterPatientPrefix]),
				Convert.ToString(parameters[ParameterPatientFirstName]),
				Convert.ToString(parameters[ParameterPatientMiddleName]),
				Convert.ToString(parameters[ParameterPatientLastName]),
				Convert.ToString(parameters[ParameterPatientSuffix]));
		}

		/// <summary>
		/// Fills the patient from a lookup or selector row and also applies that patient's default
		/// service location, if it is not null.
		/// </summary>
		private void UpdatePatientInfo(DataRowView patientDataRowView)
		{
			UpdatePatientInfo(Convert.ToInt32(patientDataRowView["PatientID"]),
				Convert.ToString(patientDataRowView["Prefix"]),
				Convert.ToString(patientDataRowView["FirstName"]),
				Convert.ToString(patientDataRowView["MiddleName"]),
				Convert.ToString(patientDataRowView["LastName"]),
				Convert.ToString(patientDataRowView["Suffix"]));

			if (DBNull.Value != patientDataRowView[ParameterDefaultServiceLocationID])
			{
				UpdateServiceLocation((int)patientDataRowView[ParameterDefaultServiceLocationID]);
			}
		}

		/// <summary>
		/// Acts only when the patient actually changes. If the current patient is 10, choosing 10
		/// again keeps the case and authorization. Choosing 11 replaces the name parts, clears the
		/// authorization, loads 11's default case and shows 11's alerts.
		/// </summary>
		private void UpdatePatientInfo(int patientID, string prefix, string firstName, string middleName, string lastName, string suffix)
		{
			DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];

			if (row["PatientID"] == DBNull.Value || patientID != Convert.ToInt32(row["PatientID"]))
			{
				row["PatientID"] = patientID;
				row[ParameterPatientPrefix] = prefix;
				row[ParameterPatientFirstName] = firstName;
				row[ParameterPatientMiddleName] = middleName;
				row[ParameterPatientLastName] = lastName;
				row[ParameterPatientSuffix] = suffix;
				row["InsurancePolicyAuthorizationID"] = DBNull.Value;
				row["AuthorizationNumber"] = "";

				PrepopulateCase(patientID);

				DisplayPatientAlerts(patientID);
			}
		}

		/// <summary>
		/// The type and resource IDs are cast directly, so they must be boxed ints. The display
		/// name goes through Convert.ToString.
		/// </summary>
		private void UpdateResource(GeneralParameters parameters)
		{
			_appointmentControl.AddDefaultResource(
				(int)parameters[ParameterAppointmentResourceTypeID],
				(int)parameters[ParameterResourceID],
				Convert.ToString(parameters[ParameterResourceDisplayName]));
		}

		private void UpdateServiceLocation(int serviceLocationID)
		{
			DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];
			row["ServiceLocationID"] = serviceLocationID;
		}

		#endregion

		#region Authorization and Case Methods

		/// <summary>
		/// Clears the authorization only on patient appointments that have a patient. Otherwise the
		/// row is left unchanged.
		/// </summary>
		private void RemoveAuthorization()
		{
			if (_appointmentControl.PatientAppointment && (_appointment.Tables[_AppointmentTable].Rows[0]["PatientID"] != DBNull.Value))
			{
				DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];
				row["InsurancePolicyAuthorizationID"] = DBNull.Value;
				row["AuthorizationNumber"] = "";
				row.EndEdit();
			}
		}

		/// <summary>
		/// Clears the case only on patient appointments that currently have one.
		/// </summary>
		private void RemoveCase()
		{
			if (_appointmentControl.PatientAppointment && _appointment.Tables[_AppointmentTable].Rows[0]["PatientCaseID"] != DBNull.Value)
			{
				DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];
				row["PatientCaseID"] = DBNull.Value;
				row["PatientCaseName"] = "";
				row.EndEdit();
			}
		}
		#endregion

        /// <summary>
        /// Asks the patient broker for the EHR ID that matches a PM patient ID, and returns 0 when
        /// the call does not succeed.
        /// </summary>
        private int TranslatePmPatientidToEhrPatientId(int patientId)
        {
            IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
            GenericResponse<int> response = patientBroker.TranslatePmPatientidToEhrId(patientId);
            return response.Success ? response.Response : 0;
        }

        /// <summary>
        /// Returns 0 when the PatientID column is missing or null. Otherwise the value is parsed
        /// through its string form.
        /// </summary>
        private int getPmPatientId()
        {
            object rawPatientId = _appointment.Tables[_AppointmentTable].Columns.Contains("PatientID") ? _appointment.Tables[_AppointmentTable].Rows[0]["PatientID"] : null;
            return rawPatientId == null ? 0
               : rawPatientId == DBNull.Value ? 0
               : XmlConvert.ToInt32(rawPatientId.ToString());
        }

		#endregion

		#region Broker Methods

		/// <summary>
		/// Gets blank tables from the broker and adds one new Appointment row with practice, type
		/// "P", status "S" and the start date. The detail reason table gets its Duration and
		/// DisplayText columns. On broker failure or an exception, the error is reported and null
		/// is returned, and the wait cursor is always restored.
		/// </summary>
		private DataSet CreateAppointmentDetail(DateTime startDate)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
				CreateServiceResponse response = broker.CreateAppointmentDetail(_practiceID);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "");
					return null;
				}

				// setup details
				DataTable dt = response.BlankData.Tables[_AppointmentTable];
				dt.Columns.Add(_AppointmentPatientName, typeof(string), DataHelper.PrefixedNameExpression(_AppointmentPatientPrefix));

				DataRow row = dt.NewRow();
				row["PracticeID"] = _practiceID;
				row["AppointmentType"] = "P";
				row["AppointmentConfirmationStatusCode"] = "S";

				// With exactly one service location it is preselected. With two or more the ID
				// stays null, and ValidateData will ask for one.
				DataTable serviceLocationsTable = response.BlankData.Tables[_ServiceLocationTable];
				bool onlyOneLocationAvailable = (serviceLocationsTable.Rows.Count == 1);
				if (onlyOneLocationAvailable)
				{
					row["ServiceLocationID"] = (int)serviceLocationsTable.Rows[0]["ServiceLocationID"];
				}

				// Start and end both receive startDate here, and SetStartEndDate turns them into
				// the stored pair for a timed appointment.
				SetStartEndDate(row, startDate, startDate, false);
				dt.Rows.Add(row);

				// setup reason and resource tables
				dt = response.BlankData.Tables[_AppointmentDetailReasonTable];
				dt.Columns.Add(_AppointmentReasonDuration, typeof(string), _AppointmentReasonDurationExpression);
				dt.Columns.Add(_AppointmentReasonText, typeof(string), _AppointmentReasonTextExpression);

				return response.BlankData;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return null;
		}

		/// <summary>
		/// Loads the appointment detail and sets the start and end times of the in memory copy
		/// to the given occurrence, then flags the calendar for a refresh
		/// </summary>
		/// <param name="start">Start Date that this appointment detail is for</param>
		/// <param name="end">End Date that this appointment detail is for</param>
		/// <returns></returns>
		private DataSet GetAppointmentDetail(DateTime start, DateTime end)
		{
			// The series record is loaded by _appointmentID, then turned in memory into the
			// requested occurrence.
			DataSet set = GetAppointmentDetail();
			if (set == null)
			{
				return null;
			}

			// The row takes the occurrence's dates, a UniqueID built from the series ID and start,
			// and IsRecurring false. The calendar is also flagged for a refresh.
			set.Tables[_AppointmentTable].Rows[0][ParameterStartDate] = start;
			set.Tables[_AppointmentTable].Rows[0][ParameterEndDate] = end;
			set.Tables[_AppointmentTable].Rows[0][_AppointmentUniqueID] = AppointmentHelper.CreateUniqueKey(_appointmentID , start);
			set.Tables[_AppointmentTable].Rows[0]["IsRecurring"] = false;

			_refreshCalendar = true;
			return set;
		}

		/// <summary>
		/// Loads one appointment by _appointmentID and _practiceID. It adds the computed
		/// PatientName column, makes ServiceLocationID writable, and adds Duration and DisplayText
		/// to the detail reasons. It returns null after reporting a failure or exception.
		/// </summary>
		private DataSet GetAppointmentDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
				QueryServiceResponse response = broker.GetAppointmentDetail(_appointmentID, _practiceID);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "");

					return null;
				}

				// setup details
				DataTable dt = response.Data.Tables[_AppointmentTable];
				dt.Columns.Add(_AppointmentPatientName, typeof(string), DataHelper.PrefixedNameExpression(_AppointmentPatientPrefix));

				// make serviceLocation editable
				dt.Columns["ServiceLocationID"].ReadOnly = false;

				dt = response.Data.Tables[_AppointmentDetailReasonTable];
				dt.Columns.Add(_AppointmentReasonDuration, typeof(string), _AppointmentReasonDurationExpression);
				dt.Columns.Add(_AppointmentReasonText, typeof(string), _AppointmentReasonTextExpression);

				return response.Data;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return null;
		}

		/// <summary>
		/// Saves through AddAppointmentFromRecurringDetail for an unsaved occurrence and through
		/// UpdateAppointmentDetail otherwise. Both calls pass today's client date table. It returns
		/// true only after a successful call, once the new ID and summary columns are written and
		/// all changes are accepted.
		/// </summary>
		private bool SaveAppointmentData(DataSet data, bool copyDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

				UpdateServiceResponse response = null;
				if (IsFromRecurring())
				{
					response = broker.AddAppointmentFromRecurringDetail(data, copyDocuments, forceSaveWithOverbooking, forceSaveWithTimeblockViolation, CreateClientDateTable());
				}
				else
				{
					response = broker.UpdateAppointmentDetail(data, forceSaveWithOverbooking, forceSaveWithTimeblockViolation, CreateClientDateTable());
				}

				if (!response.Success)
				{
					#region response was not successful

					// A business violation containing "?" is shown as a Yes/No question. Yes calls
					// this method again with both force flags set, and No returns false without
					// saving.
					if (response.BusinessViolation != null && response.BusinessViolation.Length > 0 && response.BusinessViolation.IndexOf("?") >= 0)
					{
						// if business rule violation because of overbooking and question in frontend by checking for ?
						// ask them if they want to proceed with saving anyway and call function again to retry, force save
						if (DialogResult.Yes != MessageBoxHelper.ShowQuestion(response.BusinessViolation))
						{
							// return false, no we did not save
							return false;
						}
						else
						{
							// make call again and save appointment
							return SaveAppointmentData(data, copyDocuments, true, true);
						}
					}
					else
					{
						ExceptionHandler.HandleServiceResponseError(response, "");
					}

					#endregion

					return false;
				}

				// check for changes inside detail tasks or recurrance
				DataTable dt = data.Tables[_AppointmentDetailResourceTable];
				foreach (DataRow row in dt.Rows)
				{
					if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Added)
					{
						_refreshCalendar = true;
						break;
					}
				}

				// A recurrence row that was added or modified marks the appointment as recurring
				// and requests a refresh. A deleted recurrence does not do either here.
				if (data.Tables[_AppointmentRecurrenceTable].Rows.Count > 0)
				{
					// refresh the calendar if recurrence changed
					if (data.Tables[_AppointmentRecurrenceTable].Rows[0].RowState == DataRowState.Modified || data.Tables[_AppointmentRecurrenceTable].Rows[0].RowState == DataRowState.Added)
					{
						_refreshCalendar = true;
						_recurring = true;
					}
				}

				// save worked, assign new appointment id
				data.Tables[_AppointmentTable].Rows[0][_AppointmentAppointmentID] = response.GeneratedID;

				// add the resources and primary reason to the saved appointment row
				DataHelper.AddColumn(data.Tables[_AppointmentTable], _AppointmentResources, typeof(string));
				DataHelper.AddColumn(data.Tables[_AppointmentTable], _AppointmentPrimaryReason, typeof(string));
				data.Tables[_AppointmentTable].Rows[0][_AppointmentResources] = GetResourcesString();
				data.Tables[_AppointmentTable].Rows[0][_AppointmentPrimaryReason] = GetPrimaryReason();

				data.AcceptChanges();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return true;
		}

		/// <summary>
		/// Runs after a successful save. It sets HasDefaultEncounterTemplate to true when any
		/// resource row has a DefaultEncounterTemplateID, then accepts the change on the
		/// Appointment table only.
		/// </summary>
		private void UpdateAppointmentData(DataSet data)
		{
			// flag for default encounter template
			bool hasDefaultEncounterTemplate = false;
			DataView dv = new DataView(data.Tables[_AppointmentDetailResourceTable]);
			dv.RowFilter = "DefaultEncounterTemplateID IS NOT NULL";
			if (dv.Count > 0) hasDefaultEncounterTemplate = true;

			data.Tables[_AppointmentTable].Rows[0]["HasDefaultEncounterTemplate"] = hasDefaultEncounterTemplate;

			data.Tables[_AppointmentTable].AcceptChanges();
		}

		/// <summary>
		/// Returns a view of CASEDETAILS for the patient's default case, or null after reporting a
		/// failure.
		/// </summary>
		private DataView GetDefaultPatientCase(int patientID)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IPatientBroker broker = BrokerFactory.GetPatientBroker();
				QueryServiceResponse response = broker.GetDefaultPatientCase(patientID);
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "");
					return null;
				}
				return new DataView(response.Data.Tables["CASEDETAILS"]);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return null;
		}

		/// <summary>
		/// One-row table holding today's date with no time part. It goes to the save calls as
		/// ClientDate.
		/// </summary>
		protected DataTable CreateClientDateTable()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("ClientDate", typeof(DateTime));
			DataRow row = dt.NewRow();
			row["ClientDate"] = DateTime.Now.Date;
			dt.Rows.Add(row);
			return dt;
		}

		#endregion

		#region Event Handling Methods

		/// <summary>
		/// Closing with _result false means OnUnload reports no data.
		/// </summary>
		private void Event_Cancel(object sender, EventArgs e)
		{
			_result = false;
			Close();
		}

		/// <summary>
		/// Order matters: the control pushes pending edits first, then PrepareDataSet adjusts
		/// all-day dates, and only then does ValidateData run. On a failed save the task stays
		/// open. On success the cancel prompt is turned off before Close, so OnUnload reports
		/// without asking.
		/// </summary>
		private void Event_Save(object sender, EventArgs e)
		{
			// if the focus was not changed, no validation for providers happens and they never land somewhere
			// cheap way to validate focus location on save
			this._appointmentControl.SaveAppointment();

			ArrayList errorMessages;

			bool appointmentCopyDocuments = false;

			PrepareDataSet();
			if (ValidateData(out errorMessages))
			{
				// The copy prompt appears only for an unsaved occurrence whose series has
				// documents and when Documents is allowed. Answering No saves without copying.
				if (IsFromRecurring() && _allowDocuments && _documentContainer != null && _documentContainer.DocumentsCount > 0 && DialogResult.Yes == MessageBoxHelper.ShowQuestion(_AskToCopyDocuments))
				{
					// if recurring appointment and has documents, ask if copy to this one
					appointmentCopyDocuments = true;
				}

				// if data was not saved, return
				if (!SaveAppointmentData(_appointment, appointmentCopyDocuments, false, false))
				{
					return;
				}

				UpdateAppointmentData(_appointment);

				_result = true;

				if (ClosingMessage != null)
				{
					ClosingMessage.ShowMessage = false;
				}

				Close();
			}
			else
			{
				// Validation messages are joined with "\n" and shown inside the control instead of
				// in a dialog.
				string errors = "";

				foreach (string error in errorMessages)
				{
					errors += error + "\n";
				}

				_appointmentControl.ErrorMessage = errors;
				_appointmentControl.DisplayMessage = true;
			}
		}

		/// <summary>
		/// PatientLookup resolves the typed text into e. Only a Valid response applies the first
		/// matching patient row.
		/// </summary>
		private void Event_PatientValidate(object sender, LookupEventArgs e)
		{
			PatientLookup.Lookup(e, this._practiceID);

			if (e.Response == ValidateResponses.Valid)
			{
				DataRowView patientDataRowView = e.DataTable.DefaultView[0];
				UpdatePatientInfo(patientDataRowView);
			}
		}

		/// <summary>
		/// Opens the patient selector as a dialog and blocks this task until it returns. If the
		/// switch fails, the task stays unblocked.
		/// </summary>
		private void Event_PatientClick(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = AppointmentDetailsTask._PatientSelectorTask;
			request.RequestMode = RequestMode.Dialog;
			request.Parameters = new SelectorParameters(AppointmentDetailsTask._Title, -1);
			request.ResultHandler = new TaskResultHandler(Event_SelectPatient_Result);

			bool succeeded = OnSwitchTo(request);
			if (succeeded)
			{
				Blocked = true;
				BlockReason = AppointmentDetailsTask._PatientSelectorTaskBlockReason;
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// The task is unblocked first, whatever the outcome. A missing or unsuccessful result
		/// changes nothing. Otherwise focus is queued for the location box and the patient is
		/// applied.
		/// </summary>
		private void Event_SelectPatient_Result(object sender, ResultEventArgs args)
		{
			Blocked = false;

			DataRowViewResultObject dataRowViewResultObject = args.ResultObject as DataRowViewResultObject;
			if (dataRowViewResultObject == null)
			{
				return;
			}
			if (!dataRowViewResultObject.Success)
			{
				return;
			}

			_setFocusTo = AppointmentDetailsControl.FocusedControl.LocationsComboBox;

			DataRowView patientDataRowView = dataRowViewResultObject.DataRowView;
			UpdatePatientInfo(patientDataRowView);
		}

		/// <summary>
		/// An authorization can only be chosen after a case, because the selector is scoped by
		/// PatientCaseID. It also receives the table name and this appointment's ID.
		/// </summary>
		private void Event_AuthorizationClick(object sender, EventArgs e)
		{
			int patientCaseID = -1;
			DataRow appointmentRow = _appointment.Tables[_AppointmentTable].Rows[0];
			if (_appointmentControl.PatientAppointment && appointmentRow["PatientCaseID"] != DBNull.Value)
			{
				patientCaseID = Convert.ToInt32(appointmentRow["PatientCaseID"]);

				TaskRequest request = new TaskRequest();
				request.TaskName = "Authorization Selector";
				request.RequestMode = RequestMode.Sequential;
				request.Parameters = new InitialIntSelectorParameters(patientCaseID, AppointmentDetailsTask._AppointmentTable, _appointmentID);
				request.ResultHandler = new TaskResultHandler(Event_SelectAuthorization_Result);

				bool succeeded = OnSwitchTo(request);
				if (succeeded)
				{
					Blocked = true;
					BlockReason = "Please close the Select Authorization window first";
					BlockTask = request.RunningTask;
				}
			}
			else
			{
				MessageBoxHelper.ShowInformation(_PatientCaseRequiredForAuthorization);
			}
		}

		/// <summary>
		/// Unblocks the task, queues focus for the start date, and writes the authorization only
		/// when it differs from the current one.
		/// </summary>
		private void Event_SelectAuthorization_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;

			DataRowViewResultObject dataRowViewResultObject = e.ResultObject as DataRowViewResultObject;
			if (dataRowViewResultObject == null)
			{
				return;
			}
			if (!dataRowViewResultObject.Success)
			{
				return;
			}

			_setFocusTo = AppointmentDetailsControl.FocusedControl.StartDatePicker;

			DataRowView view = dataRowViewResultObject.DataRowView;
			int insurancePolicyAuthorizationID = Convert.ToInt32(view["InsurancePolicyAuthorizationID"]);
			DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];

			if (row["InsurancePolicyAuthorizationID"] == DBNull.Value || insurancePolicyAuthorizationID != Convert.ToInt32(row["InsurancePolicyAuthorizationID"]))
			{
				row["InsurancePolicyAuthorizationID"] = insurancePolicyAuthorizationID;
				row["AuthorizationNumber"] = Convert.ToString(view["AuthorizationNumber"]);
			}
		}

		/// <summary>
		/// The case selector needs a patient, and its selector parameters carry the patient ID
		/// together with this task's name.
		/// </summary>
		private void Event_CaseClick(object sender, EventArgs e)
		{
			DataRow appointmentRow = _appointment.Tables[_AppointmentTable].Rows[0];
			int patientID = -1;

			if (appointmentRow["PatientID"] != DBNull.Value)
			{
				patientID = (int)appointmentRow["PatientID"];

				TaskRequest request = new TaskRequest();
				request.TaskName = "Case Selector";
				request.RequestMode = RequestMode.Dialog;
				request.Parameters = new SelectorParameters(TaskName, patientID);
				request.ResultHandler = new TaskResultHandler(Event_Case_Result);

				bool succeeded = OnSwitchTo(request);
				if (succeeded)
				{
					Blocked = true;
					BlockReason = "Please close the Select Case window first";
					BlockTask = request.RunningTask;
				}
			}
			else
			{
				MessageBoxHelper.ShowInformation(_PatientRequiredForPatientCase);
			}
		}

		/// <summary>
		/// Handles results from both the Case Selector and Case Detail. A new case always clears
		/// the authorization, since authorizations belong to a case, and focus moves to the
		/// authorization button.
		/// </summary>
		private void Event_Case_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;

			DataRowViewResultObject dataRowViewResultObject = e.ResultObject as DataRowViewResultObject;
			if (dataRowViewResultObject == null)
			{
				return;
			}
			if (!dataRowViewResultObject.Success)
			{
				return;
			}

			_setFocusTo = AppointmentDetailsControl.FocusedControl.AuthorizationButton;

			DataRowView view = dataRowViewResultObject.DataRowView;
			int patientCaseID = Convert.ToInt32(view["PatientCaseID"]);
			DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];
			row["PatientCaseID"] = patientCaseID;
			row["PatientCaseName"] = Convert.ToString(view["Name"]);
			row["InsurancePolicyAuthorizationID"] = DBNull.Value;
			row["AuthorizationNumber"] = "";
			row.EndEdit();
		}

		/// <summary>
		/// Clearing the case also clears the authorization. Each step checks its own conditions.
		/// </summary>
		private void Event_CaseRemove(object sender, EventArgs e)
		{
			RemoveCase();
			RemoveAuthorization();
		}

		/// <summary>
		/// Does nothing without a case. A result from the Case Detail dialog goes through
		/// Event_Case_Result, so a successful one re-applies the case and resets the authorization.
		/// </summary>
		private void Event_CaseDetailClick(object sender, EventArgs e)
		{
			DataRow appointmentRow = _appointment.Tables[_AppointmentTable].Rows[0];
			int patientCaseID = -1;
			string patientName = "";

			if (appointmentRow["PatientCaseID"] == DBNull.Value)
			{
				return;
			}

			patientCaseID = (int)appointmentRow["PatientCaseID"];
			patientName = Convert.ToString(appointmentRow[_AppointmentPatientName]);

			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("PatientCaseID", patientCaseID, true);
			parameters.Add("LoadData", true);
			parameters.Add(ParameterEditing, true);
			parameters.Add(_AppointmentPatientName, patientName);

			TaskRequest request = new TaskRequest();
			request.TaskName = "Case Detail";
			request.RequestMode = RequestMode.Dialog;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(Event_Case_Result);

			OnSwitchTo(request);
		}

		/// <summary>
		/// Raises AppointmentModified with the same result object passed to OnResult, wrapped in
		/// ResultEventArgs.
		/// </summary>
		protected virtual void OnAppointmentModified(ResultObject result)
		{
			if (AppointmentModified != null)
			{
				var args = new ResultEventArgs();
				args.ResultObject = result;
				AppointmentModified(this, args);
			}
		}

		/// <summary>
		/// Opens Patient Detail only for a patient appointment that has a patient. The result
		/// refreshes the name parts and alerts, but not the patient ID.
		/// </summary>
		private void Event_PatientDetailClick(object sender, EventArgs e)
		{
			DataRow appointmentRow = _appointment.Tables[_AppointmentTable].Rows[0];
			if (_appointmentControl.PatientAppointment && appointmentRow["PatientID"] != DBNull.Value)
			{
				int patientID = Convert.ToInt32(appointmentRow["PatientID"]);

				TaskRequest request = new TaskRequest();
				request.TaskName = "Patient Detail";
				request.RequestMode = RequestMode.Dialog;
				request.Parameters = new SimpleDetailParameters(patientID, true);
				request.ResultHandler = new TaskResultHandler(Event_PatientDetailClick_Result);

				OnSwitchTo(request);
			}
		}
		
		/// <summary>
		/// A result that is not a DataRowViewResultObject, or any other exception, is passed to
		/// ExceptionHandler.
		/// </summary>
		void Event_PatientDetailClick_Result(object sender, ResultEventArgs e)
		{
			try
			{
				DataRowViewResultObject dataRowViewResultObject = (DataRowViewResultObject)e.ResultObject;
				if (dataRowViewResultObject.Success)
				{
					DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];

					row[ParameterPatientPrefix] = dataRowViewResultObject.DataRowView["Prefix"];
					row[ParameterPatientFirstName] = dataRowViewResultObject.DataRowView["FirstName"];
					row[ParameterPatientMiddleName] = dataRowViewResultObject.DataRowView["MiddleName"];
					row[ParameterPatientLastName] = dataRowViewResultObject.DataRowView["LastName"];
					row[ParameterPatientSuffix] = dataRowViewResultObject.DataRowView["Suffix"];

					row.EndEdit();

					if (_appointment.Tables[_AppointmentTable].Rows[0]["PatientID"] != DBNull.Value)
					{
						DisplayPatientAlerts(Convert.ToInt32(_appointment.Tables[_AppointmentTable].Rows[0]["PatientID"]));
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}
		private void Event_AuthorizationRemove(object sender, EventArgs e)
		{
			RemoveAuthorization();
		}

		/// <summary>
		/// Removing the patient also clears the case and authorization that depend on it, and hides
		/// the alert message.
		/// </summary>
		private void Event_PatientRemove(object sender, EventArgs e)
		{
			DataRow appointmentRow = _appointment.Tables[_AppointmentTable].Rows[0];
			if (_appointmentControl.PatientAppointment && appointmentRow["PatientID"] != DBNull.Value)
			{
				DataRow row = _appointment.Tables[_AppointmentTable].Rows[0];
				row["InsurancePolicyAuthorizationID"] = DBNull.Value;
				row["AuthorizationNumber"] = "";
				row["PatientID"] = DBNull.Value;
				row[ParameterPatientPrefix] = "";
				row[ParameterPatientFirstName] = "";
				row[ParameterPatientMiddleName] = "";
				row[ParameterPatientLastName] = "";
				row[ParameterPatientSuffix] = "";
				row["PatientCaseID"] = DBNull.Value;
				row["PatientCaseName"] = "";
				row.EndEdit();

				_appointmentControl.DisplayAlertMessage = false;
			}
		}

		/// <summary>
		/// If the recurrence row was marked deleted earlier in this session, RejectChanges brings
		/// it back with its values. Otherwise a blank recurrence row is added.
		/// </summary>
		private void Event_RecurrenceAdded(object sender, EventArgs e)
		{
			DataTable appointmentTable = _appointment.Tables[_AppointmentRecurrenceTable];

			if (appointmentTable.Rows.Count > 0 && appointmentTable.Rows[0].RowState == DataRowState.Deleted)
			{
				appointmentTable.RejectChanges();
			}
			else
			{
				DataRow row = appointmentTable.NewRow();
				appointmentTable.Rows.Add(row);
			}
		}

		/// <summary>
		/// Delete marks a loaded row as deleted but removes a newly added row at once. Either way,
		/// Event_RecurrenceAdded can bring back or recreate the recurrence.
		/// </summary>
		private void Event_RecurrenceRemoved(object sender, EventArgs e)
		{
			DataTable appointmentTable = _appointment.Tables[_AppointmentRecurrenceTable];
            appointmentTable.Rows[0].Delete();
		}

		/// <summary>
		/// General, Log and Recurrence use the edit topic or the patient topic, depending on the
		/// mode, and Documents has its own topic. Any other tab leaves the current topic as it is.
		/// </summary>
		private void Event_SelectTabPage(object sender, EventArgs e)
		{
			switch (_appointmentControl.GetTabPageTitle())
			{
				case "General":
				case "Log":
				case "Recurrence":
					HelpTopicId = _editing ? _EditHelpTopicID : _PatientHelpTopicID;
					break;
				case "Documents":
					HelpTopicId = _DocumentsHelpTopicID;
					break;
			}
		}

		/// <summary>
		/// Applies only while creating a new appointment: patient appointments and other
		/// appointments get different help topics.
		/// </summary>
		private void Event_SelectAppointmentType(object sender, EventArgs e)
		{
			if (!_editing && _appointmentControl.IsPatientAppointment())
			{
				HelpTopicId = _PatientHelpTopicID;
			}
			if (!_editing && !_appointmentControl.IsPatientAppointment())
			{
				HelpTopicId = _OtherHelpTopicID;
			}
		}

		#endregion

		#region Overridden Events

		/// <summary>
		/// Applies the queued focus once and clears it. When nothing is queued, the method returns
		/// before base.OnTaskActivated runs.
		/// </summary>
		public override void OnTaskActivated()
		{
			if (_setFocusTo == AppointmentDetailsControl.FocusedControl.None)
			{
				return;
			}
			
			_appointmentControl.SetFocusToControl(_setFocusTo);

			_setFocusTo = AppointmentDetailsControl.FocusedControl.None;

			base.OnTaskActivated();
		}

		#endregion
	}
}
