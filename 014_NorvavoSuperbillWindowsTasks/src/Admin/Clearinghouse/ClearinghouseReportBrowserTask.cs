/*
 * Lets practice administrators page through clearinghouse responses, split by response type across
 * five tabs, open one in a detail task, and mark a selection as reviewed. All search state sits in
 * _currentCriteria. Tab changes, Find Now and the grid's Next/Previous handlers rewrite its query
 * parameters or start record and then repopulate, and PopulateSummaryData passes it to the bill
 * broker. Grid selection is mirrored into _selectedRows, which drives button and menu enabling,
 * the review confirmation and the IDs sent in a bulk review. The constructor resets the criteria
 * before building the tabs and browser, then populates before loading column definitions.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Forms;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Windows.UI.Controls.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CefSharp;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Clearinghouse
{
    [Norvavo.Windows.Tasks.HelpTopicId("334")]
    [Norvavo.Windows.Tasks.TaskName("Company Clearinghouse Report Browser")]
    public class ClearinghouseReportBrowserTask :
        Norvavo.Superbill.Windows.Tasks.Controllers.BaseBrowserTaskController
    {
        /// <summary>
        /// Used both as the browser's PageSize and as the criteria's MaxRecords, so the requested
        /// record count matches the page size the Previous handler steps back by.
        /// </summary>
        protected const Int32 PAGE_SIZE = 20;
        protected const string SHORTCUT_NAME = "Company Clearinghouse Report Browser";
        protected const string EDIT_TASK_NAME = "Clearinghouse Report Detail";
        protected const string TITLE_NAME = "Find Clearinghouse Report";
        protected const string ACTION_LABEL_VIEW = "View";
        protected const string ACTION_LABEL_MARKAS_REVIEWED = "Mark as Reviewed";

        /// <summary>
        /// Key of the integer ID column. It is read when opening the detail task, when building the
        /// single-row confirmation and when collecting IDs for a bulk review, and a row whose table
        /// lacks it can't be opened.
        /// </summary>
        protected const string EDIT_ID_COLUMN_NAME = "ClearinghouseResponseID";
        protected Norvavo.Superbill.Windows.UI.Controls.FindControl _findControl;
        protected Button _markAsReviewed;
        /// <summary>
        /// The base's Edit button (shown as View), under the name this browser uses.
        /// </summary>
        private Button _edit { get { return _editButton; } }
        /// <summary>
        /// Starts as an empty collection so the Count checks in the button and review handlers work
        /// before the grid raises its first selection change. Afterwards it holds whatever
        /// collection the grid last reported.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.SelectedRowsCollection _selectedRows;

        protected const string Message_InvalidClearinghouseLogin = "Sorry, the system could not login to the clearinghouse. Please check to make sure the username and password are set correctly and try again.";
        /// <summary>
        /// ConfirmReview picks this text when more than one row is selected and the next one when
        /// exactly one is.
        /// </summary>
        protected const string MESSAGE_BULK_REVIEW_CONFIRM = "Are you sure you want to mark these reports as reviewed?";
        protected const string MESSAGE_DEFAULT_REVIEW_CONFIRM = "Are you sure you want to mark this report as reviewed?";

        private ContextMenuStrip _actionsContextMenu;
        /// <summary>
        /// Context menu items keyed by their labels, so UpdateButtons can enable each one together
        /// with its matching button.
        /// </summary>
        private Dictionary<string, ToolStripItem> _actionsToolStripItems;

        /// <summary>
        /// Response type of the selected tab, written into the QueryArea parameter on every
        /// SetSearchCriteria call.
        /// </summary>
        private ClearinghouseResponseTypeSearchQueryDomain _queryArea;
        private Norvavo.Superbill.BrokerServer.Definition.ParameterizedSearchCriteria _currentCriteria = new Norvavo.Superbill.BrokerServer.Definition.ParameterizedSearchCriteria();
        /// <summary>
        /// Search topic name sent as QueryDomain. ResetSearchCriteria resets it to AdvancedSearch
        /// and Find Now replaces it with the chosen topic.
        /// </summary>
        string _queryDomain = ClearinghouseResponseSearchQueryDomain.AdvancedSearch.ToString(); //empty search topic

        public ClearinghouseReportBrowserTask(int practiceId)
            : base(false, practiceId)
        {
            //Initialize Browser Parameters
            _getDataAsync = true;
            _selectedRows = new Infragistics.Win.UltraWinGrid.SelectedRowsCollection();
            // Runs before InitBrowser, so it must not touch _findControl. It uses the
            // still-default _queryArea and an empty query.
            this.ResetSearchCriteria();

            SetupTabStrip();
            InitBrowser();  	  					         
            PopulateBrowser();
            SetTitle(TITLE_NAME);
            LoadColumnData();
            // InitBrowser sets the find control's border to None, and this later assignment leaves
            // it FixedSingle.
            _findControl.BorderStyle = BorderStyle.FixedSingle;

        }

        /// <summary>
        /// Sets the TemplateCategory TabStrip that switches the TaskPadItem filter.
        /// </summary>
        void SetupTabStrip()
        {
            // Instantiate the tabs
            System.Collections.ArrayList tabStripPages = new System.Collections.ArrayList();
            // OnTabStripSelectionChanged casts SelectedTab.Tag to this enum, so each page's value
            // becomes the query area and part of the column resource name.
            tabStripPages.Add(new Norvavo.Superbill.Windows.Tasks.Controllers.TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.Received, true));
            tabStripPages.Add(new Norvavo.Superbill.Windows.Tasks.Controllers.TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.Validations));
            tabStripPages.Add(new Norvavo.Superbill.Windows.Tasks.Controllers.TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.Rejected));
            tabStripPages.Add(new Norvavo.Superbill.Windows.Tasks.Controllers.TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.Pending));
            tabStripPages.Add(new Norvavo.Superbill.Windows.Tasks.Controllers.TabStripPageInfo(null, ClearinghouseResponseTypeSearchQueryDomain.SubmittedTest));

            // ArrayList.ToArray with the element type yields the typed TabStripPageInfo array that
            // SetTabStrip takes.
            this.SetTabStrip((Norvavo.Superbill.Windows.Tasks.Controllers.TabStripPageInfo[])tabStripPages.ToArray(typeof(Norvavo.Superbill.Windows.Tasks.Controllers.TabStripPageInfo)));
        }

        protected override void OnTabStripSelectionChanged()
        {
            // Column definitions depend on the tab's response type, so they are reloaded as soon
            // as the area changes.
            _queryArea = (ClearinghouseResponseTypeSearchQueryDomain)SelectedTab.Tag;
            LoadColumnData();

            // Keeps the typed text and the current topic but switches the area. SetSearchCriteria
            // also resets StartRecord to 0, so the new tab starts on its first page.
            SetSearchCriteria(_findControl.SearchText, this._queryArea, this._queryDomain);

            UpdateUI();

            //Forced update columns width.Without it, it will not update.
            Application.DoEvents();

            base.OnTabStripSelectionChanged();
        }

        private void UpdateUI()
        {
        }


        protected override DataSet GetColumnData(string key)
        {
            DataSet ds = new DataSet();
            // The resource name joins the key and the selected tab's enum name, so key K on the
            // Rejected tab reads "K_Rejected" and each tab gets its own column layout. SelectedTab
            // must be set before this runs.
            string xmlRes = (string)LoadNamedResource(key + "_" + this.SelectedTab.Tag.ToString(), "ColumnDefinitions");
            // The resource must be XML that a DataSet can read. A missing resource gives a null
            // string, which StringReader rejects with ArgumentNullException.
            ds.ReadXml(new System.IO.StringReader(xmlRes));
            return ds;
        }

        protected override void AttachUIEvents()
        {
            try
            {
            }
            finally
            {
                base.AttachUIEvents();
            }
        }

        protected override void ResetSearchCriteria()
        {
            // Only MaxRecords is set here; StartRecord and the query parameters come from
            // SetSearchCriteria.
            _currentCriteria.MaxRecords = PAGE_SIZE;
            _queryDomain = ClearinghouseResponseSearchQueryDomain.AdvancedSearch.ToString(); //empty search topic
            this.SetSearchCriteria("", this._queryArea, this._queryDomain);
        }

        /// <summary>
        /// Applies Search Parameters for FindControl Processing.
        /// </summary>
        private void SetSearchCriteria(string query, ClearinghouseResponseTypeSearchQueryDomain area, string domain)
        {
            _queryArea = area;
            _queryDomain = domain;

            // Any new query, area or domain starts again at the first record. The paging handlers
            // set StartRecord without going through here.
            _currentCriteria.StartRecord = 0;
            // QueryArea is sent as the enum name, QueryDomain as a topic name and Query as the raw
            // search text, which may be empty.
            _currentCriteria.QueryParameters["QueryArea"] = _queryArea.ToString();
            _currentCriteria.QueryParameters["QueryDomain"] = _queryDomain;
            _currentCriteria.QueryParameters["Query"] = query;
        }

        protected override void OnFindNowClicked()
        {
            // Falls back to AdvancedSearch when no topic is chosen.
            string searchArea = ClearinghouseResponseSearchQueryDomain.AdvancedSearch.ToString();

            if (null != _findControl.SearchTopic)
            {
                // _findControl and _browser.FindControl are the same control, assigned in
                // InitBrowser. The topic's Data becomes QueryDomain.
                searchArea = _browser.FindControl.SearchTopic.Data.ToString();
            }


            // The tab's area is kept, and the search restarts at record 0 before the fetch.
            this.SetSearchCriteria(_findControl.SearchText, this._queryArea, searchArea);
            PopulateBrowser();
        }

        protected override void OnGridNextClicked()
        {

            // The next page starts at the grid's EndIndex. SetSearchCriteria isn't called, so the
            // query parameters stay as they were.
            _currentCriteria.StartRecord = _browser.Grid.EndIndex;
            PopulateBrowser();
        }

        protected override void OnGridPreviousClicked()
        {
            // Steps back one page plus one from the grid's StartIndex. With StartIndex 41 and
            // PageSize 20 this gives 20; with StartIndex 15 it gives -6, which the next step
            // clamps to 0.
            Int32 start = _browser.Grid.StartIndex - this.PageSize - 1;

            //If at the beginning don't go negative.
            start = start < 0 ? 0 : start;

            _currentCriteria.StartRecord = start;
            PopulateBrowser();
        }

        protected virtual void InitBrowser()
        {
            this.PageSize = PAGE_SIZE;
            this.ShowAllShortcutDefault = true;

            _findControl = _browser.FindControl;
            _findControl.BorderStyle = BorderStyle.None;
            // Topics come from the admin variant of the search domain enum, and OnFindNowClicked
            // reads the chosen one back.
            this.SetSearchTopics(typeof(ClearinghouseResponseSearchQueryDomainAdmin));

            // Every selection change replaces _selectedRows and recomputes the button and menu
            // states.
            _browser.Grid.SelectedRowsChanged += new EventHandler<DataEventArgs<Infragistics.Win.UltraWinGrid.SelectedRowsCollection>>(Grid_SelectedRowsChanged);

            this.AddButtons(Norvavo.Superbill.Windows.Tasks.Controllers.BrowserButtons.Edit, SHORTCUT_NAME);
            // The Edit button is relabeled View, and UpdateButtons enables it only when a single
            // row is selected.
            _edit.Text = ACTION_LABEL_VIEW;

            _markAsReviewed = new Button();
            _markAsReviewed.Text = ACTION_LABEL_MARKAS_REVIEWED;
            // Clicking this button and clicking the matching context menu item run the same
            // confirm-then-update steps.
            _markAsReviewed.Click += new EventHandler(MarkAsReviewd_Click);
            this._browser.AddButton(_markAsReviewed);

            // Multi-row selection is what lets a bulk review cover several responses at once.
            _browser.Grid.MultilineSelectAllowed = true;

            SetupActionsContextMenu();

            // Both names point at the detail task. StartEditTask also requires EditIDColumnName to
            // be non-empty.
            EditTaskName = EDIT_TASK_NAME;
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
            EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
            // Reading this browser requires only the practice administration menu permission. No
            // new, edit or delete permissions are set here.
            ReadSecurityPermissions = Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions.CreateSinglePermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.PracticeAdministrationMenu);
            base.EnforceSecurity();
        }

        protected override void StartEditTask(Norvavo.Superbill.Windows.Tasks.Controllers.BrowserEventArgs args)
        {

            // Opens nothing if either name is empty or if the row's table lacks the ID column.
            if (this.EditTaskName != "" && this.EditIDColumnName != "" && args.Row.Row.Table.Columns.Contains(this.EditIDColumnName))
            {
                // The cell must hold a boxed Int32; any other type throws InvalidCastException.
                Int32 editID = (Int32)args.Row[this.EditIDColumnName];
                Norvavo.Windows.Tasks.TaskRequest rq = new Norvavo.Windows.Tasks.TaskRequest();
                rq.TaskName = EDIT_TASK_NAME;
                Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters param = new Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters();
                param.Add("ClearinghouseReportID", editID);
                // The detail task receives the report ID together with PracticeSpecific set to
                // false.
                param.Add("PracticeSpecific", false);
                rq.Parameters = param;
                // EditBlock chooses Block or Additive mode, and it also decides below whether this
                // task marks itself blocked.
                rq.RequestMode = this.EditBlock ? Norvavo.Windows.Tasks.RequestMode.Block : Norvavo.Windows.Tasks.RequestMode.Additive;
                rq.ResultHandler = new Norvavo.Windows.Tasks.TaskResultHandler(Event_Edit_Result);
                bool retv = OnSwitchTo(rq);
                if (this.EditBlock)
                {
                    // Blocked state is recorded only when the switch succeeded, and it is tied to
                    // rq.RunningTask.
                    if (retv)
                    {
                        this.Blocked = true;
                        this.BlockReason = this.EditBlockMessage;
                        this.BlockTask = rq.RunningTask;
                    }
                }
            }
        }

        private void Event_ShowUnReviewedChanged(object sender, EventArgs e)
        {
            PopulateBrowser();
        }

        protected void Grid_SelectedRowsChanged(object sender, Norvavo.Windows.UI.Controls.Tasks.DataEventArgs<Infragistics.Win.UltraWinGrid.SelectedRowsCollection> e)
        {
            _selectedRows = e.Data;
            UpdateButtons();
        }

        private void MarkAsReviewd_Click(object sender, EventArgs e)
        {
            // Because of the short-circuit, no confirmation box appears when nothing is selected.
            if (_selectedRows.Count > 0 && ConfirmReview())
            {
                RunBatchUpdate(ACTION_LABEL_MARKAS_REVIEWED);
            }
        }

        private bool ConfirmReview()
        {
            string message = "";
            // Exactly one row gets the single-report wording and two or more get the bulk wording.
            // The single-row branch still casts that row's ID cell to Int32.
            if (_selectedRows.Count == 1)
            {
                message = string.Format(MESSAGE_DEFAULT_REVIEW_CONFIRM, (Int32)_selectedRows[0].Cells[EDIT_ID_COLUMN_NAME].Value);
            }
            else
            {
                message = string.Format(MESSAGE_BULK_REVIEW_CONFIRM, _selectedRows.Count);
            }

            // The caption comes from the active form. Only Yes confirms; any other result returns
            // false.
            DialogResult r = MessageBox.Show(message, Form.ActiveForm.Text, MessageBoxButtons.YesNo);
            if (DialogResult.Yes == r)
            {
                return true;
            }

            return false;
        }

        private bool RunBatchUpdate(string actionLabel)
        {
            // The wait cursor lasts through both the update and the refresh in finally, because
            // the using scope encloses them.
            using (var c = new Norvavo.Windows.Forms.CursorScope(Cursors.WaitCursor))
            {
                try
                {
                    IList<Int32> selectedClearinghouseResponseIDs = GetSelectedClearinghouseResponseIDs();
                    var broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetBillBroker();

                    BrokerServer.Definition.UpdateServiceResponse updateResult;
                    // Only the Mark as Reviewed label is handled. Any other label throws, and the
                    // catch below reports the error and the method returns false.
                    switch (actionLabel)
                    {
                        case ACTION_LABEL_MARKAS_REVIEWED:
                            // All selected IDs go to the broker in one call.
                            updateResult = broker.BulkReviewClearinghouseResponses(selectedClearinghouseResponseIDs);
                            break;
                        default:
                            throw new InvalidOperationException("Unable to process Batch Update named: " + actionLabel);
                    }

                    if (!updateResult.Success)
                    {
                        // A failed response is reported without rethrowing and yields false.
                        ExceptionHandler.HandleServiceResponseError(updateResult, "There was an error updating the selected Clearinghouse responses.", false);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex);
                }
                finally
                {
                    // Runs on success, failure and exception alike, so the grid reloads after
                    // every attempt, even before a successful return completes.
                    PopulateBrowser();
                }

                return false;
            }
        }

        private IList<Int32> GetSelectedClearinghouseResponseIDs()
        {
            // IDs are gathered in the collection's order into a list sized to the selection.
            IList<Int32> ids = new List<Int32>(_selectedRows.Count);
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in _selectedRows)
            {
                ids.Add((Int32)row.Cells[EDIT_ID_COLUMN_NAME].Value);
            }

            return ids;
        }

        protected void UpdateButtons()
        {
            var itemsSelected = _selectedRows.Count > 0;
            var multipleItemsSelected = _selectedRows.Count > 1;

            // View needs exactly one selected row: 0 rows turn it off, 1 turns it on, 3 turn it
            // off. The chained assignment sets the button and the menu item together.
            _edit.Enabled = _actionsToolStripItems[ACTION_LABEL_VIEW].Enabled = itemsSelected && !multipleItemsSelected;
            // The conditional reduces to itemsSelected, since more than one selected row implies
            // at least one: 0 rows turn it off, 1 or 3 turn it on.
            _markAsReviewed.Enabled = _actionsToolStripItems[ACTION_LABEL_MARKAS_REVIEWED].Enabled = itemsSelected ? true : multipleItemsSelected;
            // With the bulk review feature off, the button is hidden and every menu item is
            // removed, View included. The dictionary keeps its references, so the Enabled
            // assignments above still work on later calls.
            if (!PracticeController.ClearinghouseReportsBulkReviewFeatureEnabled)
            {
                this._markAsReviewed.Visible = false;
                this._actionsContextMenu.Items.Clear();
            }
        }

        private void SetupActionsContextMenu()
        {
            _actionsContextMenu = new ContextMenuStrip();
            _actionsToolStripItems = new Dictionary<string, ToolStripItem>();

            ToolStripItem item = _actionsContextMenu.Items.Add(ACTION_LABEL_VIEW);
            // View reuses the base's edit handler.
            item.Click += new EventHandler(Event_EditClicked);
            _actionsToolStripItems[ACTION_LABEL_VIEW] = item;

            item = _actionsContextMenu.Items.Add(ACTION_LABEL_MARKAS_REVIEWED);
            item.Click += new EventHandler(Event_Selected_Mark_As_Reviewed);
            _actionsToolStripItems[ACTION_LABEL_MARKAS_REVIEWED] = item;

            // The menu is attached to the task's control, so it opens over the whole browser.
            this._control.ContextMenuStrip = _actionsContextMenu;
        }

        private void Event_Selected_Mark_As_Reviewed(object sender, EventArgs e)
        {
            if (_selectedRows.Count > 0 && ConfirmReview())
            {
                RunBatchUpdate(ACTION_LABEL_MARKAS_REVIEWED);
            }
        }

        protected override Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse PopulateSummaryData()
        {
            var broker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetBillBroker();
            // No reviewed-status filter is applied; the returned rows are shaped by
            // _currentCriteria.
            ClearinghouseResponseReviewedStatus statusFilter = ClearinghouseResponseReviewedStatus.None;
            return broker.GetClearinghouseResponseSummary(-1, statusFilter, _currentCriteria);
        }
    }
}
