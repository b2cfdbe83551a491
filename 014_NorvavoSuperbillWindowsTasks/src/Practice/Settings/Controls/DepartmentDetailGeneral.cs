using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Name and description editors that DepartmentDetailControl binds to one department row.
    /// </summary>
    public class DepartmentDetailGeneral : UserControl
    {
        public TextBox DepartmentName = new TextBox { MaxLength = 128 };
        public TextBox Description = FieldTable.Notes();

        public DepartmentDetailGeneral()
        {
            var table = new FieldTable();
            table.Add("Department:", DepartmentName);
            table.Add("Description:", Description);
            Controls.Add(table);
        }
    }
}
