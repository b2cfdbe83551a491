using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// The grid of the detail forms and payment lists: a GridBasic whose rows can be shown in bold
    /// (BoldField names a true/false column), whose header clicks ask the owner to sort (it sets
    /// SortedColumn and SortOrder, raises AfterSortChanged and leaves the sorting to the owner),
    /// whose tick box columns can be ticked all at once from their header, and whose rows the owner
    /// can make bold one by one (Rows[i].CellAppearance.FontData.Bold).
    /// </summary>
    public class MultilineGrid : GridBasic
    {
        private const string Descending = "DESC";

        private string _boldField = string.Empty;
        private string _sortedColumn = string.Empty;
        private string _sortOrder = "ASC";
        private bool _autoFitColumns;
        private Color _readOnlyForeColor = SystemColors.ControlText;
        private Font _boldFont;

        public event SortEventHandler AfterSortChanged;

        public MultilineGrid()
        {
            InnerGrid.CellFormatting += Grid_CellFormatting;
            InnerGrid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
        }

        /// <summary>
        /// A true/false column; rows where it is true are drawn in bold.
        /// </summary>
        public string BoldField
        {
            get { return _boldField; }
            set { _boldField = value ?? string.Empty; InnerGrid.Invalidate(); }
        }

        /// <summary>
        /// Columns without a width share the grid's width; with this set, all columns do.
        /// </summary>
        public bool AutoFitColumns
        {
            get { return _autoFitColumns; }
            set
            {
                _autoFitColumns = value;
                InnerGrid.AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            }
        }

        /// <summary>
        /// How many scroll regions the rows may be split into; the grid shows one.
        /// </summary>
        public int MaxRowScrollRegions { get; set; }

        public bool MultilineSelectAllowed
        {
            get { return InnerGrid.MultiSelect; }
            set { InnerGrid.MultiSelect = value; }
        }

        public Color ReadOnlyForeColor
        {
            get { return _readOnlyForeColor; }
            set { _readOnlyForeColor = value; ApplyReadOnlyLook(); }
        }

        /// <summary>
        /// Clicking the header of a tick box column ticks every row, or clears them all when all
        /// are ticked.
        /// </summary>
        public bool ShowCheckboxInHeader { get; set; }

        public string SortedColumn
        {
            get { return _sortedColumn; }
            set { _sortedColumn = value ?? string.Empty; ShowSortGlyph(); }
        }

        /// <summary>"ASC" or "DESC", as a DataView sort takes it.</summary>
        public string SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; ShowSortGlyph(); }
        }

        /// <summary>
        /// Shows the rows again from the bound list, e.g. after its view was sorted or filtered.
        /// </summary>
        public void RefreshRows()
        {
            CurrencyManager manager = BindingManager as CurrencyManager;
            if (manager != null)
                manager.Refresh();
            InnerGrid.Invalidate();
        }

        /// <summary>
        /// The grid's rows in the order shown; each keeps its appearance until the rows are bound
        /// again.
        /// </summary>
        public IList<UltraGridRow> Rows
        {
            get
            {
                List<UltraGridRow> rows = new List<UltraGridRow>();
                foreach (DataGridViewRow row in InnerGrid.Rows)
                {
                    UltraGridRow shown = row.Tag as UltraGridRow;
                    if (shown == null || shown.ListObject != row.DataBoundItem)
                        row.Tag = shown = new UltraGridRow(row.DataBoundItem, row.Index);
                    rows.Add(shown);
                }
                return rows;
            }
        }

        /// <summary>
        /// Selects the row at the bound list's current position.
        /// </summary>
        public void UpdateSelect()
        {
            if (BindingManager != null)
                SelectedIndex = BindingManager.Position;
        }

        protected override void ApplyReadOnlyLook()
        {
            base.ApplyReadOnlyLook();
            InnerGrid.DefaultCellStyle.ForeColor = InnerGrid.ReadOnly ? _readOnlyForeColor : SystemColors.WindowText;
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            UltraGridRow shown = InnerGrid.Rows[e.RowIndex].Tag as UltraGridRow;
            if (shown == null || shown.CellAppearance.FontData.Bold != DefaultableBoolean.True)
            {
                if (_boldField.Length == 0)
                    return;
                DataRowView row = InnerGrid.Rows[e.RowIndex].DataBoundItem as DataRowView;
                if (row == null || !row.DataView.Table.Columns.Contains(_boldField) || !(row[_boldField] is bool) || !(bool)row[_boldField])
                    return;
            }
            if (_boldFont == null)
                _boldFont = new Font(InnerGrid.Font, FontStyle.Bold);
            e.CellStyle.Font = _boldFont;
        }

        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            DataGridViewColumn column = InnerGrid.Columns[e.ColumnIndex];
            if (column is DataGridViewCheckBoxColumn)
            {
                if (ShowCheckboxInHeader && !column.ReadOnly && !InnerGrid.ReadOnly)
                    TickAll(column);
                return;
            }
            string field = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
            if (string.Compare(field, _sortedColumn, true) == 0)
                _sortOrder = IsDescending ? "ASC" : Descending;
            else
                _sortOrder = "ASC";
            _sortedColumn = field;
            ShowSortGlyph();
            if (AfterSortChanged != null)
                AfterSortChanged(this, new SortEventArgs());
        }

        private void TickAll(DataGridViewColumn column)
        {
            bool allTicked = InnerGrid.Rows.Count > 0;
            foreach (DataGridViewRow row in InnerGrid.Rows)
            {
                if (!(row.Cells[column.Index].Value is bool) || !(bool)row.Cells[column.Index].Value)
                    allTicked = false;
            }
            foreach (DataGridViewRow row in InnerGrid.Rows)
                row.Cells[column.Index].Value = !allTicked;
        }

        private bool IsDescending
        {
            get { return string.Compare(_sortOrder, Descending, true) == 0; }
        }

        private void ShowSortGlyph()
        {
            foreach (DataGridViewColumn column in InnerGrid.Columns)
            {
                if (column.SortMode == DataGridViewColumnSortMode.NotSortable)
                    continue;
                string field = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
                column.HeaderCell.SortGlyphDirection = string.Compare(field, _sortedColumn, true) != 0
                    ? System.Windows.Forms.SortOrder.None
                    : IsDescending ? System.Windows.Forms.SortOrder.Descending : System.Windows.Forms.SortOrder.Ascending;
            }
        }

        protected override void OnColumnsBuilt()
        {
            base.OnColumnsBuilt();
            // Programmatic: a header click is left to Grid_ColumnHeaderMouseClick, and the column
            // can show the sort glyph.
            foreach (DataGridViewColumn column in InnerGrid.Columns)
            {
                if (!(column is DataGridViewCheckBoxColumn))
                    column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            ShowSortGlyph();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _boldFont != null)
                _boldFont.Dispose();
            base.Dispose(disposing);
        }
    }
}
