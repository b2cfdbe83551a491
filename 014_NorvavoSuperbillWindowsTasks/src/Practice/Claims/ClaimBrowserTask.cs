/*
 * Shows a practice's claims in a paged, server-sorted grid, filtered by a claim-status bucket and
 * a search query, with a transaction pane and an actions menu for the selected claims. The
 * constructor reads two config switches and the practice's enrollment flags to decide about
 * electronic sending. It then swaps in a ClaimFindControl, builds the buttons, pane and menu, and
 * loads the status menu items, closing the task if they cannot be loaded. Finally it applies any
 * incoming search criteria and fills the grid. Every reload and selection change ends in UpdateUI,
 * which pushes the first selected claim to the pane, recomputes the status flags and pane mode,
 * and then sets the buttons. PopulateBrowser must derive the status query filter from the bucket
 * before the base fetch, because PopulateSummaryData sends that filter to the server.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Domain;
    using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
    using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Superbill.Windows.UI.Controls.Forms;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Security;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.XPath;
    using Infragistics.Win.UltraWinGrid;
    using Norvavo.Windows.Tasks;
    using Norvavo.Windows.UI.Controls.Tasks;

    [HelpTopicId("169"), TaskName("Claim Browser")]
    public class ClaimBrowserTask : BaseBrowserTaskController, IDisposable
    {
        protected const string Message_RebillError = "Sorry, there was an error rebilling aged claims.";
        protected const string _MESSAGE_CONFIRM_STATEMENTS_SAVED = "The statements have been saved. Would you like to mark them as submitted?";
        protected const string _MESSAGE_CONFIRM_STATEMENTS_SUBMITTED = "The statements have been submitted electronically. Would you like to mark them as submitted?";
        protected const string _CustomizeOption = "Customize";
        protected const int PAGE_SIZE = 50;
        protected const string SHORTCUT_NAME = "Claim";
        protected const string EDIT_TASK_NAME = "Claim Detail";
        protected const string TITLE_NAME = "Find Claim";
        protected const string EDIT_ID_COLUMN_NAME = "ClaimID";
        /// <summary>
        /// Bucket value the ClaimSearchCriteria setter selects when criteria are pushed in from
        /// outside. PopulateBrowser maps it through the status menu items to a query filter.
        /// </summary>
        private const int _AllBucket = 1;
        private const string _ClaimStatisticsTable = "CLAIMSTATISTICS";
        /// <summary>
        /// Name of the table in the summary response. FilterData hands it to the grid, and
        /// PopulateSummaryData adds the Checked column to it.
        /// </summary>
        private const string _ClaimSummaryTable = "CLAIMS";
        /// <summary>
        /// UpdateUI recomputes these selection flags from the Status and Uncollectible cells of the
        /// selected rows. They are passed on to the menu helper and to the transaction pane mode.
        /// </summary>
        private bool _completedSelected;
        private Color _ClaimStatusMenuHighlightColor = Color.FromArgb(0xcf, 0xd4, 0xda);
        private bool _noResponseSelected;
        private bool _pendingSelected;
        private bool _deniedSelected;
        private bool _unCollectibleSelected;
        private bool _collectibleSelected;
        /// <summary>
        /// Binding-manager position saved by UpdateCurrentClaimInfo. PopulateBrowser reselects that
        /// row after a reload and then resets it to -1.
        /// </summary>
        private int _currentClaimPosition = -1;
        /// <summary>
        /// These "current claim" values come only from the first selected row. They keep their last
        /// values while nothing is selected.
        /// </summary>
        private int _currentClaimID = -1;
        private int _currentClaimCount = -1;
        private DateTime _currentClaimCreationDate = DateTime.MinValue;
        private DateTime _currentClaimFirstBillDate = DateTime.MinValue;
        private string _currentAssignedTo = "";
        /// <summary>
        /// Filter text looked up from the selected bucket's menu item. It is "" when no menu item
        /// has that ID.
        /// </summary>
        private string _currentClaimStatusQueryFilter = "";
        /// <summary>
        /// Starts as an empty collection, so UpdateButtons and UpdateUI can count rows before the
        /// grid raises its first selection event.
        /// </summary>
        private SelectedRowsCollection _currentSelectedRows = new SelectedRowsCollection();
        /// <summary>
        /// The same instance is also the browser's FindControl and TopControl. All three are
        /// assigned together in the constructor.
        /// </summary>
        internal ClaimFindControl FindControl;
        private ShortcutButton _btnEdit;
        private ShortcutButton _btnAction;
        private System.Windows.Forms.Button _btnPrintClaims;
        private System.Windows.Forms.Button _btnSubmitClaims;
        private System.Windows.Forms.Button _btnSendStatements;
        private System.Windows.Forms.Button _btnRebillByAge;
        private ClaimTransactionPanePlugin _transactionPanePlugin;
        private ClaimBrowserTransactionPane _transactionControl;
        private ClaimTransactionsMenuHelper _transactionsMenuHelper;
        /// <summary>
        /// Computed once in the constructor. InitBrowser reads this flag to decide whether the
        /// Submit E-Claims button is added at all.
        /// </summary>
        private bool _eClaimsSendEnabled;
        private bool _eStatementsSendEnabled;
        private int _practiceId;
        private decimal _claimBalance;
        private bool _isUncollectible;
        /// <summary>
        /// Status menu items loaded once. They supply the bucket list to the find control and the
        /// filter lookup in GetClaimStatusQueryFilterByMenuItemID.
        /// </summary>
        private DataView _dvClaimStatusMenuItems;
        /// <summary>
        /// Filled by EnforceSecurity. UpdateButtons and UpdateUI combine these with the selection
        /// to enable actions.
        /// </summary>
        private bool _editPermissions;
        private bool _readPermissions;
        private bool _postTransactionPermission;
        private bool _printPermission;
        private bool _eclaimsPermission;
        private bool _patientStatementsPermission;
        /// <summary>
        /// Software feature flags set in OnLoadTask. They stay false until then, or when the
        /// section is not a PracticeController.
        /// </summary>
        private bool _allowElectronicClaims;
        private bool _allowPatientStatements;

        /// <summary>
        /// Write-only. Setting it replaces the criteria, shows them in the find control, selects
        /// _AllBucket and reloads the grid at once.
        /// </summary>
        public SearchCriteria ClaimSearchCriteria
        {
            set
            {
                _criteria = value;
                FindControl.Set(_criteria.QueryDomain, _criteria.Query);
                FindControl.BucketSelectedValue = _AllBucket;
                PopulateBrowser();
            }
        }

        public ClaimBrowserTask(ClaimBrowserTaskParameters parameters)
            : base((int)parameters["PracticeID"])
        {
            // Runs first because InitTransactionPane builds the plugin from _practiceId and
            // _closingDate.
            HandleParameters(parameters);
            bool statementsEnabled = false;
            bool claimsEnabled = false;
            // A missing key gives null, and null or any text other than true/false makes
            // bool.Parse throw. The empty catch then leaves the switch false.
            try
            {
                statementsEnabled = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["Clearinghouse.PatientStatements.Enabled"]);
            }
            catch
            {
            }
            try
            {
                claimsEnabled = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["Clearinghouse.Claims.Enabled"]);
            }
            catch
            {

            }

            // The practice is fetched only when at least one switch is on. With both off, no
            // broker call is made and both send flags stay false.
            if (claimsEnabled || statementsEnabled)
            {
                DataSet practiceData = FetchPracticeData(_practiceId);
                DataRow row = practiceData.Tables.Contains("PRACTICE") ? practiceData.Tables["PRACTICE"].Rows[0] : null;
                // E-claims sending needs both the config switch and the practice flags; statements
                // likewise need their config switch plus enrollment and send flags. A failed fetch
                // (reported there) leaves both off.
                _eClaimsSendEnabled = claimsEnabled && row != null && (int)row["EClaimsEnrollmentStatusID"] == (int)eClaimsEnrollmentStatus.Completed && (bool)row["EClaimsSendEnabled"];
                _eStatementsSendEnabled = statementsEnabled && row != null && (bool)row["EnrolledForEStatements"] && (bool)row["EStatementsSendEnabled"];
            }

            // Detaches the find-now and show-all handlers from the browser's current find control
            // before that control is replaced below.
            _browser.FindControl.FindNowClicked -= new EventHandler(Event_FindNowClicked);
            _browser.FindControl.ShowAllClicked -= new EventHandler(Event_FindShowAllClicked);

            ClaimFindControl claimFindControl = new ClaimFindControl();
            claimFindControl.BorderStyle = BorderStyle.FixedSingle;
            claimFindControl.Dock = DockStyle.Top;

            // One ClaimFindControl serves as the browser's top control, its find control and this
            // task's FindControl.
            _browser.TopControl = _browser.FindControl = FindControl = claimFindControl;

            // Ctrl+O and Ctrl+A are registered as task shortcuts after InitBrowser. The button
            // captions are replaced there with shorter text.
            _btnEdit = new ShortcutButton("Open... (Ctrl+O)", Shortcut.CtrlO);
            _btnAction = new ShortcutButton("Action... (Ctrl+A)", Shortcut.CtrlA);
            _btnPrintClaims = new System.Windows.Forms.Button();
            _btnSubmitClaims = new System.Windows.Forms.Button();
            _btnSendStatements = new System.Windows.Forms.Button();
            _btnRebillByAge = new System.Windows.Forms.Button();

            // Order matters here. The menu helper is given the pane plugin, and InitBrowser ends
            // in EnforceSecurity, whose UpdateUI uses the pane, the menu helper and the buttons.
            InitTransactionPane();
            InitTransactionsMenu();
            InitBrowser();
            // InitBrowser calls Close when the status menu items cannot be loaded. Returning skips
            // shortcut registration and the first population.
            if (IsClosed)
            {
                return;
            }

            // The shortcuts call the same handlers as the Action and Open buttons.
            RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Action_Click), Shortcut.CtrlA, _btnAction.GetType()));
            RegisterShortcut(new ShortcutEntry(new EventHandler(Event_EditClaim), Shortcut.CtrlO, _btnEdit.GetType()));

            _browser.Grid.SelectedRowsChanged += new EventHandler<DataEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsChanged);

            // Runs after InitBrowser, so the bucket list and search topics are already on the find
            // control when criteria or a bucket are set.
            HandleSearchCriteriaParameters(parameters);
            PopulateBrowser();

            base.SetTitle(TITLE_NAME);
        }

        /// <summary>
        /// Handle input parameters
        /// </summary>
        private void HandleParameters(GeneralParameters parameters)
        {
            // Both keys are required. A missing key throws ApplicationException and ends
            // construction.
            if (parameters.ContainsKey("PracticeID"))
            {
                _practiceId = (int)parameters["PracticeID"];
            }
            else
            {
                throw new ApplicationException("PracticeID is required");
            }

            if (parameters.ContainsKey("ClosingDate"))
            {
                _closingDate = (ClosingTheBooksDate)parameters["ClosingDate"];
            }
            else
            {
                throw new ApplicationException("ClosingDate is required");
            }
        }

        private void HandleSearchCriteriaParameters(ClaimBrowserTaskParameters parameters)
        {
            // Precedence runs dashboard criteria, then SearchCriteria, then a bucket ID, then
            // defaults.
            if (parameters.ContainsKey("DashboardSearchCriteria"))
            {
                _criteria = (SearchCriteria)parameters["DashboardSearchCriteria"];
                // Dashboard criteria are always turned into a search on eligibility issue type
                // Action, whatever query they arrived with.
                _criteria.Query = ((int)EncounterIssueTypes.Action).ToString();
                _criteria.QueryDomain = ClaimSearchQueryParameter.EligibilityIssueTypeID.ToString();
                FindControl.Set(_criteria.QueryDomain, _criteria.Query);
            }
            else if (parameters.ContainsKey("SearchCriteria"))
            {
                _criteria = (SearchCriteria)parameters["SearchCriteria"];
                FindControl.Set(_criteria.QueryDomain, _criteria.Query);
            }
            else
            {
                // A BucketFilterID of zero or below counts as none given, so the default bucket
                // and ClaimID search are used.
                if (parameters.BucketFilterID > 0)
                {
                    FindControl.BucketSelectedValue = parameters.BucketFilterID;
                }
                else  //Set default values for "Bucket" and "Find By" radio buttons
                {
                    // ClaimID becomes the reset query. ResetSearchCriteria uses it now, and Show
                    // All uses it later.
                    ResetSearchQuery = ClaimSearchQueryParameter.ClaimID.ToString();
                    ResetSearchCriteria();
                }
            }
        }

        /// <summary>
        /// The plugin calls back into this task. UpdateClaimInfo pushes the current selection
        /// again, and TransactionApplied reloads the grid.
        /// </summary>
        private void InitTransactionPane()
        {
            _transactionPanePlugin = new ClaimTransactionPanePlugin(_practiceId, _closingDate, true);
            _transactionPanePlugin.UpdateClaimInfo = new ClaimTransactionPanePlugin.UpdateClaimInfoEvent(TransactionPaneTask_UpdateClaimInfo);
            _transactionPanePlugin.TransactionPanePlugin_TransactionApplied = new ClaimTransactionPanePlugin.TransactionAppliedEvent(TransactionPaneTask_TransactionApplied);

            _browser.BottomControl = _transactionControl = _transactionPanePlugin.TransactionControl;
            // The transaction control must already sit inside a Panel, or this cast throws.
            AttachPluginControl((System.Windows.Forms.Panel)_transactionControl.Parent, _transactionPanePlugin);
            _transactionControl.Dock = DockStyle.Bottom;
        }

        private void InitTransactionsMenu()
        {
            // The helper works on the same plugin as the pane. Its context menu becomes the task
            // control's right-click menu.
            _transactionsMenuHelper = new ClaimTransactionsMenuHelper(_transactionPanePlugin, _practiceId, null);
            _control.ContextMenuStrip = _transactionsMenuHelper.ActionsContextMenu;
        }

        private void InitBrowser()
        {
            // Sorting is done on the server. SortedColumn and SortOrder go to GetClaimSummary, so
            // a sort change triggers a fresh PopulateBrowser.
            PageSize = PAGE_SIZE;
            ShowAllShortcutDefault = true;

            _browser.Grid.SortedColumn = "DateOfService";
            _browser.Grid.SortOrder = "DESC";
            _browser.Grid.AfterSortChanged += new EventHandler(Grid_AfterSortChanged);

            _btnEdit.Text = "Open...";
            _btnEdit.Click += new EventHandler(Event_EditClaim);
            _browser.AddButton(_btnEdit);

            _btnAction.Text = "Action...";
            _btnAction.Click += new EventHandler(Event_Action_Click);
            _browser.AddButton(_btnAction);

            _btnPrintClaims.Text = "Print Claims...";
            _btnPrintClaims.Click += new EventHandler(Event_PrintClaims);
            _browser.AddButton(_btnPrintClaims);

            _btnSubmitClaims.Text = "Submit E-Claims...";
            _btnSubmitClaims.Click += new EventHandler(Event_SubmitClaims);
            // The Submit button is added only when e-claims sending is enabled. UpdateButtons
            // still decides whether it is enabled.
            if (_eClaimsSendEnabled)
            {
                _browser.AddButton(_btnSubmitClaims);
            }

            _btnSendStatements.Text = "Send Statements...";
            _btnSendStatements.Click += new EventHandler(Event_SendStatements);
            _browser.AddButton(_btnSendStatements);

            _btnRebillByAge.Text = "Rebill by Age";
            _btnRebillByAge.Click += new EventHandler(Event_RebillByAge);

            _browser.Grid.MultilineSelectAllowed = true;

            // Double-click opens the claim detail instead of the base handler. EnforceSecurity
            // removes it again when read permission is missing.
            _browser.Grid.DoubleClick -= new EventHandler(Event_GridDoubleClicked);
            _browser.Grid.DoubleClick += new EventHandler(Event_EditClaim);

            _transactionPanePlugin.ShowTransactionWindow = false;
            // LoadClaimStatusMenuData returns null on failure, once it has shown the error: the
            // task then closes before it opens.
            _dvClaimStatusMenuItems = LoadClaimStatusMenuData();
            if (_dvClaimStatusMenuItems == null)
            {
                Close();
                return;
            }
            InitClaimStatusMenu();

            // Topics come from ClaimSearchQueryParameter through the override below, which can
            // drop the eligibility topic.
            SetSearchTopics(typeof(ClaimSearchQueryParameter));

            EditTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;

            // Runs last because its UpdateUI needs the buttons, the pane and the menu helper to
            // exist.
            EnforceSecurity();
        }

        public override void OnLoadTask()
        {
            base.OnLoadTask();

            // Features are read only under a PracticeController. Otherwise Send Statements stays
            // hidden and Submit E-Claims stays disabled.
            if (Section is PracticeController)
            {
                _allowElectronicClaims = ((PracticeController)Section).SoftwareFeatures.AllowFeature(SoftwareFeature.EClaims);
                _allowPatientStatements = ((PracticeController)Section).SoftwareFeatures.AllowFeature(SoftwareFeature.PatientStatements);
            }

            UpdateUI();
        }

        public override void OnTaskActivated()
        {
            base.OnTaskActivated();

            FindControl.Focus();
        }

        /// <summary>
        /// Releases the pane plugin attachment, the menu helper and all six buttons before the base
        /// unload.
        /// </summary>
        protected override void OnUnload()
        {
            DetachPluginControl(_transactionPanePlugin);
            _transactionsMenuHelper.Dispose();

            _btnAction.Dispose();
            _btnEdit.Dispose();
            _btnPrintClaims.Dispose();
            _btnRebillByAge.Dispose();
            _btnSendStatements.Dispose();
            _btnSubmitClaims.Dispose();

            base.OnUnload();
        }

        /// <summary>
        /// Caches all six permissions, then refreshes the UI so buttons and pane reflect them
        /// before the base class applies its own security.
        /// </summary>
        protected override void EnforceSecurity()
        {
            _editPermissions = SystemSettingsController.HasPermission(SecurityPermission.ClaimsBrowserAreaEdit);
            _readPermissions = SystemSettingsController.HasPermission(SecurityPermission.ClaimsBrowserAreaRead);
            _postTransactionPermission = SystemSettingsController.HasPermission(SecurityPermission.ClaimsBrowserAreaPostTransaction);
            _printPermission = SystemSettingsController.HasPermission(SecurityPermission.ClaimsBrowserAreaPrint);
            _eclaimsPermission = SystemSettingsController.HasPermission(SecurityPermission.ClaimsBrowserAreaEClaims);
            _patientStatementsPermission = SystemSettingsController.HasPermission(SecurityPermission.ClaimsBrowserAreaPatientStatements);

            if (!_readPermissions)
            {
                _browser.Grid.DoubleClick -= new EventHandler(Event_EditClaim);
            }

            UpdateUI();

            base.EnforceSecurity();
        }

        private void SetSearchCriteria(string queryDomain, string query)
        {
            // Resets StartRecord to zero, so every new search starts from the first page.
            _criteria.StartRecord = 0;
            _criteria.QueryDomain = queryDomain;
            _criteria.Query = query;
        }

        protected override void OnFindNowClicked()
        {
            // The search topic's Data is the ClaimSearchQueryParameter name, which becomes the
            // query domain.
            SetSearchCriteria(FindControl.SearchTopic.Data.ToString(), FindControl.SearchText);
            PopulateBrowser();
        }

        protected override void OnFindShowAllClicked()
        {
            // Clears the find text and restores the default ClaimID criteria before reloading.
            FindControl.Clear();
            ResetSearchCriteria();
            PopulateBrowser();
        }

        private void UpdateButtons()
        {
            // Open, Print, Submit and Rebill need exactly one selected row. For example, with two
            // rows selected, MultiSelected is true and all four are disabled, while Send
            // Statements depends only on permission and feature.
            bool Selected = _currentSelectedRows.Count > 0;
            bool MultiSelected = _currentSelectedRows.Count > 1;
            // Compared after ToLower, so "Patient" and "PATIENT" both count as assigned to the
            // patient.
            bool AssignedToPatient = _currentAssignedTo.ToLower() == "patient";

            _btnEdit.Enabled = (Selected && !MultiSelected && _readPermissions);
            _btnPrintClaims.Enabled = (Selected && !MultiSelected && _printPermission);
            _btnSubmitClaims.Enabled = (Selected && !MultiSelected && _eclaimsPermission && _allowElectronicClaims);
            _btnRebillByAge.Enabled = (Selected && !MultiSelected && _postTransactionPermission);
            _btnSendStatements.Enabled = _patientStatementsPermission;
            _btnSendStatements.Visible = _allowPatientStatements;

            if (_currentClaimStatusQueryFilter.StartsWith("Pending"))
            {
                _btnRebillByAge.Enabled = (Selected && !MultiSelected && _postTransactionPermission);
            }

            // The helper reshapes its context menu for the selection. It returns whether
            // transaction actions apply, and that result drives the pane and the Action button
            // below.
            bool TransactionPaneEnabled = _transactionsMenuHelper.UpdateActionsContextMenu(
                _currentSelectedRows.Count,
                _completedSelected,
                _noResponseSelected,
                _pendingSelected,
                AssignedToPatient,
                _printPermission,
                _deniedSelected,
                _unCollectibleSelected,
                _collectibleSelected
                );

            // With no selection the pane and the Action button are disabled whatever the menu
            // helper returns; without post-transaction permission the pane stays disabled.
            _transactionControl.Enabled = (Selected == false || !_postTransactionPermission ? false : TransactionPaneEnabled);
            _btnAction.Enabled = (Selected == false ? false : TransactionPaneEnabled);
        }

        /// <summary>
        /// Reads the first selected row only. A failed TryParse leaves the ID or count at 0 and a
        /// date at DateTime.MinValue, and a DBNull balance becomes 0.
        /// </summary>
        private void UpdateCurrentClaimInfo()
        {
            if (_currentSelectedRows.Count == 0)
            {
                return;
            }

            // The position is remembered so PopulateBrowser can reselect this row after a reload.
            if (_bindingManager != null)
            {
                _currentClaimPosition = _bindingManager.Position;
            }

            int.TryParse(_currentSelectedRows[0].Cells[EDIT_ID_COLUMN_NAME].Value.ToString(), out _currentClaimID);
            int.TryParse(_currentSelectedRows[0].Cells["ClaimCount"].Value.ToString(), out _currentClaimCount);
            DateTime.TryParse(_currentSelectedRows[0].Cells["CreatedDate"].Value.ToString(), out _currentClaimCreationDate);
            DateTime.TryParse(_currentSelectedRows[0].Cells["FirstBillDate"].Value.ToString(), out _currentClaimFirstBillDate);
            _currentAssignedTo = _currentSelectedRows[0].Cells["AssignedToDisplayName"].Value.ToString();
            _claimBalance = _currentSelectedRows[0].Cells["Balance"].Value != DBNull.Value ? Convert.ToDecimal(_currentSelectedRows[0].Cells["Balance"].Value) : 0;
            bool.TryParse(_currentSelectedRows[0].Cells["Uncollectible"].Value.ToString(), out _isUncollectible);
        }

        private void Grid_SelectedRowsChanged(object sender, DataEventArgs<SelectedRowsCollection> e)
        {
            _currentSelectedRows = e.Data;
            UpdateUI();
        }

        /// <summary>
        /// Order matters here. Claim info goes to the pane first, then the flags are rebuilt, then
        /// the pane mode is set, and UpdateButtons last reads those flags.
        /// </summary>
        private void UpdateUI()
        {
            TransactionPaneTask_UpdateClaimInfo();

            // The flags are rebuilt only once data is bound. Before that, UpdateButtons works with
            // their previous values.
            if (_bindingManager != null)
            {
                bool closedClaimSelected = false;
                _completedSelected = false;
                _noResponseSelected = false;
                _pendingSelected = false;
                _unCollectibleSelected = false;
                _collectibleSelected = false;

                if (_currentSelectedRows.Count > 0)
                {
                    for (int i = 0; i < _currentSelectedRows.Count; i++)
                    {
                        string statusText = _currentSelectedRows[i].Cells["Status"].Value.ToString();
                        // Any status other than "Completed" marks a non-completed selection. For
                        // example, Completed plus Pending Patient sets closedClaimSelected,
                        // _completedSelected and _pendingSelected all to true.
                        if (statusText != "Completed")
                        {
                            closedClaimSelected = true;
                        }
                        else
                        {
                            _completedSelected = true;
                        }
                        if (statusText.Equals("no response", StringComparison.OrdinalIgnoreCase))
                        {
                            _noResponseSelected = true;
                        }
                        else if (statusText.Equals("pending insurance", StringComparison.OrdinalIgnoreCase)
                            || statusText.Equals("pending patient", StringComparison.OrdinalIgnoreCase))
                        {
                            _pendingSelected = true;
                        }
                        if (statusText.Equals("Denied", StringComparison.OrdinalIgnoreCase))
                        {
                            _deniedSelected = true;
                        }
                        else
                        {
                            _deniedSelected = false;
                        }
                        // The cell text must be "True" or "False" in any case, or
                        // Convert.ToBoolean throws. A row marked uncollectible sets
                        // _collectibleSelected, and an unmarked row sets _unCollectibleSelected.
                        bool isUncollectible = Convert.ToBoolean(_currentSelectedRows[i].Cells["Uncollectible"].Value.ToString());
                        if (isUncollectible)
                        {
                            _collectibleSelected = true;
                        }
                        else
                        {
                            _unCollectibleSelected = true;
                        }
                    }
                }
                // Without post-transaction permission the pane is disabled, and UpdateButtons
                // keeps it so whatever the menu helper returns.
                if (!_postTransactionPermission)
                {
                    _transactionControl.Enabled = false;
                }
                else
                {
                    // Second argument is true only when every selected row is Completed. Third is
                    // true when any row is no-response or pending.
                    _transactionControl.SetMode(
                        _currentSelectedRows.Count > 1,
                        !closedClaimSelected,
                        _noResponseSelected || _pendingSelected,
                        _deniedSelected,
                        _unCollectibleSelected,
                        _collectibleSelected
                        );
                }
            }

            UpdateButtons();
        }

        /// <summary>
        /// Also called by the plugin through its UpdateClaimInfo callback. It sends the first row's
        /// details plus every selected claim, row and encounter.
        /// </summary>
        private void TransactionPaneTask_UpdateClaimInfo()
        {
            UpdateCurrentClaimInfo();

            // pass claimIds to transaction pane
            List<DataRow> selectedRows = new List<DataRow>();
            foreach (UltraGridRow row in _currentSelectedRows)
            {
                // Grid rows must be bound to DataRowView items for this cast to yield the
                // underlying DataRow.
                selectedRows.Add((row.ListObject as DataRowView).Row);
            }

            _transactionPanePlugin.UpdatedClaimInfo(_currentClaimID, _currentClaimCreationDate, _currentClaimFirstBillDate, _claimBalance,
                SelectedClaims, selectedRows, SelectedEncounters, _currentClaimCount);
        }

        /// <summary>
        /// Claim IDs in selection order, read from the ClaimID cell of each selected row.
        /// </summary>
        private List<int> SelectedClaims
        {
            get
            {
                List<int> claimIDList = new List<int>();
                for (int i = 0; i < _currentSelectedRows.Count; i++)
                {
                    claimIDList.Add(Convert.ToInt32(_currentSelectedRows[i].Cells[EDIT_ID_COLUMN_NAME].Value));
                }
                return claimIDList;
            }
        }

        /// <summary>
        /// Deduplicated with Contains. For example, three claims on encounters 7, 7 and 9 give [7,
        /// 9].
        /// </summary>
        private List<int> SelectedEncounters
        {
            get
            {
                List<int> encounterIDList = new List<int>();
                for (int i = 0; i < _currentSelectedRows.Count; i++)
                {
                    int encounterId = Convert.ToInt32(_currentSelectedRows[i].Cells["EncounterID"].Value);
                    // Only add unique encounters to list
                    if (!encounterIDList.Contains(encounterId))
                    {
                        encounterIDList.Add(encounterId);
                    }
                }
                return encounterIDList;
            }
        }

        private void TransactionPaneTask_TransactionApplied()
        {
            // Refresh the browser
            PopulateBrowser();
        }

        /// <summary>
        /// Sorting is done by the server query, so any sort change refetches the data.
        /// </summary>
        private void Grid_AfterSortChanged(object sender, EventArgs e)
        {
            PopulateBrowser();
        }

        private void Event_Action_Click(object sender, EventArgs args)
        {
            // Passes the Action button itself to the helper, which handles the action menu for it.
            _transactionsMenuHelper.Event_Action_Click(_btnAction);
        }

        private void Event_EditClaim(object sender, EventArgs args)
        {
            EditClaim();
        }

        private void Event_PrintClaims(object sender, EventArgs e)
        {
            PrintClaims();
        }

        private void Event_SubmitClaims(object sender, EventArgs e)
        {
            SubmitClaims();
        }

        private void Event_SendStatements(object sender, EventArgs e)
        {
            SendStatements();
        }

        private void Event_RebillByAge(object sender, EventArgs e)
        {
            RebillByAge();
        }

        private void EditClaim()
        {
            // Refreshes the current claim first, so the detail opens for the first row selected
            // now.
            UpdateCurrentClaimInfo();

            TaskRequest request = new TaskRequest();
            request.TaskName = EDIT_TASK_NAME;
            request.RequestMode = RequestMode.Task;
            request.Parameters = new SimpleDetailParameters(_currentClaimID, true);
            request.ResultHandler = new TaskResultHandler(Detail_Result);
            OnSwitchTo(request);
        }

        private void PrintClaims()
        {
            // The wizards get no parameters. They share Detail_Result, which reloads the grid only
            // on a successful result.
            TaskRequest request = new TaskRequest();
            request.TaskName = "Claim Printing Wizard";
            request.RequestMode = RequestMode.Task;
            request.ResultHandler = new TaskResultHandler(Detail_Result);
            OnSwitchTo(request);
        }

        private void SubmitClaims()
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Submit Electronic Claims Wizard";
            request.RequestMode = RequestMode.Task;
            request.ResultHandler = new TaskResultHandler(Detail_Result);
            OnSwitchTo(request);
        }

        private void SendStatements()
        {
            // Records an analytics event with the practice and the source before the statements
            // wizard opens.
            AmplitudeClient.Track(
                _practiceId, 
                new AmplitudeEvent()
                {
                    EventType = "Billing: Patient Statements Wizard Launched",
                    EventProperties = new Dictionary<string, object>()
                    {
                        { "Source", "ClaimsBrowser" }
                    }
                });
            TaskRequest request = new TaskRequest();
            request.TaskName = "Patient Statements Submit Wizard";
            request.RequestMode = RequestMode.Task;
            request.ResultHandler = new TaskResultHandler(Detail_Result);
            OnSwitchTo(request);
        }

        private void RebillByAge()
        {
            RebillDurationDialog dialog = new RebillDurationDialog();
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();
            // Nothing happens unless the dialog returns OK. A duration of zero or less only shows
            // a message and makes no broker call.
            if (DialogResult.OK == result)
            {
                int duration = dialog.Duration;
                if (duration > 0)
                {
                    bool rebilled = false;
                    try
                    {
                        // Broker errors and exceptions are reported through ExceptionHandler and
                        // not rethrown, so the browser still refreshes afterwards; only a rebill
                        // the server took is reported as successful.
                        IClaimBroker broker = BrokerFactory.GetClaimBroker();
                        UpdateServiceResponse response = broker.RebillAgedClaimsForPractice(_practiceId, duration);
                        if (!response.Success)
                        {
                            ExceptionHandler.HandleServiceResponseError(response, Message_RebillError, false);
                        }
                        rebilled = response.Success;
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    PopulateBrowser();
                    if (rebilled)
                    {
                        MessageBox.Show("Rebill By Age Successful!", "Rebill By Age", MessageBoxButtons.OK);
                    }
                }
                else
                {
                    MessageBox.Show("Duration must be greater than zero.", "Information", MessageBoxButtons.OK);
                }
            }
        }

        private void Detail_Result(object sender, ResultEventArgs e)
        {
            // A cancelled or failed child task returns no successful result and leaves the grid as
            // it is.
            if (e.ResultObject == null || !e.ResultObject.Success)
            {
                return;
            }

            PopulateBrowser();
        }

        protected override void PopulateBrowser()
        {
            // Must come before base.PopulateBrowser, because PopulateSummaryData sends this filter
            // with the query.
            _currentClaimStatusQueryFilter = GetClaimStatusQueryFilterByMenuItemID(FindControl.BucketSelectedValue);
            base.PopulateBrowser();

            try
            {
                // Only a saved position above zero is restored. Both the position and the claim ID
                // are then reset, so a later reload does not reselect the row.
                if (_currentClaimPosition > 0)
                {
                    _bindingManager.Position = _currentClaimPosition;
                    _browser.Grid.UnSelect();
                    _browser.Grid.SelectedIndex = _bindingManager.Position;
                    _currentClaimPosition = -1;
                    _currentClaimID = -1;
                }
            }
            catch { }

            UpdateUI();
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            // Without summary read permission no query runs, and null is returned.
            if (!SystemSettingsController.HasPermission(SecurityPermission.ClaimsBrowserAreaReadSummary))
            {
                return null;
            }

            IClaimBroker broker = BrokerFactory.GetClaimBroker();

            QueryServiceResponse response = broker.GetClaimSummary(_practiceId, _currentClaimStatusQueryFilter, _criteria, _browser.Grid.SortedColumn, _browser.Grid.SortOrder);
            
            if (response != null && response.Success)
            {
                DataTable claimStatTable = response.Data.Tables[_ClaimSummaryTable];

                // Get list of claim ids for transaction pane
                List<int> ids = new List<int>();
                int id;
                // DataSet table lookup falls back to a case-insensitive match, so "Claims" finds
                // the CLAIMS table. IDs that fail to parse are skipped.
                foreach (DataRow row in response.Data.Tables["Claims"].Rows)
                {
                    if (int.TryParse(row[EDIT_ID_COLUMN_NAME].ToString(), out id))
                    {
                        ids.Add(id);
                    }
                }
                // The plugin receives every claim ID on the current page, not just the selected
                // ones.
                _transactionPanePlugin.ClaimIDs = ids;

                // Adds a writable Checked column set to false on every row, but only when the
                // server data lacks one.
                if (!claimStatTable.Columns.Contains("Checked"))
                {
                    DataColumn column = claimStatTable.Columns.Add("Checked", typeof(bool));
                    column.ReadOnly = false;
                    foreach (DataRow row in claimStatTable.Rows)
                    {
                        row["Checked"] = false;
                    }
                }
            }
            return response;
        }

        protected override DataTable FilterData(DataSet data)
        {
            // No client-side filtering is done. The grid gets the CLAIMS table exactly as the
            // server returned it.
            return data.Tables[_ClaimSummaryTable];
        }

        protected override DataSet GetColumnData(string key)
        {
            // Column definitions come from an XML resource named by key and are read into a
            // DataSet.
            string xml = (string)LoadNamedResource(key, "ColumnDefinitions");
            StringReader reader = new StringReader(xml);
            DataSet data = new DataSet();
            data.ReadXml(reader);

            if (!EncountersArea.EligibilityTrackingFeatureEnabledPractices[this.CurrentPracticeID])
            {
                // When the practice lacks eligibility tracking, the definition row whose field is
                // EligibilityIssueTypeID is removed. Select(...)[0] requires that row to exist.
                DataRow rowToRemove = data.Tables[0].Select("field='" + ClaimSearchQueryParameter.EligibilityIssueTypeID.ToString() + "'")[0];
                data.Tables[0].Rows.RemoveAt(data.Tables[0].Rows.IndexOf(rowToRemove));
                // Commits the removal, so the row does not remain as a pending change.
                data.Tables[0].AcceptChanges();
            }
            return data;
        }

        protected override void SetSearchTopics(Type enumType)
        {
            ArrayList enums = new ArrayList();
            Array types = Enum.GetValues(enumType);
            foreach (Enum type in types)
            {
                // Display text comes from the enum value's description, falling back to its name.
                // The topic's Data is always the name, which OnFindNowClicked later uses as the
                // query domain.
                string text = EnumDescription.GetDescription(type) == null ? type.ToString() : EnumDescription.GetDescription(type);
                enums.Add(new SearchTopic(text, type.ToString()));
            }

            // The eligibility topic is offered only to practices with eligibility tracking. This
            // matches the column removal in GetColumnData.
            if (!EncountersArea.EligibilityTrackingFeatureEnabledPractices[this.CurrentPracticeID])
            {
                SearchTopic topicToRemove = null;

                foreach (SearchTopic topic in enums)
                {
                    if (topic.Data == ClaimSearchQueryParameter.EligibilityIssueTypeID.ToString())
                    {
                        topicToRemove = topic;
                        break;
                    }
                }
                if (topicToRemove != null)
                {
                    enums.Remove(topicToRemove);
                }
            }

            SetSearchTopics((SearchTopic[])enums.ToArray(typeof(SearchTopic)));
        }

        private string ConvertHashtableToXml(Hashtable hashtable)
        {
            // Writes items as <item key=".." value=".."/> inside <hashtable>, with values escaped
            // by SecurityElement.Escape. Every key is cast to string, so a non-string key throws
            // InvalidCastException.
            StringBuilder builder = new StringBuilder();
            builder.Append("<hashtable>");
            foreach (string key in hashtable.Keys)
            {
                builder.AppendFormat("<item key=\"{0}\" value=\"{1}\"/>",
                    key,
                    SecurityElement.Escape(Convert.ToString(hashtable[key]))
                );
            }
            builder.Append("</hashtable>");
            return builder.ToString();
        }

        /// <summary>
        /// Reads the child elements of the first &lt;hashtable&gt; element. Hashtable.Add throws
        /// ArgumentException on a repeated key, and an element with no children gives an empty
        /// table.
        /// </summary>
        private Hashtable ConvertXmlToHashtable(string xml)
        {
            Hashtable hashtable = new Hashtable();

            XPathDocument document = new XPathDocument(new StringReader(xml));
            XPathNavigator navigator = document.CreateNavigator();
            XPathNodeIterator iterator = navigator.Select("//hashtable");
            if (iterator.MoveNext() && iterator.Current.MoveToChild(XPathNodeType.Element))
            {
                do
                {
                    hashtable.Add(
                        iterator.Current.GetAttribute("key", ""),
                        iterator.Current.GetAttribute("value", "")
                    );
                }
                while (iterator.Current.MoveToNext());
            }
            return hashtable;
        }

        #region ClaimMenu functions

        private DataView LoadClaimStatusMenuData()
        {
            QueryServiceResponse response = null;
            IGeneralBroker broker;
            try
            {
                // The wait cursor is reset in finally on every path, including both early null
                // returns.
                Cursor.Current = Cursors.WaitCursor;
                broker = BrokerFactory.GetGeneralBroker();
                response = broker.GetClaimStatusMenuItems();
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return null;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Copy detaches the table from the response DataSet, so this view keeps its own rows
            // for the task's lifetime.
            return new DataView(response.Data.Tables[0].Copy());
        }

        private void InitClaimStatusMenu()
        {
            // With no menu items the find control keeps its existing bucket data.
            if (_dvClaimStatusMenuItems.Count > 0)
            {
                FindControl.BucketData = _dvClaimStatusMenuItems;
            }
        }

        #endregion

        private DataSet FetchPracticeData(int _practiceId)
        {
            DataSet practiceDetailData = new DataSet();

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                QueryServiceResponse response = broker.GetPracticeAbridgedDetail(_practiceId);
                if (response.Success)
                {
                    practiceDetailData = response.Data;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
            }
            catch (Exception ex1)
            {
                ExceptionHandler.HandleException(ex1);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // On failure or exception, an empty DataSet is returned: the caller finds no
            // PRACTICE table and leaves both send flags off.
            return practiceDetailData;
        }

        /// <summary>
        /// Reloads only when the bucket's filter text differs from the current one. A bucket
        /// mapping to the same filter triggers no query.
        /// </summary>
        private void UpdateBrowserFilter(int claimStatusMenuItemID)
        {
            string claimStatusQueryFilter = GetClaimStatusQueryFilterByMenuItemID(claimStatusMenuItemID);

            if (claimStatusQueryFilter != _currentClaimStatusQueryFilter)
            {
                _currentClaimStatusQueryFilter = claimStatusQueryFilter;
                PopulateBrowser();
                UpdateUI();
                FindControl.Focus();
            }
        }

        private string GetClaimStatusQueryFilterByMenuItemID(int claimStatusMenuItemID)
        {
            // Builds a RowFilter on the item ID. For example, ID 1 gives "ClaimStatusMenuItemID =
            // 1", and the first match's ClaimStatusQueryFilter is returned, or "" when nothing
            // matches.
            string strFilter = "ClaimStatusMenuItemID = " + Convert.ToString(claimStatusMenuItemID);
            // A new view over the underlying table, so any filter or sort on
            // _dvClaimStatusMenuItems does not affect the lookup.
            DataView dvToFilter = new DataView(_dvClaimStatusMenuItems.Table);
            dvToFilter.RowFilter = strFilter;
            if (dvToFilter.Count > 0)
            {
                return (string)dvToFilter[0]["ClaimStatusQueryFilter"];
            }
            return "";
        }

        /// <summary>
        /// Disposes only the members that have been created, each behind a null check.
        /// </summary>
        public void Dispose()
        {
            if (_transactionPanePlugin != null)
            {
                _transactionPanePlugin.Dispose();
            }
            if (_transactionControl != null)
            {
                _transactionControl.Dispose();
            }
            if (_transactionsMenuHelper != null)
            {
                _transactionsMenuHelper.Dispose();
            }
            if (FindControl != null)
            {
                FindControl.Dispose();
            }
            if (_dvClaimStatusMenuItems != null)
            {
                _dvClaimStatusMenuItems.Dispose();
            }
        }
    }
}
