/*
 * Shows one page of rows that the caller fetches, and turns the user's paging and sorting into
 * events instead of acting on them. The caller binds rows through DataSource, describes columns
 * through Columns, then sets StartIndex, EndIndex, TotalCount and ItemsPerPage. Each of these
 * setters calls RefreshPager, which redraws either the Previous/Next buttons with their range
 * caption or the DataPager; the constructor picks one of the two. A header click updates
 * SortedColumn and SortOrder and raises AfterSortChanged so the caller can fetch again, and
 * ShowSortGlyph keeps the header arrows matched to those two values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Grid showing one page of results fetched by the caller, with Previous/Next buttons and a
    /// "21 - 40 of 57" caption, or a page-number pager in data pager mode. Columns come from a
    /// column-definition DataSet whose "column" table holds field, title, width and format. Clicking
    /// a header only records the column and order and raises AfterSortChanged, since the caller
    /// fetches the rows sorted.
    /// </summary>
    public class PagingGrid : UserControl
    {
        /// <summary>
        /// IsDescending compares with this value ignoring case; any other SortOrder value,
        /// including "ASC" or an unknown string, counts as ascending.
        /// </summary>
        private const string Descending = "DESC";

        private readonly bool _dataPagerMode;
        private readonly XceedGridControlEx _grid = new XceedGridControlEx();
        private readonly Label _message = new Label();
        private readonly Panel _pagerPanel = new Panel();
        private readonly Button _previous = new Button();
        private readonly Button _next = new Button();
        private readonly Label _range = new Label();
        /// <summary>
        /// The pager is created only in data pager mode and is null otherwise; every use of it is
        /// behind a _dataPagerMode check.
        /// </summary>
        private readonly DataPager _pager;
        /// <summary>
        /// True while RefreshPager sets the pager's page, so that change is not reported through
        /// PageChanged as if the user made it.
        /// </summary>
        private bool _settingPage;
        private DataSet _columns;
        private int _startIndex;
        private int _endIndex;
        private int _totalCount;
        private int _itemsPerPage;
        private string _sortedColumn = string.Empty;
        private string _sortOrder = "ASC";
        private DataGridLineStyle _gridLineStyle = DataGridLineStyle.Solid;

        public event EventHandler NextClicked;
        public event EventHandler PreviousClicked;
        public event EventHandler PageChanged;
        public event EventHandler AfterSortChanged;
        public event EventHandler<DataEventArgs<SelectedRowsCollection>> SelectedRowsChanged;

        /// <summary>
        /// Raised, with the grid control as sender, when rows were bound, added or removed.
        /// </summary>
        public event EventHandler DataRowsChanged;

        public PagingGrid() : this(false)
        {
        }

        public PagingGrid(bool dataPagerMode)
        {
            _dataPagerMode = dataPagerMode;

            GridBasic.SetUpGrid(_grid);
            _grid.ReadOnly = true;
            _grid.ColumnAdded += Grid_ColumnAdded;
            _grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            _grid.CellDoubleClick += Grid_CellDoubleClick;
            _grid.KeyDown += Grid_KeyDown;
            _grid.SelectionChanged += Grid_SelectionChanged;
            // Binding can regenerate the columns, so the sort arrows are applied again after each
            // bind.
            _grid.DataBindingComplete += delegate { ShowSortGlyph(); OnDataRowsChanged(); };
            _grid.RowsAdded += delegate { OnDataRowsChanged(); };
            _grid.RowsRemoved += delegate { OnDataRowsChanged(); };

            _message.Dock = DockStyle.Fill;
            _message.TextAlign = ContentAlignment.MiddleCenter;
            _message.BackColor = SystemColors.Window;
            _message.Visible = false;
            // The message label sits inside the grid and fills it, so it covers the rows but not
            // the pager.
            _grid.Controls.Add(_message);

            _pagerPanel.Dock = DockStyle.Bottom;
            _pagerPanel.Height = 28;
            if (_dataPagerMode)
            {
                _pager = new DataPager();
                _pager.CompactMode = true;
                _pager.Location = new Point(0, 4);
                _pager.CurrentChanged += Pager_CurrentChanged;
                _pagerPanel.Controls.Add(_pager);
            }
            else
            {
                // Previous sits at the left edge and the range caption follows it; RefreshPager
                // places Next once the caption's width is known.
                _previous.Text = "<";
                _previous.FlatStyle = FlatStyle.Flat;
                _previous.Size = new Size(24, 20);
                _previous.Location = new Point(0, 4);
                _previous.Click += delegate { if (PreviousClicked != null) PreviousClicked(this, EventArgs.Empty); };
                _range.Location = new Point(30, 7);
                _next.Text = ">";
                _next.FlatStyle = FlatStyle.Flat;
                _next.Size = new Size(24, 20);
                _next.Click += delegate { if (NextClicked != null) NextClicked(this, EventArgs.Empty); };
                _pagerPanel.Controls.Add(_previous);
                _pagerPanel.Controls.Add(_range);
                _pagerPanel.Controls.Add(_next);
            }

            Controls.Add(_grid);
            Controls.Add(_pagerPanel);
            ActiveControl = _grid;
            // Puts the pager in its empty state before any data is set: "0 items" with both
            // buttons disabled, or zero total pages.
            RefreshPager();
        }

        #region Data

        /// <summary>
        /// Mono's grid adds the row of an item added to its bound list without RowsAdded, so the
        /// list's own ItemAdded raises DataRowsChanged.
        /// </summary>
        public object DataSource
        {
            get { return _grid.DataSource; }
            set
            {
                // The old list is unhooked first, so a replaced list no longer raises
                // DataRowsChanged.
                if (_grid.DataSource is IBindingList)
                    ((IBindingList)_grid.DataSource).ListChanged -= List_ListChanged;
                _grid.DataSource = value;
                if (value is IBindingList)
                    ((IBindingList)value).ListChanged += List_ListChanged;
            }
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
                OnDataRowsChanged();
        }

        /// <summary>
        /// Rebuilds the grid columns from the "column" table: field is the bound member, title the
        /// header (the field when missing), width in pixels and format the cell format string.
        /// </summary>
        public DataSet Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                // With a column set, the grid builds only the listed columns; with null, it
                // generates columns from the data again.
                _grid.AutoGenerateColumns = value == null;
                _grid.Columns.Clear();
                // A DataSet without a "column" table leaves the grid with no columns and with
                // auto-generation off.
                if (value == null || !value.Tables.Contains("column"))
                    return;

                DataTable table = value.Tables["column"];
                foreach (DataRow row in table.Rows)
                {
                    string name = Attribute(row, "field");
                    if (string.IsNullOrEmpty(name))
                        continue;
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    column.Name = name;
                    column.DataPropertyName = name;
                    column.HeaderText = Attribute(row, "title") ?? name;
                    int width;
                    // A width that parses as an integer, such as "120", fixes the column at 120
                    // pixels; a missing or non-numeric width makes the column fill the leftover
                    // space.
                    if (int.TryParse(Attribute(row, "width"), out width))
                        column.Width = width;
                    else
                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    string format = Attribute(row, "format");
                    if (!string.IsNullOrEmpty(format))
                        column.DefaultCellStyle.Format = format;
                    _grid.Columns.Add(column);
                }
                // The current sort may already name one of the new columns, so its arrow is shown
                // at once.
                ShowSortGlyph();
            }
        }

        private void OnDataRowsChanged()
        {
            if (DataRowsChanged != null)
                DataRowsChanged(_grid, EventArgs.Empty);
        }

        private static string Attribute(DataRow row, string name)
        {
            // Returns null both when the table lacks the column and when the cell is DBNull, so
            // callers treat both cases as "not given".
            if (!row.Table.Columns.Contains(name) || row.IsNull(name))
                return null;
            return row[name].ToString();
        }

        /// <summary>
        /// Shown over the grid while it holds text, e.g. when a search found nothing.
        /// </summary>
        public string GridMessage
        {
            get { return _message.Text; }
            set
            {
                _message.Text = value;
                // Null or empty text hides the label and uncovers the grid.
                _message.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public bool ReadOnly
        {
            get { return _grid.ReadOnly; }
            set { _grid.ReadOnly = value; }
        }

        public DataGridLineStyle GridLineStyle
        {
            get { return _gridLineStyle; }
            set
            {
                _gridLineStyle = value;
                // Only None removes the cell borders; every other line style maps to single
                // borders.
                _grid.CellBorderStyle = value == DataGridLineStyle.None
                    ? DataGridViewCellBorderStyle.None
                    : DataGridViewCellBorderStyle.Single;
            }
        }

        #endregion

        #region Selection

        public bool MultilineSelectAllowed
        {
            get { return _grid.MultiSelect; }
            set { _grid.MultiSelect = value; }
        }

        public int SelectedIndex
        {
            // Follows the current row, not the selection, and is -1 when there is no current row.
            get { return _grid.CurrentRow == null ? -1 : _grid.CurrentRow.Index; }
            set { GridBasic.SelectRow(_grid, value); }
        }

        public void UnSelect()
        {
            _grid.ClearSelection();
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            // Nothing is built when no handler is attached.
            if (SelectedRowsChanged == null)
                return;
            List<DataGridViewRow> selected = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in _grid.SelectedRows)
                selected.Add(row);
            // The rows are sorted by index so handlers get them top to bottom, whatever order
            // SelectedRows lists them in.
            selected.Sort(delegate(DataGridViewRow a, DataGridViewRow b) { return a.Index.CompareTo(b.Index); });
            List<UltraGridRow> rows = new List<UltraGridRow>();
            foreach (DataGridViewRow row in selected)
                rows.Add(new UltraGridRow(row.DataBoundItem));
            SelectedRowsChanged(this, new DataEventArgs<SelectedRowsCollection>(new SelectedRowsCollection(rows)));
        }

        #endregion

        #region Sorting

        public string SortedColumn
        {
            get { return _sortedColumn; }
            set { _sortedColumn = value ?? string.Empty; ShowSortGlyph(); }
        }

        public string SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; ShowSortGlyph(); }
        }

        private void Grid_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // Programmatic mode stops the grid from reordering the page itself on a header click,
            // while still letting ShowSortGlyph draw arrows; sorting is left to the caller.
            e.Column.SortMode = DataGridViewColumnSortMode.Programmatic;
        }

        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            DataGridViewColumn column = _grid.Columns[e.ColumnIndex];
            // The bound field name is used when set, with the column name as fallback, the same
            // rule ShowSortGlyph uses, so the arrows and the sort event name the same field.
            string field = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
            // Clicking the sorted column again flips its order, ignoring case, so Name DESC
            // becomes Name ASC. Clicking any other column starts it at ASC.
            if (string.Compare(field, _sortedColumn, true) == 0)
                _sortOrder = IsDescending ? "ASC" : Descending;
            else
                _sortOrder = "ASC";
            _sortedColumn = field;
            ShowSortGlyph();
            // The event is raised after the state and arrows are updated, so handlers read the new
            // SortedColumn and SortOrder.
            if (AfterSortChanged != null)
                AfterSortChanged(this, EventArgs.Empty);
        }

        private bool IsDescending
        {
            get { return string.Compare(_sortOrder, Descending, true) == 0; }
        }

        private void ShowSortGlyph()
        {
            foreach (DataGridViewColumn column in _grid.Columns)
            {
                string field = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
                // Only the column whose field matches SortedColumn, ignoring case, shows an arrow;
                // all other arrows are cleared.
                column.HeaderCell.SortGlyphDirection = string.Compare(field, _sortedColumn, true) != 0
                    ? System.Windows.Forms.SortOrder.None
                    : IsDescending ? System.Windows.Forms.SortOrder.Descending : System.Windows.Forms.SortOrder.Ascending;
            }
        }

        #endregion

        #region Paging

        /// <summary>1-based index of the first row of the page.</summary>
        public int StartIndex
        {
            get { return _startIndex; }
            // Each paging setter redraws the pager at once from all four values as they currently
            // stand.
            set { _startIndex = value; RefreshPager(); }
        }

        /// <summary>1-based index of the last row of the page.</summary>
        public int EndIndex
        {
            get { return _endIndex; }
            set { _endIndex = value; RefreshPager(); }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set { _totalCount = value; RefreshPager(); }
        }

        public int ItemsPerPage
        {
            get { return _itemsPerPage; }
            set { _itemsPerPage = value; RefreshPager(); }
        }

        public int CurrentPage
        {
            get
            {
                if (_dataPagerMode)
                    return _pager.CurrentPage;
                // Example: StartIndex 21 with 20 items per page gives (21 - 1) / 20 + 1 = page 2.
                // With no page size or no start, page 1 is reported.
                return _itemsPerPage > 0 && _startIndex > 0 ? (_startIndex - 1) / _itemsPerPage + 1 : 1;
            }
        }

        public bool PagerVisible
        {
            get { return _pagerPanel.Visible; }
            set { _pagerPanel.Visible = value; }
        }

        /// <summary>
        /// With true the pager shows that a page is loading and takes no clicks; the next paging
        /// numbers set bring it back.
        /// </summary>
        public void UpdatePager(bool loading)
        {
            // Passing false is the same as a plain refresh, which enables the controls again based
            // on the current numbers.
            if (!loading)
            {
                RefreshPager();
                return;
            }
            if (_dataPagerMode)
            {
                _pager.ShowProgressIndicator();
                _pager.Enabled = false;
            }
            else
            {
                _previous.Enabled = false;
                _next.Enabled = false;
            }
        }

        private void RefreshPager()
        {
            if (_dataPagerMode)
            {
                // The flag is set around these updates so Pager_CurrentChanged ignores the page
                // change made here; the finally block clears it even if the pager throws.
                _settingPage = true;
                try
                {
                    _pager.HideProgressIndicator();
                    _pager.Enabled = true;
                    // Pages round up: 57 items at 20 per page give (57 + 19) / 20 = 3 pages. With
                    // no page size, any items make one page and no items make zero.
                    _pager.TotalPages = _itemsPerPage > 0 ? (_totalCount + _itemsPerPage - 1) / _itemsPerPage : (_totalCount > 0 ? 1 : 0);
                    _pager.CurrentPage = _itemsPerPage > 0 && _startIndex > 0 ? (_startIndex - 1) / _itemsPerPage + 1 : 1;
                }
                finally
                {
                    _settingPage = false;
                }
                return;
            }
            // Example: start 21, end 40, total 57 shows "21 - 40 of 57" with both buttons enabled;
            // at 41 - 57 of 57, Next is disabled.
            _range.Text = _totalCount > 0
                ? string.Format("{0} - {1} of {2}", _startIndex, _endIndex, _totalCount)
                : "0 items";
            // The caption is sized to its measured text so Next can be placed 6 pixels past its
            // right edge.
            _range.Size = new Size(TextRenderer.MeasureText(_range.Text, _range.Font).Width, 16);
            _previous.Enabled = _startIndex > 1;
            _next.Enabled = _endIndex < _totalCount;
            _next.Location = new Point(_range.Right + 6, 4);
        }

        private void Pager_CurrentChanged(object sender, EventArgs e)
        {
            if (!_settingPage && PageChanged != null)
                PageChanged(this, EventArgs.Empty);
        }

        #endregion

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells have row index -1, so double-clicking a header raises no DoubleClick on
            // this control.
            if (e.RowIndex >= 0)
                OnDoubleClick(EventArgs.Empty);
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses in the grid are raised again as this control's KeyDown, so handlers
            // attach to the PagingGrid itself.
            OnKeyDown(e);
        }
    }
}
