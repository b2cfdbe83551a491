using System.Data;
using System.Windows.Forms;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    /// <summary>
    /// General tab of the insurance company detail and merge controls: name, address, contact,
    /// program, default adjustment and billing flag, and the list maintenance fields (review
    /// status and creating practice) that only list maintainers see.
    /// </summary>
    public class InsuranceCompanyDetailGeneral : UserControl
    {
        public TextBox NameBox = new TextBox { MaxLength = 128 };
        public AutoAddressControl AddressControl = new AutoAddressControl();
        public FullNameControl ContactName = new FullNameControl();
        public TextBox ContactPhone = new TextBox();
        public TextBox ContactPhoneExt = FieldTable.Extension();
        public TextBox ContactFax = new TextBox();
        public TextBox ContactFaxExt = FieldTable.Extension();
        public ComboBox InsuranceProgramComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox edtDefaultAdjustment = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public CheckBox AutoBillSecondaryInsurance = new CheckBox { Text = "Automatically bill secondary insurance", AutoSize = true };
        public TextBox NotesBox = FieldTable.Notes();
        public ComboBox ReviewCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        public Label CreatedBy = new Label { AutoSize = true };

        private readonly Label _defaultAdjustmentLabel;
        private readonly Label _reviewLabel;
        private readonly Label _createdByLabel;

        public InsuranceCompanyDetailGeneral()
        {
            var table = new FieldTable();
            table.Add("Name:", NameBox);
            table.AddWide(AddressControl);
            table.Add("Contact:", ContactName);
            table.Add("Phone:", ContactPhone, ContactPhoneExt);
            table.Add("Fax:", ContactFax, ContactFaxExt);
            table.Add("Insurance program:", InsuranceProgramComboBox);
            _defaultAdjustmentLabel = table.Add("Default adjustment:", edtDefaultAdjustment);
            table.Add("Billing:", AutoBillSecondaryInsurance);
            table.Add("Notes:", NotesBox);
            _reviewLabel = table.Add("Review status:", ReviewCombo);
            _createdByLabel = table.Add("Created by:", CreatedBy);
            AutoScroll = true;
            Controls.Add(table);
        }

        /// <summary>
        /// Shows or hides the default adjustment editor and its caption.
        /// </summary>
        public bool DefailtAdjustmentVisible
        {
            set { edtDefaultAdjustment.Visible = _defaultAdjustmentLabel.Visible = value; }
        }

        /// <summary>
        /// Shows or hides the list maintenance fields: review status and creating practice.
        /// </summary>
        public bool ShowListMaintenance
        {
            set { ReviewCombo.Visible = _reviewLabel.Visible = CreatedBy.Visible = _createdByLabel.Visible = value; }
        }

        /// <summary>
        /// Fills the program list from the first table of the set: the code is stored and the
        /// program name shown.
        /// </summary>
        public DataSet dsInsuraceProgram
        {
            set
            {
                InsuranceProgramComboBox.DisplayMember = "ProgramName";
                InsuranceProgramComboBox.ValueMember = "InsuranceProgramCode";
                InsuranceProgramComboBox.DataSource = value.Tables[0];
            }
        }

        public void SetFocusToInsuranceCompanyName()
        {
            NameBox.Focus();
        }
    }
}
