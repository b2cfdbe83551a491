/*
 * Builds the editors for one service location. Each field is a public control created with its own
 * limits, and the constructor places them in one table in reading order: identifier rows first,
 * then the address, then the institutional block on full-width and captioned rows. The owner reads
 * and writes the fields directly and decides whether the institutional rows show. The message
 * panel sits above the table and starts hidden.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Editors that ServiceLocationDetailControl binds to one service location row. The
    /// institutional section (bill type and pay-to details) is shown or hidden by the owner.
    /// </summary>
    public class ServiceLocationDetailGeneral : UserControl
    {
        /// <summary>
        /// Starts hidden, and nothing in this control shows it, so the owner turns it on when it
        /// has something to say.
        /// </summary>
        public MessagePanel MessagePanel = new MessagePanel { Dock = DockStyle.Top, Visible = false };

        public TextBox NameEdit = new TextBox();
        public TextBox BilNameBox = new TextBox();
        public AutoAddressControl AddressControl = new AutoAddressControl();
        public TextBox Phone = new TextBox();
        public TextBox PhoneExt = FieldTable.Extension();
        public TextBox FaxPhone = new TextBox();
        public TextBox FaxPhoneExt = FieldTable.Extension();
        public ComboBox PlaceOfServiceEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox timeZoneEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// This box and einEdit cap typed input at 10 characters; nothing in this control checks
        /// what is typed.
        /// </summary>
        public TextBox NPItxtBox = new TextBox { MaxLength = 10 };
        public TextBox einEdit = new TextBox { MaxLength = 10 };
        public CheckBox OverrideEINEdit = new CheckBox { Text = "Override the practice EIN", AutoSize = true };
        public ComboBox FacilityIDTypeCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox FacilityIdEdit = new TextBox();
        public TextBox CLIANumber = new TextBox();

        public SeparatorDescription InstitutionalSeparatorDescription = new SeparatorDescription { DescriptionText = "Institutional claims" };
        public Label InstitutionalDescriptionLabel = new Label { Text = "Used on institutional claims for this location.", AutoSize = true };
        /// <summary>
        /// The institutional captions are kept as public Label fields rather than passed as text,
        /// so the owner can hide each caption together with its editor.
        /// </summary>
        public Label BillTypeLabel = new Label { Text = "Bill type:" };
        public ComboBox BillTypeEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public Label PayToNameLabel = new Label { Text = "Pay-to name:" };
        public TextBox PayToNameEdit = new TextBox();
        public AutoAddressControl PayTo = new AutoAddressControl();
        public Label PayToPhoneLabel = new Label { Text = "Pay-to phone:" };
        public TextBox PayToPhone = new TextBox();
        public TextBox PayToPhoneExt = FieldTable.Extension();
        public Label PayToFaxLabel = new Label { Text = "Pay-to fax:" };
        public TextBox PayToFax = new TextBox();
        public TextBox PayToFaxExt = FieldTable.Extension();

        public ServiceLocationDetailGeneral()
        {
            var table = new FieldTable(2);
            table.Add("Name:", NameEdit);
            table.Add("Billing name:", BilNameBox);
            table.Add("Place of service:", PlaceOfServiceEdit);
            table.Add("Time zone:", timeZoneEdit);
            table.Add("Phone:", Phone, PhoneExt);
            table.Add("Fax:", FaxPhone, FaxPhoneExt);
            table.Add("NPI:", NPItxtBox);
            // The override check box shares the EIN row and sits after the box it applies to.
            table.Add("EIN:", einEdit, OverrideEINEdit);
            table.Add("Facility ID type:", FacilityIDTypeCombo);
            table.Add("Facility ID:", FacilityIdEdit);
            table.Add("CLIA number:", CLIANumber);
            table.AddWide(AddressControl);
            table.AddWide(InstitutionalSeparatorDescription);
            table.AddWide(InstitutionalDescriptionLabel);
            // This overload takes the Label object instead of a string, so the caption stays
            // reachable through BillTypeLabel and the fields like it below.
            table.Add(BillTypeLabel, BillTypeEdit);
            table.Add(PayToNameLabel, PayToNameEdit);
            table.Add(PayToPhoneLabel, PayToPhone, PayToPhoneExt);
            table.Add(PayToFaxLabel, PayToFax, PayToFaxExt);
            table.AddWide(PayTo);

            // Lets the control scroll when its host gives it less room than the table needs.
            AutoScroll = true;
            Controls.Add(table);
            // Added after the table because WinForms docks the last-added child first, so the
            // top-docked panel claims its strip before the table is laid out.
            Controls.Add(MessagePanel);
        }
    }
}
