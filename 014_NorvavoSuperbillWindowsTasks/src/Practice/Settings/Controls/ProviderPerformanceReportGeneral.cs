using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Provider performance report settings that ProviderDetailControl binds to the provider row:
    /// whether the report is sent, its scope, frequency and delay, and extra recipients.
    /// </summary>
    public class ProviderPerformanceReportGeneral : UserControl
    {
        public CheckBox ActiveCheckbox = new CheckBox { Text = "Send the provider performance report", AutoSize = true };
        public ComboBox ScopeCombobox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox FrequencyCombobox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox DelayTextbox = new TextBox { Width = 60 };
        public TextBox textBox1 = new TextBox();

        public ProviderPerformanceReportGeneral()
        {
            var table = new FieldTable();
            table.AddWide(ActiveCheckbox);
            table.Add("Scope:", ScopeCombobox);
            table.Add("Frequency:", FrequencyCombobox);
            table.Add("Delay (days):", DelayTextbox);
            table.Add("Copy to (e-mail):", textBox1);
            Controls.Add(table);
        }
    }
}
