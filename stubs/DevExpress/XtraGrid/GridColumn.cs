// Stand-in for DevExpress.XtraGrid.Columns: a grid column (the data field it shows, its caption,
// place, editor and options) and the view's column list.
using System;
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        private readonly GridColumn _owner;
        private bool _allowEdit = true;
        private bool _allowFocus = true;

        internal OptionsColumn(GridColumn owner)
        {
            _owner = owner;
            AllowMove = true;
            ShowInCustomizationForm = true;
            AllowIncrementalSearch = true;
        }

        public bool AllowEdit
        {
            get { return _allowEdit; }
            set { _allowEdit = value; _owner.OnChanged(); }
        }

        public bool AllowFocus
        {
            get { return _allowFocus; }
            set { _allowFocus = value; _owner.OnChanged(); }
        }

        /// <summary>
        /// In this stub, AllowMove and the options below it only keep their value, and changing
        /// them does not notify the view as AllowEdit and AllowFocus do; DevExpress reports column
        /// option changes to the view.
        /// </summary>
        public bool AllowMove { get; set; }

        public bool ShowInCustomizationForm { get; set; }

        public DefaultBoolean AllowSort { get; set; }

        public bool AllowIncrementalSearch { get; set; }
    }

    public class GridColumnSummaryItem
    {
        public string DisplayFormat { get; set; }

        public SummaryItemType SummaryType { get; set; }
    }

    public class GridColumn
    {
        private readonly OptionsColumn _optionsColumn;
        private readonly GridColumnSummaryItem _summaryItem = new GridColumnSummaryItem();
        private readonly FormatInfo _displayFormat = new FormatInfo();
        private string _caption;
        private string _fieldName = string.Empty;
        private RepositoryItem _columnEdit;
        private int _width = 75;
        private int _visibleIndex = -1;

        public GridColumn()
        {
            _optionsColumn = new OptionsColumn(this);
        }

        public string Name { get; set; }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; OnChanged(); }
        }

        public string CustomizationCaption { get; set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// The data-source member the column reads and writes; empty for a column bound to nothing.
        /// </summary>
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value ?? string.Empty; OnChanged(); }
        }

        public RepositoryItem ColumnEdit
        {
            get { return _columnEdit; }
            set
            {
                if (_columnEdit != null)
                    _columnEdit.PropertiesChanged -= ColumnEdit_PropertiesChanged;
                _columnEdit = value;
                if (_columnEdit != null)
                    _columnEdit.PropertiesChanged += ColumnEdit_PropertiesChanged;
                OnChanged();
            }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; OnChanged(); }
        }

        public OptionsColumn OptionsColumn
        {
            get { return _optionsColumn; }
        }

        public GridColumnSummaryItem SummaryItem
        {
            get { return _summaryItem; }
        }

        public FormatInfo DisplayFormat
        {
            get { return _displayFormat; }
        }

        public bool Visible
        {
            get { return _visibleIndex >= 0; }
            set
            {
                if (value == Visible)
                    return;
                if (value)
                    SetVisibleIndex(View == null ? 0 : View.VisibleColumns.Count);
                else
                    SetVisibleIndex(-1);
            }
        }

        /// <summary>
        /// The column's place among the visible columns, or -1 when it is hidden. Placing a column
        /// moves the ones at and after that place one further.
        /// </summary>
        public int VisibleIndex
        {
            get { return _visibleIndex; }
            set { SetVisibleIndex(value < 0 ? -1 : value); }
        }

        /// <summary>
        /// The view the column belongs to, once added to its Columns.
        /// </summary>
        internal GridView View { get; set; }

        internal int RawVisibleIndex
        {
            get { return _visibleIndex; }
            set { _visibleIndex = value; }
        }

        /// <summary>
        /// The text a cell of this column shows for a value: the editor's text for it (a lookup
        /// shows its display member), else the value under DisplayFormat.
        /// </summary>
        internal string GetDisplayText(object value)
        {
            if (_columnEdit != null && (_displayFormat.FormatType == FormatType.None || _columnEdit is RepositoryItemLookUpEdit))
                return _columnEdit.GetDisplayText(value);
            return _displayFormat.Format(value);
        }

        internal void OnChanged()
        {
            if (View != null)
                View.OnColumnsChanged();
        }

        private void ColumnEdit_PropertiesChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void SetVisibleIndex(int index)
        {
            if (View == null)
                _visibleIndex = index;
            else
                View.PlaceColumn(this, index);
        }

        public override string ToString()
        {
            return Caption ?? Name ?? FieldName;
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView _view;

        internal GridColumnCollection(GridView view)
        {
            _view = view;
        }

        /// <summary>
        /// The column bound to a data-source member, or null.
        /// </summary>
        public GridColumn this[string fieldName]
        {
            get
            {
                foreach (GridColumn column in this)
                {
                    if (string.Equals(column.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
                        return column;
                }
                return null;
            }
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                if (!Contains(column))
                    Add(column);
            }
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = _view;
            _view.OnColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            _view.OnColumnsChanged();
        }
    }
}
