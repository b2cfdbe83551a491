/*
 * Creates or edits one user task, held as a row in a DataSet from the task broker, and saves that
 * row back through the same broker. The constructor builds the detail control and wires its
 * events. It then loads the task, adding a default row when the "Task" table comes back empty,
 * sets the window title and fills the lookup tables keyed by record type. OnLoadTask binds the
 * priority, status, type and "related to" lists and shows the linked record. The handlers open
 * selector or detail tasks through OnSwitchTo and write their results back into the control, and
 * OnUnload reports whether a save succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;

using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task
{
	/// <summary>
	/// The help topic set here is for a new task; the constructor switches it to "343" in edit
	/// mode.
	/// </summary>
	[TaskName("User Task Detail"), HelpTopicId("342")]
	public class UserTaskDetailTask : BaseDetailTask 
	{
		/// <summary>
		/// Record type codes that key the hashtables filled by FillTaskList and the switches in
		/// validation, selection and display; a code of zero or less means the task has no related
		/// record.
		/// </summary>
		const int PATIENT_TYPE = 1;
		const int ENCOUNTER_TYPE = 2;
		const int APPOINTMENT_TYPE = 3;
		const int CLAIM_TYPE = 4;
		const int PAYMENT_TYPE = 5;

		UserTaskDetailControl _detail;
		bool _editMode;
		/// <summary>
		/// Set only after UpdateTask returns without an exception, and reported to the caller from
		/// OnUnload.
		/// </summary>
		bool _success = false;
		int _taskID;
		int _practiceID;
		/// <summary>
		/// Typed as object so it can hold either the -1 sentinel or the boxed type code that
		/// GetData writes into a new row.
		/// </summary>
		object _recordTypeID;
		int _recordID;
		DataSet _data;
		/// <summary>
		/// Each table maps a record type code to a selector task name, a permission or a message,
		/// and each is filled once by FillTaskList in the constructor.
		/// </summary>
		Hashtable _selectorTasks = new Hashtable();
		Hashtable _findPermissions = new Hashtable();
		Hashtable _editPermissions = new Hashtable();
		Hashtable _selectorPermissionErrors = new Hashtable();
		Hashtable _editPermissionErrors = new Hashtable();

		/// <summary>
		/// Starts empty and is replaced by the loaded subject in GetData and by each subject edit,
		/// so UpdateTitle always shows the current subject.
		/// </summary>
		string _taskSubject = "";

		/// <summary>
		/// InitDetail must run before GetData, because GetData assigns _detail.Data. If the task
		/// cannot be loaded, GetData throws InvalidOperationException out of the constructor, and
		/// the finally block still restores the cursor.
		/// </summary>
		public UserTaskDetailTask(bool editMode, int taskID, int practiceID, int recordTypeID, int recordID)
		{
			this._editMode = editMode;
			if( this._editMode ) HelpTopicId = "343";
			this._taskID = taskID;
			this._practiceID = practiceID;
			// A type of 0 is stored as -1 so the new row never holds a null type; GetData applies
			// the same -1 to loaded rows whose type is null.
			this._recordTypeID =  recordTypeID == 0 ? -1 : (object) recordTypeID;
			this._recordID = recordID;

			Cursor oldCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				InitDetail();
				GetData();		
				UpdateTitle();
				FillTaskList();
			}
			finally
			{
				Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Lookups are bound before the record display is set. A negative or null type is passed as
		/// 0, which falls to the default case and gives an empty display; for example, -1 becomes 0
		/// and the display is "". Dirty is cleared afterwards so that filling the control does not
		/// count as a user edit.
		/// </summary>
		public override void OnLoadTask()
		{
			this.BindLookupData();

			object recordType = _data.Tables[0].Rows[0]["RecordTypeID"];
			object recordId = _data.Tables[0].Rows[0]["RecordID"];
			string recordDisplay = this.ResolveRecordIdDisplay(recordType == DBNull.Value || (int) recordType < 0 ? 0 : (int) recordType,
				recordId == DBNull.Value ? 0 : (int) recordId);

			_detail.SetRecordID(recordId, recordDisplay);
			_detail.Dirty = false;
			base.OnLoadTask ();
		}

		protected override void OnUnload()
		{
			// No row is passed back, only whether the task was saved, so a caller can decide
			// whether to refresh.
			DataRowViewResultObject results = new DataRowViewResultObject(_success, null);
			OnResult(results);
			base.OnUnload();
		}
	
		private void InitDetail() 
		{
			// The same control instance becomes the task's content and the field that every
			// handler uses.
			ContentControl = _detail = new UserTaskDetailControl();
			_detail.SaveButtonPressed += new EventHandler(_detail_SaveButtonPressed);
			_detail.CancelButtonPressed += new EventHandler(_detail_CancelButtonPressed);
			_detail.AssignedToButtonPressed += new EventHandler(detail_AssignedToButtonPressed);
			_detail.AssignedToValidateText += new LookupBox.ValidateTextEventHandler(detail_AssignedToValidate);
			_detail.AssignedToCleared += new EventHandler(detail_AssignedToCleared);
			_detail.AssignedToDblClicked += new EventHandler(detail_AssignedToDblClicked);			
			_detail.RecordIDButtonClicked += new EventHandler(detail_RecordIDButtonClicked);		
			_detail.RecordIDDoubleClicked += new EventHandler( detail_RecordIDDoubleClicked );
			_detail.SubjectChanged += new StringEventHandler(detail_SubjectChanged);
		}

		/// <summary>
		/// Any validation message stops the save and returns the control to editing. Otherwise the
		/// record type sentinel is cleared and the row goes to the broker. On success the task
		/// closes with _success true; on an exception the error is handled and the task stays open
		/// for another try.
		/// </summary>
		private void _detail_SaveButtonPressed(object sender, EventArgs e)
		{	
			List<string> msgs = ValidateData();
			if(msgs.Count > 0) 
			{
				_detail.ShowMessages(msgs);
				_detail.ResumeEdit();
			} 
			else 
			{
				try 
				{
					// Turns the -1 or 0 sentinel back into DBNull so that the stored task has no
					// related record type; for example, -1 becomes DBNull and 3 stays 3.
					_data.Tables[0].Rows[0]["RecordTypeID"] = 
						_data.Tables[0].Rows[0]["RecordTypeID"] == DBNull.Value || (int)_data.Tables[0].Rows[0]["RecordTypeID"] <= 0 ? System.DBNull.Value : _data.Tables[0].Rows[0]["RecordTypeID"];
					
					ITaskBroker broker = BrokerFactory.GetTaskBroker();	
					broker.UpdateTask(_data);
					_success = true;
					Close();
				} 
				catch(Exception exc) 
				{
					ExceptionHandler.HandleException( exc );
				}
			}
		}

		private void _detail_CancelButtonPressed(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// With subject "Call back" and ID 42, edit mode gives "Edit Task - Call back (42)" and new
		/// mode gives "New Task - Call back"; with no subject, only "Edit Task" or "New Task".
		/// </summary>
		private void UpdateTitle() 
		{
			if (String.IsNullOrEmpty(_taskSubject))
				SetTitle(_editMode ? "Edit Task" : "New Task");
			else
				SetTitle(String.Format(_editMode ? "Edit Task - {0} ({1})" : "New Task - {0}",  _taskSubject, _taskID));
		}

		/// <summary>
		/// Every failed check adds its own message instead of stopping at the first, so the user
		/// sees all problems at once.
		/// </summary>
		private List<string> ValidateData()
		{
			List<string> msgs = new List<string>();
			if(_detail.AssignedUserIDInvalid) 
			{
				msgs.Add("The assigned to user was not found by the name you entered. Please click the Assigned To button to select a user.");
			}
			
			DataRow tmpRow = _data.Tables[0].Rows[0];
			if(tmpRow["Subject"].ToString().Trim().Length == 0)
				msgs.Add("Please specify Subject.");
			if(tmpRow["Priority"] == DBNull.Value) 
				msgs.Add("Please specify Priority.");
			if(tmpRow["TaskStatusID"] == DBNull.Value)
				msgs.Add("Please specify Status.");
			// A related record is required only when a positive type is set but no record ID has
			// been chosen. The wording comes from the control's selected type rather than the row
			// value.
			if(tmpRow["RecordID"] == DBNull.Value && tmpRow["RecordTypeID"] !=  DBNull.Value && (int) tmpRow["RecordTypeID"] > 0) 
			{
				string recordTypeName = String.Empty;
				string findButtonCommand = String.Empty;
				string beginWord = String.Empty;
				switch(_detail.SelectedRecordType) 
				{
					case PATIENT_TYPE:
						beginWord = "a";
						recordTypeName = "patient";
						findButtonCommand = "Patient...";
						break;
					case APPOINTMENT_TYPE:
						beginWord = "an";
						recordTypeName = "appointment";
						findButtonCommand = "Appointment...";
						break;
					case ENCOUNTER_TYPE:
						beginWord = "an";
						recordTypeName = "encounter";
						findButtonCommand = "Encounter...";
						break;
					case PAYMENT_TYPE:
						beginWord = "a";
						recordTypeName = "payment";
						findButtonCommand = "Payment...";
						break;
				}
				// For an appointment this reads "If this task is related to an appointment, then
				// you must select the appointment by clicking the Appointment... button."
				msgs.Add(String.Format("If this task is related to {2} {0}, then you must select the {0} by clicking the {1} button.", recordTypeName, findButtonCommand, beginWord));
			}			
			
			return msgs;
		}

		private void detail_AssignedToButtonPressed(object sender, EventArgs e)
		{				
			// Either of the two permissions is enough to open the user selector.
			if(SystemSettingsController.HasAnyPermission(new SecurityPermissions(SecurityPermission.PracticeUserAccountRead, SecurityPermission.PracticeTaskReassign)))
			{
				TaskRequest request = new TaskRequest("Practice User Selector");
				request.RequestMode = RequestMode.Modal;
				request.ResultHandler = Event_SelectUser_Result;
				OnSwitchTo(request);
			}
			else
			{
				MessageBoxHelper.ShowInformation("In order to assign tasks to user, you must be granted either the Find User Account or Assign Task To User " +
						"permission. Please contact your company administrator to request required permission.");
			}
		}

		/// <summary>
		/// Also receives the result from the User Detail task opened on double-click. In both cases
		/// a successful result sets the user ID and a "First Last" name on the control.
		/// </summary>
		private void Event_SelectUser_Result(object sender, ResultEventArgs args)
		{
			if (args.ResultObject.Success)
			{
				DataRowViewResultObject result = (DataRowViewResultObject) args.ResultObject;
				string name = string.Format("{0} {1}", result.DataRowView["FirstName"].ToString(), result.DataRowView["LastName"].ToString());
				_detail.SetUser(result.DataRowView["UserID"], name);
			}
		}

		/// <summary>
		/// Matches the typed text against the practice's users. No rows or a failed query gives
		/// NoMatch. One row gives Exact, replaces the text with "First Last" and sets the user ID.
		/// Several rows give Multi and clear the user ID, so the user must pick one.
		/// </summary>
		private void detail_AssignedToValidate(object sender, ValidateTextEventArgs arg)
		{
			IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
			SearchCriteria criteria = new SearchCriteria();
			criteria.Query = arg.Text;
			criteria.QueryDomain = "All";
			QueryServiceResponse response = broker.GetPracticeUserSummary(criteria, this._practiceID);
			if(response.Success)
			{
				DataTable queryResults = response.Data.Tables[0];
				if(queryResults.Rows.Count == 0) 
				{
					arg.Response = LookupBox.ValidateResponses.NoMatch;
				} 
				else if(queryResults.Rows.Count == 1) 
				{
					arg.Response = LookupBox.ValidateResponses.Exact;
					string name = string.Format("{0} {1}", queryResults.Rows[0]["FirstName"].ToString(), queryResults.Rows[0]["LastName"].ToString());
					int id = (int) queryResults.Rows[0]["UserID"];
					arg.Text =  name;
					_detail.SetUser(id, name);
				} 
				else 
				{
					arg.Response = LookupBox.ValidateResponses.Multi;
					_detail.SetUser(DBNull.Value);
				}
			} 
			else 
			{
				arg.Response = LookupBox.ValidateResponses.NoMatch;
			}
		}

		private void detail_AssignedToCleared(object sender, System.EventArgs e)
		{
			_detail.SetUser (DBNull.Value);
		}

		/// <summary>
		/// Opens User Detail only for an assigned user with an ID above 0. When the switch
		/// succeeds, this task is blocked until that task closes, and the reason is shown if the
		/// user returns early.
		/// </summary>
		private void detail_AssignedToDblClicked(object sender, EventArgs e)
		{
			if(SystemSettingsController.HasPermission( SecurityPermission.PracticeUserAccountReadClick ))
			{
				if(_detail.AssignedUserID > 0) 
				{
					TaskRequest request = new TaskRequest("User Detail");
					request.Parameters = new SimpleDetailParameters(_detail.AssignedUserID, true);
					request.RequestMode = RequestMode.Modal;
					request.ResultHandler = Event_SelectUser_Result;
					if(OnSwitchTo(request))
					{
						Blocked = true;
						BlockTask = request.RunningTask;
						BlockReason = "Sorry, you need to close the User Detail before continuing to edit the task.";
					}
				}
			}
			else
			{
				MessageBoxHelper.ShowInformation("In order to view a user account, you must be granted the Read User Account permission. " +
					"Please contact your company administrator to request the Read User Account permission.");
			}
		}

		private void detail_RecordTypeChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// The find permission and the selector name are looked up by the control's selected type.
		/// The selector opens only when a selector name is registered for that type, and a denied
		/// permission shows the matching message built in FillTaskList.
		/// </summary>
		private void detail_RecordIDButtonClicked(object sender, EventArgs e)
		{
			int recordType = _detail.SelectedRecordType;
			if(SystemSettingsController.HasPermission( (SecurityPermission) _findPermissions[recordType] ))
			{
				if(_selectorTasks.ContainsKey(recordType)) 
				{
					TaskRequest request = new TaskRequest(_selectorTasks[recordType].ToString());
					request.RequestMode = RequestMode.Modal;
					request.ResultHandler = Event_RecordIDButton_Result;
					request.Parameters = new SelectorParameters("All", -1);
					OnSwitchTo(request);
				}
			}
			else
			{
				MessageBoxHelper.ShowInformation(_selectorPermissionErrors[recordType].ToString());
			}
		}

		/// <summary>
		/// Appointment selector rows carry the record ID in column 1; every other selector carries
		/// it in column 0.
		/// </summary>
		private void Event_RecordIDButton_Result(object sender, ResultEventArgs args)
		{
			if (args.ResultObject.Success)
			{
				DataRowViewResultObject result = (DataRowViewResultObject) args.ResultObject;
				int recordType = _detail.SelectedRecordType;
				int recordId = recordType == APPOINTMENT_TYPE ? (int)result.DataRowView[1] : (int)result.DataRowView[0];
				_detail.SetRecordID(recordId, ResolveRecordIdDisplay(recordType, recordId, result.DataRowView));
			}
		}

		/// <summary>
		/// Nothing opens when either column is null or the record ID is 0. The edit permission is
		/// checked by the stored type. Patient and encounter details open modally, while
		/// appointment and payment details are embedded.
		/// </summary>
		private void detail_RecordIDDoubleClicked( object sender, EventArgs e )
		{
			DataRow recordRow = _data.Tables[0].Rows[0];
			if(recordRow["RecordID"] == DBNull.Value || recordRow["RecordTypeID"] == DBNull.Value)
				return;

			int recordTypeId = (int) recordRow["RecordTypeID"];
			int recordId = (int) recordRow["RecordID"];

			if(recordId == 0)
				return;

			if(SystemSettingsController.HasPermission( (SecurityPermission) _editPermissions[recordTypeId] ))
			{
				TaskRequest taskRequest = new TaskRequest();
				switch(recordTypeId) 
				{
					case PATIENT_TYPE:
						taskRequest.TaskName = "Patient Detail";
						taskRequest.RequestMode = RequestMode.Modal;
						taskRequest.Parameters = new SimpleDetailParameters(recordId, true);
						OnSwitchTo(taskRequest);
						break;
					case ENCOUNTER_TYPE:
						Domain.GeneralParameters encounterDetailParameters = new Domain.GeneralParameters();
						// Opens the encounter with the Edit command for the given EncounterID.
						encounterDetailParameters.Add( "EncounterCommand", Practice.Encounters.EncounterCommand.Edit, true );
						encounterDetailParameters.Add( "EncounterID", recordId, true );

						taskRequest.TaskName = "Encounter Detail";
						taskRequest.RequestMode = RequestMode.Modal;
						taskRequest.Parameters = encounterDetailParameters;
						OnSwitchTo(taskRequest);
						break;
					case APPOINTMENT_TYPE:
						Domain.GeneralParameters appointmentDetailParameters = new Domain.GeneralParameters();
						appointmentDetailParameters.Add("AppointmentID", recordId);
						appointmentDetailParameters.Add(GeneralParameterEditing, true);
						appointmentDetailParameters.Add("Recurring", false);

						taskRequest.TaskName = "Appointment Details";
						taskRequest.RequestMode = RequestMode.Embed;
						taskRequest.Parameters = appointmentDetailParameters;
						OnSwitchTo(taskRequest);
						break;
					case PAYMENT_TYPE:
						Domain.GeneralParameters paymentDetailParameters = new Domain.GeneralParameters();
						paymentDetailParameters.Add("PaymentID", recordId, true);
						paymentDetailParameters.Add(GeneralParameterEditing, true);
					
						taskRequest.TaskName = "Receive Payment New";
						taskRequest.RequestMode = RequestMode.Embed;
						taskRequest.Parameters = paymentDetailParameters;
						OnSwitchTo(taskRequest);
						break;
				}
			}
			else
			{
				MessageBoxHelper.ShowInformation(_editPermissionErrors[recordTypeId].ToString());
			}
		}
		
		/// <summary>
		/// Keeps the title in step with the subject as the user types it.
		/// </summary>
		private void detail_SubjectChanged(string taskTitle) 
		{
			this._taskSubject = taskTitle;
			UpdateTitle();
		}

		/// <summary>
		/// Loads the task by _taskID. An empty "Task" table means a new task, so a row is added
		/// with the practice, record type and record ID (0 becomes DBNull), and with status 1 and
		/// priority 1. An existing row with a null type gets the -1 sentinel. The subject is read
		/// only after the row is sure to exist.
		/// </summary>
		private void GetData()
		{
			ITaskBroker broker = BrokerFactory.GetTaskBroker();
			QueryServiceResponse response = broker.GetTask(_taskID);
			if(response.Success)
			{
				_data = response.Data;
				_data.EnforceConstraints = false;
				DataTable taskTable = _data.Tables["Task"];
				if(taskTable.Rows.Count == 0) 
				{
					DataRow newRow = taskTable.NewRow();
					newRow["PracticeID"] = _practiceID;
					newRow["RecordTypeID"] = _recordTypeID;
					newRow["RecordID"] = _recordID == 0 ? System.DBNull.Value : (object) _recordID;
					newRow["TaskStatusID"] = 1;
					newRow["Priority"] = 1;
					taskTable.Rows.Add(newRow);
				}
				else
				{				
					taskTable.Rows[0]["RecordTypeID"] = taskTable.Rows[0]["RecordTypeID"] == DBNull.Value ? -1 : taskTable.Rows[0]["RecordTypeID"];
				}
	
				this._taskSubject = taskTable.Rows[0]["Subject"].ToString();
				// The data is handed to the control last, after the row has been added or
				// adjusted.
				_detail.Data = this._data;
			}
			else
			{
				throw new InvalidOperationException("The task could not be loaded.");
			}
		}	
	
		/// <summary>
		/// Adds a blank first row with a null TaskTypeID so that the task type can be left empty;
		/// the column must accept nulls before that row is inserted. The "related to" list then
		/// drops the types whose software feature is off.
		/// </summary>
		private void BindLookupData()
		{
			_detail.PriorityData = _data.Tables["Priority"];
			_detail.StatusData = _data.Tables["Status"];
			DataTable typeTable = _data.Tables["Type"];			
			typeTable.Columns["TaskTypeID"].AllowDBNull = true;
			DataRow tmpRow = typeTable.NewRow();
			tmpRow["TaskTypeID"] = System.DBNull.Value;
			tmpRow["TaskTypeDescription"] = "";
			typeTable.Rows.InsertAt(tmpRow, 0);
			_detail.TypeData = typeTable;

			List<RecordType> recordTypeList = _detail.CreateRelatedTo();
			
			PracticeController practiceTaskController = this.Section as PracticeController;
			// Set 'Related to' record types based on enabled software features
			// Remove Appointment from the records
			if(!practiceTaskController.SoftwareFeatures.AllowFeature(SoftwareFeature.Appointment))
			{
				// The break after Remove matters, because continuing to enumerate a List after
				// changing it would throw.
				foreach(RecordType recordType in recordTypeList)
				{
					if(recordType.RecordTypeID == APPOINTMENT_TYPE)
					{
						recordTypeList.Remove(recordType);
						break;
					}
				}
			}
			// Remove Encounter and Payment from the records
			if(!practiceTaskController.SoftwareFeatures.AllowFeature(SoftwareFeature.Billing))
			{
				foreach(RecordType recordType in recordTypeList)
				{
					if(recordType.RecordTypeID == ENCOUNTER_TYPE)
					{
						recordTypeList.Remove(recordType);
						break;
					}
				}

				foreach(RecordType recordType in recordTypeList)
				{
					if(recordType.RecordTypeID == PAYMENT_TYPE)
					{
						recordTypeList.Remove(recordType);
						break;
					}
				}

			}
			
			_detail.BindRelatedTo(recordTypeList);
		}

		/// <summary>
		/// Builds the record display from IDs alone. Encounter and appointment show the bare ID. A
		/// patient shows "Last, First (17)" from the patient broker. A payment joins the insurance,
		/// patient and other payer names. A failed lookup leaves the name empty, as in " (17)". Any
		/// other type gives "".
		/// </summary>
		private string ResolveRecordIdDisplay(int recordType, int recordID)
		{
			string display;
			switch(recordType)
			{
				case ENCOUNTER_TYPE:
				case APPOINTMENT_TYPE:
					display = recordID.ToString();
					break;
				case PATIENT_TYPE:
					IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
					QueryServiceResponse patientResponse = patientBroker.GetPatientDetail(recordID, _practiceID);
					string patientName = patientResponse.Success ? string.Format("{0}, {1}", patientResponse.Data.Tables[0].Rows[0]["LastName"],
						patientResponse.Data.Tables[0].Rows[0]["FirstName"]) : string.Empty;
					display = string.Format("{0} ({1})", patientName, recordID);
					break;
				case PAYMENT_TYPE :
					IPaymentBroker paymentBroker = BrokerFactory.GetPaymentBroker();
					QueryServiceResponse paymentResponse = paymentBroker.GetPaymentDetail(recordID);
					string paymentorName = paymentResponse.Success ? paymentResponse.Data.Tables[0].Rows[0]["InsurancePayerName"].ToString() 
											+ paymentResponse.Data.Tables[0].Rows[0]["PatientPayerName"].ToString() 
											+ paymentResponse.Data.Tables[0].Rows[0]["OtherPayerName"].ToString() 
											: String.Empty;
					display = string.Format("{0} ({1})", paymentorName, recordID);
					break;
				default:
					display = "";
					break;
			}
			return display;
		}

		/// <summary>
		/// Builds the display from the row that a selector returned, so no broker call is made.
		/// EnsureNameAvailable is called before the "Name" column is read. A payment drops a
		/// trailing parenthesised part, so "Payer (Insurance)" becomes "Payer"; a "(" at index 0 is
		/// left in place by the &gt; 0 test.
		/// </summary>
		private string ResolveRecordIdDisplay(int recordType, int recordID, DataRowView record)
		{
			string display;
			switch(recordType)
			{
				case ENCOUNTER_TYPE:
				case APPOINTMENT_TYPE:
					display = recordID.ToString();
					break;
				case PATIENT_TYPE:
					DataHelper.EnsureNameAvailable(record.DataView);
					display = string.Format("{0} ({1})", record["Name"].ToString(), recordID);
					break;
				case PAYMENT_TYPE:
					string paymentPayerName = record["PayerName"].ToString();
					int startIndexPaymentType = paymentPayerName.LastIndexOf("(");
					if( startIndexPaymentType > 0 )
						paymentPayerName = paymentPayerName.Remove(startIndexPaymentType).Trim();
					display = string.Format("{0} ({1})", paymentPayerName, recordID);
					break;
				default:
					display = string.Empty;
					break;
			}
			return display;
		}

		/// <summary>
		/// Each message template uses {1} twice, so the permission name appears in both places, for
		/// example "...granted the Find Patient permission... request the Find Patient permission."
		/// </summary>
		private void FillTaskList()
		{
			this._selectorTasks[PATIENT_TYPE] = "Patient Selector";
			this._selectorTasks[ENCOUNTER_TYPE] = "Encounter Selector";
			this._selectorTasks[APPOINTMENT_TYPE] = "Appointment Selector";
			this._selectorTasks[CLAIM_TYPE] = "Claim Selector";
			this._selectorTasks[PAYMENT_TYPE] = "Payment Selector";
			this._findPermissions[PATIENT_TYPE] = SecurityPermission.PracticeFindPatient;
			this._findPermissions[ENCOUNTER_TYPE] = SecurityPermission.PracticeFindEncounter;
			this._findPermissions[APPOINTMENT_TYPE] = SecurityPermission.PracticeFindAppointment;
			this._findPermissions[CLAIM_TYPE] = SecurityPermission.PracticeFindClaim;
			this._findPermissions[PAYMENT_TYPE] = SecurityPermission.PracticeFindPayment;
			string findPermissionMessage = "In order to attach this task to {0}, you must be granted the {1} permission. Please contact your company administrator to request the {1} permission.";
			this._selectorPermissionErrors[PATIENT_TYPE] = string.Format(findPermissionMessage, "a patient", "Find Patient");
			this._selectorPermissionErrors[ENCOUNTER_TYPE] = string.Format(findPermissionMessage, "an encounter", "Find Encounter");
			this._selectorPermissionErrors[APPOINTMENT_TYPE] = string.Format(findPermissionMessage, "an appointment", "Find Appontment");
			this._selectorPermissionErrors[CLAIM_TYPE] = string.Format(findPermissionMessage, "a claim", "Find Claim");
			this._selectorPermissionErrors[PAYMENT_TYPE] = string.Format(findPermissionMessage, "a payment", "Find Payment");
			
			this._editPermissions[PATIENT_TYPE] = SecurityPermission.PracticePatientEdit;
			this._editPermissions[ENCOUNTER_TYPE] = SecurityPermission.PracticeEncounterEdit;
			this._editPermissions[APPOINTMENT_TYPE] = SecurityPermission.PracticeAppointmentEdit;
			this._editPermissions[CLAIM_TYPE] = SecurityPermission.PracticeClaimClaims;
			this._editPermissions[PAYMENT_TYPE] = SecurityPermission.PracticePaymentEdit;
			string readPermissionMessage = "In order to display the {0} record, you must be granted the {1} permission. Please contact your company administrator to request the {1} permission.";
			this._editPermissionErrors[PATIENT_TYPE] = string.Format(readPermissionMessage, "patient", "Read Patient");
			this._editPermissionErrors[ENCOUNTER_TYPE] = string.Format(readPermissionMessage, "encounter", "Read Encounter");
			this._editPermissionErrors[APPOINTMENT_TYPE] = string.Format(readPermissionMessage, "appointment", "Read Appontment");
			this._editPermissionErrors[CLAIM_TYPE] = string.Format(readPermissionMessage, "claim", "Read Claim");
			this._editPermissionErrors[PAYMENT_TYPE] = string.Format(readPermissionMessage, "payment", "Read Payment");
		}
	}
}
