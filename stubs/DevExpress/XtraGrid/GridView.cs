// Stand-in for DevExpress.XtraGrid views: a view reads and writes the rows of its grid's data
// source by row handle (the row's place in the source list; the row being added has
// GridControl.NewItemRowHandle) and keeps the focused row and column; its grid shows it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data.Utils;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;
        private int _initCount;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return _gridControl; }
            set
            {
                if (_gridControl == value)
                    return;
                _gridControl = value;
                if (value != null && value.MainView == null)
                    value.MainView = this;
            }
        }

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseMove;

        public event KeyEventHandler KeyDown;

        public void BeginInit()
        {
            _initCount++;
        }

        public void EndInit()
        {
            if (_initCount > 0)
                _initCount--;
            if (_initCount == 0)
                OnEndInit();
        }

        protected bool IsInitializing
        {
            get { return _initCount > 0; }
        }

        protected virtual void OnEndInit()
        {
        }

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            if (MouseDown != null)
                MouseDown(this, e);
        }

        internal void RaiseMouseMove(MouseEventArgs e)
        {
            if (MouseMove != null)
                MouseMove(this, e);
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(this, e);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Ends the edit of the row the view is adding or changing.
    /// </summary>
    public class GridDataController
    {
        private readonly GridView _view;

        internal GridDataController(GridView view)
        {
            _view = view;
        }

        public void EndCurrentRowEdit()
        {
            _view.EndRowEdit();
        }

        public void DeleteRow(int rowHandle)
        {
            _view.DeleteRow(rowHandle);
        }
    }

    public class GridView : BaseView
    {
        private readonly GridColumnCollection _columns;
        private readonly GridViewAppearances _appearance = new GridViewAppearances();
        private readonly GridOptionsView _optionsView = new GridOptionsView();
        private readonly GridOptionsBehavior _optionsBehavior = new GridOptionsBehavior();
        private readonly GridOptionsCustomization _optionsCustomization = new GridOptionsCustomization();
        private readonly GridOptionsNavigation _optionsNavigation = new GridOptionsNavigation();
        private readonly GridOptionsMenu _optionsMenu = new GridOptionsMenu();
        private readonly GridOptionsHint _optionsHint = new GridOptionsHint();
        private readonly GridOptionsLayout _optionsLayout = new GridOptionsLayout();
        private readonly StyleFormatConditionCollection _formatConditions = new StyleFormatConditionCollection();
        private readonly GridSummaryItemCollection _groupSummary = new GridSummaryItemCollection();
        private readonly GridDataController _dataController;
        private int _focusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn _focusedColumn;
        private ColumnChooserForm _customizationForm;

        public GridView()
        {
            _columns = new GridColumnCollection(this);
            _dataController = new GridDataController(this);
            _optionsView.Changed += delegate { OnColumnsChanged(); };
            _optionsBehavior.Changed += delegate { OnColumnsChanged(); };
        }

        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// The visible columns in their visible order.
        /// </summary>
        public IList<GridColumn> VisibleColumns
        {
            get
            {
                List<GridColumn> visible = new List<GridColumn>();
                foreach (GridColumn column in _columns)
                {
                    if (column.Visible)
                        visible.Add(column);
                }
                visible.Sort(delegate(GridColumn a, GridColumn b) { return a.RawVisibleIndex.CompareTo(b.RawVisibleIndex); });
                return visible.AsReadOnly();
            }
        }

        public GridViewAppearances Appearance
        {
            get { return _appearance; }
        }

        public GridOptionsView OptionsView
        {
            get { return _optionsView; }
        }

        public GridOptionsBehavior OptionsBehavior
        {
            get { return _optionsBehavior; }
        }

        public GridOptionsCustomization OptionsCustomization
        {
            get { return _optionsCustomization; }
        }

        public GridOptionsNavigation OptionsNavigation
        {
            get { return _optionsNavigation; }
        }

        public GridOptionsMenu OptionsMenu
        {
            get { return _optionsMenu; }
        }

        public GridOptionsHint OptionsHint
        {
            get { return _optionsHint; }
        }

        public GridOptionsLayout OptionsLayout
        {
            get { return _optionsLayout; }
        }

        public StyleFormatConditionCollection FormatConditions
        {
            get { return _formatConditions; }
        }

        public GridSummaryItemCollection GroupSummary
        {
            get { return _groupSummary; }
        }

        public GridDataController DataController
        {
            get { return _dataController; }
        }

        public string NewItemRowText { get; set; }

        public ShowButtonModeEnum ShowButtonMode { get; set; }

        /// <summary>
        /// The open column chooser, or null when none is open.
        /// </summary>
        public Form CustomizationForm
        {
            get { return _customizationForm; }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event ValidateRowEventHandler ValidateRow;
        public event InitNewRowEventHandler InitNewRow;
        public event RowObjectEventHandler RowUpdated;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HideCustomizationForm;
        public event EventHandler ColumnPositionChanged;
        public event LayoutUpgadeEventHandler LayoutUpgrade;

        #region rows

        private IList List
        {
            get { return GridControl == null ? null : ListHelper.GetList(GridControl.DataSource); }
        }

        /// <summary>
        /// The row a data view is adding (its last row, still in edit), or null.
        /// </summary>
        private DataRowView NewRow
        {
            get
            {
                DataView view = List as DataView;
                if (view == null || view.Count == 0)
                    return null;
                DataRowView last = view[view.Count - 1];
                return last.IsNew ? last : null;
            }
        }

        /// <summary>
        /// The number of data rows, not counting a row being added.
        /// </summary>
        public int DataRowCount
        {
            get
            {
                IList list = List;
                if (list == null)
                    return 0;
                return NewRow == null ? list.Count : list.Count - 1;
            }
        }

        /// <summary>
        /// The number of rows shown, counting a row being added.
        /// </summary>
        public int RowCount
        {
            get { return List == null ? 0 : List.Count; }
        }

        public int FocusedRowHandle
        {
            get { return _focusedRowHandle; }
            set { SetFocusedRow(value, true); }
        }

        public GridColumn FocusedColumn
        {
            get { return _focusedColumn; }
            set { SetFocusedColumn(value, true); }
        }

        public bool IsLastRow
        {
            get { return _focusedRowHandle >= 0 && _focusedRowHandle == DataRowCount - 1; }
        }

        public bool IsEditing
        {
            get { return GridControl != null && GridControl.Grid.IsCurrentCellInEditMode; }
        }

        /// <summary>
        /// The open cell editor, or null when no editor is open.
        /// </summary>
        public Control ActiveEditor
        {
            // This gives the DataGridView's editing control, whereas DevExpress types ActiveEditor
            // as BaseEdit.
            get { return IsEditing ? GridControl.Grid.EditingControl : null; }
        }

        /// <summary>
        /// The value in the open cell editor, or null when no editor is open.
        /// </summary>
        public object EditingValue
        {
            // This gives the DataGridView cell's edited formatted value, which for a text cell is
            // the entered text, whereas DevExpress gives the editor's edit value in the editor's
            // own type.
            get { return IsEditing ? GridControl.Grid.CurrentCell.EditedFormattedValue : null; }
        }

        public int GetRowHandle(int visibleIndex)
        {
            if (visibleIndex >= 0 && visibleIndex < DataRowCount)
                return visibleIndex;
            if (visibleIndex == DataRowCount && NewRow != null)
                return GridControl.NewItemRowHandle;
            return GridControl.InvalidRowHandle;
        }

        public int GetVisibleIndex(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < DataRowCount)
                return rowHandle;
            if (rowHandle == GridControl.NewItemRowHandle)
                return DataRowCount;
            return -1;
        }

        /// <summary>
        /// The source row at a handle (a DataRowView for a table), or null.
        /// </summary>
        internal object GetRow(int rowHandle)
        {
            if (rowHandle == GridControl.NewItemRowHandle)
                return NewRow;
            if (rowHandle < 0 || rowHandle >= DataRowCount)
                return null;
            return List[rowHandle];
        }

        public DataRow GetDataRow(int rowHandle)
        {
            object row = GetRow(rowHandle);
            DataRowView rowView = row as DataRowView;
            return rowView != null ? rowView.Row : row as DataRow;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return column == null ? null : GetRowCellValue(rowHandle, column.FieldName);
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            return row == null || string.IsNullOrEmpty(fieldName) ? null : ListHelper.GetValue(row, fieldName);
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            return column == null ? string.Empty : column.GetDisplayText(GetRowCellValue(rowHandle, column));
        }

        public string GetRowCellDisplayText(int rowHandle, string fieldName)
        {
            GridColumn column = _columns[fieldName];
            object value = GetRowCellValue(rowHandle, fieldName);
            return column != null ? column.GetDisplayText(value) : (value == null ? string.Empty : value.ToString());
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = GetRow(rowHandle);
            if (row == null || column == null || string.IsNullOrEmpty(column.FieldName))
                return;
            ListHelper.SetValue(row, column.FieldName, value);
            RefreshData();
            OnCellValueChanged(rowHandle, column, value);
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            GridColumn column = _columns[fieldName];
            if (column != null)
            {
                SetRowCellValue(rowHandle, column, value);
                return;
            }
            object row = GetRow(rowHandle);
            if (row != null)
                ListHelper.SetValue(row, fieldName, value);
        }

        public void SetFocusedRowCellValue(GridColumn column, object value)
        {
            SetRowCellValue(_focusedRowHandle, column, value);
        }

        public void SetFocusedValue(object value)
        {
            SetRowCellValue(_focusedRowHandle, _focusedColumn, value);
        }

        /// <summary>
        /// Starts a new row in the data source (the view's NewItemRowHandle row), focuses it and
        /// raises InitNewRow so its owner fills it.
        /// </summary>
        public void AddNewRow()
        {
            IBindingList list = List as IBindingList;
            if (list == null || !list.AllowNew)
                return;
            if (NewRow == null)
                list.AddNew();
            SetFocusedRow(GridControl.NewItemRowHandle, true);
            OnInitNewRow(GridControl.NewItemRowHandle);
            RefreshData();
        }

        public void DeleteRow(int rowHandle)
        {
            object row = GetRow(rowHandle);
            DataRowView rowView = row as DataRowView;
            if (rowView != null)
            {
                if (rowView.IsNew)
                    rowView.CancelEdit();
                else
                    rowView.Delete();
            }
            else if (row != null && !List.IsReadOnly && !List.IsFixedSize)
            {
                List.Remove(row);
            }
            if (_focusedRowHandle >= DataRowCount)
                SetFocusedRow(DataRowCount > 0 ? DataRowCount - 1 : GridControl.InvalidRowHandle, true);
            RefreshData();
        }

        public void PostEditor()
        {
            if (IsEditing)
                GridControl.Grid.PostEditor();
        }

        public void CloseEditor()
        {
            if (IsEditing)
                GridControl.Grid.EndEdit();
        }

        /// <summary>
        /// Posts the open editor and ends the edit of the focused row, adding a new row to the source.
        /// </summary>
        public bool UpdateCurrentRow()
        {
            PostEditor();
            return EndRowEdit();
        }

        public void MoveFirst()
        {
            if (DataRowCount > 0)
                SetFocusedRow(0, true);
        }

        public void MovePrev()
        {
            if (_focusedRowHandle == GridControl.NewItemRowHandle)
                SetFocusedRow(DataRowCount - 1, true);
            else if (_focusedRowHandle > 0)
                SetFocusedRow(_focusedRowHandle - 1, true);
        }

        public void RefreshData()
        {
            // This only repaints the grid, whereas DevExpress's RefreshData reloads the rows from
            // the data source.
            if (GridControl != null)
                GridControl.Grid.Invalidate();
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            if (GridControl == null)
                return new GridHitInfo(GridControl.InvalidRowHandle, null, false);
            DataGridView.HitTestInfo hit = GridControl.Grid.HitTest(point.X, point.Y);
            if (hit.Type != DataGridViewHitTestType.Cell)
                return new GridHitInfo(GridControl.InvalidRowHandle, null, false);
            return new GridHitInfo(GridControl.Grid.RowHandleAt(hit.RowIndex), GridControl.Grid.ColumnAt(hit.ColumnIndex), true);
        }

        internal bool EndRowEdit()
        {
            int handle = _focusedRowHandle;
            object row = GetRow(handle);
            if (row == null)
                return true;
            if (ValidateRow != null)
            {
                ValidateRowEventArgs e = new ValidateRowEventArgs(handle, row);
                ValidateRow(this, e);
                // An invalid row only makes this return false here, whereas DevExpress then raises
                // InvalidRowException and, by default, shows an error message.
                if (!e.Valid)
                    return false;
            }
            DataRowView rowView = row as DataRowView;
            bool wasNew = rowView != null && rowView.IsNew;
            IEditableObject editable = row as IEditableObject;
            if (editable != null)
                editable.EndEdit();
            if (wasNew)
            {
                SetFocusedRow(DataRowCount - 1, true);
                GridControl.Grid.ReadRowsLater();
            }
            if (RowUpdated != null)
                RowUpdated(this, new RowObjectEventArgs(wasNew ? _focusedRowHandle : handle, row));
            RefreshData();
            return true;
        }

        #endregion

        #region focus

        internal void SetFocusedRow(int rowHandle, bool moveGrid)
        {
            if (rowHandle == _focusedRowHandle)
                return;
            int previous = _focusedRowHandle;
            _focusedRowHandle = rowHandle;
            if (moveGrid && GridControl != null)
                GridControl.Grid.ShowFocus();
            if (FocusedRowChanged != null)
                FocusedRowChanged(this, new FocusedRowChangedEventArgs(previous, rowHandle));
        }

        internal void SetFocusedColumn(GridColumn column, bool moveGrid)
        {
            if (column == _focusedColumn)
                return;
            GridColumn previous = _focusedColumn;
            _focusedColumn = column;
            if (moveGrid && GridControl != null)
                GridControl.Grid.ShowFocus();
            if (FocusedColumnChanged != null)
                FocusedColumnChanged(this, new FocusedColumnChangedEventArgs(previous, column));
        }

        #endregion

        #region columns and layout

        internal void PlaceColumn(GridColumn column, int index)
        {
            if (IsInitializing)
            {
                column.RawVisibleIndex = index;
                return;
            }
            List<GridColumn> visible = new List<GridColumn>(VisibleColumns);
            visible.Remove(column);
            if (index >= 0)
                visible.Insert(Math.Min(index, visible.Count), column);
            else
                column.RawVisibleIndex = -1;
            for (int i = 0; i < visible.Count; i++)
                visible[i].RawVisibleIndex = i;
            OnColumnsChanged();
        }

        /// <summary>
        /// Numbers the visible columns 0..n-1 in the order their indexes give, then shows them.
        /// </summary>
        internal void OnColumnsChanged()
        {
            if (IsInitializing)
                return;
            IList<GridColumn> visible = VisibleColumns;
            for (int i = 0; i < visible.Count; i++)
                visible[i].RawVisibleIndex = i;
            if (GridControl != null && GridControl.MainView == this)
                GridControl.Grid.BuildColumns();
        }

        protected override void OnEndInit()
        {
            OnColumnsChanged();
        }

        /// <summary>
        /// Opens a list of the columns the user may show or hide; closing it raises HideCustomizationForm.
        /// </summary>
        public void ColumnsCustomization()
        {
            ColumnsCustomization(Control.MousePosition);
        }

        public void ColumnsCustomization(Point location)
        {
            if (_customizationForm != null)
            {
                _customizationForm.Activate();
                return;
            }
            _customizationForm = new ColumnChooserForm(this);
            _customizationForm.Location = location;
            _customizationForm.FormClosed += delegate
            {
                _customizationForm = null;
                if (HideCustomizationForm != null)
                    HideCustomizationForm(this, EventArgs.Empty);
            };
            _customizationForm.Show(GridControl == null ? null : GridControl.FindForm());
        }

        internal void OnColumnPositionChanged(GridColumn column)
        {
            if (ColumnPositionChanged != null)
                ColumnPositionChanged(column, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the layout version and, per column, its name, visibility, place and width.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // This saves far less than DevExpress, which also stores sorting, grouping, filtering
            // and other view settings in its layout.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("GridLayout");
                writer.WriteAttributeString("Version", _optionsLayout.LayoutVersion ?? string.Empty);
                foreach (GridColumn column in _columns)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteAttributeString("Name", column.Name ?? string.Empty);
                    writer.WriteAttributeString("VisibleIndex", column.VisibleIndex.ToString());
                    writer.WriteAttributeString("Width", column.Width.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads a layout SaveLayoutToStream wrote; when its version is not the view's, raises
        /// LayoutUpgrade with the saved version after applying it.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "GridLayout")
                throw new InvalidDataException("The stream holds no grid layout.");
            BeginInit();
            try
            {
                foreach (XmlElement element in root.SelectNodes("Column"))
                {
                    foreach (GridColumn column in _columns)
                    {
                        if (column.Name != element.GetAttribute("Name"))
                            continue;
                        int value;
                        if (int.TryParse(element.GetAttribute("VisibleIndex"), out value))
                            column.RawVisibleIndex = value;
                        if (int.TryParse(element.GetAttribute("Width"), out value))
                            column.Width = value;
                    }
                }
            }
            finally
            {
                EndInit();
            }
            string version = root.GetAttribute("Version");
            if (version != (_optionsLayout.LayoutVersion ?? string.Empty) && LayoutUpgrade != null)
                LayoutUpgrade(this, new LayoutUpgadeEventArgs(version));
        }

        #endregion

        #region events raised by the grid

        internal void OnCellValueChanged(int rowHandle, GridColumn column, object value)
        {
            if (CellValueChanged != null)
                CellValueChanged(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }

        internal void OnInitNewRow(int rowHandle)
        {
            if (InitNewRow != null)
                InitNewRow(this, new InitNewRowEventArgs(rowHandle));
        }

        internal BaseContainerValidateEditorEventArgs OnValidatingEditor(object value)
        {
            BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(value);
            if (ValidatingEditor != null)
                ValidatingEditor(this, e);
            return e;
        }

        internal bool OnShowingEditor()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (ShowingEditor != null)
                ShowingEditor(this, e);
            return !e.Cancel;
        }

        internal void OnShownEditor()
        {
            if (ShownEditor != null)
                ShownEditor(this, EventArgs.Empty);
        }

        internal CustomRowCellEditEventArgs OnCustomRowCellEdit(int rowHandle, GridColumn column)
        {
            CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            if (CustomRowCellEdit != null)
                CustomRowCellEdit(this, e);
            return e;
        }

        #endregion
    }
}
