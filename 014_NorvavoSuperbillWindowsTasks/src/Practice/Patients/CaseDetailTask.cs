/*
 * Runs the case detail screen for one patient case and works in one of two modes, chosen by the
 * LoadData parameter. With LoadData true it fetches an existing case, or creates a blank one,
 * through the patient and general brokers, and saves the whole dataset itself when the user saves.
 * With LoadData false the caller passes in every DataView and its BindingContext, and the task
 * only commits or cancels the current edit and reports the outcome in OnUnload. HandleParameters,
 * which also loads data, must finish in the constructor before the control is built and bound.
 * Insurance, authorization, attorney, referrer and workers' comp edits open child tasks, and the
 * modal ones block this task until their result handler clears Blocked. The payer scenario type
 * decides whether the attorney and workers' comp sections show and which data-loss warnings
 * appear.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Windows.Forms;
	using System.Xml;

    using Norvavo.Windows.Forms;
    using Norvavo.Windows.Tasks;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Exceptions;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Domain;
    using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
    using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
    using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Windows.UI.Controllers;

	/// <summary>
	/// Controller for one case. Its fields are filled by HandleParameters and consumed by the
	/// control bindings, the child task handlers and OnUnload.
	/// </summary>
	[TaskName("Case Detail")]
	public class CaseDetailTask : GenericDetailTaskController
	{
		#region Private Data

		/// <summary>
		/// Resource source name passed to LoadNamedResource when reading the grid column
		/// definitions in FetchColumnData and FetchColumnDataXml.
		/// </summary>
		private const string COLUMN_DEFINITIONS_SOURCE = "ColumnDefinitions";

		/// <summary>
		/// {0} receives either "for &lt;name&gt;" or an empty string, so a new case with no name
		/// gives "New Case ".
		/// </summary>
		private const string _NewTitle = "New Case {0}";
		/// <summary>
		/// Placeholders are the case ID, "for &lt;name&gt;" or empty, the DOB and the patient ID in
		/// parentheses. For example, case 57 of patient 12 gives "Edit Case #57 for &lt;name&gt;
		/// 01/02/1990 (12)".
		/// </summary>
		private const string _EditTitle = "Edit Case #{0} {1} {2} {3}";

		private const string _ValidationNameRequired = "Name needs to be filled out.";
		private const string _ValidationPayerScenarioRequired = "A Payer Scenario needs to be selected.";
		/// <summary>
		/// Each warning ends in a newline, so DisplayAttorneyAndWC can append both to the control's
		/// error message and they show on separate lines.
		/// </summary>
		private const string _WarningWorkersComp = "All Workers' Compensation data will be deleted when you save your data as the Payer Scenario has changed.\n";
 	 	private const string _WarningAttorney = "All Attorney data will be deleted when you save your data as the Payer Scenario has changed.\n";
		private const string _ValidationAccidentDateWithOtherConditionRequired = "Sorry, you have checked the 'Other' condition, "
				+ "but you have not entered an 'Accident Date'. Please enter an 'Accident Date' or uncheck the 'Other' condition to continue.";
		private const string _ValidationAccidentDateWithAutoAccidentRequired = "An Accident Date needs to be specified when the Auto Accident condition is checked.";
		private const string _ValidationEmploymentDateWithEmploymentRequired = " A Date of Injury needs to be specified when the Employment condition is checked.";

		/// <summary>
		/// Compared with the control's SelectedPayerScenarioType in ShowAttorneys and
		/// ShowWorkersComp.
		/// </summary>
		private const int _pstAttorneyLien = 3;
		private const int _pstWorkersComp = 4;
		/// <summary>
		/// PatientCaseDateTypeID values that ValidateData filters on to find an accident date row
		/// and an employment injury date row.
		/// </summary>
		private const int _CaseAccidentDate = 12;
		private const int _CaseEmploymentDate = 2;
		/// <summary>
		/// Help topic IDs picked per tab in Event_SelectTabPage. While editing, _EditHelpTopicID
		/// replaces all of them.
		/// </summary>
		private const string _GeneralHelpTopicID = "154";
		private const string _ConditionHelpTopicID = "161";
		private const string _AuthorizationsHelpTopicID = "97";
		private const string _AttorneysHelpTopicID = "97";
		private const string _WorkersCompensationHelpTopicID = "166";
		private const string _NewHelpTopicID = "97";
		private const string _EditHelpTopicID = "";
		/// <summary>
		/// Third path segment of the audit page URL built in CreatePatientLogHTMLPlugin.
		/// </summary>
		private const string _AuditType = "10";		

        /// <summary>
        /// Same object as the base class's _control. The constructor assigns both at once.
        /// </summary>
        private CaseDetailControl _detail;
		/// <summary>
		/// Stays -1 until HandleParameters reads it from parameters or from the first patient row.
		/// </summary>
		private int _patientID = -1;
		private int _practiceID = -1;
		private string _patientName = "patient";
		private string _patientDOB = string.Empty;

		/// <summary>
		/// Set only by Detail_Save, to true after a passed validation and, in LoadData mode, a
		/// successful save. OnUnload reports it to the caller.
		/// </summary>
		private bool _result = false;

		/// <summary>
		/// Case being edited. A new case keeps -1 until SavePatientCaseData stores the server's
		/// generated ID.
		/// </summary>
		private int _patientCaseID = -1;

		/// <summary>
		/// These views come either from the caller's parameters or from LoadData. They back the
		/// control's grids and the child detail tasks.
		/// </summary>
		private DataView _caseData;
		private DataView _patientData;
		private DataView _payerScenariosData;
		private DataView _statesData;
		private DataView _patientCaseDateData;
		private DataView _patientCaseDateTypeData;
		private DataView _insuranceData;
		private DataView _authorizationData;
		private DataView _attorneyData;
		private DataView _EPSDTCodesData;
		/// <summary>
		/// Eligibility check history, passed only to the insurance policy detail task.
		/// </summary>
		private DataView _eligibilityCheckHistoryView;

		/// <summary>
		/// Row added by the most recent Add handler. The matching result handler cancels and
		/// deletes it on failure, so one field serves insurance, authorization and attorney adds,
		/// and it relies on the modal block to keep adds from overlapping.
		/// </summary>
		private DataRowView _newRow;
		/// <summary>
		/// In non-LoadData mode this is the caller's context. In LoadData mode it is taken from the
		/// control after binding. ValidateData and OnUnload read the current case row through it.
		/// </summary>
		private BindingContext _bindingContext;

		private GenericHtml5Plugin _auditPatientLog;
		private DataSet _data;

		/// <summary>
		/// True means this task loads and saves the case itself. False means the caller owns the
		/// data and saving.
		/// </summary>
		private bool _loadData = false;

		/// <summary>
		/// True for both attorney lien and workers' comp scenarios, so the attorney section is
		/// shown whenever workers' comp is.
		/// </summary>
		private bool ShowAttorneys
		{
			get
			{
				return (_detail.SelectedPayerScenarioType == _pstAttorneyLien || 
							_detail.SelectedPayerScenarioType == _pstWorkersComp);
			}
		}

		private bool ShowWorkersComp
		{
			get
			{
				return (_detail.SelectedPayerScenarioType == _pstWorkersComp);
			}
		}

		#endregion

        #region Constructor

		/// <summary>
		/// Parameters are handled first because they fill the DataViews that the control is bound
		/// to further down.
		/// </summary>
		public CaseDetailTask(GeneralParameters parameters)
		{
			HandleParameters(parameters);

			// Help topic for the task as a whole. Event_SelectTabPage overrides it later as tabs
			// change.
			HelpTopicId = _editing ? _EditHelpTopicID : _NewHelpTopicID;

			// When this feature flag is off, the DOB gathered by HandleParameters is dropped, so
			// the edit title's DOB slot stays empty.
			if (!Superbill.Windows.Tasks.Controllers.CustomerSettingsController.IsFeatureEnabled(
						"dark-feature.patient-dob-pm-header"))
			{
				_patientDOB = string.Empty;
			}

			// SET TITLE.
			if (_editing && _patientCaseID > 0)
			{
				// Uses the edit format only for an existing case with a positive ID. Otherwise the
				// new-case title is used.
				SetTitle(string.Format(_EditTitle, new object[] { _patientCaseID, 
						string.IsNullOrEmpty(_patientName) ? "" : String.Format("for {0}", _patientName), _patientDOB,
						"(" + _patientID + ")"}));
			}
			else
			{
				// In LoadData mode without a PatientName parameter, the default "patient" gives
				// "New Case for patient".
				SetTitle(String.Format(
							_NewTitle, 
							new object[] { string.IsNullOrEmpty(_patientName) ? "" : String.Format("for {0}", _patientName) }));
			}

			// CREATE USER CONTROL
			this._control = _detail = new CaseDetailControl();
			_detail.Editing = _editing;
			// Case dates take the raw "columns" XML element, while the other three grids get
			// column definitions as a DataSet.
			_detail.PatientCaseDateColumns = FetchColumnDataXml("Patient Case Dates");
			_detail.InsuranceColumns = FetchColumnData("Patient Insurance");
			_detail.AuthorizationColumns = FetchColumnData("Patient Authorization");
			_detail.AttorneysColumns = FetchColumnData("Patient Attorney");

			// In caller-supplied mode, the caller's BindingContext is set before the data sources,
			// so the control's bindings share the caller's current-row positions. OnUnload then
			// ends or cancels edits in that same context.
			if (!_loadData)
			{
				_detail.BindingContext = _bindingContext;
			}

			_detail.PayerScenariosDataSource = _payerScenariosData;
			_detail.StatesDataSource = _statesData;
			_detail.CaseDataSource = _caseData;
			_detail.InsuranceDataSource = _insuranceData;
			_detail.AuthorizationsDataSource = _authorizationData;
			_detail.AttorneysDataSource = _attorneyData;
			_detail.PatientCaseDateTypeDataSource = _patientCaseDateTypeData;
			_detail.PatientCaseDateDataSource = _patientCaseDateData;
			_detail.EPSDTCodesDataSource = _EPSDTCodesData;
			
			// In LoadData mode the control's own context is captured after the sources are bound,
			// so later reads of the current case row see the row the control shows.
			if (_loadData)
			{
				_bindingContext = _detail.BindingContext;
			}

			_detail.LoadData = _loadData;

			// PROCESS DATA
			// Set non-nullable fields to default values.
			DataHelper.SetNotNullableDefaults(_insuranceData.Table);
			DataHelper.SetNotNullableDefaults(_authorizationData.Table);
			DataHelper.SetNotNullableDefaults(_attorneyData.Table);

			// ADD CONTROL EVENT HANDLERS
			_detail.Save += new EventHandler(Detail_Save);
			// Ctrl+S runs the same save handler as the Save button.
			RegisterShortcut(new ShortcutEntry(Detail_Save, Shortcut.CtrlS, typeof (SaveButton)));
			_detail.Cancel += new EventHandler(Detail_Cancel);
			_detail.InsuranceEdit += new EventHandler(Insurance_Edit);
			_detail.InsuranceAdd += new EventHandler(Insurance_Add);
			_detail.AuthorizationsEdit += new EventHandler(Authorizations_Edit);
			_detail.AuthorizationsAdd += new EventHandler(Authorizations_Add);
			_detail.AttorneyEdit += new EventHandler(Attorney_Edit);
			_detail.AttorneyAdd += new EventHandler(Attorney_Add);
			_detail.ShowReferrerDetail += Detail_ShowReferrerDetail;
			_detail.ShowReferrerSelector += Detail_ShowReferrerSelector;
			_detail.PayerScenarioChanged += Detail_PayerScenarioChanged;
			_detail.WorkersCompOfficeSelect += _workersCompView_WorkersCompOfficeSelect;
			_detail.WorkersCompOfficeNameRemove += _workersCompViewl_WorkersCompOfficeNameRemove;
			_detail.ShowWorkersCompOfficeDetail += Detail_ShowWorkersCompOfficeDetail;
			_detail.SelectTabPage += Event_SelectTabPage;

			// The audit log panel needs an existing case ID and the audit permission.
			if (_patientCaseID > 0 && SystemSettingsController.HasPermission(SecurityPermission.SeeAuditInformation))
			{
				CreatePatientLogHTMLPlugin();
			}
		}

		/// <summary>
		/// Builds the audit log page as an authenticated URL and attaches it to the control's
		/// panel. Any exception during this only turns off CanAddHTMLPlugin, and the screen still
		/// opens.
		/// </summary>
		private void CreatePatientLogHTMLPlugin()
		{
			try 
			{
				// Segments are customer, practice, audit type and case ID, followed by the local
				// standard time zone name as a query value.
				const string AUDIT_PATIENT_LOG_URL_FORMAT = "/audit/page/{0}/{1}/{2}/{3}?TimeZone={4}";
				// The starting address is the login URL with the audit page as its redirect.
				// GetAuthUrl is also handed to the plugin so it can build further authenticated
				// URLs.
				_auditPatientLog = new LegacyHtml5Plugin(
					GetAuthUrl(string.Format(
						AUDIT_PATIENT_LOG_URL_FORMAT, 
						SystemSettingsController.CustomerId, 
						_practiceID.ToString(), 
						_AuditType,
						_patientCaseID,
						TimeZone.CurrentTimeZone.StandardName)),
					GetAuthUrl);
				_auditPatientLog.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
				if (SystemSettingsController.HasPermission(SecurityPermission.SeeAuditInformation))
				{
					AttachPluginControl(_detail.AuditLogPluginPanel, _auditPatientLog);
				}
			}
			catch (Exception) 
			{
				_detail.CanAddHTMLPlugin = false;
			}
		}

		/// <summary>
		/// Login URL with no redirect: String.Format renders the null argument as an empty string.
		/// </summary>
		private string GetAuthUrl()
		{
			return GetAuthUrl(null);
		}

		/// <summary>
		/// Looks up the audit service address by name, fetches a fresh authentication token from
		/// the broker, and formats
		/// "&lt;service&gt;/login/index?Token=&lt;token&gt;&amp;Redirect=&lt;redirect&gt;". A
		/// failed token request is reported and yields null.
		/// </summary>
		private string GetAuthUrl(string redirect)
		{
			string serviceUrl;
			var repository = new PublicDirectoryServiceRepository();
			repository.TryGetServiceAddressByName("K3.Web.Audit", out serviceUrl);

			// Builds the auth URL, but doesn't include the Token
			// Format {0} is the Token {1} is the Redirect
			var authUrl = string.Concat(
				serviceUrl, 
				"/login/index?Token={0}&Redirect={1}");
			// Get the authToken
			var authBroker = BrokerFactory.GetAuthenticationBroker();
			var authResult = authBroker.GetAuthenticationToken();
			if (!authResult.Success) {
				ExceptionHandler.HandleServiceResponseError(authResult);
				return null;
			}
			// The token is read from the first cell of the first table in the broker's response.
			var token = authResult.Data.Tables[0].Rows[0][0].ToString();
			return 
				String.Format(
					authUrl, 
					token, 
					redirect);
		}

		/// <summary>
		/// Enforces these rules: PracticeID is always required; PatientCaseID is required unless
		/// LoadData is true; PatientID is required when loading data for a new case. After that it
		/// either loads data or takes the caller's views. Any missing requirement throws
		/// ApplicationException before the control exists.
		/// </summary>
		private void HandleParameters(GeneralParameters parameters)
		{
			if (parameters.ContainsKey("PracticeID"))
			{
				_practiceID = (int) parameters["PracticeID"];
			}
			else
			{
				throw new ApplicationException("PracticeID needs to be populated to view Case Details");
			}

			// Editing and LoadData are optional flags, and they must be read before the
			// PatientCaseID and PatientID checks that depend on them.
			if (parameters.ContainsKey("Editing"))
			{
				_editing = (bool) parameters["Editing"];
			}
			if (parameters.ContainsKey("LoadData"))
			{
				_loadData = (bool) parameters["LoadData"];
			}
			// PatientCaseID is only needed when Editing.
			if (parameters.ContainsKey("PatientCaseID"))
			{
				_patientCaseID = (int) parameters["PatientCaseID"];
			}
			else if (!_loadData)
			{
				throw new ApplicationException("PatientCaseID needs to be populated to view Case Details");
			}

			if (parameters.ContainsKey("PatientID"))
			{
				_patientID = (int) parameters["PatientID"];
			}
			else if (!_editing && _loadData) // PatientID needed only when creating new
			{
				throw new ApplicationException("PatientID needed when creating a new record and loading data");
			}

			if(parameters.ContainsKey("PatientName"))
			{
				_patientName = (string) parameters["PatientName"];
			}
			if(parameters.ContainsKey("PatientDOB"))
			{
				_patientDOB = (string) parameters["PatientDOB"];
			}

			// Loading happens here, inside the constructor's first call, so every DataView is set
			// before the control is bound.
			if(_loadData)
			{
				LoadData();
			}
			else
			{
				// All twelve keys must be present, or none of the views are taken and an exception
				// is thrown.
				if (parameters.ContainsKey("CaseDataView") &&
					parameters.ContainsKey("PatientDataView") &&
					parameters.ContainsKey("PayerScenariosDataView") &&
					parameters.ContainsKey("StatesDataView") &&
					parameters.ContainsKey("InsuranceDataView") &&
					parameters.ContainsKey("AuthorizationDataView") &&
					parameters.ContainsKey("AttorneyDataView") &&
					parameters.ContainsKey("BindingContext") &&
					parameters.ContainsKey("PatientCaseDateTypeDataView") &&
					parameters.ContainsKey("PatientCaseDateDataView") &&
					parameters.ContainsKey("EPSDTCODES") &&
					parameters.ContainsKey("ELIGIBILITYCHECKHISTORY")
					)
				{
					var authorizationDataView = (DataView) parameters["AuthorizationDataView"];
					// A zero default means authorization rows added later start with no visits
					// used instead of null.
					if (authorizationDataView.Table.Columns.Contains("AuthorizedNumberOfVisitsUsed"))
					{
						authorizationDataView.Table.Columns["AuthorizedNumberOfVisitsUsed"].DefaultValue = 0;
					}
					_caseData = (DataView) parameters["CaseDataView"];
					_patientData = (DataView) parameters["PatientDataView"];
					// In caller-supplied mode the name, DOB and patient ID always come from the
					// first patient row and override any PatientName, PatientDOB or PatientID
					// parameters. The DOB is formatted invariantly, so 1 Feb 1990 becomes
					// "02/01/1990".
					_patientName = _patientData.Table.Rows[0]["FirstName"] + " " + _patientData.Table.Rows[0]["LastName"];
					_patientDOB = Convert.ToDateTime(_patientData.Table.Rows[0]["DOB"]).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
					_patientID = (int)_patientData.Table.Rows[0]["PatientID"];
					_payerScenariosData = (DataView) parameters["PayerScenariosDataView"];
					_statesData = (DataView) parameters["StatesDataView"];
					_insuranceData = (DataView) parameters["InsuranceDataView"];
					_authorizationData = authorizationDataView;
					_attorneyData = (DataView) parameters["AttorneyDataView"];
					_patientCaseDateData = (DataView)parameters["PatientCaseDateDataView"];
					_patientCaseDateTypeData = (DataView)parameters["PatientCaseDateTypeDataView"];
					_bindingContext = (BindingContext)parameters["BindingContext"];
					_EPSDTCodesData = (DataView) parameters["EPSDTCODES"];
					_eligibilityCheckHistoryView = ((DataView) parameters["ELIGIBILITYCHECKHISTORY"]);
				}
				else
				{
					throw new ApplicationException("CaseDataView, PatientDataView, PayerScenariosDataView, StatesDataView, InsuranceDataView, AuthorizationDataView, AttorneyDataView, BindingContext, PatientCaseDateDataView, and PatientCaseDateTypeDataView needs to be populated if LoadData is false to view Case Details");
				}
			}
		}

		/// <summary>
		/// An existing case is fetched by ID. A new case gets a blank dataset with one initialized
		/// case row. The case-specific views come from that dataset, and the lookup views come from
		/// a separate general-data fetch.
		/// </summary>
		private void LoadData()
		{
			// Patient Case Detail Data
            if (_editing)
            {
                _data = FetchPatientCaseData(_patientCaseID);
            }
            else
            {
                _data = CreatePatientCaseData();
                _data.Tables["CASEDETAILS"].Rows[0]["PatientID"] = _patientID;
            }

			// Gives new authorization rows a zero visits-used default, the same as the
			// caller-supplied path in HandleParameters.
			DataView PatientCaseAuthorizations = _data.Tables["INSURANCEPOLICYAUTHORIZATIONS"].DefaultView;
			if (PatientCaseAuthorizations.Table.Columns.Contains("AuthorizedNumberOfVisitsUsed"))
			{
				PatientCaseAuthorizations.Table.Columns["AuthorizedNumberOfVisitsUsed"].DefaultValue = 0;
			}
			_caseData = _data.Tables["CASEDETAILS"].DefaultView;
			_patientData = _data.Tables["PATIENT"].DefaultView;
			_insuranceData = _data.Tables["INSURANCEPOLICIES"].DefaultView;
			_authorizationData = PatientCaseAuthorizations;
			_attorneyData = _data.Tables["ATTORNEYDETAILS"].DefaultView;
			_patientCaseDateData = _data.Tables["PATIENTCASEDATES"].DefaultView;
			_eligibilityCheckHistoryView = _data.Tables["ELIGIBILITYCHECKHISTORY"].DefaultView;

            // General Data
			DataSet generalData = FetchGeneralData();		
			_payerScenariosData = generalData.Tables["PAYERSCENARIOS"].DefaultView;
			_statesData = generalData.Tables["STATES"].DefaultView;
			_patientCaseDateTypeData = generalData.Tables["PATIENTCASEDATETYPES"].DefaultView;
			_EPSDTCodesData = generalData.Tables["EPSDTCodes"].DefaultView;
		}

		/// <summary>
		/// Fetches the case dataset and adds the computed display columns. A failed response is
		/// reported and returns null, and an exception is handled and returns the still-null value.
		/// The wait cursor is reset in every case.
		/// </summary>
		private DataSet FetchPatientCaseData(int patientCaseID)
		{
			DataSet retVal = null;

			 try
			 {
				 Cursor.Current = Cursors.WaitCursor;

                 QueryServiceResponse serviceResponse;

                 IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
                 serviceResponse = patientBroker.GetPatientCaseDetail(patientCaseID);
				 if (!serviceResponse.Success)
				 {
					 ExceptionHandler.HandleServiceResponseError(serviceResponse);
					 return null;
				 }

				//set return value
				retVal = serviceResponse.Data;
				AddExpressions(retVal);
			}
			 catch (Exception ex)
			 {
				 ExceptionHandler.HandleException(ex);
			 }
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return retVal;
		}

		/// <summary>
		/// Gets the broker's blank schema for the patient, then adds a single CASEDETAILS row with
		/// this practice, patient and ID -1, condition flags cleared, EPSDT code 1, and active and
		/// statement-active set.
		/// </summary>
		private DataSet CreatePatientCaseData()
		{
			DataSet retVal = null;
			DataTable patientCaseData = null;
			DataTable blankPatient = null;
			
			try
			{
				Cursor.Current = Cursors.WaitCursor;

                CreateServiceResponse serviceResponse;

                IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
                serviceResponse = patientBroker.CreatePatientCaseDetail(_patientID);
				
				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse);
					return null;
				}

				retVal = serviceResponse.BlankData;
				
				patientCaseData = retVal.Tables["CASEDETAILS"];

				DataRow patientCaseRow = patientCaseData.NewRow();

				// Initialize the new row.
				patientCaseRow["PracticeID"] = _practiceID;
				patientCaseRow["PatientCaseID"] = -1;
				patientCaseRow["PatientID"] = _patientID;
				patientCaseRow["Active"] = 1;
				patientCaseRow["EmploymentRelatedFlag"] = 0;
                patientCaseRow["AutoAccidentRelatedFlag"] = 0;
                patientCaseRow["AutoAccidentRelatedFlag"] = 0;
                patientCaseRow["OtherAccidentRelatedFlag"] = 0;
                patientCaseRow["AbuseRelatedFlag"] = 0;
                patientCaseRow["HomeboundRelatedFlag"] = 0;
                patientCaseRow["PregnancyRelatedFlag"] = 0;
                    patientCaseRow["EPSDTFlag"] = 0;
                patientCaseRow["EPSDTCODEID"] = 1;
                patientCaseRow["FamilyPlanningFlag"] = 0;
	            patientCaseRow["ShowExpiredInsurancePolicies"] = 0;
	            patientCaseRow["StatementActive"] = 1;
				

				if (blankPatient == null)
				{
					blankPatient =
						retVal.Tables[PatientRecord.PATIENT.ToString()];
				}

				//Copy the referring physician from the patient over to the case.
				if (DBNull.Value != blankPatient.Rows[0]["ReferringPhysicianID"])
				{
					blankPatient.Columns.Add("ReferringPhysicianName", typeof(string), 
						DataHelper.PrefixedDoctorNameExpression("ReferringPhysician"));
					patientCaseRow["ReferringPhysicianID"] = (int) blankPatient.Rows[0]["ReferringPhysicianID"];
					patientCaseRow["ReferringPhysicianDisplayName"] =
						(string) blankPatient.Rows[0]["ReferringPhysicianName"];
					
				}

				//Put the new row into the table.
				patientCaseData.Rows.Add(patientCaseRow);

				AddExpressions(retVal);
                
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return retVal;
		}

		/// <summary>
		/// Merges four lookups into one DataSet: payer scenarios, state codes, case date types and
		/// EPSDT codes, under the table names that LoadData reads. The first failed response
		/// returns null. An exception returns whatever was merged so far.
		/// </summary>
		private DataSet FetchGeneralData()
		{
			var retVal = new DataSet();

			try
			{
				Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse serviceResponse;
                IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();

                serviceResponse = generalBroker.GetPayerScenarios();

				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse);
					return null;
				}

				retVal.Merge(serviceResponse.Data);
				
				serviceResponse = generalBroker.GetStateCodes();

				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse);
					return null;
				}

				retVal.Merge(serviceResponse.Data);

				serviceResponse = generalBroker.GetPatientCaseDateTypes();		

				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse);
					return null;
				}

				retVal.Merge(serviceResponse.Data);

				serviceResponse = generalBroker.GetEPSDTCodes();

				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse);
					return null;
				}

				retVal.Merge(serviceResponse.Data);
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return retVal;
		}


		/// <summary>
		/// Adds the display columns that the grids use. Adding a column name that already exists
		/// throws, so this must run only once per dataset, and it does because each load path calls
		/// it once.
		/// </summary>
		private void AddExpressions(DataSet data)
		{
			// DisplayedPrecedence is a plain string column with no expression, so its values are
			// filled elsewhere.
			data.Tables["INSURANCEPOLICIES"].Columns.Add("DisplayedPrecedence", typeof(string));
			data.Tables["INSURANCEPOLICIES"].Columns.Add("PrecedenceName", typeof(string), 
									DataHelper.GetInsurancePolicyPrecedenceExpression());
			data.Tables["INSURANCEPOLICIES"].Columns.Add("DisplayName", typeof(string), 
				DataHelper.GetInsurancePolicyDisplayExpression());
			data.Tables["INSURANCEPOLICIES"].Columns.Add("FullPhoneNumber", typeof(string), DataHelper.PhoneExpression);
			data.Tables["INSURANCEPOLICIES"].Columns.Add("Address", typeof(string), DataHelper.AddressExpression);
			
			// Type 'A' shows "Applicant". Any other type, for example 'D', shows "Defense".
			data.Tables["ATTORNEYDETAILS"].Columns.Add("TypeName", typeof(string),
				"IIF(Type = 'A', 'Applicant', 'Defense')");
			data.Tables["ATTORNEYDETAILS"].Columns.Add("DisplayName", typeof(string), DataHelper.NameExpression);
			data.Tables["ATTORNEYDETAILS"].Columns.Add("Address", typeof(string), DataHelper.AddressExpression);
			data.Tables["ATTORNEYDETAILS"].Columns.Add("FullPhoneNumber", typeof(string),
				DataHelper.PrefixedPhoneExpression("Work"));
			// An attorney row with no insurance company name shows "n/a".
			data.Tables["ATTORNEYDETAILS"].Columns.Add("InsuranceCompanyDisplayName", typeof(string),
				"ISNULL(InsuranceCompanyName, 'n/a')");

		}

		/// <summary>
		/// Sends the whole dataset, including deleted attorney rows, in one update. On success it
		/// stores the generated ID, which OnUnload writes back into the case row. It returns false
		/// on a failed response or an exception.
		/// </summary>
		private bool SavePatientCaseData(DataSet data)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

                UpdateServiceResponse serviceResponse;

                IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
                serviceResponse = patientBroker.UpdatePatientCaseDetail(data);

				if (!serviceResponse.Success)
				{
					ExceptionHandler.HandleServiceResponseError(serviceResponse);
					return false;
				}

				_patientCaseID = serviceResponse.GeneratedID;	
                
			}
			catch(Exception ex)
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
		/// Applies the attorney and workers' comp visibility for the initial payer scenario once
		/// the task is loaded.
		/// </summary>
		public override void OnLoadTask()
		{
			base.OnLoadTask();

			DisplayAttorneyAndWC();
		}

		/// <summary>
		/// Caller-supplied mode commits or cancels the caller's current case edit according to
		/// _result and reports a plain result. LoadData mode writes the possibly new case ID into
		/// the current row and returns that row with the result.
		/// </summary>
		protected override void OnUnload()
		{
			try
			{
				if(!_loadData)
				{
					if (_result)
					{
						_bindingContext[_caseData].EndCurrentEdit();
					}
					else
					{
						_bindingContext[_caseData].CancelCurrentEdit();
					}

					OnResult(new ResultObject(_result));
				}
				else // LoadData
				{
					DataRowView dataRowView = _bindingContext[_caseData].Current as DataRowView;
					dataRowView.BeginEdit();
					dataRowView["PatientCaseID"] = _patientCaseID;
					DataRowViewResultObject resultObject = new DataRowViewResultObject(_result, dataRowView);
					OnResult(resultObject);
				}
			}
			catch { } // Cannot load the view at this point since we are  trying to unload the
				// view.  Just ignore the exception.
			base.OnUnload();
		}

		/// <summary>
		/// Flushes pending control edits, validates, removes attorney rows when the scenario no
		/// longer shows attorneys, saves in LoadData mode, and closes either way with _result. If
		/// validation fails, the task stays open and shows the errors.
		/// </summary>
		private void Detail_Save(object sender, EventArgs e)
		{
			// Make sure all notes are updated to DataView
			_detail.SaveCaseDetail();

			ArrayList errorMessages;
			if (ValidateData(out errorMessages))
			{
				HandleAttorneyDataForSave();

				// In caller-supplied mode nothing is saved here. The caller's data is committed by
				// EndCurrentEdit in OnUnload.
				if (_loadData && !SavePatientCaseData(this._data))
				{
					_result = false;
					Close();
					return;
				}

				_result = true;
				Close();
			}
			else // validation did not pass.
			{
				string errMsg = "";
				// Two errors "A" and "B" become "A\nB\n".
				foreach(string error in errorMessages)
				{
					errMsg += error + "\n";
				}
				_detail.ErrorMessage = errMsg;
				_detail.DisplayMessage = true;
			}
		}

		/// <summary>
		/// _result is set to true only just before a successful save closes the task, so cancelling
		/// reports failure and, in caller-supplied mode, cancels the current edit.
		/// </summary>
		private void Detail_Cancel(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Opens the policy detail task on the row currently selected in the control's insurance
		/// binding, in edit mode. This task stays blocked until Insurance_Edit_Result runs.
		/// </summary>
		private void Insurance_Edit(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Policy Detail";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(Insurance_Edit_Result);

			request.Parameters = new DataBoundDetailParameters(
				_detail.InsuranceDataSource,
				null,
				_eligibilityCheckHistoryView,
				_detail.InsuranceBindingContext,
				true);

			var success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the Edit Insurance window before returning to patient editing";
				BlockTask = request.RunningTask;
			}
		}
		private void Insurance_Add(object sender, EventArgs e)
		{
			// The new row's precedence is one more than the highest among rows that match the
			// control's original insurance filter. Policies 1 and 2 give 3. With no matching rows,
			// Compute returns DBNull, the int cast throws InvalidCastException, and the row gets
			// 1.
			_newRow = _insuranceData.AddNew();
			int newPrecedence;
			try
			{
				newPrecedence = (int) _insuranceData.Table.Compute("MAX(PRECEDENCE)", _detail.OriginalInsuranceFilter) + 1;
			}
			catch(InvalidCastException)
			{
				newPrecedence = 1;
			}
			_newRow["PracticeID"] = _practiceID;
			_newRow["PatientCaseID"] = _patientCaseID;
			_newRow["Precedence"]	= newPrecedence;
            _newRow["Active"] = true;
			_newRow["Deletable"] = true;

			// The new row is last in the view, and moving the binding there makes the detail task
			// edit it.
			_detail.InsuranceBindingContext[_insuranceData].Position = _insuranceData.Count - 1;

			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Policy Detail";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(Insurance_Add_Result);
			request.Parameters = new DataBoundDetailParameters(
				_insuranceData, 
				null, 
				_eligibilityCheckHistoryView,
				_detail.InsuranceBindingContext,
				false);

			var success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the Add Insurance window before returning to patient editing";
				BlockTask = request.RunningTask;
			}
		}
		/// <summary>
		/// Unblocks, rebinds the insurance grid and keeps the returned view. If a policy comes back
		/// inactive, its authorizations are removed before the list detail refreshes.
		/// </summary>
		private void Insurance_Edit_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;

			// Rebind the data and highlight the row that should be highlighted.
			_insuranceData = _detail.RebindCases();

			if (e.ResultObject != null)
			{
				DataRowViewResultObject resultObject = e.ResultObject as DataRowViewResultObject;
				if (resultObject.Success)
				{
					if (!(bool) resultObject.DataRowView["Active"])
					{
						// Insurance is inactive, remove authorizations associated with it.
						_detail.RemoveAuthorizations((int) resultObject.DataRowView["InsurancePolicyID"], false);
					}
					
					_detail.UpdateInsuranceListDetail();
					
				}
			}
		}

		/// <summary>
		/// On failure the pending row is cancelled and deleted. Errors are ignored in case the row
		/// was already detached. The grid is rebound only when a result object was returned.
		/// </summary>
		private void Insurance_Add_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;

			if(e.ResultObject != null)
			{
				if(!e.ResultObject.Success)
				{
					try
					{
						_newRow.CancelEdit();
						_newRow.Delete();
					}
					catch { }
				}

				// Rebind the data and highlight the row that should be highlighted.
				_insuranceData = _detail.RebindCases();
			}
		}

		/// <summary>
		/// Edit mode, with the insurance view passed so the authorization detail task can offer
		/// this case's policies.
		/// </summary>
		private void Authorizations_Edit(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Authorization Detail";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(Authorizations_Edit_Result);
			request.Parameters = new DataBoundDetailParameters(
				_detail.AuthorizationsDataSource, 
				_detail.InsuranceDataSource,
				null,
				_detail.AuthorizationsBindingContext, 
				true);
			
			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the Edit Authorization window before returning to patient editing";
				BlockTask = request.RunningTask;
			}
		}


		private void Authorizations_Add(object sender, EventArgs e)
		{
            // The filter is cleared so the new row is visible in the view and sits at index Count
            // - 1 when the binding position is moved there.
            _detail.AuthorizationsDataSource.RowFilter = String.Empty;
            _newRow = _authorizationData.AddNew();
            _newRow["PatientCaseID"] = _patientCaseID;
			
			_detail.AuthorizationsBindingContext[_authorizationData].Position = _authorizationData.Count - 1;

			TaskRequest request = new TaskRequest();
			request.TaskName = "Authorization Detail";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(Authorizations_Add_Result);
			request.Parameters = new DataBoundDetailParameters(
				_authorizationData, 
				_detail.InsuranceDataSource,
				 null,
				_detail.AuthorizationsBindingContext,
				false);

			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the New Authorization window before returning to patient editing";
				BlockTask = request.RunningTask;
			}
		}
		/// <summary>
		/// Only unblocks this task. The edited row is already in the shared view.
		/// </summary>
		private void Authorizations_Edit_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			if(e.ResultObject != null && e.ResultObject.Success)
			{
				bool success = e.ResultObject.Success;
			}
		}
		
		/// <summary>
		/// On failure the pending authorization row is cancelled and deleted. Errors are ignored.
		/// </summary>
		private void Authorizations_Add_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;

			if(e.ResultObject != null)
			{
				bool success = e.ResultObject.Success;
				if(!success)
				{
					try
					{
						_newRow.CancelEdit();
						_newRow.Delete();
					}
					catch { }
				}
			}
		}

		private void Attorney_Edit(object sender, EventArgs e)
		{
			// Attorney_Edit_Result clears Blocked when the attorney detail window closes.
			DataView AllInsurances = GetInsuranceDataForAttorney();

			TaskRequest request = new TaskRequest();
			request.TaskName = "Case To Attorney Detail";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(Attorney_Edit_Result);
			request.Parameters = new DataBoundDetailParameters(
				_detail.AttorneysDataSource, 
				AllInsurances,
				null,
				_detail.AttorneysBindingContext, 
				true);
			
			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the Edit Attorney window before returning to patient editing";
				BlockTask = request.RunningTask;
			}
		}
		private void Attorney_Edit_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			if(e.ResultObject != null && e.ResultObject.Success)
			{
				bool success = e.ResultObject.Success;
			}
		}

		/// <summary>
		/// Passes a copy of the insurance list with a "None" choice. The new row's AttorneyID stays
		/// null until the detail task returns one.
		/// </summary>
		private void Attorney_Add(object sender, EventArgs e)
		{
			DataView AllInsurances = GetInsuranceDataForAttorney();
			
			_newRow = _attorneyData.AddNew();
			_newRow["PatientCaseID"] = _patientCaseID;
			_newRow["AttorneyID"] = DBNull.Value;
			
			_detail.AttorneysBindingContext[_attorneyData].Position = _attorneyData.Count - 1;

			TaskRequest request = new TaskRequest();
			request.TaskName = "Case To Attorney Detail";
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = new TaskResultHandler(Attorney_Add_Result);
			request.Parameters = new DataBoundDetailParameters(
				_attorneyData, 
				AllInsurances,
				null,
				_detail.AttorneysBindingContext, 
				false);

			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the Add Attorney window before returning to patient editing";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// On failure the pending row is removed. On success the AttorneyID chosen in the detail
		/// task is copied into the pending case attorney row.
		/// </summary>
		private void Attorney_Add_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;

			if(e.ResultObject != null)
			{
				bool success = e.ResultObject.Success;
				if(!success)
				{
					try
					{
						_newRow.CancelEdit();
						_newRow.Delete();
					}
					catch { }
				}
				else
				{
					DataRowViewResultObject resultObject = (DataRowViewResultObject) e.ResultObject;
					DataRowView dataRow = resultObject.DataRowView;
					_newRow["AttorneyID"] = dataRow["AttorneyID"];
				}
			}
		}

		/// <summary>
		/// Opens the workers' comp office detail in browse mode, without blocking, and only when
		/// the current case row has a contact ID of 1 or more. A value that cannot be cast to int,
		/// such as DBNull, ends the handler silently.
		/// </summary>
		private void Detail_ShowWorkersCompOfficeDetail(object sender, EventArgs e)
		{
			if(_detail.BindingContext[_detail.CaseDataSource].Position < 0)
			{
				return;
			}
			else
			{
				var dataRowView = _detail.BindingContext[_detail.CaseDataSource].Current as DataRowView;
				if(dataRowView != null)
				{
					int workersCompContactInfoID = 0;
					try
					{
						workersCompContactInfoID = (int)dataRowView["WorkersCompContactInfoID"];
					}
					catch
					{
						return;
					}

					if(workersCompContactInfoID >= 1)
					{
						var request = new TaskRequest("Workers Comp Contact Detail");
						request.RequestMode = RequestMode.Browse;
						request.Parameters = new SimpleDetailParameters(workersCompContactInfoID, true);
						request.ResultHandler = new TaskResultHandler(Detail_ShowWorkersCompOfficeDetail_Result);
						OnSwitchTo(request);
					}
				}
			}
		}

		/// <summary>
		/// An office edited in the detail task is pushed back into the control's case display.
		/// </summary>
		private void Detail_ShowWorkersCompOfficeDetail_Result(object sender, ResultEventArgs e)
		{
			var resultObject = e.ResultObject as DataRowViewResultObject;
			if(resultObject != null && resultObject.Success)
			{
				_detail.UpdateWorkersCompContactInfo(resultObject.DataRowView);
			}
		}
		
		/// <summary>
		/// Opens the referring provider in browse mode when the current case row has a positive
		/// referrer ID. A null or non-int value returns silently.
		/// </summary>
		private void Detail_ShowReferrerDetail(object sender, EventArgs e)
		{
			if (_detail.BindingContext[_detail.CaseDataSource].Position < 0)
			{
				return;
			}
			var dataRowView = _detail.BindingContext[_detail.CaseDataSource].Current as DataRowView;
			if (dataRowView != null)
			{
				var referringPhysicianID = 0;
				try
				{
					referringPhysicianID = (int)dataRowView["ReferringPhysicianID"];
				}
				catch
				{
					return;
				}
				
				if (referringPhysicianID > 0)
				{
					var request = new TaskRequest("Provider Detail");
					request.RequestMode = RequestMode.Browse;
					var parameters = new GeneralParameters();
					parameters.Add("ProviderID", referringPhysicianID);
					parameters.Add("Editing", true);
					request.Parameters = parameters;
					request.ResultHandler = new TaskResultHandler(Detail_ShowReferrerDetail_Result);
					OnSwitchTo(request);
				}
			}
		}
		
		private void Detail_ShowReferrerSelector(object sender, EventArgs e)
		{
			if (_detail.BindingContext[_detail.CaseDataSource].Position >= 0)
			{
				var dataRowView = _detail.BindingContext[_detail.CaseDataSource].Current as DataRowView;
				if (dataRowView != null && dataRowView["ReferringPhysicianID"] != DBNull.Value)
				{
					var referringPhysicianID = (int)dataRowView["ReferringPhysicianID"];
				}
			}
			
			// Modal selector restricted to active doctors and titled for choosing a referring
			// physician. This task is blocked until the result handler runs.
			var request = new TaskRequest("Referring Provider Selector");
			var parameters = new GeneralParameters();

			parameters.Add("DoctorFilterType", (DoctorFilterType)(-1), true);
			parameters.Add("TaskTitle", "Select Referring Physician");
			parameters.Add("ActiveFilterType", ActiveFilterType.Active);
			parameters.Unique = true;
			request.Parameters = parameters;
			request.ResultHandler += new TaskResultHandler(Detail_ShowReferrerSelector_Result);
			request.RequestMode = RequestMode.Modal;
			var success = OnSwitchTo(request);
			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the Select Referring Physician window first";
				BlockTask = request.RunningTask;
			}
		}
		
		/// <summary>
		/// The referrer opened in browse mode never set Blocked, so only the referrer display is
		/// refreshed here.
		/// </summary>
		private void Detail_ShowReferrerDetail_Result(object sender, ResultEventArgs e)
		{
			var resultObject = e.ResultObject as DataRowViewResultObject;
			if (resultObject != null  && resultObject.Success)
			{
				_detail.UpdateReferrer(resultObject.DataRowView);
			}
		}
		/// <summary>
		/// Unblocks, then applies the chosen physician to the case when the selection succeeded.
		/// </summary>
		private void Detail_ShowReferrerSelector_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			var resultObject = e.ResultObject as DataRowViewResultObject;
			if(resultObject != null && resultObject.Success)
			{
				_detail.UpdateReferrer(resultObject.DataRowView);
			}
		}

		private void Detail_PayerScenarioChanged(object sender, EventArgs e)
		{
			DisplayAttorneyAndWC();
		}

		/// <summary>
		/// Tab titles not listed here leave the current help topic unchanged.
		/// </summary>
		private void Event_SelectTabPage(object sender, EventArgs e)
		{
			string tabTitle = _detail.GetTabPageTitle();
			switch (tabTitle)
			{
				case "General":
					HelpTopicId = _editing ? _EditHelpTopicID : _GeneralHelpTopicID;
					break;
				case "Condition":
					HelpTopicId = _editing ? _EditHelpTopicID : _ConditionHelpTopicID;
					break;
				case "Authorizations":
					HelpTopicId = _editing ? _EditHelpTopicID : _AuthorizationsHelpTopicID;
					break;
				case "Attorneys":
					HelpTopicId = _editing ? _EditHelpTopicID : _AttorneysHelpTopicID;
					break;
				case "Workers' Compensation":
					HelpTopicId = _editing ? _EditHelpTopicID : _WorkersCompensationHelpTopicID;
					break;
			}
		}

		/// <summary>
		/// Reads the column definition XML resource for the given key into a DataSet that the
		/// control uses for grid layout.
		/// </summary>
		private DataSet FetchColumnData(string key)
		{
			var xml = (string) LoadNamedResource(key, COLUMN_DEFINITIONS_SOURCE);
			var reader = new System.IO.StringReader(xml);
			var xmlStructure = new DataSet();
			xmlStructure.ReadXml(reader);
			return xmlStructure;
		}

        /// <summary>
        /// Returns the root "columns" element. It is null when the document's top element has
        /// another name.
        /// </summary>
        private XmlElement FetchColumnDataXml(string key)
        {
            var xml = (string)LoadNamedResource(key, COLUMN_DEFINITIONS_SOURCE);
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc["columns"];
        }
		
		/// <summary>
		/// Checks the current case row. Name is required; a checked auto accident needs a state; a
		/// payer scenario is required; a checked Other condition needs an accident date row. With
		/// the workers' comp feature on, auto accident also needs an accident date and employment
		/// needs an injury date. For example, auto checked with no state and no accident date gives
		/// two messages.
		/// </summary>
		private bool ValidateData(out ArrayList errorMessages)
		{
			ArrayList validateMessages = new ArrayList();
			var caseRow = _bindingContext[_caseData].Current as DataRowView;
			if (Convert.ToString(caseRow["Name"]).Trim() == "")
			{
				validateMessages.Add(_ValidationNameRequired);
			}

			bool autoFlag = false;
			// A flag counts only if its text parses as a boolean ("True" or "False"). Anything
			// else, such as DBNull, leaves it false.
			bool.TryParse(Convert.ToString(caseRow["AutoAccidentRelatedFlag"]), out autoFlag);
			if (autoFlag)
			{
				if (caseRow["AutoAccidentRelatedState"].Equals(DBNull.Value) 
					|| caseRow["AutoAccidentRelatedState"].Equals(string.Empty))
				{
					validateMessages.Add("A State needs to be selected when the Auto accident condition is checked.");
				}
			}

			if (EncountersArea.WorkersCompFeatureEnabled)
			{
				if (autoFlag)
				{
					// A new view over the whole table, so the filter never changes the bound case
					// date view.
					var currentCaseDates = new DataView(_patientCaseDateData.Table);
					currentCaseDates.RowFilter = "PatientCaseDateTypeID = " + _CaseAccidentDate;

					if (currentCaseDates.Count == 0)
					{
						validateMessages.Add(_ValidationAccidentDateWithAutoAccidentRequired);
					}
				}

				bool employmentFlag = false;
				bool.TryParse(Convert.ToString(caseRow["EmploymentRelatedFlag"]), out employmentFlag);
				if (employmentFlag)
				{
					var currentCaseDates = new DataView(_patientCaseDateData.Table);
					currentCaseDates.RowFilter = "PatientCaseDateTypeID = " + _CaseEmploymentDate;

					if (currentCaseDates.Count == 0)
					{
						validateMessages.Add(_ValidationEmploymentDateWithEmploymentRequired);
					}
				}
			}
			if (caseRow["PayerScenarioID"] == DBNull.Value)
			{
				validateMessages.Add(_ValidationPayerScenarioRequired);
			}


			bool otherFlag;
			bool.TryParse(Convert.ToString(caseRow["OtherAccidentRelatedFlag"]), out otherFlag);
			if(otherFlag)
			{
                // An empty bound view fails straight away. Otherwise the whole table is searched
                // for an accident date row.
                if (_patientCaseDateData.Count == 0)
                {
                    validateMessages.Add(_ValidationAccidentDateWithOtherConditionRequired);
                }
                else
                {
                    var currentCaseDates = new DataView(_patientCaseDateData.Table);
                    currentCaseDates.RowFilter = "PatientCaseDateTypeID = " + _CaseAccidentDate;

                    if (currentCaseDates.Count == 0)
                    {
                        validateMessages.Add(_ValidationAccidentDateWithOtherConditionRequired);
                    }
                }
			}

			errorMessages = validateMessages;

			return (validateMessages.Count == 0);
		}

		/// <summary>
		/// Compares the control's current section flags, the previous state, with those implied by
		/// the selected scenario. Warnings about data that saving will delete are appended or
		/// removed, then the sections are switched. For example, going from workers' comp to a
		/// scenario with neither section appends both warnings. Transitions not listed leave the
		/// message as it is.
		/// </summary>
		private void DisplayAttorneyAndWC()
		{
			var data = new PayerScenarioState(_detail.ShowAttorney, ShowAttorneys, _detail.ShowWorkersComp,ShowWorkersComp);

			if (data.FromAToWC)
			{
				_detail.RemoveError(_WarningAttorney);
			    _detail.RemoveError(_WarningWorkersComp);
			}
			else if (data.FromWCToA)
			{
				_detail.ErrorMessage = _detail.ErrorMessage + _WarningWorkersComp;
			}
			else if (data.FromWCToOther)
			{
                _detail.ErrorMessage = _detail.ErrorMessage + _WarningWorkersComp;
                _detail.ErrorMessage = _detail.ErrorMessage + _WarningAttorney;
			}
			else if (data.FromOtherToWC)
			{
				_detail.RemoveError(_WarningAttorney);
                _detail.RemoveError(_WarningWorkersComp);
			}
			else if (data.FromOtherToA)
			{
				_detail.RemoveError(_WarningAttorney);
			}
			else if (data.FromAToOther)
			{
                _detail.ErrorMessage = _detail.ErrorMessage + _WarningAttorney;
			}

	        _detail.ShowAttorney = ShowAttorneys;
			_detail.ShowWorkersComp = ShowWorkersComp;
		}

		/// <summary>
		/// When attorneys are hidden, each attorney row for this case, including new rows tagged
		/// with -1, is marked deleted. The save then sends those deletions.
		/// </summary>
		private void HandleAttorneyDataForSave()
		{
			if (!ShowAttorneys)
			{
				var dataRows = this._attorneyData.Table.Select("PatientCaseID = " + this._patientCaseID);
				foreach(var dataRow in dataRows)
				{
					dataRow.Delete();
				}
			}
		}

		/// <summary>
		/// The chosen office's ID and name are written into the current case row by the result
		/// handler. This task stays blocked until then.
		/// </summary>
		private void _workersCompView_WorkersCompOfficeSelect(object sender, EventArgs e)
		{
			var request = new TaskRequest("Workers Comp Contact Selector");
			request.Parameters = new GeneralParameters();
			request.RequestMode = RequestMode.Modal;
			request.ResultHandler = Event_WorkersCompOfficeSelect_Result;
			if (OnSwitchTo(request))
			{
				Blocked = true;
				BlockTask = request.RunningTask;
				BlockReason = "Sorry, you need to close the WorkersComp Selector before continuing to edit the license.";
			}
		}

		/// <summary>
		/// Writes the selected contact ID and office name into the current case row inside a
		/// begin/end edit, so the bound control sees both at once.
		/// </summary>
		private void Event_WorkersCompOfficeSelect_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			if (e.ResultObject != null)
			{
				var success = e.ResultObject.Success;
				if (success)
				{
					var dataRowView = ((DataRowViewResultObject) e.ResultObject).DataRowView;
					var caseRowView = _bindingContext[_caseData].Current as DataRowView;
					caseRowView.BeginEdit();
					caseRowView["WorkersCompContactInfoID"] = dataRowView["WorkersCompContactInfoID"];
					caseRowView["WorkersCompOfficeName"] = dataRowView["OfficeName"];
					caseRowView.EndEdit();
				}
			}
		}

		/// <summary>
		/// Clears the office link on the current case row: the ID becomes DBNull and the name an
		/// empty string.
		/// </summary>
		private void _workersCompViewl_WorkersCompOfficeNameRemove(object sender, EventArgs e)
		{
			var caseRowView = _bindingContext[_caseData].Current as DataRowView;
			caseRowView.BeginEdit();
			caseRowView["WorkersCompContactInfoID"] = DBNull.Value;
			caseRowView["WorkersCompOfficeName"] = string.Empty;
			caseRowView.EndEdit();
		}

		/// <summary>
		/// Builds a separate copy of the insurance table so the added "None" row never reaches the
		/// case data. The ID columns accept null so that row can exist. AcceptChanges marks all
		/// copied rows unchanged.
		/// </summary>
		private DataView GetInsuranceDataForAttorney()
		{
			DataTable newTable = _insuranceData.Table.Copy();
			newTable.Columns["InsurancePolicyID"].AllowDBNull = true;
			if (newTable.Columns.Contains("InsurancePolicyGuid"))
			{
				newTable.Columns["InsurancePolicyGuid"].AllowDBNull = true;
			}
			newTable.AcceptChanges();
			
			DataView AllInsurances =
				DataHelper.AddNoneRecord(newTable, "PLANNAME", "INSURANCEPOLICYID", "None");
				
			// Keeps this case's policies plus any row with a null InsurancePolicyID.
			AllInsurances.RowFilter = "PatientCaseID = " + _patientCaseID + " OR InsurancePolicyID IS NULL";
			return AllInsurances;		
		}

		/// <summary>
		/// Holds the previous and current visibility of the attorney (A) and workers' comp (WC)
		/// sections. Each property names one transition, and since workers' comp always shows
		/// attorneys, a WC state also has A set.
		/// </summary>
		private class PayerScenarioState
		{
			private bool PrevA;
			private bool CurrA;
			private bool PrevWC;
			private bool CurrWC;

			public PayerScenarioState(bool prevA, bool currA, bool prevWC, bool currWC)
			{
				PrevA = prevA;
				CurrA = currA;
				PrevWC = prevWC;
				CurrWC = currWC;
			}

			public bool FromAToWC
			{
				get
				{
					// Attorney-only before, workers' comp now.
					return (PrevA && !PrevWC) && CurrWC;
				}
			} 

			public bool FromWCToA
			{
				get
				{
					// Workers' comp before, attorney-only now.
					return PrevA && PrevWC && CurrA && !CurrWC;
				}
			}
			
			public bool FromWCToOther
			{
				get
				{
					return PrevA && PrevWC && !(CurrA) && !(CurrWC);
				}
			}

			public bool FromOtherToWC
			{
				get
				{
					// Neither section before, workers' comp, with attorneys, now.
					return !PrevA && !PrevWC && CurrA && CurrWC;
				}
			}

			public bool FromOtherToA
			{
				get
				{
					return !PrevA && !PrevWC && CurrA && !CurrWC;
				}
			}
			
			public bool FromAToOther
			{
				get
				{
					return PrevA && !PrevWC && !CurrA && !CurrWC;
				}
			}
		}
		#endregion
	}
}
