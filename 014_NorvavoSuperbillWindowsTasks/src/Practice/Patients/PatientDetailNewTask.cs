/*
 * Creates a new patient record in a task window. The constructor reads the practice ID, merges
 * lookup lists from the general broker into one DataSet, and asks the patient broker for a blank
 * patient DataSet. Into that DataSet it inserts one PATIENT row, one PATIENTGUARANTOR row and one
 * default CASEDETAILS row. OnLoadTask builds the PatientDetailNewControl, wires its events to the
 * handlers here, and binds both DataSets to it. Each save handler sets the inherited validation
 * flags and calls the inherited Save; on success it may open a case, insurance policy or
 * appointment task. Selector and detail results write back into the single PATIENT row, which
 * OnUnload reports as the task result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.BusinessRule.Engine;

using Norvavo.Data.Records;
using Norvavo.IO.OpenPackaging;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
	/// <summary>
	/// Pairs an error flag with a message text; both can be changed after construction.
	/// </summary>
	public class PatientValidationEntry
	{
		private bool _error;
		private string _message;
		
		public PatientValidationEntry(bool error, string message)
		{
			_error = error;
			_message = message;
		}

		public bool Error
		{
			get { return _error; }
			set { _error = value; }
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
	}

	/// <summary>
	/// Other tasks are requested by a name string, as this class does with "Case Detail"; this
	/// attribute supplies the name for this task.
	/// </summary>
	[TaskName("Patient Detail New")]
	public class PatientDetailNewTask : PatientDetailBaseTask
	{
		#region Constants

		/// <summary>
		/// Assigned to HelpTopicId in the constructor.
		/// </summary>
		private const string _NewHelpTopicID = "143";
		private const string APPOINTMENT_TASK_NAME = "Appointment Details";
		/// <summary>
		/// Name given to the case row that is created with the blank patient.
		/// </summary>
		private const string DEFAULT_PATIENT_CASE = "Default Case";

		#endregion Constants

		#region Data Member Declarations

		/// <summary>
		/// Comes from the Scheduling permission. OnLoadTask combines it with the InstaMed
		/// statements feature into one flag for the control's constructor.
		/// </summary>
		private bool _showNewAppointmentButton;
		private PatientDetailNewControl _detail;
		/// <summary>
		/// Lookup tables merged from several broker calls. A call that fails leaves its table out,
		/// and the rest are still merged.
		/// </summary>
		private DataSet _generalData;
		/// <summary>
		/// Blank patient DataSet holding exactly one PATIENT row. The handlers below reach that row
		/// through the default view at index 0.
		/// </summary>
		private DataSet _patientData;
		private DataView _patientCaseDataView;
		/// <summary>
		/// Stays -1 until a save returns the server-generated PatientCaseID. StartCaseDetailTask
		/// passes Editing as true only when this is above -1.
		/// </summary>
		private int _patientCaseID = -1;

		/// <summary>
		/// Prompt used by the ClosingMessage built in OnLoadTask. Its default button is the second
		/// one.
		/// </summary>
		private const string PROMP_CANCEL_TASK = "Are you sure you want to cancel the new patient record and abort your change?";
		/// <summary>
		/// Feature flag. When it is set, the pronoun list is fetched and bound to the control.
		/// </summary>
		private bool _usePatientDemographic = false;

		#endregion Data Member Declarations

		#region Constructors

		/// <summary>
		/// The order of these steps matters. The feature flag must be read before FetchGeneralData,
		/// because it decides whether pronouns are fetched. ReadParameters must run before both
		/// fetches, because both use _practiceId. The fetch passes _patientId by ref so it receives
		/// the temporary PatientID of the new row.
		/// </summary>
		public PatientDetailNewTask(GeneralParameters parameters)
		{
			_usePatientDemographic =
				CustomerSettingsController.IsFeatureEnabled("dark-feature.patient-demographic");

			ReadParameters(parameters);
			HelpTopicId = _NewHelpTopicID;
			SetTitle("New Patient");

			_generalData = FetchGeneralData();
			// _patientId now holds the PatientID of the unsaved blank row. SavePatientData
			// replaces it with the ID the server generates.
			_patientData = FetchPatientDataFromBlank(ref _patientId);
			_patientCaseDataView = _patientData.Tables["CASEDETAILS"].DefaultView;

			// Only the permission is checked here. The control itself is built later, in
			// OnLoadTask.
			_showNewAppointmentButton = SystemSettingsController.HasPermission(SecurityPermission.Scheduling);
		}

		#endregion Constructors

		#region Methods
		/// <summary>
		/// Convert.ToInt32 throws if the PracticeID value is not numeric.
		/// </summary>
		protected void ReadParameters(GeneralParameters parameters)
		{
			_practiceId = Convert.ToInt32(parameters["PracticeID"]);
		}

		/// <summary>
		/// Adds three expression columns to PATIENT. ADO.NET computes them from each doctor's
		/// prefixed name columns and makes them read-only. Because of that, the displayed names
		/// refresh whenever the remove or selector handlers change those columns. Adding a column
		/// with an existing name throws, so this runs once per DataSet.
		/// </summary>
		private void AddDataExpressions(DataSet data)
		{
			// add PrimaryCarePhysican name expression
			data.Tables["PATIENT"].Columns.Add("PrimaryCarePhysicianName", typeof(string),
				DataHelper.PrefixedDoctorNameExpression("PrimaryCarePhysician"));
			data.Tables["PATIENT"].Columns.Add("ReferringPhysicianName", typeof(string),
				DataHelper.PrefixedDoctorNameExpression("ReferringPhysician"));
			data.Tables["PATIENT"].Columns.Add("PrimaryProviderName", typeof(string),
				DataHelper.PrefixedDoctorNameExpression("PrimaryProvider"));
		}

		/// <summary>
		/// Each lookup list is merged only when its response reports Success, so one failed call
		/// just leaves that table out. If an exception is thrown, the remaining calls are skipped
		/// and the partly filled DataSet is still returned.
		/// </summary>
		private DataSet FetchGeneralData()
		{
			DataSet generalData = new DataSet();
			try
			{
				// The wait cursor is restored in the finally block on every path.
				Cursor.Current = Cursors.WaitCursor;
				QueryServiceResponse serviceResponse;
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
				serviceResponse = broker.GetGenderCodes();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetRelationshipCodes();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetMaritalStatusCodes();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetCountryCodes();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetEmploymentStatuses();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetPatientReferralSources(_practiceId);
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetPayerScenarios();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetStateCodes();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);
				serviceResponse = broker.GetPatientCaseDateTypes();
				if (serviceResponse.Success)
					generalData.Merge(serviceResponse.Data);

				// Pronouns are requested from the patient broker, not the general broker, and only
				// when the demographic feature is on.
				if (_usePatientDemographic)
				{
					IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
					serviceResponse = patientBroker.GetPronounList();
					generalData.Merge(serviceResponse.Data);
				}
			}
			catch (Exception ex)
			{
				// After the exception is handled, execution falls through and returns whatever was
				// merged before the failure.
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return generalData;
		}

		/// <summary>
		/// Returns null when the create call fails. On an exception it returns whatever had been
		/// assigned by then, which is null if the failure came before BlankData was read.
		/// </summary>
		private DataSet FetchPatientDataFromBlank(ref int patientID)
		{
			DataSet patientData = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				CreateServiceResponse serviceResponse;
				IPatientBroker broker = BrokerFactory.GetPatientBroker();
				serviceResponse = broker.CreatePatientDetail(_practiceId);
				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse, string.Empty, false);
					return null;
				}

				patientData = serviceResponse.BlankData;
				// The expression columns are added before any row exists, so the new PATIENT row
				// gets them from the start.
				AddDataExpressions(patientData);

				DataHelper.SetNotNullableDefaults(patientData.Tables["PATIENT"]);
				DataHelper.SetNotNullableDefaults(patientData.Tables["CASEDETAILS"]);
				DataHelper.SetNotNullableDefaults(patientData.Tables["PATIENTGUARANTOR"]);


				//// add a row to PATIENT table
				DataRow patient = patientData.Tables["PATIENT"].NewRow();
				// The new row already carries a PatientID from its column settings; the (int) cast
				// would throw on DBNull. The same value is copied into the guarantor and case rows
				// below, so all three stay linked until the server assigns a real ID.
				patientID = (int)patient["PatientID"];
				patient["PracticeID"] = _practiceId;
				// set default to email correspondence
				patient["SendEmailCorrespondence"] = true;
				// The row is still detached at this point. It joins the table only on the next
				// line.
				patient.EndEdit();
				patientData.Tables["PATIENT"].Rows.Add(patient);

				// add a row to PATIENTGUARANTOR table
				DataRow guarantor = patientData.Tables["PATIENTGUARANTOR"].NewRow();
				guarantor["PatientID"] = patientID;
				patientData.Tables["PATIENTGUARANTOR"].Rows.Add(guarantor);

				// add a row to CASEDETAIL table
				DataRow caseRow = patientData.Tables["CASEDETAILS"].NewRow();
				caseRow["PracticeID"] = _practiceId;
				caseRow["PatientID"] = patientID;
				// The default case is created active, with statements active and EPSDTCodeID set
				// to 1.
				caseRow["Active"] = 1;
				caseRow["Name"] = DEFAULT_PATIENT_CASE;
				caseRow["StatementActive"] = 1;
				caseRow["EPSDTCodeID"] = 1;
				patientData.Tables["CASEDETAILS"].Rows.Add(caseRow);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return patientData;
		}

		/// <summary>
		/// Called with the patient DataSet, so the blank data must contain a SERVICELOCATIONS
		/// table. PlaceOfService is made nullable before the "Not Specified" row is added. The
		/// returned view feeds the default service location list.
		/// </summary>
		private DataView PrepareDefaultServiceLocationDataSource(DataSet serviceLocationsData)
		{
			DataView sl = null;

			// Set up the regular service locations list on the appointment type edit screen.
			serviceLocationsData.Tables["SERVICELOCATIONS"].Columns["PlaceOfService"].AllowDBNull = true;
			sl = DataHelper.AddNoneRecord(
				serviceLocationsData.Tables["SERVICELOCATIONS"],
				"Name", "ServiceLocationID", "Not Specified");

			return sl;
		}

		/// <summary>
		/// Returns false with no message when the user lacks the AddPatients permission.
		/// </summary>
		protected override bool SavePatientData(DataSet data)
		{
			if (!SystemSettingsController.HasPermission(SecurityPermission.AddPatients))
				return false;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// Check if the payer scenario is null
				// Remove the whole row
				if (data.Tables["CASEDETAILS"].Rows.Count > 0)
				{
					// The first case row is dropped when its PayerScenarioID is not a positive
					// int. DBNull is tested before Convert.ToInt32, because converting DBNull
					// throws. For example, 0 fails the less-than-1 test and the row is removed,
					// while an int 5 keeps the row.
					DataRow dRow = data.Tables["CASEDETAILS"].Rows[0];
					var payerScenarioId = dRow["PayerScenarioID"];
					if (payerScenarioId == null || Convert.IsDBNull(payerScenarioId)
						|| Convert.ToInt32(payerScenarioId) < 1
						|| typeof(int) != payerScenarioId.GetType()
						|| payerScenarioId == DBNull.Value)
					{
						data.Tables["CASEDETAILS"].Rows.Remove(dRow);
					}
				}
				// Called before the DataSet is sent to the broker.
				_detail.EndJournalNotesEdit();

				UpdateServiceResponse serviceResponse;
				IPatientBroker broker = BrokerFactory.GetPatientBroker();
				serviceResponse = broker.UpdateNewPatientDetail(data);
				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse, string.Empty, false);
					return false;
				}
				// These server IDs are used later: _patientId by the appointment task, and
				// _patientCaseID by the case and insurance policy tasks.
				_patientId = serviceResponse.GeneratedIDs["PatientID"];
				_patientCaseID = serviceResponse.GeneratedIDs["PatientCaseID"];
				// The PatientID columns are made writable so the generated ID can be stored. Only
				// the PATIENT row is actually given the new value.
				data.Tables["PATIENT"].Columns["PatientID"].ReadOnly = false;
				data.Tables["CASEDETAILS"].Columns["PatientID"].ReadOnly = false;
				data.Tables["PATIENTGUARANTOR"].Columns["PatientID"].ReadOnly = false;
				// assign generated ID to PATIENT table's PatientID column
				data.Tables["PATIENT"].Rows[0]["PatientID"] = _patientId;

			}
			catch (Exception ex)
			{
				// Any exception is reported and the save counts as failed. The cursor is still
				// restored by the finally block.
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
		/// Also bound to Ctrl+S in OnLoadTask. SavePatientDetailNew runs before the flags are set
		/// and Save is called. The first true argument is the one the other save handlers pass as
		/// false to suppress the save message.
		/// </summary>
		private void Detail_Save(object sender, EventArgs e)
		{
			_detail.SavePatientDetailNew();
			_validateDefaultPayerScenario = false;
			_validatePatientHasCase = true;

			Save(true, _patientData, _generalData, true);
		}

		/// <summary>
		/// Checks the default payer scenario but not that a case exists. The insurance policy task
		/// opens only after a successful save.
		/// </summary>
		private void Detail_SaveAddPolicy(object sender, EventArgs e)
		{
			_validateDefaultPayerScenario = true;
			_validatePatientHasCase = false;
			
			// do not show any message
			bool ok = Save(false, _patientData, _generalData, true);
			if (ok)
				StartInsurancePolicyTask();
		}

		/// <summary>
		/// Neither check runs here, since the user goes straight on to add a case.
		/// </summary>
		private void Detail_SaveAddCase(object sender, EventArgs e)
		{
			_validateDefaultPayerScenario = false;
			_validatePatientHasCase = false;

			// do not show save message
			bool ok = Save(false, _patientData, _generalData, true);
			if (ok)
				StartCaseDetailTask();
		}

		/// <summary>
		/// Unlike the policy and case paths, this one closes the task right after opening the
		/// appointment task instead of blocking.
		/// </summary>
		private void Detail_SaveAndSchedule(object sender, EventArgs e)
		{
			_validateDefaultPayerScenario = false;
			_validatePatientHasCase = true;

			// do not show save message
			bool ok = Save(false, _patientData, _generalData, true);
			if (ok)
			{
				StartAppointmentDetailTask();
				Close();
			}
		}

		private void Detail_Cancel(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The name is trimmed first. An empty or whitespace-only name gives the plain "New
		/// Patient" title.
		/// </summary>
		private void Detail_PatientNameChanged(object sender, EventArgs e)
		{
			string title = "";
			if (_detail.PatientName.Trim().Length > 0)
			{
				title = "New Patient - " + _detail.PatientName.Trim();
			}
			else
			{
				title = "New Patient";
			}

			SetTitle(title);
		}

		/// <summary>
		/// Runs whenever a case or policy child task returns, whether or not it succeeded. The
		/// block must be lifted before Close.
		/// </summary>
		private void HandleChildTask_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			Close();
		}

		#endregion Methods

		#region Method overrides/overloads

		/// <summary>
		/// _setFocusTo works as a one-shot request. A result handler sets it, the next activation
		/// applies it, and then it is reset to None. When nothing was requested, focus goes to the
		/// patient name.
		/// </summary>
		public override void OnTaskActivated()
		{
			if (_setFocusTo == PatientDetailNewControl.FocusedControl.None)
				_setFocusTo = PatientDetailNewControl.FocusedControl.PatientName;
			_detail.SetFocusToControl(_setFocusTo);
			_setFocusTo = PatientDetailNewControl.FocusedControl.None;
			base.OnTaskActivated();
		}

		/// <summary>
		/// The control is created here rather than in the constructor. _control and _detail end up
		/// pointing to the same instance.
		/// </summary>
		public override void OnLoadTask()
		{
			bool allowSendPatientStatementsInstaMed = false;
			// When Section is not a PracticeController, the InstaMed feature counts as off.
			if (Section is PracticeController)
				allowSendPatientStatementsInstaMed = (Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.SendPatientStatementsInstaMed);
			_control = _detail = new PatientDetailNewControl(_showNewAppointmentButton && allowSendPatientStatementsInstaMed, _practiceId);
			_detail.UsePatientDemographic = _usePatientDemographic;
			_detail.OnLoadTask();
			_detail.Save += new EventHandler(Detail_Save);
			RegisterShortcut(new ShortcutEntry(new EventHandler(Detail_Save), Shortcut.CtrlS, typeof(Norvavo.Superbill.Windows.UI.Controls.SaveButton)));
			_detail.SaveAddPolicy += new EventHandler(Detail_SaveAddPolicy);
			_detail.SaveAddCase += new EventHandler(Detail_SaveAddCase);
			_detail.SaveSchedule += new EventHandler(Detail_SaveAndSchedule);
			_detail.Cancel += new EventHandler(Detail_Cancel);
			_detail.SelectEmployer += new EventHandler<DataEventArgs<string>>(Detail_SelectEmployer);
			_detail.RemoveEmployer += new EventHandler(Detail_RemoveEmployer);
			_detail.ValidateEmployer += new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(Detail_ValidateEmployer);
			_detail.EmployerDetail += new EventHandler(Detail_EmployerDetail);
			_detail.SelectPrimaryCarePhysician += new EventHandler(Detail_SelectPrimaryCarePhysician);
			_detail.SelectReferringPhysician += new EventHandler(Detail_SelectReferringPhysician);
			_detail.SelectRenderingProvider += new EventHandler(Detail_SelectRenderingProvider);
			_detail.ShowPrimaryCarePhysicianDetail += new EventHandler(Detail_ShowPrimaryCarePhysicianDetail);
			_detail.ShowReferringPhysicianDetail += new EventHandler(Detail_ShowReferringPhysicianDetail);
			_detail.ShowRenderingProviderDetail += new EventHandler(Detail_ShowRenderingProviderDetail);
			_detail.RemovePrimaryCarePhysician += new EventHandler(Detail_RemovePrimaryCarePhysician);
			_detail.RemoveReferringPhysician += new EventHandler(Detail_RemoveReferringPhysician);
			_detail.RemoveRenderingProvider += new EventHandler(Detail_RemoveRenderingProvider);
			_detail.PatientNameChanged += new EventHandler(Detail_PatientNameChanged);

			_detail.Countries = _generalData.Tables["Countries"].DefaultView;
			// The default service locations come from the patient DataSet, not from the lookup
			// data.
			_detail.DefaultServiceLocations = PrepareDefaultServiceLocationDataSource(_patientData);
			_detail.Genders = _generalData;
			_detail.MaritalStatuses = _generalData;
			_detail.EmploymentStatuses = _generalData;
			_detail.ReferralSources = _generalData;
			_detail.Relationships = _generalData;
			_detail.PayerScenarios = _generalData;

			if (_detail.UsePatientDemographic)
			{
				_detail.Pronouns = _generalData;
			}

			// The caption is the active form's text, or the application name when no form is
			// active.
			ClosingMessage = new ClosingMessage(PROMP_CANCEL_TASK, (Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]),
				_detail, MessageBoxDefaultButton.Button2);

			// assign patient data
			_detail.Data = _patientData;
			
			base.OnLoadTask();

			// The closing prompt is switched on only after the base load has run.
			ClosingMessage.ShowMessage = true;
		}

		/// <summary>
		/// Reports the single PATIENT row, with the inherited _result, to whoever requested this
		/// task, before the base unload runs.
		/// </summary>
		protected override void OnUnload()
		{
			DataView pv = _patientData.Tables["PATIENT"].DefaultView;
			DataRowView prow = pv[0];
			DataRowViewResultObject result_obj = new DataRowViewResultObject(_result, prow);
			base.OnResult(result_obj);
			base.OnUnload();
		}

		#endregion Method overrides/overloads

		/// <summary>
		/// Reads name parts from the PATIENT row. Convert.ToString turns DBNull into an empty
		/// string. _patientId is the server ID at this point, because this runs only after a
		/// successful save.
		/// </summary>
		protected void StartAppointmentDetailTask()
		{
			DateTime now = DateTime.Now;
			DataView pv = _patientData.Tables["PATIENT"].DefaultView;
			DataRowView prow = pv[0];

			GeneralParameters parameters = new GeneralParameters();
			// The start date is truncated to the hour, so 14:37:12 becomes 14:00:00.
			parameters.Add("Editing", false, true);
			// pass the start of the current hour
			parameters.Add("StartDate",
				new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0), true);
			parameters.Add("PatientID", _patientId, true);
			parameters.Add("PatientPrefix", Convert.ToString(prow["Prefix"]));
			parameters.Add("PatientFirstName", Convert.ToString(prow["FirstName"]));
			parameters.Add("PatientMiddleName", Convert.ToString(prow["MiddleName"]));
			parameters.Add("PatientLastName", Convert.ToString(prow["LastName"]));
			parameters.Add("PatientSuffix", Convert.ToString(prow["Suffix"]));
			parameters.Add("DefaultServiceLocationID", Convert.ToString(prow["DefaultServiceLocationID"]));

			TaskRequest request = new TaskRequest();
			request.TaskName = APPOINTMENT_TASK_NAME;
			// AddReplace is used here, while the child case and policy tasks use AddOnly.
			request.RequestMode = RequestMode.AddReplace;
			request.Parameters = parameters;
			OnSwitchTo(request);
		}

		/// <summary>
		/// Editing is true only when the save returned a case ID. When SavePatientData dropped the
		/// case row, this depends on what the server returned as PatientCaseID.
		/// </summary>
		protected void StartCaseDetailTask()
		{
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("PatientID", _patientId);
			parameters.Add("PatientCaseID", _patientCaseID, true);
			parameters.Add("LoadData", true);
			parameters.Add("Editing", (_patientCaseID > -1));
			parameters.Add("PatientName", _detail.PatientName);

			TaskRequest request = new TaskRequest();
			request.TaskName = "Case Detail";
			request.RequestMode = RequestMode.AddOnly;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(HandleChildTask_Result);

			// This task is blocked only when the child actually started. HandleChildTask_Result
			// later unblocks and closes it.
			bool startSucess = OnSwitchTo(request);

			if (startSucess)
			{
				Blocked = true;
				BlockReason = "Please close the New Case window first";
				BlockTask = request.RunningTask;
			}
		}

		protected void StartInsurancePolicyTask()
		{
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("PatientCaseID", _patientCaseID);
			parameters.Add("PracticeID", _practiceId);
			// Each request carries a fresh random integer built from a new Guid's hash.
			parameters.Add("Guid", Guid.NewGuid().GetHashCode(), true);

			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Policy Detail New";
			request.RequestMode = RequestMode.AddOnly;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(HandleChildTask_Result);

			bool startSucess = OnSwitchTo(request);

			if (startSucess)
			{
				Blocked = true;
				BlockReason = "Please close the Insurance Policy window first";
				BlockTask = request.RunningTask;
			}
		}

		#region Event Handlers

		/// <summary>
		/// Clears every primary care physician column to DBNull. EndEdit commits the change, so the
		/// PrimaryCarePhysicianName expression recomputes. The referring and rendering removals
		/// further down set the name parts to empty strings instead.
		/// </summary>
		void Detail_RemovePrimaryCarePhysician(object sender, System.EventArgs e)
		{
			DataView pv = _patientData.Tables["PATIENT"].DefaultView;
			DataRowView prow = pv[0];

			prow["PrimaryCarePhysicianID"] = DBNull.Value;
			prow["PrimaryCarePhysicianPrefix"] = DBNull.Value;
			prow["PrimaryCarePhysicianFirstName"] = DBNull.Value;
			prow["PrimaryCarePhysicianMiddleName"] = DBNull.Value;
			prow["PrimaryCarePhysicianLastName"] = DBNull.Value;
			prow["PrimaryCarePhysicianSuffix"] = DBNull.Value;
			prow["PrimaryCarePhysicianDegree"] = DBNull.Value;
			prow.EndEdit();

		}

		/// <summary>
		/// Opens a modal selector limited to active referring doctors. The result is handled in
		/// HandleReferringPhysicianSelector_Result.
		/// </summary>
		void Detail_SelectReferringPhysician(object sender, System.EventArgs e)
		{
			TaskRequest request = new TaskRequest("Referring Provider Selector");
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("DoctorFilterType", DoctorFilterType.ReferringOnly, true);
			parameters.Add("TaskTitle", "Select Referring Physician");
			parameters.Add("ActiveFilterType", ActiveFilterType.ActiveOnly);
			parameters.Unique = true;
			request.Parameters = parameters;
			request.ResultHandler += new TaskResultHandler(HandleReferringPhysicianSelector_Result);
			request.RequestMode = RequestMode.Modal;
			OnSwitchTo(request);
		}

		/// <summary>
		/// Same as the referring selector, but any active provider qualifies. The result writes the
		/// PrimaryProvider columns directly.
		/// </summary>
		void Detail_SelectRenderingProvider(object sender, System.EventArgs e)
		{
			TaskRequest request = new TaskRequest("Provider Selector");
			request.RequestMode = RequestMode.Modal;
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("DoctorFilterType", DoctorFilterType.AnyProvider, true);
			parameters.Add("TaskTitle", "Select Default Rendering Provider");
			parameters.Add("ActiveFilterType", ActiveFilterType.ActiveOnly);
			parameters.Unique = true;
			request.Parameters = parameters;
			request.ResultHandler = new TaskResultHandler(HandleRenderingProviderSelector_Result);
			OnSwitchTo(request);
		}

		/// <summary>
		/// The ID stays 0 when there is no PATIENT row or the column is DBNull. Only a positive ID
		/// opens the detail task.
		/// </summary>
		void Detail_ShowPrimaryCarePhysicianDetail(object sender, System.EventArgs e)
		{
			DataRow parentRow = null;
			int PCPId = 0;
			if (_patientData.Tables["PATIENT"].Rows.Count > 0)
			{
				parentRow = _patientData.Tables["PATIENT"].Rows[0];
				if (parentRow["PrimaryCarePhysicianID"] != System.DBNull.Value)
				{
					PCPId = Convert.ToInt32(parentRow["PrimaryCarePhysicianID"]);
				}
			}

			if (PCPId > 0)
			{
				LaunchProviderDetail(PCPId, new TaskResultHandler(HandlePrimaryCarePhysicianDetail_Result));
			}
		}

		void Detail_ShowReferringPhysicianDetail(object sender, System.EventArgs e)
		{
			DataRow parentRow = null;
			int PCPId = 0;
			if (_patientData.Tables["PATIENT"].Rows.Count > 0)
			{
				parentRow = _patientData.Tables["PATIENT"].Rows[0];
				if (parentRow["ReferringPhysicianID"] != System.DBNull.Value)
				{
					PCPId = Convert.ToInt32(parentRow["ReferringPhysicianID"]);
				}
			}

			if (PCPId > 0)
			{
				LaunchProviderDetail(PCPId, new TaskResultHandler(HandleReferringPhysicianDetail_Result));
			}
		}

		/// <summary>
		/// The (int) cast throws on DBNull, and the index throws when there is no row. Either
		/// exception is caught and the method returns, so nothing opens without a rendering
		/// provider.
		/// </summary>
		void Detail_ShowRenderingProviderDetail(object sender, System.EventArgs e)
		{
			int PCPId = -1;
			try
			{
				DataView pv = _patientData.Tables["PATIENT"].DefaultView;
				PCPId = (int)pv[0]["PrimaryProviderID"];
			}
			catch
			{
				return;
			}


			if (PCPId > 0)
			{
				LaunchProviderDetail(PCPId, new TaskResultHandler(HandlePrimaryProviderDetail_Result));
			}
		}

		/// <summary>
		/// The control is updated only on a successful result, but the focus request is set either
		/// way.
		/// </summary>
		private void HandleReferringPhysicianDetail_Result(object sender, ResultEventArgs e)
		{
			DataRowViewResultObject dataRowResult = e.ResultObject as DataRowViewResultObject;
			if (dataRowResult != null && dataRowResult.Success)
				_detail.UpdateSelectedReferringPhysician(dataRowResult.DataRowView.Row);
			_setFocusTo = PatientDetailNewControl.FocusedControl.RenderingProviderSelectButton;
		}

		void HandlePrimaryProviderDetail_Result(object sender, ResultEventArgs args)
		{
			DataRowViewResultObject dataRowResult = args.ResultObject as DataRowViewResultObject;
			if (dataRowResult != null && dataRowResult.Success)
				_detail.UpdateSelectedRenderingProvider(dataRowResult.DataRowView.Row);
			_setFocusTo = PatientDetailNewControl.FocusedControl.DefaultServiceLocationComboBox;
		}

		/// <summary>
		/// Besides Success, the selected row must also have a non-null DoctorID.
		/// </summary>
		private void HandleReferringPhysicianSelector_Result(object Sender, ResultEventArgs args)
		{
			DataRowViewResultObject dataRowResult = args.ResultObject as DataRowViewResultObject;
			if (dataRowResult != null && dataRowResult.Success
				&& dataRowResult.DataRowView.Row["DoctorID"] != System.DBNull.Value)
				_detail.UpdateSelectedReferringPhysician(dataRowResult.DataRowView.Row);
			_setFocusTo = PatientDetailNewControl.FocusedControl.RenderingProviderSelectButton;
		}

		/// <summary>
		/// Fills the PrimaryProvider columns directly from the selected row. Any exception, such as
		/// a DBNull DoctorID failing the cast, is reported through ExceptionHandler.
		/// </summary>
		private void HandleRenderingProviderSelector_Result(object Sender, ResultEventArgs args)
		{
			try
			{
				DataRowViewResultObject dataRowResult = args.ResultObject as DataRowViewResultObject;
				if (dataRowResult == null || !args.ResultObject.Success)
					return;
				DataRowView selectedDataRow = dataRowResult.DataRowView;
				if (selectedDataRow == null)
					return;
				int doctorId = (int)selectedDataRow["DoctorID"];
				DataView pv = _patientData.Tables["PATIENT"].DefaultView;
				DataRowView prow = pv[0];
				prow["PrimaryProviderID"] = doctorId;
				prow["PrimaryProviderPrefix"] = Convert.ToString(selectedDataRow["Prefix"]);
				prow["PrimaryProviderFirstName"] = Convert.ToString(selectedDataRow["FirstName"]);
				prow["PrimaryProviderMiddleName"] = Convert.ToString(selectedDataRow["MiddleName"]);
				prow["PrimaryProviderLastName"] = Convert.ToString(selectedDataRow["LastName"]);
				prow["PrimaryProviderSuffix"] = Convert.ToString(selectedDataRow["Suffix"]);
				prow["PrimaryProviderDegree"] = Convert.ToString(selectedDataRow["Degree"]);
				// EndEdit commits the row. Then the CurrencyManager for the view is refreshed so
				// the bound controls show the new values.
				prow.EndEdit();
				((System.Windows.Forms.CurrencyManager)_detail.BindingContext[pv]).Refresh();
				_setFocusTo = PatientDetailNewControl.FocusedControl.DefaultServiceLocationComboBox;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// The ID becomes DBNull while the name parts become empty strings.
		/// </summary>
		void Detail_RemoveReferringPhysician(object sender, EventArgs e)
		{
			DataView pv = _patientData.Tables["PATIENT"].DefaultView;
			DataRowView prow = pv[0];

			prow["ReferringPhysicianID"] = DBNull.Value;
			prow["ReferringPhysicianPrefix"] = "";
			prow["ReferringPhysicianFirstName"] = "";
			prow["ReferringPhysicianMiddleName"] = "";
			prow["ReferringPhysicianLastName"] = "";
			prow["ReferringPhysicianSuffix"] = "";
			prow["ReferringPhysicianDegree"] = "";
			prow.EndEdit();
		}

		void Detail_RemoveRenderingProvider(object sender, EventArgs e)
		{
			DataView pv = _patientData.Tables["PATIENT"].DefaultView;
			DataRowView prow = pv[0];

			prow["PrimaryProviderID"] = DBNull.Value;
			prow["PrimaryProviderPrefix"] = "";
			prow["PrimaryProviderFirstName"] = "";
			prow["PrimaryProviderMiddleName"] = "";
			prow["PrimaryProviderLastName"] = "";
			prow["PrimaryProviderSuffix"] = "";
			prow["PrimaryProviderDegree"] = "";
			prow.EndEdit();
		}

		/// <summary>
		/// Routes the base class's update into the control.
		/// </summary>
		protected override void UpdateSelectedPrimaryCarePhysician(DataRow row)
		{
			_detail.UpdateSelectedPrimaryCarePhysician(row);
		}

		/// <summary>
		/// Clears the employer link on the PATIENT row and commits the edit.
		/// </summary>
		void Detail_RemoveEmployer(object sender, EventArgs e)
		{
			DataView pv = _patientData.Tables["PATIENT"].DefaultView;
			DataRowView prow = pv[0];

			prow["EmployerID"] = DBNull.Value;
			prow["EmployerName"] = "";
			prow.EndEdit();
		}

		void Detail_EmployerDetail(object sender, EventArgs e)
		{
			// The employer ID comes from the control, not from the PATIENT row.
			LaunchEmployerDetail(_detail.EmployerID);
		}

		/// <summary>
		/// Routes the employer update from the base class into the control.
		/// </summary>
		protected override void UpdateEmployer(string employerName, int id)
		{
			_detail.UpdateEmployer(employerName, id);
		}

		#endregion Event Handlers
	}
}
