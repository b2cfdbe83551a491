/*
 * Stacks four captioned payer scenario editors in one field table. The fields are public for the
 * owner to bind, and nothing here fills the type list or saves values.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Name, type, description and statement flag editors that PayerScenarioDetailControl binds to
    /// one payer scenario row.
    /// </summary>
    public class PayerScenarioDetailGeneral : UserControl
    {
        public TextBox PayerScenarioName = new TextBox { MaxLength = 128 };
        /// <summary>
        /// Pick-only, so a type cannot be typed in. The list is empty until items are supplied.
        /// </summary>
        public ComboBox PayerScenarioType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox Description = FieldTable.Notes();
        public CheckBox StatementActive = new CheckBox { Text = "Send patient statements", AutoSize = true };

        public PayerScenarioDetailGeneral()
        {
            var table = new FieldTable();
            table.Add("Payer scenario:", PayerScenarioName);
            table.Add("Type:", PayerScenarioType);
            table.Add("Description:", Description);
            table.Add("Statements:", StatementActive);
            Controls.Add(table);
        }
    }
}
