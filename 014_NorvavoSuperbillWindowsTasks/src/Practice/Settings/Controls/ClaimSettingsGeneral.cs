/*
 * Lays out the claim settings editors as one scrolling field table, with a hidden message panel
 * added after it. The table holds captioned rows, caption-less rows and section separators. Rows
 * are added top to bottom in display order, and a secondary control shares its main editor's row,
 * as the override check does beside the tax ID choice. Every editor, label and separator is a
 * public field created at construction. The owning control therefore fills, reads and shows or
 * hides them directly. This class sets no values and wires no events.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Editors of one claim settings row that ClaimSettingsControl binds: scope (insurance company
    /// or rendering provider, location), tax ID and NPI billing with their overrides, and the
    /// advanced section (practice name and address overrides, submitter and specialty, box 17a,
    /// 24j, 31 and 33b numbers, additional numbers, eligibility overrides) that the owner shows
    /// while ShowAdvancedSettingsCheck is checked.
    /// </summary>
    public class ClaimSettingsGeneral : UserControl
    {
        /// <summary>
        /// Docked to the top and created hidden. Nothing in this class makes it visible, so it
        /// stays out of sight until Visible is set from outside.
        /// </summary>
        public MessagePanel ValidationMessage = new MessagePanel { Dock = DockStyle.Top, Visible = false };

        public Button InsuranceCompanyButton = new Button { Text = "Insurance Company...", AutoSize = true };
        public LinkEditDeletable InsuranceCompanyEdit = new LinkEditDeletable { Width = 250 };
        /// <summary>
        /// The rendering provider caption and its value label are separate fields. Unlike rows
        /// captioned with a plain string, they can be reached later.
        /// </summary>
        public Label RenderingProviderLabel = new Label { Text = "Rendering provider:" };
        public Label RenderingProviderEdit = new Label { AutoSize = true };
        public ComboBox LocationEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public ComboBox TaxIDEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public CheckBox OverrideTaxIDCheck = new CheckBox { Text = "Override EIN?", AutoSize = true };
        public Label EINOverrideLabel = new Label { Text = "EIN Override:" };
        /// <summary>
        /// In the mask, 0 is a required digit and the dash is a literal. Input therefore takes nine
        /// digits in a two-then-seven pattern, such as 12-3456789.
        /// </summary>
        public MaskedTextBox TaxIDOverrideEdit = new MaskedTextBox { Mask = "00-0000000" };
        public ComboBox NPIModeEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public CheckBox OverrideNPICheck = new CheckBox { Text = "Override NPI?", AutoSize = true };
        public Label GroupNPIOverrideLabel = new Label { Text = "Group NPI override:" };
        /// <summary>
        /// MaxLength 10 fits the ten-digit NPI. The box does not restrict input to digits.
        /// </summary>
        public TextBox GroupNPIOverrideEdit = new TextBox { MaxLength = 10 };
        public Label IndividualNPIOverrideLabel = new Label { Text = "Individual NPI override:" };
        public TextBox IndividualNPIOverrideEdit = new TextBox { MaxLength = 10 };

        /// <summary>
        /// Only a checkbox. No code here hides or shows the advanced rows when it changes.
        /// </summary>
        public CheckBox ShowAdvancedSettingsCheck = new CheckBox { Text = "Show advanced settings", AutoSize = true };

        public SeparatorDescription PracticeSettingSeparator = new SeparatorDescription { DescriptionText = "Practice" };
        public CheckBox PracticeSettingsOverridePracticeNameCheckBox = new CheckBox { Text = "Override practice name", AutoSize = true };
        public Label PracticeSettingsNameLabel = new Label { Text = "Practice name:" };
        public TextBox PracticeSettingsNameEdit = new TextBox();
        public CheckBox PracticeSettingsOverridePracticeAddress = new CheckBox { Text = "Override practice address", AutoSize = true };
        public AutoAddressControl PracticeSettingsPracticeAddress = new AutoAddressControl();
        public CheckBox PracticeSettingsOverridePayToAddress = new CheckBox { Text = "Override pay-to address", AutoSize = true };
        public Label lblPayToName = new Label { Text = "Pay-to name:" };
        public TextBox PayToSettingsNameEdit = new TextBox();
        public AutoAddressControl PracticeSettingsPayToAddress = new AutoAddressControl();

        public SeparatorDescription sepAdvance = new SeparatorDescription { DescriptionText = "Electronic claims" };
        public Label SubmitterNumberLabel = new Label { Text = "Submitter number:" };
        public TextBox SubmitterNumberEdit = new TextBox();
        public Button SpecialtyButton = new Button { Text = "Specialty...", AutoSize = true };
        public LinkEditDeletable SpecialtyEdit = new LinkEditDeletable { Width = 250 };
        /// <summary>
        /// Each list shows only its caption until the owner sets its LookupDataSource and
        /// DataSource. An empty entry list builds no lines.
        /// </summary>
        public EDINumberList OtherProviderNumbers = new EDINumberList("Additional provider numbers");
        public EDINumberList OtherGroupNumbers = new EDINumberList("Additional group numbers");

        public SeparatorDescription separatorDescription1 = new SeparatorDescription { DescriptionText = "Paper claim numbers" };
        public Label Field17aLabel = new Label { Text = "Box 17a:" };
        /// <summary>
        /// Each paper-box row pairs a pick-only drop-down with a free-text value box. Neither box
        /// has a length limit here.
        /// </summary>
        public ComboBox Field17aEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox Field17aValueEdit = new TextBox();
        public Label Field24Label = new Label { Text = "Box 24j:" };
        public ComboBox Field24jEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox Field24jValueEdit = new TextBox();
        public Label Field31Label = new Label { Text = "Box 31:" };
        public ComboBox Field31Edit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox Field31ValueEdit = new TextBox();
        public Label Field33bLabel = new Label { Text = "Box 33b:" };
        public ComboBox Field33bEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox Field33bValueEdit = new TextBox();

        public SeparatorDescription EligibilitySeparator = new SeparatorDescription { DescriptionText = "Eligibility" };
        public CheckBox EligibilityOverrideCheckBox = new CheckBox { Text = "Override eligibility settings", AutoSize = true };
        public Label EligibilityTaxIDLabel = new Label { Text = "Eligibility tax ID:" };
        /// <summary>
        /// DropDownList style means the user can only pick from supplied items. The list is empty
        /// until something fills it.
        /// </summary>
        public ComboBox EligibilityTaxIDEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public Label EligibilityNPILabel = new Label { Text = "Eligibility NPI:" };
        public ComboBox EligibilityNPIModeEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public ClaimSettingsGeneral()
        {
            var table = new FieldTable();
            // The button follows the link editor in the same row, after the caption string.
            table.Add("Insurance company:", InsuranceCompanyEdit, InsuranceCompanyButton);
            table.Add(RenderingProviderLabel, RenderingProviderEdit);
            table.Add("Location:", LocationEdit);
            table.Add("Tax ID:", TaxIDEdit, OverrideTaxIDCheck);
            // Override rows have label fields of their own, so a caption can be reached together
            // with its editor.
            table.Add(EINOverrideLabel, TaxIDOverrideEdit);
            table.Add("NPI:", NPIModeEdit, OverrideNPICheck);
            table.Add(GroupNPIOverrideLabel, GroupNPIOverrideEdit);
            table.Add(IndividualNPIOverrideLabel, IndividualNPIOverrideEdit);
            // AddWide takes no caption, so the checkbox occupies its row without a label text.
            table.AddWide(ShowAdvancedSettingsCheck);

            table.AddWide(PracticeSettingSeparator);
            table.AddWide(PracticeSettingsOverridePracticeNameCheckBox);
            table.Add(PracticeSettingsNameLabel, PracticeSettingsNameEdit);
            table.AddWide(PracticeSettingsOverridePracticeAddress);
            table.AddWide(PracticeSettingsPracticeAddress);
            table.AddWide(PracticeSettingsOverridePayToAddress);
            table.Add(lblPayToName, PayToSettingsNameEdit);
            table.AddWide(PracticeSettingsPayToAddress);

            table.AddWide(sepAdvance);
            table.Add(SubmitterNumberLabel, SubmitterNumberEdit);
            table.Add("Specialty:", SpecialtyEdit, SpecialtyButton);
            table.AddWide(OtherProviderNumbers);
            table.AddWide(OtherGroupNumbers);

            table.AddWide(separatorDescription1);
            // Each box number row passes three controls: caption label, drop-down and value box,
            // in that order.
            table.Add(Field17aLabel, Field17aEdit, Field17aValueEdit);
            table.Add(Field24Label, Field24jEdit, Field24jValueEdit);
            table.Add(Field31Label, Field31Edit, Field31ValueEdit);
            table.Add(Field33bLabel, Field33bEdit, Field33bValueEdit);

            table.AddWide(EligibilitySeparator);
            table.AddWide(EligibilityOverrideCheckBox);
            table.Add(EligibilityTaxIDLabel, EligibilityTaxIDEdit);
            table.Add(EligibilityNPILabel, EligibilityNPIModeEdit);

            // Gives scroll bars when the table reaches past the control's client area, which the
            // advanced sections easily do.
            AutoScroll = true;
            Controls.Add(table);
            // Added last, after the table.
            Controls.Add(ValidationMessage);
        }
    }
}
