using System;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// The grid data an event concerns.
    /// </summary>
    public class GridDataEventArgs : EventArgs
    {
        public readonly object Data;

        public GridDataEventArgs(object data)
        {
            Data = data;
        }
    }

    /// <summary>
    /// The column a grid is now sorted on, and its order ("ASC" or "DESC").
    /// </summary>
    public class SortEventArgs : EventArgs
    {
        public readonly string SortedColumn;
        public readonly string SortOrder;

        public SortEventArgs(string sortedColumn, string sortOrder)
        {
            SortedColumn = sortedColumn;
            SortOrder = sortOrder;
        }
    }

    /// <summary>
    /// The field whose checked state changed, and the new state.
    /// </summary>
    public class CheckedStateEventArgs : EventArgs
    {
        public readonly string Field;
        public readonly bool Checked;

        public CheckedStateEventArgs(string field, bool isChecked)
        {
            Field = field;
            Checked = isChecked;
        }
    }

    /// <summary>
    /// The column whose cell value changed, and the new value.
    /// </summary>
    public class ColumnEventArgs : EventArgs
    {
        public readonly GridBasic.ColumnData ColumnData;
        public readonly object Value;

        public ColumnEventArgs(GridBasic.ColumnData columnData, object value)
        {
            ColumnData = columnData;
            Value = value;
        }
    }
}
