/*
 * Runs a three-step claim processing wizard on three switchable panels. Step 1 collects filters: a
 * date range, a patient, an insurance company, a payer scenario and a claim type. Step 2 runs the
 * subclass's ProcessClaims on a thread-pool thread while a progress page is shown, and step 3
 * shows the result along with a grid of the documents that failed. Subclasses provide the claim
 * count message, the processing and the cancellation behaviour. They must also supply the state
 * this base class reads but never assigns: progress counters, _printingErrors and _batchID. The
 * _cancelled flag is shared by the cancel and unload paths and by the transitions into steps 2 and
 * 3, and it is read on both the UI thread and the worker thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    public abstract class ClaimProcessingWizardBaseTask : BaseWizardTaskController
    {
        // labels :: GENERAL
        private const string _Validation_DateRangeError = "Start Date needs to be less than the End Date.";

        private const string _AllInsuranceCompanies = "All Insurance Companies";
        private const string _AllPatients = "All Patients";

        // labels :: STEP 2
        private const string _AnalyzingClaims = "Analyzing claims...";
        /// <summary>
        /// Format for the step 2 progress label; UpdateProgress passes it {0} = items done, {1} =
        /// total items and {2} = the overall percentage text.
        /// </summary>
        protected readonly string _ProgressFormat;
        protected readonly string _CurrentFormFormat;
        private const string _CancelPrinting = "Cancelling...";

        /// <summary>
        /// Set by OnCancelClicked or OnUnload (possibly while ProcessClaims is still running on the
        /// worker thread) and checked by StateToStep2 and StateToStep3 to decide whether to close
        /// instead of moving on.
        /// </summary>
        protected bool _cancelled;
        /// <summary>
        /// Count of items processed so far, kept current by the subclass during ProcessClaims and
        /// read only by UpdateProgress.
        /// </summary>
        protected int _percentageCurrent;
        /// <summary>
        /// Total number of items to process; a value of zero or less makes UpdateProgress show only
        /// the initial 10%.
        /// </summary>
        protected int _percentageTotal;

        // main panel to switch
        private PanelSwitchable _panels;
        // containers for wizard step controls
        private Panel _step1Panel;
        private Panel _step2Panel;
        private Panel _step3Panel;
        // wizard step controls
        protected ClaimPrintingWizardStep1Control _step1;
        protected WizardStepWait _step2;
        protected ClaimPrintingWizardStep3General _step3;
        // custom action button
        private Button _actionButton;

        // step 2 details
        protected int _practiceID = -1;

        /// <summary>
        /// Selected patient filter; -1 means "All Patients", which is why the detail handler only
        /// opens a record when this is above zero.
        /// </summary>
        protected int _patientID = -1;
        /// <summary>
        /// Selected insurance company filter; -1 means "All Insurance Companies", and it is reset
        /// to -1 by the delete handler.
        /// </summary>
        protected int _insuranceID = -1;
        /// <summary>
        /// Copied from step 1 whenever the payer scenario changes; this class never reads it, so it
        /// is there for subclasses.
        /// </summary>
        protected int _payerScenarioID = -1;
        /// <summary>
        /// Copied from step 1 when the wizard starts and again on each ClaimTypeChanged event.
        /// </summary>
        protected int _claimType = -1;
        /// <summary>
        /// Failures keyed by document ID. StateToStep3 reads its Count, so a subclass must assign
        /// it before processing finishes.
        /// </summary>
        protected Dictionary<int, Exception> _printingErrors;
        /// <summary>
        /// Built from the keys of _printingErrors in StateToStep3 and then sent to the broker to
        /// fetch rows for the errors grid.
        /// </summary>
        protected List<int> _printingErrorsIDs;

        protected PrintDocumentBatchStatistics _printStatistics;

        /// <summary>
        /// Internal Batch ID
        ///   - Used to get DocumentPrintingDetails
        /// </summary>
        protected int _batchID = -1;

        abstract protected string GetClaimCountMessage();

        /// <summary>
        /// Executes the claim printing as a synchronous (single threaded) process
        ///   Updates UI controls such as Progress Bar with current processing info
        /// </summary>
        abstract protected void ProcessClaims();

        /// <summary>
        /// Updates the UI along with any other current batch cancellation details
        /// </summary>
        abstract protected void ProcessCancelled();


        /// <summary>
        /// Process Cancellation of the current batch - ie: stop processing and call DMS to stop processing
        ///   - This method can be called in a thread pool thread and the DMS will stop an
        ///   ongoing processing request because it is processed synchronously.
        /// </summary>
        abstract protected void CancelProcessing();



        #region Constructors and Initialization

        /// <summary>
        /// The setup order matters here. The panels must exist before InitControls adds the step
        /// controls to them, and the controls must exist before StateToStep1 hooks their events.
        /// </summary>
        public ClaimProcessingWizardBaseTask(int practiceID, string progressFormat, string currentFormFormat, string actionButtonText) 
            : base()
        {
            this._practiceID = practiceID;
            this._ProgressFormat = progressFormat;
            this._CurrentFormFormat = currentFormFormat;

            #region ---- PanelSwitchable ----

            // The tabs are added in step order, so index 0, 1 and 2 map to steps 1, 2 and 3;
            // StateToStep2 and StateToStep3 switch pages by those indexes.
            this._panels = new PanelSwitchable();
            this._panels.Dock = DockStyle.Fill;
            this._wizard.CenterControl = this._panels;

            // STEP 1 - container panel for step 1 wizard
            this._step1Panel = new Panel();
            this._step1Panel.Dock = DockStyle.Fill;
            this._step1Panel.Font = Control.DefaultFont;
            this._panels.AddTab("Step 1", this._step1Panel);

            // STEP 2 - container panel for step 2 wizard
            this._step2Panel = new Panel();
            this._step2Panel.Dock = DockStyle.Fill;
            this._panels.AddTab("Step 2", this._step2Panel);

            // STEP 3 - container panel for step 3 wizard
            this._step3Panel = new Panel();
            this._step3Panel.Dock = DockStyle.Fill;
            this._panels.AddTab("Step 3", this._step3Panel);

            #endregion

            #region ---- Controls ----

            this.InitControls();

            #endregion

            // assign custom action button functionality
            this._actionButton = new Button();
            // The action button is the only forward control. Its handler acts only in step 1,
            // validating the filters and then starting processing.
            this._actionButton.Text = actionButtonText;
            this._actionButton.Click += new EventHandler(this.Event_ActionButtonClicked);
            this._wizard.AddButton(this._actionButton);

            // Add cancel button ONLY - other buttons managed internally
            AddButtons(WizardButtons.Cancel);

            // setup step 1
            this.StateToStep1();
        }

        /// <summary>
        /// Builds the three step controls and docks each one into its own container panel; called
        /// once, from the constructor.
        /// </summary>
        private void InitControls()
        {
            #region ---- Step 1 ----

            // create the control
            this._step1 = new ClaimPrintingWizardStep1Control(this._practiceID);
            this._step1.Dock = DockStyle.Fill;
            // Step 1 needs the practice ID at construction time, so _practiceID must already be
            // set before InitControls runs.
            this._step1.ClaimCountMessageBackColor = AppearanceManager.Colors["framework.window.background"];
            // add the control to it's container panel
            this._step1Panel.Controls.Add(this._step1);

            #endregion

            #region ---- Step 2 ----

            // create the control
            this._step2 = new WizardStepWait();
            this._step2.Dock = DockStyle.Fill;
            // add the control to it's container panel
            this._step2Panel.Controls.Add(this._step2);

            #endregion

            #region ---- Step 3 ----

            // create the control
            this._step3 = new ClaimPrintingWizardStep3General();
            this._step3.Dock = DockStyle.Fill;
            // add the control to it's container panel
            this._step3Panel.Controls.Add(this._step3);

            #endregion
        }

        /// <summary>
        /// Loads an embedded XML resource whose name is the given type's namespace plus ".Data."
        /// plus the file name. Because callers pass this.GetType(), a subclass in a different
        /// namespace changes the resource name that is looked up.
        /// </summary>
        static private XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            // If no resource matches the name, GetManifestResourceStream returns null and the
            // reader cannot load the document.
            XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            return document;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Returns false when the start date is later than the end date. If either date is empty,
        /// no range check is made and the data passes.
        /// </summary>
        private bool ValidateStep1Data(out ArrayList errorMessages)
        {
            ArrayList messages = new ArrayList();

            if ((_step1.StartDate != null) && (_step1.EndDate != null))
            {
                DateTime start = _step1.StartDate.Value;
                DateTime end = _step1.EndDate.Value;

                // For example, a start one day after the end adds the message and the method
                // returns false; equal dates pass.
                if (start > end)
                {
                    messages.Add(_Validation_DateRangeError);
                }
            }

            errorMessages = messages;

            if (messages.Count > 0)
            {
                return false;
            }

            return true;
        }

        #endregion


        #region Closing

        /// <summary>
        /// Handle cleanup when task is actually unloaded.
        /// </summary>
        protected override void OnUnload()
        {
            // Cleanup happens only once the wizard is finished or already cancelled. Otherwise
            // this call just marks the wizard cancelled and, in step 2, stops the work;
            // base.OnUnload is not reached on that path.
            if (this._cancelled || this._step == 3)
            {
                this._step1.Dispose();
                this._step2.Dispose();
                this._step3.Dispose();

                base.OnUnload();
            }
            else
            {
                this._cancelled = true;
                // In step 1 nothing is running yet, so setting the flag is all that is needed.
                if (this._step == 2)
                {
                    this.CancelStep2();
                }
            }
        }

        protected override void OnCancelClicked()
        {
            // The flag is set first so that, once the worker finishes, StateToStep3 sees the
            // cancellation and closes the wizard instead of showing results.
            this._cancelled = true;

            // Step 1 closes straight away through the base class. Step 2 asks the subclass to stop
            // processing. In step 3, only the flag is set.
            if (this._step == 1)
            {
                base.OnCancelClicked();
            }
            else if (this._step == 2)
            {
                this.CancelStep2();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only step 1 has an action. In later steps the button click is ignored because processing
        /// is already running or done.
        /// </summary>
        private void Event_ActionButtonClicked(object sender, EventArgs e)
        {
            ArrayList messages;

            switch (_step)
            {
                case 1:
                    {
                        if (this.ValidateStep1Data(out messages))
                        {
                            this.StateToStep2();
                        }
                        else
                        {
                            // show validation message
                            this._step1.ErrorMessage = _Validation_DateRangeError;
                            this._step1.DisplayMessage = true;
                        }
                    }
                    break;
            }
        }
        #endregion

        #region State Management Methods

        /// <summary>
        /// Hooks the step 1 filter events, loads the payer scenario list with an added "All Payer
        /// Scenarios" entry, and sets the patient and insurance labels to their "All" values.
        /// </summary>
        protected virtual void StateToStep1()
        {
            #region ---- register events ----

            this._step1.ShowPatientDetail += new EventHandler(Event_Detail_ShowPatientDetail);
            this._step1.PatientDelete += new EventHandler(Event_Detail_PatientDelete);
            this._step1.ShowPatientSelect += new EventHandler(Event_Detail_ShowPatientSelect);
            this._step1.ShowInsuranceDetail += new EventHandler(Event_Detail_ShowInsuranceDetail);
            this._step1.InsuranceDelete += new EventHandler(Event_Detail_InsuranceDelete);
            this._step1.ShowInsuranceSelect += new EventHandler(Event_Detail_ShowInsuranceSelect);
            this._step1.PayerScenarioChanged += new EventHandler(Event_Detail_PayerScenarioChanged);
            this._step1.ClaimTypeChanged += new EventHandler(_step1_ClaimTypeChanged);

            #endregion

            #region ---- setup controls ----

            // GetPayerScenarioData returns null if the broker call fails or throws.
            this._step1.PayerScenariosDataSource = DataHelper.AddNoneRecord(this.GetPayerScenarioData(), "Description", "Code", "All Payer Scenarios");

            this._step1.ClaimCountMessage = this.GetClaimCountMessage();

            this._step1.PatientName = _AllPatients;
            this._step1.InsuranceName = _AllInsuranceCompanies;
            
            #endregion

            #region ---- establish defaults ----

            // The claim type is read once here because ClaimTypeChanged fires only on later
            // changes.
            _claimType = this._step1.ClaimType;

            #endregion
        }

        void _step1_ClaimTypeChanged(object sender, EventArgs e)
        {
            _claimType = _step1.ClaimType;
        }

        /// <summary>
        /// Opens the patient record in a modal task only when a specific patient is selected; with
        /// "All Patients" (-1), nothing happens.
        /// </summary>
        private void Event_Detail_ShowPatientDetail(object sender, EventArgs e)
        {
            if (_patientID > 0)
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = "Patient Detail";
                request.RequestMode = RequestMode.MdiModal;
                request.Parameters = new SimpleDetailParameters(_patientID, true);
                request.ResultHandler = new TaskResultHandler(Event_Detail_PatientDetailResult);

                this.OnSwitchTo(request);
            }
        }

        private void Event_Detail_PatientDetailResult(object sender, ResultEventArgs e)
        {
            this.UpdatePatientName(e.ResultObject);
        }

        private void Event_Detail_PatientDelete(object sender, EventArgs e)
        {
            this._patientID = -1;
            this._step1.PatientName = _AllPatients;
        }

        /// <summary>
        /// Opens the patient selector, passing this task's name; the chosen row comes back through
        /// Event_Detail_PatientSelectResult.
        /// </summary>
        private void Event_Detail_ShowPatientSelect(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Patient Selector";
            request.RequestMode = RequestMode.MdiModal;
            request.Parameters = new SelectorParameters(this.TaskName, -1);
            request.ResultHandler = new TaskResultHandler(Event_Detail_PatientSelectResult);

            this.OnSwitchTo(request);
        }

        private void Event_Detail_PatientSelectResult(object sender, ResultEventArgs e)
        {
            this.UpdatePatientName(e.ResultObject);
        }

        /// <summary>
        /// Shared by the detail and selector results. On success it stores the PatientID and shows
        /// the name; an unsuccessful result leaves the current filter unchanged.
        /// </summary>
        private void UpdatePatientName(ResultObject result)
        {
            // The cast happens before the Success check, so the result object must be a
            // DataRowViewResultObject even when it reports failure.
            DataRowViewResultObject patientResult = (DataRowViewResultObject)result;
            if (result.Success == true)
            {
                this.EnsureNameAvailable(patientResult.DataRowView.DataView);
                this._patientID = (int)patientResult.DataRowView["PatientID"];
                this._step1.PatientName = patientResult.DataRowView["Name"].ToString();
            }
        }

        /// <summary>
        /// The returned row may not include a Name column. In that case one is added as a computed
        /// column using DataHelper.NameExpression, so that the row's "Name" lookup works.
        /// </summary>
        private void EnsureNameAvailable(DataView view)
        {
            DataTable table = view.Table;
            if (!table.Columns.Contains("Name"))
            {
                table.Columns.Add("Name", typeof(string), DataHelper.NameExpression);
            }
        }

        /// <summary>
        /// Opens the insurance company record in a modal task only when a specific company is
        /// selected.
        /// </summary>
        private void Event_Detail_ShowInsuranceDetail(object sender, EventArgs e)
        {
            if (_insuranceID > 0)
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = "Insurance Company Detail";
                request.RequestMode = RequestMode.MdiModal;
                request.Parameters = new SimpleDetailParameters(this._insuranceID, true);
                request.ResultHandler = new TaskResultHandler(Event_Detail_InsuranceDetailResult);

                this.OnSwitchTo(request);
            }
        }

        private void Event_Detail_InsuranceDetailResult(object sender, ResultEventArgs e)
        {
            this.UpdateInsuranceName(e.ResultObject);
        }

        private void Event_Detail_InsuranceDelete(object sender, EventArgs e)
        {
            this._insuranceID = -1;
            this._step1.InsuranceName = _AllInsuranceCompanies;
        }

        private void Event_Detail_ShowInsuranceSelect(object sender, EventArgs e)
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Insurance Company Selector";
            request.RequestMode = RequestMode.MdiModal;
            request.Parameters = new SelectorParameters(this.TaskName, -1);
            request.ResultHandler = new TaskResultHandler(Event_Detail_InsuranceSelectResult);

            this.OnSwitchTo(request);
        }

        private void Event_Detail_InsuranceSelectResult(object sender, ResultEventArgs e)
        {
            this.UpdateInsuranceName(e.ResultObject);
        }

        /// <summary>
        /// On success it stores the InsuranceCompanyID and shows the company name; a failed result
        /// keeps the previous selection.
        /// </summary>
        private void UpdateInsuranceName(ResultObject result)
        {
            DataRowViewResultObject insuranceResult = (DataRowViewResultObject)result;
            if (result.Success == true)
            {
                this._insuranceID = (int)insuranceResult.DataRowView["InsuranceCompanyID"];
                this._step1.InsuranceName = insuranceResult.DataRowView["InsuranceCompanyName"].ToString();
            }
        }

        private void Event_Detail_PayerScenarioChanged(object sender, EventArgs e)
        {
            this._payerScenarioID = this._step1.PayerScenarioID;
        }

        /// <summary>
        /// Switches to the progress page, sets the bar to 10% with the analyzing message, and then
        /// queues ProcessClaims and the finishing step on the thread pool.
        /// </summary>
        protected virtual void StateToStep2()
        {
            RemoveAllButtons();
            if (_cancelled)
            {
                base.Close();
            }
            // After clearing the wizard's buttons, only Cancel is put back, so the user cannot go
            // back or repeat the action while processing runs.
            AddButtons(WizardButtons.Cancel);

            #region ---- ui clean-up ----

            // Index 1 is the step 2 panel; _step must be 2 before any cancel arrives so that
            // OnCancelClicked and OnUnload call CancelStep2.
            this._panels.SelectedIndex = 1;
            this._step = 2;
            this.SetTitle(this.Title);
            this._wizard.Refresh();
            this._step2.ProgressVisible = true;

            #endregion

            #region ---- set default message ----

            this.UpdateProgressAnalyzingClaims();
            
            #endregion

            #region ---- post assembler processing / comm initializations ----

            ProcessClaimsDelegate process = new ProcessClaimsDelegate(this.ProcessClaims);
            // ProcessClaims runs on a thread-pool thread, so the UI stays responsive;
            // ExecuteProcessClaimsFinished runs on that worker thread when it completes, and an
            // exception from ProcessClaims stops it. A queued work item carries the call
            // context's signed-in session to that thread (a delegate's BeginInvoke does not under
            // Mono).
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                process();
                ExecuteProcessClaimsFinished();
            });

            #endregion
        }
        delegate void ProcessClaimsDelegate();
        
        /// <summary>
        /// Runs on the worker thread after ProcessClaims returns and moves the wizard to step 3 on
        /// the UI thread.
        /// </summary>
        private void ExecuteProcessClaimsFinished()
        {
            // ParentForm is null once the wizard's form has gone, so Invoke is skipped;
            // Control.Invoke needs a live handle to marshal StateToStep3 back onto the UI thread:
            // the wizard's, as step 3's page has none until shown (Mono then runs it here).
            if (_step3.ParentForm != null)
            {
                MethodInvoker method = new MethodInvoker(StateToStep3);
                this._wizard.Invoke(method);
            }
        }

        /// <summary>
        /// Called on the UI thread from cancel or unload. It first asks the subclass to stop the
        /// batch and then shows the "Cancelling..." state on the progress page.
        /// </summary>
        private void CancelStep2()
        {
           this.CancelProcessing();

            // A progress page that no longer belongs to a form has nothing to update, so Invoke is
            // skipped.
            if (this._step2.ParentForm != null)
            {
                MethodInvoker method = new MethodInvoker(UpdateProgressCancelled);
                this._step2.Invoke(method);
            }
        }

        /// <summary>
        /// Updates the UI to show that the ProcessClaims is actually in process when it begins
        /// </summary>
        private void UpdateProgressAnalyzingClaims()
        {
            this._step2.Progress = 10;
            this._step2.MessageLabel = _AnalyzingClaims;
            this._step2.MessageDetail = "";
        }

        /// <summary>
        /// For subclasses to call when processing is done: the bar is full and both labels are
        /// cleared.
        /// </summary>
        protected void UpdateProgressFinished()
        {
            this._step2.Progress = 100;
            this._step2.MessageLabel = "";
            this._step2.MessageDetail = "";
        }

        private void UpdateProgressCancelled()
        {
            this._step2.Progress = 100;
            this._step2.MessageLabel = _CancelPrinting;
            this._step2.MessageDetail = "";
        }

        /// <summary>
        /// Maps item progress onto the 10–100 range of the bar. For example, 3 of 10 items gives
        /// 0.3 × 90 + 10 = 37, so the bar is set to 37 and {2} becomes 0.37 formatted with "P" in
        /// the current culture.
        /// </summary>
        protected void UpdateProgress()
        {
            // When the total is zero the ratio is 0, which avoids dividing by zero and leaves the
            // bar at 10.
            double percentPerPrint = _percentageTotal > 0 ? ((double)_percentageCurrent / (double)_percentageTotal) : 0.0;
            double totalProgressBarSection = 90.0;
            double initialProgressPercentageAmount = 10.0;
            double progressPercent = initialProgressPercentageAmount + (percentPerPrint * totalProgressBarSection);

            // Dividing by 100 is needed because the "P" format multiplies by 100 when it formats
            // the value.
            double tmp = progressPercent / 100.0;

            this._step2.MessageLabel = string.Format(_ProgressFormat, _percentageCurrent, _percentageTotal, tmp.ToString("P"));
            // The cast truncates, so 37.9 shows as 37.
            this._step2.Progress = (int)progressPercent;
        }

        /// <summary>
        /// Runs on the UI thread by way of Invoke. It shows a single OK (Finish) button, closes the
        /// wizard if it was cancelled, and otherwise shows the results page with the errors grid
        /// when any document failed.
        /// </summary>
        protected virtual void StateToStep3()
        {
            this._step = 3;

            RemoveAllButtons();
            AddButtons(WizardButtons.Finish);
            _finishButton.Text = "OK";
            // On a cancelled run, the subclass reports the cancellation and the wizard closes
            // without showing the results page.
            if (_cancelled)
            {
                this.ProcessCancelled();
                this.Close();
                return;
            }

            // The errors grid is built only when at least one document failed; otherwise the step
            // 3 page is shown without it.
            if (_printingErrors.Count > 0)
            {
                _printingErrorsIDs = this.GetDocumentIDs(_printingErrors);
                SetupErrorsGrid();
            }

            #region ---- ui clean-up ----

            // Index 2 is the step 3 panel, added third in the constructor.
            this._panels.SelectedIndex = 2;
            this.SetTitle(this.Title);

            #endregion
        }

        /// <summary>
        /// Fetches printing details for the failed documents of the current batch, sizes the errors
        /// section by the number of failures, and sets the grid's columns from the XML resource.
        /// </summary>
        private void SetupErrorsGrid()
        {
            DataTable documents = this.GetDocumentPrintingDetails(this._batchID, this._printingErrorsIDs);

            _step3.ShowErrorsGrid(_printingErrorsIDs.Count);
            // The column layout comes from the //grid/columns node of
            // Grid_ClaimPrintingWizard_Errors.xml; if that node is missing or is not an element,
            // the columns are set to null.
            _step3.ErrorsGrid.Columns = LoadDocumentFromResource(this.GetType(), "Grid_ClaimPrintingWizard_Errors.xml").SelectSingleNode("//grid/columns") as XmlElement;
            // This is null if the broker call failed, and that failure has already been reported
            // through ExceptionHandler.
            _step3.ErrorsGrid.DataSource = documents;
        }


        #endregion

        /// <summary>
        /// Copies the dictionary keys (the failed document IDs) into a list, in the dictionary's
        /// enumeration order.
        /// </summary>
        private List<int> GetDocumentIDs(Dictionary<int, Exception> printingErrors)
        {
            List<int> retVal = new List<int>();

            foreach (int k in printingErrors.Keys)
            {
                retVal.Add(k);
            }
            return retVal;
        }

        /// <summary>
        /// Shows a wait cursor while the payer scenarios are fetched from the general broker. It
        /// returns the PAYERSCENARIOS table, or null after reporting either a failed response or an
        /// exception.
        /// </summary>
        private DataTable GetPayerScenarioData()
        {
            DataTable dataTable = null;

            try
            {
                // monitor cursor
                Cursor.Current = Cursors.WaitCursor;

                //query
                QueryServiceResponse response = null;
                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                response = broker.GetPayerScenarios();

                // error handling
                if (!response.Success)
                {
                    // The third argument (false) and the empty text are passed as they stand;
                    // afterwards the method returns null without reading the data.
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }

                dataTable = response.Data.Tables["PAYERSCENARIOS"];
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
            finally
            {
                // always set cursor back to the default
                Cursor.Current = Cursors.Default;
            }

            return dataTable;
        }

        /// <summary>
        /// Gets the printing details of the failed documents of a document batch.
        /// </summary>
        /// <param name="documentBatchID"></param>
        /// <param name="failedDocumentIDs"></param>
        /// <returns></returns>
        private DataTable GetDocumentPrintingDetails(int documentBatchID, List<int> failedDocumentIDs)
        {
            DataTable dataTable = null;

            try
            {
                // monitor cursor
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker broker = BrokerFactory.GetBillBroker();
                QueryServiceResponse response = broker.GetDocumentPrintingDetails(documentBatchID, failedDocumentIDs);

                // error handling
                if (!response.Success)
                {
                    // There is no early return here; dataTable stays null, and that null is what
                    // the errors grid receives.
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
                else
                {
                    dataTable = response.Data.Tables["DOCUMENTS"];
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
            finally
            {
                // always set cursor back to the default
                Cursor.Current = Cursors.Default;
            }

            return dataTable;
        }
    }
}
