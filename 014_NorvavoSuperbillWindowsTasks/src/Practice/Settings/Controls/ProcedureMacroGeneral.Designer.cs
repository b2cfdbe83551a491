namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    partial class ProcedureMacroGeneral
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.DoctorEdit = new System.Windows.Forms.ComboBox();
            this.edtDescription = new System.Windows.Forms.TextBox();
            this.DoctorLabel = new System.Windows.Forms.Label();
            this.edtName = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.icdModePanel = new System.Windows.Forms.Panel();
            this.edtActive = new System.Windows.Forms.CheckBox();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuRemoveProcedure = new System.Windows.Forms.ToolStripMenuItem();
            this.Repository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.reposProcedure = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposModifier = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposDiagnosis = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposRevenueCode = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposEDIServiceNoteReferenceCode = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposEDIServiceNote = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.reposTypeOfServiceCode = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.ICDModeEdit = new Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProcedure = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCalcEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.colDiag1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiag2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiag3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiag4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRevCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEDIServiceNoteReferenceCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEDIServiceNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTypeOfServiceCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNdc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNdcUnitCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNdcUnitOfMeasure = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposNDCtext = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.reposUnitCount = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.reposUnitOfMeasure = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.linePanel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlLeft.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.icdModePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reposProcedure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposModifier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDiagnosis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposRevenueCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEDIServiceNoteReferenceCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEDIServiceNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposTypeOfServiceCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ICDModeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposNDCtext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposUnitCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposUnitOfMeasure)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.DoctorEdit);
            this.pnlLeft.Controls.Add(this.edtDescription);
            this.pnlLeft.Controls.Add(this.DoctorLabel);
            this.pnlLeft.Controls.Add(this.edtName);
            this.pnlLeft.Controls.Add(this.lblDescription);
            this.pnlLeft.Controls.Add(this.lblName);
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(379, 125);
            this.pnlLeft.TabIndex = 0;
            // 
            // DoctorEdit
            // 
            this.DoctorEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.DoctorEdit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DoctorEdit.FormattingEnabled = true;
            this.DoctorEdit.Location = new System.Drawing.Point(71, 30);
            this.DoctorEdit.Name = "DoctorEdit";
            this.DoctorEdit.Size = new System.Drawing.Size(302, 21);
            this.DoctorEdit.TabIndex = 4;
            // 
            // edtDescription
            // 
            this.edtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.edtDescription.Location = new System.Drawing.Point(71, 56);
            this.edtDescription.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.edtDescription.Multiline = true;
            this.edtDescription.Name = "edtDescription";
            this.edtDescription.Size = new System.Drawing.Size(302, 68);
            this.edtDescription.TabIndex = 5;
            // 
            // DoctorLabel
            // 
            this.DoctorLabel.AutoSize = true;
            this.DoctorLabel.Location = new System.Drawing.Point(5, 33);
            this.DoctorLabel.Name = "DoctorLabel";
            this.DoctorLabel.Size = new System.Drawing.Size(39, 13);
            this.DoctorLabel.TabIndex = 1;
            this.DoctorLabel.Text = "Doctor";
            // 
            // edtName
            // 
            this.edtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.edtName.Location = new System.Drawing.Point(71, 5);
            this.edtName.Name = "edtName";
            this.edtName.Size = new System.Drawing.Size(302, 20);
            this.edtName.TabIndex = 3;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(5, 59);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(5, 10, 3, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(60, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Description";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(5, 8);
            this.lblName.Margin = new System.Windows.Forms.Padding(5, 5, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.edtActive);
            this.pnlRight.Location = new System.Drawing.Point(379, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(449, 125);
            this.pnlRight.TabIndex = 1;
            // 
            // icdModePanel
            // 
            this.icdModePanel.Controls.Add(this.ICDModeEdit);
            this.icdModePanel.Controls.Add(this.label2);
            this.icdModePanel.Location = new System.Drawing.Point(5, 144);
            this.icdModePanel.Name = "icdModePanel";
            this.icdModePanel.Size = new System.Drawing.Size(374, 20);
            this.icdModePanel.TabIndex = 1;
            // 
            // edtActive
            // 
            this.edtActive.AutoSize = true;
            this.edtActive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.edtActive.Location = new System.Drawing.Point(0, 4);
            this.edtActive.Name = "edtActive";
            this.edtActive.Size = new System.Drawing.Size(56, 17);
            this.edtActive.TabIndex = 0;
            this.edtActive.Text = "Active";
            this.edtActive.UseVisualStyleBackColor = true;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.ContextMenuStrip = this.contextMenu;
            this.grid.EmbeddedNavigator.Name = "";
            this.grid.ExternalRepository = this.Repository;
            this.grid.Location = new System.Drawing.Point(5, 167);
            this.grid.LookAndFeel.UseDefaultLookAndFeel = false;
            this.grid.MainView = this.gridView;
            this.grid.Margin = new System.Windows.Forms.Padding(5, 3, 5, 5);
            this.grid.Name = "grid";
            this.grid.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCalcEdit1});
            this.grid.Size = new System.Drawing.Size(823, 432);
            this.grid.TabIndex = 4;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView,
            this.gridView2});
            this.grid.EditorKeyDown += new System.Windows.Forms.KeyEventHandler(this.grid_EditorKeyDown);
            this.grid.Enter += new System.EventHandler(this.grid_Enter);
            this.grid.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.grid_ProcessGridKey);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRemoveProcedure});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(175, 26);
            // 
            // menuRemoveProcedure
            // 
            this.menuRemoveProcedure.Name = "menuRemoveProcedure";
            this.menuRemoveProcedure.Size = new System.Drawing.Size(174, 22);
            this.menuRemoveProcedure.Text = "&Remove Procedure";
            this.menuRemoveProcedure.Click += new System.EventHandler(this.menuRemoveProcedure_Click);
            // 
            // Repository
            // 
            this.Repository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.reposProcedure,
            this.reposModifier,
            this.reposDiagnosis,
            this.reposRevenueCode,
            this.reposEDIServiceNoteReferenceCode,
            this.reposEDIServiceNote,
            this.reposTypeOfServiceCode});
            // 
            // reposProcedure
            // 
            this.reposProcedure.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposProcedure.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProcedureCode", "Code", 50, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.reposProcedure.DisplayMember = "ProcedureCode";
            this.reposProcedure.Name = "reposProcedure";
            this.reposProcedure.NullText = "";
            this.reposProcedure.ValueMember = "ProcedureCodeDictionaryID";
            // 
            // reposModifier
            // 
            this.reposModifier.AutoHeight = false;
            this.reposModifier.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposModifier.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description", 60)});
            this.reposModifier.DisplayMember = "Code";
            this.reposModifier.Name = "reposModifier";
            this.reposModifier.NullText = "";
            this.reposModifier.PopupWidth = 300;
            this.reposModifier.ValueMember = "Code";
            // 
            // reposDiagnosis
            // 
            this.reposDiagnosis.AutoHeight = false;
            this.reposDiagnosis.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposDiagnosis.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", "Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None)});
            this.reposDiagnosis.DisplayMember = "DiagnosisCode";
            this.reposDiagnosis.Name = "reposDiagnosis";
            this.reposDiagnosis.NullText = "";
            this.reposDiagnosis.ValueMember = "DiagnosisCodedictionaryID";
            // 
            // reposRevenueCode
            // 
            this.reposRevenueCode.AutoHeight = false;
            this.reposRevenueCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposRevenueCode.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", 30, "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("StandardAbbrevation", 250, "Description")});
            this.reposRevenueCode.DisplayMember = "Code";
            this.reposRevenueCode.ImmediatePopup = true;
            this.reposRevenueCode.Name = "reposRevenueCode";
            this.reposRevenueCode.NullText = "";
            this.reposRevenueCode.PopupWidth = 500;
            this.reposRevenueCode.ShowHeader = false;
            this.reposRevenueCode.ValueMember = "RevenueCodeID";
            // 
            // reposEDIServiceNoteReferenceCode
            // 
            this.reposEDIServiceNoteReferenceCode.AutoHeight = false;
            this.reposEDIServiceNoteReferenceCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposEDIServiceNoteReferenceCode.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Definition", "Definition", 60)});
            this.reposEDIServiceNoteReferenceCode.DisplayMember = "Code";
            this.reposEDIServiceNoteReferenceCode.Name = "reposEDIServiceNoteReferenceCode";
            this.reposEDIServiceNoteReferenceCode.NullText = "";
            this.reposEDIServiceNoteReferenceCode.ValueMember = "Code";
            // 
            // reposEDIServiceNote
            // 
            this.reposEDIServiceNote.AutoHeight = false;
            this.reposEDIServiceNote.MaxLength = 80;
            this.reposEDIServiceNote.Name = "reposEDIServiceNote";
            // 
            // reposTypeOfServiceCode
            // 
            this.reposTypeOfServiceCode.AutoHeight = false;
            this.reposTypeOfServiceCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposTypeOfServiceCode.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Definition", 60)});
            this.reposTypeOfServiceCode.DisplayMember = "Code";
            this.reposTypeOfServiceCode.Name = "reposTypeOfServiceCode";
            this.reposTypeOfServiceCode.NullText = "";
            this.reposTypeOfServiceCode.ValueMember = "Code";
            // 
            // ICDModeEdit
            // 
            this.ICDModeEdit.Location = new System.Drawing.Point(69, 0);
            this.ICDModeEdit.Name = "ICDModeEdit";
            this.ICDModeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ICDModeEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ICDMode", "ICDMode")});
            this.ICDModeEdit.Properties.ImmediatePopup = true;
            this.ICDModeEdit.Properties.NullText = "ICD-9";
            this.ICDModeEdit.Size = new System.Drawing.Size(302, 20);
            this.ICDModeEdit.Properties.DropDownRows = 3;
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colProcedure,
            this.colModifier1,
            this.colModifier2,
            this.colModifier3,
            this.colModifier4,
            this.colUnits,
            this.colDiag1,
            this.colDiag2,
            this.colDiag3,
            this.colDiag4,
            this.colRevCode,
            this.colEDIServiceNoteReferenceCode,
            this.colEDIServiceNote,
            this.colTypeOfServiceCode,
            this.colNdc,
            this.colNdcUnitCount,
            this.colNdcUnitOfMeasure});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsNavigation.AutoFocusNewRow = true;
            this.gridView.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.ColumnPositionChanged += new System.EventHandler(this.GridViewOnColumnPositionChanged);
            // 
            // colProcedure
            // 
            this.colProcedure.Caption = "Procedure";
            this.colProcedure.ColumnEdit = this.reposProcedure;
            this.colProcedure.Name = "colProcedure";
            this.colProcedure.Visible = true;
            this.colProcedure.VisibleIndex = 0;
            // 
            // colModifier1
            // 
            this.colModifier1.Caption = "Mod 1";
            this.colModifier1.ColumnEdit = this.reposModifier;
            this.colModifier1.Name = "colModifier1";
            this.colModifier1.Visible = true;
            this.colModifier1.VisibleIndex = 1;
            // 
            // colModifier2
            // 
            this.colModifier2.Caption = "Mod 2";
            this.colModifier2.ColumnEdit = this.reposModifier;
            this.colModifier2.Name = "colModifier2";
            this.colModifier2.Visible = true;
            this.colModifier2.VisibleIndex = 2;
            // 
            // colModifier3
            // 
            this.colModifier3.Caption = "Mod 3";
            this.colModifier3.ColumnEdit = this.reposModifier;
            this.colModifier3.Name = "colModifier3";
            this.colModifier3.Visible = true;
            this.colModifier3.VisibleIndex = 3;
            // 
            // colModifier4
            // 
            this.colModifier4.Caption = "Mod 4";
            this.colModifier4.ColumnEdit = this.reposModifier;
            this.colModifier4.Name = "colModifier4";
            this.colModifier4.Visible = true;
            this.colModifier4.VisibleIndex = 4;
            // 
            // colUnits
            // 
            this.colUnits.Caption = "Units";
            this.colUnits.ColumnEdit = this.repositoryItemCalcEdit1;
            this.colUnits.Name = "colUnits";
            this.colUnits.Visible = true;
            this.colUnits.VisibleIndex = 5;
            // 
            // repositoryItemCalcEdit1
            // 
            this.repositoryItemCalcEdit1.AutoHeight = false;
            this.repositoryItemCalcEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCalcEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemCalcEdit1.Name = "repositoryItemCalcEdit1";
            // 
            // colDiag1
            // 
            this.colDiag1.Caption = "Diag 1";
            this.colDiag1.ColumnEdit = this.reposDiagnosis;
            this.colDiag1.Name = "colDiag1";
            this.colDiag1.Visible = true;
            this.colDiag1.VisibleIndex = 6;
            // 
            // colDiag2
            // 
            this.colDiag2.Caption = "Diag 2";
            this.colDiag2.ColumnEdit = this.reposDiagnosis;
            this.colDiag2.Name = "colDiag2";
            this.colDiag2.Visible = true;
            this.colDiag2.VisibleIndex = 7;
            // 
            // colDiag3
            // 
            this.colDiag3.Caption = "Diag 3";
            this.colDiag3.ColumnEdit = this.reposDiagnosis;
            this.colDiag3.Name = "colDiag3";
            this.colDiag3.Visible = true;
            this.colDiag3.VisibleIndex = 8;
            // 
            // colDiag4
            // 
            this.colDiag4.Caption = "Diag 4";
            this.colDiag4.ColumnEdit = this.reposDiagnosis;
            this.colDiag4.Name = "colDiag4";
            this.colDiag4.Visible = true;
            this.colDiag4.VisibleIndex = 9;
            // 
            // colRevCode
            // 
            this.colRevCode.Caption = "Rev Code";
            this.colRevCode.ColumnEdit = this.reposRevenueCode;
            this.colRevCode.FieldName = "RevenueCodeID";
            this.colRevCode.Name = "colRevCode";
            this.colRevCode.Visible = true;
            this.colRevCode.VisibleIndex = 10;
            // 
            // colEDIServiceNoteReferenceCode
            // 
            this.colEDIServiceNoteReferenceCode.Caption = "Ref. Code";
            this.colEDIServiceNoteReferenceCode.ColumnEdit = this.reposEDIServiceNoteReferenceCode;
            this.colEDIServiceNoteReferenceCode.FieldName = "EDIServiceNoteReferenceCode";
            this.colEDIServiceNoteReferenceCode.Name = "colEDIServiceNoteReferenceCode";
            this.colEDIServiceNoteReferenceCode.Visible = true;
            this.colEDIServiceNoteReferenceCode.VisibleIndex = 11;
            // 
            // colEDIServiceNote
            // 
            this.colEDIServiceNote.Caption = "Line Note";
            this.colEDIServiceNote.ColumnEdit = this.reposEDIServiceNote;
            this.colEDIServiceNote.FieldName = "EDIServiceNote";
            this.colEDIServiceNote.Name = "colEDIServiceNote";
            this.colEDIServiceNote.Visible = true;
            this.colEDIServiceNote.VisibleIndex = 12;
            // 
            // colTypeOfServiceCode
            // 
            this.colTypeOfServiceCode.Caption = "TOS";
            this.colTypeOfServiceCode.ColumnEdit = this.reposTypeOfServiceCode;
            this.colTypeOfServiceCode.FieldName = "TypeOfServiceCode";
            this.colTypeOfServiceCode.Name = "colTypeOfServiceCode";
            this.colTypeOfServiceCode.Visible = true;
            this.colTypeOfServiceCode.VisibleIndex = 13;
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.grid;
            this.gridView2.Name = "gridView2";
            // 
            // linePanel2
            // 
            this.linePanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.linePanel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.linePanel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linePanel2.Location = new System.Drawing.Point(71, 135);
            this.linePanel2.Name = "linePanel2";
            this.linePanel2.Size = new System.Drawing.Size(750, 1);
            this.linePanel2.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Procedures";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Mode:";
            // 
            // reposNDCtext
            // 
            this.reposNDCtext.MaxLength = 11;
            this.reposNDCtext.Name = "reposNDCtext";
            // 
            // reposUnitCount
            // 
            this.reposUnitCount.AutoHeight = false;
            this.reposUnitCount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposUnitCount.DisplayFormat.FormatString = "f3";
            this.reposUnitCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposUnitCount.EditFormat.FormatString = "f3";
            this.reposUnitCount.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposUnitCount.Mask.EditMask = "f3";
            this.reposUnitCount.Mask.UseMaskAsDisplayFormat = true;
            this.reposUnitCount.Name = "reposUnitCount";
            this.reposUnitCount.ShowCloseButton = true;
            // 
            // reposUnitOfMeasure
            // 
            this.reposUnitOfMeasure.AutoHeight = false;
            this.reposUnitOfMeasure.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposUnitOfMeasure.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Unit Of Measure Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 40, "Name")});
            this.reposUnitOfMeasure.ImmediatePopup = true;
            this.reposUnitOfMeasure.DisplayMember = "Code";
            this.reposUnitOfMeasure.Name = "reposUnitOfMeasure";
            this.reposUnitOfMeasure.NullText = "";
            this.reposUnitOfMeasure.PopupWidth = 300;
            this.reposUnitOfMeasure.ShowHeader = false;
            this.reposUnitOfMeasure.ValueMember = "Code";
            // 
            // colNdc
            // 
            this.colNdc.Caption = "NDC";
            this.colNdc.Name = "_colNdc";
            this.colNdc.ColumnEdit = this.reposNDCtext;
            this.colNdc.VisibleIndex = 14;
            this.colNdc.Width = 46;
            this.colNdc.Visible = true;
            this.colNdc.ToolTip = "National Drug Code";
            this.colNdc.OptionsColumn.ShowInCustomizationForm = true;
            // 
            // colNdcUnitCount
            // 
            this.colNdcUnitCount.Caption = "UC";
            this.colNdcUnitCount.Name = "_colNdcUnitCount";
            this.colNdcUnitCount.ColumnEdit = this.reposUnitCount;
            this.colNdcUnitCount.SummaryItem.DisplayFormat = "{8:n3}";
            this.colNdcUnitCount.Visible = true;
            this.colNdcUnitCount.VisibleIndex = 15;
            this.colNdcUnitCount.Width = 46;
            this.colNdcUnitCount.ToolTip = "NDC Unit Count";
            this.colNdcUnitCount.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colNdcUnitOfMeasure
            // 
            this.colNdcUnitOfMeasure.Caption = "UM";
            this.colNdcUnitOfMeasure.Name = "colNdcUnitOfMeasure";
            this.colNdcUnitOfMeasure.ColumnEdit = this.reposUnitOfMeasure;
            this.colNdcUnitOfMeasure.Visible = true;
            this.colNdcUnitOfMeasure.VisibleIndex = 16;
            this.colNdcUnitOfMeasure.Width = 46;
            this.colNdcUnitOfMeasure.ToolTip = "NDC Unit of Measure";
            this.colNdcUnitOfMeasure.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ProcedureMacroGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.linePanel2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.icdModePanel);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlLeft);
            this.Name = "ProcedureMacroGeneral";
            this.Size = new System.Drawing.Size(833, 584);
            this.SizeChanged += new System.EventHandler(this.ProcedureMacroGeneral_SizeChanged);
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.pnlRight.ResumeLayout(false);
            this.pnlRight.PerformLayout();
            this.icdModePanel.ResumeLayout(false);
            this.icdModePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.reposProcedure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposModifier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDiagnosis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposRevenueCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEDIServiceNoteReferenceCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEDIServiceNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposTypeOfServiceCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ICDModeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposNDCtext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposUnitCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposUnitOfMeasure)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.Panel icdModePanel;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblName;
        public System.Windows.Forms.TextBox edtName;
        public System.Windows.Forms.TextBox edtDescription;
        public System.Windows.Forms.CheckBox edtActive;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraEditors.Repository.PersistentRepository Repository;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit1;
        private System.Windows.Forms.Panel linePanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        protected internal UI.Controls.DevExWrapper.LookUpEditEx ICDModeEdit;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuRemoveProcedure;
        private System.Windows.Forms.Label DoctorLabel;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit reposEDIServiceNote;
        public System.Windows.Forms.ComboBox DoctorEdit;
        public DevExpress.XtraGrid.Columns.GridColumn colProcedure;
        public DevExpress.XtraGrid.Columns.GridColumn colModifier1;
        public DevExpress.XtraGrid.Columns.GridColumn colModifier2;
        public DevExpress.XtraGrid.Columns.GridColumn colModifier3;
        public DevExpress.XtraGrid.Columns.GridColumn colModifier4;
        public DevExpress.XtraGrid.Columns.GridColumn colUnits;
        public DevExpress.XtraGrid.Columns.GridColumn colDiag1;
        public DevExpress.XtraGrid.Columns.GridColumn colDiag2;
        public DevExpress.XtraGrid.Columns.GridColumn colDiag3;
        public DevExpress.XtraGrid.Columns.GridColumn colDiag4;
        public DevExpress.XtraGrid.Columns.GridColumn colRevCode;
        public DevExpress.XtraGrid.Views.Grid.GridView gridView;
        public DevExpress.XtraGrid.GridControl grid;
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposProcedure;
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposModifier;
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposDiagnosis;
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposRevenueCode;
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposEDIServiceNoteReferenceCode;
        public DevExpress.XtraGrid.Columns.GridColumn colEDIServiceNoteReferenceCode;
        public DevExpress.XtraGrid.Columns.GridColumn colEDIServiceNote;
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposTypeOfServiceCode;
        public DevExpress.XtraGrid.Columns.GridColumn colTypeOfServiceCode;
        public DevExpress.XtraGrid.Columns.GridColumn colNdc;
        public DevExpress.XtraGrid.Columns.GridColumn colNdcUnitCount;
        public DevExpress.XtraGrid.Columns.GridColumn colNdcUnitOfMeasure;
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit reposNDCtext;
        public DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit reposUnitCount;
        public DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposUnitOfMeasure;
    }
}
