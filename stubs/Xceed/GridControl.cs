// Stand-in for Xceed.Grid.GridControl: a DataGridView holding its own tooltip in a private field that
// derived grids reach by the name m_gridToolTip to dispose it, and listing its data rows.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Xceed.Grid
{
    public class GridControl : DataGridView
    {
        private ToolTip m_gridToolTip = new ToolTip();

        /// <summary>
        /// The rows that show data (not the row for adding a new one).
        /// </summary>
        public List<DataGridViewRow> DataRows
        {
            get
            {
                List<DataGridViewRow> rows = new List<DataGridViewRow>();
                foreach (DataGridViewRow row in Rows)
                    if (!row.IsNewRow)
                        rows.Add(row);
                return rows;
            }
        }
    }
}
