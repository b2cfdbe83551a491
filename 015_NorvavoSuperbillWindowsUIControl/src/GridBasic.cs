using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Grid whose columns come from a columns element, one column child per grid column:
    /// field (the bound member), title (header, the field when missing), width, format, type
    /// ("checkbox" for a tick box, "link" for clickable text, otherwise plain text) and readonly
    /// ("true": the column takes no input, where the grid itself does). Ticking a box
    /// raises ColumnValueChanged; clicking link text raises LinkClicked; double-clicking a row
    /// raises DoubleClick with the cell (DoubleClickCellEventArgs).
    /// </summary>
    public class GridBasic : UserControl
    {
        private readonly XceedGridControlEx _grid = new XceedGridControlEx();
        private readonly List<ColumnData> _columnData = new List<ColumnData>();
        private XmlElement _columns;
        private Color _readOnlyBackColor = SystemColors.Window;
        private DataGridLineStyle _gridLineStyle = DataGridLineStyle.Solid;

        public event ColumnEventHandler ColumnValueChanged;
        public event EventHandler<GridLinkClickedEventArgs> LinkClicked;
        public event EventHandler SelectedRowChanged;
        public event EventHandler DeleteKeyDown;

        public GridBasic()
        {
            SetUpGrid(_grid);
            _grid.AutoGenerateColumns = false;
            _grid.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
            _grid.CellValueChanged += Grid_CellValueChanged;
            _grid.CellContentClick += Grid_CellContentClick;
            _grid.SelectionChanged += delegate { if (SelectedRowChanged != null) SelectedRowChanged(this, EventArgs.Empty); };
            _grid.KeyDown += Grid_KeyDown;
            _grid.CellDoubleClick += delegate(object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) OnDoubleClick(new DoubleClickCellEventArgs(new UltraGridRow(_grid.Rows[e.RowIndex].DataBoundItem, e.RowIndex), e.ColumnIndex < 0 ? string.Empty : _grid.Columns[e.ColumnIndex].DataPropertyName)); };
            Controls.Add(_grid);
            ActiveControl = _grid;
        }

        #region Columns and data

        public XmlElement Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                _columnData.Clear();
                if (value != null)
                {
                    foreach (XmlNode node in value.ChildNodes)
                    {
                        XmlElement element = node as XmlElement;
                        if (element != null && element.Name == "column" && element.GetAttribute("field").Length > 0)
                            _columnData.Add(new ColumnData(this, element));
                    }
                }
                BuildColumns();
            }
        }

        public object DataSource
        {
            get { return _grid.DataSource; }
            set
            {
                IBindingList bound = _grid.DataSource as IBindingList;
                if (bound != null)
                    bound.ListChanged -= BoundList_ListChanged;
                _grid.DataSource = value;
                bound = value as IBindingList;
                if (bound != null)
                    bound.ListChanged += BoundList_ListChanged;
            }
        }

        /// <summary>
        /// Set by the patient history list for the practice it shows; the grid keeps it.
        /// </summary>
        public bool IsDarkFeatureContractsFeesEnhancements { get; set; }

        /// <summary>The grid control itself, for the grids built on this one.</summary>
        protected DataGridView InnerGrid
        {
            get { return _grid; }
        }

        /// <summary>The column bound to the field, or null.</summary>
        public ColumnData GetColumn(string field)
        {
            foreach (ColumnData column in _columnData)
            {
                if (column.Field == field)
                    return column;
            }
            return null;
        }

        public CurrencyManager BindingManager
        {
            get { return _grid.DataSource == null ? null : BindingContext[_grid.DataSource] as CurrencyManager; }
        }

        public int SelectedIndex
        {
            get { return _grid.CurrentRow == null ? -1 : _grid.CurrentRow.Index; }
            set { SelectRow(_grid, value); }
        }

        /// <summary>
        /// The grid settings GridBasic and PagingGrid share: it fills its control and selects one
        /// whole row; rows are not added, deleted or resized there and have no headers.
        /// </summary>
        internal static void SetUpGrid(DataGridView grid)
        {
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.RowHeadersVisible = false;
            grid.MultiSelect = false;
            grid.StandardTab = true;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.BackgroundColor = SystemColors.Window;
        }

        /// <summary>Makes the row current and selected; an index out of range does nothing.</summary>
        internal static void SelectRow(DataGridView grid, int index)
        {
            if (index < 0 || index >= grid.Rows.Count)
                return;
            foreach (DataGridViewCell cell in grid.Rows[index].Cells)
            {
                if (cell.Visible)
                {
                    grid.CurrentCell = cell;
                    break;
                }
            }
            grid.Rows[index].Selected = true;
        }

        private void BuildColumns()
        {
            _grid.Columns.Clear();
            foreach (ColumnData data in _columnData)
            {
                DataGridViewColumn column;
                if (data.DataSource != null && data.ValueMember.Length > 0)
                {
                    DataGridViewComboBoxColumn combo = new DataGridViewComboBoxColumn();
                    combo.DataSource = data.DataSource;
                    combo.DisplayMember = data.DisplayMember;
                    combo.ValueMember = data.ValueMember;
                    combo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                    column = combo;
                }
                else if (data.Type == "checkbox")
                    column = new DataGridViewCheckBoxColumn();
                else if (data.Type == "link")
                    column = new DataGridViewLinkColumn();
                else
                    column = new DataGridViewTextBoxColumn();

                column.Name = data.Field;
                column.DataPropertyName = data.Field;
                column.HeaderText = data.Title;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.ReadOnly = data.ReadOnly;
                if (data.Width > 0)
                    column.Width = data.Width;
                else
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                if (data.Format.Length > 0)
                    column.DefaultCellStyle.Format = data.Format;
                _grid.Columns.Add(column);
            }
            OnColumnsBuilt();
            ApplyReadOnlyLook();
        }

        /// <summary>
        /// A bound list that takes other fields (a BindingSource given its source or member after
        /// the grid was bound to it, as the payment's encounters and service lines are) has the
        /// columns bound again: Mono's grid keeps each column on the field it found when bound,
        /// and shows a column it found none for empty.
        /// </summary>
        private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                BuildColumns();
        }

        /// <summary>
        /// Called each time the columns have been built again from the columns element.
        /// </summary>
        protected virtual void OnColumnsBuilt()
        {
        }

        #endregion

        #region Look

        public bool ReadOnly
        {
            get { return _grid.ReadOnly; }
            set { _grid.ReadOnly = value; ApplyReadOnlyLook(); }
        }

        public Color ReadOnlyBackColor
        {
            get { return _readOnlyBackColor; }
            set { _readOnlyBackColor = value; ApplyReadOnlyLook(); }
        }

        public Color AlternateRowBackColor
        {
            get { return _grid.AlternatingRowsDefaultCellStyle.BackColor; }
            set { _grid.AlternatingRowsDefaultCellStyle.BackColor = value; }
        }

        public DataGridLineStyle GridLineStyle
        {
            get { return _gridLineStyle; }
            set
            {
                _gridLineStyle = value;
                _grid.CellBorderStyle = value == DataGridLineStyle.None
                    ? DataGridViewCellBorderStyle.None
                    : DataGridViewCellBorderStyle.Single;
            }
        }

        public bool DisplayColumnHeaders
        {
            get { return _grid.ColumnHeadersVisible; }
            set { _grid.ColumnHeadersVisible = value; }
        }

        protected virtual void ApplyReadOnlyLook()
        {
            _grid.DefaultCellStyle.BackColor = _grid.ReadOnly ? _readOnlyBackColor : SystemColors.Window;
        }

        #endregion

        #region Grid events

        private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A tick box commits at once, so the change is reported without leaving the cell.
            if (_grid.IsCurrentCellDirty && _grid.CurrentCell is DataGridViewCheckBoxCell)
                _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || ColumnValueChanged == null)
                return;
            ColumnData data = GetColumn(_grid.Columns[e.ColumnIndex].Name);
            if (data != null)
                ColumnValueChanged(this, new ColumnEventArgs(data, _grid[e.ColumnIndex, e.RowIndex].Value));
        }

        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Mono's tick box changes on the click without marking its cell dirty: committed here.
            if (e.RowIndex >= 0 && _grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                _grid.EndEdit();
            if (e.RowIndex < 0 || !(_grid.Columns[e.ColumnIndex] is DataGridViewLinkColumn) || LinkClicked == null)
                return;
            LinkClicked(this, new GridLinkClickedEventArgs(_grid.Columns[e.ColumnIndex].Name));
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.KeyCode == Keys.Delete && DeleteKeyDown != null)
                DeleteKeyDown(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// One grid column as the columns element defines it. Giving it a DataSource shows its
        /// cells as the DisplayMember of the item whose ValueMember equals the cell value.
        /// </summary>
        public class ColumnData
        {
            private readonly GridBasic _owner;
            private readonly string _field;
            private readonly string _title;
            private readonly string _type;
            private readonly string _format;
            private readonly int _width;
            private object _dataSource;
            private string _displayMember = string.Empty;
            private string _valueMember = string.Empty;
            private bool _readOnly;

            internal ColumnData(GridBasic owner, XmlElement element)
            {
                _owner = owner;
                _field = element.GetAttribute("field");
                _title = element.HasAttribute("title") ? element.GetAttribute("title") : _field;
                _type = element.GetAttribute("type");
                _format = element.GetAttribute("format");
                int.TryParse(element.GetAttribute("width"), out _width);
                _readOnly = element.GetAttribute("readonly") == "true";
            }

            public string Field { get { return _field; } }
            public string Title { get { return _title; } }
            public string Type { get { return _type; } }
            public string Format { get { return _format; } }
            public int Width { get { return _width; } }

            public object DataSource
            {
                get { return _dataSource; }
                set { _dataSource = value; _owner.BuildColumns(); }
            }

            public string DisplayMember
            {
                get { return _displayMember; }
                set { _displayMember = value; _owner.BuildColumns(); }
            }

            public string ValueMember
            {
                get { return _valueMember; }
                set { _valueMember = value; _owner.BuildColumns(); }
            }

            /// <summary>Keeps the column from taking input: the definition's readonly, or set here.</summary>
            public bool ReadOnly
            {
                get { return _readOnly; }
                set { _readOnly = value; _owner.BuildColumns(); }
            }
        }

        /// <summary>
        /// The field of the link column that was clicked; the row is the grid's current one.
        /// </summary>
        public class GridLinkClickedEventArgs : EventArgs
        {
            private readonly string _field;

            public GridLinkClickedEventArgs(string field)
            {
                _field = field;
            }

            public string Field
            {
                get { return _field; }
            }
        }
    }
}
