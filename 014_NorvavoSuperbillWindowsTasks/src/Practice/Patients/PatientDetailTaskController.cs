/*
 * Loads one existing patient and the patient's cases into a single DataSet, and the lookup lists
 * into a second one, while the task is being constructed. OnLoadTask then builds a
 * PatientDetailControl, binds both sets to it, attaches the history, documents and task plugins,
 * and connects the control's events to handlers. Those handlers either edit the bound patient row
 * or launch other tasks. Adding or editing a case runs the Case Detail task modally over filtered
 * views of the same patient set, and this task stays blocked until that task returns. A save hands
 * both sets to the inherited Save, and SavePatientData sends the whole patient set to the patient
 * broker in one update.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    /// <summary>
    /// An existing patient: the general page (demographics, contact, guarantor, providers,
    /// employer, journal), the cases with their policies, the alerts, and the account history,
    /// documents and tasks. The patient and its cases are read together and saved together; a case
    /// is edited in place by the Case Detail task.
    /// </summary>
    [TaskName("Patient Detail")]
    public class PatientDetailTaskController : PatientDetailBaseTask
    {
        /// <summary>
        /// Task names passed to TaskRequest; they must match the names under which those tasks are
        /// registered.
        /// </summary>
        private const string CASE_TASK_NAME = "Case Detail";
        private const string PAYMENT_TASK_NAME = "Collect Patient Payment";
        /// <summary>
        /// Column suffixes that ClearProvider appends to a provider prefix; for example,
        /// "PrimaryCarePhysician" plus "FirstName" gives the column PrimaryCarePhysicianFirstName.
        /// </summary>
        private static readonly string[] _providerNameParts = { "Prefix", "FirstName", "MiddleName", "LastName", "Suffix", "Degree" };

        private PatientDetailControl _detail;
        /// <summary>
        /// Lookup tables, such as genders, states, payer scenarios and EPSDT codes, merged into one
        /// set. Later code finds each table by its name.
        /// </summary>
        private DataSet _generalData;
        /// <summary>
        /// The PATIENT table together with the case tables. It is bound to the control, shared with
        /// the Case Detail task and saved as a whole.
        /// </summary>
        private DataSet _patientData;
        /// <summary>
        /// Read once here. It decides whether the pronoun list is fetched and whether the control
        /// shows demographic fields.
        /// </summary>
        private readonly bool _usePatientDemographic;
        private PatientHistoryPlugin _history;
        private DocumentContainerPlugin _documents;
        /// <summary>
        /// False until the Account tab has been shown once, so the first visit does not reload the
        /// history.
        /// </summary>
        private bool _accountShown;

        /// <summary>
        /// The tab shown first (e.g. "Account"); empty for the General tab.
        /// </summary>
        public string DefaultTab { get; set; }

        /// <summary>
        /// A patient named by its guid (patientGuid not empty) is looked up by that guid.
        /// </summary>
        public PatientDetailTaskController(int practiceId, int patientId, Guid patientGuid)
        {
            _practiceId = practiceId;
            _patientId = patientId;
            _editing = true;
            // The practice and patient ids, and the editing flag, are fields of the base class.
            // They must be set before the fetches below, which read them.
            _usePatientDemographic = CustomerSettingsController.IsFeatureEnabled("dark-feature.patient-demographic");

            IPatientBroker broker = BrokerFactory.GetPatientBroker();
            // An empty guid keeps the patientId that was passed in; a non-empty guid replaces it
            // with the id that the broker translates.
            if (patientGuid != Guid.Empty)
            {
                GenericResponse<int> id = broker.TranslatePatientGuidToPmId(patientGuid);
                // A failed lookup throws out of the constructor, so no task is ever built for an
                // unknown patient.
                if (!id.Success)
                    throw new ApplicationException("The patient could not be found.");
                _patientId = id.Response;
            }

            // The patient is fetched only after any guid translation, because FetchPatientData
            // reads _patientId.
            _generalData = FetchGeneralData();
            _patientData = FetchPatientData(broker);
            // The title reads PatientRow, so it can only be set once _patientData has been loaded.
            SetTitle("Edit Patient " + PatientName);
        }

        private DataRow PatientRow
        {
            // Assumes the PATIENT table holds at least one row; every reader uses the first row.
            get { return _patientData.Tables["PATIENT"].Rows[0]; }
        }

        private string PatientName
        {
            // Convert.ToString turns DBNull into an empty string, and Trim drops the joining
            // space. A first name "Ann" with a null last name therefore gives "Ann".
            get { return (Convert.ToString(PatientRow["FirstName"]) + " " + Convert.ToString(PatientRow["LastName"])).Trim(); }
        }

        #region Data

        private DataSet FetchGeneralData()
        {
            DataSet generalData = new DataSet();
            IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
            // A lookup that fails leaves its list empty.
            foreach (QueryServiceResponse response in new[] {
                broker.GetGenderCodes(), broker.GetRelationshipCodes(), broker.GetMaritalStatusCodes(),
                broker.GetCountryCodes(), broker.GetEmploymentStatuses(), broker.GetPatientReferralSources(_practiceId),
                broker.GetPayerScenarios(), broker.GetStateCodes(), broker.GetPatientCaseDateTypes(), broker.GetEPSDTCodes() })
            {
                // A lookup that fails is skipped without any message, and its list stays empty.
                if (response.Success)
                    generalData.Merge(response.Data);
            }
            if (_usePatientDemographic)
                generalData.Merge(BrokerFactory.GetPatientBroker().GetPronounList().Data);
            return generalData;
        }

        /// <summary>
        /// The patient record with its cases and their policies, authorizations, dates and
        /// attorneys in one set, as it is saved.
        /// </summary>
        private DataSet FetchPatientData(IPatientBroker broker)
        {
            // The patient and the cases come from two separate calls. If either fails, the error
            // is reported and an exception is thrown, so the constructor fails.
            QueryServiceResponse patient = broker.GetPatientDetail(_patientId, _practiceId);
            if (!patient.Success)
            {
                ExceptionHandler.HandleServiceResponseError(patient, string.Empty, false);
                throw new ApplicationException("The patient could not be loaded.");
            }
            QueryServiceResponse cases = broker.GetPatientCaseDetail(_patientId, _practiceId);
            if (!cases.Success)
            {
                ExceptionHandler.HandleServiceResponseError(cases, string.Empty, false);
                throw new ApplicationException("The patient's cases could not be loaded.");
            }

            // The case tables are copied into the patient set, but a table name that the patient
            // set already has is skipped, so the patient response's table wins. Copy is needed
            // because a DataTable can belong to only one DataSet.
            DataSet data = patient.Data;
            foreach (DataTable table in cases.Data.Tables)
            {
                if (!data.Tables.Contains(table.TableName))
                    data.Tables.Add(table.Copy());
            }
            // Adds computed display columns before the set is bound.
            AddExpressions(data);
            return data;
        }

        private static void AddExpressions(DataSet data)
        {
            DataTable patient = data.Tables["PATIENT"];
            foreach (string provider in new[] { "PrimaryCarePhysician", "ReferringPhysician", "PrimaryProvider" })
            {
                // A provider name column that the service already returned is kept; adding a
                // second column with the same name would throw.
                if (!patient.Columns.Contains(provider + "Name"))
                    patient.Columns.Add(provider + "Name", typeof(string), DataHelper.PrefixedDoctorNameExpression(provider));
            }

            DataTable policies = data.Tables["INSURANCEPOLICIES"];
            // DisplayedPrecedence is a plain column with no expression; it starts out null.
            policies.Columns.Add("DisplayedPrecedence", typeof(string));
            policies.Columns.Add("PrecedenceName", typeof(string), DataHelper.GetInsurancePolicyPrecedenceExpression());
            policies.Columns.Add("DisplayName", typeof(string), DataHelper.GetInsurancePolicyDisplayExpression());
            policies.Columns.Add("FullPhoneNumber", typeof(string), DataHelper.PhoneExpression);
            policies.Columns.Add("Address", typeof(string), DataHelper.AddressExpression);

            DataTable attorneys = data.Tables["ATTORNEYDETAILS"];
            // Type 'A' shows as Applicant, and any other type shows as Defense.
            attorneys.Columns.Add("TypeName", typeof(string), "IIF(Type = 'A', 'Applicant', 'Defense')");
            attorneys.Columns.Add("DisplayName", typeof(string), DataHelper.NameExpression);
            attorneys.Columns.Add("Address", typeof(string), DataHelper.AddressExpression);
            attorneys.Columns.Add("FullPhoneNumber", typeof(string), DataHelper.PrefixedPhoneExpression("Work"));
            // A null insurance company name shows as "n/a".
            attorneys.Columns.Add("InsuranceCompanyDisplayName", typeof(string), "ISNULL(InsuranceCompanyName, 'n/a')");
        }

        protected override bool SavePatientData(DataSet data)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Ends the journal notes edit first, so that typed text still pending in the
                // control reaches the row before the set is sent.
                _detail.EndJournalNotesEdit();
                // Only alerts added in this session are checked. A new alert left blank, such as
                // the placeholder from OnLoadTask, is deleted, and deleting an Added row drops it
                // from the set entirely. Existing alerts that were cleared are still sent.
                foreach (DataRow alert in data.Tables["PATIENTALERTS"].Select(string.Empty, string.Empty, DataViewRowState.Added))
                {
                    if (Convert.ToString(alert["AlertMessage"]).Trim().Length == 0)
                        alert.Delete();
                }
                // The whole set goes in one call, so the patient, the alerts and every case with
                // its policies are saved together.
                UpdateServiceResponse response = BrokerFactory.GetPatientBroker().UpdatePatientDetail(data, true);
                if (!response.Success)
                {
                    // A failed response is reported to the user, and the method returns false
                    // instead of throwing.
                    ExceptionHandler.HandleServiceResponseError(response, string.Empty, false);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the save is reported and turned into a false result.
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                // The wait cursor is reset on every path, including failures and exceptions.
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        #endregion

        #region Task

        public override void OnLoadTask()
        {
            // _control belongs to the base class; _detail keeps the typed reference used
            // throughout this class.
            _control = _detail = new PatientDetailControl(_practiceId);
            _detail.Editing = true;
            _detail.UsePatientDemographic = _usePatientDemographic;
            // The patient's audit log and card on file pages have no plugin here.
            _detail.CanAddHTMLPlugin = false;
            _detail.CanAddCardonFileHTMLPlugin = false;

            PracticeController practice = Section as PracticeController;
            // Section may not be a PracticeController. In that case eligibility is disabled here,
            // and AttachPlugins also leaves out the documents tab.
            if (practice == null || !practice.SoftwareFeatures.AllowFeature(SoftwareFeature.EligibilityRequestProcessing))
                _detail.DisableEligibility();

            // Each lookup property is given the whole general set.
            _detail.Countries = _generalData;
            _detail.EmploymentStatuses = _generalData;
            _detail.PatientReferralSource = _generalData;
            QueryServiceResponse locations = BrokerFactory.GetServiceLocationBroker().GetPracticeServiceLocations(_practiceId);
            // If the service locations cannot be loaded, the default location source is simply not
            // set.
            if (locations.Success)
                _detail.PatientDefaultLocationSource(_practiceId, locations.Data);
            _detail.Genders = _generalData;
            _detail.Relations = _generalData;
            _detail.MaritalStatuses = _generalData;
            _detail.PatientCaseDateTypes = _generalData;
            if (_usePatientDemographic)
                _detail.Pronouns = _generalData;
            // The case grid's column layout is read from a named XML resource.
            _detail.CasesColumns = ColumnData("Patient Cases");

            // A patient without an alert gets a blank one to fill in; left blank, it is not saved.
            DataTable alerts = _patientData.Tables["PATIENTALERTS"];
            // Adds a blank alert row when the patient has none. If it is still blank at save time,
            // SavePatientData deletes it.
            if (alerts.Rows.Count == 0)
            {
                DataRow alert = alerts.NewRow();
                // Setting PatientID ties the placeholder to this patient in case a message is
                // typed into it.
                alert["PatientID"] = _patientId;
                alerts.Rows.Add(alert);
            }

            // The data is bound only after the placeholder alert exists, so the control sees that
            // row.
            _detail.Data = _patientData;
            _detail.CaseData = _patientData;

            // Plugins are attached after binding. practice may be null here, and that leaves out
            // the documents tab.
            AttachPlugins(practice);

            _detail.Save += Detail_Save;
            // Ctrl+S runs the same handler as the Save button.
            RegisterShortcut(new ShortcutEntry(new EventHandler(Detail_Save), Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += delegate { Close(); };
            _detail.CaseAdd += Detail_CaseAdd;
            _detail.CaseEdit += Detail_CaseEdit;
            _detail.ChangePatientFullName += delegate { SetTitle("Edit Patient " + PatientName); };
            _detail.SelectEmployer += Detail_SelectEmployer;
            _detail.ValidateEmployer += Detail_ValidateEmployer;
            _detail.EmployerDetail += delegate { LaunchEmployerDetail(_detail.EmployerID); };
            // An empty name with id -1 clears the employer.
            _detail.RemoveEmployer += delegate { _detail.UpdateEmployer(string.Empty, -1); };
            _detail.SelectPrimaryCarePhysician += Detail_SelectPrimaryCarePhysician;
            // ProviderID returns 0 when the column is null, so the detail task is launched with 0.
            _detail.ShowPrimaryCarePhysicianDetail += delegate { LaunchProviderDetail(ProviderID("PrimaryCarePhysicianID"), HandlePrimaryCarePhysicianDetail_Result); };
            _detail.RemovePrimaryCarePhysician += delegate { ClearProvider("PrimaryCarePhysician"); };
            _detail.SelectOutsideDoctor += delegate { SelectProvider("Referring Provider Selector", DoctorFilterType.ReferringOnly, "Select Referring Physician", Referring_Result); };
            _detail.ShowOutsideDoctorDetail += delegate { LaunchProviderDetail(ProviderID("ReferringPhysicianID"), Referring_Result); };
            _detail.RemoveOutsideDoctor += delegate { ClearProvider("ReferringPhysician"); };
            _detail.SelectPrimaryProvider += delegate { SelectProvider("Provider Selector", DoctorFilterType.AnyProvider, "Select Default Rendering Provider", Rendering_Result); };
            _detail.ShowPrimaryProviderDetail += delegate { LaunchProviderDetail(ProviderID("PrimaryProviderID"), Rendering_Result); };
            _detail.RemovePrimaryProvider += delegate { ClearProvider("PrimaryProvider"); };
            _detail.CheckEligibility += Detail_CheckEligibility;
            _detail.CreateEncounter += Detail_CreateEncounter;
            _detail.CollectPatientPayment += Detail_CollectPatientPayment;
            _detail.CreateMessage += Detail_CreateMessage;
            _detail.PrintPatientReports += Detail_PrintPatientReports;
            _detail.SelectTabPage += Detail_SelectTabPage;
            _detail.CheckBoxShowAllChanged += Detail_CheckBoxShowAllChanged;

            PatientAlertHelper.DisplayPatientAlerts(_patientId, _detail, PatientAlertSource.Patient);

            // The base load runs only after all events are connected and the data is bound.
            base.OnLoadTask();

            // The requested tab is selected after the base load, so the tab pages already exist.
            if (!string.IsNullOrEmpty(DefaultTab))
                _detail.SelectTab(DefaultTab);
        }

        /// <summary>
        /// The account history always; documents with the Documents feature and the permission to
        /// manage them; tasks with the permission to see them.
        /// </summary>
        private void AttachPlugins(PracticeController practice)
        {
            // The history plugin is always created and kept, because Detail_SelectTabPage
            // refreshes it.
            _history = new PatientHistoryPlugin(_practiceId, _patientId, PatientName, _detail.TabControl, PatientDetailControl._ACCOUNT_TAB_);
            AttachPluginControl(_detail.PatientHistoryControlPluginPanel, _history);

            // The documents tab needs a practice section, the Documents feature and the manage
            // permission. Without them the tab is disabled and _documents stays null.
            if (practice != null && practice.SoftwareFeatures.AllowFeature(SoftwareFeature.Documents)
                && SystemSettingsController.HasPermission(SecurityPermission.ManageDocuments))
            {
                _documents = new DocumentContainerPlugin(RecordParameters(), _detail.TabControl, PatientDetailControl._DOCUMENTS_TAB_);
                AttachPluginControl(_detail.DocumentControlPluginPanel, _documents);
            }
            else
            {
                _detail.DocumentsEnabled = false;
            }

            // The task plugin is not kept in a field; nothing here refers to it again.
            if (SystemSettingsController.HasPermission(SecurityPermission.ViewWorkflowTasks))
                AttachPluginControl(_detail.UserTaskPluginPanel, new UserTaskContainerPlugin(RecordParameters(), _detail.TabControl, PatientDetailControl._USER_TASK_TAB_));
        }

        private GeneralParameters RecordParameters()
        {
            // A new set is built on each call, so the documents plugin and the task plugin each
            // get their own parameters.
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("RecordType", DMSRecordType.Patient);
            parameters.Add("RecordID", _patientId);
            parameters.Add("PracticeID", _practiceId);
            return parameters;
        }

        private DataSet ColumnData(string key)
        {
            DataSet columns = new DataSet();
            // The resource text is parsed as XML into a DataSet of column definitions.
            columns.ReadXml(new System.IO.StringReader((string)LoadNamedResource(key, "ColumnDefinitions")));
            return columns;
        }

        public override void OnTaskActivated()
        {
            // _setFocusTo is set by the provider result handlers. It is applied once when this
            // task becomes active again and then reset, so later activations leave focus alone.
            if (_setFocusTo != PatientDetailNewControl.FocusedControl.None)
            {
                _detail.SetFocusToControl(_setFocusTo);
                _setFocusTo = PatientDetailNewControl.FocusedControl.None;
            }
            base.OnTaskActivated();
        }

        /// <summary>
        /// Reports the patient row (with its PatientID) to the caller; Success only after a save.
        /// </summary>
        protected override void OnUnload()
        {
            // _result is kept by the base class. The caller gets the patient row view even when
            // nothing was saved.
            OnResult(new DataRowViewResultObject(_result, _patientData.Tables["PATIENT"].DefaultView[0]));
            base.OnUnload();
        }

        private void Detail_Save(object sender, EventArgs e)
        {
            // The control first pushes its pending edits into the bound rows.
            _detail.SavePatientDetail();
            // Sets the base class's validation flags for this save before Save runs: the default
            // payer scenario check is off and the check that the patient has a case is on.
            _validateDefaultPayerScenario = false;
            _validatePatientHasCase = true;
            Save(true, _patientData, _generalData);
        }

        private void Detail_SelectTabPage(object sender, EventArgs e)
        {
            // The history loads itself when its tab is first shown; later visits refresh it.
            if (_detail.GetTabPageTitle() != PatientDetailControl._ACCOUNT_TAB_)
                return;
            // The first visit to Account only records the visit; each later visit reloads the
            // current history view.
            if (_accountShown)
                _history.LoadCurrentView();
            _accountShown = true;
        }

        /// <summary>
        /// Checked: the documents of the patient's encounters and appointments too.
        /// </summary>
        private void Detail_CheckBoxShowAllChanged(object sender, EventArgs e)
        {
            // _documents is null when the documents tab was not attached, and the checkbox then
            // does nothing.
            if (_documents != null)
                _documents.ChangeDocumentList(((CheckBox)sender).Checked ? DMSRecordType.PatientEncounterAppointment : DMSRecordType.Patient);
        }

        #endregion

        #region Cases

        /// <summary>
        /// A new case row of this patient, pending until the Case Detail task ends its edit; its
        /// negative id ties its policies to it until the save gives the real one.
        /// </summary>
        private void Detail_CaseAdd(object sender, EventArgs e)
        {
            DataView cases = _detail.CasesDataSource;
            CurrencyManager manager = (CurrencyManager)_detail.BindingContext[cases];
            // Picks an id one below the lowest current id, starting from -1. For ids 12, -1, -3:
            // 12 is skipped, -1 gives -2, and -3 gives -4. Deleted rows are skipped because
            // reading a deleted row's current value throws.
            int newId = -1;
            foreach (DataRow row in cases.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted && Convert.ToInt32(row["PatientCaseID"]) <= newId)
                    newId = Convert.ToInt32(row["PatientCaseID"]) - 1;
            }
            DataHelper.SetNotNullableDefaults(cases.Table);
            // AddNew goes through the grid's CurrencyManager, so the bound list moves to the new
            // row and Current is that row, still being edited.
            manager.AddNew();
            DataRowView newCase = (DataRowView)manager.Current;
            newCase["PatientCaseID"] = newId;
            newCase["PracticeID"] = _practiceId;
            newCase["PatientID"] = _patientId;
            newCase["Active"] = true;
            newCase["StatementActive"] = true;
            newCase["EPSDTCodeID"] = 1;
            newCase["Deletable"] = true;
            // editing=false tells the Case Detail task that the case is new.
            StartCaseTask(newId, false);
        }

        private void Detail_CaseEdit(object sender, EventArgs e)
        {
            // Current is null when no case is selected, and then nothing opens.
            DataRowView current = ((CurrencyManager)_detail.BindingContext[_detail.CasesDataSource]).Current as DataRowView;
            if (current != null)
                StartCaseTask(Convert.ToInt32(current["PatientCaseID"]), true);
        }

        private void StartCaseTask(int caseId, bool editing)
        {
            // The patients area adds the practice.
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("PatientID", _patientId);
            parameters.Add("PatientCaseID", caseId);
            parameters.Add("Editing", editing);
            // LoadData false, together with the shared views and binding context, means the case
            // task edits the rows of _patientData directly instead of loading its own copy.
            parameters.Add("LoadData", false);
            parameters.Add("CaseDataView", _detail.CasesDataSource);
            parameters.Add("PatientDataView", _detail.PatientDataSource);
            parameters.Add("BindingContext", _detail.BindingContext);
            parameters.Add("PayerScenariosDataView", _generalData.Tables["PAYERSCENARIOS"].DefaultView);
            parameters.Add("StatesDataView", _generalData.Tables["STATES"].DefaultView);
            parameters.Add("PatientCaseDateTypeDataView", _generalData.Tables["PATIENTCASEDATETYPES"].DefaultView);
            parameters.Add("EPSDTCODES", _generalData.Tables["EPSDTCodes"].DefaultView);
            // Each view shows only the rows of this case; a new case is matched by its negative
            // id.
            parameters.Add("InsuranceDataView", CaseView("INSURANCEPOLICIES", caseId));
            parameters.Add("AuthorizationDataView", CaseView("INSURANCEPOLICYAUTHORIZATIONS", caseId));
            parameters.Add("AttorneyDataView", CaseView("ATTORNEYDETAILS", caseId));
            parameters.Add("PatientCaseDateDataView", CaseView("PATIENTCASEDATES", caseId));
            parameters.Add("ELIGIBILITYCHECKHISTORY", _patientData.Tables["ELIGIBILITYCHECKHISTORY"].DefaultView);

            TaskRequest request = new TaskRequest(CASE_TASK_NAME);
            request.RequestMode = RequestMode.Modal;
            request.Parameters = parameters;
            // When the case task ends, this task is unblocked and the case list is rebound so that
            // it shows the changes.
            request.ResultHandler = delegate
            {
                Blocked = false;
                _detail.RebindCases();
            };
            // This task is blocked only when the switch succeeded, and BlockTask names the running
            // case window.
            if (OnSwitchTo(request))
            {
                Blocked = true;
                BlockReason = "Please close the Case window before returning to patient editing";
                BlockTask = request.RunningTask;
            }
        }

        private DataView CaseView(string table, int caseId)
        {
            // For caseId -2 the filter is "PatientCaseID = -2". CurrentRows leaves out deleted
            // rows.
            return new DataView(_patientData.Tables[table], "PatientCaseID = " + caseId, string.Empty, DataViewRowState.CurrentRows);
        }

        #endregion

        #region Providers and employer

        private int ProviderID(string column)
        {
            object id = PatientRow[column];
            // A null provider id becomes 0.
            return id == DBNull.Value ? 0 : Convert.ToInt32(id);
        }

        private void ClearProvider(string prefix)
        {
            DataRowView row = _detail.PatientDataSource[0];
            // Clears the id and every name part on the bound row view; for example, prefix
            // "ReferringPhysician" clears ReferringPhysicianID and ReferringPhysicianFirstName.
            // EndEdit commits the change to the row.
            row[prefix + "ID"] = DBNull.Value;
            foreach (string part in _providerNameParts)
                row[prefix + part] = DBNull.Value;
            row.EndEdit();
        }

        private void SelectProvider(string taskName, DoctorFilterType filter, string title, TaskResultHandler handler)
        {
            GeneralParameters parameters = new GeneralParameters();
            // The selector is modal, shows only active doctors of the given filter type, and hands
            // its choice to the handler.
            parameters.Add("DoctorFilterType", filter, true);
            parameters.Add("TaskTitle", title);
            parameters.Add("ActiveFilterType", ActiveFilterType.ActiveOnly);
            parameters.Unique = true;
            TaskRequest request = new TaskRequest(taskName);
            request.RequestMode = RequestMode.Modal;
            request.Parameters = parameters;
            request.ResultHandler = handler;
            OnSwitchTo(request);
        }

        /// <summary>
        /// A chosen or edited row without a DoctorID (a none entry) changes nothing.
        /// </summary>
        private static DataRow ChosenDoctor(ResultEventArgs e)
        {
            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
            // Returns null for a result of another type, for an unsuccessful result, for no row,
            // or for a row whose DoctorID is null.
            if (result == null || !result.Success || result.DataRowView == null || result.DataRowView["DoctorID"] == DBNull.Value)
                return null;
            return result.DataRowView.Row;
        }

        private void Referring_Result(object sender, ResultEventArgs e)
        {
            DataRow doctor = ChosenDoctor(e);
            if (doctor != null)
                _detail.UpdateSelectedReferringPhysician(doctor);
            // Focus moves on to the rendering provider button even when nothing was chosen;
            // OnTaskActivated applies it.
            _setFocusTo = PatientDetailNewControl.FocusedControl.RenderingProviderSelectButton;
        }

        private void Rendering_Result(object sender, ResultEventArgs e)
        {
            DataRow doctor = ChosenDoctor(e);
            if (doctor != null)
                _detail.UpdateSelectedRenderingProvider(doctor);
            // Moves focus on to the service location after the rendering provider.
            _setFocusTo = PatientDetailNewControl.FocusedControl.ServiceLocation;
        }

        /// <summary>
        /// The base class calls this override with the chosen physician row, and the control
        /// updates its fields.
        /// </summary>
        protected override void UpdateSelectedPrimaryCarePhysician(DataRow row)
        {
            _detail.UpdateSelectedPrimaryCarePhysician(row);
        }

        protected override void UpdateEmployer(string employerName, int id)
        {
            _detail.UpdateEmployer(employerName, id);
        }

        #endregion

        #region Other tasks for the patient

        private void Detail_CheckEligibility(object sender, EventArgs e)
        {
            GeneralParameters parameters = new GeneralParameters();
            // Opens the eligibility check for this patient without prefilled values, in the
            // default request mode.
            parameters.Add("Prepopulated", false);
            parameters.Add("PracticeID", _practiceId);
            parameters.Add("PatientID", _patientId);
            TaskRequest request = new TaskRequest("Eligibility Check Task");
            request.Parameters = parameters;
            OnSwitchTo(request);
        }

        private void Detail_CreateEncounter(object sender, EventArgs e)
        {
            // The encounter is created from this patient in a new task window.
            GeneralParameters parameters = new GeneralParameters("EncounterCommand", EncounterCommand.CreateFromPatient, true);
            parameters.Add("PatientID", _patientId);
            TaskRequest request = new TaskRequest("Encounter Detail");
            request.RequestMode = RequestMode.New;
            request.Parameters = parameters;
            OnSwitchTo(request);
        }

        private void Detail_CollectPatientPayment(object sender, EventArgs e)
        {
            GenericResponse<int> ehrId = BrokerFactory.GetPatientBroker().TranslatePmPatientidToEhrId(_patientId);
            // If the translation fails, 0 is stored in the base field and passed on as the EHR
            // patient id.
            _EhrpatientId = ehrId.Success ? ehrId.Response : 0;
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("practiceId", _practiceId, true);
            parameters.Add("patientId", _patientId, true);
            parameters.Add("ehrPatientId", _EhrpatientId);
            TaskRequest request = new TaskRequest(PAYMENT_TASK_NAME);
            request.Parameters = parameters;
            OnSwitchTo(request);
        }

        private void Detail_CreateMessage(object sender, EventArgs e)
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("MessageEntityReferenceType", MessageEntityReferenceType.Patient);
            // The patient is referenced by its guid as a string; a null guid becomes an empty
            // string.
            parameters.Add("MessageEntityReferenceGuid", Convert.ToString(PatientRow["PatientGuid"]));
            TaskRequest request = new TaskRequest("messages-task");
            request.RequestMode = RequestMode.NewTask;
            request.Parameters = parameters;
            OnSwitchTo(request);
        }

        /// <summary>
        /// The report picked in the Reports... menu, named by the item's text as the payment screen's
        /// report menu names its reports, for this patient, as the patient's history opens the
        /// patient statement.
        /// </summary>
        private void Detail_PrintPatientReports(object sender, EventArgs e)
        {
            GeneralParameters parameters = new GeneralParameters();
            // The sender must be a MenuItem; its text is used as the report name.
            parameters.Add("ReportName", ((MenuItem)sender).Text, true);
            // The override table limits the report to this patient, and the patient id also serves
            // as the unique identifier of the viewer.
            parameters.Add("ReportOverrideParameters", new System.Collections.Hashtable { { "PatientID", _patientId } });
            parameters.Add("UniqueIdentifier", _patientId, true);
            TaskRequest request = new TaskRequest("Report V2 Viewer");
            request.RequestMode = RequestMode.Source;
            request.Parameters = parameters;
            OnSwitchTo(request);
        }

        #endregion
    }
}
