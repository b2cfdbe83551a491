// Stands in for Infragistics.Win.UltraWinGrid rows: a grid row over its bound list object, its cells
// by column key, the collection of selected rows a grid reports, and the double-clicked cell's event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridRow
    {
        private readonly object _listObject;
        private readonly CellsCollection _cells;

        public UltraGridRow(object listObject)
            : this(listObject, -1)
        {
        }

        public UltraGridRow(object listObject, int index)
        {
            _listObject = listObject;
            _index = index;
            _cells = new CellsCollection(this);
        }

        private readonly int _index;

        /// <summary>
        /// The row's position in its grid; -1 when the grid did not give one.
        /// </summary>
        public int Index
        {
            get { return _index; }
        }

        public object ListObject
        {
            get { return _listObject; }
        }

        public CellsCollection Cells
        {
            get { return _cells; }
        }

        /// <summary>
        /// Kept for the grid that shows the row.
        /// </summary>
        public Appearance CellAppearance
        {
            get { return _cellAppearance ?? (_cellAppearance = new Appearance()); }
        }

        private Appearance _cellAppearance;
    }

    /// <summary>
    /// Cells are read from the row's list object, so a field the grid does not show can still be read.
    /// </summary>
    public class CellsCollection
    {
        private readonly UltraGridRow _row;

        internal CellsCollection(UltraGridRow row)
        {
            _row = row;
        }

        public UltraGridCell this[string key]
        {
            get { return new UltraGridCell(_row, key); }
        }
    }

    public class UltraGridCell
    {
        private readonly UltraGridRow _row;
        private readonly string _key;

        internal UltraGridCell(UltraGridRow row, string key)
        {
            _row = row;
            _key = key;
        }

        public UltraGridRow Row
        {
            get { return _row; }
        }

        public object Value
        {
            get
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(_row.ListObject)[_key];
                if (property == null)
                    throw new KeyNotFoundException(_key);
                return property.GetValue(_row.ListObject);
            }
        }

        /// <summary>
        /// The value as text; empty for null.
        /// </summary>
        public string Text
        {
            get { return Convert.ToString(Value); }
        }
    }

    /// <summary>
    /// A grid's double click on a cell: the cell, through which its row.
    /// </summary>
    public class DoubleClickCellEventArgs : EventArgs
    {
        private readonly UltraGridCell _cell;

        public DoubleClickCellEventArgs(UltraGridRow row, string key)
        {
            _cell = new UltraGridCell(row, key);
        }

        public UltraGridCell Cell
        {
            get { return _cell; }
        }
    }

    public class SelectedRowsCollection : IEnumerable
    {
        private readonly List<UltraGridRow> _rows = new List<UltraGridRow>();

        public SelectedRowsCollection()
        {
        }

        public SelectedRowsCollection(IEnumerable<UltraGridRow> rows)
        {
            _rows.AddRange(rows);
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return _rows[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _rows.GetEnumerator();
        }
    }
}
