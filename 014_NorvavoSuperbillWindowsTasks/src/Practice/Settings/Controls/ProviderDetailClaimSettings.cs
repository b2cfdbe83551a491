/*
 * Builds a claim-settings panel for a provider: a four-column table of NPI and tax ID billing
 * choices, read-only value boxes, override checkboxes with their editors, pay-to address fields,
 * and a bottom panel for the overrides list. The constructor runs the designer layout first and
 * then fills both billing combo boxes with ComboEntry items. It then places an explanatory label
 * and the overrides list inside GridPanel. ComboEntry supplies the Code and Name properties that
 * the combo boxes bind to.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class ProviderDetailClaimSettings : UserControl
    {

        #region Controls & Designer Declarations

        /// <summary>
        /// Must match the ComboEntry.Name property, because data binding finds the display text by
        /// property name.
        /// </summary>
        private const string NAME = "Name";

        private IContainer components;

        private Label TaxIDLabel;
        private Label NPILabel;
        private Label IndividualNPILabel;

        public UI.Controls.AutoCompleteComboBox TaxIDEdit;

        internal CheckBox OverrideGroupNPICheck;
        internal TextBox GroupNPIOverrideEditor;
        internal TextBox GroupNPIDisplayEditor;
        internal Label GroupNPILabel;

        internal MaskedTextBox EINOverrideEditor;
        internal Label TaxIDValueLabel;
        internal MaskedTextBox TaxIDViewEdit;
        internal CheckBox OverrideEINCheck;

        internal UI.Controls.AutoCompleteComboBox NPIEdit;
        internal TextBox IndividualNPIROEdit;
        protected internal Panel GridPanel;
        private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription sepOverride;
        protected internal TableLayoutPanel tableLayoutPanel1;
        protected internal CheckBox EnableGlobalPayToAddress;
        protected internal TextBox GlobalPayToAddressName;
        protected internal Norvavo.Windows.Forms.AutoAddressControl GlobalPayToAddress;
        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor body adds it
        /// to GridPanel.
        /// </summary>
        protected internal Norvavo.Superbill.Windows.UI.Controls.ListDetailControl OverridesListControl = new Norvavo.Superbill.Windows.UI.Controls.ListDetailControl("Overrides");
        protected internal Label PayToNameLabel;

        #endregion

        public ProviderDetailClaimSettings()
        {
            // Must run first, because InitComboboxes and the GridPanel additions use controls that
            // this call creates.
            InitializeComponent();
            InitComboboxes();
            Label OverridesLabelControl = new Label();
            OverridesLabelControl.Text = "Use the list below to override your general claims settings as required for specific insurance companies.";
            OverridesLabelControl.Location = new Point(5, 5);
            OverridesLabelControl.AutoSize = true;
            OverridesListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            GridPanel.Controls.Add(OverridesLabelControl);
            GridPanel.Controls.Add(OverridesListControl);
           
        }


        /// <summary>
        /// The designer sets ValueMember to "Code", so SelectedValue returns the chosen entry's
        /// code; choosing "Bill with SSN" gives 2.
        /// </summary>
        private void InitComboboxes()
        {
            List<ComboEntry> lstTaxIDBillMethods = new List<ComboEntry>();
            lstTaxIDBillMethods.Add(new ComboEntry(1, "Bill with EIN"));
            lstTaxIDBillMethods.Add(new ComboEntry(2, "Bill with SSN"));
            this.TaxIDEdit.DataSource = lstTaxIDBillMethods;
            this.TaxIDEdit.DisplayMember = NAME;

            List<ComboEntry> lstNPIBillMethods = new List<ComboEntry>();
            lstNPIBillMethods.Add(new ComboEntry(1, "Bill with Group and Individual NPI"));
            lstNPIBillMethods.Add(new ComboEntry(2, "Bill with Individual NPI Only"));
            this.NPIEdit.DataSource = lstNPIBillMethods;
            this.NPIEdit.DisplayMember = NAME;
        }

        private void ProviderDetailClaimSettings_Resize(object sender, System.EventArgs e)
        {

        }

        private void tableLayoutPanel1_Resize(object sender, System.EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check keeps disposal from
            // failing on it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed 120-pixel label columns alternate with two editor columns that share the leftover
        /// width 50/50. The masked tax ID boxes exclude prompts and literals, so an entry of
        /// 12-3456789 reads back as 123456789.
        /// </summary>
        private void InitializeComponent()
        {
            this.TaxIDLabel = new System.Windows.Forms.Label();
            this.TaxIDEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.TaxIDViewEdit = new System.Windows.Forms.MaskedTextBox();
            this.NPILabel = new System.Windows.Forms.Label();
            this.NPIEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.GroupNPIDisplayEditor = new System.Windows.Forms.TextBox();
            this.IndividualNPIROEdit = new System.Windows.Forms.TextBox();
            this.GroupNPILabel = new System.Windows.Forms.Label();
            this.IndividualNPILabel = new System.Windows.Forms.Label();
            GridPanel = new System.Windows.Forms.Panel();
            this.OverrideGroupNPICheck = new System.Windows.Forms.CheckBox();
            this.GroupNPIOverrideEditor = new System.Windows.Forms.TextBox();
            this.OverrideEINCheck = new System.Windows.Forms.CheckBox();
            this.EINOverrideEditor = new System.Windows.Forms.MaskedTextBox();
            this.TaxIDValueLabel = new System.Windows.Forms.Label();
            this.sepOverride = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.EnableGlobalPayToAddress = new System.Windows.Forms.CheckBox();
            this.PayToNameLabel = new System.Windows.Forms.Label();
            this.GlobalPayToAddressName = new System.Windows.Forms.TextBox();
            this.GlobalPayToAddress = new Norvavo.Windows.Forms.AutoAddressControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // TaxIDLabel
            //
            this.TaxIDLabel.AutoSize = true;
            this.TaxIDLabel.Location = new System.Drawing.Point(5, 54);
            this.TaxIDLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.TaxIDLabel.Name = "TaxIDLabel";
            this.TaxIDLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.TaxIDLabel.Size = new System.Drawing.Size(42, 19);
            this.TaxIDLabel.TabIndex = 7;
            this.TaxIDLabel.Text = "Tax ID:";
            //
            // TaxIDEdit
            //
            this.TaxIDEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TaxIDEdit.DisplayMember = NAME;
            this.TaxIDEdit.FormattingEnabled = true;
            this.TaxIDEdit.Location = new System.Drawing.Point(123, 56);
            this.TaxIDEdit.Margin = new System.Windows.Forms.Padding(3, 2, 5, 3);
            this.TaxIDEdit.Name = "TaxIDEdit";
            this.TaxIDEdit.Size = new System.Drawing.Size(191, 21);
            this.TaxIDEdit.TabIndex = 4;
            this.TaxIDEdit.ValueMember = "Code";
            //
            // TaxIDViewEdit
            //
            this.TaxIDViewEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TaxIDViewEdit.Location = new System.Drawing.Point(442, 56);
            this.TaxIDViewEdit.Margin = new System.Windows.Forms.Padding(3, 2, 5, 3);
            this.TaxIDViewEdit.Mask = "00-0000000";
            this.TaxIDViewEdit.Name = "TaxIDViewEdit";
            this.TaxIDViewEdit.ReadOnly = true;
            this.TaxIDViewEdit.ResetOnSpace = false;
            this.TaxIDViewEdit.Size = new System.Drawing.Size(191, 20);
            this.TaxIDViewEdit.TabIndex = 13;
            this.TaxIDViewEdit.TabStop = false;
            this.TaxIDViewEdit.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            //
            // NPILabel
            //
            this.NPILabel.AutoSize = true;
            this.NPILabel.Location = new System.Drawing.Point(5, 0);
            this.NPILabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.NPILabel.Name = "NPILabel";
            this.NPILabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.NPILabel.Size = new System.Drawing.Size(28, 19);
            this.NPILabel.TabIndex = 0;
            this.NPILabel.Text = "NPI:";
            //
            // NPIEdit
            //
            this.NPIEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.NPIEdit.DisplayMember = NAME;
            this.NPIEdit.FormattingEnabled = true;
            this.NPIEdit.Location = new System.Drawing.Point(123, 5);
            this.NPIEdit.Margin = new System.Windows.Forms.Padding(3, 5, 5, 3);
            this.NPIEdit.Name = "NPIEdit";
            this.NPIEdit.Size = new System.Drawing.Size(191, 21);
            this.NPIEdit.TabIndex = 1;
            this.NPIEdit.ValueMember = "Code";
            //
            // GroupNPIDisplayEditor
            //
            this.GroupNPIDisplayEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupNPIDisplayEditor.Location = new System.Drawing.Point(442, 31);
            this.GroupNPIDisplayEditor.Margin = new System.Windows.Forms.Padding(3, 2, 5, 3);
            this.GroupNPIDisplayEditor.Name = "GroupNPIDisplayEditor";
            this.GroupNPIDisplayEditor.ReadOnly = true;
            this.GroupNPIDisplayEditor.Size = new System.Drawing.Size(191, 20);
            this.GroupNPIDisplayEditor.TabIndex = 11;
            this.GroupNPIDisplayEditor.TabStop = false;
            //
            // IndividualNPIROEdit
            //
            this.IndividualNPIROEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.IndividualNPIROEdit.Location = new System.Drawing.Point(442, 5);
            this.IndividualNPIROEdit.Margin = new System.Windows.Forms.Padding(3, 5, 5, 3);
            this.IndividualNPIROEdit.Name = "IndividualNPIROEdit";
            this.IndividualNPIROEdit.ReadOnly = true;
            this.IndividualNPIROEdit.Size = new System.Drawing.Size(191, 20);
            this.IndividualNPIROEdit.TabIndex = 9;
            this.IndividualNPIROEdit.TabStop = false;
            //
            // GroupNPILabel
            //
            this.GroupNPILabel.AutoSize = true;
            this.GroupNPILabel.Location = new System.Drawing.Point(324, 29);
            this.GroupNPILabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.GroupNPILabel.Name = "GroupNPILabel";
            this.GroupNPILabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.GroupNPILabel.Size = new System.Drawing.Size(60, 19);
            this.GroupNPILabel.TabIndex = 10;
            this.GroupNPILabel.Text = "Group NPI:";
            //
            // IndividualNPILabel
            //
            this.IndividualNPILabel.AutoSize = true;
            this.IndividualNPILabel.Location = new System.Drawing.Point(324, 0);
            this.IndividualNPILabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.IndividualNPILabel.Name = "IndividualNPILabel";
            this.IndividualNPILabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.IndividualNPILabel.Size = new System.Drawing.Size(76, 19);
            this.IndividualNPILabel.TabIndex = 8;
            this.IndividualNPILabel.Text = "Individual NPI:";
            //
            // GridPanel
            //
            this.tableLayoutPanel1.SetColumnSpan(GridPanel, 4);
            GridPanel.Dock = DockStyle.Fill;
            GridPanel.Location = new System.Drawing.Point(0, 213);
            GridPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 5);
            GridPanel.Name = "GridPanel";
            GridPanel.Size = new System.Drawing.Size(638, 339);
            GridPanel.TabIndex = 15;
            //
            // OverrideGroupNPICheck
            //
            this.OverrideGroupNPICheck.AutoSize = true;
            this.OverrideGroupNPICheck.Location = new System.Drawing.Point(123, 31);
            this.OverrideGroupNPICheck.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.OverrideGroupNPICheck.Name = "OverrideGroupNPICheck";
            this.OverrideGroupNPICheck.Size = new System.Drawing.Size(125, 17);
            this.OverrideGroupNPICheck.TabIndex = 2;
            this.OverrideGroupNPICheck.Text = "Override Group NPI?";
            this.OverrideGroupNPICheck.UseVisualStyleBackColor = true;
            //
            // GroupNPIOverrideEditor
            //
            this.GroupNPIOverrideEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupNPIOverrideEditor.Location = new System.Drawing.Point(322, 82);
            this.GroupNPIOverrideEditor.Margin = new System.Windows.Forms.Padding(3, 2, 5, 3);
            this.GroupNPIOverrideEditor.MaxLength = 10;
            this.GroupNPIOverrideEditor.Name = "GroupNPIOverrideEditor";
            this.GroupNPIOverrideEditor.Size = new System.Drawing.Size(112, 20);
            this.GroupNPIOverrideEditor.TabIndex = 3;
            this.GroupNPIOverrideEditor.Visible = false;
            //
            // OverrideEINCheck
            //
            this.OverrideEINCheck.AutoSize = true;
            this.OverrideEINCheck.Location = new System.Drawing.Point(123, 82);
            this.OverrideEINCheck.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.OverrideEINCheck.Name = "OverrideEINCheck";
            this.OverrideEINCheck.Size = new System.Drawing.Size(93, 17);
            this.OverrideEINCheck.TabIndex = 5;
            this.OverrideEINCheck.Text = "Override EIN?";
            this.OverrideEINCheck.UseVisualStyleBackColor = true;
            //
            // EINOverrideEditor
            //
            this.EINOverrideEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.EINOverrideEditor.Location = new System.Drawing.Point(442, 82);
            this.EINOverrideEditor.Margin = new System.Windows.Forms.Padding(3, 2, 5, 3);
            this.EINOverrideEditor.Mask = "00-0000000";
            this.EINOverrideEditor.Name = "EINOverrideEditor";
            this.EINOverrideEditor.ResetOnSpace = false;
            this.EINOverrideEditor.Size = new System.Drawing.Size(191, 20);
            this.EINOverrideEditor.TabIndex = 6;
            this.EINOverrideEditor.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            this.EINOverrideEditor.Visible = false;
            //
            // TaxIDValueLabel
            //
            this.TaxIDValueLabel.AutoSize = true;
            this.TaxIDValueLabel.Location = new System.Drawing.Point(324, 54);
            this.TaxIDValueLabel.Margin = new System.Windows.Forms.Padding(5, 0, 3, 0);
            this.TaxIDValueLabel.Name = "TaxIDValueLabel";
            this.TaxIDValueLabel.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.TaxIDValueLabel.Size = new System.Drawing.Size(71, 19);
            this.TaxIDValueLabel.TabIndex = 12;
            this.TaxIDValueLabel.Text = "EIN Override:";
            //
            // sepOverride
            //
            this.tableLayoutPanel1.SetColumnSpan(this.sepOverride, 4);
            this.sepOverride.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.sepOverride.DescriptionText = "Override Claim Settings";
            this.sepOverride.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sepOverride.FlushLeft = true;
            this.sepOverride.Location = new System.Drawing.Point(3, 194);
            this.sepOverride.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.sepOverride.Name = "sepOverride";
            this.sepOverride.Size = new System.Drawing.Size(632, 16);
            this.sepOverride.TabIndex = 14;
            this.sepOverride.TabStop = false;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.IndividualNPIROEdit, 3, 0);
            this.tableLayoutPanel1.Controls.Add(GridPanel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.sepOverride, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.TaxIDEdit, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.IndividualNPILabel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.GroupNPIDisplayEditor, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.TaxIDViewEdit, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.EINOverrideEditor, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.NPIEdit, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.NPILabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.OverrideGroupNPICheck, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.TaxIDValueLabel, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.GroupNPILabel, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.OverrideEINCheck, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.TaxIDLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.GroupNPIOverrideEditor, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.EnableGlobalPayToAddress, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.PayToNameLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.GlobalPayToAddressName, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.GlobalPayToAddress, 2, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(638, 471);
            this.tableLayoutPanel1.TabIndex = 0;
            this.tableLayoutPanel1.Resize += new System.EventHandler(this.tableLayoutPanel1_Resize);
            // 
            // EnableGlobalPayToAddress
            // 
            this.EnableGlobalPayToAddress.AutoSize = true;
            this.EnableGlobalPayToAddress.Location = new System.Drawing.Point(123, 108);
            this.EnableGlobalPayToAddress.Name = "EnableGlobalPayToAddress";
            this.EnableGlobalPayToAddress.Size = new System.Drawing.Size(137, 17);
            this.EnableGlobalPayToAddress.TabIndex = 16;
            this.EnableGlobalPayToAddress.Text = "Enable Pay-To Address For Professional Claims";
            this.EnableGlobalPayToAddress.UseVisualStyleBackColor = true;
            // 
            // PayToNameLabel
            // 
            this.PayToNameLabel.AutoSize = true;
            this.PayToNameLabel.Location = new System.Drawing.Point(3, 128);
            this.PayToNameLabel.Name = "PayToNameLabel";
            this.PayToNameLabel.Size = new System.Drawing.Size(38, 13);
            this.PayToNameLabel.TabIndex = 17;
            this.PayToNameLabel.Text = "Name:";
            this.PayToNameLabel.Visible = false;
            // 
            // GlobalPayToAddressName
            // 
            this.GlobalPayToAddressName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GlobalPayToAddressName.Location = new System.Drawing.Point(123, 131);
            this.GlobalPayToAddressName.Name = "GlobalPayToAddressName";
            this.GlobalPayToAddressName.Size = new System.Drawing.Size(193, 20);
            this.GlobalPayToAddressName.TabIndex = 18;
            this.GlobalPayToAddressName.Visible = false;
            // 
            // GlobalPayToAddress
            // 
            this.GlobalPayToAddress.AddressButtonText = "Address:";
            this.GlobalPayToAddress.AddressButtonTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.GlobalPayToAddress.AddressButtonWidth = 72;
            this.GlobalPayToAddress.AddressCity = "";
            this.GlobalPayToAddress.AddressCountry = "";
            this.GlobalPayToAddress.AddressLine1MaxLength = -1;
            this.GlobalPayToAddress.AddressLine2MaxLength = -1;
            this.GlobalPayToAddress.AddressState = "";
            this.GlobalPayToAddress.AddressStreetLine1 = "";
            this.GlobalPayToAddress.AddressStreetLine2 = "";
            this.GlobalPayToAddress.AddressText = "";
            this.GlobalPayToAddress.AddressZipCode = "";
            this.GlobalPayToAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GlobalPayToAddress.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GlobalPayToAddress.CityMaxLength = -1;
            this.tableLayoutPanel1.SetColumnSpan(this.GlobalPayToAddress, 2);
            this.GlobalPayToAddress.CountryDataSource = null;
            this.GlobalPayToAddress.CountryDisplayMember = "";
            this.GlobalPayToAddress.CountryMaxLength = -1;
            this.GlobalPayToAddress.CountryValueMember = "";
            this.GlobalPayToAddress.ImageShown = false;
            this.GlobalPayToAddress.Location = new System.Drawing.Point(322, 131);
            this.GlobalPayToAddress.Name = "GlobalPayToAddress";
            this.GlobalPayToAddress.ReadOnly = false;
            this.GlobalPayToAddress.Size = new System.Drawing.Size(313, 57);
            this.GlobalPayToAddress.StateMaxLength = -1;
            this.GlobalPayToAddress.TabIndex = 19;
            this.GlobalPayToAddress.ValidateZipPlus4 = false;
            this.GlobalPayToAddress.Visible = false;
            this.GlobalPayToAddress.ZipCodeMaxLength = -1;
            // 
            // ProviderDetailClaimSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ProviderDetailClaimSettings";
            this.Size = new System.Drawing.Size(638, 471);
            this.Resize += new System.EventHandler(this.ProviderDetailClaimSettings_Resize);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }



    /// <summary>
    /// Code and Name must be public properties rather than fields, because WinForms list binding
    /// reads them through property descriptors.
    /// </summary>
    class ComboEntry
    {
        private int _code;
        private string _name;

        public ComboEntry(int code, string name)
        {
            Code = code;
            Name = name;
        }

        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }


}
