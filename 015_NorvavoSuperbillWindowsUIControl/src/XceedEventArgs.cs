using System;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    // The argument types the XceedEvents delegates name; no handler reads anything from them.
    public class GridDataEventArgs : EventArgs
    {
    }

    public class SortEventArgs : EventArgs
    {
    }

    public class CheckedStateEventArgs : EventArgs
    {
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
