namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    partial class InsuranceCompanyDetailPaperClaims
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Box23KCombo = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._box23K = new System.Windows.Forms.Label();
            this._hcfaLabel = new System.Windows.Forms.Label();
            this._insuredFormatsLabel = new System.Windows.Forms.Label();
            this.InsuredFormatsCombo = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._drIndLabel = new System.Windows.Forms.Label();
            this.DrIndCombo = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._drGrpLabel = new System.Windows.Forms.Label();
            this.DrGrpCombo = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.separatorPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.InstitutionalClaimPanel = new System.Windows.Forms.Panel();
            this.PrimaryInstitutionalBillingFormComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PrimaryInstitutionalBillingFormLabel = new System.Windows.Forms.Label();
            this.InstitutionalClaimSectionLabel = new System.Windows.Forms.Label();
            this.InstitutionalSeparatorPanel = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.Box24GCombo = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.UseFacilityIDCheckbox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.RefProviderCombo = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.SecondaryBillingFormLabel = new System.Windows.Forms.Label();
            this.SecondaryBillingForm = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PrimaryBillingForm = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PrimaryBillingFormLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.InstitutionalClaimPanel.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // Box23KCombo
            // 
            this.Box23KCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Box23KCombo.Location = new System.Drawing.Point(155, 213);
            this.Box23KCombo.Name = "Box23KCombo";
            this.Box23KCombo.Size = new System.Drawing.Size(213, 21);
            this.Box23KCombo.TabIndex = 9;
            // 
            // _box23K
            // 
            this._box23K.Location = new System.Drawing.Point(0, 211);
            this._box23K.Name = "_box23K";
            this._box23K.Size = new System.Drawing.Size(149, 23);
            this._box23K.TabIndex = 8;
            this._box23K.Text = "Local Use Provider Number:";
            this._box23K.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _hcfaLabel
            // 
            this._hcfaLabel.AutoSize = true;
            this._hcfaLabel.Location = new System.Drawing.Point(0, 4);
            this._hcfaLabel.Name = "_hcfaLabel";
            this._hcfaLabel.Size = new System.Drawing.Size(168, 13);
            this._hcfaLabel.TabIndex = 66;
            this._hcfaLabel.Text = "Professional Claim Format Settings";
            this._hcfaLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _insuredFormatsLabel
            // 
            this._insuredFormatsLabel.Location = new System.Drawing.Point(0, 5);
            this._insuredFormatsLabel.Name = "_insuredFormatsLabel";
            this._insuredFormatsLabel.Size = new System.Drawing.Size(130, 23);
            this._insuredFormatsLabel.TabIndex = 0;
            this._insuredFormatsLabel.Text = "Insured Format:";
            this._insuredFormatsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InsuredFormatsCombo
            // 
            this.InsuredFormatsCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InsuredFormatsCombo.Location = new System.Drawing.Point(155, 5);
            this.InsuredFormatsCombo.Name = "InsuredFormatsCombo";
            this.InsuredFormatsCombo.Size = new System.Drawing.Size(213, 21);
            this.InsuredFormatsCombo.TabIndex = 0;
            // 
            // _drIndLabel
            // 
            this._drIndLabel.Location = new System.Drawing.Point(0, 31);
            this._drIndLabel.Name = "_drIndLabel";
            this._drIndLabel.Size = new System.Drawing.Size(149, 23);
            this._drIndLabel.TabIndex = 2;
            this._drIndLabel.Text = "Provider Number (field 24j):";
            this._drIndLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DrIndCombo
            // 
            this.DrIndCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DrIndCombo.Location = new System.Drawing.Point(155, 31);
            this.DrIndCombo.Name = "DrIndCombo";
            this.DrIndCombo.Size = new System.Drawing.Size(213, 21);
            this.DrIndCombo.TabIndex = 1;
            // 
            // _drGrpLabel
            // 
            this._drGrpLabel.Location = new System.Drawing.Point(0, 83);
            this._drGrpLabel.Name = "_drGrpLabel";
            this._drGrpLabel.Size = new System.Drawing.Size(130, 23);
            this._drGrpLabel.TabIndex = 6;
            this._drGrpLabel.Text = "Group Provider Number:";
            this._drGrpLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DrGrpCombo
            // 
            this.DrGrpCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DrGrpCombo.Location = new System.Drawing.Point(155, 83);
            this.DrGrpCombo.Name = "DrGrpCombo";
            this.DrGrpCombo.Size = new System.Drawing.Size(213, 21);
            this.DrGrpCombo.TabIndex = 3;
            // 
            // separatorPanel
            // 
            this.separatorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.separatorPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.separatorPanel.Location = new System.Drawing.Point(0, 12);
            this.separatorPanel.Name = "separatorPanel";
            this.separatorPanel.Size = new System.Drawing.Size(734, 1);
            this.separatorPanel.TabIndex = 73;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.InstitutionalClaimPanel);
            this.panel1.Controls.Add(this.InstitutionalClaimSectionLabel);
            this.panel1.Controls.Add(this.InstitutionalSeparatorPanel);
            this.panel1.Controls.Add(this._hcfaLabel);
            this.panel1.Controls.Add(this.separatorPanel);
            this.panel1.Controls.Add(this.panelLeft);
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(734, 333);
            this.panel1.TabIndex = 74;
            // 
            // InstitutionalClaimPanel
            // 
            this.InstitutionalClaimPanel.Controls.Add(this.PrimaryInstitutionalBillingFormComboBox);
            this.InstitutionalClaimPanel.Controls.Add(this.PrimaryInstitutionalBillingFormLabel);
            this.InstitutionalClaimPanel.Location = new System.Drawing.Point(0, 275);
            this.InstitutionalClaimPanel.Name = "InstitutionalClaimPanel";
            this.InstitutionalClaimPanel.Size = new System.Drawing.Size(370, 52);
            this.InstitutionalClaimPanel.TabIndex = 76;
            // 
            // PrimaryInstitutionalBillingFormComboBox
            // 
            this.PrimaryInstitutionalBillingFormComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PrimaryInstitutionalBillingFormComboBox.Items.AddRange(new object[] {
            "UB-04 Form"});
            this.PrimaryInstitutionalBillingFormComboBox.Location = new System.Drawing.Point(152, 6);
            this.PrimaryInstitutionalBillingFormComboBox.Name = "PrimaryInstitutionalBillingFormComboBox";
            this.PrimaryInstitutionalBillingFormComboBox.Size = new System.Drawing.Size(216, 21);
            this.PrimaryInstitutionalBillingFormComboBox.TabIndex = 18;
            this.PrimaryInstitutionalBillingFormComboBox.Text = "UB-04 Form";
            // 
            // PrimaryInstitutionalBillingFormLabel
            // 
            this.PrimaryInstitutionalBillingFormLabel.Location = new System.Drawing.Point(0, 6);
            this.PrimaryInstitutionalBillingFormLabel.Name = "PrimaryInstitutionalBillingFormLabel";
            this.PrimaryInstitutionalBillingFormLabel.Size = new System.Drawing.Size(130, 23);
            this.PrimaryInstitutionalBillingFormLabel.TabIndex = 17;
            this.PrimaryInstitutionalBillingFormLabel.Text = "Primary Billing Form:";
            this.PrimaryInstitutionalBillingFormLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InstitutionalClaimSectionLabel
            // 
            this.InstitutionalClaimSectionLabel.AutoSize = true;
            this.InstitutionalClaimSectionLabel.Location = new System.Drawing.Point(0, 260);
            this.InstitutionalClaimSectionLabel.Name = "InstitutionalClaimSectionLabel";
            this.InstitutionalClaimSectionLabel.Size = new System.Drawing.Size(164, 13);
            this.InstitutionalClaimSectionLabel.TabIndex = 75;
            this.InstitutionalClaimSectionLabel.Text = "Institutional Claim Format Settings";
            this.InstitutionalClaimSectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InstitutionalSeparatorPanel
            // 
            this.InstitutionalSeparatorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InstitutionalSeparatorPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.InstitutionalSeparatorPanel.Location = new System.Drawing.Point(0, 268);
            this.InstitutionalSeparatorPanel.Name = "InstitutionalSeparatorPanel";
            this.InstitutionalSeparatorPanel.Size = new System.Drawing.Size(734, 1);
            this.InstitutionalSeparatorPanel.TabIndex = 74;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.label3);
            this.panelLeft.Controls.Add(this.Box24GCombo);
            this.panelLeft.Controls.Add(this.UseFacilityIDCheckbox);
            this.panelLeft.Controls.Add(this.label2);
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Controls.Add(this.RefProviderCombo);
            this.panelLeft.Controls.Add(this.SecondaryBillingFormLabel);
            this.panelLeft.Controls.Add(this.SecondaryBillingForm);
            this.panelLeft.Controls.Add(this.PrimaryBillingForm);
            this.panelLeft.Controls.Add(this.PrimaryBillingFormLabel);
            this.panelLeft.Controls.Add(this._box23K);
            this.panelLeft.Controls.Add(this._insuredFormatsLabel);
            this.panelLeft.Controls.Add(this.InsuredFormatsCombo);
            this.panelLeft.Controls.Add(this.Box23KCombo);
            this.panelLeft.Controls.Add(this._drIndLabel);
            this.panelLeft.Controls.Add(this.DrIndCombo);
            this.panelLeft.Controls.Add(this._drGrpLabel);
            this.panelLeft.Controls.Add(this.DrGrpCombo);
            this.panelLeft.Location = new System.Drawing.Point(0, 20);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(370, 239);
            this.panelLeft.TabIndex = 74;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 108);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 23);
            this.label3.TabIndex = 16;
            this.label3.Text = "CMS-1500 field 24g:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Box24GCombo
            // 
            this.Box24GCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Box24GCombo.Location = new System.Drawing.Point(155, 110);
            this.Box24GCombo.Name = "Box24GCombo";
            this.Box24GCombo.Size = new System.Drawing.Size(213, 21);
            this.Box24GCombo.TabIndex = 4;
            // 
            // UseFacilityIDCheckbox
            // 
            this.UseFacilityIDCheckbox.AutoSize = true;
            this.UseFacilityIDCheckbox.Location = new System.Drawing.Point(155, 137);
            this.UseFacilityIDCheckbox.Name = "UseFacilityIDCheckbox";
            this.UseFacilityIDCheckbox.Size = new System.Drawing.Size(94, 17);
            this.UseFacilityIDCheckbox.TabIndex = 6;
            this.UseFacilityIDCheckbox.Text = "Use Facility ID";
            this.UseFacilityIDCheckbox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 133);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 23);
            this.label2.TabIndex = 10;
            this.label2.Text = "CMS-1500 field 32b:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "Referring Provider Number:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RefProviderCombo
            // 
            this.RefProviderCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RefProviderCombo.Location = new System.Drawing.Point(155, 57);
            this.RefProviderCombo.Name = "RefProviderCombo";
            this.RefProviderCombo.Size = new System.Drawing.Size(213, 21);
            this.RefProviderCombo.TabIndex = 2;
            // 
            // SecondaryBillingFormLabel
            // 
            this.SecondaryBillingFormLabel.Location = new System.Drawing.Point(0, 184);
            this.SecondaryBillingFormLabel.Name = "SecondaryBillingFormLabel";
            this.SecondaryBillingFormLabel.Size = new System.Drawing.Size(130, 23);
            this.SecondaryBillingFormLabel.TabIndex = 14;
            this.SecondaryBillingFormLabel.Text = "Secondary Billing Form:";
            this.SecondaryBillingFormLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SecondaryBillingFormLabel.Visible = false;
            // 
            // SecondaryBillingForm
            // 
            this.SecondaryBillingForm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SecondaryBillingForm.Location = new System.Drawing.Point(155, 186);
            this.SecondaryBillingForm.Name = "SecondaryBillingForm";
            this.SecondaryBillingForm.Size = new System.Drawing.Size(213, 21);
            this.SecondaryBillingForm.TabIndex = 8;
            this.SecondaryBillingForm.Visible = false;
            // 
            // PrimaryBillingForm
            // 
            this.PrimaryBillingForm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PrimaryBillingForm.Location = new System.Drawing.Point(155, 160);
            this.PrimaryBillingForm.Name = "PrimaryBillingForm";
            this.PrimaryBillingForm.Size = new System.Drawing.Size(213, 21);
            this.PrimaryBillingForm.TabIndex = 7;
            this.PrimaryBillingForm.Visible = false;
            // 
            // PrimaryBillingFormLabel
            // 
            this.PrimaryBillingFormLabel.Location = new System.Drawing.Point(0, 158);
            this.PrimaryBillingFormLabel.Name = "PrimaryBillingFormLabel";
            this.PrimaryBillingFormLabel.Size = new System.Drawing.Size(125, 23);
            this.PrimaryBillingFormLabel.TabIndex = 12;
            this.PrimaryBillingFormLabel.Text = "Primary Billing Form:";
            this.PrimaryBillingFormLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PrimaryBillingFormLabel.Visible = false;
            // 
            // InsuranceCompanyDetailPaperClaims
            // 
            this.Controls.Add(this.panel1);
            this.Name = "InsuranceCompanyDetailPaperClaims";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(744, 346);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.InstitutionalClaimPanel.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox Box23KCombo;
        private System.Windows.Forms.Label _box23K;
        private System.Windows.Forms.Label _hcfaLabel;
        private System.Windows.Forms.Label _insuredFormatsLabel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox InsuredFormatsCombo;
        private System.Windows.Forms.Label _drIndLabel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox DrIndCombo;
        private System.Windows.Forms.Label _drGrpLabel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox DrGrpCombo;
        private System.Windows.Forms.Panel separatorPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelLeft;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PrimaryBillingForm;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox SecondaryBillingForm;
        internal System.Windows.Forms.Label SecondaryBillingFormLabel;
        internal System.Windows.Forms.Label PrimaryBillingFormLabel;
        private System.Windows.Forms.Label label1;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox RefProviderCombo;
        internal System.Windows.Forms.CheckBox UseFacilityIDCheckbox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox Box24GCombo;
        protected internal System.Windows.Forms.Label InstitutionalClaimSectionLabel;
        protected internal System.Windows.Forms.Panel InstitutionalSeparatorPanel;
        protected internal System.Windows.Forms.Panel InstitutionalClaimPanel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PrimaryInstitutionalBillingFormComboBox;
        private System.Windows.Forms.Label PrimaryInstitutionalBillingFormLabel;
    }
}
