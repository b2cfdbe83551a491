using System;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// The general info section with the patient's pronouns. The free-text box takes input only
    /// for a pronoun entry whose AllowsInput is set.
    /// </summary>
    public class PatientDetailGeneralInfoDemographic : PatientDetailGeneralInfo
    {
        public ComboBox PronounsComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox PronounCustomValue = new TextBox { Enabled = false };

        public PatientDetailGeneralInfoDemographic()
        {
            LeftFields.Add("Pronouns:", PronounsComboBox, PronounCustomValue);
            PronounsComboBox.SelectedIndexChanged += (s, e) =>
            {
                var row = PronounsComboBox.SelectedItem as DataRowView;
                bool allowsInput = row != null && row.Row.Table.Columns.Contains("AllowsInput") && row["AllowsInput"] != DBNull.Value && Convert.ToBoolean(row["AllowsInput"]);
                PronounCustomValue.Enabled = allowsInput;
            };
        }
    }
}
