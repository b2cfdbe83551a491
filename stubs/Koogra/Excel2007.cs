// Stands in for Koogra's Excel 2007 (.xlsx) reader API: a workbook's sheets, their extent (cell map), rows and cells.
using System.Collections.Generic;

namespace Net.SourceForge.Koogra.Excel2007
{
    public class Workbook
    {
        private readonly string _file;

        public Workbook(string file) { _file = file; }

        public Worksheet GetWorksheet(int index)
        {
            return new Worksheet(SheetReader.Read(_file, index));
        }
    }

    public class Worksheet
    {
        private readonly List<object[]> _rows;

        internal Worksheet(List<object[]> rows)
        {
            _rows = rows;
            uint lastCol = 0;
            foreach (object[] row in rows)
            {
                uint last = SheetReader.LastColumn(row);
                if (last > lastCol) lastCol = last;
            }
            CellMap = new CellMap(rows.Count == 0 ? 0 : (uint)(rows.Count - 1), lastCol);
        }

        public CellMap CellMap { get; private set; }

        /// <summary>
        /// A row past the end is empty.
        /// </summary>
        public Row GetRow(uint index)
        {
            return new Row(this, index < _rows.Count ? _rows[(int)index] : new object[0]);
        }
    }

    /// <summary>
    /// The last row and column index of the sheet (0 when empty).
    /// </summary>
    public class CellMap
    {
        internal CellMap(uint lastRow, uint lastCol)
        {
            LastRow = lastRow;
            LastCol = lastCol;
        }

        public uint LastRow { get; private set; }
        public uint LastCol { get; private set; }
    }

    public class Row
    {
        private readonly object[] _values;

        internal Row(Worksheet worksheet, object[] values)
        {
            Worksheet = worksheet;
            _values = values;
        }

        public Worksheet Worksheet { get; private set; }

        /// <summary>
        /// Null for an empty cell.
        /// </summary>
        public Cell GetCell(uint index)
        {
            return index < _values.Length && _values[index] != null ? new Cell(_values[index]) : null;
        }
    }

    public class Cell
    {
        internal Cell(object value) { Value = value; }

        public object Value { get; private set; }
    }
}
