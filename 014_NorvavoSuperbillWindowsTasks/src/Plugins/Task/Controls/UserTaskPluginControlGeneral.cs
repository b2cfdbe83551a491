/*
 * Builds a page whose table fills the control: a "Show:" label and a status combo box sit on the
 * first row, and the rest is left free for other controls. The table and the combo box are public
 * fields, so outside code fills the list and adds content to the cells.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    /// <summary>
    /// The tasks plugin's page: a status filter on the first row of tableLayout, the task list
    /// (added by UserTaskPluginControl) on the second.
    /// </summary>
    public class UserTaskPluginControlGeneral : UserControl
    {
        public readonly TableLayoutPanel tableLayout = new TableLayoutPanel();
        public readonly ComboBox TaskStatusEdit = new ComboBox();

        public UserTaskPluginControlGeneral()
        {
            // DropDownList lets the user pick only from the list items, never type free text.
            TaskStatusEdit.DropDownStyle = ComboBoxStyle.DropDownList;
            TaskStatusEdit.Width = 200;

            tableLayout.Dock = DockStyle.Fill;
            // The first two columns size to the label and the combo box, the third takes all spare
            // width, and the fourth sizes to whatever is placed in it.
            tableLayout.ColumnCount = 4;
            tableLayout.RowCount = 2;
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            // The filter row is only as tall as its content, and the second row gets all remaining
            // height.
            tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            Label status = new Label();
            status.Text = "Show:";
            status.AutoSize = true;
            status.Anchor = AnchorStyles.Left;
            tableLayout.Controls.Add(status, 0, 0);
            tableLayout.Controls.Add(TaskStatusEdit, 1, 0);
            Controls.Add(tableLayout);
        }
    }
}
