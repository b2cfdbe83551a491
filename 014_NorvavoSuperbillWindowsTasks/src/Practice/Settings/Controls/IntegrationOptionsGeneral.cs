/*
 * Builds two captioned field tables. The account link table carries its encounter option and
 * notes. The HL7 lab interface table sits inside pnlQuestIntegration, so the whole lab section can
 * be hidden through that one panel. The fields are public, and nothing here fills the partner
 * list, binds values or wires events.
 */
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Editors that IntegrationOptionsControl binds to the practice's integration row: the linked
    /// Practice Fusion account, and in pnlQuestIntegration the HL7 lab interface settings.
    /// </summary>
    public class IntegrationOptionsGeneral : UserControl
    {
        public LinkEditDeletable PracticeFusionAccountName = new LinkEditDeletable { Width = 250 };
        public Button PracticeFusionAccountButton = new Button { Text = "Practice Fusion Account...", AutoSize = true };
        public CheckBox AutoPopulateG8Code = new CheckBox { Text = "Automatically add the G8 code to encounters", AutoSize = true };
        public TextBox Notes = FieldTable.Notes();

        /// <summary>
        /// Docked top and sized to its table. Setting its Visible hides or shows every lab row
        /// together.
        /// </summary>
        public Panel pnlQuestIntegration = new Panel { Dock = DockStyle.Top, AutoSize = true };
        /// <summary>
        /// A single check. The other HL7 editors stay enabled whatever its state.
        /// </summary>
        public CheckBox HL7Active = new CheckBox { Text = "Active", AutoSize = true };
        public ComboBox HL7PartnerID = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox HL7PartnerAppName = new TextBox();
        public TextBox HL7PartnerFacilityName = new TextBox();
        public TextBox HL7NorvavoAppName = new TextBox();
        public TextBox HL7NorvavoAppFacility = new TextBox();
        /// <summary>
        /// The practice identifier is shown as a label, so it can be displayed but not edited here.
        /// </summary>
        public Label LabelNorvavoPracticeIdValue = new Label { AutoSize = true };

        public IntegrationOptionsGeneral()
        {
            var lab = new FieldTable();
            // A plain label, not a separator, serves as the section heading, and it has no caption
            // cell.
            lab.AddWide(new Label { Text = "Lab Interface (HL7)", AutoSize = true });
            lab.Add("Interface:", HL7Active);
            lab.Add("Partner:", HL7PartnerID);
            lab.Add("Partner application:", HL7PartnerAppName);
            lab.Add("Partner facility:", HL7PartnerFacilityName);
            lab.Add("Norvavo application:", HL7NorvavoAppName);
            lab.Add("Norvavo facility:", HL7NorvavoAppFacility);
            lab.Add("Practice identifier:", LabelNorvavoPracticeIdValue);
            pnlQuestIntegration.Controls.Add(lab);

            var fusion = new FieldTable();
            fusion.AddWide(new Label { Text = "Practice Fusion", AutoSize = true });
            // The account name link editor and its button share one row, as on the other settings
            // tabs.
            fusion.Add("Account:", PracticeFusionAccountName, PracticeFusionAccountButton);
            fusion.Add("Encounters:", AutoPopulateG8Code);
            fusion.Add("Notes:", Notes);

            // Top-docked controls stack in reverse order of adding, so the lab panel sits below.
            Controls.Add(pnlQuestIntegration);
            Controls.Add(fusion);
        }
    }
}
