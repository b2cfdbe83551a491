/*
 * Shows a practice's payments in a paged, server-sorted grid with a payment find control, optional
 * All/In-office/Online tabs and an unapplied-only filter, and opens the payment task for new or
 * existing rows. The constructor fixes the order: criteria are reset and seeded, the find control
 * is swapped in, InitBrowser sets up buttons and grid, practice counts decide whether tabs appear,
 * and the first load runs before security is enforced. Each load calls PopulateSummaryData, which
 * passes the practice, applied status, criteria, sort and online status to the payment broker.
 * Find, Show All, the unapplied checkbox, tab changes and sorting rewrite the shared criteria and
 * reload. PaymentSelectorTask swaps New/Edit/Delete for OK/Cancel.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;

using ParametersObject = Norvavo.Windows.Tasks.ParametersObject;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    #region Payment Browser tasks
    /// <summary>
    /// Provides the logic for the Payment Browser Task.
    /// </summary>
    [HelpTopicId("178")]
    [TaskName("Payment Browser")]
    public class PaymentBrowserTask : BaseBrowserTaskController
    {
        #region constants

        /// <summary>
        /// Used both as the browser's PageSize and as MaxRecords in every criteria reset, so pages
        /// and queries stay the same size.
        /// </summary>
        protected const int		PAGE_SIZE = 20;

        /// <summary>
        /// Passed to AddButtons with the New/Edit/Delete buttons; selector tasks never use it.
        /// </summary>
        protected const string	SHORTCUT_NAME = "Payment Browser";

        /// <summary>
        /// One task name serves both editing and creating; StartNewTask tells them apart by passing
        /// -1 as the ID and Editing = false.
        /// </summary>
        protected const string	EDIT_TASK_NAME = "Receive Payment New";
        protected const string	TITLE_NAME = "Find Payment";

        /// <summary>
        /// The {0} placeholder is filled per row; DELETE_COLUMN_NAME is handed to the base as the
        /// column to show.
        /// </summary>
        private const string	DELETE_FAIL_MESSAGE =
                                    "You cannot remove \"{0}\" because this payment or a portion of it has been applied.";

        private const string	DELETE_CONFIRM_MESSAGE =
                                    "Are you sure you want to delete {0}?";
        /// <summary>
        /// Assigned to DeleteDataItemColumnName, so both delete messages show the row's
        /// Description.
        /// </summary>
        private const string	DELETE_COLUMN_NAME = "Description";

        /// <summary>
        /// Serves as the grid column read for the edited or deleted row and as the parameter key
        /// passed to the edit task.
        /// </summary>
        protected const string EDIT_ID_COLUMN_NAME = "PaymentID";

        #endregion //constants

        #region private members

        // find controls
        private Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.PaymentFindControl _findControl;
        /// <summary>
        /// Holds the query the task was opened with; while non-empty it forces unapplied-only
        /// searches on that query when the unapplied checkbox changes, and ResetSearchCriteria
        /// clears it.
        /// </summary>
        private string _claimPayerID = "";

        // data members
        private int _practiceId;

        /// <summary>
        /// Sent to the broker on every load; SetSearchCriteria and ResetSearchCriteria are the only
        /// places that change it.
        /// </summary>
        private PaymentAppliedStatus _currentAppliedStatus;
        /// <summary>
        /// Sent to the broker as the channel filter: "ONLINE", "IN-OFFICE" or "ALL" from the
        /// constructor, later the selected tab's Tag text.
        /// </summary>
        private string _onlineStatus;

        // tabs
        private Controllers.TabStripPageInfo allTab;
        /// <summary>
        /// Tabs are created only by SetupTabs, which runs only when the constructor finds online
        /// payments relevant.
        /// </summary>
        private Controllers.TabStripPageInfo officeTab;
        private Controllers.TabStripPageInfo onlineTab;

        // tab counts
        private DataTable _tabCounts;
        /// <summary>
        /// These counts keep their last values when a counts query fails or returns no rows.
        /// </summary>
        bool _acceptsOnlinePayments = false; //set on load from the practice's online payment status
        int countUnappliedAll = 0;
        int countUnappliedOffice = 0;
        int countUnappliedOnline = 0;
        int countAll = 0;
        int countOffice = 0;
        int countOnline = 0;

        /// <summary>
        /// Set only by the GeneralParameters constructor, after the chained constructor has already
        /// loaded once; the next Find, tab change or unapplied toggle then resets the criteria, and
        /// that reset clears the flag, so it acts once.
        /// </summary>
        private bool displayPatientPayments = false;
        #endregion //private members

        #region constructors

        /// <summary>
        /// Called by the public constructors and by PaymentSelectorTask.
        /// </summary>
        protected PaymentBrowserTask(int practiceId, string topic, string query, bool isOnline, bool displayAllPayments = false) : base(practiceId)
        {
            // Set before anything loads, so the initial PopulateBrowser uses the asynchronous data
            // path.
            _getDataAsync = true;
            _practiceId = practiceId;

            // detach the NonSearch Find Control (the base class code will reattach to the original Find Control)
            _browser.FindControl.FindNowClicked -= new EventHandler(Event_FindNowClicked);
            // Removing these handlers from the base find control keeps its search logic from
            // running; AttachUIEvents wires the payment find control's events instead.
            _browser.FindControl.ShowAllClicked -= new EventHandler(Event_FindShowAllClicked);

            // set the query parameters
            this.ResetSearchCriteria();
            // Seeds the criteria with the caller's topic and query, and unapplied-only, after the
            // reset has cleared everything.
            SetSearchCriteria(true, topic, query); //default to unapplied only
            // Stored after the reset because ResetSearchCriteria blanks this field.
            _claimPayerID = query;

            // The same new control becomes the top control, the browser's find control and the
            // typed field used by every handler.
            this._browser.TopControl = this._browser.FindControl = _findControl = new Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.PaymentFindControl();
            _findControl.Width = this._browser.Width;
            // displayAllPayments overrides isOnline, so with both true the initial status is
            // "ALL".
            _onlineStatus = isOnline ? "ONLINE" : "IN-OFFICE";

            // setup in office or online as default tab
            if (displayAllPayments)
            {
                _onlineStatus = "ALL";
            }
            
            // A virtual call; in PaymentSelectorTask the override runs here, before the selector's
            // own constructor body.
            this.InitBrowser();

            // Counts must be loaded first because _acceptsOnlinePayments and the online counts
            // decide whether tabs are built.
            GetUpdatedCounts();

            // only set up tabs if the practice has Online/E-Check BC's
            if (_acceptsOnlinePayments || isOnline || countUnappliedOnline > 0 || countOnline > 0)
            {
                SetupTabs(displayAllPayments);
                SetTabCounts();

                // Index 2 is the Online tab, the third entry SetupTabs passes to SetTabStrip.
                if (isOnline)
                {
                    _tabStrip.SelectedIndex = 2;
                }
            }
            // The first load runs after tabs and the online status are set, so it already uses the
            // right filter.
            PopulateBrowser();
            SetTitle(TITLE_NAME);

            // Called last, after buttons and grid handlers exist, since it can remove the
            // double-click handler.
            EnforceSecurity();
        }

        /// <summary>
        /// Refetches counts and either hides the tab strip on tab 0, when the practice doesn't
        /// accept online payments and has no online payments, or writes a count into each tab
        /// title.
        /// </summary>
        private void SetTabCounts()
        {
            GetUpdatedCounts();

            if (!_acceptsOnlinePayments && countUnappliedOnline == 0 && countOnline == 0)
            {
                // if practice doesn't accept online payment and there are no user accessable Online Payments
                _tabStrip.SelectedIndex = 0;
                _tabStrip.Visible = false;
            }
            else
            {
                // Only the selected tab can show its total, and only while _currentAppliedStatus
                // equals 0; the other tabs show unapplied counts. E.g. tab 1 selected, status 0,
                // countOffice 12, countUnappliedOffice 3: "In-office (12)", while All shows
                // countUnappliedAll.
                this.allTab.Title = string.Format("All ({0})", (_currentAppliedStatus == 0 && this._tabStrip.SelectedIndex == 0 ? countAll : countUnappliedAll));
                this.officeTab.Title = string.Format("In-office ({0})", (_currentAppliedStatus == 0 && this._tabStrip.SelectedIndex == 1 ? countOffice : countUnappliedOffice));
                this.onlineTab.Title = string.Format("Online ({0})", (_currentAppliedStatus == 0 && this._tabStrip.SelectedIndex == 2 ? countOnline : countUnappliedOnline));
            }
        }

        /// <summary>
        /// Reads the practice's online-payment flag and six payment counts from the first row of
        /// the practice broker's online-status query.
        /// </summary>
        private void GetUpdatedCounts()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
            QueryServiceResponse response = broker.GetPatientPaymentOnlineStatus(this._practiceId); 

            // A failed response or empty result skips every assignment, leaving earlier values in
            // place.
            if(response.Success && response.Data.Tables.Count > 0 && response.Data.Tables[0].Rows.Count > 0)
            {
                _tabCounts = response.Data.Tables[0];

                _acceptsOnlinePayments = (bool)_tabCounts.Rows[0]["AcceptsOnline"];
                // int.TryParse writes 0 to the count when the text isn't a valid integer.
                int.TryParse(_tabCounts.Rows[0]["UnappliedAllPayments"].ToString(), out countUnappliedAll);
                int.TryParse(_tabCounts.Rows[0]["UnappliedOfficePayments"].ToString(), out countUnappliedOffice);
                int.TryParse(_tabCounts.Rows[0]["UnappliedOnlinePayments"].ToString(), out countUnappliedOnline);

                int.TryParse(_tabCounts.Rows[0]["AllPayments"].ToString(), out countAll);
                int.TryParse(_tabCounts.Rows[0]["AllOfficePayments"].ToString(), out countOffice);
                int.TryParse(_tabCounts.Rows[0]["AllOnlinePayments"].ToString(), out countOnline);
            }
        }

        /// <summary>
        /// The array order fixes the indexes that other code relies on: 0 All, 1 In-office, 2
        /// Online.
        /// </summary>
        private void SetupTabs(bool displayAllPayments)
        {
            // set up tabstrip tabs
            this.allTab = new Controllers.TabStripPageInfo("All", "All", displayAllPayments);
            // The third argument is displayAllPayments for All and its negation for the other two
            // tabs.
            this.officeTab = new Controllers.TabStripPageInfo("In-office", "In-office", !displayAllPayments);
            this.onlineTab = new Controllers.TabStripPageInfo("Online", "Online", !displayAllPayments);

            Controllers.TabStripPageInfo[] tabs = 
            {
                this.allTab,
                this.officeTab,
                this.onlineTab
            };
            SetTabStrip(tabs);
        }

        /// <summary> 
        /// Set the filter criteria based on the currently selected tab.
        /// </summary> 
        protected override void OnTabStripSelectionChanged()
        {
            // A reset here also clears displayPatientPayments and _claimPayerID, dropping the
            // query passed to the task.
            if (displayPatientPayments)
            {
                this.ResetSearchCriteria();
            }

            // Replaces the criteria object outright, so a tab change always starts at record 0
            // with an empty query.
            _criteria = this.CreateBlankSearchCriteria();

            // set the query parameters
            _findControl.Set(_criteria.QueryDomain, _criteria.Query);
            // The checkbox is set to unapplied-only, while _currentAppliedStatus keeps its current
            // value.
            _findControl.ShowUnappliedOnly = true;

            // The tab's Tag becomes the broker's online-status filter for the next load.
            _onlineStatus = SelectedTab.Tag.ToString();

            // The base handling runs last, after the criteria and online status are already
            // updated.
            base.OnTabStripSelectionChanged();
        }

        /// <summary>
        /// Builds criteria for the first page with no query; MaxRecords uses the browser's
        /// PageSize, which InitBrowser sets to PAGE_SIZE.
        /// </summary>
        private SearchCriteria CreateBlankSearchCriteria()
        {
            return new SearchCriteria()
            {
                StartRecord = 0,
                MaxRecords = PageSize,
                Query = "",
                QueryDomain = ((int)EncounterSearchQueryDomain.None).ToString()
            };
        }
        
        /// <summary>
        /// Initializes a new instance of the PaymentBrowserTask class.
        /// </summary>
        /// <param name="practiceId">The unique identifier for the selected practice</param>
        public PaymentBrowserTask(int practiceId)
            : this(practiceId, "All", "", false, false)
        {
        }

        /// <summary>
        /// PracticeID must be present and cast to int, and OnlineTab must convert to a boolean.
        /// </summary>
        public PaymentBrowserTask(Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters parameters, string QueryDomain, string Query, bool displayAllPayments)
            : this((int) parameters["PracticeID"], QueryDomain, Query, System.Convert.ToBoolean(parameters["OnlineTab"]), displayAllPayments)
        {
            // Only the key's presence matters; its value is ignored.
            if(parameters.ContainsKey("DisplayPatientPayments"))
            {
                this.displayPatientPayments = true;
            }
        }

        #endregion //constructors

        #region base overrides

        /// <summary>
        /// Assigns the four payment permissions before the base enforcement checks them.
        /// </summary>
        protected override void EnforceSecurity()
        {
            this.ReadSecurityPermissions = new SecurityPermissions(SecurityPermission.BrowsePayment);
            this.NewSecurityPermissions = new SecurityPermissions(SecurityPermission.AddPayment);
            this.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.EditPayment);
            this.DeleteSecurityPermissions = new SecurityPermissions(SecurityPermission.DeletePayment);

            // Without browse permission, double-clicking a row no longer opens the payment.
            if (!SystemSettingsController.HasPermission(this.ReadSecurityPermissions))
            {
                _browser.Grid.DoubleClick -= new EventHandler(Event_DoubleClick);
            }

            base.EnforceSecurity();
        }

        /// <summary>
        /// Bring the current search back to the initial default view.
        /// </summary>
        protected override void ResetSearchCriteria()
        {
            // Clearing the flag makes the patient-payment reset happen once.
            if (displayPatientPayments)
            {
                //remove patient payments from the query
                this.displayPatientPayments = false;
            }

            // The claim payer query is dropped, so later unapplied toggles stop forcing it.
            this._claimPayerID = "";
            this._criteria.MaxRecords = PAGE_SIZE;
            this._criteria.StartRecord = 0;
            this._criteria.Query = "";
            this._criteria.QueryDomain = ((int)PaymentSearchQueryDomain.None).ToString();
            // Every reset returns to unapplied-only, matching the find control's default checkbox.
            this._currentAppliedStatus = PaymentAppliedStatus.UnappliedOnly;//default to unapplied payments
        }

        /// <summary>
        /// Keeps the same page size and first-page start as a reset but takes the domain and query
        /// from the caller; the boolean maps to UnappliedOnly or All.
        /// </summary>
        private void SetSearchCriteria(bool showUnappliedOnly, string queryDomain, string query)
        {
            this._criteria.MaxRecords = PAGE_SIZE;
            this._criteria.StartRecord = 0;
            this._criteria.QueryDomain = queryDomain;
            this._criteria.Query = query;

            if (showUnappliedOnly)
            {
                _currentAppliedStatus = PaymentAppliedStatus.UnappliedOnly;
            }
            else
            {
                _currentAppliedStatus = PaymentAppliedStatus.All;
            }
        } //end SetSearchCriteria
        
        /// <summary>
        /// The parameterless form builds the full browser; PaymentSelectorTask overrides it to pass
        /// true.
        /// </summary>
        protected virtual void InitBrowser()
        {
            InitBrowser(false);
        }

        /// <summary>
        /// Initialize the controls.
        /// </summary>
        protected virtual void InitBrowser(bool selector)
        {
            this.PageSize = PAGE_SIZE;
            this.ShowAllShortcutDefault = true;

            this.SetSearchTopics(typeof(PaymentSearchQueryDomain));

            // set the query parameters
            _findControl.Set(this._criteria.QueryDomain, this._criteria.Query);
            _findControl.ShowUnappliedOnly = true;

            // Selectors skip the New, Edit and Delete buttons; PaymentSelectorTask adds OK and
            // Cancel before calling in.
            if (!selector)
            {
                this.AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
                this.EditButton.Text = "Open...";
            }

            // detach the click event handler removing base class's Edit Item
            _browser.Grid.DoubleClick -= new EventHandler(Event_GridDoubleClicked);
            // These settings feed the base delete and edit flow, including OnDeleteClicked's
            // FormatDeleteMessage prompt and DeleteData's ID column.
            this.DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            this.DeleteFailMessage = DELETE_FAIL_MESSAGE;
            this.DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            this.EditTaskName = EDIT_TASK_NAME;
            this.NewTaskName = EDIT_TASK_NAME;
            this.EditIDColumnName = EDIT_ID_COLUMN_NAME;

            // Payments are newest first by posting date; the sort column and order are passed to
            // the broker on every load.
            _browser.Grid.SortedColumn = "PostingDate";
            _browser.Grid.SortOrder = "DESC";
            // Each sort change reloads, because sorting is done by the broker query rather than in
            // the grid.
            _browser.Grid.AfterSortChanged += new EventHandler(Grid_AfterSortChanged);
        }

        /// <summary>
        /// Connect PaymentFind control buttons to event handlers.
        /// </summary>
        protected override void AttachUIEvents()
        {
            // The base wiring runs first so its find handlers exist to remove; removal uses
            // delegate equality on target and method.
            base.AttachUIEvents();
            _browser.FindControl.FindNowClicked -= new EventHandler(Event_FindNowClicked);
            _browser.FindControl.ShowAllClicked -= new EventHandler(Event_FindShowAllClicked);

            // Find, Show All and unapplied-toggle events each rebuild the criteria and reload.
            _findControl.FindNowClicked += new EventHandler(Event_Find);
            _findControl.ShowAllClicked += new EventHandler(Event_ShowAll);
            _findControl.ShowUnappliedChanged += new EventHandler(Event_ShowUnappliedChanged);
            _browser.Grid.DoubleClick += new EventHandler(Event_DoubleClick);
        }

        /// <summary>
        /// Disconnect PaymentFind control events.
        /// </summary>
        protected override void DetachUIEvents()
        {
            // The finally block makes base detaching run even if removing one of these handlers
            // throws.
            try
            {
                _findControl.FindNowClicked -= new EventHandler(Event_Find);
                _findControl.ShowAllClicked -= new EventHandler(Event_ShowAll);
                _findControl.ShowUnappliedChanged -= new EventHandler(Event_ShowUnappliedChanged);
                _browser.Grid.DoubleClick -= new EventHandler(Event_DoubleClick);
            }
            finally
            {
                base.DetachUIEvents();
            }
        }

        /// <summary>
        /// Obtains the payment information to display in the payment browser.
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            // The query combines practice, applied status, paging criteria, the grid's current
            // sort and the online status.
            IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
            QueryServiceResponse response = broker.GetPaymentSummary(
                    this._practiceId,
                    this._currentAppliedStatus,
                    this._criteria,
                    _browser.Grid.SortedColumn,
                    _browser.Grid.SortOrder,
                    _onlineStatus);

            // remove the 12 hours that was added in to set the timezone the browser uses
            DataSetHelper.RemoveAdded12HoursFromColumn(response, "PAYMENTS", new string[] {"PostingDate"});

            // Uses the same test as SetTabCounts' hide branch, so counts are refreshed only when
            // tabs are in use.
            if (_acceptsOnlinePayments || countUnappliedOnline > 0 || countOnline > 0)
            {
                // only update counts if needed
                SetTabCounts();
            }

            return response;
        }

        /// <summary>
        /// Handle the find now button.
        /// </summary>
        /// <param name="sender">The <see cref="FindControl">FindNow button</see> located on the <see cref="FindControl"/>.</param>
        /// <param name="args">The <see cref="System.EventArgs">EventArgs</see>.</param>
        private void Event_Find(object sender, EventArgs args)
        {
            // Reset first so the find control's values become the whole query, without the task's
            // opening parameters.
            if (displayPatientPayments)
            {
                // use a blank query to get rid of the patient payments that were
                //  sent into the original task.
                this.ResetSearchCriteria();
            }

            // set the search criteria
            SetSearchCriteria(
                _findControl.ShowUnappliedOnly,
                _findControl.SearchTopic.Data.ToString(),
                _findControl.SearchText);

            // populate the payment browser with the search results
            PopulateBrowser();
        }

        /// <summary>
        /// Handle the show all button.
        /// </summary>
        /// <param name="sender">The <see cref="FindControl">FindNow button</see> located on the <see cref="FindControl"/>.</param>
        /// <param name="args">The <see cref="System.EventArgs">EventArgs</see>.</param>
        private void Event_ShowAll(object sender, EventArgs args)
        {
            // Clearing the control and resetting the criteria keep the UI and the query in step:
            // no text, unapplied only, first page.
            _findControl.Clear();
            _findControl.ShowUnappliedOnly = true;

            // reset the search criteria and populate the browser
            this.ResetSearchCriteria();
            PopulateBrowser();
        }

        /// <summary>
        /// Rebuilds the criteria from the find control when the unapplied checkbox changes and
        /// reloads.
        /// </summary>
        private void Event_ShowUnappliedChanged(object sender, EventArgs args)
        {
            if (displayPatientPayments)
            {
                // use a blank query to get rid of the patient payments that were
                //  sent into the original task.
                this.ResetSearchCriteria();
            }

            // set the search criteria
            this.SetSearchCriteria(
                _findControl.ShowUnappliedOnly,
                _findControl.SearchTopic.Data.ToString(),
                _findControl.SearchText);

            // An opening query wins: with _claimPayerID set, the search always uses it as the
            // query and unapplied-only, whatever the checkbox and text say. It keeps the control's
            // search domain.
            if (!string.IsNullOrEmpty(_claimPayerID))
            {
                SetSearchCriteria(true, _criteria.QueryDomain, _claimPayerID);
            }

            // repopulate the payment browser with the updated search results
            PopulateBrowser();
        } //end Event_ShowUnappliedChanged

        /// <summary>
        /// Routes double-click through the same edit path as the Open... button.
        /// </summary>
        protected virtual void Event_DoubleClick(object sender, EventArgs args)
        {
            // allow the task to act as though the edit button was clicked
            Event_EditClicked(sender, args);
        }

        /// <summary>
        /// Runs the applied-payment rule and a closed-period check before deleting; a closed-period
        /// prompt replaces the generic confirmation.
        /// </summary>
        protected override void OnDeleteClicked(BrowserEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate closingDate = GetClosingDate(_practiceId);
            // Only the date part is compared, so any time of day on the closing date counts as
            // inside the closed period.
            DateTime dDate = Convert.ToDateTime(e.Row["PostingDate"]).Date;

            // The applied-payment and closed-period checks always run; the generic delete prompt
            // is shown only when confirmation is on.
            {
                //Check business rule
                if (!DeleteAllowed(e.Row))
                {
                    return;
                }

                string msg;
                // A posting date equal to the closing date counts as closed, since the test is
                // less than or equal.
                if (closingDate.isSet && dDate <= closingDate.Date)
                {
                    //Placed outside the generic CTB message in order to use this task specific method.
                    if (SystemSettingsController.HasPermission(SecurityPermission.DeleteClosingTheBooks))
                    {
                        // Users allowed to delete closed records still have to answer Yes; any
                        // other answer cancels.
                        if (DialogResult.Yes != MessageBox.Show(DELETE_FROM_CLOSED_PERIOD_PROMPT,
                            Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            return;
                    }
                    else
                    {
                        // Without that permission a closed-period payment can't be deleted at all.
                        MessageBoxHelper.ShowError(DELETE_CLOSED_RECORD_MESSAGE);
                        return;
                    }
                }
                else if (ConfirmDelete)
                {
                    // The generic prompt is used only for rows outside a closed period and only
                    // when confirmation is on.
                    msg = FormatDeleteMessage(e.Row, _deleteConfirmMessage);
                    if (DialogResult.Yes != MessageBox.Show(msg, Form.ActiveForm != null ? Form.ActiveForm.Text : "", MessageBoxButtons.YesNo))
                        return;
                }
            }

            // The deleted event is raised after Delete returns.
            this.Delete(e);
            OnDeletedEvent(e);
        } //end OnDeleteClicked

        /// <summary>
        /// The grid's sort column and order are already updated here, so reloading sends them to
        /// the broker.
        /// </summary>
        private void Grid_AfterSortChanged(object sender, EventArgs e)
        {
            PopulateBrowser();
        }

        #endregion //base overrides

        #region implementation
        /// <summary>
        /// The row's PaymentID must be an int; the broker result is returned to the base delete
        /// flow.
        /// </summary>
        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            int deletedId = (int)args.Row[EDIT_ID_COLUMN_NAME];

            IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
            return broker.DeletePayment(deletedId);
        }

        #region Detail events

        /// <summary>
        /// Reloads only when a result exists and reports success, so cancelled or failed detail
        /// work leaves the grid as it was.
        /// </summary>
        private void Detail_Result(object sender, ResultEventArgs e)
        {
            if (e.ResultObject != null && e.ResultObject.Success)
            {
                PopulateBrowser();
            }
        }

        #endregion

        /// <summary>
        /// Opens the payment task in edit mode for the selected row; Event_Edit_Result receives the
        /// outcome.
        /// </summary>
        protected override void StartEditTask(BrowserEventArgs args)
        {
            // set the global parameters
            Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters globalParms = new Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters();
            // The ID is read from the row as an int and added with a third argument of true.
            globalParms.Add(PaymentBrowserTask.EDIT_ID_COLUMN_NAME, (int)args.Row[PaymentBrowserTask.EDIT_ID_COLUMN_NAME], true);
            globalParms.Add("Editing", true);

            TaskRequest request = new TaskRequest();
            request.TaskName = PaymentBrowserTask.EDIT_TASK_NAME;
            request.RequestMode = RequestMode.Edit;
            request.ResultHandler = new TaskResultHandler(Event_Edit_Result);
            request.Parameters = globalParms;

            base.OnSwitchTo(request);
        }

        /// <summary>
        /// A new payment goes to the same task and mode as editing; the -1 ID and Editing = false
        /// are what mark it as new.
        /// </summary>
        protected override void StartNewTask(BrowserEventArgs args)
        {
            // set the global parameters
            Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters globalParms = new Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters();
            globalParms.Add(PaymentBrowserTask.EDIT_ID_COLUMN_NAME, (int)- 1, true);
            globalParms.Add("Editing", false);

            TaskRequest request = new TaskRequest();
            request.TaskName = PaymentBrowserTask.EDIT_TASK_NAME;
            // RequestMode.Edit is used for new payments as well.
            request.RequestMode = RequestMode.Edit;
            request.ResultHandler = new TaskResultHandler(Event_New_Result);
            request.Parameters = globalParms;

            base.OnSwitchTo(request);
        }

        #endregion //implementation
    }
    #endregion
    #region Payment Selector task
    /// <summary>
    /// Reuses the payment browser as a picker: OK and Cancel instead of New, Edit and Delete, and a
    /// different title.
    /// </summary>
    [TaskName("Payment Selector")]
    public class PaymentSelectorTask : PaymentBrowserTask, Controllers.ISelectorBrowser
    {
        #region constants
        /// <summary>
        /// Hides the base constant; the base constructor still sets "Find Payment", and OnLoadTask
        /// changes it.
        /// </summary>
        protected const string TITLE_NAME = "Select Payment";
        #endregion //constants

        #region constructors
        /// <summary>
        /// Opens unapplied-only, in-office, without the All default, with the given search topic
        /// and query.
        /// </summary>
        public PaymentSelectorTask(int practiceId, string topic, string query) : base(practiceId, topic, query, false, false)
        {
        }
        #endregion //constructors
        #region base overrides

        public override void OnLoadTask()
        {
            // Set before base loading so the selector title replaces the one set in the
            // constructor.
            SetTitle(TITLE_NAME);
            base.OnLoadTask();
        }

        protected override void InitBrowser()
        {
            // set the task as a selector
            this.AddButtons(BrowserButtons.OK | BrowserButtons.Cancel);
            // Passing true skips the New/Edit/Delete buttons; the rest of setup, including sorting
            // and delete settings, still runs.
            base.InitBrowser(true);
        }
        #endregion //base overrides
    }
    #endregion
}
