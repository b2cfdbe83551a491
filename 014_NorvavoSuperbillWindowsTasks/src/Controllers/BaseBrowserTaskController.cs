/*
 * Shows a searchable, paged grid of records inside a task window, filled by a query that
 * subclasses supply through PopulateSummaryData. Each user action on the find bar, pager, tab
 * strip or grid updates the shared _criteria (start record, query, query domain) and then calls
 * PopulateBrowser. PopulateBrowser detaches UI events, disables row buttons and fetches data,
 * either inline or on a BackgroundWorker; RefreshBrowser then binds the response and attaches the
 * events again. New and Open launch other tasks by name, and the grid reloads when those succeed;
 * Delete runs a permission and confirmation check before the overridable DeleteData. When the
 * subclass implements ISelectorBrowser, choosing a row closes the task and OnUnload reports that
 * row as the task's result.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using Crownwood.Magic.Controls;

using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;


namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Base for browser tasks. Subclasses override PopulateSummaryData, DeleteData and FilterData,
    /// and call AddButtons, SetSearchTopics and SetTabStrip to shape the view.
    /// </summary>
    public class BaseBrowserTaskController : BaseTaskController
    {
        #region Field
        protected const string DELETE_CLOSED_RECORD_MESSAGE = "Sorry, the record belongs to a closed period and cannot be deleted.";
        protected const string DELETE_FROM_CLOSED_PERIOD_PROMPT = "Are you sure you want to delete this record from a closed period?";
        /// <summary>
        /// FormatDeleteMessage passes this through string.Format with the row's name column when
        /// that column exists, so a replacement text may hold a {0} placeholder.
        /// </summary>
        private const string DEFAULT_DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete this entry?";
        private const string DEFAULT_DELETE_ERROR_MESSAGE = "Sorry you cannot delete this item.";
        /// <summary>
        /// Used for PageSize in InitializeBaseBrowser; the PageSize setter also copies the value
        /// into _criteria.MaxRecords.
        /// </summary>
        private const int DEFAULT_PAGE_SIZE = 20;
        /// <summary>
        /// DeleteAllowed refuses a row when this column exists in its table and the row's value
        /// converts to false.
        /// </summary>
        private const string DEFAULT_DELETABLE_COLUMN = "Deletable";

        private const string DEFAULT_EDIT_BLOCK_MESSAGE = "Please close the Edit window before returning.";
        private const string DEFAULT_NEW_BLOCK_MESSAGE = "Please close the Add window before returning.";
        private const string DEFAULT_NO_ITEMS_IN_LIST_MESSAGE = "There are no items to show in this view.";

        /// <summary>
        /// Query domain that ResetSearchCriteria restores on Show All. SetSearchTopics fills it
        /// with the first topic's data only while it is blank.
        /// </summary>
        private string _resetSearchQuery = "";
        private int _pageSize;
        private string _deleteFailMessage;
        protected string _deleteConfirmMessage;
        private string _deletableColumnName;
        private string _deleteNameColumnName;
        /// <summary>
        /// ID of a row that DeleteAllowed refuses to delete; -1 turns this check off, because only
        /// values of 0 or more are compared.
        /// </summary>
        private int _currentSelectedID;
        private bool _confirmDelete;
        /// <summary>
        /// Key for LoadColumnData. InitializeBaseBrowser sets it to TaskName before loading, so
        /// setting it later has no effect until LoadColumnData runs again.
        /// </summary>
        private string _columnDefinitionsName = "";
        private string _editTaskName;
        private string _newTaskName;
        private string _editBlockMessage;
        private string _newBlockMessage;

        /// <summary>
        /// When set, the edit or new task is requested as BlockingModal, and this task stays
        /// Blocked until the matching result handler clears Blocked.
        /// </summary>
        private bool _editBlock;
        private bool _newBlock;

        /// <summary>
        /// Column holding the record ID that StartEditTask passes on and DeleteAllowed compares;
        /// while it is empty, StartEditTask does nothing.
        /// </summary>
        private string _editIDColumnName;

        private bool _defaultShowAllShortcut;

        private string _noItemsInListMessage;

        /// <summary>
        /// Checked through SystemSettingsController.HasPermission in EnforceSecurity and
        /// SetDeleteInvisible.
        /// </summary>
        private SecurityPermissions _newPermissions;
        private SecurityPermissions _readPermissions;
        private SecurityPermissions _editPermissions;
        private SecurityPermissions _deletePermissions;

        /// <summary>
        /// Only the single-int constructor stores a value here; the other constructors leave it at
        /// -1 and pass the practice to the base class instead.
        /// </summary>
        int _practiceId = -1;

        /// <summary>
        /// Cached permission results. They start true, so buttons work before EnforceSecurity runs,
        /// and AddButtons creates Delete unless a check has already cleared _deletePermission.
        /// </summary>
        protected bool _newPermission = true;
        protected bool _readPermission = true;
        protected bool _deletePermission = true;
        /// <summary>
        /// Whether the grid had rows at the last ToggleButtons call; Edit and Delete are enabled
        /// only while this and the matching permission are both true.
        /// </summary>
        protected bool _enableToggle = true;
        /// <summary>
        /// When true, PopulateBrowser() fetches on _backgroundDataWorker instead of the UI thread.
        /// </summary>
        protected bool _getDataAsync;

        /// <summary>
        /// Shared search state read by PopulateSummaryData overrides and changed by every find,
        /// page and tab handler before a reload.
        /// </summary>
        protected SearchCriteria
            _criteria = new SearchCriteria();

        /// <summary>The search criteria under the name the appointment browser uses (read and replaced).</summary>
        protected SearchCriteria _browserQuery { get { return _criteria; } set { _criteria = value; } }
        /// <summary>
        /// Its three handlers are attached in InitializeBaseBrowser and removed in OnUnload.
        /// </summary>
        protected BackgroundWorker
            _backgroundDataWorker = new BackgroundWorker();

        /// <summary>
        /// Column definitions from LoadColumnData. _emptyDataSource is an empty table with the same
        /// columns, shown at start and while an async fetch runs.
        /// </summary>
        protected DataSet
            _columnData;
        protected DataTable
            _emptyDataSource;

        /// <summary>
        /// Counts fetches. RefreshBrowser moves focus to the grid only from the second fetch on, so
        /// the first load leaves the cursor in the find bar.
        /// </summary>
        protected int _getDataActionCount = 0;

        /// <summary>
        /// Row returned by a create task in selector mode; _newObject makes OnUnload report this
        /// row instead of the grid's current row.
        /// </summary>
        protected DataRowView
            _newObjectRow;
        protected bool
            _newObject;
        /// <summary>
        /// Set by OnSelect. OnUnload reports a successful result only when this is true, and it
        /// also stops OnSelect from closing the task twice.
        /// </summary>
        protected bool
            _taskResult;

        protected AdvancedBrowserControl
            _browser;
        protected TabStrip
            _tabStrip;
        protected Button
            _okButton,
            _cancelButton,
            _newButton,
            _editButton,
            _deleteButton;
        /// <summary>
        /// Taken afresh in each RefreshBrowser for the grid's data source; it is null until the
        /// first refresh, so CreateBrowserEventArgs returns null before then.
        /// </summary>
        protected BindingManagerBase
            _bindingManager;
        /// <summary>
        /// Matched by index to the strip's tabs; SelectedTab reads it by the strip's SelectedIndex.
        /// </summary>
        protected TabStripPageInfo[]
            _tabStripPageInfos;
        /// <summary>
        /// Cached by GetClosingDate after the first retrieval.
        /// </summary>
        protected Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate
            _closingDate;
        #endregion Field

        #region Constructors
        /// <summary>
        /// Chains to the (bool, int) constructor with pager mode on and practice -1.
        /// </summary>
        public BaseBrowserTaskController() : this(true, -1)
        {
        }

        /// <summary>
        /// Runs the base default constructor, keeps the practice in _practiceId, and builds the
        /// browser in pager mode.
        /// </summary>
        public BaseBrowserTaskController(int practiceId)
        {
            _practiceId = practiceId;
            InitializeBaseBrowser(true);
        }

        /// <summary>
        /// Hands the practice to the base class; _practiceId stays at -1 here.
        /// </summary>
        public BaseBrowserTaskController(bool dataPagerMode, int practiceId)
            : base(practiceId)
        {
            InitializeBaseBrowser(dataPagerMode);
        }

        /// <summary>
        /// Shared setup: builds the browser as the task's content, sets defaults, hooks the worker
        /// and loads column definitions. LoadColumnData comes last because it needs both _browser
        /// and _columnDefinitionsName.
        /// </summary>
        private void InitializeBaseBrowser(bool dataPagerMode)
        {
            _columnDefinitionsName = TaskName;
            ContentControl = _browser = new AdvancedBrowserControl(dataPagerMode);
            _browser.FindControl.BorderStyle = BorderStyle.FixedSingle;

            // The setter also writes MaxRecords into _criteria, which its field initializer has
            // already created by this point.
            PageSize = DEFAULT_PAGE_SIZE;
            _deleteFailMessage = DEFAULT_DELETE_ERROR_MESSAGE;
            _deleteConfirmMessage = DEFAULT_DELETE_CONFIRM_MESSAGE;

            _deletableColumnName = DEFAULT_DELETABLE_COLUMN;
            _deleteNameColumnName = "";

            _currentSelectedID = -1;

            _confirmDelete = true;
            _editTaskName = "";
            _newTaskName = "";
            _editBlockMessage = DEFAULT_EDIT_BLOCK_MESSAGE;
            _newBlockMessage = DEFAULT_NEW_BLOCK_MESSAGE;
            _editIDColumnName = "";

            _noItemsInListMessage = DEFAULT_NO_ITEMS_IN_LIST_MESSAGE;

            // The worker runs PopulateSummaryData on DoWork and binds the result on
            // RunWorkerCompleted; progress is ignored unless a subclass overrides it.
            _backgroundDataWorker.DoWork += new DoWorkEventHandler(GetData_Started);
            _backgroundDataWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetData_Completed);
            _backgroundDataWorker.ProgressChanged += new ProgressChangedEventHandler(GetData_ProgressChanged);

            LoadColumnData();
        }

        /// <summary>
        /// Restores earlier criteria passed under the key SearchCriteria and shows them in the find
        /// bar. The passed object replaces the default criteria whole, its MaxRecords included. A
        /// value of another type makes the cast throw InvalidCastException.
        /// </summary>
        public BaseBrowserTaskController(Norvavo.Superbill.Windows.Tasks.Domain.GeneralParameters p)
            : this()
        {
            if (p.ContainsKey("SearchCriteria"))
            {
                _criteria = (SearchCriteria)p["SearchCriteria"];
                _browser.FindControl.Set(_criteria.QueryDomain, _criteria.Query);
            }
        }
        #endregion Constructors

        #region Properties
        public SearchCriteria CurrentCriteria
        {
            get { return _criteria; }
        }

        /// <summary>
        /// The current search criteria, under the name the template browser reads them by.
        /// </summary>
        protected SearchCriteria _searchValues
        {
            get { return _criteria; }
        }

        public int CurrentPracticeID
        {
            get { return _practiceId; }
        }

        /// <summary>
        /// The browser control: its find control, grid and buttons.
        /// </summary>
        public AdvancedBrowserControl Browser
        {
            get { return _browser; }
        }

        /// <summary>
        /// The Edit (Open...) button once AddButtons has added it, else null.
        /// </summary>
        protected Button EditButton
        {
            get { return _editButton; }
        }

        /// <summary>
        /// Builds a new copy of the current criteria on each read, with query and domain moved into
        /// QueryParameters; changing the copy does not change _criteria.
        /// </summary>
        public ParameterizedSearchCriteria CurrentCriteriaParameterized
        {
            get {
                ParameterizedSearchCriteria criteria = new ParameterizedSearchCriteria();
                criteria.MaxRecords = _criteria.MaxRecords;
                criteria.StartRecord = _criteria.StartRecord;
                criteria.QueryParameters["QueryDomain"] = _criteria.QueryDomain;
                criteria.QueryParameters["Query"] = _criteria.Query;
                return criteria;
            }
        }

        public string ResetSearchQuery
        {
            get { return _resetSearchQuery; }
            set { _resetSearchQuery = value; }
        }

        /// <summary>
        /// Keeps _criteria.MaxRecords equal to the page size. If _criteria is later replaced, the
        /// new object keeps its own MaxRecords until PageSize is set again.
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                _criteria.MaxRecords = _pageSize;
            }
        }

        public string DeleteFailMessage
        {
            get { return _deleteFailMessage; }
            set { _deleteFailMessage = value; }
        }

        public string DeleteConfirmMessage
        {
            get { return _deleteConfirmMessage; }
            set { _deleteConfirmMessage = value; }
        }

        public string NoItemsInListMessage
        {
            get { return _noItemsInListMessage; }
            set { _noItemsInListMessage = value; }
        }


        /// <summary>
        /// Column whose trimmed text fills a {0} placeholder in the delete confirm and fail
        /// messages.
        /// </summary>
        public string DeleteDataItemColumnName
        {
            get { return _deleteNameColumnName; }
            set { _deleteNameColumnName = value; }
        }

        public string DeletableColumnName
        {
            get { return _deletableColumnName; }
            set { _deletableColumnName = value; }
        }

        public bool ConfirmDelete
        {
            get { return _confirmDelete; }
            set { _confirmDelete = value; }
        }

        public string EditTaskName
        {
            get { return _editTaskName; }
            set { _editTaskName = value; }
        }

        public string NewTaskName
        {
            get { return _newTaskName; }
            set { _newTaskName = value; }
        }

        public string EditBlockMessage
        {
            get { return _editBlockMessage; }
            set { _editBlockMessage = value; }
        }

        public string NewBlockMessage
        {
            get { return _newBlockMessage; }
            set { _newBlockMessage = value; }
        }

        public bool EditBlock
        {
            get { return _editBlock; }
            set { _editBlock = value; }
        }

        public bool NewBlock
        {
            get { return _newBlock; }
            set { _newBlock = value; }
        }

        public string EditIDColumnName
        {
            get { return _editIDColumnName; }
            set { _editIDColumnName = value; }
        }

        public bool ShowAllShortcutDefault
        {
            get { return _defaultShowAllShortcut; }
            set { _defaultShowAllShortcut = value; }
        }

        /// <summary>
        /// Row ID protected from deletion in DeleteAllowed; compared against the EditIDColumnName
        /// column.
        /// </summary>
        public int CurrentSelectedID
        {
            get { return _currentSelectedID; }
            set { _currentSelectedID = value; }
        }

        public SecurityPermissions NewSecurityPermissions
        {
            get { return _newPermissions; }
            set { _newPermissions = value; }
        }

        public SecurityPermissions ReadSecurityPermissions
        {
            get { return _readPermissions; }
            set { _readPermissions = value; }
        }

        public SecurityPermissions EditSecurityPermissions
        {
            get { return _editPermissions; }
            set { _editPermissions = value; }
        }

        public SecurityPermissions DeleteSecurityPermissions
        {
            get { return _deletePermissions; }
            set { _deletePermissions = value; }
        }

        /// <summary>
        /// Maps the strip's selected index back to the page info given to SetTabStrip; null until
        /// SetTabStrip has run.
        /// </summary>
        public TabStripPageInfo SelectedTab
        {
            get
            {
                if (_tabStripPageInfos == null || _tabStrip == null)
                {
                    return null;
                }

                return _tabStripPageInfos[_tabStrip.SelectedIndex];
            }
        }

        public string ColumnDefinitionsName
        {
            get { return _columnDefinitionsName; }
            set { _columnDefinitionsName = value; }
        }
        #endregion Properties

        #region Delegates and Events
        public delegate void BrowserEventHandler(object sender, BrowserEventArgs e);

        /// <summary>
        /// Raised by OnFindNowClicked after it has started the reload for the new criteria.
        /// </summary>
        public event EventHandler FindNowClicked;

        public event EventHandler FindShowAllClicked;

        public event BrowserEventHandler GridDoubleClicked;

        public event EventHandler GridNextClicked;

        public event EventHandler GridPreviousClicked;

        public event EventHandler OkClicked;

        public event EventHandler CancelClicked;

        /// <summary>
        /// The New, Edit and Delete events are raised after the matching task has been started or
        /// the delete has run.
        /// </summary>
        public event BrowserEventHandler NewClicked;

        public event BrowserEventHandler EditClicked;

        public event BrowserEventHandler DeleteClicked;

        /// <summary>
        /// Raised after a successful result has reloaded the grid and this task has been unblocked.
        /// </summary>
        public event TaskResultHandler NewTaskResult;

        public event TaskResultHandler EditTaskResult;

        public event EventHandler TabStripSelectionChanged;

        public event EventHandler BrowserRefreshed;
        #endregion Delegates and Events

        #region Methods

        /// <summary>
        /// Loads column definitions by _columnDefinitionsName, then gives the grid its columns and
        /// an empty table with the same columns. Any load failure is swallowed; _columnData then
        /// keeps its earlier value, which is null on the first load, and the grid stays without
        /// definitions.
        /// </summary>
        protected void LoadColumnData()
        {
            try
            {
                _columnData = GetColumnData(_columnDefinitionsName);
            }
            catch
            {
            }

            if (_columnData != null)
            {
                _emptyDataSource = DataHelper.CreateDataTableFromColumnData(_columnData);
            }

            if (_columnData != null)
            {
                _browser.Grid.Columns = _columnData;
            }

            if (_emptyDataSource != null)
            {
                _browser.Grid.DataSource = _emptyDataSource;
            }
        }

        /// <summary>
        /// Runs on the worker thread when _getDataAsync is set, so a PopulateSummaryData override
        /// must not touch controls in that mode.
        /// </summary>
        protected virtual void GetData_Started(object sender, DoWorkEventArgs e)
        {
            e.Result = PopulateSummaryData();
        }

        /// <summary>
        /// Rethrows a worker error so that one catch handles it. Any error, or a result that is not
        /// a QueryServiceResponse (a null result included), is reported and closes the task; a
        /// cancelled run changes nothing.
        /// </summary>
        protected virtual void GetData_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    throw e.Error;
                }

                if (!e.Cancelled)
                {
                    if (e.Result is QueryServiceResponse)
                    {
                        RefreshBrowser((QueryServiceResponse)e.Result);
                    }
                    else
                    {
                        throw new ApplicationException("Query result is not an instance of the DataSet class.");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                this.Close();
            }
        }

        protected virtual void GetData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reads the permission sets and enables whichever buttons exist. Edit follows the read
        /// permission; Edit and Delete also need _enableToggle, which means the grid had rows at
        /// the last toggle.
        /// </summary>
        protected virtual void EnforceSecurity()
        {
            bool readPermission = SystemSettingsController.HasPermission(ReadSecurityPermissions);
            SystemSettingsController.HasPermission(EditSecurityPermissions);
            bool newPermission = SystemSettingsController.HasPermission(NewSecurityPermissions);
            bool deletePermission = SystemSettingsController.HasPermission(DeleteSecurityPermissions);

            _newPermission = newPermission;
            _deletePermission = deletePermission;

            _readPermission = readPermission;

            if (_newButton != null)
            {
                _newButton.Enabled = _newPermission;
            }

            if (_editButton != null)
            {
                _editButton.Enabled = _readPermission && _enableToggle;
            }

            if (_deleteButton != null)
            {
                _deleteButton.Enabled = _deletePermission && _enableToggle;
            }
        }

        /// <summary>
        /// Hides Delete only when the user lacks delete permission.
        /// </summary>
        protected void SetDeleteInvisible()
        {
            SetDeleteInvisible(false);
        }

        /// <summary>
        /// With forceHide the Delete button is hidden whatever the permissions; otherwise
        /// visibility changes only when the permission check fails.
        /// </summary>
        protected void SetDeleteInvisible(bool forceHide)
        {
            if (forceHide == true)
            {
                _deleteButton.Visible = false;
                return;
            }

            if (_deleteButton != null)
            {
                // Reached only without delete permission, so the assignment below sets Visible to
                // false.
                if (!SystemSettingsController.HasPermission(DeleteSecurityPermissions))
                {
                    _deleteButton.Visible = SystemSettingsController.HasPermission(DeleteSecurityPermissions) && _enableToggle;
                }
            }
        }

        /// <summary>
        /// Retrieves the closing date once and caches it; later calls return the cached object even
        /// when they pass a different practiceID.
        /// </summary>
        protected Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate GetClosingDate(int practiceID)
        {
            if (_closingDate == null)
            {
                _closingDate = Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate.Retrieve(practiceID);
            }
            return _closingDate;
        }

        /// <summary>
        /// An empty array changes nothing. Otherwise the first topic's Data becomes the Show All
        /// domain, unless a reset domain is already set, and the topics go to the find bar.
        /// </summary>
        protected virtual void SetSearchTopics(SearchTopic[] topics)
        {
            if (topics.Length > 0)
            {
                if (_resetSearchQuery.Trim() == "")
                {
                    _resetSearchQuery = topics[0].Data.ToString();
                }
                _browser.FindControl.SetSearchTopics(topics);
            }
        }

        /// <summary>
        /// Turns each enum value into a topic whose text is its description, or its name when there
        /// is none, and whose data is its name. A value Foo with no description gives the topic
        /// ("Foo", "Foo").
        /// </summary>
        protected virtual void SetSearchTopics(Type enumType)
        {
            ArrayList list = new ArrayList();
            foreach (Enum value in Enum.GetValues(enumType))
            {
                string description = EnumDescription.GetDescription(value) == null ? value.ToString() : EnumDescription.GetDescription(value);
                list.Add(new SearchTopic(description, value.ToString()));
            }
            SetSearchTopics((SearchTopic[])list.ToArray(typeof(SearchTopic)));
        }

        /// <summary>
        /// Creates one tab per page info, each with an empty panel, stores the tab back in the
        /// info's Page, and selects the first info marked DefaultSelected. SelectionChanged is
        /// attached only after that, so the default selection does not trigger a reload.
        /// </summary>
        protected virtual void SetTabStrip(TabStripPageInfo[] tabStripPageInfos)
        {
            _tabStrip = new TabStrip();
            _tabStrip.Location = new Point(10, 5);
            _tabStrip.Width = _browser.Width - DEFAULT_PAGE_SIZE;
            _tabStrip.Height = 31;
            _tabStrip.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

            _tabStripPageInfos = tabStripPageInfos;

            foreach (TabStripPageInfo pageInfo in tabStripPageInfos)
            {
                pageInfo.Page = _tabStrip.AddTab(pageInfo.Title, new Panel());
            }
            _browser.TabsControl = _tabStrip;

            for (int i = 0; i < tabStripPageInfos.Length; i++)
            {
                if (tabStripPageInfos[i].DefaultSelected)
                {
                    _tabStrip.SelectedIndex = i;
                    break;
                }
            }
            _tabStrip.SelectionChanged += new EventHandler(Event_TabStrip_SelectionChanged);
        }

        /// <summary>
        /// Default view of a response: its first table. Override it to filter rows or to choose
        /// another table; the result is what the grid binds and what ToggleButtons counts.
        /// </summary>
        protected virtual DataTable FilterData(DataSet data)
        {
            return data.Tables[0];
        }

        /// <summary>
        /// Entry point for every reload after the criteria change. In async mode, a request made
        /// while the worker is still busy is dropped rather than queued. Errors are wrapped with
        /// the task name and reported, and the finally block resets the cursor in every case.
        /// </summary>
        protected virtual void PopulateBrowser()
        {
            try
            {
                try
                {
                    if (_getDataAsync && _backgroundDataWorker.IsBusy)
                    {
                        return;
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    PopulateBrowser(_getDataAsync);
                }
                catch (Exception ex)
                {
                    try
                    {
                        // If building the wrapper itself throws, the original exception is
                        // reported.
                        ex = new Exception(string.Format("Task failed: {0}.\r\nInner error: {1}", TaskName, ex.ToString()), ex);
                    }
                    catch { }

                    ExceptionHandler.HandleException(ex);
                }

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Counts the fetch, detaches UI events so the user cannot start a second reload mid-fetch,
        /// disables row buttons and updates the pager. Async mode shows the empty table until
        /// GetData_Completed calls RefreshBrowser; sync mode queries and refreshes at once. Events
        /// are attached again only in RefreshBrowser.
        /// </summary>
        protected void PopulateBrowser(bool runAsync)
        {
            _getDataActionCount++;

            DetachUIEvents();
            ToggleButtons(false);
            _browser.Grid.UpdatePager(true);

            if (runAsync)
            {
                _browser.Grid.DataSource = _emptyDataSource;
                _backgroundDataWorker.RunWorkerAsync();
            }
            else
            {
                RefreshBrowser(PopulateSummaryData());
            }
        }

        /// <summary>
        /// Binds a response to the grid. StartRecord is zero-based while StartIndex is one-based:
        /// StartRecord 20 with 20 ResponseRecords shows 21 to 40, and EndIndex 40 becomes the next
        /// page's StartRecord in OnGridNextClicked.
        /// </summary>
        protected void RefreshBrowser(QueryServiceResponse response)
        {
            try
            {
                try
                {
                    DataTable data = FilterData(response.Data);

                    _browser.Grid.StartIndex = response.StartRecord + 1;
                    _browser.Grid.EndIndex = response.StartRecord + response.ResponseRecords;
                    _browser.Grid.ItemsPerPage = PageSize;
                    _browser.Grid.TotalCount = response.TotalRecords;
                    _browser.Grid.DataSource = data;

                    // Focus goes to the grid only after the first fetch and only when there are
                    // rows; otherwise it returns to the find bar for a new search.
                    if (_getDataActionCount > 1 && data.Rows.Count > 0)
                    {
                        _browser.Grid.Focus();
                    }
                    else
                    {
                        _browser.FindControl.Focus();
                    }


                    // The empty-list message depends on the server total, not on the filtered
                    // rows, so a page that FilterData empties still shows no message.
                    if (response.TotalRecords == 0)
                    {
                        _browser.Grid.GridMessage = NoItemsInListMessage;
                    }
                    else
                    {
                        _browser.Grid.GridMessage = string.Empty;
                    }

                    // Must be read after DataSource is assigned; CreateBrowserEventArgs,
                    // GetCurrentRow and OnUnload take the current row from it.
                    _bindingManager = _browser.Grid.BindingContext[_browser.Grid.DataSource];
                    // Enables the row buttons only when the filtered table has rows.
                    ToggleButtons(data);

                    // Pairs with the DetachUIEvents call in PopulateBrowser(bool), so every
                    // handler is attached once per refresh.
                    AttachUIEvents();

                    OnBrowserRefreshed();

                }
                catch (NullReferenceException)
                {
                    // A null response (no query run, as the task chose) is not shown; the events
                    // go back on so the find bar works again.
                    DetachUIEvents();
                    // Removing a delegate that is not attached has no effect, and the detach runs
                    // first, so the handlers end up attached once even when the exception came
                    // from a BrowserRefreshed listener after AttachUIEvents.
                    AttachUIEvents();
                }
                catch (Exception ex1)
                {
                    ExceptionHandler.HandleException(ex1);
                }
            }
            finally
            {
                // Also resets the cursor on the async path, where this runs from GetData_Completed
                // after PopulateBrowser() has already returned.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Show All state: first page, empty query, the reset domain, and the current page size.
        /// </summary>
        protected virtual void ResetSearchCriteria()
        {
            _criteria.MaxRecords = _pageSize;
            _criteria.StartRecord = 0;
            _criteria.Query = "";
            _criteria.QueryDomain = _resetSearchQuery;
        }

        /// <summary>
        /// Adds the requested buttons in the fixed order OK, Cancel, New, Open, Delete, then a
        /// separator, whatever order the flags are combined in. name is only appended to the
        /// shortcut labels passed to InitializeButton, giving "New Item" for name "Item".
        /// </summary>
        protected void AddButtons(BrowserButtons buttons, string name)
        {
            if ((buttons & BrowserButtons.OK) == BrowserButtons.OK)
            {
                InitializeButton(ref _okButton, "OK", new EventHandler(Event_OkClicked));
            }

            if ((buttons & BrowserButtons.Cancel) == BrowserButtons.Cancel)
            {
                InitializeButton(ref _cancelButton, "Cancel", new EventHandler(Event_CancelClicked), "Cancel", Keys.Escape);
            }

            if ((buttons & BrowserButtons.New) == BrowserButtons.New)
            {
                InitializeButton(ref _newButton, "New...", new EventHandler(Event_NewClicked), "New " + name, Keys.N | Keys.Control);
            }
            if ((buttons & BrowserButtons.Edit) == BrowserButtons.Edit)
            {
                InitializeButton(ref _editButton, "Open...", new EventHandler(Event_EditClicked), "Open " + name, Keys.O | Keys.Control);
            }
            if ((buttons & BrowserButtons.Delete) == BrowserButtons.Delete)
            {
                // Decided when the buttons are added: Delete is created unless _deletePermission
                // has already been cleared, and it is never added later if permission changes.
                if (_deletePermission)
                {
                    InitializeButton(ref _deleteButton, "Delete", new EventHandler(Event_DeleteClicked), "Delete " + name, Keys.D | Keys.Control);
                }
            }
            if ((buttons & BrowserButtons.Separator) == BrowserButtons.Separator)
            {
                AddSeparator();
            }
        }

        protected void AddButtons(BrowserButtons buttons)
        {
            AddButtons(buttons, "");
        }

        /// <summary>
        /// Adds a button (or separator) of the subclass's own to the browser's button bar.
        /// </summary>
        protected void AddButton(Control button)
        {
            _browser.AddButton(button);
        }

        /// <summary>
        /// The default returns null. In sync mode RefreshBrowser then ends in its
        /// NullReferenceException branch; in async mode GetData_Completed reports an error and
        /// closes the task. Overrides run the query with _criteria.
        /// </summary>
        protected virtual QueryServiceResponse PopulateSummaryData()
        {
            return null;
        }

        /// <summary>
        /// The default returns null, which Delete treats like success and answers with a reload.
        /// </summary>
        protected virtual UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            return null;
        }

        /// <summary>
        /// Row buttons are enabled only when the table has at least one row.
        /// </summary>
        protected virtual void ToggleButtons(DataTable data)
        {
            ToggleButtons(data.Rows.Count > 0);
        }

        /// <summary>
        /// Searches the children of parent depth first for a Button, or a Button subclass, whose
        /// text equals text ignoring case. parent itself is not tested. It returns the first match,
        /// or null when there is none or when anything in the search throws.
        /// </summary>
        private Control FindControlByText(Control parent, string text)
        {
            try
            {
                if (parent.HasChildren)
                {
                    foreach (Control child in parent.Controls)
                    {
                        bool childIsButton = child.GetType().IsSubclassOf(typeof(System.Windows.Forms.Button));
                        bool childIsButton2 = child.GetType().Equals(typeof(System.Windows.Forms.Button));
                        bool childIsMatch = child.Text.ToLower().CompareTo(text.ToLower()) == 0;
                        if (childIsButton || childIsButton2)
                        {
                            if (childIsMatch)
                            {
                                return child;
                            }
                        }
                        Control result = FindControlByText(child, text);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }

            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Records whether rows exist in _enableToggle, then sets Edit and Delete from that flag
        /// and their permissions. A button titled Select anywhere under the browser follows the
        /// flag too, and so does OK in selector tasks.
        /// </summary>
        protected virtual void ToggleButtons(bool enabled)
        {
            _enableToggle = enabled;

            if (_editButton != null)
            {
                _editButton.Enabled = enabled && _readPermission;
            }
            if (_deleteButton != null)
            {
                _deleteButton.Enabled = (enabled) && _deletePermission;
            }

            Control selectControl = FindControlByText(_browser, "Select");
            if (selectControl != null)
            {
                selectControl.Enabled = enabled;
            }

            if (this is ISelectorBrowser)
            {
                _okButton.Enabled = enabled;
            }
        }

        /// <summary>
        /// Does nothing unless NewTaskName is set. Asks the host to switch to that task, passing ID
        /// -1 and false where the edit path passes the row's ID and true. With NewBlock and a
        /// successful switch, this task blocks with _newBlockMessage until OnNewTaskResult clears
        /// Blocked.
        /// </summary>
        protected virtual void StartNewTask(BrowserEventArgs args)
        {
            if (!string.IsNullOrEmpty(_newTaskName))
            {
                TaskRequest request = new TaskRequest();

                request.TaskName = _newTaskName;
                request.RequestMode = _newBlock ? RequestMode.BlockingModal : RequestMode.Modal;
                request.ResultHandler = new TaskResultHandler(Event_New_Result);
                request.Parameters = new Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters(-1, false);

                bool result = OnSwitchTo(request);

                if (_newBlock)
                {
                    if (result)
                    {
                        Blocked = true;
                        BlockReason = _newBlockMessage;
                        BlockTask = request.RunningTask;
                    }
                }
            }
        }

        /// <summary>
        /// Needs EditTaskName, EditIDColumnName and that column in the row's table; otherwise
        /// nothing happens. The ID is unboxed with an int cast, so the column must hold Int32
        /// values. Blocking works as in StartNewTask, with the edit message.
        /// </summary>
        protected virtual void StartEditTask(BrowserEventArgs args)
        {
            if (_editTaskName != "" && _editIDColumnName != "" && args.Row.Row.Table.Columns.Contains(_editIDColumnName))
            {
                int id = (int)args.Row[_editIDColumnName];
                TaskRequest request = new TaskRequest();
                request.TaskName = EditTaskName;
                request.RequestMode = _editBlock ? RequestMode.BlockingModal : RequestMode.Modal;
                request.ResultHandler = new TaskResultHandler(Event_Edit_Result);
                request.Parameters = new Norvavo.Superbill.Windows.Tasks.Domain.SimpleDetailParameters(id, true);


                bool result = OnSwitchTo(request);

                if (_editBlock)
                {
                    if (result)
                    {
                        Blocked = true;
                        BlockReason = _editBlockMessage;
                        BlockTask = request.RunningTask;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the cursor in the find bar before the base class finishes loading.
        /// </summary>
        public override void OnLoadTask()
        {
            _browser.FindControl.Focus();
            base.OnLoadTask();
        }

        /// <summary>
        /// A selector task reports its result here. When OnSelect set _taskResult, it reports the
        /// row from the create flow if there was one, else the grid's current row; otherwise it
        /// reports a failed result with no row. Then the UI and worker handlers come off, and
        /// base.OnUnload runs even if a step throws.
        /// </summary>
        protected override void OnUnload()
        {
            try
            {
                if (this is ISelectorBrowser)
                {
                    DataRowViewResultObject result;
                    if (_taskResult)
                    {
                        DataRowView currentRow;
                        if (_newObject)
                        {
                            currentRow = _newObjectRow;
                        }
                        else
                        {
                            currentRow = _bindingManager.Current as DataRowView;
                        }
                        result = new DataRowViewResultObject(true, currentRow);
                    }
                    else
                    {
                        result = new DataRowViewResultObject(false, null);
                    }
                    OnResult(result);
                }

                DetachUIEvents();

                // New delegate instances remove the earlier ones because delegates compare equal
                // by target and method.
                _backgroundDataWorker.DoWork -= new DoWorkEventHandler(GetData_Started);
                _backgroundDataWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(GetData_Completed);
                _backgroundDataWorker.ProgressChanged -= new ProgressChangedEventHandler(GetData_ProgressChanged);
            }
            finally
            {
                base.OnUnload();
            }
        }

        protected virtual void OnBrowserRefreshed()
        {
            BrowserRefreshed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Reads the named resource of kind ColumnDefinitions as XML into a DataSet. A resource
        /// that is not a string or is not valid XML throws, and LoadColumnData swallows the
        /// exception.
        /// </summary>
        protected virtual DataSet GetColumnData(string key)
        {
            DataSet columnData = new DataSet();
            string columnXml = (string)LoadNamedResource(key, "ColumnDefinitions");
            columnData.ReadXml(new StringReader(columnXml));

            return columnData;
        }

        /// <summary>
        /// Refuses the delete when the deletable column exists and is false, or when the row's ID
        /// equals CurrentSelectedID; both checks need the deletable column to be present. With
        /// CurrentSelectedID 7, a row whose ID is 7 is refused. On refusal it shows
        /// DeleteFailMessage, titled with the active form's caption or the application name.
        /// </summary>
        protected bool DeleteAllowed(DataRowView currentRow)
        {
            bool hasPermission = true;

            if (currentRow.Row.Table.Columns.Contains(_deletableColumnName))
            {
                if (!Convert.ToBoolean(currentRow[_deletableColumnName]))
                {
                    hasPermission = false;
                }

                if (_currentSelectedID >= 0 && currentRow.Row.Table.Columns.Contains(_editIDColumnName) &&
                    Convert.ToInt32(currentRow[_editIDColumnName]) == _currentSelectedID)
                {
                    hasPermission = false;
                }
            }
            if (!hasPermission)
            {
                string message = FormatDeleteMessage(currentRow, _deleteFailMessage);
                MessageBox.Show(message, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK);
            }

            return hasPermission;
        }

        /// <summary>
        /// Fills {0} with the row's name column, trailing spaces removed: "Delete {0}?" with "Item
        /// 1   " gives "Delete Item 1?". When the column is absent, the message comes back
        /// unchanged, with any placeholder still in it.
        /// </summary>
        protected string FormatDeleteMessage(DataRowView currentRow, string deleteMessage)
        {
            if (currentRow.Row.Table.Columns.Contains(_deleteNameColumnName))
            {
                return string.Format(deleteMessage, Convert.ToString(currentRow[_deleteNameColumnName]).TrimEnd());
            }
            else
            {
                return deleteMessage;
            }
        }
        #endregion Methods
        #region Private Methods
        private void AddSeparator()
        {
            _browser.AddButton(new Norvavo.Windows.UI.Controls.Tasks.Separator());
        }
        private void InitializeButton(ref Button button, string buttonText, EventHandler buttonEvent)
        {
            InitializeButton(ref button, buttonText, buttonEvent, "", Keys.None);
        }

        /// <summary>
        /// Creates the button through the ref parameter so that the caller's field holds it, then
        /// adds it to the bar and wires its click.
        /// </summary>
        private void InitializeButton(ref Button button, string buttonText, EventHandler buttonEvent, string shortcutName, Keys shortcutKey)
        {
            button = new Button();
            button.Text = buttonText;

            _browser.AddButton(button);
            button.Click += buttonEvent;
        }

        /// <summary>
        /// Calls DeleteData under a wait cursor. A response with Success false is reported and the
        /// grid is not reloaded; a null or successful response, or an exception (which is
        /// reported), is followed by a reload.
        /// </summary>
        protected virtual void Delete(BrowserEventArgs args)
        {
            try
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    UpdateServiceResponse response = DeleteData(args);
                    if (response != null && !response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response, "", false);
                        return;
                    }
                }
                catch (Exception ex1)
                {
                    ExceptionHandler.HandleException(ex1);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            PopulateBrowser();
        }

        /// <summary>
        /// Must stay in step with DetachUIEvents; each handler added here has to be removed there,
        /// or a reload would attach it twice.
        /// </summary>
        protected virtual void AttachUIEvents()
        {
            _browser.FindControl.FindNowClicked += new EventHandler(Event_FindNowClicked);
            _browser.FindControl.ShowAllClicked += new EventHandler(Event_FindShowAllClicked);

            _browser.Grid.DoubleClick += new EventHandler(Event_GridDoubleClicked);
            _browser.Grid.NextClicked += new EventHandler(Event_GridNextClicked);
            _browser.Grid.PreviousClicked += new EventHandler(Event_GridPreviousClicked);
            _browser.Grid.PageChanged += new EventHandler(Event_GridPageChanged);

            _browser.Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);
        }

        protected virtual void DetachUIEvents()
        {
            _browser.FindControl.FindNowClicked -= new EventHandler(Event_FindNowClicked);
            _browser.FindControl.ShowAllClicked -= new EventHandler(Event_FindShowAllClicked);

            _browser.Grid.DoubleClick -= new EventHandler(Event_GridDoubleClicked);
            _browser.Grid.NextClicked -= new EventHandler(Event_GridNextClicked);
            _browser.Grid.PreviousClicked -= new EventHandler(Event_GridPreviousClicked);
            _browser.Grid.PageChanged -= new EventHandler(Event_GridPageChanged);

            _browser.Grid.KeyDown -= new KeyEventHandler(Grid_KeyDown);
        }

        protected void Event_FindNowClicked(object sender, EventArgs args)
        {
            OnFindNowClicked();
        }
        /// <summary>
        /// A new search always starts at record 0. The query domain changes only when a topic is
        /// chosen; otherwise the previous domain is kept.
        /// </summary>
        protected virtual void OnFindNowClicked()
        {
            _criteria.StartRecord = 0;
            _criteria.Query = _browser.FindControl.SearchText;
            if (_browser.FindControl.SearchTopic != null)
            {
                _criteria.QueryDomain = _browser.FindControl.SearchTopic.Data.ToString();
            }

            PopulateBrowser();

            FindNowClicked?.Invoke(this, new EventArgs());
        }

        protected void Event_FindShowAllClicked(object sender, EventArgs args)
        {
            OnFindShowAllClicked();
        }
        /// <summary>
        /// Restores the reset criteria and clears the find bar before reloading.
        /// </summary>
        protected virtual void OnFindShowAllClicked()
        {
            ResetSearchCriteria();

            _browser.FindControl.Clear();
            PopulateBrowser();

            FindShowAllClicked?.Invoke(this, new EventArgs());
        }

        protected void Event_GridDoubleClicked(object sender, EventArgs args)
        {
            BrowserEventArgs browserArgs = CreateBrowserEventArgs();
            OnGridDoubleClicked(browserArgs);
        }
        /// <summary>
        /// e is null when there is no current row. A selector task ignores the double click on an
        /// empty list, otherwise selects and closes without raising GridDoubleClicked; any other
        /// task opens the row for edit and then raises the event.
        /// </summary>
        protected virtual void OnGridDoubleClicked(BrowserEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (this is ISelectorBrowser)
            {
                if (_browser.Grid.TotalCount == 0)
                {
                    return;
                }
                OnSelect();
                return;
            }

            OnEditClicked(e);

            GridDoubleClicked?.Invoke(this, e);
        }

        protected void Event_GridNextClicked(object sender, EventArgs args)
        {
            OnGridNextClicked();
        }

        /// <summary>
        /// Tab moves focus to the next control under the browser that is a tab stop; with Shift it
        /// takes the control before the one found. Escape closes the task, PageDown and PageUp page
        /// through results, and Return and Delete are deliberately left without any action here.
        /// </summary>
        protected void Grid_KeyDown(object sender, KeyEventArgs args)
        {
            switch (args.KeyCode)
            {
                case Keys.Tab:
                    {
                        Control currentControl = (Control)sender;
                        Control nextCtrl = _browser.GetNextControl(currentControl, true);
                        while (nextCtrl != null && !nextCtrl.TabStop)
                        {
                            nextCtrl = _browser.GetNextControl(nextCtrl, true);
                        }
                        if (nextCtrl == null)
                        {
                            break;
                        }

                        if (((args.KeyData & Keys.Tab) == Keys.Tab) && (args.Shift))
                        {
                            nextCtrl = _browser.GetNextControl(nextCtrl, false);
                        }
                        nextCtrl.Focus();
                        break;
                    }
                case Keys.Escape:
                    {
                        Close();
                        break;
                    }
                case Keys.PageDown:
                    {
                        OnGridNextClicked();
                        break;
                    }
                case Keys.PageUp:
                    {
                        OnGridPreviousClicked();
                        break;
                    }
                case Keys.Return:
                case Keys.Delete:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// The one-based EndIndex of the current page equals the zero-based start of the next: rows
        /// 21 to 40 give StartRecord 40.
        /// </summary>
        protected virtual void OnGridNextClicked()
        {
            _criteria.StartRecord = _browser.Grid.EndIndex;
            PopulateBrowser();
            GridNextClicked?.Invoke(this, new EventArgs());
        }

        protected void Event_GridPreviousClicked(object sender, EventArgs args)
        {
            OnGridPreviousClicked();
        }

        /// <summary>
        /// Converts the pager's one-based page to a record offset: page 3 at 20 per page gives 40.
        /// A page of 0 gives a negative offset and is ignored, and no reload runs when the criteria
        /// already start there.
        /// </summary>
        private void Event_GridPageChanged(object sender, EventArgs e)
        {
            int pageIndex = (_browser.Grid.CurrentPage - 1) * _browser.Grid.ItemsPerPage;
            if (pageIndex >= 0)
            {
                if (_criteria.StartRecord != pageIndex)
                {
                    _criteria.StartRecord = pageIndex;
                    PopulateBrowser();
                }
            }
        }

        /// <summary>
        /// Steps back one page from the one-based StartIndex: StartIndex 41 with page size 20 gives
        /// 20, and StartIndex 11 gives -10, which is clamped to 0.
        /// </summary>
        protected virtual void OnGridPreviousClicked()
        {
            int newIndex = _browser.Grid.StartIndex - _pageSize - 1;
            if (newIndex < 0)
            {
                newIndex = 0;
            }
            _criteria.StartRecord = newIndex;
            PopulateBrowser();

            GridPreviousClicked?.Invoke(this, new EventArgs());
        }

        protected void Event_OkClicked(object sender, EventArgs args)
        {
            OnOkClicked();
        }

        protected void Event_Select(object sender, EventArgs e)
        {
            OnSelect();
        }

        /// <summary>
        /// After a successful create in a selector task, this keeps the returned row when the
        /// result is a DataRowViewResultObject, lets the subclass process it, then selects and
        /// closes. With another result type, OnProcessNewObject receives whatever _newObjectRow
        /// already held.
        /// </summary>
        protected virtual void OnNewObjectSelected(ResultEventArgs args)
        {
            if (args != null && args.ResultObject != null && args.ResultObject.Success)
            {
                if (args.ResultObject is DataRowViewResultObject)
                {
                    _newObject = true;
                    _newObjectRow = ((DataRowViewResultObject)args.ResultObject).DataRowView;
                }
                OnProcessNewObject(_newObjectRow);
                OnSelect();
            }
        }
        protected virtual void OnProcessNewObject(DataRowView newObjectRow)
        {
        }

        /// <summary>
        /// Runs once; a second call returns at once because _taskResult is already set, and
        /// OnUnload reads that flag to report success.
        /// </summary>
        protected virtual void OnSelect()
        {
            if (_taskResult)
            {
                return;
            }

            _taskResult = true;
            this.Close();
        }

        /// <summary>
        /// A selector task treats OK as selecting the current row; any other task just raises
        /// OkClicked.
        /// </summary>
        protected virtual void OnOkClicked()
        {
            if (this is ISelectorBrowser)
            {
                OnSelect();
                return;
            }

            OkClicked?.Invoke(this, new EventArgs());
        }

        protected void Event_CancelClicked(object sender, EventArgs args)
        {
            // DialogResult is set before closing, so it is already in place while the task
            // unloads.
            this.DialogResult = DialogResult.Cancel;
            OnCancelClicked();
        }

        protected virtual void OnCancelClicked()
        {
            // CancelClicked is raised after Close has run.
            this.Close();

            CancelClicked?.Invoke(this, new EventArgs());
        }

        protected void Event_NewClicked(object sender, EventArgs args)
        {
            BrowserEventArgs browserArgs = CreateBrowserEventArgs();
            OnNewClicked(browserArgs);
        }
        protected virtual void OnNewClicked(BrowserEventArgs args)
        {
            StartNewTask(args);

            NewClicked?.Invoke(this, args);
        }

        protected void Event_EditClicked(object sender, EventArgs args)
        {
            BrowserEventArgs browserArgs = CreateBrowserEventArgs();
            OnEditClicked(browserArgs);
        }
        /// <summary>
        /// Without read permission nothing happens and EditClicked is not raised.
        /// </summary>
        protected virtual void OnEditClicked(BrowserEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (_readPermission)
            {
                StartEditTask(e);
                EditClicked?.Invoke(this, e);
            }
        }

        protected void Event_DeleteClicked(object sender, EventArgs args)
        {
            BrowserEventArgs browserArgs = CreateBrowserEventArgs();
            OnDeleteClicked(browserArgs);
        }
        /// <summary>
        /// With ConfirmDelete off, both DeleteAllowed and the Yes/No prompt are skipped.
        /// DeleteClicked is raised after Delete even when the service reported failure.
        /// </summary>
        protected virtual void OnDeleteClicked(BrowserEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (ConfirmDelete)
            {
                if (!DeleteAllowed(e.Row))
                {
                    return;
                }

                string deleteMessage = FormatDeleteMessage(e.Row, _deleteConfirmMessage);
                if (DialogResult.Yes != MessageBox.Show(deleteMessage, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo))
                {
                    return;
                }
            }

            Delete(e);

            OnDeletedEvent(e);
        }

        protected void OnDeletedEvent(BrowserEventArgs e)
        {
            DeleteClicked?.Invoke(this, e);
        }

        protected void Event_New_Result(object sender, ResultEventArgs args)
        {
            OnNewTaskResult(args);
        }
        /// <summary>
        /// Reloads synchronously on success, so the new row is in the grid before anything else
        /// runs; then it unblocks, raises NewTaskResult, and in a selector task goes on to select
        /// the new object.
        /// </summary>
        protected virtual void OnNewTaskResult(ResultEventArgs args)
        {
            if (args != null && args.ResultObject != null && args.ResultObject.Success)
            {
                PopulateBrowser(false);
            }

            this.Blocked = false;

            NewTaskResult?.Invoke(this, args);

            if (this is ISelectorBrowser)
            {
                OnNewObjectSelected(args);
            }
        }

        protected void Event_Edit_Result(object sender, ResultEventArgs args)
        {
            OnEditTaskResult(args);
        }
        /// <summary>
        /// Reloads synchronously only when the edit task reports success; the block is cleared
        /// either way.
        /// </summary>
        protected virtual void OnEditTaskResult(ResultEventArgs args)
        {
            if (args.ResultObject.Success)
            {
                PopulateBrowser(false);
            }

            this.Blocked = false;

            EditTaskResult?.Invoke(this, args);
        }

        protected void Event_TabStrip_SelectionChanged(object sender, EventArgs e)
        {
            OnTabStripSelectionChanged();
        }
        /// <summary>
        /// A tab change always goes back to the first page before reloading.
        /// </summary>
        protected virtual void OnTabStripSelectionChanged()
        {
            _criteria.StartRecord = 0;
            PopulateBrowser();

            TabStripSelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Returns null when nothing is selected; it needs at least one RefreshBrowser to have set
        /// _bindingManager.
        /// </summary>
        protected DataRowView GetCurrentRow()
        {
            if (_bindingManager.Position < 0)
            {
                return null;
            }

            return _bindingManager.Current as DataRowView;
        }

        /// <summary>
        /// Returns null before the first refresh, when there is no current position (for example an
        /// empty grid), or when the current item is not a DataRowView; the click handlers treat
        /// null as nothing to do.
        /// </summary>
        protected BrowserEventArgs CreateBrowserEventArgs()
        {
            if (_bindingManager == null)
            {
                return null;
            }
            if (_bindingManager.Position < 0)
            {
                return null;
            }
            DataRowView row = _bindingManager.Current as DataRowView;
            if (row == null)
            {
                return null;
            }
            return new BrowserEventArgs(row);
        }
        #endregion Private Methods
    }
}
