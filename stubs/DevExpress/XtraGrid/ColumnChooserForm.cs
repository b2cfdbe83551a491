// Stand-in for the DevExpress grid's column customization window: a small tool window listing the
// columns the user may show or hide, each checked while it is visible.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    internal class ColumnChooserForm : Form
    {
        public ColumnChooserForm(GridView view)
        {
            Text = "Customization";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(200, 300);
            CheckedListBox list = new CheckedListBox();
            list.Dock = DockStyle.Fill;
            list.CheckOnClick = true;
            foreach (GridColumn column in view.Columns)
            {
                if (column.OptionsColumn.ShowInCustomizationForm)
                    list.Items.Add(column, column.Visible);
            }
            list.ItemCheck += delegate(object sender, ItemCheckEventArgs e)
            {
                GridColumn column = (GridColumn)list.Items[e.Index];
                column.Visible = e.NewValue == CheckState.Checked;
                view.OnColumnPositionChanged(column);
            };
            Controls.Add(list);
        }
    }
}
