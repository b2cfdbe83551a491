/*
 * Drives a patient history tab. It loads the patient's activity summary and cases, the
 * configurable history views, the providers and the collection categories through brokers, binds
 * them to one PatientHistoryPluginControl and handles that control's events. FirstLoad fetches the
 * patient data and then the one-time setup. Each later view change runs the view's stored
 * procedure with its parameters, but skips the query when the procedure and parameters match the
 * last ones stored. Row actions open linked tasks after software-feature and permission checks,
 * reprint claims or print the view's report. The statement buttons build a one-patient batch and
 * send it by paper, email or text, while saved notes and collection categories are mirrored into
 * the bound grid and summary rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;
using GeneralParameters=Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    /// <summary>
    /// Members such as _control, Control, Task, FirstLoad and OnSwitchTo come from the base class;
    /// all screen state here goes through the single _detail control created in the constructor.
    /// </summary>
    internal class PatientHistoryPlugin : GenericTaskPluginController
    {
        #region Static Variables

        /// <summary>
        /// LoadView shows this when DateRangeValid finds a begin date later than the end date, and
        /// the query is then not run.
        /// </summary>
        private const string _DateRangeError = @"The From date has to be before the To date.";

        /// <summary>
        /// PrepareAndSendStatements shows this only when its showMessage argument is true, which
        /// the print-only and email-and-print buttons pass.
        /// </summary>
        private const string MESSAGE_SEND_TO_CLEARINGHOUSE_WARNING =
                "WARNING: You will be charged a transaction fee for each patient statement that you submit for printing and mailing based on the pricing in effect for your account.  Once you submit this batch of patient statements, you will not be able to undo or cancel your order.\r\n\r\n" +
                "Are you sure you want to submit your patient statements for printing and mailing now?";

        /// <summary>
        /// Passed through AppearanceManager.RebrandString when the plugin is built; ReprintDocument
        /// shows it when the selected row's claim column does not parse to a positive ID.
        /// </summary>
        readonly string _ReprintNotAvailable = AppearanceManager.RebrandString("Sorry, you cannot re-print this claim.  Claim re-printing is a\n" +
"feature that was introduced on August 27, 2006.  In order to support\n" +
"claim re-printing, Norvavo made a change to store a copy of the claim\n" +
"as it was originally printed.  As a result, you can only re-print\n" +
"claims that were originally printed AFTER August 27, 2006 because\n" +
"the information necessary to re-print the claim was not previously\n" +
"stored in your customer database.");
        
        /// <summary>
        /// Format string whose {0} is filled with one of the permission phrases below.
        /// </summary>
        private const string NEEDED_PERMISSION_MESSAGE = @"You don't have access to {0}. Please, contact your practice administrator for rights to view this screen.";
        private const string NEEDED_PERMISSION_HEADER = @"Security  Verification";
        /// <summary>
        /// Used by GetProviderData when the provider query reports failure.
        /// </summary>
        private const string VIEW_PROVIDER_PERMISSION = @"view providers";
        /// <summary>
        /// Used by OpenTask when the user lacks the permission mapped to the target task.
        /// </summary>
        private const string VIEW_CLAIM_PERMISSION = @"view claims";

        #endregion

        #region Instance Variables

        /// <summary>
        /// The plugin's only UI; the constructor also assigns it to the base _control.
        /// </summary>
        PatientHistoryPluginControl _detail;

        /// <summary>
        /// Filled once in LoadSetupData, one entry per PATIENTHISTORYSETUP row, then bound to the
        /// control.
        /// </summary>
        List<PatientHistoryView> _views = new List<PatientHistoryView>();

        /// <summary>
        /// Stays -1 only until the constructor assigns the practice.
        /// </summary>
        int _practiceID = -1;

        int _patientID = -1;

        /// <summary>
        /// Starting empty makes the first ShouldLoadData call return true for any non-empty
        /// procedure name, so the still-null _currentParameters is never read before
        /// StoreCurrentParameters sets it.
        /// </summary>
        string _currentStoredProcedure = "";

        /// <summary>
        /// Holds the same dictionary instance that the last successful LoadView queried with,
        /// including entries LoadView added or removed.
        /// </summary>
        Dictionary<string, string> _currentParameters;

        /// <summary>
        /// Setup table that maps a ReportHyperlinkID to a parameter template; OpenTask sets a new
        /// row filter on it at each call.
        /// </summary>
        DataView _reportHyperlinkData;

        string _patientName;

        /// <summary>
        /// Guards LoadSetupData so the setup queries run at most once per plugin.
        /// </summary>
        bool _setupLoaded = false;

        /// <summary>
        /// Number of case rows before any none row is added; PreProcessParameters drops the case
        /// parameter when this is exactly 1.
        /// </summary>
        int _caseCount = 0;

        /// <summary>
        /// Maps the task names OpenTask can switch to onto the permission each needs; the indexer
        /// throws for a target task that was never added.
        /// </summary>
        Dictionary<string, SecurityPermission> _userPermissions = new Dictionary<string, SecurityPermission>();

        /// <summary>
        /// Created for the practice in the constructor; PrepareAndSendStatements first generates a
        /// batch and then sends it through this object.
        /// </summary>
        BatchStatements _batchStatements;

        #endregion

        #region Properties

        /// <summary>
        /// The setter writes both the field and _detail.PatientID, so _detail must exist before it
        /// is used.
        /// </summary>
        public int PatientID
        {
            get
            {
                return _patientID;
            }
            set
            {
                _patientID = value;
                _detail.PatientID = value;
            }
        }

        public string PatientName
        {
            get
            {
                return _patientName;
            }
            set
            {
                _patientName = value;
            }
        }

        /// <summary>
        /// The getter unwraps the table behind the control's case view and returns null until case
        /// data has been bound; GetPatientHistoryData relies on that null to force a case query.
        /// The setter goes through LoadCaseData, which adds the display column and the none row.
        /// </summary>
        public DataTable CaseData
        {
            get
            {
                return _detail.CaseData == null ? null : _detail.CaseData.Table;
            }
            set
            {
                LoadCaseData(value);
            }
        }

        /// <summary>
        /// Write-only; binds the table's DefaultView, so assigning a null table throws here.
        /// </summary>
        private DataTable SummaryData
        {
            set
            {
                _detail.SummaryData = value.DefaultView;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Convenience overload that passes no tab control and no tab name to the full constructor.
        /// </summary>
        public PatientHistoryPlugin(int practiceID, int patientID, string patientName)
            : this(practiceID, patientID, patientName, null, null)
        {
        }

        public PatientHistoryPlugin(int practiceID, 
                                    int patientID, 
                                    string patientName,
                                    ITabSwitched tabControl, 
                                    string tabName)
            : base(tabControl, tabName)
        {
            // _detail is created first because setting PatientID below forwards the value to it.
            _control = _detail = new PatientHistoryPluginControl(practiceID, patientID);

            _batchStatements = new BatchStatements(practiceID);

            _practiceID = practiceID;

            PatientID = patientID;

            _patientName = patientName;

            // Load Static Data Sources
            _detail.TransactionTypeData = GetTransactionTypes();
            _detail.StatusTypeData = GetStatusTypes();
            // View changes reload the grid through LoadView; the Open button and a grid
            // double-click both go to OpenTask.
            _detail.CurrentViewModified += Event_CurrentViewModified;
            _detail.OpenButton.Click += Event_OpenButton_Click;
            _detail.PrintReportButton.Click += Event_PrintReportButton_Click;
            _detail.PrintOnlyPatientStatement.Click += Event_PrintOnly_Click;
            _detail.ViewPatientStatement.Click += Event_ViewPatientStatement_Click;
            _detail.EmailAndPrintStatement.Click += Event_EmailAndPrint_Click;
            _detail.EmailOnlyStatement.Click += Event_EmailOnly_Click;
            _detail.TextOnlyStatement.Click += Event_TextOnly_Click;
            _detail.ReprintClaimButton.Click += Event_ReprintClaimButton_Click;
            _detail.Grid.DoubleClick += Event_GridDoubleClick_Click;
            _detail.SaveAddedNote += Detail_SaveAddedNote;
            _detail.ClearStatementNote += Detail_ClearStatementNote;
            _detail.SaveCollectionCategory += _detail_SaveCollectionCategory;

            // Load User Permissions
            _userPermissions.Add("Encounter Detail", SecurityPermission.EncounterViewCreateUpdateEncounter);
            // Keys have to equal the targetTask names that ReportHyperlinkController hands back,
            // because OpenTask looks them up here.
            _userPermissions.Add("Claim Detail", SecurityPermission.ClaimView);
            _userPermissions.Add("Receive Payment New", SecurityPermission.CollectionCreatePayment);
            _userPermissions.Add("Patient Statement Detail", SecurityPermission.PatientTransactionViewPatientStatement);
            _userPermissions.Add("Appointment Details", SecurityPermission.ApptViewNewAppointments);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Patient data is fetched before setup. Because CaseData is still null at this point,
        /// includeCaseInfo is forced true and the cases load despite the false argument.
        /// </summary>
        protected override void FirstLoad()
        {
            GetPatientHistoryData(PatientID, false);
            LoadSetupData();
            
            base.FirstLoad();
        }
        #endregion

        /// <summary>
        /// Clears the statement note by saving an empty journal note with type code 2, then mirrors
        /// the change in the grid and the statement note box.
        /// </summary>
        private void Detail_ClearStatementNote(object sender, EventArgs e)
        {
            IPatientBroker broker = BrokerFactory.GetPatientBroker();
            broker.CreatePatientJournalNote(_patientID, string.Empty,2);

            // Only the Transactions Detail view gets a local row, so the note shows up without
            // re-running the view's query.
            if (_detail.CurrentView.Name == "Transactions Detail")
            {
                DataRowView row = _detail.GridDataSource.AddNew();
                row["TransactionDate"] = DateTime.Now.ToShortDateString();
                row["Description"] = "Statement note: ";
            }
            _detail.StatementNote.Text = string.Empty;
        }

        /// <summary>
        /// sender carries the chosen collection category ID as a boxed int; a failed save shows the
        /// service error and changes nothing on screen.
        /// </summary>
        private void _detail_SaveCollectionCategory(object sender, EventArgs e)
        {
            IPatientBroker broker = BrokerFactory.GetPatientBroker();
            UpdateServiceResponse response = broker.SavePatientCollectionCategory(_patientID, (int)sender);

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return;
            }

            // Filters the category list to the saved ID to read its name, so that ID must be
            // present since row 0 is read. The filter is cleared right after so the selector lists
            // every category again.
            _detail.CollectionCategoryData.RowFilter = string.Format("CollectionCategoryID = {0}", (int)sender);
            // Made writable so that storing the name into the first summary row does not raise a
            // read-only error.
            _detail.SummaryData.Table.Columns["CollectionCategoryName"].ReadOnly = false;
            _detail.SummaryData[0]["CollectionCategoryName"] = _detail.CollectionCategoryData[0]["CollectionCategoryName"];
            _detail.CollectionCategoryData.RowFilter = string.Empty;
            _detail.RebindCollectionCategory();
        }

        /// <summary>
        /// sender is the grid row the note was added for; its RefID is used as the claim ID when a
        /// memo is posted to the charge.
        /// </summary>
        private void Detail_SaveAddedNote(object sender, EventArgs e)
        {
            // Check to see if we need to add the note to the charge
            if (_detail.CurrentView.Name == "Charges Summary" &&  _detail.AddNoteToChargeCheckBox.Checked)
            {
                var view = (DataRowView) sender;
                IClaimBroker claimBroker = BrokerFactory.GetClaimBroker();
                // One memo transaction, dated now and carrying the note text, is posted for that
                // single claim.
                var transaction = new ClaimMemoTransaction();
                transaction.PostingDate = DateTime.Now;
                transaction.Notes = _detail.Note;
                var ids = new List<int>();
                ids.Add(Convert.ToInt32(view["RefID"].ToString()));
                claimBroker.ProcessClaimTransactions(ids, new [] { transaction });
            }

            if (_detail.AddNoteToJournalCheckBox.Checked || _detail.AddNoteToStatementCheckBox.Checked)
            {
                IPatientBroker broker = BrokerFactory.GetPatientBroker();
                // The note type is the sum of the chosen NoteType values, with None added for each
                // unchecked box; with only the statement box checked it is None plus Statement.
                broker.CreatePatientJournalNote(_patientID, _detail.Note, (_detail.AddNoteToJournalCheckBox.Checked ? (int)NoteType.Patient: (int)NoteType.None) + (_detail.AddNoteToStatementCheckBox.Checked ? (int)NoteType.Statement : (int)NoteType.None));

                // Rows added here exist only in the bound grid, one per checked destination,
                // mirroring what was just saved.
                if (_detail.CurrentView.Name == "Transactions Detail")
                {
                    if (_detail.AddNoteToJournalCheckBox.Checked)
                    {
                        DataRowView row = _detail.GridDataSource.AddNew();
                        row["TransactionDate"] = DateTime.Now.ToShortDateString();
                        row["Description"] = "Patient note: " + _detail.Note;
                    }

                    if (_detail.AddNoteToStatementCheckBox.Checked)
                    {
                        DataRowView row = _detail.GridDataSource.AddNew();
                        row["TransactionDate"] = DateTime.Now.ToShortDateString();
                        row["Description"] = "Statement note: " + _detail.Note;
                    }
                }

                // A statement note also replaces the text in the statement note box and enables
                // its clear button.
                if (_detail.AddNoteToStatementCheckBox.Checked)
                {
                    _detail.StatementNote.Text = _detail.Note;
                    _detail.ClearStatementNoteButtonEnabled = true;
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Opens the add-note UI just as a click on its button would.
        /// </summary>
        public void ShowAddNote()
        {
            _detail.AddNote_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Later calls return at once because _setupLoaded is set at the end, and it is set even
        /// when the setup query returned null.
        /// </summary>
        public void LoadSetupData()
        {
            if (!_setupLoaded)
            {
                // Load the view setup data
                DataSet viewData = GetSetupData();
                if (viewData != null)
                {
                    // Each setup row becomes a PatientHistoryView tied to this practice and to the
                    // same control.
                    foreach (DataRow dr in viewData.Tables["PATIENTHISTORYSETUP"].Rows)
                    {
                        _views.Add(new PatientHistoryView(_practiceID, dr, _detail));
                    }
                    _reportHyperlinkData = viewData.Tables["REPORTHYPERLINK"].DefaultView;
                    _detail.SetupViews = _views; // Bind the views to the UI
                }

                // Load providers data
                DataSet providerData = GetProviderData();
                // A null provider result is replaced by an empty table so LoadProviderData can
                // still build the columns and the none row.
                LoadProviderData(providerData == null ? new DataTable() : providerData.Tables["DOCTORS"]);

                DataSet collectionCategoryData = GetCollectionCategoryList();
                // Without category data the control's category view is left unset.
                if (collectionCategoryData != null)
                {
                    _detail.CollectionCategoryData = collectionCategoryData.Tables["CollectionCategoryList"].DefaultView;
                }

                _setupLoaded = true;
            }
        }
        
        /// <summary>
        /// Summary and case data are always queried again here; LoadView still re-runs the grid
        /// query only if the view's procedure or parameters differ from the stored ones.
        /// </summary>
        public void LoadCurrentView()
        {
            // Reload the patient data in case the data has changed
            GetPatientHistoryData(PatientID, true);
            LoadView(_detail.CurrentView);
        }

        #endregion

        #region Helper Methods
        /// <summary>
        /// Uses the Dictionary indexer, so a task name not added in the constructor throws
        /// KeyNotFoundException.
        /// </summary>
        private SecurityPermission GetTaskPermission(string taskName)
        {
            return _userPermissions[taskName];
        }
        
        /// <summary>
        /// Adds the PatientCaseName computed column only once, adds a none row based on the case
        /// count, and binds the resulting view.
        /// </summary>
        private void LoadCaseData(DataTable caseData)
        {
            DataView caseDataView = caseData.DefaultView;

            if (!caseData.Columns.Contains("PatientCaseName"))
            {
                // Example: Name "Auto" with PayerScenarioName "Medicare" gives "Auto (Medicare)";
                // a null scenario gives just "Auto".
                caseData.Columns.Add(
                    "PatientCaseName",
                    typeof (string),
                    "Name + IIF(PayerScenarioName IS NULL, '', ' (' + PayerScenarioName + ')')");
            }

            // Add a none record either at the top or the bottom of the dataview
            _caseCount = caseData.Rows.Count;
            // Zero cases gets a none row with a blank label, and more than one gets an "All Cases"
            // row. Exactly one case is bound unchanged.
            if (_caseCount == 0)
            {
                DataHelper.SetNotNullableDefaults(caseData);
                caseDataView = DataHelper.AddNoneRecord(caseData, "Name", "PatientCaseID", "");
            }
            else if (_caseCount > 1)
            {
                DataHelper.SetNotNullableDefaults(caseData);
                caseDataView = DataHelper.AddNoneRecord(caseData, "Name", "PatientCaseID", "All Cases");
            }
            // Bind the data source to the ui
            _detail.CaseData = caseDataView;
        }

        /// <summary>
        /// Makes sure the provider table has the doctor name columns and an "All Providers" row
        /// before it is bound.
        /// </summary>
        private void LoadProviderData(DataTable providerData)
        {
            DataView providerDataView = providerData.DefaultView;

            // Only added when rows exist; the empty placeholder table from LoadSetupData goes to
            // the schema-building branch below instead.
            if (!providerData.Columns.Contains("ProviderFullName") && providerData.Rows.Count > 0)
            {
                providerData.Columns.Add(
                    "ProviderFullName",
                    typeof(string),
                    DataHelper.DoctorNameExpression);
            }
            // A table with no columns is the empty placeholder; the name columns that
            // DoctorNameExpression reads are created so that the computed column and the none row
            // can be added.
            if (providerData.Columns.Count <= 0)
            {
                providerData.Columns.Add("DoctorID", typeof(string));
                providerData.Columns.Add("Prefix", typeof(string));
                providerData.Columns.Add("FirstName", typeof(string));
                providerData.Columns.Add("MiddleName", typeof(string));
                providerData.Columns.Add("LastName", typeof(string));
                providerData.Columns.Add("Suffix", typeof(string));
                providerData.Columns.Add("Degree", typeof(string));
                providerData.Columns.Add("ProviderFullName", typeof(string),DataHelper.DoctorNameExpression);
            }
            
            // Add a none record either at the top or the bottom of the dataview
            DataHelper.SetNotNullableDefaults(providerData);
            // The none row is keyed by DoctorID and shows "All Providers" in FirstName.
            providerDataView = DataHelper.AddNoneRecord(providerData, "FirstName", "DoctorID", "All Providers");

            // Bind the data source to the ui
            _detail.ProviderData = providerDataView;
        }

        /// <summary>
        /// Records the last queried procedure and parameters for the next ShouldLoadData
        /// comparison.
        /// </summary>
        private void StoreCurrentParameters(string storedProcedure, Dictionary<string, string> parameters)
        {
            _currentStoredProcedure = storedProcedure;
            _currentParameters = parameters;
        }

        private bool ShouldLoadData(string storedProcedure, Dictionary<string, string> parameters)
        {
            if (_currentStoredProcedure != storedProcedure)
            {
                return true;
            }

            if (_currentParameters.Count != parameters.Count)
            {
                return true;
            }

            foreach (string key in _currentParameters.Keys)
            {
                if (!parameters.ContainsKey(key) || _currentParameters[key] != parameters[key])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads keys containing BeginDate or EndDate and stops once one of each has been seen.
        /// Missing keys leave MinValue and MaxValue, so parameters without dates pass. Example:
        /// BeginDate 3/10 with EndDate 3/1 returns false.
        /// </summary>
        private bool DateRangeValid(Dictionary<string, string> parameters)
        {
            DateTime beginDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;

            bool beginDateFound = false, endDateFound = false; 

            foreach (string paramName in parameters.Keys)
            {
                if (paramName.Contains("BeginDate"))
                {
                    DateTime.TryParse(parameters[paramName], out beginDate);
                    beginDateFound = true;
                }
                else if (paramName.Contains("EndDate"))
                {
                    DateTime.TryParse(parameters[paramName], out endDate);
                    endDateFound = true;    
                }

                if (beginDateFound)
                {
                    if (endDateFound)
                    {
                        break;
                    }
                }
            }
            return beginDate <= endDate;
        }

        /// <summary>
        /// Opens the task linked from the selected row. The view's hyperlink field gives a
        /// ReportHyperlinkID, and the matching setup row supplies a parameter template for the
        /// target task.
        /// </summary>
        private void OpenTask()
        {
            DataRowView currentRow = _detail.CurrentRow;
            string referenceTypeColumn = _detail.CurrentView.OpenSetup.HyperlinkField;
            string referenceIDColumn = _detail.CurrentView.OpenSetup.HyperlinkIDField;

            // Nothing happens when no row is selected, when the view has no hyperlink columns
            // configured, or when the row's link type is empty.
            if (currentRow != null && referenceTypeColumn != string.Empty && referenceIDColumn != string.Empty)
            {
                string referenceTypeID = Convert.ToString(currentRow[referenceTypeColumn]);
                if (referenceTypeID != "")
                {
                    string referenceID = Convert.ToString(currentRow[referenceIDColumn]);
                    // The filter stays on the shared view until the next call replaces it; no
                    // matching row means nothing opens.
                    _reportHyperlinkData.RowFilter = "ReportHyperlinkID = " + referenceTypeID;
                    if (_reportHyperlinkData.Count > 0)
                    {
                        // The template's {0} takes the row's reference ID; for example, the
                        // template "ID={0}" with reference 57 becomes "ID=57".
                        string linkParameters = string.Format(Convert.ToString(_reportHyperlinkData[0]["ReportParameters"]), referenceID);
                        ParametersObject tp;
                        string targetTask;
                        string featureNeeded = string.Empty;
                        // Parses the link text into task parameters, the target task name and any
                        // software feature that the link needs.
                        ReportHyperlinkController.LoadReportHyperlink(linkParameters, out tp, out targetTask, out featureNeeded);

                        var isHyperLinkVisibleForConnectedPractice = true;
                        // Feature gating applies only when the task's section is a
                        // PracticeController. Excluded features, with or without upsell, hide the
                        // link without a message, and every other action lets it open.
                        if (!string.IsNullOrEmpty(featureNeeded) && (Task.Section is PracticeController))
                        {
                            var practiceController = Task.Section as PracticeController;
                            switch (practiceController.SoftwareFeatures.CheckFeature(featureNeeded).Action)
                            {
                                case SoftwareFeatureAction.ActionType.ExcludedWithUpsell:
                                case SoftwareFeatureAction.ActionType.ExcludedHidden:
                                    isHyperLinkVisibleForConnectedPractice = false;
                                    break;
                                default:
                                    isHyperLinkVisibleForConnectedPractice = true;
                                    break;
                            }
                        }
                        if (isHyperLinkVisibleForConnectedPractice)
                        {
                            // targetTask must be one of the _userPermissions keys for this lookup
                            // to succeed.
                            if (SystemSettingsController.HasPermission(_userPermissions[targetTask]))
                            {
                                TaskRequest newTask = new TaskRequest();
                                newTask.TaskName = targetTask;
                                newTask.RequestMode = RequestMode.Normal;
                                newTask.Parameters = tp;

                                // For a claim opened from a grid that has a ClaimHasNotes column,
                                // the handler captures this row so its flag can be refreshed when
                                // the claim task closes.
                                if (targetTask == "Claim Detail" &&
                                    currentRow.DataView.Table.Columns.Contains("ClaimHasNotes"))
                                {
                                    newTask.ResultHandler = (sender, e) => Event_OnEditClaimClosed(sender, e, currentRow);
                                }

                                OnSwitchTo(newTask);
                            }
                            else
                            {
                                MessageBox.Show(string.Format(NEEDED_PERMISSION_MESSAGE, VIEW_CLAIM_PERMISSION), NEEDED_PERMISSION_HEADER);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies ContainsMemoTransactions from the closed claim task's result into the captured
        /// row; a missing key reads as null from the Hashtable and leaves the row as it was.
        /// </summary>
        private void Event_OnEditClaimClosed(object sender, ResultEventArgs e, DataRowView rowView)
        {
            var returnObject = ((HashtableResultObject)e.ResultObject);
            var notesExist = (bool?) returnObject.Hashtable["ContainsMemoTransactions"];

            if (notesExist != null)
            {
                rowView["ClaimHasNotes"] = ((bool?)returnObject.Hashtable["ContainsMemoTransactions"]).Value;
            }

        }
        /// <summary>
        /// Prints the current view's configured report with the view's parameters; an empty report
        /// name prints nothing.
        /// </summary>
        private void PrintReport()
        {
            string reportName = _detail.CurrentView.PrintReportSetup.ReportName;
            // With the contracts-fees feature flag on, this one summary report is replaced by its
            // "_new" variant.
            if (reportName.Equals("rptGetActivities_TransactionSummary") && CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.contracts-fees-enhancements"))
            {
                reportName += "_new";
            }
            // Version 0 is the value passed to the direct print in every case.
            var reportVersion = 0;
            if (reportName != "")
            {
                Dictionary<string, string> crystalParams = _detail.CurrentView.GetParameters(true);
                PatientHistoryDirectPrint report = new PatientHistoryDirectPrint(_practiceID, _patientName, reportName, reportVersion) { ReportParameters = crystalParams };
                report.Print();
            }
        }

        /// <summary>
        /// Reprints the claim in the selected row from its stored reprint data. The finally block
        /// restores the cursor on every path, including the cancelled-dialog return.
        /// </summary>
        private void ReprintDocument()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataRowView currentRow = _detail.CurrentRow;
                string claimIDColumn = _detail.CurrentView.ReprintClaimSetup.ReprintClaimField;

                if (currentRow != null && claimIDColumn != "")
                {
                    int claimID;
                    // A missing or non-numeric value leaves claimID at 0, which leads to the
                    // not-available message.
                    int.TryParse(Convert.ToString(currentRow[claimIDColumn]), out claimID);
                    if (claimID > 0)
                    {
                        PrintingFormController fc = new PrintingFormController(BusinessRuleFormType.ReceivePayment, Control);

                        DataSet reprintClaimDataSet = BrokerFactory.GetBillBroker().GetDocumentReprintData(claimID).Data;

                        // With background printing on, the user chooses the output first. The
                        // stored form ID and description preselect the dialog, and they stay -1
                        // and empty when those tables are absent or have no rows.
                        if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.background-printing"))
                        {
                            DataSet encounterOption = BrokerFactory.GetEncounterBroker().GetEncounterOption(_practiceID).Data;
                            int reprintClaimDefaultExportFormatTypeId = -1;
                            string reprintClaimDefaultExportFormatDescription = string.Empty;
                            if (reprintClaimDataSet.Tables.Contains("DocumentAssociation") &&
                                reprintClaimDataSet.Tables["DocumentAssociation"].Rows.Count > 0)
                            {
                                reprintClaimDefaultExportFormatTypeId =
                                    Convert.ToInt32(
                                        reprintClaimDataSet.Tables["DocumentAssociation"].Rows[0]["PrintingFormID"]);
                            }
                            if (reprintClaimDataSet.Tables.Contains("DocumentData") &&
                                reprintClaimDataSet.Tables["DocumentData"].Rows.Count > 0)
                            {
                                reprintClaimDefaultExportFormatDescription =
                                    reprintClaimDataSet.Tables["DocumentData"].Rows[0]["FormDescription"].ToString();
                            }
                            // show printer-emailer dialog like Encounter claim print.
                            DialogResult dialogResult = CheckboxDialogControl.ShowDialogPrintClaims(encounterOption.Tables[0].Rows[0], ref fc, reprintClaimDefaultExportFormatDescription, reprintClaimDefaultExportFormatTypeId);
                            // fc is passed by ref so the dialog can replace the controller; any
                            // result other than OK drops the reprint.
                            if (dialogResult != DialogResult.OK)
                            {
                                return;
                            }
                        }

                        // Reached directly when background printing is off.
                        fc.ReprintSingleDocument(claimID, reprintClaimDataSet);
                    }
                    else
                    {
                        MessageBoxHelper.ShowInformation(_ReprintNotAvailable);
                    }
                }

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException("There was an error printing claims", e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the view's stored procedure only when it has a name, at least one parameter and a
        /// change since the last load; otherwise the grid keeps its current data.
        /// </summary>
        private void LoadView(PatientHistoryView view)
        {
            DataView tableData = null;
            string storedProcedure = view.StoredProcedureName;
            Dictionary<string, string> parameters = view.GetParameters();

            if (storedProcedure != "" && parameters.Count > 0 && ShouldLoadData(storedProcedure, parameters))
            {
                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.contracts-fees-enhancements"))
                {
                    // Added only with the feature flag on; the dictionary sent to the query and
                    // stored afterwards includes these entries.
                    parameters.Add("@DarkFeatureContractsFeesEnhancements", "1");
                    parameters.Add("@ReturnExpAllowedNull", "1");
                }

                if (DateRangeValid(parameters))
                {
                    // The adjusted parameters go to the query; a failed query binds a null data
                    // source.
                    PreProcessParameters(parameters);
                    tableData = GetPatientHistoryData(storedProcedure, parameters);

                    // Stored only after the date check passes, so a rejected range is compared
                    // against the previous stored set next time.
                    StoreCurrentParameters(storedProcedure, parameters);
                    _detail.GridColumns = view.GridSetup;
                    _detail.GridDataSource = tableData;
                }
                else
                {
                    MessageBoxHelper.ShowError(_DateRangeError);
                }
            }
        }

        private void PreProcessParameters(Dictionary<string, string> parameters)
        {
            if (parameters.ContainsKey("@PatientCaseID") && _caseCount == 1)
            {
                parameters.Remove("@PatientCaseID");
            }
        }

        /// <summary>
        /// Every view or filter change raised by the control goes through LoadView.
        /// </summary>
        private void Event_CurrentViewModified(object sender, PatientHistoryViewEventArgs e)
        {
            LoadView(e.CurrentHistoryView);
        }

        private void Event_OpenButton_Click(object sender, EventArgs e)
        {
            OpenTask();
        }

        private void Event_ReprintClaimButton_Click(object sender, EventArgs e)
        {
            ReprintDocument();
        }

        private void Event_GridDoubleClick_Click(object sender, EventArgs e)
        {
            OpenTask();
        }

        /// <summary>
        /// Opens the statement in the report viewer task instead of sending it, after recording an
        /// analytics event. The patient ID goes into the override parameters and is also used as
        /// the unique identifier.
        /// </summary>
        private void Event_ViewPatientStatement_Click(object sender, EventArgs e)
        {
            var reportParams = new GeneralParameters();
            var reportSpecificOverrideParams = new Hashtable();

            var taskRequest = new TaskRequest
            {
                TaskName = "Report V2 Viewer",
                RequestMode = RequestMode.Source,
                Parameters = reportParams
            };

            reportSpecificOverrideParams.Add("PatientID", _patientID);
            reportParams.Add("ReportName", "PatientStatement", true);
            reportParams.Add("ReportOverrideParameters", reportSpecificOverrideParams);
            reportParams.Add("UniqueIdentifier", _patientID, true);
            reportParams.Add("ReportId", (int)SBCoReportType.PatientStatement);

            AmplitudeClient.Track(_practiceID, new AmplitudeEvent
            {
                EventType = "Billing: View Patient Statement",
                EventProperties = new Dictionary<string, object>
                {
                    { "Source", "PatientHistoryPlugin"}
                }
            });

            OnSwitchTo(taskRequest);
        }
        /// <summary>
        /// The statement buttons map to (showMessage, email, paper, text): email-only and text-only
        /// send without confirmation, while print-only and email-and-print include paper and show
        /// the fee warning.
        /// </summary>
        private void Event_EmailOnly_Click(object sender, EventArgs e)
        {
            PrepareAndSendStatements(false, true, false, false);
        }
        private void Event_TextOnly_Click(object sender, EventArgs e)
        {
            PrepareAndSendStatements(false, false, false, true);
        }
        private void Event_EmailAndPrint_Click(object sender, EventArgs e)
        {
            PrepareAndSendStatements(true, true, true, false);
        }
        private void Event_PrintOnly_Click(object sender, EventArgs e)
        {
            PrepareAndSendStatements(true, false, true, false);
        }
        private void Event_PrintReportButton_Click(object sender, EventArgs e)
        {
            PrintReport();
        }
        
        /// <summary>
        /// The one-patient batch is generated before the fee warning. A No answer only records an
        /// aborted event and returns without sending anything.
        /// </summary>
        private void PrepareAndSendStatements(bool showMessage, bool email, bool paper, bool text)
        {
            _batchStatements.GenerateBatchForPatient(_patientID, email, paper, text);

            if (showMessage)
            {
                // The dialog title is the active form's text, or the application name when no form
                // is active.
                DialogResult result = MessageBox.Show(Control, MESSAGE_SEND_TO_CLEARINGHOUSE_WARNING, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (result == DialogResult.No)
                {
                    AmplitudeClient.Track(_practiceID, new AmplitudeEvent
                    {
                        EventType = "Billing: Patient Statements Aborted from Charge Warning",
                        EventProperties = new Dictionary<string, object>
                        {
                            { "Source", "PatientHistoryPlugin" },
                            { "PatientsSelected", 1 }
                        }
                    });
                    return;
                }
            }

            // Records which channels were chosen, then sends the batch with the same channel
            // flags.
            AmplitudeClient.Track(_practiceID, new AmplitudeEvent
            {
                EventType = "Billing: Send Patient Statements",
                EventProperties = new Dictionary<string, object>
                {
                    { "Source", "PatientHistoryPlugin" },
                    { "SendByPaper", paper },
                    { "SendByEmail", email },
                    { "SendByText", text }
                }
            });

            _batchStatements.SendToClearingHouse(email, paper, text);
        }
        
        /// <summary>
        /// Loads the activity summary on every call, and the case table only when requested or not
        /// yet loaded. A failed response shows the service error and returns before anything is
        /// bound; exceptions go to ExceptionHandler.
        /// </summary>
        private void GetPatientHistoryData(int patientID, bool includeCaseInfo)
        {
            DataSet allData = null;

            // If case info is null then it wasn't queried before
            if (CaseData == null)
            {
                includeCaseInfo = true; 
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IPatientBroker broker = BrokerFactory.GetPatientBroker();
                QueryServiceResponse response = broker.GetPatientHistoryDetail(patientID, includeCaseInfo);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }

                allData = response.Data;

                SummaryData = allData.Tables["PATIENTACTIVITYSUMMARY"];

                if (includeCaseInfo)
                {
                    CaseData = allData.Tables["CASEDETAILS"];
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
        }

        /// <summary>
        /// Returns null on a failed response or an exception; the cursor is reset in finally in
        /// both cases.
        /// </summary>
        private DataSet GetCollectionCategoryList()
        {
            DataSet ret = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = broker.GetCollectionCategoryList();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                ret = response.Data;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return ret;
        }

        /// <summary>
        /// Same pattern for the view setup DataSet, which LoadSetupData reads for its
        /// PATIENTHISTORYSETUP and REPORTHYPERLINK tables.
        /// </summary>
        private DataSet GetSetupData()
        {
            DataSet ret = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = broker.GetPatientHistorySetup();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                ret = response.Data;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return ret;
        }

        /// <summary>
        /// Runs a view's named stored procedure through the patient broker and returns the default
        /// view of the first result table, or null on failure.
        /// </summary>
        private DataView GetPatientHistoryData(string storedProcedure, Dictionary<string, string> parameters)
        {
            DataView tableData = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IPatientBroker broker = BrokerFactory.GetPatientBroker();
                QueryServiceResponse response = broker.GetPatientHistoryData(storedProcedure, parameters);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                tableData = response.Data.Tables[0].DefaultView;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return tableData;
        }

        /// <summary>
        /// A failed response is reported as a missing view-providers permission, and response.Data
        /// is still returned; LoadSetupData turns a null result into an empty table.
        /// </summary>
        private DataSet GetProviderData()
        {
            DataSet ret = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse response = broker.GetDoctorSummaryAbridged(_practiceID);

                if (!response.Success)
                {
                    MessageBox.Show(string.Format(NEEDED_PERMISSION_MESSAGE, VIEW_PROVIDER_PERMISSION),
                                    NEEDED_PERMISSION_HEADER, MessageBoxButtons.OK);
                }
                ret = response.Data;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return ret;
        }

        /// <summary>
        /// Reference list for the status filter, where the codes A, O and S map to the labels
        /// shown.
        /// </summary>
        private  DataView GetStatusTypes()
        {
            return DataHelper.CreateReferenceDataTable(new Dictionary<string, string>{
                {"A", "All Items"},
                {"O", "Open Items"},
                {"S", "Settled Items"}
            }).DefaultView;
        }

        /// <summary>
        /// Reference list for the transaction filter; the empty code is the All Transactions entry.
        /// </summary>
        private DataView GetTransactionTypes()
        {
            return DataHelper.CreateReferenceDataTable(new Dictionary<string, string>
                                                       {
                                                           {"", "All Transactions"},
                                                           {"FIN", "Financial Transactions"},
                                                           {"ADJ", "Adjustments"},
                                                           {"CST", "Charges"},
                                                           {"PMT", "Payments Received"},
                                                           {"PAY", "Payments Applied"},
                                                           {"ASN", "Transfers"},
                                                           {"RFD", "Refunds"},
                                                           {"END", "Settled"},
                                                           {"BLL", "Billed"},
                                                           {"MEM", "Notes"},
                                                           {"SMT", "Statements"},
                                                           {"XXX", "Voided"},
                                                           {"UCL", "Uncollectible"},
                                                           {"CLL", "Collectible"}
                                                       }).DefaultView;
        }
        #endregion
    }
}
