/*
 * Lays out the merchant account editors as one field table, top to bottom. It starts with the
 * shared login, then the card-present and card-not-present IDs under plain heading labels. The
 * patient payment choice and the portal rows follow. The portal labels and separator are public
 * fields, so each label can be hidden together with its box. The other captions are strings passed
 * to Add and cannot be reached afterwards. Nothing here binds, checks or saves values.
 */
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Merchant account editors that PracticeMerchantControl binds: the card-present and
    /// card-not-present accounts, the patient payment service, and the portal account that is
    /// shown only for in-office and online payments.
    /// </summary>
    public class PracticeMerchantGeneral : UserControl
    {
        public TextBox UserIDEdit = new TextBox();
        /// <summary>
        /// Typed characters are drawn as the system password character. Text still returns the
        /// plain password to code that reads it.
        /// </summary>
        public TextBox PasswordEdit = new TextBox { UseSystemPasswordChar = true };
        public TextBox CPMerchantIDEdit = new TextBox();
        public TextBox CPStoreIDEdit = new TextBox();
        public TextBox CPTerminalIDEdit = new TextBox();
        public TextBox CNPMerchantIDEdit = new TextBox();
        public TextBox CNPStoreIDEdit = new TextBox();
        public TextBox CNPTerminalIDEdit = new TextBox();
        /// <summary>
        /// Pick-only, with items supplied from outside this class.
        /// </summary>
        public ComboBox PatientPaymentsComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public SeparatorDescription PortalInformationSeparator = new SeparatorDescription { DescriptionText = "Portal information" };
        public Label AliasLabel = new Label { Text = "Portal alias:" };
        public TextBox PAliasEdit = new TextBox();
        public Label MerchantLabel = new Label { Text = "Merchant ID:" };
        public TextBox PMerchantIDEdit = new TextBox();
        public Label StoreLabel = new Label { Text = "Store ID:" };
        public TextBox PStoreIDEdit = new TextBox();
        public Label TerminalLabel = new Label { Text = "Terminal ID:" };
        public TextBox PTerminalIDEdit = new TextBox();
        public Label PClientIDLabel = new Label { Text = "Client ID:" };
        public TextBox PClientIDEdit = new TextBox();

        public PracticeMerchantGeneral()
        {
            // Fill docking makes the control take its parent's whole client area.
            Dock = DockStyle.Fill;
            var table = new FieldTable();
            table.Add("User ID:", UserIDEdit);
            table.Add("Password:", PasswordEdit);
            // Headings are plain labels with no field, so they cannot be hidden later, unlike the
            // portal separator.
            table.AddWide(new Label { Text = "Card present", AutoSize = true });
            table.Add("Merchant ID:", CPMerchantIDEdit);
            table.Add("Store ID:", CPStoreIDEdit);
            table.Add("Terminal ID:", CPTerminalIDEdit);
            table.AddWide(new Label { Text = "Card not present", AutoSize = true });
            table.Add("Merchant ID:", CNPMerchantIDEdit);
            table.Add("Store ID:", CNPStoreIDEdit);
            table.Add("Terminal ID:", CNPTerminalIDEdit);
            table.Add("Patient payments:", PatientPaymentsComboBox);
            table.AddWide(PortalInformationSeparator);
            // Each portal row passes its label field instead of a caption string, which keeps
            // label and box reachable as a pair.
            table.Add(AliasLabel, PAliasEdit);
            table.Add(MerchantLabel, PMerchantIDEdit);
            table.Add(StoreLabel, PStoreIDEdit);
            table.Add(TerminalLabel, PTerminalIDEdit);
            table.Add(PClientIDLabel, PClientIDEdit);
            Controls.Add(table);
        }
    }
}
