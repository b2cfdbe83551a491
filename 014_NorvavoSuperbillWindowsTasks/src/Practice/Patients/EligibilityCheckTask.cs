/*
 * Runs an insurance eligibility check for one patient inside a task window and records the outcome
 * as an eligibility history row. The constructor reads its parameters, wires the control's events
 * and loads the provider and service-type lookups. It then fills the control either from an
 * already open insurance policy row ("Data") or from a patient ID fetched through the patient
 * broker. A check shows a busy page and passes the control's arguments to a BackgroundWorker,
 * which builds the request and calls the eligibility service off the UI thread. On completion the
 * result is kept in _checkResult, which the save handlers later copy into a history row. Each
 * patient-selection path sets _patientID and reloads through GetEligibilityRequestData.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Windows.Tasks;
using ValidateResponses = Norvavo.Windows.Forms.LookupBox.ValidateResponses;



namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    [HelpTopicId("80")]
    [SoftwareFeatureRestriction(SoftwareFeature.VerificationOfBenefits)]
    [TaskName("Eligibility Check Task")]
    internal class EligibilityCheckTask : GenericTaskController
    {
        #region Constants
        /// <summary>
        /// Full HTML page used as the response Text whenever no service response arrives, so the
        /// failure is displayed and saved through the same path as a real response.
        /// </summary>
        private const string ERROR_MESSAGE = @"<html>
  <head>
    <META http-equiv='Content-Type' content='text/html; charset=utf-16'>
    <style>
					BODY
					{
					background: #E7ECF3;
					}

					.txt-header-big
					{
					color: #4271B6;
					font-family: tahoma, trebuchet, verdana, arial;
					font-size: 14pt;
					font-weight: bold;
					text-decoration: none;
					line-height : 21px;
					padding-left: 20px;
					padding-top: 10px;
					}

					.txt-header-med
					{
					color: #000000;
					font-family: tahoma, trebuchet, verdana, arial;
					font-size: 11pt;
					text-decoration: none;
					font-weight: bold;
					line-height : 21px;
					padding-left: 20px;
					padding-top: 10px;
					}

                                        .error-label
                                        {
                                         color: #cc3333;                                         
                                        }

					table
					{
					width: 100%;
					}


					table.no-width
					{
					width: 30%;
					}

					td
					{
					padding-left: 3px;
					padding-right: 3px;
					background: #E7ECF3;
					vertical-align: top;
					}



				</style>
  </head>
  <body topmargin='0' leftmargin='0' bgcolor='beige' onselectstart='return false' oncontextmenu='return false'>
    <p class='txt-header-big'>Patient Eligibility Report</p>
    <p>
      <table class='txt-header-med'>
        <tr>
          <td class='error-label' nowrap>We apologize for the inconvenience but something went wrong.Please retry at a later time.</td>
        </tr>
      </table>
    </p>
  </body>
</html>";

        private const string MHTML_EXPORT_EXTENSION = ".mhtml";
        /// <summary>
        /// The busy page is edited by replacing everything from each "&lt;BR&gt;" up to the next
        /// "&lt;" with the busy text; for example "&lt;BR&gt;Please wait&lt;" becomes
        /// "&lt;BR&gt;Checking eligibility...&lt;".
        /// </summary>
        private const string REPORT_BUSY_BEGIN_TAG = "<BR>";
        private const string REPORT_BUSY_END_TAG = "<";

        #endregion
        #region Members

        private EligibilityCheckControl _detail;

        private bool _isAlreadyActivated;
        private BackgroundWorker _eligibilityCheckAsync;
        /// <summary>
        /// Set only from the "Data" parameter; when present, saving without the broker adds the
        /// history row to this row's own DataSet.
        /// </summary>
        private DataRowView _openInsurancePolicyDataRowView;
        /// <summary>
        /// Null until a patient is passed in or selected; callers substitute -1 or 0 where an int
        /// is needed.
        /// </summary>
        private int? _patientID;
        private DataTable _doctors;
        private DataTable _serviceTypeCodes;
        /// <summary>
        /// Chooses the save path: true adds the row to the open policy's DataSet, false sends it
        /// through the patient broker. It defaults to true when "Prepopulated" is absent.
        /// </summary>
        private bool _useInMemoryInsurancePolicyInfo = true;

        /// <summary>
        /// Filled only when the background check completes; both save handlers read its status, XML
        /// and text.
        /// </summary>
        private EligibilityHelper.EligibilityCheckResult _checkResult;
        /// <summary>
        /// Stays -1 when no "PracticeID" parameter is given, and that -1 is then passed to the
        /// doctor lookup and patient validation.
        /// </summary>
        int _practiceID=-1;

        #endregion
        #region Construction

        public EligibilityCheckTask(GeneralParameters parameters)
        {
            // Convert.ToBoolean accepts a bool or a "true"/"false" string here; a missing key
            // keeps the in-memory mode.
            _useInMemoryInsurancePolicyInfo = parameters.ContainsKey("Prepopulated") ? Convert.ToBoolean(parameters["Prepopulated"]) : true;

            // The same control instance serves as the base task's _control and as this task's
            // typed _detail.
            _control = _detail = new EligibilityCheckControl(_useInMemoryInsurancePolicyInfo);
            _detail.CheckEligibilityNow += Detail_CheckEligibilityNow;
            _detail.OnPatientCleared += _detail_OnPatientCleared;

            _eligibilityCheckAsync = new BackgroundWorker();
            _eligibilityCheckAsync.DoWork += EligibilityCheckAsync_DoWork;
            _eligibilityCheckAsync.RunWorkerCompleted += EligibilityCheckAsync_RunWorkerCompleted;
            _detail.PatientClick += Detail_ShowPatientSelect;
            _detail.PatientDetailClick += Event_PatientDetailClick;

            //XXX 7394: Eligibility Window - Next Patient Select
            _detail.SearchPatient += Event_SearchPatient;
            _detail.PatientValidate += Event_PatientValidate;

            _detail.SaveEligibilityCheck += Detail_SaveEligibilityCheck;

            _detail.CancelEligibilityCheck += Detail_CancelEligibilityCheck;

            _detail.InsurancePolicyChanged += Detail_InsurancePolicyChanged;

            _detail.SaveAndNewEligibilityCheck += Detail_SaveAndNewEligibilityCheck;

            // Read before LoadLookupData runs because the provider list is requested for this
            // practice ID.
            if (parameters.ContainsKey("PracticeID"))
                _practiceID = Convert.ToInt32(parameters["PracticeID"]);

            //Escape
            _detail.PreviewKeyDown += Detail_PreviewKeyDown;

            //static stuff
            LoadLookupData();
            // "Data" takes precedence over "PatientID"; with neither, the window opens empty and
            // the patient must be chosen through the control.
            if (parameters.ContainsKey("Data"))
            {
                _openInsurancePolicyDataRowView = (DataRowView)parameters["Data"];

                DataSet eligibilityInfoDataSet = null;
                // Assumes the open policy's DataSet also holds a PATIENT table whose first row is
                // the patient.
                DataTable patientTable = _openInsurancePolicyDataRowView.DataView.Table.DataSet.Tables["PATIENT"];
                DataView patientDataView = patientTable.DefaultView;
                // Makes sure a FullName column exists before it is read for the title.
                DataHelper.EnsureNameAvailable(patientDataView, "FullName", DataHelper.NameExpression);

                // Empty parts are dropped; a name "Jane Roe" with ID 42 gives "Check Patient
                // Eligibility - Jane Roe (42)", and an empty name gives "Check Patient Eligibility
                // (42)".
                this.SetTitle(string.Format("Check Patient Eligibility{0}{1}",
                                    patientDataView[0]["FullName"].ToString().Length == 0 ? string.Empty : " - " + patientDataView[0]["FullName"].ToString(),
                                    patientDataView[0]["PatientID"].ToString().Length == 0 ? string.Empty : " (" + patientDataView[0]["PatientID"].ToString() + ")"));

                _detail.OpenInsuranceDRV = _openInsurancePolicyDataRowView;
                // On a broker failure this returns null after reporting the error, and null is
                // what the control receives.
                eligibilityInfoDataSet = GetEligibilityRequestDataForPatient(Convert.ToInt32(patientDataView[0]["PatientID"]));
                _detail.DataSource = eligibilityInfoDataSet;
            }
            else if (parameters.ContainsKey("PatientID"))
            {
                _patientID = Convert.ToInt32(parameters["PatientID"]);
                GetEligibilityRequestData();
            }
            else
            {
                SetTitle("Check Patient Eligibility");
            }
            // All controls start disabled; completing a check enables them, and clearing the
            // patient disables them again.
            _detail.EnableControls(false, false, false);
        }

        private void LoadLookupData()
        {
            // Providers (in this practice)
            QueryServiceResponse doctorsResp = BrokerFactory.GetDoctorBroker().GetDoctorSummary(_practiceID, new SearchCriteria());
            // If the broker fails or returns no table, _doctors stays null and the control's
            // provider list is left unset.
            if (doctorsResp.Success && doctorsResp.Data.Tables.Count > 0)
            {
                _doctors = doctorsResp.Data.Tables[0];
                DataHelper.AddExpressionColumn(_doctors, "FormattedName", typeof(String), DataHelper.DoctorNameExpression);

                _detail.Providers = DataHelper.AddNoneRecord(_doctors, "FirstName", "DoctorID", "");
            }

            // Service Type Codes
            QueryServiceResponse serviceTypeCodesResp = BrokerFactory.GetGeneralBroker().GetServiceTypeCodes();
            // Same guard as the doctors: a failed call leaves the service type list unset.
            if (serviceTypeCodesResp.Success && serviceTypeCodesResp.Data.Tables.Count > 0)
            {
                _serviceTypeCodes = serviceTypeCodesResp.Data.Tables[0].Copy();  // Make copy so as not to mess up sort in general data cache
                // Builds the caption from two columns, e.g. code "X1" with description "Dental"
                // displays as "X1 - Dental".
                DataHelper.AddExpressionColumn(_serviceTypeCodes, "DisplayCaption", typeof(String), "ServiceTypeCode+' - '+Description");
                // Orders the list by the SortOrder column rather than by code or caption.
                _serviceTypeCodes.DefaultView.Sort = "SortOrder";
                _detail.ServiceTypeCodes = _serviceTypeCodes.DefaultView;
            }
        }

        void _detail_OnPatientCleared(object sender, EventArgs e)
        {
            SetTitle("Check Patient Eligibility");
            _detail.EnableControls(false, false, false);
        }



        /// <summary>
        /// Saves the current result, then opens a fresh eligibility task with a new Guid under
        /// "Unique" and "Prepopulated" false, so the next check saves through the broker. Only
        /// after that does it close this one.
        /// </summary>
        private void Detail_SaveAndNewEligibilityCheck(object sender, EventArgs e)
        {
            SaveEligibilityCheckRecord();

            TaskRequest task = new TaskRequest("Eligibility Check Task");
            task.Parameters = new GeneralParameters();
            GeneralParameters parameters = (GeneralParameters)task.Parameters;
            parameters.Add("Unique", Guid.NewGuid(), true);
            parameters.Add("Prepopulated", false);
            OnSwitchTo(task);
            Close();
        }

        private void Detail_CancelEligibilityCheck(object sender, EventArgs e)
        {
            Close();
        }

        private void Detail_InsurancePolicyChanged(object sender, EventArgs e)
        {
            // The control passes the selected insurance policy ID as the sender, which is
            // converted to int to look up whether the payer supports eligibility checks.
            _detail.PayerSupportsEligibility = EligibilityHelper.GetSupportEligibilityCheckFlag(Convert.ToInt32(sender));
        }

        private void Detail_SaveEligibilityCheck(object sender, EventArgs e)
        {
            SaveEligibilityCheckRecord();
            Close();
        }

        private void Detail_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Expects a completed check, because every field copied from _checkResult comes from the
        /// last background run.
        /// </summary>
        private void SaveEligibilityCheckRecord()
        {
            // When neither branch applies (in-memory mode with no open policy row), nothing is
            // saved.
            if (!_useInMemoryInsurancePolicyInfo && _detail.SelectedPolicyID > -1) // was a policy chosen ? if not just close
            {
                IPatientBroker broker = BrokerFactory.GetPatientBroker();
                // This call is used only to obtain a DataSet with an ELIGIBILITYCHECKHISTORY
                // table, so a new row of the right shape can be created and sent back.
                QueryServiceResponse xresp = broker.GetEligibilityCheckHistoryForInsurancePolicy(-1);
                DataSet patientDataSet = xresp.Data;
                DataRow newEligibility = patientDataSet.Tables["ELIGIBILITYCHECKHISTORY"].NewRow();

                newEligibility["RequestDate"] = _detail.SelectedDateOfService;

                newEligibility["InsurancePolicyID"] = _detail.SelectedPolicyID;
                newEligibility["EligibilityStatus"] = (int)_checkResult.EligibilityStatus;
                newEligibility["ResponseXML"] = _checkResult.XML;
                newEligibility["Response"] = _checkResult.Text;
                newEligibility["PayerName"] = _detail.SelectedInsuranceCompanyName;
                newEligibility["ServiceTypeCode"] = _detail.SelectedServiceTypeCode;
                newEligibility["DoctorID"] = _detail.SelectedProvider;
                patientDataSet.Tables["ELIGIBILITYCHECKHISTORY"].Rows.Add(newEligibility);
                broker.CreateEligibilityCheckRecord(patientDataSet);
            }
            else
            {
                if (_openInsurancePolicyDataRowView != null)
                {
                    // The new row is only added to the shared DataSet of the open policy; no
                    // broker call is made here.
                    DataTable eligibilityTable = (_openInsurancePolicyDataRowView.DataView.Table.DataSet.Tables["ELIGIBILITYCHECKHISTORY"]);
                    DataRow newEligibility = eligibilityTable.NewRow();

                    newEligibility["RequestDate"] = _detail.SelectedDateOfService;
                    newEligibility["EligibilityStatus"] = (int)_checkResult.EligibilityStatus;
                    newEligibility["ResponseXML"] = _checkResult.XML;
                    newEligibility["Response"] = _checkResult.Text;

                    // Policy and payer come from the open policy row instead of the control's
                    // selections, unlike the broker branch.
                    newEligibility["InsurancePolicyID"] = _openInsurancePolicyDataRowView["InsurancePolicyID"];
                    newEligibility["PayerName"] = _openInsurancePolicyDataRowView["InsuranceCompanyName"];
                    newEligibility["ServiceTypeCode"] = _detail.SelectedServiceTypeCode;
                    newEligibility["DoctorID"] = _detail.SelectedProvider;

                    eligibilityTable.Rows.Add(newEligibility);
                }
            }
        }

        private void GetEligibilityRequestData()
        {
            // A missing patient ID is sent as -1.
            DataSet eligibilityInfoDataSet = GetEligibilityRequestDataForPatient(_patientID ?? -1);
            // The broker error has already been reported, so the control and title keep their
            // previous contents.
            if (eligibilityInfoDataSet == null) return;

            // Clearing the open policy row makes the control work from the broker data that
            // follows.
            _detail.OpenInsuranceDRV = null;
            _detail.DataSource = eligibilityInfoDataSet;
            // Title is built like the constructor's, but from PatientDisplayName and PatientID in
            // the first row of the first table.
            SetTitle(string.Format("Check Patient Eligibility{0}{1}",
                eligibilityInfoDataSet.Tables[0].Rows[0]["PatientDisplayName"].ToString().Length == 0 ? string.Empty : " - " + eligibilityInfoDataSet.Tables[0].Rows[0]["PatientDisplayName"].ToString(),
                eligibilityInfoDataSet.Tables[0].Rows[0]["PatientID"].ToString().Length == 0 ? string.Empty : " (" + eligibilityInfoDataSet.Tables[0].Rows[0]["PatientID"].ToString() + ")"));

        }

        private DataSet GetEligibilityRequestDataForPatient(int patientID)
        {
            IPatientBroker broker = BrokerFactory.GetPatientBroker();

            QueryServiceResponse resp = broker.GetEligibilityRequestDataForPatient(patientID);
            if (!resp.Success)
            {
                // Reports the failed response with an empty message before the caller sees null.
                ExceptionHandler.HandleServiceResponseError(resp, "", false);
                return null;
            }

            return resp.Data;
        }

        private void EligibilityCheckAsync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enables the controls that were disabled on construction or when the patient was
            // cleared.
            _detail.EnableControls(true, true, true);

            // DoWork always assigns a result, replacing a missing response with ERROR_MESSAGE, so
            // this cast receives a value whenever DoWork finished.
            _checkResult = (EligibilityHelper.EligibilityCheckResult)e.Result;
            _detail.DisplayEligibilityCheckResponse(_checkResult.Text, false);
            // Re-enables the check button that was disabled when the check started.
            _detail.EligibleButtonStatus(true);
        }

        /// <summary>
        /// Runs on the worker thread, so it reads only the event arguments and fields and never
        /// touches the control.
        /// </summary>
        private CheckPatientEligibilityRequest BuildEligibilityRequest(EligibilityCheckControl.CheckEligibilityEventArgs eligibilityParameters)
        {
            CheckPatientEligibilityRequest request = new CheckPatientEligibilityRequest();

            request.CustomerID = SystemSettingsController.CustomerId;
            request.PracticeID = _practiceID;
            request.ProviderID = eligibilityParameters.ProviderID;
            request.ServiceTypeCode = eligibilityParameters.ServiceTypeCode;
            request.PatientID = eligibilityParameters.PatientID;

            // The "/" in the format is the current culture's date separator; under en-US, 5 March
            // 2024 becomes "2024/03/05".
            request.DateOfService = eligibilityParameters.DateOfService == null ? null : string.Format("{0:yyyy/MM/dd}", eligibilityParameters.DateOfService.Value);

            // When the control asks for the stored policy, only its ID is sent. Otherwise the
            // subscriber details are copied from the policy row, and when neither is set no policy
            // data is sent.
            if (eligibilityParameters.UseInsurancePolicyID)
            {
                request.InsurancePolicyID = eligibilityParameters.InsurancePolicyID;
            }
            else if (eligibilityParameters.InsurancePolicyData != null)
            {
                DataRowView dr = eligibilityParameters.InsurancePolicyData;
                request.DependentPolicyNumber = dr["DependentPolicyNumber"].ToString();
                request.PolicyNumber = dr["PolicyNumber"].ToString();
                request.GroupNumber = dr["GroupNumber"].ToString();

                request.HolderFirstName = dr["InsuredFirstName"].ToString();
                request.HolderLastName = dr["InsuredLastName"].ToString();
                request.HolderGender = dr["InsuredGender"].ToString();
                request.HolderMiddleName = dr["InsuredMiddleName"].ToString();
                request.HolderSuffix = dr["InsuredSuffix"].ToString();

                request.HolderZipCode = dr["InsuredZipCode"].ToString();
                request.HolderState = dr["InsuredState"].ToString();
                // An empty DOB is sent as null; otherwise the text is parsed with the current
                // culture and reformatted the same way as the date of service.
                request.HolderDOB = String.IsNullOrEmpty(dr["InsuredDOB"].ToString()) ? null : string.Format("{0:yyyy/MM/dd}", Convert.ToDateTime(dr["InsuredDOB"].ToString()));
                request.HolderAddressLine1 = dr["InsuredAddressLine1"].ToString();
                request.HolderCity = dr["InsuredCity"].ToString();

                // A DBNull in either ID column makes Convert.ToInt32 throw; inside DoWork that is
                // caught and shown as the generic error page.
                request.InsuranceCompanyPlanID = Convert.ToInt32(dr["InsuranceCompanyPlanID"]);
                request.PatientCaseID = Convert.ToInt32(dr["PatientCaseID"]);
                request.PatientRelationshipToInsured = dr["RelationToInsured"].ToString();
            }
            return request;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread; any exception from building or sending the request
        /// is swallowed so that a result is always produced.
        /// </summary>
        private void EligibilityCheckAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            EligibilityCheckResponse response = null;
            try
            {
                CheckPatientEligibilityRequest request = BuildEligibilityRequest((EligibilityCheckControl.CheckEligibilityEventArgs)e.Argument);
                EligibilityServiceClient client = new EligibilityServiceClient();
                response = client.RequestCheckPatientEligibility(request);
            }
            catch { }

            // Assign a generic error message, if a response was not received - for whatever reason
            if (response == null)
                response = new EligibilityCheckResponse() {Text = ERROR_MESSAGE};

            // For the fallback response, only Text is set; status, XML and request date keep the
            // response type's defaults.
            e.Result = new EligibilityHelper.EligibilityCheckResult(response.EligibilityStatus, response.XMLData, response.Text, response.RequestDate);
        }

        /// <summary>
        /// This event is triggered when a user clicks the "Check Eligibility" button.
        /// </summary>
        private void Detail_CheckEligibilityNow(object sender, EligibilityCheckControl.CheckEligibilityEventArgs e)
        {
            // Disabling the button first prevents a second RunWorkerAsync while the worker is
            // busy, which BackgroundWorker rejects with InvalidOperationException.
            _detail.EligibleButtonStatus(false);
            // Shows the animated busy page until the completion handler replaces it with the
            // response text.
            DisplayBusyMessage("Checking eligibility...", @"Practice.Patients.Data.CheckingEligibilityBusyAnimation.mht");
            _eligibilityCheckAsync.RunWorkerAsync(e);
        }

        #endregion
        #region Task Events

        public override void OnTaskActivated()
        {
            if (!_isAlreadyActivated)
            {
                _isAlreadyActivated = true;
            }
        }

        #endregion
        #region Event Handlers
        private void DisplayBusyMessage(string busyString, string resource)
        {
            string strMailMessage = "";

            // Extracts the embedded busy page to a temporary file, which is then rewritten in
            // place with the busy text.
            string strTempMHtmlFile = ResourceLoader.GetTempResourceFile(
                                        "111",
                                        resource,
                                        MHTML_EXPORT_EXTENSION);

            // The reader is closed before the same path is reopened for writing.
            StreamReader sReader = new StreamReader(strTempMHtmlFile);
            strMailMessage = sReader.ReadToEnd();
            sReader.Close();

            // The lazy pattern needs at least one character between the tags, and every match in
            // the file is replaced, not just the first.
            strMailMessage = (new Regex(REPORT_BUSY_BEGIN_TAG + "[\\s\\S]+?" + REPORT_BUSY_END_TAG)).Replace(
                strMailMessage,
                REPORT_BUSY_BEGIN_TAG + busyString + REPORT_BUSY_END_TAG);

            // Passing false overwrites the temporary file instead of appending to it.
            StreamWriter sWriter = new StreamWriter(strTempMHtmlFile, false);
            sWriter.Write(strMailMessage);
            sWriter.Close();

            // Here the display method gets a file path with true, while completion passes response
            // text with false.
            _detail.DisplayEligibilityCheckResponse(strTempMHtmlFile, true);
        }

        private void Detail_ShowPatientSelect(object sender, EventArgs e)
        {
            TaskRequest task = new TaskRequest();
            task.TaskName = "Patient Selector";
            task.RequestMode = RequestMode.Normal;
            // The selector receives this task's name and the current patient, or -1 when none is
            // set.
            task.Parameters = new SelectorParameters(this.TaskName, _patientID ?? -1);
            task.ResultHandler = new TaskResultHandler(Detail_ShowPatientSelector_Result);
            OnSwitchTo(task);
        }

        /// <summary>
        /// Wrapped in try/catch so a bad selector result is reported instead of escaping the result
        /// callback.
        /// </summary>
        private void Detail_ShowPatientSelector_Result(object sender, ResultEventArgs e)
        {
            try
            { 
                DataRowViewResultObject results = e.ResultObject as DataRowViewResultObject;
                if (results == null || !results.Success) return;
                _patientID = Convert.ToInt32(results.DataRowView["PatientID"]);
                this.GetEligibilityRequestData();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        private void Event_PatientDetailClick(object sender, EventArgs e)
        {
            // A null _patientID compares as false here, so the detail task opens only for a real
            // positive ID.
            if (_patientID > 0)
            {
                TaskRequest task = new TaskRequest();
                task.TaskName = "Patient Detail";
                task.RequestMode = RequestMode.Normal;
                task.Parameters = new SimpleDetailParameters(_patientID ?? 0, true);
                task.ResultHandler = new TaskResultHandler(Event_PatientDetailClick_Result);
                OnSwitchTo(task);
            }
        }

        private void Event_PatientDetailClick_Result(object sender, ResultEventArgs e)
        {
            DataRowViewResultObject results = e.ResultObject as DataRowViewResultObject;
            if (results == null || !results.Success) return;
            _patientID = Convert.ToInt32(results.DataRowView["PatientID"]);
            this.GetEligibilityRequestData();
        }

        /// <summary>
        /// Detaches the worker's handlers so a late completion cannot reach an unloaded task; the
        /// finally block makes sure base.OnUnload runs even if detaching throws.
        /// </summary>
        protected override void OnUnload()
        {
            try
            {
                if (_eligibilityCheckAsync != null)
                {
                    _eligibilityCheckAsync.DoWork -= EligibilityCheckAsync_DoWork;
                    _eligibilityCheckAsync.RunWorkerCompleted -= EligibilityCheckAsync_RunWorkerCompleted;
                }
            }
            finally
            {
                base.OnUnload();
            }
        }
        #endregion

        #region 7394: Eligibility Window - Next Patient Select
        /// <summary>
        /// Opens the patient selector pre-searched with the text typed in the control, limited to
        /// the patient query domain.
        /// </summary>
        private void Event_SearchPatient(object Sender, EligibilityCheckControl.ShowPatientSelectorEventArgs args)
        {
            SearchCriteria query = new SearchCriteria();
            query.Query = args.RequestedPatient;
            query.QueryDomain = PatientSearchQueryDomain.Patient.ToString();

            TaskRequest task = new TaskRequest("Patient Selector");
            task.Parameters = new GeneralParameters("SearchCriteria", query, false);
            task.ResultHandler += Event_SelectPatient_Result;
            task.RequestMode = RequestMode.Normal;
            OnSwitchTo(task);
        }
        private void Event_SelectPatient_Result(object sender, ResultEventArgs args)
        {
            // Unblocks the task before the result is examined, so it is released even when the
            // selection is cancelled.
            Blocked = false;

            DataRowViewResultObject results = args.ResultObject as DataRowViewResultObject;
            if (results == null || !results.Success)
                return;

            DataRowView result = results.DataRowView;

            _patientID = Convert.ToInt32(result["PatientID"]);
            GetEligibilityRequestData();
        }
        private void Event_PatientValidate(object sender, LookupEventArgs e)
        {
            // The lookup fills the response and result table on the event arguments; row 0 is read
            // only when the response is OK.
            PatientLookup.Lookup(e, _practiceID);
            ValidateResponses response = e.Response;
            if (response == ValidateResponses.OK)
            {
                _patientID = Convert.ToInt32(e.DataTable.Rows[0]["PatientID"]);
                GetEligibilityRequestData();
            }
        }
        #endregion
    }
}
