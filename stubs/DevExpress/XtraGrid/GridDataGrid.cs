// Stand-in for the DevExpress grid's input handling: the DataGridView a GridControl shows its main
// view in, passing focus moves, edits, keys and mouse events on to the view by row handle.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Data.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;

namespace DevExpress.XtraGrid.Views.Grid.Handler
{
    internal class GridDataGrid : DataGridView
    {
        private readonly GridControl _owner;
        private readonly HashSet<Control> _hookedEditors = new HashSet<Control>();
        private bool _inCellChange;
        private bool _hasValidatedValue;
        private object _validatedValue;
        private bool _userStartedNewRow;
        private bool _editorPosted;
        private object _postedValue;

        public GridDataGrid(GridControl owner)
        {
            _owner = owner;
            AutoGenerateColumns = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            MultiSelect = false;
            // A click only moves the current cell here; the DevExpress grid also opens the editor
            // when a focused cell is clicked.
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        }

        private GridView View
        {
            get { return _owner.View; }
        }

        public void Bind()
        {
            EndEdit();
            try
            {
                DataSource = _owner.DataSource;
            }
            catch (ArgumentException)
            {
                DataSource = null;
            }
            BuildColumns();
            if (View != null && View.FocusedRowHandle == GridControl.InvalidRowHandle && View.DataRowCount > 0)
                View.SetFocusedRow(0, false);
        }

        /// <summary>
        /// Shows the view's visible columns in their order, each with the cell editor its
        /// repository item asks for.
        /// </summary>
        public void BuildColumns()
        {
            GridView view = View;
            if (view == null)
                return;
            if (IsCurrentCellInEditMode)
                EndEdit();
            Columns.Clear();
            foreach (GridColumn column in view.VisibleColumns)
            {
                DataGridViewColumn gridColumn = ColumnEditorFactory.CreateColumn(column);
                gridColumn.Tag = column;
                gridColumn.Name = column.Name;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.HeaderText = column.Caption;
                gridColumn.Width = Math.Max(column.Width, 5);
                gridColumn.ReadOnly = !column.OptionsColumn.AllowEdit;
                // Header clicks never sort here, whatever OptionsColumn.AllowSort holds, whereas
                // the DevExpress grid sorts on a header click by default.
                gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns.Add(gridColumn);
            }
            ReadOnly = !view.OptionsBehavior.Editable;
            RowHeadersVisible = view.OptionsView.ShowIndicator;
            System.ComponentModel.IBindingList list = ListHelper.GetList(_owner.DataSource) as System.ComponentModel.IBindingList;
            // A DataGridView always puts its new-item line last, so NewItemRowPosition.Top also
            // puts it at the bottom here, unlike DevExpress, which shows it above the rows.
            AllowUserToAddRows = view.OptionsView.NewItemRowPosition != NewItemRowPosition.None && view.OptionsBehavior.Editable
                && list != null && list.AllowNew;
            ApplyAppearance(view.Appearance);
            if (view.FocusedColumn == null || !view.FocusedColumn.Visible)
                view.SetFocusedColumn(Columns.Count > 0 ? (GridColumn)Columns[0].Tag : null, false);
            ShowFocus();
        }

