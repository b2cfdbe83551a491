/*
 * Stacks a patient lookup row, with its button beside it, above a panel that fills the rest of the
 * control.
 */
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// Patient lookup above the panel that PatientHistoryControl fills with the history plugin.
    /// </summary>
    public class PatientHistoryGeneral : UserControl
    {
        public LookupBox Patient = new LookupBox { Width = 300 };
        public Button PatientBtn = new Button { Text = "Patient...", AutoSize = true };
        public Panel pluginPanel = new Panel { Dock = DockStyle.Fill };

        public PatientHistoryGeneral()
        {
            var table = new FieldTable();
            table.Add("Patient:", Patient, PatientBtn);
            // The fill panel is added before the table because WinForms docks the last-added
            // control first, so the top-docked table takes its height and the panel fills what is
            // left below it.
            Controls.Add(pluginPanel);
            Controls.Add(table);
        }
    }
}
