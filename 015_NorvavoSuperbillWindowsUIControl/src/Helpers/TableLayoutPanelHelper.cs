#region Imports

using System.Windows.Forms;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls.Helpers
{
    public class TableLayoutPanelHelper
    {
        /// <summary>
        /// Adds the given controls in order starting with the left-most style spot in the next open row
        /// </summary>
        /// <param name="panel">The panel to add the controls to</param>
        /// <param name="controls">an array of controls you wish to add</param>
        /// <returns>the row index of the row you've added</returns>
        public static int AddControlsToNewRow(TableLayoutPanel panel, params Control[] controls)
        {
            // The new row takes the old RowCount as its index; with 3 rows, controls go into row 3
            // and RowCount becomes 4.
            var newRowIndex = panel.RowCount;
            panel.RowCount += 1;

            // Each added row sizes to its tallest control.
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            for (var i = 0; i < controls.Length; i++)
            {
                // Control i goes into column i, so the order passed sets the column order.
                panel.Controls.Add(controls[i], i, newRowIndex);
            }

            return newRowIndex;
        }

        /// <summary>
        /// Clears the current column styles in the table layout panel and sets the
        /// widths you give it. Example: SetColumnWidths(myPanel, SizeType.Percent, 25, 25, 25, 25);
        /// This would create four columns of equal width.
        /// </summary>
        /// <param name="panel">Table Layout Panel you want to set column width to</param>
        /// <param name="sizeType">The SizeType for the column</param>
        /// <param name="widths">A param array of column widths</param>
        public static void SetColumnWidths(TableLayoutPanel panel, SizeType sizeType, params float[] widths)
        {
            // Existing column styles are discarded. ColumnCount follows the number of widths, so
            // an empty array leaves no columns.
            panel.ColumnStyles.Clear();
            panel.ColumnCount = widths.Length;

            foreach (var item in widths)
            {
                var width = (float)item;
                panel.ColumnStyles.Add(new ColumnStyle(sizeType, width));
            }
        }
    }
}
