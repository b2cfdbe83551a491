// Stand-in for Xceed.Grid.GridControl: a DataGridView whose own tooltip (a private field that derived
// grids reach by the name m_gridToolTip to dispose it) shows the text of a cell too narrow for it.
using System.Windows.Forms;

namespace Xceed.Grid
{
    public class GridControl : DataGridView
    {
        private ToolTip m_gridToolTip = new ToolTip();

        public GridControl()
        {
            ShowCellToolTips = false;
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                DataGridViewCell cell = this[e.ColumnIndex, e.RowIndex];
                string text = cell.FormattedValue == null ? string.Empty : cell.FormattedValue.ToString();
                bool clipped = TextRenderer.MeasureText(text, Font).Width > cell.Size.Width;
                m_gridToolTip.SetToolTip(this, clipped ? text : string.Empty);
            }
        }
    }
}
