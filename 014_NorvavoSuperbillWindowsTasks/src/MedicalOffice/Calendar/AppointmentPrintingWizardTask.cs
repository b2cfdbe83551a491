/*
 * A three-step wizard that collects appointment filters, has the appointment broker build a print
 * batch from them, and prints that batch's encounter forms on a thread-pool thread while a wait
 * page shows progress. The constructor reads the incoming parameters. If a parameter table was
 * supplied, it goes straight to printing. Otherwise it builds a one-row parameter table that the
 * step 1 control binds to and edits. The action button copies step 1's choices into that row,
 * checks the dates and any providers without a default form, then starts the worker.
 * Printing-controller events fill shared progress fields, and step 3 is shown on the UI thread
 * once printing returns. The worker and the UI thread share the _step, _cancelled and _batchID
 * fields.
 */
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using System.Runtime.Remoting.Messaging;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    /// <summary>
    /// Wizard task whose panels 0, 1 and 2 match _step values 1, 2 and 3: filter entry, printing
    /// progress and the final confirmation page.
    /// </summary>
    [SoftwareFeatureRestriction(SoftwareFeature.NoSoftwareFeature)]
    [Norvavo.Windows.Tasks.TaskName("Appointment Printing Wizard"), HelpTopicId("238")]
    public class AppointmentPrintingWizardTask : BaseWizardTaskController
    {
        #region Constants

        private const string _WizardTitle = "Print Encounter Forms";
        /// <summary>
        /// Twelve-hour clock with an AM/PM marker, applied to each appointment's start and end in
        /// the per-form progress detail.
        /// </summary>
        private const string _DateFormat = "MM/dd/yyyy hh:mm tt";
        /// <summary>
        /// Placeholders are the current document number, the total document count and the
        /// percentage string built in UpdateProgress.
        /// </summary>
        private const string _ProgressFormat = "Printing Forms for Appointment {0} of {1} ({2})...";
        /// <summary>
        /// Its six placeholders are filled by UpdateFormProgress from the fields that the
        /// FormPrinting handler sets.
        /// </summary>
        private const string _CurrentFormFormat = "Date/Time: {0} - {1}\nPatient: {2}\nProvider: {3}\nService Location: {4}\nDocument: {5}";
        private const string _AllProviders = "All Providers";
        private const string _AllPatients = "All Patients";
        /// <summary>
        /// The provider's quoted name is placed between this text and the second part to build the
        /// question asked for each provider without a default form.
        /// </summary>
        private const string _ProviderWithNoEncounterWarning1 = "You are trying to print encounter forms for one or more appointments associated with provider ";
        private const string _ProviderWithNoEncounterWarning2 = " for which you have not configured a default encounter form. Would you like to set up a default encounter form for this provider now?";
        private const string _AnalyzingAppointments = "Analyzing appointments...";
        private const string _CancelPrinting = "Cancelling...";

        #endregion

        #region Private Members

        /// <summary>
        /// Kept in a field because HandleParameters reads _parameters.Parameters rather than its
        /// argument, so this must be assigned before that call.
        /// </summary>
        private GeneralParameters _parameters;
        /// <summary>
        /// Stays -1 until PrepareAppointmentPrintingBatch returns a generated ID; OnFinishClicked
        /// reports success only when it is above zero.
        /// </summary>
        private int _batchID = -1;
        /// <summary>
        /// Required: HandleParameters throws when PracticeID is absent, and the value seeds the
        /// parameter row and is passed to the batch and printing calls.
        /// </summary>
        private int _practiceID = -1;

        /// <summary>
        /// Set by Cancel, by an unload before step 3, or by the worker when no batch was made. Once
        /// it is set, StateToStep3 closes the wizard instead of showing step 3.
        /// </summary>
        private bool _cancelled;
        /// <summary>
        /// HandleParameters sets this flag together with _parametersPreloaded, only when a
        /// "Parameters" table is supplied; it lets provider validation be skipped.
        /// </summary>
        private bool _fromCalendarContextMenu;
        private bool _parametersPreloaded;
        /// <summary>
        /// Either the supplied table or the one built by CreateAppointmentDocumentBatchParameter.
        /// Step 1 edits Rows[0], and the whole table is sent to the broker.
        /// </summary>
        private DataTable _printingParameters;
        /// <summary>
        /// Counters from the DocumentPrinting event; UpdateProgress turns them into the bar value
        /// and label.
        /// </summary>
        private int _currentDocument;
        private int _totalDocuments;
        /// <summary>
        /// Details of the form being printed, refreshed by each FormPrinting event and shown by
        /// UpdateFormProgress.
        /// </summary>
        private string _startDateString = "";
        private string _endDateString = "";
        private string _patientName = "";
        private string _providerName = "";
        private string _serviceLocationName = "";
        private string _formName = "";

        /// <summary>
        /// Name of the ordering option passed to PrintDocumentBatch; an empty string means no order
        /// is requested.
        /// </summary>
        private string printEncounterFormsOrderByColumn = "";

        #endregion

        #region Controls
        private PanelSwitchable _panels;
        private Panel _step1Panel;
        private Panel _step2Panel;
        private Panel _step3Panel;
        private AppointmentPrintingWizardStep1Control _step1;
        private WizardStepWait _step2;
        private AppointmentPrintingWizardStep3General _step3;
        private Button _actionButton;
        #endregion

        #region Controllers
        /// <summary>
        /// Created in the constructor before any step can start printing. Its two events feed the
        /// step 2 progress display.
        /// </summary>
        private PrintingFormController _printingController;
        #endregion

        #region Delegates
        private delegate void PrintAppointmentsDelegate();
        #endregion

        #region Constructors and Overrides

        /// <summary>
        /// Panels are added in step order because StateToStep2 and StateToStep3 select them by
        /// index 1 and 2.
        /// </summary>
        public AppointmentPrintingWizardTask(GeneralParameters parameters)
        {
            _parameters = parameters;
            // Throws when PracticeID is missing, so the wizard cannot be built without a practice.
            HandleParameters(parameters);
            TitleTaskName = _WizardTitle;

            _panels = new PanelSwitchable();
            _panels.Dock = DockStyle.Fill;
            _wizard.CenterControl = _panels;


            _step1Panel = new Panel();
            _step1Panel.Dock = DockStyle.Fill;
            _step1Panel.Font = Control.DefaultFont;
            _panels.AddTab("Step 1", _step1Panel);

            _step2Panel = new Panel();
            _step2Panel.Dock = DockStyle.Fill;
            _panels.AddTab("Step 2", _step2Panel);

            _step3Panel = new Panel();
            _step3Panel.Dock = DockStyle.Fill;
            _panels.AddTab("Step 3", _step3Panel);

            // Must follow the panel setup, since each step control is added to its panel.
            InitControls();

            _actionButton = new Button();
            _actionButton.Text = _WizardTitle;
            _actionButton.Click += new EventHandler(Event_ActionButtonClicked);
            _wizard.AddButton(_actionButton);
            AddButtons(WizardButtons.Cancel);

            // Subscribed here so that events raised during PrintDocumentBatch update the wait
            // page.
            _printingController = new PrintingFormController(BusinessRuleFormType.AppointmentDocument, Control);
            _printingController.DocumentPrinting += new DocumentPrintingEventHandler(Event_PrintingController_DocumentPrinting);
            _printingController.FormPrinting += new FormPrintingEventHandler(Event_PrintingController_FormPrinting);

            // Without a supplied table, a fresh one-row table is built and step 1 is shown. A
            // supplied table from the calendar menu skips step 1 and provider validation and
            // starts printing at once.
            if (!_parametersPreloaded)
            {
                _printingParameters = CreateAppointmentDocumentBatchParameter();
                StateToStep1();
            }
            else if (_fromCalendarContextMenu)
            {
                StateToStep2();
            }
            else if (ValidateProviderEncounterForms())
            {
                StateToStep2();
            }
        }

        /// <summary>
        /// Checks for provider(s) with no encounter forms
        /// </summary>
        private bool ValidateProviderEncounterForms()
        {
            // Returns true only when every listed provider is answered No. Yes opens that
            // provider's detail modally and stops printing. Cancel, a failed response, an empty
            // parameter table or an exception also return false.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();

                // exit if there are no appointments
                if (_printingParameters == null || _printingParameters.Rows.Count == 0)       
                {
                    return false;
                }

                //get list of doctors with appointments and no encounter forms        
                DataSet data;
                // The broker works out from the parameter table which providers have matching
                // appointments but no default encounter form.
                QueryServiceResponse response = broker.GetProvidersWithoutEncounterForms(_printingParameters);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }
                data = response.Data;

                // for every such provider ask the user if they want to open the Provider Detail view
                DataTable doctors = data.Tables[0];
                foreach (DataRow doctor in doctors.Rows)
                {
                    // create user warning
                    string fName = (string)doctor["FirstName"];
                    string lName = (string)doctor["LastName"];
                    object tempdegree = doctor["Degree"];
                    // Degree may be DBNull, which becomes an empty string, so the name reads
                    // "'Last, First '" with a trailing space.
                    string degree = (tempdegree == System.DBNull.Value) ? "" : (string)tempdegree;
                    int doctorID = (int)doctor["DoctorID"];
                    string warningMsg = _ProviderWithNoEncounterWarning1 +
                                       "'" + lName + ", " + fName +
                                            " " + degree + "'" +
                                            _ProviderWithNoEncounterWarning2;

                    // ask the user whether they want to switch to the Provider Detail
                    DialogResult dr = MessageBoxHelper.ShowMessage(warningMsg, MessageBoxIcon.Question, MessageBoxButtons.YesNoCancel);
                    if (dr == DialogResult.Yes)
                    {
                        TaskRequest request = new TaskRequest();
                        request.TaskName = "Provider Detail";
                        request.RequestMode = RequestMode.Modal;
                        request.Parameters = new SimpleDetailParameters(doctorID, true);
                        OnSwitchTo(request);
                        return false;
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
                return false;
            }
            finally
            {
                // Runs on every return path, including the early returns inside the loop, so the
                // wait cursor is always reset.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reads the practice ID and an optional prebuilt parameter table, then chooses the default
        /// form order: the last-name option wins when both option keys exist, the time option is
        /// next, and a disabled order feature clears the choice.
        /// </summary>
        private void HandleParameters(GeneralParameters parameters)
        {
            if (parameters.ContainsKey("PracticeID"))
                _practiceID = (int)parameters["PracticeID"];
            else
                throw new ApplicationException("PracticeID needs to be populated for the Appointment Printing Wizard");

            if (parameters.ContainsKey("Parameters"))
            {
                // Any supplied table marks the parameters as preloaded and the call as coming from
                // the calendar menu.
                _printingParameters = (DataTable)parameters["Parameters"];
                _parametersPreloaded = true;
                _fromCalendarContextMenu = true;
            }

            // Algorithm to set default Encounter Forms Order
            // 1. If BO doesn't support the feature, then empty string.
            if (_parameters.Parameters.ContainsKey("PrintEncounterFormsByLastName"))
                printEncounterFormsOrderByColumn = "PrintEncounterFormsByLastName";
            else
            {
                if (_parameters.Parameters.ContainsKey("PrintEncounterFormsByTime"))
                    printEncounterFormsOrderByColumn = "PrintEncounterFormsByTime";
                
                /* In the following cases it will bring Time selected by default*/
                /* 2. In case of User setting as Last Name but not supported by the BO.
                 * 3. Any other cases where the user setting doesn't match with any column sent by the Practice.*/
            }
            // Runs after the key checks, so when the feature is off the order is empty even if
            // both option keys are present.
            if (!PracticeController.AppointmentEncounterPrintOrderFeatureEnabled)
                printEncounterFormsOrderByColumn = "";
        }

        /// <summary>
        /// Creates the three step controls and docks each into the panel built for it in the
        /// constructor.
        /// </summary>
        private void InitControls()
        {

            _step1 = new AppointmentPrintingWizardStep1Control();
            _step1.Dock = DockStyle.Fill;
            _step1.AppointmentInstructionBackColor = Norvavo.Windows.UI.Controllers.AppearanceManager.Colors["framework.window.background"];
            _step1Panel.Controls.Add(_step1);

            _step2 = new WizardStepWait();
            _step2.Dock = DockStyle.Fill;
            _step2Panel.Controls.Add(_step2);

            _step3 = new AppointmentPrintingWizardStep3General();
            _step3.Dock = DockStyle.Fill;
            _step3Panel.Controls.Add(_step3);
        }

        /// <summary>
        /// Disposal and base unload happen only once the wizard is already cancelled or has reached
        /// step 3. An earlier call only sets _cancelled and, in step 2, asks the printing
        /// controller to stop.
        /// </summary>
        protected override void OnUnload()
        {
            if (_cancelled || _step == 3)
            {
                _step1.Dispose();
                _step2.Dispose();
                _step3.Dispose();

                base.OnUnload();
                return;
            }
            else
            {
                _cancelled = true;
                if (_step == 2)
                {
                    CancelStep2();
                    return;
                }
            }
        }
        /// <summary>
        /// Called when Cancel Operation requested
        /// </summary>
        /// <remarks>
        /// If in step1 then proceed with standard cancel, else if in step2 cancel printing
        /// </remarks>        
        protected override void OnCancelClicked()
        {
            // Set before branching so that the worker and StateToStep3 see the cancellation. A
            // click in step 3 only sets the flag.
            _cancelled = true;
            if (_step == 1)
                base.OnCancelClicked();
            else if (_step == 2)
                CancelStep2();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// When the order feature is on, the step 1 choice replaces the default from
        /// HandleParameters. Only step 1 is handled, so clicks in later steps do nothing.
        /// </summary>
        private void Event_ActionButtonClicked(object sender, EventArgs e)
        {
            if (PracticeController.AppointmentEncounterPrintOrderFeatureEnabled)
                printEncounterFormsOrderByColumn = _step1.EncounterOrderName;

            switch (_step)
            {
                case 1:
                    {
                        // Patient and provider choices are written into row 0 before validation,
                        // so the broker's provider check sees the same filters that printing will
                        // use.
                        UpdateBatchParameters();
                        bool isValid = ValidateBatchParameters();
                        if (isValid && _fromCalendarContextMenu)
                        {
                            StateToStep2();
                        }
                        else if (isValid && ValidateProviderEncounterForms())
                        {
                            StateToStep2();
                        }
                        else if (!isValid)
                        {
                            // Also shown when either date is empty, because
                            // ValidateBatchParameters returns false in that case too.
                            MessageBox.Show("Start Date needs to be before the End Date", Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
                        }
                        break;
                    }
            }
        }

        #endregion

        #region Step1
        /// <summary>
        /// Wires the patient and provider buttons and binds step 1 to the parameter row and the
        /// lookup lists. The service-location and payer-scenario lookups pass null on to
        /// AddNoneRecord when their broker call fails.
        /// </summary>
        private void StateToStep1()
        {
            _step1.ShowPatientDetail += new EventHandler(Event_Detail_ShowPatientDetail);
            _step1.PatientDelete += new EventHandler(Event_Detail_PatientDelete);
            _step1.ShowPatientSelect += new EventHandler(Event_Detail_ShowPatientSelect);
            _step1.ShowProviderDetail += new EventHandler(Event_Detail_ShowProviderDetail);
            _step1.ProviderDelete += new EventHandler(Event_Detail_ProviderDelete);
            _step1.ShowProviderSelect += new EventHandler(Event_Detail_ShowProviderSelect);

            _step1.ParametersDataSource = _printingParameters.DefaultView;

            _step1.ServiceLocationsDataSource = DataHelper.AddNoneRecord(GetServiceLocationData(), "Name", "ServiceLocationID", "All Service Locations");
            _step1.PayerScenariosDataSource = DataHelper.AddNoneRecord(GetPayerScenarioData(), "Description", "Code", "All Payer Scenarios");
            // GetEncounterFormsOrderData supplies only the Time option; "Last Name" is the label
            // given to the extra record that AddNoneRecord adds.
            _step1.EncounterFormsOrderDataSource = DataHelper.AddNoneRecord(GetEncounterFormsOrderData(), "EncounterOrderDisplayName", "EncounterOrderName", "Last Name");
            _step1.PatientName = _AllPatients;
            _step1.ProviderName = _AllProviders;

        }

        private DataTable GetEncounterFormsOrderData()
        {
            return new DataTable()
            {
                Columns = 
                { 
                    { "EncounterOrderDisplayName", typeof(string) }, 
                    { "EncounterOrderName", typeof(string) } 
                },
                Rows = 
                {
                    { 
                        "Time", "PrintEncounterFormsByTime"
                    }
                }
            };
        }

        /// <summary>
        /// A provider ID above zero selects a Doctor resource. Otherwise both resource columns are
        /// -1, the same value the founding row uses when no provider is chosen. Example: ProviderID
        /// 12 gives the Doctor type ID and ResourceID 12.
        /// </summary>
        private void UpdateBatchParameters()
        {
            DataRow batchParameter = _printingParameters.Rows[0];
            batchParameter["PatientID"] = _step1.PatientID;

            if (_step1.ProviderID > 0)
            {
                batchParameter["AppointmentResourceTypeID"] = (int)AppointmentResourceType.Doctor;
                batchParameter["ResourceID"] = _step1.ProviderID;
            }
            else
            {
                batchParameter["AppointmentResourceTypeID"] = -1;
                batchParameter["ResourceID"] = -1;
            }
        }

        /// <summary>
        /// Valid only when both dates are set and the start is not after the end. Equal dates pass,
        /// as with the default of today for both.
        /// </summary>
        private bool ValidateBatchParameters()
        {
            DataRow batchParameters = _printingParameters.Rows[0];
            if (batchParameters["StartDate"] != DBNull.Value && batchParameters["EndDate"] != DBNull.Value)
            {
                if (Convert.ToDateTime(batchParameters["StartDate"]) <= Convert.ToDateTime(batchParameters["EndDate"]))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        #region Patient Selection/Deletion

        /// <summary>
        /// Detail is opened only for a chosen patient (ID above zero), and its result refreshes the
        /// shown name.
        /// </summary>
        private void Event_Detail_ShowPatientDetail(object sender, EventArgs e)
        {
            if (_step1.PatientID > 0)
            {
                // Show patient
                TaskRequest request = new TaskRequest();
                request.TaskName = "Patient Detail";
                request.RequestMode = RequestMode.Modal;
                request.Parameters = new SimpleDetailParameters(_step1.PatientID, true);
                request.ResultHandler = new TaskResultHandler(Event_Detail_PatientDetailResult);
                OnSwitchTo(request);
            }
        }

        private void Event_Detail_PatientDetailResult(object sender, ResultEventArgs e)
        {
            UpdatePatientName(e.ResultObject);
        }

        private void Event_Detail_PatientDelete(object sender, EventArgs e)
        {
            _step1.PatientID = -1;
            _step1.PatientName = _AllPatients;
        }

        /// <summary>
        /// Opens the patient selector. When the switch succeeds, this task stays blocked with a
        /// reason until Event_Detail_PatientSelectResult clears the flag.
        /// </summary>
        private void Event_Detail_ShowPatientSelect(object sender, EventArgs e)
        {
            // define task request
            TaskRequest request = new TaskRequest();
            request.TaskName = "Patient Selector";
            request.RequestMode = RequestMode.Select;
            request.Parameters = new SelectorParameters(TaskName, -1);
            request.ResultHandler = new TaskResultHandler(Event_Detail_PatientSelectResult);

            // switch to the patient selector
            bool success = OnSwitchTo(request);

            // Blocked pass on to patient selector
            if (success)
            {
                // Take blocked state
                Blocked = true;
                BlockReason = "Please finish selecting a Patient";
                BlockTask = request.RunningTask;
            }
        }

        private void Event_Detail_PatientSelectResult(object sender, ResultEventArgs e)
        {
            Blocked = false;
            UpdatePatientName(e.ResultObject);
        }

        /// <summary>
        /// The cast happens before the Success check, so any result must be a
        /// DataRowViewResultObject. An unsuccessful result leaves the current patient unchanged.
        /// </summary>
        private void UpdatePatientName(ResultObject result)
        {
            DataRowViewResultObject rowViewResultObject = (DataRowViewResultObject)result;
            if (result.Success)
            {
                // The selector's table may lack a "Name" column, so a computed one is added before
                // it is read.
                EnsureNameAvailable(rowViewResultObject.DataRowView.DataView);

                // update patient
                _step1.PatientID = (int)rowViewResultObject.DataRowView["PatientID"];
                _step1.PatientName = rowViewResultObject.DataRowView["Name"].ToString();
            }
        }

        /// <summary>
        /// Adds the "Name" column built from DataHelper.NameExpression to the table behind the view
        /// only when the column is missing, so repeated selections do not add it twice.
        /// </summary>
        private void EnsureNameAvailable(DataView view)
        {
            DataTable table = view.Table;
            if (!table.Columns.Contains("Name"))
            {
                table.Columns.Add("Name", typeof(string), DataHelper.NameExpression);
            }
        }

        #endregion

        #region Service Provider Selection/Deletion

        /// <summary>
        /// Opens provider detail only for a chosen provider; its result refreshes the shown name
        /// through UpdateProviderName.
        /// </summary>
        private void Event_Detail_ShowProviderDetail(object sender, EventArgs e)
        {
            if (_step1.ProviderID > 0)
            {
                // Show provider
                TaskRequest request = new TaskRequest();
                request.TaskName = "Provider Detail";
                request.RequestMode = RequestMode.Modal;
                request.Parameters = new SimpleDetailParameters(_step1.ProviderID, true);
                request.ResultHandler = new TaskResultHandler(Event_Detail_ProviderDetailResult);
                OnSwitchTo(request);
            }
        }

        private void Event_Detail_ProviderDetailResult(object sender, ResultEventArgs e)
        {
            UpdateProviderName(e.ResultObject);
        }

        private void Event_Detail_ProviderDelete(object sender, EventArgs e)
        {
            _step1.ProviderID = -1;
            _step1.ProviderName = _AllProviders;
        }

        /// <summary>
        /// The provider selector is limited to active providers, and this task stays blocked until
        /// Event_Detail_ProviderSelectResult runs.
        /// </summary>
        private void Event_Detail_ShowProviderSelect(object sender, EventArgs e)
        {
            // define task request
            TaskRequest request = new TaskRequest();
            request.TaskName = "Provider Selector";
            request.RequestMode = RequestMode.Select;
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("ActiveFilterType", ActiveFilterType.ActiveOnly);
            request.Parameters = parameters;
            request.ResultHandler = new TaskResultHandler(Event_Detail_ProviderSelectResult);

            // switch to the provider/resource selector
            bool success = OnSwitchTo(request);

            // Blocked pass on to provider/resource selector
            if (success)
            {
                // Take blocked state
                Blocked = true;
                BlockReason = "Please finish selecting a Provider";
                BlockTask = request.RunningTask;
            }
        }

        private void Event_Detail_ProviderSelectResult(object sender, ResultEventArgs e)
        {
            Blocked = false;
            UpdateProviderName(e.ResultObject);
        }

        /// <summary>
        /// Takes the ID from DoctorID and the label from DisplayDoctorName. An unsuccessful result
        /// keeps the earlier provider.
        /// </summary>
        private void UpdateProviderName(ResultObject result)
        {
            DataRowViewResultObject rowViewResultObject = (DataRowViewResultObject)result;
            if (result.Success)
            {
                _step1.ProviderID = (int)rowViewResultObject.DataRowView["DoctorID"];
                _step1.ProviderName = rowViewResultObject.DataRowView["DisplayDoctorName"].ToString();
            }
        }

        #endregion

        #endregion

        #region Step2
        /// <summary>
        /// Switches to the progress page with only Cancel available, starting the bar at 10
        /// percent, then hands the printing work to a thread-pool thread and returns at once to the
        /// UI loop.
        /// </summary>
        private void StateToStep2()
        {
            RemoveAllButtons();
            if (_cancelled)
                Close();

            AddButtons(WizardButtons.Cancel);
            _panels.SelectedIndex = 1;
            _step = 2;
            SetTitle(Title);
            _wizard.Refresh();
            _step2.ProgressVisible = true;

            UpdateProgressAnalyzingAppointments();
            // Fire printing thread: a queued work item carries the call context's signed-in
            // session to the pool thread (a delegate's BeginInvoke does not under Mono).
            PrintAppointmentsDelegate printDelegate = new PrintAppointmentsDelegate(PrintAppointments);
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                printDelegate();
                ExecutePrintAppointmentsFinished();
            });
            return;
        }

        /// <summary>
        /// Runs on the worker thread. A batch ID of zero or less, or a cancellation during batch
        /// creation, marks the wizard cancelled so that StateToStep3 closes it. The progress reset
        /// is marshalled to the UI thread.
        /// </summary>
        private void PrintAppointments()
        {
            _batchID = -1;
            _batchID = PrepareAppointmentPrintingBatch();
            if (_batchID > 0 && !_cancelled)
            {
                // During this call the controller raises the DocumentPrinting and FormPrinting
                // events that drive the progress display.
                _printingController.PrintDocumentBatch(_batchID, _practiceID, printEncounterFormsOrderByColumn);
            }
            else
            {
                _cancelled = true;
                _step2.Invoke(new MethodInvoker(UpdateProgressFinished));
            }
            return;
        }

        /// <summary>
        /// Runs on the worker thread once PrintAppointments is done (an exception from it stops it),
        /// and StateToStep3 is then run on the UI thread through the wizard's Invoke: step 3's page
        /// has no handle until shown, and Mono then runs the call on this thread.
        /// </summary>
        private void ExecutePrintAppointmentsFinished()
        {
            MethodInvoker mi = new MethodInvoker(StateToStep3);
            _wizard.Invoke(mi);
        }

        /// <summary>
        /// Flags the printing controller to stop and shows the "Cancelling..." state on the wait
        /// page through its Invoke.
        /// </summary>
        private void CancelStep2()
        {
            _printingController.Cancelled = true;
            MethodInvoker mi = new MethodInvoker(UpdateProgressCancelled);
            _step2.Invoke(mi);
        }

        #region UI Updating
        private void UpdateProgressAnalyzingAppointments()
        {
            _step2.Progress = 10 ;
            _step2.MessageLabel = _AnalyzingAppointments;
            _step2.MessageDetail = "";
        } 
        private void UpdateProgressFinished()
        {
            _step2.Progress = 100;
            _step2.MessageLabel = "";
            _step2.MessageDetail = "";
        }
        private void UpdateProgressCancelled()
        {
            _step2.Progress = 100;
            _step2.MessageLabel = _CancelPrinting;
            _step2.MessageDetail = "";
        }
        /// <summary>
        /// Maps progress from 10 to 100 percent, since 10 was already shown while the appointments
        /// were analysed. Example: document 3 of 10 gives d = 0.3, p = 10 + 27 = 37, a bar value of
        /// 37 and a label of 0.37 in percent format. A total of zero stays at 10.
        /// </summary>
        private void UpdateProgress()
        {
            // Calculate percentage completed
            var d = _totalDocuments > 0 ? (double)_currentDocument / _totalDocuments : 0;
           
            // add starting progress offset
            double c = 10;
            double p = c + d * 90;
            
            double p2 = p / 100 ;
            
            _step2.MessageLabel = string.Format(_ProgressFormat, _currentDocument, _totalDocuments, p2.ToString("P"));
            _step2.Progress = (int)p;
        }
        private void UpdateFormProgress()
        {
            _step2.MessageDetail = string.Format(_CurrentFormFormat, _startDateString, _endDateString, _patientName, _providerName, _serviceLocationName, _formName);
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Stores the controller's document counters and recomputes the bar and the label.
        /// </summary>
        private void Event_PrintingController_DocumentPrinting(object sender, DocumentPrintingEventArgs e)
        {
            _currentDocument = e.CurrentDocument;
            _totalDocuments = e.TotalDocuments;
            UpdateProgress();
        }

        private void Event_PrintingController_FormPrinting(object sender, FormPrintingEventArgs e)
        {
            // The details are expected to be appointment details. Each field is stored before the
            // detail text is rebuilt, so the text shows one complete form.
            FormPrintingEventAppointmentDetails appointment = e.Details as FormPrintingEventAppointmentDetails;
            _startDateString = appointment.StartDate.ToString(_DateFormat);
            _endDateString = appointment.EndDate.ToString(_DateFormat);
            _patientName = appointment.Patient;
            _providerName = appointment.ProviderName;
            _serviceLocationName = appointment.ServiceLocation;
            _formName = e.Form;
            UpdateFormProgress();
        }
        #endregion
        #endregion

        #region Step3
        /// <summary>
        /// Runs on the UI thread after printing returns. The buttons are replaced by Finish,
        /// labelled OK. A cancelled run closes the wizard instead of showing the confirmation page.
        /// </summary>
        private void StateToStep3()
        {
            _step = 3;
            RemoveAllButtons();
            AddButtons(WizardButtons.Finish);
            _finishButton.Text = "OK";
            
            if (_cancelled)
            {
                Close();
                return;
            }

            _panels.SelectedIndex = 2;
            SetTitle(Title);
        }

        protected override void OnFinishClicked()
        {
            // The result is true only when the user confirms that the appointments were printed
            // and a batch was actually created.
            if (_step3.AppointmentsPrinted.Checked && _batchID > 0)
            {
                _result = true;
            }
            base.OnFinishClicked();
        }
        #endregion


        #region CRUD Actions

        /// <summary>
        /// Returns the broker's SERVICELOCATIONS table, or null after a failed response or an
        /// exception. The error is reported in either case.
        /// </summary>
        private DataTable GetServiceLocationData()
        {
            DataTable serviceLocations = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response;
                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                response = broker.GetServiceLocations(_practiceID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                serviceLocations = response.Data.Tables["SERVICELOCATIONS"];
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return serviceLocations;
        }

        /// <summary>
        /// Returns the PAYERSCENARIOS table from the general broker, or null after a failed
        /// response or an exception.
        /// </summary>
        private DataTable GetPayerScenarioData()
        {
            DataTable payerScenarios = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response;
                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                response = broker.GetPayerScenarios();

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                payerScenarios = response.Data.Tables["PAYERSCENARIOS"];

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return payerScenarios;
        }

        #region Printing
        /// <summary>
        /// Called from the worker thread. The broker builds the batch from the parameter table and
        /// the current local time zone and returns the generated ID. A failure or exception is
        /// reported and returns -1.
        /// </summary>
        private int PrepareAppointmentPrintingBatch()
        {
            int batchID = -1;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
                UpdateServiceResponse response = broker.CreateAppointmentBatch(_printingParameters, TimeZone.CurrentTimeZone);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
                else
                {
                    batchID = response.GeneratedID;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return batchID;
        }

        #region Parameters

        /// <summary>
        /// Builds the eleven-column parameter table with one founding row. Only PracticeID,
        /// PatientID, ResourceID and both dates are set, and the other columns stay DBNull.
        /// UpdateBatchParameters and ValidateBatchParameters both depend on this row being Rows[0].
        /// </summary>
        private DataTable CreateAppointmentDocumentBatchParameter()
        {
            // Add columns to the appointment printing parameter table
            DataTable appointmentPrintingTable = new DataTable();
            appointmentPrintingTable.Columns.Add("PracticeID", typeof(Int32));
            appointmentPrintingTable.Columns.Add("PatientID", typeof(Int32));
            appointmentPrintingTable.Columns.Add("AppointmentResourceTypeID", typeof(Int32));
            appointmentPrintingTable.Columns.Add("ResourceID", typeof(Int32));
            appointmentPrintingTable.Columns.Add("ServiceLocationID", typeof(Int32));
            appointmentPrintingTable.Columns.Add("StartDate", typeof(DateTime));
            appointmentPrintingTable.Columns.Add("EndDate", typeof(DateTime));
            appointmentPrintingTable.Columns.Add("PayerScenarioID", typeof(Int32));
            appointmentPrintingTable.Columns.Add("AppointmentID", typeof(Int32));
            appointmentPrintingTable.Columns.Add("UniqueID", typeof(String));
            appointmentPrintingTable.Columns.Add("EncounterTemplateID", typeof(Int32));

            // Populate appointment printing table with one founding row
            DataRow appointmentPrintingRow = appointmentPrintingTable.NewRow();
            appointmentPrintingRow["PracticeID"] = _practiceID;
            appointmentPrintingRow["ResourceID"] = -1; // Default and don't show 'All Providers'
            appointmentPrintingRow["PatientID"] = -1;
            // Both dates default to today, which passes ValidateBatchParameters because equal
            // dates are allowed.
            appointmentPrintingRow["StartDate"] = DateTime.Today;
            appointmentPrintingRow["EndDate"] = DateTime.Today;
            appointmentPrintingTable.Rows.Add(appointmentPrintingRow);

            return appointmentPrintingTable;
        }
        #endregion

        #endregion

        #endregion
    }

}
