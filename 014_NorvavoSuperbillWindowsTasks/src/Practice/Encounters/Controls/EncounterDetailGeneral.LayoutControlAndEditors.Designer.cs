using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailGeneral
    {
        /// <summary>
        /// Required method for Designer support - do not modify the contents
        /// of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart2()
        {
            this.LayoutControl.Controls.Add(this.IsEmergencyCheckbox);
            this.LayoutControl.Controls.Add(this.edtDontSendElectronically);
            this.LayoutControl.Controls.Add(this.edtReference);
            this.LayoutControl.Controls.Add(this.ServiceLocationEdit);
            this.LayoutControl.Controls.Add(this.CopayExpectedLabel);
            this.LayoutControl.Controls.Add(this.cmbAmbTransCode);
            this.LayoutControl.Controls.Add(this.RenderingProviderEdit);
            this.LayoutControl.Controls.Add(this.mtxtDistance);
            this.LayoutControl.Controls.Add(this.encounterChargesControl);
            this.LayoutControl.Controls.Add(this.mtxtAmbWeight);
            this.LayoutControl.Controls.Add(this.SchedulingProviderEdit);
            this.LayoutControl.Controls.Add(this.PTAProviderEdit);
            this.LayoutControl.Controls.Add(this.edtDateOfServiceToEdit);
            this.LayoutControl.Controls.Add(this.txtBatchID1);
            this.LayoutControl.Controls.Add(this.edtPostDate1);
            this.LayoutControl.Controls.Add(this.DateOfServiceEdit);
            this.LayoutControl.Controls.Add(this.lblPrimaryEligibility);
            this.LayoutControl.Controls.Add(this.lblPrimaryEligibilityCheck);
            this.LayoutControl.Controls.Add(this.lblPrimaryEligibilityReport);
            this.LayoutControl.Controls.Add(this.lblSecondaryEligibility);
            this.LayoutControl.Controls.Add(this.lblSecondaryEligibilityCheck);
            this.LayoutControl.Controls.Add(this.lblSecondaryEligibilityReport);
            this.LayoutControl.Controls.Add(this.checkPrimaryPolicyActive);
            this.LayoutControl.Controls.Add(this.checkSecondaryPolicyActive);
            this.LayoutControl.Controls.Add(this.lblSecondaryEligibilityAlignment);
            this.LayoutControl.Controls.Add(this.lblPrimaryEligibilityAlignment);
            this.LayoutControl.Controls.Add(this.lblPrimaryInsurance);
            this.LayoutControl.Controls.Add(this.lblPrimaryICDCode);
            this.LayoutControl.Controls.Add(this.lblprimaryICDAdjustWidth);
            this.LayoutControl.Controls.Add(this.lblsecondaryICDAdjustWidth);
            this.LayoutControl.Controls.Add(this.lblSecondaryICDCode);
            this.LayoutControl.Controls.Add(this.lblSecondaryInsurance);
            this.LayoutControl.Controls.Add(this.secondaryClaimTypeEdit);
            this.LayoutControl.Controls.Add(this.modeComboBox);
            this.LayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutControl.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.DiagnosisGroup,
            this.HealthInformationGroup,
            this.RemarksGroup,
            this.OtherProviderLayoutItem,
            this.OperatingProviderLayoutItem,
            this.AdmissionGroup,
            this.ProncipalProcedureGroup,
            this.BillTypeGroup,
            this.PTAProviderLayoutItem});
            this.LayoutControl.LayoutVersion = "2";
            this.LayoutControl.Location = new System.Drawing.Point(0, 0);
            this.LayoutControl.Margin = new System.Windows.Forms.Padding(0);
            this.LayoutControl.Name = "LayoutControl";
            this.LayoutControl.OptionsFocus.AllowFocusControlOnActivatedTabPage = true;
            this.LayoutControl.OptionsFocus.AllowFocusReadonlyEditors = false;
            this.LayoutControl.OptionsFocus.MoveFocusDirection = DevExpress.XtraLayout.MoveFocusDirection.DownThenAcross;
            this.LayoutControl.Root = this.MainGroup;
            this.LayoutControl.Size = new System.Drawing.Size(1003, 1254);
            this.LayoutControl.TabIndex = 0;
            this.LayoutControl.Text = "Encounter Layout";
            this.LayoutControl.ShowCustomization += new System.EventHandler(this.LayoutControl_ShowCustomization);
            this.LayoutControl.HideCustomization += new System.EventHandler(this.LayoutControl_HideCustomization);
            this.LayoutControl.ShowContextMenu += new DevExpress.XtraLayout.LayoutMenuEventHandler(this.LayoutControl_ShowContextMenu);
            this.LayoutControl.LayoutUpgrade += new DevExpress.Utils.LayoutUpgadeEventHandler(this.LayoutControl_LayoutUpgrade);
            // 
            // DischargeHourEdit
            // 
            this.DischargeHourEdit.Location = new System.Drawing.Point(615, 944);
            this.DischargeHourEdit.Name = "DischargeHourEdit";
            this.DischargeHourEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DischargeHourEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Display", "Hour")});
            this.DischargeHourEdit.Properties.ImmediatePopup = true;
            this.DischargeHourEdit.Properties.NullText = "";
            this.DischargeHourEdit.Size = new System.Drawing.Size(365, 20);
            this.DischargeHourEdit.StyleController = this.LayoutControl;
            this.DischargeHourEdit.TabIndex = 157;
            // 
            // AdmissionHourEdit
            // 
            this.AdmissionHourEdit.Location = new System.Drawing.Point(123, 944);
            this.AdmissionHourEdit.Name = "AdmissionHourEdit";
            this.AdmissionHourEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AdmissionHourEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Display", "Hour")});
            this.AdmissionHourEdit.Properties.ImmediatePopup = true;
            this.AdmissionHourEdit.Properties.NullText = "";
            this.AdmissionHourEdit.Size = new System.Drawing.Size(365, 20);
            this.AdmissionHourEdit.StyleController = this.LayoutControl;
            this.AdmissionHourEdit.TabIndex = 156;
            // 
            // SupervisingProviderEdit
            // 
            this.SupervisingProviderEdit.ButtonEditDistance = 5;
            this.SupervisingProviderEdit.ButtonText = "Supervising Provider:";
            this.SupervisingProviderEdit.ButtonWidth = 120;
            this.SupervisingProviderEdit.Location = new System.Drawing.Point(6, 281);
            this.SupervisingProviderEdit.MaximumSize = new System.Drawing.Size(0, 20);
            this.SupervisingProviderEdit.Name = "SupervisingProviderEdit";
            this.SupervisingProviderEdit.ShowClearButton = true;
            this.SupervisingProviderEdit.Size = new System.Drawing.Size(481, 20);
            this.SupervisingProviderEdit.TabIndex = 152;
            // 
            // SubmitReasonEditCMS1500
            // 
            this.SubmitReasonEditCMS1500.Location = new System.Drawing.Point(129, 739);
            this.SubmitReasonEditCMS1500.Name = "SubmitReasonEditCMS1500";
            this.SubmitReasonEditCMS1500.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SubmitReasonEditCMS1500.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 50, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 200, "Name")});
            this.SubmitReasonEditCMS1500.Properties.ImmediatePopup = true;
            this.SubmitReasonEditCMS1500.Properties.NullText = "None";
            this.SubmitReasonEditCMS1500.Size = new System.Drawing.Size(359, 20);
            this.SubmitReasonEditCMS1500.StyleController = this.LayoutControl;
            this.SubmitReasonEditCMS1500.TabIndex = 151;
            this.SubmitReasonEditCMS1500.EditValueChanged += new System.EventHandler(this.SubmitReasonEdit_EditValueChanged);
            // 
            // SubmitReasonEditUB04
            // 
            this.SubmitReasonEditUB04.Location = new System.Drawing.Point(129, 739);
            this.SubmitReasonEditUB04.Name = "SubmitReasonEditUB04";
            this.SubmitReasonEditUB04.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SubmitReasonEditUB04.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 50, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 200, "Name")});
            this.SubmitReasonEditUB04.Properties.ImmediatePopup = true;
            this.SubmitReasonEditUB04.Properties.NullText = "None";
            this.SubmitReasonEditUB04.Size = new System.Drawing.Size(359, 20);
            this.SubmitReasonEditUB04.StyleController = this.LayoutControl;
            this.SubmitReasonEditUB04.TabIndex = 151;
            this.SubmitReasonEditUB04.EditValueChanged += new System.EventHandler(this.SubmitReasonEditUB04_EditValueChanged);
            // 
            // DocumentCtrlNumberEditCMS1500
            // 
            this.DocumentCtrlNumberEditCMS1500.Enabled = false;
            this.DocumentCtrlNumberEditCMS1500.Location = new System.Drawing.Point(129, 764);
            this.DocumentCtrlNumberEditCMS1500.Name = "DocumentCtrlNumberEditCMS1500";
            this.DocumentCtrlNumberEditCMS1500.Size = new System.Drawing.Size(359, 20);
            this.DocumentCtrlNumberEditCMS1500.StyleController = this.LayoutControl;
            this.DocumentCtrlNumberEditCMS1500.TabIndex = 150;
            // 
            // DocumentCtrlNumberEditUB04
            // 
            this.DocumentCtrlNumberEditUB04.Enabled = false;
            this.DocumentCtrlNumberEditUB04.Location = new System.Drawing.Point(129, 764);
            this.DocumentCtrlNumberEditUB04.Name = "DocumentCtrlNumberEditUB04";
            this.DocumentCtrlNumberEditUB04.Size = new System.Drawing.Size(359, 20);
            this.DocumentCtrlNumberEditUB04.StyleController = this.LayoutControl;
            this.DocumentCtrlNumberEditUB04.TabIndex = 150;
            // 
            // HealthGrid
            // 
            this.HealthGrid.ContextMenuStrip = this.HealthInformationGridMenu;
            this.HealthGrid.ExternalRepository = this.HealthInformationGridRepository;
            this.HealthGrid.Location = new System.Drawing.Point(6, 806);
            this.HealthGrid.MainView = this.HealthGridView;
            this.HealthGrid.MaximumSize = new System.Drawing.Size(0, 84);
            this.HealthGrid.MinimumSize = new System.Drawing.Size(0, 84);
            this.HealthGrid.Name = "HealthGrid";
            this.HealthGrid.Size = new System.Drawing.Size(974, 84);
            this.HealthGrid.TabIndex = 148;
            this.HealthGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.HealthGridView});
            // 
            // HealthInformationGridMenu
            // 
            this.HealthInformationGridMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeLineMenuItem});
            this.HealthInformationGridMenu.Name = "HealthInformationGridMenu";
            this.HealthInformationGridMenu.Size = new System.Drawing.Size(143, 26);
            // 
            // removeLineMenuItem
            // 
            this.removeLineMenuItem.Name = "removeLineMenuItem";
            this.removeLineMenuItem.Size = new System.Drawing.Size(142, 22);
            this.removeLineMenuItem.Text = "Remove Line";
            // 
            // HealthInformationGridRepository
            // 
            this.HealthInformationGridRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.TypeRepositoryItem,
            this.CodeRepositoryItem,
            this.DateRepositoryItem,
            this.AmountRepositoryItem,
            this.DiagnosisRepositoryItem});
            // 
            // TypeRepositoryItem
            // 
            this.TypeRepositoryItem.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.TypeRepositoryItem.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.TypeRepositoryItem.ImmediatePopup = true;
            this.TypeRepositoryItem.Name = "TypeRepositoryItem";
            this.TypeRepositoryItem.NullText = "";
            // 
            // CodeRepositoryItem
            // 
            this.CodeRepositoryItem.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CodeRepositoryItem.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 50, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, "Name")});
            this.CodeRepositoryItem.ImmediatePopup = true;
            this.CodeRepositoryItem.Name = "CodeRepositoryItem";
            this.CodeRepositoryItem.NullText = "";
            // 
            // DateRepositoryItem
            // 
            this.DateRepositoryItem.AutoHeight = false;
            this.DateRepositoryItem.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DateRepositoryItem.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.DateRepositoryItem.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.DateRepositoryItem.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.DateRepositoryItem.Name = "DateRepositoryItem";
            this.DateRepositoryItem.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // AmountRepositoryItem
            // 
            this.AmountRepositoryItem.AutoHeight = false;
            this.AmountRepositoryItem.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AmountRepositoryItem.DisplayFormat.FormatString = "c2";
            this.AmountRepositoryItem.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.AmountRepositoryItem.EditFormat.FormatString = "c2";
            this.AmountRepositoryItem.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.AmountRepositoryItem.Mask.EditMask = "c2";
            this.AmountRepositoryItem.Name = "AmountRepositoryItem";
            // 
            // DiagnosisRepositoryItem
            // 
            this.DiagnosisRepositoryItem.AutoHeight = false;
            this.DiagnosisRepositoryItem.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DiagnosisRepositoryItem.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", "Diagnosis", 100, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.DiagnosisRepositoryItem.ImmediatePopup = true;
            this.DiagnosisRepositoryItem.Name = "DiagnosisRepositoryItem";
            this.DiagnosisRepositoryItem.NullText = "";
            // 
            // HealthGridView
            // 
            this.HealthGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.HiCodeTypeColumn,
            this.HiCodeColumn,
            this.HiDateFromColumn,
            this.HiDateToColumn,
            this.HiAmountColumn});
            this.HealthGridView.GridControl = this.HealthGrid;
            this.HealthGridView.Name = "HealthGridView";
            this.HealthGridView.OptionsCustomization.AllowFilter = false;
            this.HealthGridView.OptionsNavigation.AutoFocusNewRow = true;
            this.HealthGridView.OptionsNavigation.EnterMoveNextColumn = true;
            this.HealthGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.HealthGridView.OptionsView.ShowGroupPanel = false;
            this.HealthGridView.OptionsView.ShowIndicator = false;
            // 
            // HiCodeTypeColumn
            // 
            this.HiCodeTypeColumn.Caption = "Type";
            this.HiCodeTypeColumn.ColumnEdit = this.TypeRepositoryItem;
            this.HiCodeTypeColumn.FieldName = "HealthCodeTypeID";
            this.HiCodeTypeColumn.Name = "HiCodeTypeColumn";
            this.HiCodeTypeColumn.OptionsColumn.AllowIncrementalSearch = false;
            this.HiCodeTypeColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.HiCodeTypeColumn.Visible = true;
            this.HiCodeTypeColumn.VisibleIndex = 0;
            this.HiCodeTypeColumn.Width = 130;
            // 
            // HiCodeColumn
            // 
            this.HiCodeColumn.Caption = "Code";
            this.HiCodeColumn.ColumnEdit = this.CodeRepositoryItem;
            this.HiCodeColumn.FieldName = "HealthCodeID";
            this.HiCodeColumn.Name = "HiCodeColumn";
            this.HiCodeColumn.OptionsColumn.AllowIncrementalSearch = false;
            this.HiCodeColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.HiCodeColumn.Visible = true;
            this.HiCodeColumn.VisibleIndex = 1;
            this.HiCodeColumn.Width = 492;
            // 
            // HiDateFromColumn
            // 
            this.HiDateFromColumn.Caption = "From Date";
            this.HiDateFromColumn.ColumnEdit = this.DateRepositoryItem;
            this.HiDateFromColumn.FieldName = "DateFrom";
            this.HiDateFromColumn.Name = "HiDateFromColumn";
            this.HiDateFromColumn.OptionsColumn.AllowIncrementalSearch = false;
            this.HiDateFromColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.HiDateFromColumn.Visible = true;
            this.HiDateFromColumn.VisibleIndex = 2;
            this.HiDateFromColumn.Width = 108;
            // 
            // HiDateToColumn
            // 
            this.HiDateToColumn.Caption = "To Date";
            this.HiDateToColumn.ColumnEdit = this.DateRepositoryItem;
            this.HiDateToColumn.FieldName = "DateTo";
            this.HiDateToColumn.Name = "HiDateToColumn";
            this.HiDateToColumn.OptionsColumn.AllowIncrementalSearch = false;
            this.HiDateToColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.HiDateToColumn.Visible = true;
            this.HiDateToColumn.VisibleIndex = 3;
            this.HiDateToColumn.Width = 108;
            // 
            // HiAmountColumn
            // 
            this.HiAmountColumn.Caption = "Amount";
            this.HiAmountColumn.ColumnEdit = this.AmountRepositoryItem;
            this.HiAmountColumn.FieldName = "Amount";
            this.HiAmountColumn.Name = "HiAmountColumn";
            this.HiAmountColumn.OptionsColumn.AllowIncrementalSearch = false;
            this.HiAmountColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.HiAmountColumn.Visible = true;
            this.HiAmountColumn.VisibleIndex = 4;
            this.HiAmountColumn.Width = 122;
            // 
            // FromAddressControl
            // 
            this.FromAddressControl.AddressButtonText = "Pick Up Address...";
            this.FromAddressControl.AddressButtonTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.FromAddressControl.AddressButtonWidth = 115;
            this.FromAddressControl.AddressCity = "";
            this.FromAddressControl.AddressCountry = "";
            this.FromAddressControl.AddressLine1MaxLength = -1;
            this.FromAddressControl.AddressLine2MaxLength = -1;
            this.FromAddressControl.AddressState = "";
            this.FromAddressControl.AddressStreetLine1 = "";
            this.FromAddressControl.AddressStreetLine2 = "";
            this.FromAddressControl.AddressText = "";
            this.FromAddressControl.AddressZipCode = "";
            this.FromAddressControl.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FromAddressControl.CityMaxLength = -1;
            this.FromAddressControl.CountryDataSource = null;
            this.FromAddressControl.CountryDisplayMember = "";
            this.FromAddressControl.CountryMaxLength = -1;
            this.FromAddressControl.CountryValueMember = "";
            this.FromAddressControl.ImageShown = false;
            this.FromAddressControl.Location = new System.Drawing.Point(6, 1020);
            this.FromAddressControl.MinimumSize = new System.Drawing.Size(0, 70);
            this.FromAddressControl.Name = "FromAddressControl";
            this.FromAddressControl.ReadOnly = false;
            this.FromAddressControl.Size = new System.Drawing.Size(483, 70);
            this.FromAddressControl.StateMaxLength = -1;
            this.FromAddressControl.TabIndex = 155;
            this.FromAddressControl.ValidateZipPlus4 = false;
            this.FromAddressControl.ZipCodeMaxLength = -1;
            // 
            // ToAddressControl
            // 
            this.ToAddressControl.AddressButtonText = "Drop Off Address...";
            this.ToAddressControl.AddressButtonTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.ToAddressControl.AddressButtonWidth = 115;
            this.ToAddressControl.AddressCity = "";
            this.ToAddressControl.AddressCountry = "";
            this.ToAddressControl.AddressLine1MaxLength = -1;
            this.ToAddressControl.AddressLine2MaxLength = -1;
            this.ToAddressControl.AddressState = "";
            this.ToAddressControl.AddressStreetLine1 = "";
            this.ToAddressControl.AddressStreetLine2 = "";
            this.ToAddressControl.AddressText = "";
            this.ToAddressControl.AddressZipCode = "";
            this.ToAddressControl.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ToAddressControl.CityMaxLength = -1;
            this.ToAddressControl.CountryDataSource = null;
            this.ToAddressControl.CountryDisplayMember = "";
            this.ToAddressControl.CountryMaxLength = -1;
            this.ToAddressControl.CountryValueMember = "";
            this.ToAddressControl.ImageShown = false;
            this.ToAddressControl.Location = new System.Drawing.Point(6, 1120);
            this.ToAddressControl.MinimumSize = new System.Drawing.Size(100, 65);
            this.ToAddressControl.Name = "ToAddressControl";
            this.ToAddressControl.ReadOnly = false;
            this.ToAddressControl.Size = new System.Drawing.Size(483, 65);
            this.ToAddressControl.StateMaxLength = -1;
            this.ToAddressControl.TabIndex = 154;
            this.ToAddressControl.ValidateZipPlus4 = false;
            this.ToAddressControl.ZipCodeMaxLength = -1;
            // 
            // RemarksEdit
            // 
            this.RemarksEdit.Location = new System.Drawing.Point(6, 1018);
            this.RemarksEdit.Margin = new System.Windows.Forms.Padding(0);
            this.RemarksEdit.MaximumSize = new System.Drawing.Size(0, 75);
            this.RemarksEdit.MinimumSize = new System.Drawing.Size(0, 75);
            this.RemarksEdit.Name = "RemarksEdit";
            this.RemarksEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.RemarksEdit.Size = new System.Drawing.Size(974, 75);
            this.RemarksEdit.StyleController = this.LayoutControl;
            this.RemarksEdit.TabIndex = 147;
            // 
            // OtherProviderEdit
            // 
            this.OtherProviderEdit.Location = new System.Drawing.Point(615, 132);
            this.OtherProviderEdit.Name = "OtherProviderEdit";
            this.OtherProviderEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.OtherProviderEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 100, "Other Provider")});
            this.OtherProviderEdit.Properties.ImmediatePopup = true;
            this.OtherProviderEdit.Properties.NullText = "None";
            this.OtherProviderEdit.Size = new System.Drawing.Size(365, 20);
            this.OtherProviderEdit.StyleController = this.LayoutControl;
            this.OtherProviderEdit.TabIndex = 146;
            // 
            // OperatingProviderEdit
            // 
            this.OperatingProviderEdit.Location = new System.Drawing.Point(123, 182);
            this.OperatingProviderEdit.Name = "OperatingProviderEdit";
            this.OperatingProviderEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.OperatingProviderEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 100, "Operating Provider")});
            this.OperatingProviderEdit.Properties.ImmediatePopup = true;
            this.OperatingProviderEdit.Properties.NullText = "None";
            this.OperatingProviderEdit.Size = new System.Drawing.Size(365, 20);
            this.OperatingProviderEdit.StyleController = this.LayoutControl;
            this.OperatingProviderEdit.TabIndex = 145;
            // 
            // AdminNotesEdit
            // 
            this.AdminNotesEdit.Location = new System.Drawing.Point(498, 1432);
            this.AdminNotesEdit.Name = "AdminNotesEdit";
            this.AdminNotesEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.AdminNotesEdit.Size = new System.Drawing.Size(482, 120);
            this.AdminNotesEdit.StyleController = this.LayoutControl;
            this.AdminNotesEdit.TabIndex = 143;
            // 
            // PracticeNotesEdit
            // 
            this.PracticeNotesEdit.Location = new System.Drawing.Point(6, 1432);
            this.PracticeNotesEdit.Name = "PracticeNotesEdit";
            this.PracticeNotesEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.PracticeNotesEdit.Size = new System.Drawing.Size(480, 120);
            this.PracticeNotesEdit.StyleController = this.LayoutControl;
            this.PracticeNotesEdit.TabIndex = 142;
            // 
            // AmountPaidEdit
            // 
            this.AmountPaidEdit.Location = new System.Drawing.Point(129, 355);
            this.AmountPaidEdit.Name = "AmountPaidEdit";
            this.AmountPaidEdit.Size = new System.Drawing.Size(358, 20);
            this.AmountPaidEdit.StyleController = this.LayoutControl;
            this.AmountPaidEdit.TabIndex = 141;
            // 
            // ClaimTypeEdit
            // 
            this.ClaimTypeEdit.Location = new System.Drawing.Point(0, 50);
            this.ClaimTypeEdit.Name = "ClaimTypeEdit";
            this.ClaimTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ClaimTypeEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Caption", "Claim Type")});
            this.ClaimTypeEdit.Properties.DropDownRows = 2;
            this.ClaimTypeEdit.Properties.ImmediatePopup = true;
            this.ClaimTypeEdit.Properties.NullText = "";
            this.ClaimTypeEdit.Size = new System.Drawing.Size(489, 25);
            this.ClaimTypeEdit.StyleController = this.LayoutControl;
            this.ClaimTypeEdit.TabIndex = 140;
            // 
            // AdmissionDischargeStatusEdit
            // 
            this.AdmissionDischargeStatusEdit.Location = new System.Drawing.Point(615, 969);
            this.AdmissionDischargeStatusEdit.Name = "AdmissionDischargeStatusEdit";
            this.AdmissionDischargeStatusEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AdmissionDischargeStatusEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 50, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, "Name")});
            this.AdmissionDischargeStatusEdit.Properties.ImmediatePopup = true;
            this.AdmissionDischargeStatusEdit.Properties.NullText = "None";
            this.AdmissionDischargeStatusEdit.Size = new System.Drawing.Size(365, 20);
            this.AdmissionDischargeStatusEdit.StyleController = this.LayoutControl;
            this.AdmissionDischargeStatusEdit.TabIndex = 139;
            // 
            // PointOfOriginEdit
            // 
            this.PointOfOriginEdit.Location = new System.Drawing.Point(615, 919);
            this.PointOfOriginEdit.Name = "PointOfOriginEdit";
            this.PointOfOriginEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PointOfOriginEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 50, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, "Name")});
            this.PointOfOriginEdit.Properties.ImmediatePopup = true;
            this.PointOfOriginEdit.Properties.NullText = "None";
            this.PointOfOriginEdit.Size = new System.Drawing.Size(365, 20);
            this.PointOfOriginEdit.StyleController = this.LayoutControl;
            this.PointOfOriginEdit.TabIndex = 137;
            // 
            // AdmissionTypeEdit
            // 
            this.AdmissionTypeEdit.Location = new System.Drawing.Point(123, 969);
            this.AdmissionTypeEdit.Name = "AdmissionTypeEdit";
            this.AdmissionTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AdmissionTypeEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 50, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, "Name")});
            this.AdmissionTypeEdit.Properties.ImmediatePopup = true;
            this.AdmissionTypeEdit.Properties.NullText = "None";
            this.AdmissionTypeEdit.Size = new System.Drawing.Size(365, 20);
            this.AdmissionTypeEdit.StyleController = this.LayoutControl;
            this.AdmissionTypeEdit.TabIndex = 136;
            // 
            // DRGEdit
            // 
            this.DRGEdit.Location = new System.Drawing.Point(615, 732);
            this.DRGEdit.Name = "DRGEdit";
            this.DRGEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.DRGEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 50, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, "Name")});
            this.DRGEdit.Properties.ImmediatePopup = true;
            this.DRGEdit.Properties.NullText = "None";
            this.DRGEdit.Size = new System.Drawing.Size(365, 20);
            this.DRGEdit.StyleController = this.LayoutControl;
            this.DRGEdit.TabIndex = 134;
            // 
            // AdmissionDateEdit
            // 
            this.AdmissionDateEdit.DefaultToCurrentYear = true;
            this.AdmissionDateEdit.EditValue = null;
            this.AdmissionDateEdit.Location = new System.Drawing.Point(123, 919);
            this.AdmissionDateEdit.Name = "AdmissionDateEdit";
            this.AdmissionDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AdmissionDateEdit.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.AdmissionDateEdit.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.AdmissionDateEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.AdmissionDateEdit.Properties.NullText = "None";
            this.AdmissionDateEdit.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.AdmissionDateEdit.Size = new System.Drawing.Size(365, 20);
            this.AdmissionDateEdit.StyleController = this.LayoutControl;
            this.AdmissionDateEdit.TabIndex = 133;
            // 
            // PrincipalProcedureDate
            // 
            this.PrincipalProcedureDate.DefaultToCurrentYear = true;
            this.PrincipalProcedureDate.EditValue = null;
            this.PrincipalProcedureDate.Location = new System.Drawing.Point(123, 757);
            this.PrincipalProcedureDate.Name = "PrincipalProcedureDate";
            this.PrincipalProcedureDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PrincipalProcedureDate.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.PrincipalProcedureDate.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.PrincipalProcedureDate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.PrincipalProcedureDate.Properties.NullText = "None";
            this.PrincipalProcedureDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.PrincipalProcedureDate.Size = new System.Drawing.Size(365, 20);
            this.PrincipalProcedureDate.StyleController = this.LayoutControl;
            this.PrincipalProcedureDate.TabIndex = 132;
            // 
            // PrincipalProcedureEdit
            // 
            this.PrincipalProcedureEdit.Location = new System.Drawing.Point(123, 732);
            this.PrincipalProcedureEdit.Name = "PrincipalProcedureEdit";
            this.PrincipalProcedureEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PrincipalProcedureEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProcedureCode", 100, "Principal Procedure")});
            this.PrincipalProcedureEdit.Properties.ImmediatePopup = true;
            this.PrincipalProcedureEdit.Properties.NullText = "None";
            this.PrincipalProcedureEdit.Size = new System.Drawing.Size(365, 20);
            this.PrincipalProcedureEdit.StyleController = this.LayoutControl;
            this.PrincipalProcedureEdit.TabIndex = 130;
            // 
            // AdmittingDiagnosis
            // 
            this.AdmittingDiagnosis.Location = new System.Drawing.Point(615, 683);
            this.AdmittingDiagnosis.Name = "AdmittingDiagnosis";
            this.AdmittingDiagnosis.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AdmittingDiagnosis.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", "Admitting Diagnosis", 100, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.AdmittingDiagnosis.Properties.ImmediatePopup = true;
            this.AdmittingDiagnosis.Properties.NullText = "None";
            this.AdmittingDiagnosis.Size = new System.Drawing.Size(365, 20);
            this.AdmittingDiagnosis.StyleController = this.LayoutControl;
            this.AdmittingDiagnosis.TabIndex = 129;
            // 
            // PrincipalDiagnosisEdit
            // 
            this.PrincipalDiagnosisEdit.Location = new System.Drawing.Point(123, 683);
            this.PrincipalDiagnosisEdit.Name = "PrincipalDiagnosisEdit";
            this.PrincipalDiagnosisEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PrincipalDiagnosisEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", "Principal Diagnosis", 100, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.PrincipalDiagnosisEdit.Properties.ImmediatePopup = true;
            this.PrincipalDiagnosisEdit.Properties.NullText = "None";
            this.PrincipalDiagnosisEdit.Size = new System.Drawing.Size(365, 20);
            this.PrincipalDiagnosisEdit.StyleController = this.LayoutControl;
            this.PrincipalDiagnosisEdit.TabIndex = 128;
            // 
            // AuthorizationEdit
            // 
            this.AuthorizationEdit.ButtonEditDistance = 5;
            this.AuthorizationEdit.ButtonText = "Prior Authorization...";
            this.AuthorizationEdit.ButtonWidth = 120;
            this.AuthorizationEdit.Location = new System.Drawing.Point(497, 108);
            this.AuthorizationEdit.MaximumSize = new System.Drawing.Size(0, 20);
            this.AuthorizationEdit.Name = "AuthorizationEdit";
            this.AuthorizationEdit.Searcheable = false;
            this.AuthorizationEdit.ShowClearButton = true;
            this.AuthorizationEdit.Size = new System.Drawing.Size(483, 20);
            this.AuthorizationEdit.State = Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl.States.Normal;
            this.AuthorizationEdit.TabIndex = 127;
            // 
            // ReferingProviderLookupBox
            // 
            this.ReferingProviderLookupBox.ButtonEditDistance = 5;
            this.ReferingProviderLookupBox.ButtonText = "Referring Provider...";
            this.ReferingProviderLookupBox.ButtonWidth = 117;
            this.ReferingProviderLookupBox.Location = new System.Drawing.Point(497, 231);
            this.ReferingProviderLookupBox.MaximumSize = new System.Drawing.Size(0, 20);
            this.ReferingProviderLookupBox.Name = "ReferingProviderLookupBox";
            this.ReferingProviderLookupBox.ShowClearButton = true;
            this.ReferingProviderLookupBox.Size = new System.Drawing.Size(483, 20);
            this.ReferingProviderLookupBox.TabIndex = 126;
            // 
            // CaseLookupEdit
            // 
            this.CaseLookupEdit.ButtonEditDistance = 5;
            this.CaseLookupEdit.ButtonText = "Case...";
            this.CaseLookupEdit.ButtonWidth = 120;
            this.CaseLookupEdit.Enabled = false;
            this.CaseLookupEdit.Location = new System.Drawing.Point(6, 108);
            this.CaseLookupEdit.MaximumSize = new System.Drawing.Size(0, 20);
            this.CaseLookupEdit.Name = "CaseLookupEdit";
            this.CaseLookupEdit.ShowClearButton = true;
            this.CaseLookupEdit.Size = new System.Drawing.Size(481, 20);
            this.CaseLookupEdit.TabIndex = 125;
            // 
            // PatientEdit
            // 
            this.PatientEdit.ButtonEditDistance = 5;
            this.PatientEdit.ButtonText = "Patient...";
            this.PatientEdit.ButtonWidth = 120;
            this.PatientEdit.Location = new System.Drawing.Point(6, 83);
            this.PatientEdit.Margin = new System.Windows.Forms.Padding(0);
            this.PatientEdit.MaximumSize = new System.Drawing.Size(0, 20);
            this.PatientEdit.Name = "PatientEdit";
            this.PatientEdit.ShowClearButton = true;
            this.PatientEdit.Size = new System.Drawing.Size(481, 20);
            this.PatientEdit.TabIndex = 124;
            // 
            // AppointmentEdit
            // 
            this.AppointmentEdit.ButtonEditDistance = 5;
            this.AppointmentEdit.ButtonText = "Appointment...";
            this.AppointmentEdit.ButtonWidth = 120;
            this.AppointmentEdit.Location = new System.Drawing.Point(0, 0);
            this.AppointmentEdit.Margin = new System.Windows.Forms.Padding(0);
            this.AppointmentEdit.Name = "AppointmentEdit";
            this.AppointmentEdit.ShowClearButton = true;
            this.AppointmentEdit.Size = new System.Drawing.Size(491, 20);
            this.AppointmentEdit.TabIndex = 123;
            this.AppointmentEdit.MinimumSize = new System.Drawing.Size(350, 20);
            // 
            // EDIClaimNoteTypeCMS1500
            // 
            this.EDIClaimNoteTypeCMS1500.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.EDIClaimNoteTypeCMS1500.FormattingEnabled = true;
            this.EDIClaimNoteTypeCMS1500.Location = new System.Drawing.Point(621, 789);
            this.EDIClaimNoteTypeCMS1500.Name = "EDIClaimNoteTypeCMS1500";
            this.EDIClaimNoteTypeCMS1500.Size = new System.Drawing.Size(359, 21);
            this.EDIClaimNoteTypeCMS1500.TabIndex = 0;
            // 
            // EDIClaimNoteTypeUB04
            // 
            this.EDIClaimNoteTypeUB04.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.EDIClaimNoteTypeUB04.FormattingEnabled = true;
            this.EDIClaimNoteTypeUB04.Location = new System.Drawing.Point(621, 789);
            this.EDIClaimNoteTypeUB04.Name = "EDIClaimNoteTypeUB04";
            this.EDIClaimNoteTypeUB04.Size = new System.Drawing.Size(359, 21);
            this.EDIClaimNoteTypeUB04.TabIndex = 0;
            // 
            // _crcRemove
            // 
            this._crcRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._crcRemove.Location = new System.Drawing.Point(457, 1240);
            this._crcRemove.MinimumSize = new System.Drawing.Size(24, 0);
            this._crcRemove.Name = "_crcRemove";
            this._crcRemove.Size = new System.Drawing.Size(32, 70);
            this._crcRemove.TabIndex = 1;
            this._crcRemove.Text = "<";
            // 
            // listCRC3CodesSelected
            // 
            this.listCRC3CodesSelected.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.listCRC3CodesSelected.BackColor = System.Drawing.Color.White;
            this.listCRC3CodesSelected.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.listCRC3CodesSelected.Caption = "Selected";
            this.listCRC3CodesSelected.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.24F);
            this.listCRC3CodesSelected.CaptionFontColor = System.Drawing.SystemColors.ControlText;
            this.listCRC3CodesSelected.ItemsIdent = 9;
            this.listCRC3CodesSelected.ItemsTop = 0;
            this.listCRC3CodesSelected.ListFont = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listCRC3CodesSelected.ListFontColor = System.Drawing.SystemColors.WindowText;
        }

    }
}
