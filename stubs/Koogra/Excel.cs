// Stands in for Koogra's Excel (.xls) reader API: a workbook's sheets, their rows by index and each row's cells.
using System.Collections.Generic;

namespace Net.SourceForge.Koogra.Excel
{
    public class Workbook
    {
        private readonly string _file;

        public Workbook(string file)
        {
            _file = file;
            Sheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Sheets { get; private set; }

        internal string File { get { return _file; } }
    }

    public class WorksheetCollection
    {
        private readonly Workbook _workbook;
        private readonly Dictionary<int, Worksheet> _sheets = new Dictionary<int, Worksheet>();

        internal WorksheetCollection(Workbook workbook) { _workbook = workbook; }

        public Worksheet this[int index]
        {
            get
            {
                Worksheet sheet;
                if (!_sheets.TryGetValue(index, out sheet))
                {
                    sheet = new Worksheet(SheetReader.Read(_workbook.File, index));
                    _sheets[index] = sheet;
                }
                return sheet;
            }
        }
    }

    public class Worksheet
    {
        internal Worksheet(List<object[]> rows) { Rows = new RowCollection(rows); }

        public RowCollection Rows { get; private set; }
    }

    /// <summary>
    /// Rows by index from 0; a row past the end is empty.
    /// </summary>
    public class RowCollection
    {
        private readonly List<object[]> _rows;

        internal RowCollection(List<object[]> rows) { _rows = rows; }

        /// <summary>
        /// Index of the last row; 0 for an empty sheet.
        /// </summary>
        public uint MaxRow { get { return _rows.Count == 0 ? 0 : (uint)(_rows.Count - 1); } }

        public Row this[uint index] { get { return new Row(index < _rows.Count ? _rows[(int)index] : new object[0]); } }
    }

    public class Row
    {
        internal Row(object[] values) { Cells = new CellCollection(values); }

        public CellCollection Cells { get; private set; }
    }

    /// <summary>
    /// Cells by column index from 0; null for an empty cell.
    /// </summary>
    public class CellCollection
    {
        private readonly object[] _values;

        internal CellCollection(object[] values) { _values = values; }

        public uint MaxCol { get { return SheetReader.LastColumn(_values); } }

        public Cell this[uint index]
        {
            get { return index < _values.Length && _values[index] != null ? new Cell(_values[index]) : null; }
        }
    }

    public class Cell
    {
        internal Cell(object value) { Value = value; }

        public object Value { get; private set; }
    }
}
