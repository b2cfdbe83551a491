/*
 * Implements a paged, tabbed browser of a practice's clearinghouse responses, with views of single
 * reports and bulk "mark as reviewed". The constructor reads two app settings and the practice
 * record, sets up the search criteria, builds the find control, buttons and context menu, and
 * loads column definitions. OnLoadTask then builds the tabs from the practice's software features
 * and selects the starting tab. Tab changes, find, paging and the unreviewed checkbox all change
 * the shared `_currentCriteria` and then re-query through PopulateBrowser, which calls
 * PopulateSummaryData. Row selection is stored in `_selectedRows` and drives which actions are
 * enabled and which IDs are sent for bulk review.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Configuration;


using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;

using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;

using Infragistics.Win.UltraWinGrid;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [SoftwareFeatureRestriction(typeof(SoftwareFeatureGroupAny), SoftwareFeature.PatientStatementsSend, SoftwareFeature.EClaimsSend)]
    [HelpTopicId("170")]
    [TaskName("Practice Clearinghouse Report Browser")]
    public class ClearinghouseReportBrowserTask : BaseBrowserTaskController
    {

        #region Constants

        protected const int PAGE_SIZE = 20;
        protected const string SHORTCUT_NAME = "Practice Clearinghouse Report Browser";
        protected const string EDIT_TASK_NAME = "Clearinghouse Report Detail";
        protected const string ERA_TASK_NAME = "Clearinghouse ERA Detail";
        protected const string TITLE_NAME = "Find Clearinghouse Report";

        protected const string ACTION_LABEL_VIEW = "View";
        protected const string ACTION_LABEL_MARKAS_REVIEWED = "Mark as Reviewed";

        protected const string EDIT_ID_COLUMN_NAME = "ClearinghouseResponseID";
        protected const string RESPONSE_TYPE_COLUMN_NAME = "ResponseType";

        protected const int ERA_RESPONSE_TYPE = 33; //ClearinghouseResponseTypeID of an ERA type.

        #region Error Messages
        protected const string Message_InvalidClearinghouseLogin = "Sorry, the system could not login to the clearinghouse. Please check to make sure the username and password are set correctly and try again.";
        #endregion

        #region Confirmation Messages

        protected const string MESSAGE_BULK_REVIEW_CONFIRM = "Are you sure you want to mark these reports as reviewed?";
        protected const string MESSAGE_DEFAULT_REVIEW_CONFIRM = "Are you sure you want to mark this report as reviewed?";
        #endregion Confirmation Messages

        private const string _FindingHelpTopicID = "170";
        private const string _ElectronicRemittanceHelpTopicID = "216";

        #endregion

        #region Members

        /// <summary>
        /// This flag is used to Determine if eClaims sending is available for the practice.
        /// </summary>
        private bool _eClaimsSendEnabled;
        /// <summary>
        /// This Flag is used to determine if ePatientStatements sending is available for the practice.
        /// </summary>
        private bool _eStatementsSendEnabled;

        /// <summary>
        /// Created in InitBrowser; every member that reads it depends on InitBrowser having run
        /// first.
        /// </summary>
        protected ClearinghouseFindControl _findControl;
        /// <summary>
        /// Reads and writes the ShowUnReviewed checkbox; when checked, PopulateSummaryData asks
        /// only for unreviewed responses.
        /// </summary>
        protected bool ShowReviewed
        {
            get { return _findControl.ShowUnReviewed.Checked; }
            set { _findControl.ShowUnReviewed.Checked = value; }
        } 
        private bool _allowPatientStatements = true;
        private bool _allowElectronicClaims = true;

        /// <summary>
        /// Shared search state: paging (StartRecord, MaxRecords) and the QueryArea, QueryDomain and
        /// Query parameters sent to the broker.
        /// </summary>
        ParameterizedSearchCriteria _currentCriteria = new ParameterizedSearchCriteria();

        /// <summary>
        /// Starts empty so Count checks work before the grid first reports a selection.
        /// </summary>
        private SelectedRowsCollection _selectedRows;
        private ContextMenuStrip _actionsContextMenu;
        /// <summary>
        /// Maps each action label to its context menu item so UpdateButtons can enable it alongside
        /// the matching button.
        /// </summary>
        private Dictionary<string, ToolStripItem> _actionsToolStripItems;
        protected Button _markAsReviewed;

        /// <summary>
        /// The tab area being searched; comes from the task parameters and changes with each tab
        /// selection.
        /// </summary>
        private ClearinghouseResponseTypeSearchQueryDomain _queryArea;
        /// <summary>
        /// Name of the ClearinghouseResponseSearchQueryDomain value in use, stored as a string
        /// because it goes straight into the query parameters.
        /// </summary>
        private string _queryDomain = ClearinghouseResponseSearchQueryDomain.All.ToString();
        private int _practiceId;
        #endregion

        #region Constructors
        /// <summary>
        /// The PracticeID used for queries and detail tasks comes from `parameters`, not from the
        /// `practiceId` argument passed to the base.
        /// </summary>
        public ClearinghouseReportBrowserTask(int practiceId, GeneralParameters parameters)
            : base(true, practiceId)
        {
            bool patientStatementsEnabled = false;
            bool eclaimsEnabled = false;

            _selectedRows = new SelectedRowsCollection();
            _practiceId = (int)parameters["PracticeID"];
            _queryArea = (ClearinghouseResponseTypeSearchQueryDomain)parameters["QueryArea"];

            //Get configuration information on features.
            try
            {
                // A missing or unparsable setting throws, is swallowed, and leaves the feature off
                // (false).
                patientStatementsEnabled = bool.Parse(ConfigurationManager.AppSettings["Clearinghouse.PatientStatements.Enabled"]);
            }
            catch
            {
            }
            try
            {
                eclaimsEnabled = bool.Parse(ConfigurationManager.AppSettings["Clearinghouse.Claims.Enabled"]);
            }
            catch
            {
            }

            //If any of the 2 are enabled, Get the attributes of the practice in a single call.
            if (eclaimsEnabled || patientStatementsEnabled)
            {
                // The practice is fetched only when at least one of the two settings is on;
                // otherwise both send flags keep their default of false.
                var practiceDetails = FetchPracticeData(_practiceId);

                // FetchPracticeData returns an empty DataSet when the call fails (and reports it):
                // with no PRACTICE table both send flags stay off. A successful response is
                // assumed to hold at least one row.
                var practiceRow = practiceDetails.Tables.Contains("PRACTICE") ? practiceDetails.Tables["PRACTICE"].Rows[0] : null;
                // With no practice row the state is 0, so the eClaims condition fails before the
                // row is read.
                var optionIState = practiceRow != null ? (int)practiceRow["EClaimsEnrollmentStatusID"] : 0;


                //Get the Configuration and the state of the practice to 
                //determine if we can show each button and set 
                //the domain.
                _eClaimsSendEnabled = (eclaimsEnabled
                                      && optionIState == 2
                                      && (bool)practiceRow["EClaimsSendEnabled"]);

                _eStatementsSendEnabled = (patientStatementsEnabled
                                          && practiceRow != null
                                          && (bool)practiceRow["EnrolledForEStatements"]
                                          && (bool)practiceRow["EStatementsSendEnabled"]);
            }
            // Order matters: criteria need only `_queryArea`, but InitBrowser creates
            // `_findControl`, which the border style below uses.
            ResetSearchCriteria();
            InitBrowser();

            SetTitle(TITLE_NAME);
            LoadColumnData();

            _findControl.BorderStyle = BorderStyle.FixedSingle;
        }
        #endregion

        #region Methods

        #region Event Handlers

        /// <summary>
        /// Tab order is All (initially selected), then Claims and ElectronicRemittance, then
        /// PatientStatements, then ClaimAcknowledgementReports. With both features allowed that is
        /// five tabs; with neither, only All.
        /// </summary>
        private void SetupTabStrip()
        {
            ArrayList list = new ArrayList();
            list.Add(new TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.All, true));

            if (_allowElectronicClaims)
            {
                list.Add(new TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.Claims));
                list.Add(new TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.ElectronicRemittance));
            }
            if (_allowPatientStatements)
            {
                list.Add(new TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.PatientStatements));
            }
            if (_allowElectronicClaims)
            {
                list.Add(new TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.ClaimAcknowledgementReports));
            }

            SetTabStrip((TabStripPageInfo[])list.ToArray(typeof(TabStripPageInfo)));
        }


        public override void OnLoadTask()
        {
            // The feature flags default to true, so if Section is not a PracticeController every
            // tab is shown.
            base.OnLoadTask();

            if (Section is PracticeController)
            {
                _allowPatientStatements = (Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.PatientStatementsSend);
                _allowElectronicClaims = (Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.EClaimsSend);
            }
            SetupTabStrip();
            EnforceSecurity();
            LoadColumnData();
            // The starting tab is found by the description of the area passed in the task
            // parameters.
            PopulateBrowser(EnumDescriptionHelper.GetDescription(_queryArea));
        }
        /// <summary>
        /// Manual population of browser chosing tab and thus query area
        /// </summary>
        /// <param name="tabPageTitle">title of tab to populate</param>
        protected void PopulateBrowser(string tabPageTitle)
        {
            // If the named tab is not the current one, this only selects it and returns, leaving
            // the load to the tab change handling; otherwise it queries right away.
            if (!_tabStrip.TabPages[tabPageTitle].Equals(_tabStrip.SelectedTab))
            {
                _tabStrip.TabPages[tabPageTitle].Selected = true;
                return;
            }

            PopulateBrowser();
        }

        public void RefreshBrowser()
        {
            PopulateBrowser();
        }

        protected override void AttachUIEvents()
        {
            _browser.FindControl.FindNowClicked += Event_FindNowClicked;
            _browser.FindControl.ShowAllClicked += Event_FindShowAllClicked;
            _browser.Grid.DoubleClick += Event_GridDoubleClicked;
            _browser.Grid.NextClicked += Event_GridNextClicked;
            _browser.Grid.PreviousClicked += Event_GridPreviousClicked;
            _browser.Grid.PageChanged += Event_GridPageChanged;
            _browser.Grid.KeyDown += Grid_KeyDown;
        }

        private void Event_GridPageChanged(object sender, EventArgs e)
        {
            // Turns the 1-based page number into a start record, for example page 3 at 20 per page
            // gives 40.
            int newPage = (_browser.Grid.CurrentPage - 1) * _browser.Grid.ItemsPerPage;

            // Re-queries only when the start actually changes, so a page change after Next or
            // Previous already set StartRecord does not fetch twice; page 0 gives a negative value
            // and is ignored.
            if (newPage >= 0 && _currentCriteria.StartRecord != newPage)
            {
                _currentCriteria.StartRecord = newPage;
                PopulateBrowser();
            }
        }

        protected override void OnFindNowClicked()
        {

            // With no search topic chosen the search spans all domains. `_findControl` and
            // `_browser.FindControl` are the same object, set in InitBrowser.
            string domain = ClearinghouseResponseSearchQueryDomain.All.ToString();
            if (_findControl.SearchTopic != null)
            {
                domain = _browser.FindControl.SearchTopic.Data.ToString();
            }
            // Going through SetSearchCriteria also puts paging back at the first record.
            SetSearchCriteria(_findControl.SearchText, _queryArea, domain);
            PopulateBrowser();
        }

        protected override void OnGridNextClicked()
        {
            // The next page starts where the current one ends.
            _currentCriteria.StartRecord = _browser.Grid.EndIndex;
            PopulateBrowser();
        }

        protected override void OnGridPreviousClicked()
        {
            // Steps back one page from the current start, clamped at 0; for example StartIndex 41
            // with PageSize 20 gives 20, and StartIndex 10 gives 0.
            int newStart = _browser.Grid.StartIndex - PageSize - 1;
            newStart = newStart < 0 ? 0 : newStart;
            _currentCriteria.StartRecord = newStart;
            PopulateBrowser();
        }

        protected override void OnTabStripSelectionChanged()
        {
            // Each tab's Tag holds its ClearinghouseResponseTypeSearchQueryDomain value, set in
            // SetupTabStrip.
            _queryArea = (ClearinghouseResponseTypeSearchQueryDomain)SelectedTab.Tag;
            // Column definitions are looked up per tab, so they are reloaded before the new area
            // is queried.
            LoadColumnData();
            // Keeps the current search text and domain but moves to the new area and back to the
            // first record.
            SetSearchCriteria(_findControl.SearchText, _queryArea, _queryDomain);
            // Lets pending window messages be processed before the base handling of the tab change
            // runs.
            Application.DoEvents();
            base.OnTabStripSelectionChanged();

            // The ERA tab uses its own help topic; every other tab uses the finding topic.
            if (_queryArea == ClearinghouseResponseTypeSearchQueryDomain.ElectronicRemittance)
            {
                HelpTopicId = _ElectronicRemittanceHelpTopicID;
            }
            else
            {
                HelpTopicId = _FindingHelpTopicID;
            }
        }
        protected override void ResetSearchCriteria()
        {
            // Clears the text, resets the domain to All and the start to 0, but keeps the current
            // area.
            _currentCriteria.MaxRecords = PAGE_SIZE;
            _queryDomain = ClearinghouseResponseSearchQueryDomain.All.ToString();
            SetSearchCriteria("", _queryArea, _queryDomain);
        }

        protected override DataSet GetColumnData(string key)
        {
            // Before the tab strip has a selection (for example during construction) there are no
            // column definitions.
            if (SelectedTab == null)
            {
                return null;
            }

            DataSet ds = new DataSet();
            // The resource name joins the key and the tab's area, for example key "Summary" on the
            // Claims tab gives "Summary_Claims".
            string xml =
                (string)
                    LoadNamedResource(key + "_" + SelectedTab.Tag.ToString(), "ColumnDefinitions");
            ds.ReadXml(new System.IO.StringReader(xml));
            return ds;
        }

        #endregion


        #region Helpers

        /// <summary>
        /// The single place where the query parameters are written; every change of search moves
        /// back to the first record.
        /// </summary>
        private void SetSearchCriteria(string query, ClearinghouseResponseTypeSearchQueryDomain area, string domain)
        {
            _queryArea = area;
            _queryDomain = domain;
            _currentCriteria.StartRecord = 0;
            // Area and domain are sent as their string names.
            _currentCriteria.QueryParameters["QueryArea"] = _queryArea.ToString();
            _currentCriteria.QueryParameters["QueryDomain"] = _queryDomain;
            _currentCriteria.QueryParameters["Query"] = query;
        }

        /// <summary>
        /// Called from the constructor, so an override runs before the constructor finishes its
        /// remaining steps.
        /// </summary>
        protected virtual void InitBrowser()
        {
            //Setup formatting
            PageSize = PAGE_SIZE;
            ShowAllShortcutDefault = true;
            //Setup search criteria
            _findControl = new ClearinghouseFindControl();
            _browser.FindControl = _findControl;
            _browser.TopControl = _findControl;
            _findControl.Width = _browser.Width;
            SetSearchTopics(typeof(ClearinghouseResponseSearchQueryDomain));
            // Toggling the unreviewed filter re-queries at once.
            _findControl.ShowUnReviewed.CheckedChanged += Event_ShowUnReviewedChanged;
            _browser.Grid.SelectedRowsChanged += Grid_SelectedRowsChanged;

            // The standard edit button is reused, relabelled "View", to open the report detail.
            AddButtons(BrowserButtons.Edit, SHORTCUT_NAME);
            EditButton.Text = ACTION_LABEL_VIEW;
            _markAsReviewed = new Button();
            _markAsReviewed.Text = ACTION_LABEL_MARKAS_REVIEWED;
            _markAsReviewed.Click += MarkAsReviewd_Click;
            _browser.AddButton(_markAsReviewed);
            // Multi-row selection lets bulk review act on several rows.
            _browser.Grid.MultilineSelectAllowed = true;
            SetupActionsContextMenu();

            // Both new and edit requests point at the report detail task; StartEditTask below
            // chooses the task itself.
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
            EnforceSecurity();
        }

        /// <summary>
        /// Keeps the grid's latest selection for the bulk actions and ConfirmReview, and refreshes
        /// which actions are enabled.
        /// </summary>
        protected void Grid_SelectedRowsChanged(object sender, DataEventArgs<SelectedRowsCollection> e)
        {
            _selectedRows = e.Data;
            UpdateButtons();
        }

        protected override void StartEditTask(BrowserEventArgs args)
        {
            // Does nothing unless edit settings exist and the row has the ID column.
            if (EditTaskName != "" && EditIDColumnName != "" && args.Row.Row.Table.Columns.Contains(EditIDColumnName))
            {
                int RecordID = (int)args.Row[EditIDColumnName];
                int responseType = (int)args.Row[RESPONSE_TYPE_COLUMN_NAME];
                TaskRequest request = new TaskRequest();
                // Rows of the ERA response type open the ERA detail task; every other type opens
                // the report detail task, with the same parameters.
                if (responseType == ERA_RESPONSE_TYPE)
                {
                    request.TaskName = ERA_TASK_NAME;
                    GeneralParameters param = new GeneralParameters();
                    param.Add("ClearinghouseReportID", RecordID);
                    param.Add("PracticeSpecific", true);
                    param.Add("PracticeID", this._practiceId);
                    request.Parameters = param;
                }
                else
                {
                    request.TaskName = EDIT_TASK_NAME;
                    GeneralParameters param = new GeneralParameters();
                    param.Add("ClearinghouseReportID", RecordID);
                    param.Add("PracticeSpecific", true);
                    param.Add("PracticeID", this._practiceId);
                    request.Parameters = param;
                }
                // With EditBlock the detail task runs exclusively and this browser records itself
                // as blocked by it.
                request.RequestMode = EditBlock ? RequestMode.TaskExclusive : RequestMode.TaskBackground;
                request.ResultHandler = Event_Edit_Result;
                if (OnSwitchTo(request) && EditBlock)
                {
                    Blocked = true;
                    BlockReason = EditBlockMessage;
                    BlockTask = request.RunningTask;
                }
            }
        }

        private void Event_ShowUnReviewedChanged(object sender, EventArgs e)
        {
            PopulateBrowser();
        }
        private void MarkAsReviewd_Click(object sender, EventArgs e)
        {
            // Runs only with at least one selected row and a Yes in the confirmation dialog.
            if (_selectedRows.Count > 0 && ConfirmReview())
            {
                RunBatchUpdate(ACTION_LABEL_MARKAS_REVIEWED);
            }
        }
        protected override void EnforceSecurity()
        {
            // Viewing requires the clearinghouse response view permission; it is set before the
            // base applies the permissions.
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.ClearinghouseResponseView);
            base.EnforceSecurity();
        }

        private bool ConfirmReview()
        {
            string message = "";
            // One selected row gets the singular message; any other count gets the bulk message.
            if (_selectedRows.Count == 1)
            {
                message = string.Format(MESSAGE_DEFAULT_REVIEW_CONFIRM, (int)_selectedRows[0].Cells[EDIT_ID_COLUMN_NAME].Value);
            }
            else
            {
                message = string.Format(MESSAGE_BULK_REVIEW_CONFIRM, _selectedRows.Count);
            }

            // The dialog uses the active form's title as its caption.
            DialogResult response = MessageBox.Show(message, Form.ActiveForm.Text, MessageBoxButtons.YesNo);
            if (DialogResult.Yes == response)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only if the broker call reports success. An unknown label throws, the throw
        /// is caught, reported, and gives false. The grid is re-queried in every case.
        /// </summary>
        private bool RunBatchUpdate(string actionLabel)
        {
            bool success;

            using (new CursorScope(Cursors.WaitCursor))
            {
                try
                {
                    // IDs are read before the broker call, from the selection current at that
                    // moment.
                    var selected = GetSelectedClearinghouseResponseIDs();
                    var broker = BrokerFactory.GetBillBroker();
                    UpdateServiceResponse response;
                    switch (actionLabel)
                    {
                        case ACTION_LABEL_MARKAS_REVIEWED:
                            response = broker.BulkReviewClearinghouseResponses(selected);
                            break;
                        default:
                            throw new InvalidOperationException("Unable to process Batch Update named: " + actionLabel);
                    }
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "There was an error updating the selected Clearinghouse responses.", false);
                        success = false;
                    }
                    else 
                    {
                        success = true;
                    }

                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex);
                    success = false;
                }
                finally
                {
                    // Runs on success and failure alike so the grid shows the reviewed state as
                    // stored.
                    PopulateBrowser();
                }
            }
            return success;
        }
        /// <summary>
        /// Collects the response ID of each selected row, in selection order; an empty selection
        /// gives an empty list.
        /// </summary>
        private IList<int> GetSelectedClearinghouseResponseIDs()
        {
            IList<int> list = new List<int>(_selectedRows.Count);
            foreach (UltraGridRow row in _selectedRows)
            {
                list.Add((int)row.Cells[EDIT_ID_COLUMN_NAME].Value);
            }
            return list;
        }

        private void SetupActionsContextMenu()
        {
            // Context menu items mirror the View and Mark as Reviewed buttons and are kept by
            // label for UpdateButtons.
            _actionsContextMenu = new ContextMenuStrip(); _actionsToolStripItems = new Dictionary<string, ToolStripItem>();
            ToolStripItem item = _actionsContextMenu.Items.Add(ACTION_LABEL_VIEW);
            item.Click += Event_EditClicked;
            _actionsToolStripItems[ACTION_LABEL_VIEW] = item;
            item = _actionsContextMenu.Items.Add(ACTION_LABEL_MARKAS_REVIEWED);
            item.Click += Event_Selected_Mark_As_Reviewed;
            _actionsToolStripItems[ACTION_LABEL_MARKAS_REVIEWED] = item;
            // The menu is attached to the task's main control, not only to the grid.
            _control.ContextMenuStrip = _actionsContextMenu;
        }

        /// <summary>
        /// Same rule as the button: needs a selection and confirmation.
        /// </summary>
        private void Event_Selected_Mark_As_Reviewed(object sender, EventArgs e)
        {
            if (_selectedRows.Count > 0 && ConfirmReview())
            {
                RunBatchUpdate(ACTION_LABEL_MARKAS_REVIEWED);
            }
        }

        /// <summary>
        /// Returns the broker's DataSet on success; on a failed response or an exception it reports
        /// the problem and returns an empty DataSet. The wait cursor is always restored.
        /// </summary>
        private DataSet FetchPracticeData(int _practiceId)
        {
            DataSet ds = new DataSet();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();

                QueryServiceResponse response = broker.GetPracticeAbridgedDetail(_practiceId);
                if (response.Success)
                {
                    ds = response.Data;
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return ds;

        }
        protected void UpdateButtons()
        {
            // View needs exactly one row; Mark as Reviewed is enabled whenever at least one row is
            // selected.
            bool anyRowSelected = _selectedRows.Count > 0;
            bool multiRowsSelected = _selectedRows.Count > 1;
            //Editing accepts only one row
            EditButton.Enabled = _actionsToolStripItems[ACTION_LABEL_VIEW].Enabled = (anyRowSelected && !multiRowsSelected);
            //Marking as reviewed accepts all rows
            _markAsReviewed.Enabled = _actionsToolStripItems[ACTION_LABEL_MARKAS_REVIEWED].Enabled = (anyRowSelected) ? true : multiRowsSelected;

            //Disable browser operations if not enabled in dynamic Config.
            if (!PracticeController.ClearinghouseReportsBulkReviewFeatureEnabled)
            {
                // When the bulk review feature is off, the button is hidden and the context menu
                // is emptied on each update. The dictionary still holds the items, so setting
                // their Enabled state above does not fail.
                _markAsReviewed.Visible = false;
                _actionsContextMenu.Items.Clear();
            }
        }

        #endregion

        #region Data
        protected override QueryServiceResponse PopulateSummaryData()
        {

            var broker = BrokerFactory.GetBillBroker();

            var showReviewed = ClearinghouseResponseReviewedStatus.Any;
            // Checked asks for only unreviewed responses; unchecked asks for any status.
            if (_findControl.ShowUnReviewed.Checked)
            {
                showReviewed = ClearinghouseResponseReviewedStatus.OnlyUnReviewed;
            }

            // The criteria carry the paging, area, domain and text set by the handlers above.
            var response = broker.GetClearinghouseResponseSummary(_practiceId, showReviewed, _currentCriteria);
            // A failed response is reported and not shown (a null response leaves the grid as it is).
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response, "", false);
                return null;
            }

            // The SourceName and Notes columns are made writable so RebrandDataRows can rewrite
            // their values. The first table is assumed to hold both columns.
            var data = response.Data.Tables[0];
            data.Columns["SourceName"].ReadOnly = false;
            data.Columns["Notes"].ReadOnly = false;
            AppearanceManager.RebrandDataRows(data, "SourceName", "Notes");

            return response;
        }

        #endregion

        #endregion
    }
}
