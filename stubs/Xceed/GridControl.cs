// Stand-in for Xceed.Grid.GridControl: a DataGridView holding its own tooltip in a private field that
// derived grids reach by the name m_gridToolTip to dispose it.
using System.Windows.Forms;

namespace Xceed.Grid
{
    public class GridControl : DataGridView
    {
        private ToolTip m_gridToolTip = new ToolTip();
    }
}
