/*
 * Lays out further claim fields in a two-column field table and lets callers show or hide the drug
 * code rows. The editors are public fields that other code reads and fills directly. The only
 * state kept is the two row labels needed for hiding.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Details tab of ClaimDetailControl: place of service, further modifiers, payer tracking,
    /// EDI service note, referring provider number, local use data, the non-electronic override
    /// and the drug (NDC) fields that ChangeVisibilityNdc shows or hides.
    /// </summary>
    public class ClaimDetailOther : UserControl
    {
        public AutoCompleteComboBox PlaceOfServiceCombobox = new AutoCompleteComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public AutoCompleteComboBox Modifier3Combobox = new AutoCompleteComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public AutoCompleteComboBox Modifier4Combobox = new AutoCompleteComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox PayerTrackingNumber = new TextBox();
        public AutoCompleteComboBox EDIServiceNoteType = new AutoCompleteComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// The service note is capped at 80 characters.
        /// </summary>
        public TextBox EDIServiceNote = new TextBox { MaxLength = 80 };
        public TextBox ReferringPhysicianID = new TextBox();
        public TextBox LocalUseData = new TextBox();
        public CheckBox NonElectronicOverride = new CheckBox { Text = "Do not send this claim electronically", AutoSize = true };
        /// <summary>
        /// The drug code box takes at most 11 characters; the units box is free text with no
        /// numeric check here.
        /// </summary>
        public TextBox NdcTxt = new TextBox { MaxLength = 11 };
        public TextBox NdcUnitCountTxt = new TextBox { Width = 80 };
        public AutoCompleteComboBox NdcUnitOfMeasureComboBox = new AutoCompleteComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        private readonly Label _ndcLabel;
        private readonly Label _ndcUnitsLabel;

        public ClaimDetailOther()
        {
            var table = new FieldTable(2);
            table.Add("Place of service:", PlaceOfServiceCombobox);
            table.Add("Payer tracking #:", PayerTrackingNumber);
            table.Add("Modifier 3:", Modifier3Combobox);
            table.Add("Modifier 4:", Modifier4Combobox);
            table.Add("Service note type:", EDIServiceNoteType);
            table.Add("Service note:", EDIServiceNote);
            table.Add("Referring provider ID:", ReferringPhysicianID);
            table.Add("Local use:", LocalUseData);
            // FieldTable.Add returns the row's label; keeping the two NDC labels lets
            // ChangeVisibilityNdc hide the whole row, caption included.
            _ndcLabel = table.Add("NDC:", NdcTxt);
            // This row holds two editors: the unit count and its unit of measure.
            _ndcUnitsLabel = table.Add("NDC units:", NdcUnitCountTxt, NdcUnitOfMeasureComboBox);
            table.AddWide(NonElectronicOverride);
            Controls.Add(table);
            Height = 200;
        }

        /// <summary>
        /// Shows the drug fields only while the NDC feature is on.
        /// </summary>
        public void ChangeVisibilityNdc(bool visible)
        {
            // Label and editors are hidden together, so no caption is left without its field;
            // hiding does not clear the values already entered.
            _ndcLabel.Visible = NdcTxt.Visible = visible;
            _ndcUnitsLabel.Visible = NdcUnitCountTxt.Visible = NdcUnitOfMeasureComboBox.Visible = visible;
        }
    }
}
