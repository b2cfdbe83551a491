/*
 * Provides a two-grid picker for merging payer records: a paged search browser on top and a
 * selection grid beneath it, from which the chosen rows go to a modal merge detail task.
 * Subclasses set the ID column, owned-ID column, refusal message and merge task name in their
 * constructors. They fill _browserDT and _selectionDT and take currency managers for both from the
 * shared _bindingContext. Double-clicking a browser row or pressing Add copies it into
 * _selectionDT, and double-clicking the selection grid or pressing Remove drops it. A successful
 * merge reloads both grids.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Tasks;
namespace Norvavo.Superbill.Windows.Tasks.Admin.Payers
{
    /// <summary>
    /// Subclasses must set EditIDColumnName, NorvavoOwnedID, NorvavoOwnedRecordMessage and
    /// MergeDetailTask before OnLoadTask, because the select and merge handlers read them.
    /// </summary>
    public class BaseInsuranceMergeBrowser : BaseBrowserTaskController
    {

        /// <summary>
        /// Fifteen rows per page: ResetSearchCriteria uses this for MaxRecords and InitBrowser uses
        /// it for the browser's PageSize, so the two stay in step.
        /// </summary>
        protected const int PAGE_SIZE = 15;

        protected PagingGrid _selectionGrid;
        Button _selectButton;
        Button _deselectButton;
        Button _mergeButton;

        /// <summary>
        /// Null means no filter here. SetSearchCriteria turns the "ALL" choice into null, and
        /// ResetSearchCriteria clears both codes.
        /// </summary>
        protected string _currentReviewCode;
        protected string _currentShowCode;

        /// <summary>
        /// Currency managers for the browser and selection tables. The select and deselect handlers
        /// return early while these are null or have no current position.
        /// </summary>
        protected CurrencyManager _browserCM;
        protected CurrencyManager _selectionCM;

        protected DataTable _browserDT = null;
        protected DataTable _selectionDT = null;

        /// <summary>
        /// When true, data comes from the shared broker and rows with a value in the owned-ID
        /// column can be selected.
        /// </summary>
        protected bool _useSharedData;

        private string _titleName = "";
        private string _norvavoOwnedRecord = "";
        private string _norvavoOwnedID = "";
        private string _mergeDetailTask = "";
        /// <summary>
        /// NorvavoOwnedID names a column. A browser row whose value in that column is not DBNull is
        /// refused in Event_SelectPlan, and NorvavoOwnedRecordMessage is shown instead.
        /// </summary>
        protected string NorvavoOwnedRecordMessage { get { return _norvavoOwnedRecord; } set { _norvavoOwnedRecord = value; } }
        protected string NorvavoOwnedID { get { return _norvavoOwnedID; } set { _norvavoOwnedID = value; } }
        protected string MergeDetailTask { get { return _mergeDetailTask; } set { _mergeDetailTask = value; } }
        /// <summary>
        /// One context is shared by the selection grid and both currency managers, so
        /// _selectionCM.Current is the row highlighted in that grid. The same context is handed to
        /// the merge detail task.
        /// </summary>
        protected BindingContext _bindingContext = new BindingContext();

        #region Constructor

        public BaseInsuranceMergeBrowser( string titleName )
        {
            _titleName = titleName;
            // Hooks whichever find control the browser holds at construction; a subclass may put
            // its own find control in place later, in InitBrowser.
            _browser.FindControl.FindNowClicked += new EventHandler(Event_FindNowClicked);
            _browser.FindControl.ShowAllClicked += new EventHandler(Event_FindShowAllClicked);
            SetTitle(_titleName);
        }

        #endregion

        #region Task Events

        public override void OnLoadTask()
        {
            try
            {
                // A missing setting, or any text that Boolean.Parse rejects, falls to the catch
                // and leaves shared data off.
                _useSharedData = Boolean.Parse(Norvavo.Windows.UI.Controls.Tasks.ConfigurationHelper.getBehaviorText(this.getConfiguration(), "useSharedData"));
            }
            catch
            {
                _useSharedData = false;
            }
            // Order matters: the criteria must be reset before the first query, and the selection
            // grid exists only after InitBrowser creates it.
            ResetSearchCriteria();
            InitBrowser();
            PopulateBrowser();
            PopulateSelectionGrid();
        }

        #endregion

        protected override void ResetSearchCriteria()
        {
            _criteria.MaxRecords = PAGE_SIZE;
            _criteria.StartRecord = 0;
            _criteria.Query = "";
            _criteria.QueryDomain = InsurancePlanSearchQueryDomain.None.ToString();
            _currentReviewCode = null;
            _currentShowCode = null;
        }

        protected void SetSearchCriteria( string reviewCode, string showCode, string queryDomain, string query )
        {
            // Starting from record 0 makes each new search open on its first page.
            _criteria.StartRecord = 0;
            _criteria.QueryDomain = queryDomain;
            _criteria.Query = query;
            // For example, reviewCode "ALL" becomes null, while "R" or the empty string from
            // GetLimitByData are kept as they are. So "Not approved only" sends an empty string
            // rather than null.
            _currentReviewCode = ( reviewCode == "ALL" ) ? null : reviewCode;
            _currentShowCode = ( showCode == "ALL" ) ? null : showCode;
        }

        protected virtual void InitBrowser()
        {
            PageSize = PAGE_SIZE;
            ShowAllShortcutDefault = true;
            // The selection grid fills the browser's bottom area and shows no pager.
            _browser.BottomControl = _selectionGrid = new PagingGrid();
            _selectionGrid.BindingContext = _bindingContext;
            _selectionGrid.Dock = DockStyle.Fill;
            _selectionGrid.PagerVisible = false;
            _selectionGrid.DoubleClick += new EventHandler(Event_DeselectPlan);
            _selectButton = new Button();
            _selectButton.Text = "Add to Selection";
            _selectButton.Click += new EventHandler(Event_SelectPlan);
            _browser.AddButton(_selectButton);
            _deselectButton = new Button();
            _deselectButton.Text = "Remove from Selection";
            _deselectButton.Click += new EventHandler(Event_DeselectPlan);
            _browser.AddButton(_deselectButton);
            _mergeButton = new Button();
            _mergeButton.Text = "Merge";
            _mergeButton.Click += new EventHandler(Event_Merge);
            _browser.AddButton(_mergeButton);
            // Double-clicking a browser row adds it, just as double-clicking the selection grid
            // removes one.
            _browser.Grid.DoubleClick += new EventHandler(Event_SelectPlan);
        }

        /// <summary>
        /// Rows for the review-code filter: Code is the value passed on and Name is the text shown.
        /// SetSearchCriteria maps "ALL" to null.
        /// </summary>
        protected virtual object GetLimitByData()
        {
            DataTable t = new DataTable();
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Rows.Add("ALL", "None");
            t.Rows.Add("R", "Approved only");
            t.Rows.Add("", "Not approved only");
            return t;
        }

        /// <summary>
        /// Show-code filter rows: "1" and "0" select payers that do or do not accept electronic
        /// claims, and "ALL" means no filter.
        /// </summary>
        protected virtual object GetShowCodeData()
        {
            DataTable t = new DataTable();
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Rows.Add("ALL", "All payers");
            t.Rows.Add("1", "Payers accepting electronic claims");
            t.Rows.Add("0", "Payers not accepting electronic claims");
            return t;
        }

        #region Selection Grid

        /// <summary>
        /// Empty here. Subclasses build _selectionDT, _selectionCM and the grid binding, and they
        /// must give the table a primary key because Event_SelectPlan calls Rows.Contains.
        /// </summary>
        protected virtual void PopulateSelectionGrid()
        {
        }

        #endregion

        #region Button Events

        void Event_SelectPlan( object sender, EventArgs args )
        {
            DataRow dr;

            if (_browserCM == null || _browserCM.Position < 0)
            {
                return;
            }

            // The row itself is read from the controller's binding manager; anything other than a
            // DataRowView ends the handler.
            if (_bindingManager.Current is DataRowView)
            {
                DataRowView drv = _bindingManager.Current as DataRowView;
                dr = drv.Row;
            }
            else
                return;

            // Without shared data, a row with a value in the owned-ID column cannot be selected.
            // The message box takes the active form's title as its caption, or "Administrator"
            // when no form is active.
            if ( !_useSharedData && ( dr[NorvavoOwnedID] != System.DBNull.Value ) ) 
            {
                MessageBox.Show(NorvavoOwnedRecordMessage, Form.ActiveForm != null ? Form.ActiveForm.Text : "Administrator");
                return;
            }

            // Duplicates are ignored because the lookup uses the edit-ID key, so adding the same
            // payer twice leaves one row. ImportRow copies the row's values into the selection
            // table.
            if ( !_selectionDT.Rows.Contains( dr[EditIDColumnName] ) )
            {
                _selectionDT.ImportRow(dr);
            }
        }

        void Event_DeselectPlan( object sender, EventArgs args )
        {
            DataRow dr;

            if (_selectionCM == null || _selectionCM.Position < 0 )
            {
                return;
            }

            if (_selectionCM.Current is DataRowView)
            {
                DataRowView drv = _selectionCM.Current as DataRowView;
                dr = drv.Row;
            }
            else
                return;

            // Removing the row from the table drops it from the selection grid through its
            // binding.
            _selectionDT.Rows.Remove(dr);
        }

        void Event_Merge( object sender, EventArgs args )
        {
            // With nothing selected, the merge task is not opened.
            if ( _selectionDT.Rows.Count == 0 )
            {
                return;
            }

            Norvavo.Windows.Tasks.TaskRequest tr = new Norvavo.Windows.Tasks.TaskRequest();
            tr.TaskName = MergeDetailTask;
            tr.RequestMode = Norvavo.Windows.Tasks.RequestMode.Modal;
            // The detail task runs modally and receives the selection's default view and the
            // shared binding context. Event_Merge_Result runs when it finishes.
            tr.Parameters = new DataBoundDetailParameters( _selectionDT.DefaultView, null, null, _bindingContext, false );
            tr.ResultHandler = new Norvavo.Windows.Tasks.TaskResultHandler( Event_Merge_Result );
            this.OnSwitchTo( tr );
        }

        void Event_Merge_Result( object sender, Norvavo.Windows.Tasks.ResultEventArgs args )
        {
            // Only a successful result reloads. Both grids are refilled, which replaces the
            // selection table with a fresh one from the subclass.
            if ( args.ResultObject.Success )
            {
                PopulateBrowser();
                PopulateSelectionGrid();
            }
        }
        #endregion

        protected void CreatePhoneNumberColumn( DataTable table )
        {
            if ( !table.Columns.Contains( "FullPhoneNumber" ) )
            {
                // Worked case: PHONE "5551234567" has length 10 and becomes "(555) 123-4567".
                // SUBSTRING here is 1-based, and the seven appended spaces keep each slice inside
                // the string. A value of any other length is shown unchanged.
                String phoneExpression = "IIF(LEN(PHONE) = 10, '(' + SUBSTRING(PHONE + '       ',1,3) + ') ' + SUBSTRING(PHONE + '       ',4,3) + '-' + SUBSTRING(PHONE + '       ',7,4), PHONE)";
                table.Columns.Add("FullPhoneNumber", typeof(string),phoneExpression);
            }
        }

        protected void CreateAddressColumn(DataTable table)
        {
            if (!table.Columns.Contains("FULLADDRESS"))
            {
                // The address text comes from DataHelper.AddressExpression as a computed column,
                // added at most once per table.
                table.Columns.Add(new DataColumn("FULLADDRESS", typeof(string), DataHelper.AddressExpression));
            }
        }

        /// <summary>
        /// Has the same effect as CreateAddressColumn: the computed address column is added only
        /// when it is absent.
        /// </summary>
        protected void AddAddressColumn(DataTable table)
        {
            if (!table.Columns.Contains("FULLADDRESS"))
            {
                table.Columns.Add(new DataColumn("FULLADDRESS", typeof(string), DataHelper.AddressExpression));
            }
            else
                return;
        }

        /// <summary>
        /// Adds the same computed phone column as CreatePhoneNumberColumn, but only when the column
        /// is not already there.
        /// </summary>
        protected void AddPhoneColumn(DataTable table)
        {
            if (!table.Columns.Contains("FullPhoneNumber")){
                String phoneExpression = "IIF(LEN(PHONE) = 10, '(' + SUBSTRING(PHONE + '       ',1,3) + ') ' + SUBSTRING(PHONE + '       ',4,3) + '-' + SUBSTRING(PHONE + '       ',7,4), PHONE)";
                table.Columns.Add("FullPhoneNumber", typeof(string), phoneExpression);
            }
            else
                return;
        }

    }
}
