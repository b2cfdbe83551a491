/*
 * Lays out labeled editors for a category's name, record type and description in a FieldTable, and
 * exposes the editors as public fields so that code outside can fill and read them.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Name, description and record type editors that CategoryDetailControl binds to one category
    /// row.
    /// </summary>
    public class CategoryDetailGeneral : UserControl
    {
        /// <summary>
        /// Typing or pasting stops at 128 characters.
        /// </summary>
        public TextBox CategoryName = new TextBox { MaxLength = 128 };
        public TextBox Description = FieldTable.Notes();
        /// <summary>
        /// DropDownList allows only a listed item to be chosen, with no free text.
        /// </summary>
        public ComboBox CategoryRecordType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public CategoryDetailGeneral()
        {
            var table = new FieldTable();
            table.Add("Name:", CategoryName);
            table.Add("Record type:", CategoryRecordType);
            table.Add("Description:", Description);
            Controls.Add(table);
        }
    }
}