        /// <summary>
        /// Commits the open editor's value to its cell, unless that value is posted already (its
        /// commit may still be under way): an editor's value is posted once.
        /// </summary>
        public void PostEditor()
        {
            if (IsCurrentCellInEditMode && !(_editorPosted && Equals(CurrentCell.EditedFormattedValue, _postedValue)))
                CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Reads the lines again from the source once the edit under way is over, keeping the focused
        /// cell: a row being added that the source commits is reported added again, and Mono's grid
        /// then shows a second line for it, bound to nothing.
        /// </summary>
        public void ReadRowsLater()
        {
            if (!IsHandleCreated)
                return;
            BeginInvoke(new MethodInvoker(delegate
            {
                if (IsDisposed || View == null || DataSource == null)
                    return;
                int row = View.FocusedRowHandle;
                GridColumn column = View.FocusedColumn;
                DataSource = null;
                Bind();
                View.SetFocusedRow(row, false);
                View.SetFocusedColumn(column, false);
                ShowFocus();
            }));
        }

        public int RowHandleAt(int rowIndex)
        {
            if (rowIndex < 0 || View == null)
                return GridControl.InvalidRowHandle;
            return rowIndex < View.DataRowCount ? rowIndex : GridControl.NewItemRowHandle;
        }

        public GridColumn ColumnAt(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < Columns.Count ? Columns[columnIndex].Tag as GridColumn : null;
        }

        /// <summary>
        /// Moves the current cell to the view's focused row and column.
        /// </summary>
        public void ShowFocus()
        {
            GridView view = View;
            if (view == null)
                return;
            if (_inCellChange)
            {
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(ShowFocus));
                return;
            }
            int rowIndex = view.FocusedRowHandle == GridControl.NewItemRowHandle ? view.DataRowCount : view.FocusedRowHandle;
            int columnIndex = -1;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].Tag == view.FocusedColumn)
                    columnIndex = i;
            }
            if (rowIndex < 0 || rowIndex >= Rows.Count || columnIndex < 0)
                return;
            if (Rows[rowIndex].IsNewRow && view.FocusedRowHandle != GridControl.NewItemRowHandle)
                return;
            if (CurrentCell != null && CurrentCell.RowIndex == rowIndex && CurrentCell.ColumnIndex == columnIndex)
                return;
            try
            {
                CurrentCell = Rows[rowIndex].Cells[columnIndex];
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (View == null || CurrentCell == null)
                return;
            _inCellChange = true;
            try
            {
                View.SetFocusedRow(RowHandleAt(CurrentCell.RowIndex), false);
                View.SetFocusedColumn(ColumnAt(CurrentCell.ColumnIndex), false);
            }
            finally
            {
                _inCellChange = false;
            }
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (View != null && column != null)
            {
                if (!View.OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit || !View.OnShowingEditor())
                {
                    e.Cancel = true;
                    return;
                }
                CustomRowCellEditEventArgs args = View.OnCustomRowCellEdit(RowHandleAt(e.RowIndex), column);
                DataGridViewComboBoxCell comboCell = Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
                RepositoryItemLookUpEdit lookup = args.RepositoryItem as RepositoryItemLookUpEdit;
                if (comboCell != null && lookup != null && args.RepositoryItem != column.ColumnEdit)
                    ColumnEditorFactory.ApplyLookup(comboCell, lookup);
            }
            base.OnCellBeginEdit(e);
            _editorPosted = false;
            if (!e.Cancel && e.RowIndex >= 0 && e.RowIndex < Rows.Count && Rows[e.RowIndex].IsNewRow)
                _userStartedNewRow = true;
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            if (_hookedEditors.Add(e.Control))
            {
                e.Control.KeyDown += EditingControl_KeyDown;
                e.Control.KeyPress += EditingControl_KeyPress;
                ComboBox combo = e.Control as ComboBox;
                if (combo != null)
                    combo.DropDownClosed += EditingControl_DropDownClosed;
            }
            if (View != null)
                View.OnShownEditor();
        }

        private void EditingControl_KeyDown(object sender, KeyEventArgs e)
        {
            _owner.OnEditorKeyDown(e);
            if (!e.Handled && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Return)
                _owner.OnProcessGridKey(e);
        }

        private void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            GridColumn column = ColumnAt(CurrentCellAddress.X);
            if (column != null && column.ColumnEdit != null)
                column.ColumnEdit.RaiseKeyPress(sender, e);
        }

        private void EditingControl_DropDownClosed(object sender, EventArgs e)
        {
            GridColumn column = ColumnAt(CurrentCellAddress.X);
            RepositoryItemLookUpEdit lookup = column == null ? null : column.ColumnEdit as RepositoryItemLookUpEdit;
            if (lookup != null)
                lookup.RaiseClosed(sender, new ClosedEventArgs(PopupCloseMode.Normal));
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            _hasValidatedValue = false;
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (View == null || column == null || !IsCurrentCellInEditMode)
                return;
            DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            object value;
            try
            {
                value = cell.ParseFormattedValue(e.FormattedValue, cell.InheritedStyle, null, null);
            }
            catch (Exception)
            {
                value = e.FormattedValue;
            }
            BaseContainerValidateEditorEventArgs args = View.OnValidatingEditor(value);
            if (!args.Valid)
            {
                e.Cancel = true;
                Rows[e.RowIndex].ErrorText = args.ErrorText;
                return;
            }
            Rows[e.RowIndex].ErrorText = string.Empty;
            _editorPosted = true;
            _postedValue = cell.EditedFormattedValue;
            if (!Equals(args.Value, value))
            {
                _validatedValue = args.Value;
                _hasValidatedValue = true;
            }
        }

        protected override void OnCellParsing(DataGridViewCellParsingEventArgs e)
        {
            if (_hasValidatedValue)
            {
                e.Value = _validatedValue ?? DBNull.Value;
                e.ParsingApplied = true;
                _hasValidatedValue = false;
            }
            base.OnCellParsing(e);
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (View != null && column != null && e.RowIndex >= 0)
            {
                int handle = RowHandleAt(e.RowIndex);
                View.OnCellValueChanged(handle, column, View.GetRowCellValue(handle, column));
            }
        }

        /// <summary>
        /// Mono's grid reports the new-row line as added by the user once it is current, and also a
        /// row that code adds to the bound list while that line is current, where its bookkeeping
        /// throws: the source gets a row (base) when the user started the line or no row is being
        /// added yet. The row being added is focused, the current cell on it (Mono leaves it on the
        /// new-row line, which now follows that row).
        /// </summary>
        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            if (_userStartedNewRow || (View != null && View.GetRow(GridControl.NewItemRowHandle) == null))
                base.OnUserAddedRow(e);
            _userStartedNewRow = false;
            if (View == null || View.GetRow(GridControl.NewItemRowHandle) == null)
                return;
            View.SetFocusedRow(GridControl.NewItemRowHandle, false);
            ShowFocus();
            View.OnInitNewRow(GridControl.NewItemRowHandle);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            GridColumn column = ColumnAt(e.ColumnIndex);
            if (View == null || column == null || e.RowIndex < 0)
                return;
            object value = e.Value;
            if (Columns[e.ColumnIndex] is DataGridViewTextBoxColumn && value != null && value != DBNull.Value)
            {
                e.Value = column.GetDisplayText(value);
                e.FormattingApplied = true;
            }
            // Only the condition's back colour is used, and only on its own column's cell;
            // DevExpress applies the rest of its appearance too, such as fore colour and font.
            foreach (StyleFormatCondition condition in View.FormatConditions)
            {
                if (condition.Column == column && ConditionEvaluator.Fits(condition.Condition, value, condition.Value1))
                    e.CellStyle.BackColor = condition.Appearance.BackColor;
            }
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            // A value a lookup column does not list, or text that does not parse, stays as it is.
            e.ThrowException = false;
        }

        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            base.OnCellToolTipTextNeeded(e);
            if (_owner.ToolTipController == null)
                return;
            ToolTipControlInfo info = _owner.ToolTipController.GetInfo(_owner, PointToClient(MousePosition));
            if (info != null)
                e.ToolTipText = info.Text;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            if (key == Keys.Tab || key == Keys.Return)
            {
                KeyEventArgs e = new KeyEventArgs(keyData);
                _owner.OnProcessGridKey(e);
                if (e.Handled)
                    return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            _owner.OnProcessGridKey(e);
            if (!e.Handled && View != null)
                View.RaiseKeyDown(e);
            if (!e.Handled)
                base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (View != null)
                View.RaiseMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (View != null)
                View.RaiseMouseMove(e);
        }

        private void ApplyAppearance(GridViewAppearances appearance)
        {
            if (appearance.Row.Options.UseBackColor)
                DefaultCellStyle.BackColor = appearance.Row.BackColor;
            if (appearance.Row.Options.UseForeColor)
                DefaultCellStyle.ForeColor = appearance.Row.ForeColor;
            if (appearance.SelectedRow.Options.UseBackColor)
                DefaultCellStyle.SelectionBackColor = appearance.SelectedRow.BackColor;
            if (appearance.SelectedRow.Options.UseForeColor)
                DefaultCellStyle.SelectionForeColor = appearance.SelectedRow.ForeColor;
            if (View.OptionsView.EnableAppearanceEvenRow && appearance.EvenRow.Options.UseBackColor)
                AlternatingRowsDefaultCellStyle.BackColor = appearance.EvenRow.BackColor;
        }
    }
}
