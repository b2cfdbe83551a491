/*
 * Sets up the encounter detail layout: diagnosis lookup editors, masked date editors, eligibility
 * labels with click handlers, policy checkboxes, and the layout items and groups that place them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailGeneral : UserControl 
    {
        // What the designer binds the orphan diagnosis editor to until the detail control binds
        // the encounter's own rows (EncounterDetailControl clears these bindings first).
        private readonly EncounterBindingStructure bindingStructure = new EncounterBindingStructure();

        /// <summary>
        /// Of the lookup editors, only orphanDiagCode3 gets a data binding here, to
        /// OrphanDiagnosis3 on bindingStructure, and it writes back on each property change.
        /// </summary>
        private void InitializeComponentPart4()
        {
            //
            // orphanDiagCode3
            //
            this.orphanDiagCode3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.orphanDiagCode3.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.bindingStructure.CMS1500DataSource, "OrphanDiagnosis3", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.orphanDiagCode3.Location = new System.Drawing.Point(245, 685);
            this.orphanDiagCode3.Name = "orphanDiagCode3Edit";
            this.orphanDiagCode3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode3.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode3.Properties.ImmediatePopup = true;
            this.orphanDiagCode3.Properties.NullText = "";
            this.orphanDiagCode3.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode3.StyleController = this.LayoutControl;
            this.orphanDiagCode3.TabIndex = 115;
            this.orphanDiagCode3.Properties.ShowHeader = false;
            this.orphanDiagCode3.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode4
            //
            this.orphanDiagCode4.Location = new System.Drawing.Point(290, 685);
            this.orphanDiagCode4.Name = "orphanDiagCode4Edit";
            this.orphanDiagCode4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode4.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode4.Properties.ImmediatePopup = true;
            this.orphanDiagCode4.Properties.NullText = "";
            this.orphanDiagCode4.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode4.StyleController = this.LayoutControl;
            this.orphanDiagCode4.TabIndex = 115;
            this.orphanDiagCode4.Properties.ShowHeader = false;
            this.orphanDiagCode4.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode5
            //
            this.orphanDiagCode5.Location = new System.Drawing.Point(335, 685);
            this.orphanDiagCode5.Name = "orphanDiagCode5Edit";
            this.orphanDiagCode5.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode5.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode5.Properties.ImmediatePopup = true;
            this.orphanDiagCode5.Properties.NullText = "";
            this.orphanDiagCode5.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode5.StyleController = this.LayoutControl;
            this.orphanDiagCode5.TabIndex = 115;
            this.orphanDiagCode5.Properties.ShowHeader = false;
            this.orphanDiagCode5.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode6
            //
            this.orphanDiagCode6.Location = new System.Drawing.Point(370, 685);
            this.orphanDiagCode6.Name = "orphanDiagCode6Edit";
            this.orphanDiagCode6.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode6.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode6.Properties.ImmediatePopup = true;
            this.orphanDiagCode6.Properties.NullText = "";
            this.orphanDiagCode6.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode6.StyleController = this.LayoutControl;
            this.orphanDiagCode6.TabIndex = 115;
            this.orphanDiagCode6.Properties.ShowHeader = false;
            this.orphanDiagCode6.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode7
            //
            this.orphanDiagCode7.Location = new System.Drawing.Point(415, 685);
            this.orphanDiagCode7.Name = "orphanDiagCode7Edit";
            this.orphanDiagCode7.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode7.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode7.Properties.ImmediatePopup = true;
            this.orphanDiagCode7.Properties.NullText = "";
            this.orphanDiagCode7.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode7.StyleController = this.LayoutControl;
            this.orphanDiagCode7.TabIndex = 115;
            this.orphanDiagCode7.Properties.ShowHeader = false;
            this.orphanDiagCode7.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode8
            //
            this.orphanDiagCode8.Location = new System.Drawing.Point(460, 685);
            this.orphanDiagCode8.Name = "orphanDiagCode8Edit";
            this.orphanDiagCode8.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode8.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode8.Properties.ImmediatePopup = true;
            this.orphanDiagCode8.Properties.NullText = "";
            this.orphanDiagCode8.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode8.StyleController = this.LayoutControl;
            this.orphanDiagCode8.TabIndex = 115;
            this.orphanDiagCode8.Properties.ShowHeader = false;
            this.orphanDiagCode8.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode9
            //
            this.orphanDiagCode9.Location = new System.Drawing.Point(505, 685);
            this.orphanDiagCode9.Name = "orphanDiagCode9Edit";
            this.orphanDiagCode9.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode9.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode9.Properties.ImmediatePopup = true;
            this.orphanDiagCode9.Properties.NullText = "";
            this.orphanDiagCode9.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode9.StyleController = this.LayoutControl;
            this.orphanDiagCode9.TabIndex = 115;
            this.orphanDiagCode9.Properties.ShowHeader = false;
            this.orphanDiagCode9.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode10
            //
            this.orphanDiagCode10.Location = new System.Drawing.Point(550, 685);
            this.orphanDiagCode10.Name = "orphanDiagCode10Edit";
            this.orphanDiagCode10.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode10.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode10.Properties.ImmediatePopup = true;
            this.orphanDiagCode10.Properties.NullText = "";
            this.orphanDiagCode10.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode10.StyleController = this.LayoutControl;
            this.orphanDiagCode10.TabIndex = 115;
            this.orphanDiagCode10.Properties.ShowHeader = false;
            this.orphanDiagCode10.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode11
            //
            this.orphanDiagCode11.Location = new System.Drawing.Point(595, 685);
            this.orphanDiagCode11.Name = "orphanDiagCode11Edit";
            this.orphanDiagCode11.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode11.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode11.Properties.ImmediatePopup = true;
            this.orphanDiagCode11.Properties.NullText = "";
            this.orphanDiagCode11.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode11.StyleController = this.LayoutControl;
            this.orphanDiagCode11.TabIndex = 115;
            this.orphanDiagCode11.Properties.ShowHeader = false;
            this.orphanDiagCode11.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // orphanDiagCode12
            //
            this.orphanDiagCode12.Location = new System.Drawing.Point(595, 685);
            this.orphanDiagCode12.Name = "orphanDiagCode12Edit";
            this.orphanDiagCode12.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode12.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode12.Properties.ImmediatePopup = true;
            this.orphanDiagCode12.Properties.NullText = "";
            this.orphanDiagCode12.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode12.StyleController = this.LayoutControl;
            this.orphanDiagCode12.TabIndex = 115;
            this.orphanDiagCode12.Properties.ShowHeader = false;
            this.orphanDiagCode12.DataBindings.DefaultDataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            //
            // PTAProviderEdit
            //
            this.PTAProviderEdit.Location = new System.Drawing.Point(620, 182);
            this.PTAProviderEdit.Name = "PTAProviderEdit";
            this.PTAProviderEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PTAProviderEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 90, "Name")});
            this.PTAProviderEdit.Properties.ImmediatePopup = true;
            this.PTAProviderEdit.Properties.NullText = "None";
            this.PTAProviderEdit.Size = new System.Drawing.Size(360, 20);
            this.PTAProviderEdit.StyleController = this.LayoutControl;
            this.PTAProviderEdit.TabIndex = 114;
            //
            // edtDateOfServiceToEdit
            //
            this.edtDateOfServiceToEdit.DefaultToCurrentYear = true;
            this.edtDateOfServiceToEdit.EditValue = null;
            this.edtDateOfServiceToEdit.Location = new System.Drawing.Point(129, 182);
            this.edtDateOfServiceToEdit.Name = "edtDateOfServiceToEdit";
            this.edtDateOfServiceToEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtDateOfServiceToEdit.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Strong;
            this.edtDateOfServiceToEdit.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.edtDateOfServiceToEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.edtDateOfServiceToEdit.Properties.NullText = "None";
            this.edtDateOfServiceToEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtDateOfServiceToEdit.Size = new System.Drawing.Size(358, 20);
            this.edtDateOfServiceToEdit.StyleController = this.LayoutControl;
            this.edtDateOfServiceToEdit.TabIndex = 112;
            //
            // txtBatchID1
            // 
            this.txtBatchID1.Location = new System.Drawing.Point(620, 182);
            this.txtBatchID1.Name = "txtBatchID1";
            this.txtBatchID1.Size = new System.Drawing.Size(360, 20);
            this.txtBatchID1.StyleController = this.LayoutControl;
            this.txtBatchID1.TabIndex = 111;
            //
            // edtPostDate1
            //
            this.edtPostDate1.DefaultToCurrentYear = true;
            this.edtPostDate1.EditValue = null;
            this.edtPostDate1.Location = new System.Drawing.Point(620, 157);
            this.edtPostDate1.Name = "edtPostDate1";
            this.edtPostDate1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtPostDate1.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Strong;
            this.edtPostDate1.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.edtPostDate1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.edtPostDate1.Properties.NullText = "None";
            this.edtPostDate1.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtPostDate1.Size = new System.Drawing.Size(360, 20);
            this.edtPostDate1.StyleController = this.LayoutControl;
            this.edtPostDate1.TabIndex = 110;
            //
            // DateOfServiceEdit
            //
            this.DateOfServiceEdit.DefaultToCurrentYear = true;
            this.DateOfServiceEdit.EditValue = null;
            this.DateOfServiceEdit.Location = new System.Drawing.Point(129, 157);
            this.DateOfServiceEdit.Name = "DateOfServiceEdit";
            this.DateOfServiceEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DateOfServiceEdit.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Strong;
            this.DateOfServiceEdit.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.DateOfServiceEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.DateOfServiceEdit.Properties.NullText = "None";
            this.DateOfServiceEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.DateOfServiceEdit.Size = new System.Drawing.Size(358, 20);
            this.DateOfServiceEdit.StyleController = this.LayoutControl;
            this.DateOfServiceEdit.TabIndex = 109;
            //
            // layoutControlPrimaryEligibilityAlignment
            //
            this.layoutControlPrimaryEligibilityAlignment.Control = this.lblPrimaryEligibilityAlignment;
            this.layoutControlPrimaryEligibilityAlignment.CustomizationFormText = "Primary Eligibility Adjust";
            this.layoutControlPrimaryEligibilityAlignment.Location = new System.Drawing.Point(916, 75);
            this.layoutControlPrimaryEligibilityAlignment.Name = "layoutControlPrimaryEligibilityAlignment";
            this.layoutControlPrimaryEligibilityAlignment.Size = new System.Drawing.Size(70, 20);
            this.layoutControlPrimaryEligibilityAlignment.TextVisible = false;
            //
            // lblPrimaryEligibilityAlignment
            //
            this.lblPrimaryEligibilityAlignment.Enabled = false;
            this.lblPrimaryEligibilityAlignment.Location = new System.Drawing.Point(916, 75);
            this.lblPrimaryEligibilityAlignment.Name = "lblPrimaryEligibilityAlignment";
            this.lblPrimaryEligibilityAlignment.Size = new System.Drawing.Size(70, 20);
            //
            // layoutControlSecondaryEligibilityAlignment
            //
            this.layoutControlSecondaryEligibilityAlignment.Control = this.lblSecondaryEligibilityAlignment;
            this.layoutControlSecondaryEligibilityAlignment.CustomizationFormText = "Secondary Eligibility Adjust";
            this.layoutControlSecondaryEligibilityAlignment.Location = new System.Drawing.Point(916, 175);
            this.layoutControlSecondaryEligibilityAlignment.Name = "layoutControlSecondaryEligibilityAlignment";
            this.layoutControlSecondaryEligibilityAlignment.Size = new System.Drawing.Size(70, 20);
            this.layoutControlSecondaryEligibilityAlignment.TextVisible = false;
            //
            // lblSecondaryEligibilityAlignment
            //
            this.lblSecondaryEligibilityAlignment.Enabled = false;
            this.lblSecondaryEligibilityAlignment.Location = new System.Drawing.Point(916, 175);
            this.lblSecondaryEligibilityAlignment.Name = "lblSecondaryEligibilityAlignment";
            this.lblSecondaryEligibilityAlignment.Size = new System.Drawing.Size(70, 20);
            //
            // lblPrimaryEligibility
            //
            this.lblPrimaryEligibility.Location = new System.Drawing.Point(0, 25);
            this.lblPrimaryEligibility.Name = "lblPrimaryEligibility";
            this.lblPrimaryEligibility.Size = new System.Drawing.Size(320, 25);
            this.lblPrimaryEligibility.TabIndex = 105;
            this.lblPrimaryEligibility.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPrimaryEligibility.Enabled = true;
            //
            // lblPrimaryEligibilityCheck
            //
            this.lblPrimaryEligibilityCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrimaryEligibilityCheck.Location = new System.Drawing.Point(320, 25);
            this.lblPrimaryEligibilityCheck.Name = "lblPrimaryEligibilityCheck";
            this.lblPrimaryEligibilityCheck.Text = "Check Eligibility";
            this.lblPrimaryEligibilityCheck.Size = new System.Drawing.Size(110, 25);
            this.lblPrimaryEligibilityCheck.TabIndex = 105;
            this.lblPrimaryEligibilityCheck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPrimaryEligibilityCheck.Click += new System.EventHandler(this.lblPrimaryEligibilityCheck_Clicked);
            this.lblPrimaryEligibilityCheck.Enabled = true;
            //
            // lblPrimaryEligibilityReport
            //
            this.lblPrimaryEligibilityReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrimaryEligibilityReport.Location = new System.Drawing.Point(430, 25);
            this.lblPrimaryEligibilityReport.Name = "lblPrimaryEligibilityReport";
            this.lblPrimaryEligibilityReport.Text = "View Report";
            this.lblPrimaryEligibilityReport.Size = new System.Drawing.Size(85, 25);
            this.lblPrimaryEligibilityReport.TabIndex = 105;
            this.lblPrimaryEligibilityReport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPrimaryEligibilityReport.Click += new System.EventHandler(this.lblPrimaryEligibilityReport_Clicked);
            this.lblPrimaryEligibilityReport.Enabled = true;
            //
            // lblSecondaryEligibility
            //
            this.lblSecondaryEligibility.Location = new System.Drawing.Point(0, 25);
            this.lblSecondaryEligibility.Name = "lblSecondaryEligibility";
            this.lblSecondaryEligibility.Size = new System.Drawing.Size(320, 25);
            this.lblSecondaryEligibility.TabIndex = 105;
            this.lblSecondaryEligibility.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSecondaryEligibility.Enabled = true;
            //
            // lblSecondaryEligibilityCheck
            //
            this.lblSecondaryEligibilityCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSecondaryEligibilityCheck.Location = new System.Drawing.Point(320, 25);
            this.lblSecondaryEligibilityCheck.Name = "lblSecondaryEligibilityCheck";
            this.lblSecondaryEligibilityCheck.Text = "Check Eligibility";
            this.lblSecondaryEligibilityCheck.Size = new System.Drawing.Size(110, 25);
            this.lblSecondaryEligibilityCheck.TabIndex = 105;
            this.lblSecondaryEligibilityCheck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSecondaryEligibilityCheck.Click += new System.EventHandler(this.lblSecondaryEligibilityCheck_Clicked);
            this.lblSecondaryEligibilityCheck.Enabled = true;
            //
            // lblSecondaryEligibilityReport
            //
            this.lblSecondaryEligibilityReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSecondaryEligibilityReport.Location = new System.Drawing.Point(430, 25);
            this.lblSecondaryEligibilityReport.Name = "lblSecondaryEligibilityReport";
            this.lblSecondaryEligibilityReport.Text = "View Report";
            this.lblSecondaryEligibilityReport.Size = new System.Drawing.Size(85, 25);
            this.lblSecondaryEligibilityReport.TabIndex = 105;
            this.lblSecondaryEligibilityReport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSecondaryEligibilityReport.Click += new System.EventHandler(this.lblSecondaryEligibilityReport_Clicked);
            this.lblSecondaryEligibilityReport.Enabled = true;
            //
            // checkPrimaryPolicyActive
            //
            this.checkPrimaryPolicyActive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkPrimaryPolicyActive.Location = new System.Drawing.Point(811, 75);
            this.checkPrimaryPolicyActive.Name = "checkPrimaryPolicyActive";
            this.checkPrimaryPolicyActive.Properties.Caption = "Active";
            this.checkPrimaryPolicyActive.Size = new System.Drawing.Size(85, 20);
            this.checkPrimaryPolicyActive.StyleController = this.LayoutControl;
            this.checkPrimaryPolicyActive.TabIndex = 2;
            this.checkPrimaryPolicyActive.Checked = true;
            //
            // checkSecondaryPolicyActive
            //
            this.checkSecondaryPolicyActive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkSecondaryPolicyActive.Location = new System.Drawing.Point(811, 75);
            this.checkSecondaryPolicyActive.Name = "checkSecondaryPolicyActive";
            this.checkSecondaryPolicyActive.Properties.AutoWidth = true;
            this.checkSecondaryPolicyActive.Properties.Caption = "Active";
            this.checkSecondaryPolicyActive.Size = new System.Drawing.Size(85, 20);
            this.checkSecondaryPolicyActive.StyleController = this.LayoutControl;
            this.checkSecondaryPolicyActive.TabIndex = 3;
            this.checkSecondaryPolicyActive.Checked = true;
            //
            // primaryEligibilityLayoutItem
            //
            this.primaryEligibilityLayoutItem.Control = this.lblPrimaryEligibility;
            this.primaryEligibilityLayoutItem.CustomizationFormText = "PEligibility";
            this.primaryEligibilityLayoutItem.Location = new System.Drawing.Point(0, 25);
            this.primaryEligibilityLayoutItem.Name = "primaryEligibilityLayoutItem";
            this.primaryEligibilityLayoutItem.Size = new System.Drawing.Size(320, 25);
            this.primaryEligibilityLayoutItem.Text = "PEligibility:";
            this.primaryEligibilityLayoutItem.TextToControlDistance = 5;
            this.primaryEligibilityLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 5, 2, 3);
            //
            // primaryEligibilityCheckLayoutItem
            //
            this.primaryEligibilityCheckLayoutItem.Control = this.lblPrimaryEligibilityCheck;
            this.primaryEligibilityCheckLayoutItem.CustomizationFormText = "PEligibilityCheck";
            this.primaryEligibilityCheckLayoutItem.Location = new System.Drawing.Point(320, 25);
            this.primaryEligibilityCheckLayoutItem.Name = "primaryEligibilityCheckLayoutItem";
            this.primaryEligibilityCheckLayoutItem.Size = new System.Drawing.Size(110, 25);
            this.primaryEligibilityCheckLayoutItem.Text = "PEligibilityCheck:";
            this.primaryEligibilityCheckLayoutItem.TextToControlDistance = 5;
            this.primaryEligibilityCheckLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 3);
            //
            // primaryEligibilityReportLayoutItem
            //
            this.primaryEligibilityReportLayoutItem.Control = this.lblPrimaryEligibilityReport;
            this.primaryEligibilityReportLayoutItem.CustomizationFormText = "PEligibilityReport";
            this.primaryEligibilityReportLayoutItem.Location = new System.Drawing.Point(430, 25);
            this.primaryEligibilityReportLayoutItem.Name = "primaryEligibilityReportLayoutItem";
            this.primaryEligibilityReportLayoutItem.Size = new System.Drawing.Size(85, 25);
            this.primaryEligibilityReportLayoutItem.Text = "PEligibilityreport:";
            this.primaryEligibilityReportLayoutItem.TextToControlDistance = 5;
            this.primaryEligibilityReportLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 3);
            //
            // secondaryEligibilityLayoutItem
            //
            this.secondaryEligibilityLayoutItem.Control = this.lblSecondaryEligibility;
            this.secondaryEligibilityLayoutItem.CustomizationFormText = "SEligibility";
            this.secondaryEligibilityLayoutItem.Location = new System.Drawing.Point(0, 25);
            this.secondaryEligibilityLayoutItem.Name = "secondaryEligibilityLayoutItem";
            this.secondaryEligibilityLayoutItem.Size = new System.Drawing.Size(320, 25);
            this.secondaryEligibilityLayoutItem.Text = "SEligibility:";
            this.secondaryEligibilityLayoutItem.TextToControlDistance = 5;
            this.secondaryEligibilityLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 5, 2, 3);
            //
            // secondaryEligibilityCheckLayoutItem
            //
            this.secondaryEligibilityCheckLayoutItem.Control = this.lblSecondaryEligibilityCheck;
            this.secondaryEligibilityCheckLayoutItem.CustomizationFormText = "SEligibilityCheck";
            this.secondaryEligibilityCheckLayoutItem.Location = new System.Drawing.Point(320, 25);
            this.secondaryEligibilityCheckLayoutItem.Name = "secondaryEligibilityCheckLayoutItem";
            this.secondaryEligibilityCheckLayoutItem.Size = new System.Drawing.Size(110, 25);
            this.secondaryEligibilityCheckLayoutItem.Text = "SEligibilityCheck:";
            this.secondaryEligibilityCheckLayoutItem.TextToControlDistance = 5;
            this.secondaryEligibilityCheckLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 3);
            //
            // secondaryEligibilityReportLayoutItem
            //
            this.secondaryEligibilityReportLayoutItem.Control = this.lblSecondaryEligibilityReport;
            this.secondaryEligibilityReportLayoutItem.CustomizationFormText = "SEligibilityReport";
            this.secondaryEligibilityReportLayoutItem.Location = new System.Drawing.Point(430, 25);
            this.secondaryEligibilityReportLayoutItem.Name = "secondaryEligibilityReportLayoutItem";
            this.secondaryEligibilityReportLayoutItem.Size = new System.Drawing.Size(85, 25);
            this.secondaryEligibilityReportLayoutItem.Text = "SEligibilityReport:";
            this.secondaryEligibilityReportLayoutItem.TextToControlDistance = 5;
            this.secondaryEligibilityReportLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 2, 3);
            //
            // primaryInsurancePolicyCheckboxLayoutItem
            //
            this.primaryInsurancePolicyCheckboxLayoutItem.Control = this.checkPrimaryPolicyActive;
            this.primaryInsurancePolicyCheckboxLayoutItem.CustomizationFormText = "primaryInsurancePolicyCheckboxLayoutItem";
            this.primaryInsurancePolicyCheckboxLayoutItem.Location = new System.Drawing.Point(811, 75);
            this.primaryInsurancePolicyCheckboxLayoutItem.Name = "primaryInsurancePolicyCheckboxLayoutItem";
            this.primaryInsurancePolicyCheckboxLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 3);
            this.primaryInsurancePolicyCheckboxLayoutItem.Size = new System.Drawing.Size(85, 20);
            this.primaryInsurancePolicyCheckboxLayoutItem.TextVisible = false;
            //
            // secondaryInsurancePolicyCheckboxLayoutItem
            //
            this.secondaryInsurancePolicyCheckboxLayoutItem.Control = this.checkSecondaryPolicyActive;
            this.secondaryInsurancePolicyCheckboxLayoutItem.CustomizationFormText = "secondaryInsurancePolicyCheckboxLayoutItem";
            this.secondaryInsurancePolicyCheckboxLayoutItem.Location = new System.Drawing.Point(811, 175);
            this.secondaryInsurancePolicyCheckboxLayoutItem.Name = "secondaryInsurancePolicyCheckboxLayoutItem";
            this.secondaryInsurancePolicyCheckboxLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 3);
            this.secondaryInsurancePolicyCheckboxLayoutItem.Size = new System.Drawing.Size(85, 20);
            this.secondaryInsurancePolicyCheckboxLayoutItem.Text = "secondaryInsurancePolicyCheckboxLayoutItem";
            this.secondaryInsurancePolicyCheckboxLayoutItem.TextVisible = false;
            //
            // lblPrimaryInsurance
            //
            this.lblPrimaryInsurance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrimaryInsurance.Location = new System.Drawing.Point(0, 0);
            this.lblPrimaryInsurance.Name = "lblPrimaryInsurance";
            this.lblPrimaryInsurance.Size = new System.Drawing.Size(370, 25);
            this.lblPrimaryInsurance.TabIndex = 105;
            this.lblPrimaryInsurance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblPrimaryInsurance.Click += new System.EventHandler(this.lblPrimaryInsurance_Clicked);
            this.lblPrimaryInsurance.Enabled = false;
            this.lblPrimaryInsurance.MouseHover += new System.EventHandler(this.lblPrimaryInsurance_MouseHover);
            //
            // lblPrimaryICDCode
            //
            this.lblPrimaryICDCode.Enabled = false;
            this.lblPrimaryICDCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrimaryICDCode.Location = new System.Drawing.Point(370, 0);
            this.lblPrimaryICDCode.Name = "lblPrimaryICDCode";
            this.lblPrimaryICDCode.Size = new System.Drawing.Size(50, 25);
            this.lblPrimaryICDCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPrimaryICDCode.FlatAppearance.BorderSize = 1;
            this.lblPrimaryICDCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            //
            // lblprimaryICDAdjustWidth
            //
            this.lblprimaryICDAdjustWidth.Enabled = false;
            this.lblprimaryICDAdjustWidth.Location = new System.Drawing.Point(421, 0);
            this.lblprimaryICDAdjustWidth.Name = "lblprimaryICDAdjustWidth";
            this.lblprimaryICDAdjustWidth.Size = new System.Drawing.Size(70, 20);
            //
            // lblsecondaryICDAdjustWidth
            //
            this.lblsecondaryICDAdjustWidth.Enabled = false;
            this.lblsecondaryICDAdjustWidth.Location = new System.Drawing.Point(421, 0);
            this.lblsecondaryICDAdjustWidth.Name = "lblsecondaryICDAdjustWidth";
            this.lblsecondaryICDAdjustWidth.Size = new System.Drawing.Size(70, 20);

            //
            // DiagnosisGroup
            //
            this.DiagnosisGroup.CustomizationFormText = "Diagnosis Group";
            this.DiagnosisGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.PrincipalDiagnosisLayoutItem,
            this.AdmittingDiagnosisLayoutItem});
            this.DiagnosisGroup.Location = new System.Drawing.Point(0, 1202);
            this.DiagnosisGroup.Name = "DiagnosisGroup";
            this.DiagnosisGroup.OptionsItemText.TextToControlDistance = 5;
            this.DiagnosisGroup.Size = new System.Drawing.Size(1027, 68);
            this.DiagnosisGroup.Text = "Diagnosis";
            //
            // PrincipalDiagnosisLayoutItem
            //
            this.PrincipalDiagnosisLayoutItem.AllowHide = false;
            this.PrincipalDiagnosisLayoutItem.Control = this.PrincipalDiagnosisEdit;
            this.PrincipalDiagnosisLayoutItem.CustomizationFormText = "Principal Diagnosis";
            this.PrincipalDiagnosisLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.PrincipalDiagnosisLayoutItem.Name = "PrincipalDiagnosisLayoutItem";
            this.PrincipalDiagnosisLayoutItem.Size = new System.Drawing.Size(500, 24);
            this.PrincipalDiagnosisLayoutItem.Text = "Principal Diagnosis:";
            this.PrincipalDiagnosisLayoutItem.TextSize = new System.Drawing.Size(97, 13);
            this.PrincipalDiagnosisLayoutItem.TextToControlDistance = 5;
            //
            // AdmittingDiagnosisLayoutItem
            //
            this.AdmittingDiagnosisLayoutItem.Control = this.AdmittingDiagnosis;
            this.AdmittingDiagnosisLayoutItem.CustomizationFormText = "Admitting Diagnosis";
            this.AdmittingDiagnosisLayoutItem.Location = new System.Drawing.Point(500, 0);
            this.AdmittingDiagnosisLayoutItem.Name = "AdmittingDiagnosisLayoutItem";
            this.AdmittingDiagnosisLayoutItem.Size = new System.Drawing.Size(501, 24);
            this.AdmittingDiagnosisLayoutItem.Text = "Admitting Diagnosis:";
            this.AdmittingDiagnosisLayoutItem.TextSize = new System.Drawing.Size(97, 13);
            this.AdmittingDiagnosisLayoutItem.TextToControlDistance = 5;
            //
            // HealthInformationGroup
            //
            this.HealthInformationGroup.CustomizationFormText = "Health Information Group";
            this.HealthInformationGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.HealthInformationLayoutItem});
            this.HealthInformationGroup.Location = new System.Drawing.Point(0, 847);
            this.HealthInformationGroup.Name = "HealthInformationGroup";
            this.HealthInformationGroup.OptionsItemText.TextToControlDistance = 5;
            this.HealthInformationGroup.Size = new System.Drawing.Size(723, 119);
            this.HealthInformationGroup.Text = "Health Information (Condition, Occurrence, Value Codes and Other Diagnoses)";
            //
            // HealthInformationLayoutItem
            //
            this.HealthInformationLayoutItem.Control = this.HealthGrid;
            this.HealthInformationLayoutItem.CustomizationFormText = "Health Information";
            this.HealthInformationLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.HealthInformationLayoutItem.Name = "HealthInformationLayoutItem";
            this.HealthInformationLayoutItem.Size = new System.Drawing.Size(717, 94);
            this.HealthInformationLayoutItem.Text = "Health Information:";
            this.HealthInformationLayoutItem.TextLocation = DevExpress.Utils.Locations.Top;
            this.HealthInformationLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.HealthInformationLayoutItem.TextToControlDistance = 0;
            this.HealthInformationLayoutItem.TextVisible = false;
            //
            // RemarksGroup
            //
            this.RemarksGroup.CustomizationFormText = "Remarks Group";
            this.RemarksGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.RemarksLayoutItem});
            this.RemarksGroup.Location = new System.Drawing.Point(0, 1059);
            this.RemarksGroup.Name = "RemarksGroup";
            this.RemarksGroup.OptionsItemText.TextToControlDistance = 5;
            this.RemarksGroup.Size = new System.Drawing.Size(743, 123);
            this.RemarksGroup.Text = "Remarks";
            //
            // RemarksLayoutItem
            //
            this.RemarksLayoutItem.Control = this.RemarksEdit;
            this.RemarksLayoutItem.CustomizationFormText = "Remarks";
            this.RemarksLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.RemarksLayoutItem.Name = "RemarksLayoutItem";
            this.RemarksLayoutItem.Size = new System.Drawing.Size(717, 79);
            this.RemarksLayoutItem.Text = "Remarks:";
            this.RemarksLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.RemarksLayoutItem.TextToControlDistance = 0;
            this.RemarksLayoutItem.TextVisible = false;
            //
            // OtherProviderLayoutItem
            //
            this.OtherProviderLayoutItem.Control = this.OtherProviderEdit;
            this.OtherProviderLayoutItem.CustomizationFormText = "Other Provider";
            this.OtherProviderLayoutItem.Location = new System.Drawing.Point(360, 0);
            this.OtherProviderLayoutItem.Name = "OtherProviderLayoutItem";
            this.OtherProviderLayoutItem.Size = new System.Drawing.Size(361, 25);
            this.OtherProviderLayoutItem.Text = "Other Provider:";
            this.OtherProviderLayoutItem.TextSize = new System.Drawing.Size(120, 13);
            this.OtherProviderLayoutItem.TextToControlDistance = 5;
            //
            // OperatingProviderLayoutItem
            //
            this.OperatingProviderLayoutItem.Control = this.OperatingProviderEdit;
            this.OperatingProviderLayoutItem.CustomizationFormText = "Operating Provider";
            this.OperatingProviderLayoutItem.Location = new System.Drawing.Point(0, 50);
            this.OperatingProviderLayoutItem.Name = "OperatingProviderLayoutItem";
            this.OperatingProviderLayoutItem.Size = new System.Drawing.Size(360, 25);
            this.OperatingProviderLayoutItem.Text = "Operating Provider:";
            this.OperatingProviderLayoutItem.TextSize = new System.Drawing.Size(120, 13);
            this.OperatingProviderLayoutItem.TextToControlDistance = 5;
            //
            // AdmissionGroup
            //
            this.AdmissionGroup.CustomizationFormText = "Admission Group";
            this.AdmissionGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.AdmissionHourGroup,
            this.AdmissionTypeLayoutItem,
            this.AdmissionsDischargeStatusLayoutItem,
            this.AdmissionDateLayoutItem,
            this.AdmissionDischargeHourLayoutItem,
            this.AdmissionPointOfOriginLayoutItem});
            this.AdmissionGroup.Location = new System.Drawing.Point(0, 421);
            this.AdmissionGroup.Name = "AdmissionGroup";
            this.AdmissionGroup.OptionsItemText.TextToControlDistance = 5;
            this.AdmissionGroup.Size = new System.Drawing.Size(1027, 140);
            this.AdmissionGroup.Text = "Admission";
            //
            // AdmissionHourGroup
            //
            this.AdmissionHourGroup.Control = this.AdmissionHourEdit;
            this.AdmissionHourGroup.CustomizationFormText = "Admission Hour";
            this.AdmissionHourGroup.Location = new System.Drawing.Point(0, 0);
            this.AdmissionHourGroup.Name = "AdmissionHourGroup";
            this.AdmissionHourGroup.Size = new System.Drawing.Size(500, 24);
            this.AdmissionHourGroup.Text = "Hour:";
            this.AdmissionHourGroup.TextSize = new System.Drawing.Size(85, 13);
            this.AdmissionHourGroup.TextToControlDistance = 5;
            //
            // AdmissionTypeLayoutItem
            //
            this.AdmissionTypeLayoutItem.Control = this.AdmissionTypeEdit;
            this.AdmissionTypeLayoutItem.CustomizationFormText = "Admission Type";
            this.AdmissionTypeLayoutItem.Location = new System.Drawing.Point(0, 24);
            this.AdmissionTypeLayoutItem.Name = "AdmissionTypeLayoutItem";
            this.AdmissionTypeLayoutItem.Size = new System.Drawing.Size(500, 72);
            this.AdmissionTypeLayoutItem.Text = "Type:";
            this.AdmissionTypeLayoutItem.TextSize = new System.Drawing.Size(85, 13);
            this.AdmissionTypeLayoutItem.TextToControlDistance = 5;
            //
            // AdmissionsDischargeStatusLayoutItem
            //
            this.AdmissionsDischargeStatusLayoutItem.Control = this.AdmissionDischargeStatusEdit;
            this.AdmissionsDischargeStatusLayoutItem.CustomizationFormText = "Admission Discharge Status";
            this.AdmissionsDischargeStatusLayoutItem.Location = new System.Drawing.Point(500, 0);
            this.AdmissionsDischargeStatusLayoutItem.Name = "AdmissionsDischargeStatusLayoutItem";
            this.AdmissionsDischargeStatusLayoutItem.Size = new System.Drawing.Size(501, 24);
        }
    }
}
