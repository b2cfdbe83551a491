/*
 * Builds a read-mostly panel for a mobile-captured encounter: labelled patient, provider, location
 * and date fields in a FieldTable, a procedure list, and an editable practice-notes box. The
 * constructor only sets up layout and columns. Outside code fills and reads the public fields.
 */
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// General tab of MobileEncounterDetailControl: the encounter as captured on the mobile
    /// device (patient, provider, dates, location), its procedures in lvProc, and the practice
    /// notes.
    /// </summary>
    public class MobileEncounterDetailGeneral : UserControl
    {
        public LinkEditDeletable Patient = new LinkEditDeletable { Width = 250 };
        public Button PatientBtn = new Button { Text = "Patient...", AutoSize = true };
        public Label SSN = new Label { AutoSize = true };
        public Label Doctor = new Label { AutoSize = true };
        public Label DateOfService = new Label { AutoSize = true };
        public Label DateCreated = new Label { AutoSize = true };
        public Label DateSync = new Label { AutoSize = true };
        public Label ServiceLocation = new Label { AutoSize = true };
        public ListView lvProc = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
        public TextBox txtPracticeNotes = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 60, Dock = DockStyle.Bottom };

        public MobileEncounterDetailGeneral()
        {
            // Items added to lvProc must supply subitems in this column order: procedure, units,
            // charges, modifiers, diagnoses.
            lvProc.Columns.Add("Procedure", 250);
            lvProc.Columns.Add("Units", 60, HorizontalAlignment.Right);
            lvProc.Columns.Add("Charges", 80, HorizontalAlignment.Right);
            lvProc.Columns.Add("Modifiers", 100);
            lvProc.Columns.Add("Diagnoses", 150);

            var table = new FieldTable(2);
            // The patient row holds two controls, the link editor and its button.
            table.Add("Patient:", Patient, PatientBtn);
            table.Add("SSN:", SSN);
            table.Add("Provider:", Doctor);
            table.Add("Service location:", ServiceLocation);
            table.Add("Date of service:", DateOfService);
            table.Add("Created:", DateCreated);
            table.Add("Synchronized:", DateSync);

            // WinForms docks controls from the last added to the first. So lvProc, added first,
            // fills whatever space the bottom-docked notes box and its label leave.
            Controls.Add(lvProc);
            Controls.Add(new Label { Text = "Practice notes:", Dock = DockStyle.Bottom, AutoSize = true });
            Controls.Add(txtPracticeNotes);
            Controls.Add(table);
        }
    }
}
