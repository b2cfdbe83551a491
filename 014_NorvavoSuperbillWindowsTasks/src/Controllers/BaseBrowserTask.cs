/*
 * Shows a paged, searchable grid of records in an AdvancedBrowserControl, with New, Open and
 * Delete buttons, optional OK, Cancel and Select behaviour, and an optional tab strip. The
 * constructor reads settings from a BrowserValues attribute on the concrete subclass, builds the
 * buttons, may load the first page and then applies security. Search, paging and tab events each
 * change the shared _currentCriteria and then call PopulateBrowser, which asks the subclass for
 * data and binds it to the grid. The binding manager captured there lets CreateBrowserEventArgs
 * find the current row for the open, delete and double-click actions. When the class implements
 * ISelectorBrowser, selecting a row closes the task and OnUnload returns that row as the task
 * result.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;


using Norvavo.Windows;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// A subclass supplies the data query and the delete call, and usually a BrowserValues
    /// attribute. Everything else, including paging, search, security and starting the new and edit
    /// tasks, is handled here.
    /// </summary>
    public abstract class BaseBrowserTask : GenericTaskController {
        #region Constants
        /// <summary>
        /// These are fallbacks that ReadAttributes uses when the matching attribute string is
        /// empty. The delete messages go through string.Format in FormatDeleteMessage when the row
        /// has the configured name column, so custom messages may use {0} for the item name.
        /// </summary>
        private const string DEFAULT_DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete this entry?";
        private const string DEFAULT_DELETE_ERROR_MESSAGE = "Sorry you cannot delete this item.";
        /// <summary>
        /// This is the boolean column that DeleteAllowed checks. If a row's table has no column of
        /// this name, the row is treated as deletable.
        /// </summary>
        private const string DEFAULT_DELETABLE_COLUMN = "Deletable";
        private const string DEFAULT_EDIT_BLOCK_MESSAGE = "Please close the Edit window before returning.";
        private const string DEFAULT_NEW_BLOCK_MESSAGE = "Please close the Add window before returning.";
        private const string DEFAULT_NO_ITEMS_IN_LIST_MESSAGE = "There are no items to show in this view.";
        #endregion

        #region Browser-level Attributes

        /// <summary>
        /// Applied to a concrete browser class and read back through BrowserAttributes.
        /// ReadAttributes copies most fields into instance properties during construction, while
        /// PopulateOnLoad, UseGeneralParameters, ShortcutName and SearchTopics are read from the
        /// attribute each time they are used.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class BrowserValues : System.Attribute {
            /// <summary>
            /// This is expected to be an enum type. SetSearchTopics(Type) turns each of its values
            /// into a search topic.
            /// </summary>
            public System.Type SearchTopics;
            public bool        NewBlock;
            public bool        EditBlock;
            /// <summary>
            /// A value of SecurityPermission.NONE leaves the matching SecurityPermissions property
            /// at its current value, which is null unless set elsewhere.
            /// </summary>
            public Norvavo.Superbill.BrokerServer.Definition.SecurityPermission NewSecurityPermission;
            public Norvavo.Superbill.BrokerServer.Definition.SecurityPermission ReadSecurityPermission;
            public Norvavo.Superbill.BrokerServer.Definition.SecurityPermission EditSecurityPermission;
            public Norvavo.Superbill.BrokerServer.Definition.SecurityPermission DeleteSecurityPermission;
            /// <summary>
            /// When true, the first population waits for OnLoadTask. When false, the constructor
            /// populates immediately.
            /// </summary>
            public bool        PopulateOnLoad;
            /// <summary>
            /// This picks the parameter object passed to the new and edit tasks: GeneralParameters
            /// keyed by "Editing" and the ID column name, or SimpleDetailParameters otherwise.
            /// </summary>
            public bool        UseGeneralParameters;
            public int         PageSize                 = 20;
            public string      EditTaskName             = "";
            public string      NewTaskName              = "";
            public string      ShortcutName             = "";
            public string      TitleName                = "";
            public string      NewBlockReason           = "";
            public string      EditBlockReason          = "";
            /// <summary>
            /// Names the column holding the integer ID that is passed to the edit task.
            /// DeleteAllowed also uses it when comparing against CurrentSelectedID.
            /// </summary>
            public string      EditIDColumnName         = "";
            public string      DeleteFailMessage        = "";
            public string      DeleteConfirmMessage     = "";
            public string      DeleteDataItemColumnName = "";

            public BrowserValues() {
            }
        }
        #endregion


        #region Eventing & Delegates

        /// <summary>
        /// Each event is raised from the matching On* method, after the built-in handling for that
        /// action has run.
        /// </summary>
        public event EventHandler       FindNowClicked;
        public event EventHandler       FindShowAllClicked;
        public event BrowserEventHandler GridDoubleClicked;
        public event EventHandler       GridNextClicked;
        public event EventHandler       GridPreviousClicked;
        public event EventHandler       OkClicked;
        public event EventHandler       CancelClicked;
        public event BrowserEventHandler NewClicked;
        public event BrowserEventHandler EditClicked;
        public event BrowserEventHandler DeleteClicked;
        public event TaskResultHandler   NewTaskResult;
        public event TaskResultHandler   EditTaskResult;
        public event EventHandler       TabStripSelectionChanged;

        public delegate void BrowserEventHandler(object sender, BrowserEventArgs e);
        #endregion

        #region Abstract Members

        /// <summary>
        /// The result drives the grid. A null response disables the row buttons, an unsuccessful
        /// one reports the error and closes the task, and otherwise the Data set is passed through
        /// FilterData and bound.
        /// </summary>
        protected abstract QueryServiceResponse PopulateSummaryData();
        /// <summary>
        /// A null response is treated as success. Either way, Delete then repopulates the grid
        /// unless the response reports failure.
        /// </summary>
        protected abstract UpdateServiceResponse DeleteData( BrowserEventArgs args );

        #endregion
        
        #region Properties

        /// <summary>
        /// The attribute is looked up on the runtime type, so it is the attribute of the concrete
        /// subclass. When none is found, a fresh BrowserValues with its field defaults is returned,
        /// for example PageSize 20 and empty strings.
        /// </summary>
        public BrowserValues BrowserAttributes { 
            get { 
                BrowserValues values = (BrowserValues)System.Attribute.GetCustomAttribute(this.GetType(), typeof(BrowserValues));
                if (values!=null) {
                    return values;
                }
                return new BrowserValues();
            }
        }
        public int PracticeID    { get { return _practiceID; } set { _practiceID = value; } }
        public SearchCriteria CurrentCriteria { get { return _currentCriteria; } }

        public string ResetSearchQuery {
            get { return _resetSearchQuery; } set { _resetSearchQuery = value; }
        }
        public int PageSize {
            // The setter also copies the value into the current criteria's MaxRecords, so the next
            // query asks for that many rows.
            get { return _pageSize; } set { _pageSize = value; _currentCriteria.MaxRecords = _pageSize; }
        }
        public string DeleteFailMessage {
            get { return _deleteFailMessage; } set { _deleteFailMessage = value; }
        }
        public string DeleteConfirmMessage {
            get { return _deleteConfirmMessage; } set { _deleteConfirmMessage = value; }
        }

        public string NoItemsInListMessage {
            get { return _noItemsInListMessage; } set { _noItemsInListMessage = value; }
        }

        public string DeleteDataItemColumnName {
            get { return _deleteNameColumnName; } set { _deleteNameColumnName = value; }
        }

        public string DeletableColumnName {
            get { return _deletableColumnName; } set { _deletableColumnName = value; }
        }

        public bool ConfirmDelete {
            get { return _confirmDelete; } set { _confirmDelete = value; }
        }

        public string EditTaskName {
            get { return _editTaskName; } set { _editTaskName = value; }
        }

        public string NewTaskName {
            get { return _newTaskName; } set { _newTaskName = value; }
        }

        public string EditBlockMessage {
            get { return _editBlockMessage; } set { _editBlockMessage = value; }
        }

        public string NewBlockMessage {
            get { return _newBlockMessage; } set { _newBlockMessage = value; }
        }

        public bool EditBlock {
            get { return _editBlock; } set { _editBlock = value; }
        }

        public bool NewBlock {
            get { return _newBlock; } set { _newBlock = value; }
        }

        public string EditIDColumnName {
            get { return _editIDColumnName; } set { _editIDColumnName = value; }
        }

        public bool ShowAllShortcutDefault {
            get { return _defaultShowAllShortcut; } set { _defaultShowAllShortcut = value; }
        }

        public int CurrentSelectedID {
            get { return _currentSelectedID; } set { _currentSelectedID = value; }
        }

        public SecurityPermissions NewSecurityPermissions {
            get { return _newPermissions; } set { _newPermissions = value; }
        }

        public SecurityPermissions ReadSecurityPermissions {
            get { return _readPermissions; } set { _readPermissions = value; }
        }

        public SecurityPermissions EditSecurityPermissions {
            get { return _editPermissions; } set { _editPermissions = value; }
        }

        public SecurityPermissions DeleteSecurityPermissions {
            get { return _deletePermissions; } set { _deletePermissions = value; }
        }

        /// <summary>
        /// Returns null until SetTabStrip has run. Tabs are added in array order, so the info at
        /// the strip's SelectedIndex is the one for the visible tab.
        /// </summary>
        public TabStripPageInfo SelectedTab { 
            get { if ( _tabStripPageInfos==null || _tabStrip==null ) return null;
                return _tabStripPageInfos[_tabStrip.SelectedIndex]; }
        }

        public string ColumnDefinitionsName {
            get { return _columnDefinitionsName; } set { _columnDefinitionsName = value; }
        }

        #endregion

        #region Constructors & Initialization

        /// <summary>
        /// Uses -1 as the practice ID.
        /// </summary>
        public BaseBrowserTask() : this(-1) {
        }

        /// <summary>
        /// The order of these steps matters. The browser control must exist before events are
        /// attached. ReadAttributes sets PageSize and the task names before any population.
        /// EnforceSecurity runs last so the buttons made by InitBrowser exist. Virtual calls made
        /// here run subclass overrides before the subclass constructor body, so those overrides
        /// cannot rely on fields that body sets.
        /// </summary>
        public BaseBrowserTask( int practiceID ) {
            _practiceID = practiceID;
            _control = _browser = new AdvancedBrowserControl( true );
            // The column layout resource defaults to the name of this task. GetColumnData loads it
            // by this key.
            _columnDefinitionsName = TaskName;

            AttachUIEvents();

            ReadAttributes();
            InitBrowser();

            if( !BrowserAttributes.PopulateOnLoad )
                PopulateBrowser();

            EnforceSecurity();
        }

        /// <summary>
        /// This is the same sequence as the single-argument constructor, except that the caller
        /// chooses which buttons are created.
        /// </summary>
        public BaseBrowserTask( int practiceID, BrowserButtons buttons ) {
            _practiceID = practiceID;
            _control = _browser = new AdvancedBrowserControl( true );
            _columnDefinitionsName = TaskName;

            AttachUIEvents();

            ReadAttributes();
            InitBrowser( buttons );

            if( !BrowserAttributes.PopulateOnLoad )
                PopulateBrowser();

            EnforceSecurity();
        }

        /// <summary>
        /// Construction, including any immediate population, has already happened with the default
        /// criteria. A "SearchCriteria" entry replaces the criteria object and fills the find box,
        /// but the grid reflects it only on the next population, for example in OnLoadTask when
        /// PopulateOnLoad is set. The replacement keeps its own MaxRecords rather than PageSize.
        /// </summary>
        public BaseBrowserTask( GeneralParameters p) : this(0) {
            if( p.ContainsKey("SearchCriteria") ) {
                _currentCriteria = (SearchCriteria)p["SearchCriteria"];
                _browser.FindControl.Set( _currentCriteria.QueryDomain, _currentCriteria.Query );
            }
        }
        public BaseBrowserTask( GeneralParameters p, BrowserButtons buttons ) : this(0, buttons) {
            if( p.ContainsKey("SearchCriteria") ) {
                _currentCriteria = (SearchCriteria)p["SearchCriteria"];
                _browser.FindControl.Set( _currentCriteria.QueryDomain, _currentCriteria.Query );
            }
        }

        /// <summary>
        /// By default the buttons are New, Open and Delete, labelled with the attribute's
        /// ShortcutName.
        /// </summary>
        protected virtual void InitBrowser() {
            AddButtons( BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, BrowserAttributes.ShortcutName);
        }
        protected virtual void InitBrowser( BrowserButtons buttons ) {
            AddButtons( buttons, BrowserAttributes.ShortcutName);
        }

        /// <summary>
        /// The Open and Delete buttons are enabled only when the user has the permission and
        /// ToggleButtons last saw rows. New depends on permission alone. Double-click is wired or
        /// unwired here, so without read permission double-clicking a row does nothing. The edit
        /// permission is computed but does not set any button.
        /// </summary>
        protected virtual void EnforceSecurity() {
            bool readPermission = SystemSettingsController.HasPermission( this.ReadSecurityPermissions );
            bool editPermission = SystemSettingsController.HasPermission( this.EditSecurityPermissions );
            _newPermission      = SystemSettingsController.HasPermission( this.NewSecurityPermissions );
            _deletePermission   = SystemSettingsController.HasPermission( this.DeleteSecurityPermissions );

            _readPermission = readPermission;

            // Without the matching permission, the button is disabled
            if( _newButton != null )
                _newButton.Enabled = _newPermission;

            if( _openButton != null )
                _openButton.Enabled = _readPermission && _enableToggle;

            if( _deleteButton != null )
                _deleteButton.Enabled = _deletePermission && _enableToggle;

            if( _readPermission == false ) {
                _browser.Grid.DoubleClick -= new EventHandler( this.Event_GridDoubleClicked );
            } else {
                _browser.Grid.DoubleClick += new EventHandler( this.Event_GridDoubleClicked );
            }
        }

        /// <summary>
        /// The button is changed only when delete permission is missing. In that branch the
        /// permission check is false again, so Visible is always set to false.
        /// </summary>
        protected void SetDeleteInvisible() {
            if( _deleteButton!=null )
                if( !SystemSettingsController.HasPermission( this.DeleteSecurityPermissions ) )
                    _deleteButton.Visible = SystemSettingsController.HasPermission( this.DeleteSecurityPermissions ) && _enableToggle;

        }

        /// <summary>
        /// An empty array changes nothing. The first topic's Data becomes the domain that Show All
        /// resets to, unless a non-blank reset query is already set.
        /// </summary>
        protected virtual void SetSearchTopics( SearchTopic[] topics ) {
            if( topics.Length > 0 ) {
                if( _resetSearchQuery.Trim()=="" ) _resetSearchQuery = topics[0].Data.ToString();
                _browser.FindControl.SetSearchTopics( topics );
            }
        }

        /// <summary>
        /// Each enum value's description, or its name when it has no description, becomes the
        /// displayed text. The value's name is used as the topic data placed in QueryDomain.
        /// </summary>
        protected virtual void SetSearchTopics( Type enumType ) {
            ArrayList topics = new ArrayList();

            foreach( Enum val in Enum.GetValues(enumType) ) {
                string name = EnumDescription.GetDescription(val)==null?val.ToString():EnumDescription.GetDescription(val);
                topics.Add( new SearchTopic(name, val.ToString()) );
            }

            SetSearchTopics( (SearchTopic[])topics.ToArray(typeof(SearchTopic)) );
        }

        /// <summary>
        /// The strip sits 10 pixels in from each side of the browser, which is why its width is the
        /// browser width minus 20. Each info gets the page the strip created for it. The first info
        /// marked DefaultSelected wins.
        /// </summary>
        protected virtual void SetTabStrip( TabStripPageInfo[] tabStripPageInfos ) {
            _tabStrip = new TabStrip();
            _tabStrip.Location = new Point(10, 5);
            _tabStrip.Width = _browser.Width - 20;
            _tabStrip.Height = 31;
            _tabStrip.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            _tabStripPageInfos = tabStripPageInfos;

            foreach( TabStripPageInfo tabStripPageInfo in tabStripPageInfos ) {
                tabStripPageInfo.Page = _tabStrip.AddTab( tabStripPageInfo.Title, new Panel() );
            }

            _browser.TabsControl = _tabStrip;

            for( int i=0; i<tabStripPageInfos.Length; i++ ) {
                if( tabStripPageInfos[i].DefaultSelected ) {
                    _tabStrip.SelectedIndex = i;
                    break;
                }
            }

            // The handler is attached after the default tab is selected, so setting that initial
            // index does not trigger a reload.
            _tabStrip.SelectionChanged += new EventHandler( Event_TabStrip_SelectionChanged );
        }

        /// <summary>
        /// Override this to narrow the returned rows. The table returned here is what gets bound,
        /// and its row count decides whether the row buttons are enabled.
        /// </summary>
        protected virtual DataTable FilterData( DataSet data ) {
            return data.Tables[0];
        }

        /// <summary>
        /// A response from StartRecord 20 with ResponseRecords 20 and TotalRecords 45 sets the
        /// grid's indices to 21 through 40, with a total of 45. StartIndex is one-based, while the
        /// criteria's StartRecord is zero-based. A failed response reports the error and closes the
        /// whole task.
        /// </summary>
        protected virtual void PopulateBrowser() {
            try {
                Cursor.Current = Cursors.WaitCursor;
                QueryServiceResponse response = PopulateSummaryData();
                if( response!=null ) {
                    if( response.Success==false ) {
                        ExceptionHandler.HandleServiceResponseError( response, "", false );
                        this.Close();
                        return;
                    }

                    DataTable data = FilterData( response.Data );
                    _browser.Grid.StartIndex = response.StartRecord +1;
                    _browser.Grid.EndIndex = response.StartRecord + response.ResponseRecords;
                    _browser.Grid.ItemsPerPage = this.PageSize;
                    _browser.Grid.TotalCount = response.TotalRecords;
                    _browser.Grid.Columns = GetColumnData( _columnDefinitionsName );
                    _browser.Grid.DataSource = data;
                    _browser.Grid.Focus();

                    if( response.TotalRecords == 0 )
                        _browser.Grid.GridMessage = this.NoItemsInListMessage;
                    else
                        _browser.Grid.GridMessage = string.Empty;

                    // The binding manager is fetched again for each new DataSource.
                    // CreateBrowserEventArgs reads the current row from it, so it must match the
                    // rows now bound.
                    _bindingManager = _browser.Grid.BindingContext[_browser.Grid.DataSource];
                    ToggleButtons(data);
                } else {
                    ToggleButtons(false);
                }
            } catch (System.NullReferenceException exception) {
                // these are ok but should get reviewed closer
                System.Diagnostics.Debug.WriteLine( exception.ToString() + "\n" + exception.StackTrace);
            } catch (System.Exception exception) {
                // Default Exception Catcher
                ExceptionHandler.HandleException(exception);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns to the first page with an empty query and the reset domain set by
        /// SetSearchTopics or ResetSearchQuery.
        /// </summary>
        protected virtual void ResetSearchCriteria() {
            _currentCriteria.MaxRecords     = _pageSize;
            _currentCriteria.StartRecord    = 0;
            _currentCriteria.Query          = "";
            _currentCriteria.QueryDomain    = _resetSearchQuery;
        }

        /// <summary>
        /// Buttons are added to the browser in a fixed order: OK, Cancel, New, Open, Delete, then
        /// the separator, whatever order the flags are written in. The find control's handlers are
        /// attached here rather than in AttachUIEvents. DetachUIEvents still removes them.
        /// </summary>
        protected void AddButtons( BrowserButtons buttons, string name ) {
            if( (buttons & BrowserButtons.OK) == BrowserButtons.OK ) {
                InitializeButton( ref _okButton, "OK", new EventHandler(this.Event_OkClicked) );
            }

            if( (buttons & BrowserButtons.Cancel) == BrowserButtons.Cancel ) {
                InitializeButton( ref _cancelButton, "Cancel", new EventHandler(this.Event_CancelClicked),
                                "Cancel", Keys.Escape);
            }

            if( (buttons & BrowserButtons.New) == BrowserButtons.New ) {
                InitializeButton( ref _newButton, "New...", new EventHandler(this.Event_NewClicked),"New " + name, Keys.Control|Keys.N);
            }

            if( (buttons & BrowserButtons.Edit) == BrowserButtons.Edit ) {
                InitializeButton( ref _openButton, "Open...", new EventHandler(this.Event_EditClicked),"Open " + name, Keys.Control|Keys.O);
            }

            if( (buttons & BrowserButtons.Delete) == BrowserButtons.Delete ) {
                InitializeButton( ref _deleteButton, "Delete", new EventHandler(this.Event_DeleteClicked),"Delete " + name, Keys.Control|Keys.D);
            }

            if( (buttons & BrowserButtons.Separator) == BrowserButtons.Separator ) {
                AddSeparator();
            }

            _browser.FindControl.FindNowClicked     += new EventHandler( this.Event_FindNowClicked );
            _browser.FindControl.ShowAllClicked     += new EventHandler( this.Event_FindShowAllClicked );
            _browser.FindControl.BorderStyle        = BorderStyle.FixedSingle;

            // When enabled, this runs Show All at once, which resets the criteria and populates
            // the grid.
            if( _defaultShowAllShortcut )
                new EventHandler( this.Event_FindShowAllClicked ).Invoke( this, System.EventArgs.Empty );
        }

        protected void AddButtons( BrowserButtons buttons ) {
            AddButtons( buttons, "");
        }

        /// <summary>
        /// The row buttons are enabled only when the table about to be shown has at least one row.
        /// </summary>
        protected virtual void ToggleButtons( DataTable data ) {
            ToggleButtons( data.Rows.Count > 0 );
        }

        /// <summary>
        /// This is a depth-first search through child controls for a Button, or a Button subclass,
        /// whose text matches ignoring case. It returns the first match in control order. Any
        /// exception during the walk yields null.
        /// </summary>
        private Control FindControlByText(Control parent, string text) {
            try {
                if( parent.HasChildren==false ) return null;
                foreach( Control ctl in parent.Controls ) {
                    bool isButton = ctl.GetType().IsSubclassOf(typeof(System.Windows.Forms.Button) );
                    bool exactButton = ctl.GetType().Equals(typeof(System.Windows.Forms.Button) );
                    bool foundTextOnButton = ctl.Text.ToLower().CompareTo(text.ToLower())==0;
                    if( (isButton || exactButton) && foundTextOnButton ) {
                        return ctl;
                    }
                    Control child = FindControlByText( ctl, text );
                    if( child!=null ) return child;
                }
            } catch(Exception) {
                     return null;
            }
            return null;
        }

        /// <summary>
        /// The value is stored in _enableToggle so EnforceSecurity can combine it with permissions
        /// later. Open and Delete also need their permission. A "Select" button is found by its
        /// caption anywhere in the browser.
        /// </summary>
        protected virtual void ToggleButtons( bool enableButton ) {
            _enableToggle = enableButton;

            if( _openButton!=null )
                _openButton.Enabled = enableButton && _readPermission;
            
            if( _deleteButton!=null )
                _deleteButton.Enabled = enableButton && _deletePermission;

            Control select = FindControlByText( _browser, "Select");
            if( select!=null )
                select.Enabled = enableButton;

            // In selector mode this expects the OK button to have been created through AddButtons.
            if( this is ISelectorBrowser )
                _okButton.Enabled = enableButton;
        }

        /// <summary>
        /// Does nothing without a new task name. The new task receives -1 as the ID and editing
        /// false.
        /// </summary>
        protected virtual void StartNewTask( BrowserEventArgs args ) {
            if( _newTaskName!="" ) {
                TaskRequest tr = new TaskRequest();
                tr.TaskName = _newTaskName;
                tr.RequestMode = _newBlock == true ? RequestMode.Block : RequestMode.NonBlock;
                tr.ResultHandler = new TaskResultHandler(this.Event_New_Result);

                if( !this.BrowserAttributes.UseGeneralParameters ) {
                    tr.Parameters = new SimpleDetailParameters( -1, false );
                } else {
                    GeneralParameters gp = new GeneralParameters();
                    gp.Add("Editing", false );
                    gp.Add(_editIDColumnName, -1 );

                    tr.Parameters = gp;
                }

                bool result = OnSwitchTo( tr );

                // The browser blocks only when the switch succeeded. It stays blocked, showing the
                // block message, until OnNewTaskResult clears Blocked.
                if( _newBlock ) {
                    if( result ) {
                        this.Blocked = true;
                        this.BlockReason = _newBlockMessage;
                        this.BlockTask = tr.RunningTask;
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs only when the edit task name and ID column are set and the current row's table has
        /// that column. The value is unboxed straight to int, so the column must hold Int32 values;
        /// any other type throws InvalidCastException.
        /// </summary>
        protected virtual void StartEditTask( BrowserEventArgs args ) {
            if( _editTaskName!="" && _editIDColumnName!="" && args.Row.Row.Table.Columns.Contains(_editIDColumnName) ) {
                int id = (int)args.Row[_editIDColumnName];

                TaskRequest tr = new TaskRequest( this.EditTaskName );
                tr.RequestMode = _editBlock == true ? RequestMode.Block : RequestMode.NonBlock;
                tr.ResultHandler = new TaskResultHandler( this.Event_Edit_Result );

                if( !this.BrowserAttributes.UseGeneralParameters ) {
                    tr.Parameters = new SimpleDetailParameters( id, true );
                } else {
                    GeneralParameters gp = new GeneralParameters();
                    gp.Add("Editing", true );
                    gp.Add(_editIDColumnName, id );

                    tr.Parameters = gp;
                }

                // The blocking rules match StartNewTask, and the block is released in
                // OnEditTaskResult.
                bool result = OnSwitchTo( tr );

                if( _editBlock ) {
                    if( result ) {
                        this.Blocked = true;
                        this.BlockReason = _editBlockMessage;
                        this.BlockTask = tr.RunningTask;
                    }
                }
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Grid double-click is not wired here because EnforceSecurity adds it only with read
        /// permission. The find control's handlers are wired in AddButtons.
        /// </summary>
        private void AttachUIEvents() {
            _browser.Grid.NextClicked += new EventHandler(this.Event_GridNextClicked);
            _browser.Grid.PreviousClicked += new EventHandler(this.Event_GridPreviousClicked);
            _browser.Grid.PageChanged += new EventHandler( this.Event_GridPageChanged );
            _browser.Grid.KeyDown += new KeyEventHandler(this.Grid_KeyDown);
        }
        /// <summary>
        /// Removes every handler added by AttachUIEvents, AddButtons and EnforceSecurity. It is
        /// called from OnUnload before the control is disposed. Removing a handler that was never
        /// added has no effect.
        /// </summary>
        private void DetachUIEvents() {
            _browser.FindControl.FindNowClicked -= new EventHandler( this.Event_FindNowClicked );
            _browser.FindControl.ShowAllClicked -= new EventHandler( this.Event_FindShowAllClicked );
            _browser.Grid.DoubleClick -= new EventHandler( this.Event_GridDoubleClicked );
            _browser.Grid.NextClicked -= new EventHandler(this.Event_GridNextClicked);
            _browser.Grid.PreviousClicked -= new EventHandler(this.Event_GridPreviousClicked);
            _browser.Grid.PageChanged -= new EventHandler( this.Event_GridPageChanged );
            _browser.Grid.KeyDown -= new KeyEventHandler(this.Grid_KeyDown);
        }

        /// <summary>
        /// Copies the attribute into properties. Empty message strings fall back to the constants.
        /// PageSize is set through the property so MaxRecords follows it.
        /// </summary>
        private void ReadAttributes() {
            this.SetTitle( BrowserAttributes.TitleName );

            PageSize                    = this.BrowserAttributes.PageSize;
            this.EditTaskName           = this.BrowserAttributes.EditTaskName;
            this.NewTaskName            = this.BrowserAttributes.NewTaskName;
            this.NewBlock               = this.BrowserAttributes.NewBlock;
            this.EditBlock              = this.BrowserAttributes.EditBlock;
            this.NewBlockMessage        = this.BrowserAttributes.NewBlockReason == "" ? DEFAULT_NEW_BLOCK_MESSAGE : this.BrowserAttributes.NewBlockReason;
            this.EditBlockMessage       = this.BrowserAttributes.EditBlockReason == "" ? DEFAULT_EDIT_BLOCK_MESSAGE : this.BrowserAttributes.EditBlockReason;

            this.EditIDColumnName                   = this.BrowserAttributes.EditIDColumnName;
            this.DeleteConfirmMessage               = this.BrowserAttributes.DeleteConfirmMessage == "" ? DEFAULT_DELETE_CONFIRM_MESSAGE: this.BrowserAttributes.DeleteConfirmMessage;
            this.DeleteFailMessage                  = this.BrowserAttributes.DeleteFailMessage == "" ? DEFAULT_DELETE_ERROR_MESSAGE : this.BrowserAttributes.DeleteFailMessage;
            this.DeleteDataItemColumnName           = this.BrowserAttributes.DeleteDataItemColumnName;

            Norvavo.Superbill.BrokerServer.Definition.SecurityPermission newSecurityPermission    = BrowserAttributes.NewSecurityPermission;
            Norvavo.Superbill.BrokerServer.Definition.SecurityPermission readSecurityPermission   = BrowserAttributes.ReadSecurityPermission;
            Norvavo.Superbill.BrokerServer.Definition.SecurityPermission editSecurityPermission   = BrowserAttributes.EditSecurityPermission;
            Norvavo.Superbill.BrokerServer.Definition.SecurityPermission deleteSecurityPermission = BrowserAttributes.DeleteSecurityPermission;

            // Each permission is replaced only when the attribute names one.
            // SecurityPermission.NONE leaves the property as it was.
            if( newSecurityPermission != Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.NONE )
                this.NewSecurityPermissions = Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions.CreateSinglePermission( newSecurityPermission );

            if( readSecurityPermission != Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.NONE )
                this.ReadSecurityPermissions = Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions.CreateSinglePermission( readSecurityPermission );

            if( editSecurityPermission != Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.NONE )
                this.EditSecurityPermissions = Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions.CreateSinglePermission( editSecurityPermission );

            if( deleteSecurityPermission != Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.NONE )
                this.DeleteSecurityPermissions = Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions.CreateSinglePermission( deleteSecurityPermission );

            // A missing SearchTopics type leaves the find control's topics untouched.
            if( null!=this.BrowserAttributes.SearchTopics )
                SetSearchTopics( this.BrowserAttributes.SearchTopics );

        }

        protected void Event_FindNowClicked( object sender, System.EventArgs args) {
            this.OnFindNowClicked();
        }
        #region Meat

        /// <summary>
        /// Population deferred by PopulateOnLoad happens here, before the find box takes focus.
        /// </summary>
        public override void OnLoadTask() {
            if( this.BrowserAttributes.PopulateOnLoad )
                PopulateBrowser();
            _browser.FindControl.Focus();

            base.OnLoadTask();
        }
        /// <summary>
        /// In selector mode the result is sent before the control is disposed, while the binding
        /// manager still points at the selected row. A row created by the new task takes priority
        /// over the grid's current row. Without an earlier OnSelect, a failed result with no row is
        /// sent. base.OnUnload runs even if this throws.
        /// </summary>
        protected override void OnUnload() {
            try {
                // Package the selected item into ResultObject so the tasklist can use it.
                if( this is ISelectorBrowser ) {
                    ResultObject result = null;
                    if( _taskResult ) {
                        DataRowView selectedRow;
                        if( _newObject ) selectedRow = _newObjectRow;
                        else selectedRow = _bindingManager.Current as DataRowView;
                        result = new DataRowViewResultObject( 
                            true,
                            selectedRow
                        );
                    } else {
                        result = new DataRowViewResultObject( 
                            false,
                            null
                        );
                    }
                    OnResult( result );
                }

                DetachUIEvents();
                _control.Dispose();
            } finally {
                base.OnUnload();
            }
        }

        /// <summary>
        /// Searching always restarts at the first record. If no topic is chosen, the previous
        /// QueryDomain is kept.
        /// </summary>
        protected virtual void OnFindNowClicked() {
            /* restart the search to get all new values from the sql server */
            _currentCriteria.StartRecord = 0;
            _currentCriteria.Query = _browser.FindControl.SearchText;
            if( _browser.FindControl.SearchTopic!=null )
                _currentCriteria.QueryDomain = _browser.FindControl.SearchTopic.Data.ToString();
 
            PopulateBrowser();

            if( this.FindNowClicked!=null ) this.FindNowClicked(this, new System.EventArgs());
        }

        protected void Event_FindShowAllClicked( object sender, System.EventArgs args) {
            this.OnFindShowAllClicked();
        }

        /// <summary>
        /// Resets the criteria and clears the find box before reloading, then raises the event.
        /// </summary>
        protected virtual void OnFindShowAllClicked() {
            /* restart the search to get all new values from the sql server */
            ResetSearchCriteria();
            _browser.FindControl.Clear();

            PopulateBrowser();

            if( this.FindShowAllClicked!=null ) this.FindShowAllClicked(this, new System.EventArgs());
        }

        /// <summary>
        /// The event arguments are null when no row is current, and OnGridDoubleClicked ignores
        /// that case.
        /// </summary>
        protected void Event_GridDoubleClicked( object sender, System.EventArgs args) {
            BrowserEventArgs bargs = CreateBrowserEventArgs();
            this.OnGridDoubleClicked(bargs);
        }

        /// <summary>
        /// In selector mode a double-click selects and closes, but only if the result has records.
        /// Otherwise it acts as Open, which raises EditClicked, and then also raises
        /// GridDoubleClicked.
        /// </summary>
        protected virtual void OnGridDoubleClicked(BrowserEventArgs e) {
            if( e==null ) return;
            if( this is ISelectorBrowser ) {
                // check row count
                if( _browser.Grid.TotalCount==0 ) return;
                this.OnSelect();
            } else {
                OnEditClicked( e );
                if( GridDoubleClicked!=null ) this.GridDoubleClicked(this, e );
            }
        }

        protected void Event_GridNextClicked( object sender, System.EventArgs args) {
            this.OnGridNextClicked();
        }

        /// <summary>
        /// Escape closes the task, and Page Down and Page Up move between pages. Tab moves focus
        /// from the grid to the next tab-stop control in the browser. If none is found, focus stays
        /// where it is.
        /// </summary>
        protected void Grid_KeyDown( object sender, System.Windows.Forms.KeyEventArgs args ) {
            switch( args.KeyCode ) {
                case Keys.Escape:
                    this.Close();
                    break;
                case Keys.Next:
                    this.OnGridNextClicked();
                    break;
                case Keys.Prior:
                    this.OnGridPreviousClicked();
                    break;
                case Keys.Tab:
                    System.Windows.Forms.Control currentControl = (System.Windows.Forms.Control) sender;
                    System.Windows.Forms.Control nextControl = this._browser.GetNextControl( currentControl, true );

                    // Skips forward past controls that are not tab stops. This loops until one is
                    // found or none remain.
                    while( nextControl!=null ) {
                        if( nextControl.TabStop==true )
                            break;
                        nextControl = _browser.GetNextControl( nextControl, true );
                    }
                    if( nextControl==null )
                        break;
                    // With Shift held, focus goes to the control just before the found one in tab
                    // order, and that control's TabStop is not checked.
                    if( ( ( args.KeyData & Keys.Tab ) == Keys.Tab) && args.Shift )
                        nextControl = _browser.GetNextControl( nextControl, false);
                    nextControl.Focus();
                    break;

            }
        }

        /// <summary>
        /// Grid.EndIndex is one-based, so it equals the zero-based start of the next page. For
        /// example, EndIndex 40 gives StartRecord 40, which is the 41st record.
        /// </summary>
        protected virtual void OnGridNextClicked() {
            _currentCriteria.StartRecord = this._browser.Grid.EndIndex;
            PopulateBrowser();

            if( this.GridNextClicked!=null ) this.GridNextClicked(this, new System.EventArgs());
        }

        /// <summary>
        /// Page 3 with 20 items per page gives StartRecord 40. The grid reloads only when that
        /// start is non-negative and differs from the current one.
        /// </summary>
        private void Event_GridPageChanged( object sender, System.EventArgs e ) {
            int newStartRecord;

            newStartRecord = (_browser.Grid.CurrentPage - 1) * _browser.Grid.ItemsPerPage;

            if( newStartRecord >= 0 && _currentCriteria.StartRecord != newStartRecord ) {
                _currentCriteria.StartRecord = newStartRecord;
                PopulateBrowser();
            }
        }
        
        protected void Event_GridPreviousClicked( object sender, System.EventArgs args) {
            OnGridPreviousClicked();
        }

        /// <summary>
        /// StartIndex 41 with a page size of 20 gives 41 - 20 - 1 = 20, the zero-based start of the
        /// previous page. StartIndex 11 gives -10, which is clamped to 0.
        /// </summary>
        protected virtual void OnGridPreviousClicked(){
            int startIndex = this._browser.Grid.StartIndex - _pageSize - 1 ;

            if( startIndex < 0) startIndex = 0;
            _currentCriteria.StartRecord = startIndex;

            PopulateBrowser();

            if( this.GridPreviousClicked!=null ) this.GridPreviousClicked(this, new System.EventArgs());
        }
        protected void Event_OkClicked( object sender, System.EventArgs args) {
            this.OnOkClicked();
        }

        protected void Event_Select( object sender, System.EventArgs e) {
            this.OnSelect();
        }

        /// <summary>
        /// Only a successful result is used. When the result carries a row, it is kept for OnUnload
        /// to return. Otherwise _newObjectRow keeps its earlier value. The hook then runs, and
        /// OnSelect closes the task.
        /// </summary>
        protected virtual void OnNewObjectSelected( ResultEventArgs args ) {
            if( args!=null && args.ResultObject!=null && args.ResultObject.Success ) {
                if( args.ResultObject is DataRowViewResultObject ) {
                    _newObject = true;
                    _newObjectRow = ((DataRowViewResultObject)args.ResultObject).DataRowView;
                }
                OnProcessNewObject(_newObjectRow);
                OnSelect();
            }
        }

        /// <summary>
        /// This hook for subclasses runs before the selector closes, and it may receive null.
        /// </summary>
        protected virtual void OnProcessNewObject(DataRowView newObjectRow) {
        }

        /// <summary>
        /// The flag makes repeated selections harmless. It also tells OnUnload to return the
        /// selected row instead of a failed result.
        /// </summary>
        protected virtual void OnSelect() {
            if( _taskResult ) return;

            _taskResult = true;
            this.Close();
        }

        /// <summary>
        /// A selector treats OK as selecting the row. Other browsers only raise OkClicked.
        /// </summary>
        protected virtual void OnOkClicked() {
            if( this is ISelectorBrowser ) {
                OnSelect();
                return;
            }

            if( OkClicked!=null ) OkClicked(this, new System.EventArgs() );
        }

        protected void Event_CancelClicked( object sender, System.EventArgs args) {
            this.OnCancelClicked();
        }

        /// <summary>
        /// The task is closed before CancelClicked is raised.
        /// </summary>
        protected virtual void OnCancelClicked() {
            this.Close();
            if( this.CancelClicked!=null) this.CancelClicked(this, new System.EventArgs());
        }

        protected void Event_NewClicked( object sender, System.EventArgs args) {
            BrowserEventArgs bargs = CreateBrowserEventArgs();
            this.OnNewClicked(bargs);
        }

        /// <summary>
        /// The arguments may be null when nothing is selected. StartNewTask does not use them.
        /// </summary>
        protected virtual void OnNewClicked(BrowserEventArgs args) {
            this.StartNewTask( args );

            if( this.NewClicked!=null ) this.NewClicked(this, args );

        }

        protected void Event_EditClicked( object sender, System.EventArgs args) {
            BrowserEventArgs bargs = CreateBrowserEventArgs();
            this.OnEditClicked(bargs);
        }

        /// <summary>
        /// Null arguments mean no current row, so nothing happens.
        /// </summary>
        protected virtual void OnEditClicked( BrowserEventArgs e ) {
            if( e==null ) return;

            this.StartEditTask( e );

            if( this.EditClicked!=null ) this.EditClicked(this, e );

        }

        protected void Event_DeleteClicked( object sender, System.EventArgs args) {
            BrowserEventArgs bargs = CreateBrowserEventArgs();
            this.OnDeleteClicked(bargs);
        }

        /// <summary>
        /// With ConfirmDelete off, neither the deletable check nor the confirmation runs.
        /// DeleteClicked is raised after Delete, whether or not the delete succeeded.
        /// </summary>
        protected virtual void OnDeleteClicked( BrowserEventArgs e ) {
            if( e==null ) return;

            if( this.ConfirmDelete ) {
                // If the item is not deletable, don't make them confirm.
                if( !DeleteAllowed( e.Row )) return;

                string confirmMsg = this.FormatDeleteMessage( e.Row, this._deleteConfirmMessage );

                // The message box is owned by the active form and takes its caption. When no form
                // is active, it uses the application name string instead.
                if( System.Windows.Forms.DialogResult.Yes !=
                    System.Windows.Forms.MessageBox.Show (
                        System.Windows.Forms.Form.ActiveForm,
                        confirmMsg,
                        System.Windows.Forms.Form.ActiveForm!=null?System.Windows.Forms.Form.ActiveForm.Text:AppearanceManager.Strings["application.name"],
                        System.Windows.Forms.MessageBoxButtons.YesNo) ) {
                    return;
                }
            }
            this.Delete( e );
            if( this.DeleteClicked!=null ) this.DeleteClicked(this, e );
        }

        protected void Event_New_Result( object sender, ResultEventArgs args ) {
            this.OnNewTaskResult( args );
        }

        /// <summary>
        /// The result object must not be null. The grid refreshes only on success, but the block
        /// set by StartNewTask is always released. A selector then takes the new item as its
        /// selection.
        /// </summary>
        protected virtual void OnNewTaskResult( ResultEventArgs args ) {
            if( args.ResultObject.Success )
                PopulateBrowser();

            this.Blocked = false;
            if( this.NewTaskResult!=null ) this.NewTaskResult(this, args);
            if( this is ISelectorBrowser ) OnNewObjectSelected( args );
        }

        protected void Event_Edit_Result( object sender, ResultEventArgs args ) {
            this.OnEditTaskResult( args );
        }

        /// <summary>
        /// The grid refreshes on success, and the block from StartEditTask is always released.
        /// </summary>
        protected virtual void OnEditTaskResult( ResultEventArgs args ) {
            if( args.ResultObject.Success )
                PopulateBrowser();

            this.Blocked = false;
            if( this.EditTaskResult!=null ) this.EditTaskResult(this, args);
        }

        protected void Event_TabStrip_SelectionChanged( object sender, System.EventArgs e ) {
            this.OnTabStripSelectionChanged();
        }

        /// <summary>
        /// Changing tabs returns to the first page before reloading.
        /// </summary>
        protected virtual void OnTabStripSelectionChanged() {
            _currentCriteria.StartRecord = 0;
            PopulateBrowser();
            if( this.TabStripSelectionChanged!=null) TabStripSelectionChanged( this, System.EventArgs.Empty );
        }

        #endregion
        #endregion

        #region Helper Functions & Internals

        /// <summary>
        /// A reported failure shows the error and returns without reloading. A thrown exception is
        /// handled and the grid still reloads. A null or successful response reloads.
        /// </summary>
        private void Delete(BrowserEventArgs args) {
            // Catches all types of exceptions. if 'handled' it will then notify the user of the problem.
            try {
                Cursor.Current = Cursors.WaitCursor;
                UpdateServiceResponse response = DeleteData(args);
                if( response!=null ) {
                    if( response.Success==false ) {
                        ExceptionHandler.HandleServiceResponseError( response, "", false );
                        return;
                    }
                }
            } catch (System.Exception exception) {
                // Default Exception Catcher
                ExceptionHandler.HandleException(exception);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
            this.PopulateBrowser();
        }

        /// <summary>
        /// Loads the named "ColumnDefinitions" resource as an XML string and reads it into a
        /// DataSet, which PopulateBrowser assigns as the grid's columns.
        /// </summary>
        protected virtual DataSet GetColumnData( string key ) {
            DataSet columnData = new DataSet();
            string columnsXml = (string)LoadNamedResource( key, "ColumnDefinitions");
            columnData.ReadXml( new StringReader( columnsXml ) );
            return columnData;
        }

        /// <summary>
        /// Both checks run only when the row has the deletable column. The value must be a bool, so
        /// DBNull would throw. The check against CurrentSelectedID is skipped when the ID is
        /// negative or the ID column is absent. A refusal shows the fail message with the active
        /// form's caption.
        /// </summary>
        protected bool DeleteAllowed( DataRowView currentRow ) {
            bool allowed = true;
            if( currentRow.Row.Table.Columns.Contains(_deletableColumnName) ) {
                if( (bool)currentRow[this._deletableColumnName]==false ) {
                    /* do not allow the row to be deleted based on the variable we are deteremining against */
                    allowed = false;
                }
                if( _currentSelectedID >= 0 && currentRow.Row.Table.Columns.Contains(this._editIDColumnName) && Convert.ToInt32(currentRow[_editIDColumnName])==_currentSelectedID ) {
                    /* do not allow the row to be deleted if we are deleting our current selected id */
                    allowed = false;
                }
            }

            if(!allowed) {
                string message = FormatDeleteMessage( currentRow, _deleteFailMessage );
                MessageBox.Show( message, Form.ActiveForm.Text, MessageBoxButtons.OK );
            }

            return allowed;
        }

        /// <summary>
        /// If the name column holds "Room A   ", then "Delete {0}?" becomes "Delete Room A?"
        /// because trailing spaces are trimmed. Without that column, the message is returned
        /// unchanged.
        /// </summary>
        protected string FormatDeleteMessage( DataRowView currentRow, string deleteMessage ) {
            if( currentRow.Row.Table.Columns.Contains(_deleteNameColumnName) ) {
                return string.Format(deleteMessage, Convert.ToString(currentRow[_deleteNameColumnName]).TrimEnd());
            }
            return deleteMessage;
        }

        /// <summary>
        /// Returns null when nothing is bound yet, no row is current, or the current item is not a
        /// DataRowView. The open, delete and double-click handlers stop on null.
        /// </summary>
        protected BrowserEventArgs CreateBrowserEventArgs() {
            if( _bindingManager==null || _bindingManager.Position < 0 ) return null;

            DataRowView currentRow = _bindingManager.Current as DataRowView;
            if( currentRow ==null ) return null;
            return new BrowserEventArgs( currentRow );
        }

        #region Buildout

        private void AddSeparator() {
            _browser.AddButton( new Separator() );
        }

        private void InitializeButton(ref System.Windows.Forms.Button button, string buttonText, System.EventHandler buttonEvent) {
            InitializeButton(ref button, buttonText, buttonEvent, "", Keys.None);
        }

        /// <summary>
        /// A new Button replaces whatever the referenced field held. It is added to the browser and
        /// its click handler wired. The shortcut name and key are not used here.
        /// </summary>
        private void InitializeButton(ref System.Windows.Forms.Button button, string buttonText, System.EventHandler buttonEvent, string shortcutName, Keys shortcutKey ) {
            button = new Button();
            button.Text = buttonText;
            _browser.AddButton( button );

            button.Click += buttonEvent;
        }

        #endregion

        #endregion
        

        #region Member Variables (_variables)

        /// <summary>
        /// The single criteria object changed by search, paging, tab and reset actions before each
        /// PopulateBrowser call.
        /// </summary>
        protected SearchCriteria                _currentCriteria = new SearchCriteria();
        /// <summary>
        /// Set only by OnNewObjectSelected. When _newObject is true, OnUnload returns this row
        /// instead of the grid's current row.
        /// </summary>
        protected DataRowView                   _newObjectRow;
        protected bool                          _newObject = false;
        protected bool                          _taskResult = false;

        /// <summary>
        /// These start as true and are replaced by EnforceSecurity at the end of construction.
        /// ToggleButtons combines them with the row state.
        /// </summary>
        protected bool _newPermission = true;
        protected bool _readPermission = true;
        protected bool _deletePermission = true;
        /// <summary>
        /// Records whether the last population had rows, so EnforceSecurity can keep Open and
        /// Delete disabled for an empty list.
        /// </summary>
        protected bool _enableToggle = true;

        private int         _pageSize           = 20;
        private string      _resetSearchQuery   = "";

        private string        _deleteFailMessage        = DEFAULT_DELETE_ERROR_MESSAGE;
        protected string      _deleteConfirmMessage     = DEFAULT_DELETE_CONFIRM_MESSAGE;
        private string        _deletableColumnName      = DEFAULT_DELETABLE_COLUMN;
        private string        _deleteNameColumnName     = "";
        /// <summary>
        /// A negative value turns off the current-selection check in DeleteAllowed.
        /// </summary>
        private int           _currentSelectedID        = -1;
        private bool          _confirmDelete            = true;

        private string           _columnDefinitionsName = "";

        private string          _editTaskName       = "";
        private string          _newTaskName        = "";
        private string          _editBlockMessage   = DEFAULT_EDIT_BLOCK_MESSAGE;
        private string          _newBlockMessage    = DEFAULT_NEW_BLOCK_MESSAGE;
        private string          _editIDColumnName   = "";
        private string          _noItemsInListMessage = DEFAULT_NO_ITEMS_IN_LIST_MESSAGE;

        private bool _editBlock = false;
        private bool _newBlock  = false;
        private bool _defaultShowAllShortcut = false;

        private SecurityPermissions _newPermissions    = null;
        private SecurityPermissions _readPermissions   = null;
        private SecurityPermissions _editPermissions   = null;
        private SecurityPermissions _deletePermissions = null;

               protected AdvancedBrowserControl _browser;
               protected TabStrip               _tabStrip;
               /// <summary>
               /// Each button stays null unless its flag was passed to AddButtons, so the code that
               /// uses them checks for null.
               /// </summary>
               protected Button                 _okButton,_cancelButton,_newButton,_openButton,_deleteButton;
               /// <summary>
               /// Recreated on every population that returns a response. It stays null until the
               /// first one.
               /// </summary>
               protected BindingManagerBase     _bindingManager;
               protected TabStripPageInfo[]     _tabStripPageInfos = null;
               protected int                    _practiceID = 0;
        #endregion
    }
}
