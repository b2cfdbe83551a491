#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Norvavo.Data.Records;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterChargesControl : XtraUserControl
    {
        #region Designer Controls

        /// <summary>
        /// Designer-built layout: repository editors are created and initialized first, then
        /// columns bind to them. Unit Charge cells at or below zero are tinted, and footer totals
        /// sum units and charges.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.colAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposCharge = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this._grid = new DevExpress.XtraGrid.GridControl();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip();
            this.mnuProcedureRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRefreshAllFees = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSelectDiagnosis = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCustomize = new System.Windows.Forms.ToolStripMenuItem();
            this.persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.reposDate = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.reposProcedure = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposModifier = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposDiagnosis = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.reposUnits = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.reposApplyCopay = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.reposMinutes = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.reposRevenueCode = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this._reposNdcText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._reposUnitCount = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this._reposUnitOfMeasure = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this._gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colServiceDateFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colServiceDateTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAssessmentDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProcedure = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifier4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiag1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiag2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiag3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDiag4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEDIServiceNoteReferenceCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colNdc = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colNdcUnitCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colNdcUnitOfMeasure = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposEDIServiceNoteReferenceCode = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colEDIServiceNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryEDIServiceNote = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colTypeOfServiceCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposTypeOfServiceCode = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colNonCoveredCharges = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTotalCharge = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAnesthesiaTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colApplyPayment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPatientResponsibility = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRevenue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDoctor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposDoctor = new Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.RepositoryItemLookUpEditEx();
            this.colStartTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposStartTime = new DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit();
            this.colEndTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposEndTime = new DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit();
            this.colConcurrentProcedures = new DevExpress.XtraGrid.Columns.GridColumn();
            this.reposConcurrentProcedures = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.lblTotal = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.reposCharge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDate.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposProcedure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposModifier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDiagnosis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposApplyCopay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposRevenueCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEDIServiceNoteReferenceCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEDIServiceNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposTypeOfServiceCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDoctor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposConcurrentProcedures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._reposNdcText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._reposUnitCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._reposUnitOfMeasure)).BeginInit();
            this.SuspendLayout();
            // 
            // colAmount
            // 
            this.colAmount.Caption = "Unit Charge";
            this.colAmount.ColumnEdit = this.reposCharge;
            this.colAmount.Name = "colAmount";
            this.colAmount.OptionsColumn.AllowMove = false;
            this.colAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.colAmount.Visible = true;
            this.colAmount.VisibleIndex = 5;
            this.colAmount.Width = 43;
            // 
            // reposCharge
            // 
            this.reposCharge.AutoHeight = false;
            this.reposCharge.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposCharge.DisplayFormat.FormatString = "c2";
            this.reposCharge.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposCharge.Mask.EditMask = "c2";
            this.reposCharge.Name = "reposCharge";
            this.reposCharge.ShowCloseButton = true;
            // 
            // _grid
            // 
            this._grid.ContextMenuStrip = this.contextMenu;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // 
            // 
            this._grid.EmbeddedNavigator.Buttons.First.Visible = false;
            this._grid.ExternalRepository = this.persistentRepository;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.MainView = this._gridView;
            this._grid.Name = "_grid";
            this._grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.reposEDIServiceNoteReferenceCode,
            this.repositoryEDIServiceNote,
            this.reposTypeOfServiceCode,
            this.reposStartTime,
            this.reposEndTime,
            this.reposDoctor,
            this.reposConcurrentProcedures});
            this._grid.Size = new System.Drawing.Size(728, 263);
            this._grid.TabIndex = 0;
            this._grid.ToolTipController = this.toolTipController;
            this._grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gridView});
            this._grid.EditorKeyDown += new System.Windows.Forms.KeyEventHandler(this._grid_EditorKeyDown);
            this._grid.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this._grid_ProcessGridKey);
            this._gridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._grid_ColumnClick);
            this._gridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this._grid_ColumnClick);
            this._gridView.ColumnPositionChanged += new System.EventHandler(this.GridViewOnColumnPositionChanged);
            this._gridView.OptionsMenu.EnableFooterMenu = false;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSelectDiagnosis,
            this.menuItem2,
            this.mnuProcedureRemove,
            this.mnuRefreshAllFees,
            new System.Windows.Forms.ToolStripSeparator(),
            this.mnuMoveUp,
            this.mnuMoveDown,
            new System.Windows.Forms.ToolStripSeparator(),
            this.mnuCustomize});
            // 
            // mnuMoveDown
            // 
            this.mnuMoveDown.Text = "Move Down";
            this.mnuMoveDown.Click += new System.EventHandler(this.mnuMoveDown_Click);
            // 
            // mnuMoveUp
            // 
            this.mnuMoveUp.Text = "Move Up";
            this.mnuMoveUp.Click += new System.EventHandler(this.mnuMoveUp_Click);
            // 
            // mnuProcedureRemove
            // 
            this.mnuProcedureRemove.Text = "&Remove Procedure";
            this.mnuProcedureRemove.Click += new System.EventHandler(this.mnuProcedureRemove_Click);
            // 
            // mnuRefreshAllFees
            // 
            this.mnuRefreshAllFees.Text = "Refresh All &Fees";
            this.mnuRefreshAllFees.Click += new System.EventHandler(this.mnuRefreshAllFees_Click);
            // 
            // mnuSelectDiagnosis
            // 
            this.mnuSelectDiagnosis.Text = "Select Diagnosis...   ";
            this.mnuSelectDiagnosis.Click += new System.EventHandler(this.SelectDiagnosis_Click);
            this.mnuSelectDiagnosis.Visible = false;
            this.mnuSelectDiagnosis.ShortcutKeyDisplayString = "Shift+?";
            // 
            // mnuCustomize
            // 
            this.mnuCustomize.Text = "&Customize";
            this.mnuCustomize.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // persistentRepository
            // 
            this.persistentRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.reposDate,
            this.reposProcedure,
            this.reposModifier,
            this.reposDiagnosis,
            this.reposUnits,
            this.reposCharge,
            this.reposApplyCopay,
            this.reposMinutes,
            this.reposRevenueCode,
            this._reposUnitOfMeasure});
            // 
            // reposDate
            // 
            this.reposDate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposDate.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.reposDate.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.reposDate.Mask.ShowPlaceHolders = false;
            this.reposDate.Name = "reposDate";
            this.reposDate.NullDate = "";
            this.reposDate.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // reposProcedure
            // 
            this.reposProcedure.AutoHeight = false;
            this.reposProcedure.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposProcedure.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProcedureCode", "Code")});
            this.reposProcedure.DisplayMember = "DisplayMember";
            this.reposProcedure.ImmediatePopup = true;
            this.reposProcedure.Name = "reposProcedure";
            this.reposProcedure.NullText = "";
            this.reposProcedure.PopupWidth = 300;
            this.reposProcedure.ShowHeader = false;
            this.reposProcedure.ValueMember = "ProcedureCodeDictionaryID";
            this.reposProcedure.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.reposProcedure_Closed);
            this.reposProcedure.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SelectorRepos_KeyPress);
            // 
            // reposModifier
            // 
            this.reposModifier.AutoHeight = false;
            this.reposModifier.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposModifier.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", 40, "Description")});
            this.reposModifier.DisplayMember = "Code";
            this.reposModifier.Name = "reposModifier";
            this.reposModifier.NullText = "";
            this.reposModifier.PopupWidth = 300;
            this.reposModifier.ShowHeader = false;
            this.reposModifier.ValueMember = "Code";
            // 
            // reposDiagnosis
            // 
            this.reposDiagnosis.AutoHeight = false;
            this.reposDiagnosis.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposDiagnosis.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", "Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.reposDiagnosis.DisplayMember = "DisplayMember";
            this.reposDiagnosis.Name = "reposDiagnosis";
            this.reposDiagnosis.NullText = "";
            this.reposDiagnosis.PopupWidth = 350;
            this.reposDiagnosis.ShowHeader = false;
            this.reposDiagnosis.ValueMember = "DiagnosisCodedictionaryID";
            this.reposDiagnosis.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.reposDiagnosis_Closed);
            this.reposDiagnosis.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SelectorRepos_KeyPress);
            // 
            // reposUnits
            // 
            this.reposUnits.AutoHeight = false;
            this.reposUnits.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposUnits.DisplayFormat.FormatString = "f2";
            this.reposUnits.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposUnits.EditFormat.FormatString = "f1";
            this.reposUnits.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposUnits.Mask.EditMask = "f2";
            this.reposUnits.Mask.UseMaskAsDisplayFormat = true;
            this.reposUnits.Name = "reposUnits";
            this.reposUnits.ShowCloseButton = true;
            // 
            // reposApplyCopay
            // 
            this.reposApplyCopay.AutoHeight = false;
            this.reposApplyCopay.Name = "reposApplyCopay";
            this.reposApplyCopay.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Gray;
            // 
            // reposMinutes
            // 
            this.reposMinutes.AutoHeight = false;
            this.reposMinutes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposMinutes.DisplayFormat.FormatString = "f0";
            this.reposMinutes.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposMinutes.EditFormat.FormatString = "f0";
            this.reposMinutes.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposMinutes.Name = "reposMinutes";
            this.reposMinutes.Precision = 0;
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
            // _reposNdcText
            // 
            this._reposNdcText.MaxLength = 11;
            this._reposNdcText.Name = "_reposNdcText";
            // 
            // _reposUnitCount
            // 
            this._reposUnitCount.AutoHeight = false;
            this._reposUnitCount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._reposUnitCount.DisplayFormat.FormatString = "f3";
            this._reposUnitCount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._reposUnitCount.EditFormat.FormatString = "f3";
            this._reposUnitCount.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._reposUnitCount.Mask.EditMask = "f3";
            this._reposUnitCount.Mask.UseMaskAsDisplayFormat = true;
            this._reposUnitCount.Name = "_reposUnitCount";
            this._reposUnitCount.ShowCloseButton = true;
            this._reposUnitCount.Precision = 3;
            // 
            // _reposUnitOfMeasure
            // 
            this._reposUnitOfMeasure.AutoHeight = false;
            this._reposUnitOfMeasure.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._reposUnitOfMeasure.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Unit Of Measure Code", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 40, "Name")});
            this._reposUnitOfMeasure.ImmediatePopup = true;
            this._reposUnitOfMeasure.DisplayMember = "Code";
            this._reposUnitOfMeasure.Name = "_reposUnitOfMeasure";
            this._reposUnitOfMeasure.NullText = "";
            this._reposUnitOfMeasure.PopupWidth = 300;
            this._reposUnitOfMeasure.ShowHeader = false;
            this._reposUnitOfMeasure.ValueMember = "Code";
            // 
            // _gridView
            // 
            this._gridView.Appearance.ColumnFilterButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.ColumnFilterButton.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(171)))), ((int)(((byte)(228)))));
            this._gridView.Appearance.ColumnFilterButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.ColumnFilterButton.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.ColumnFilterButton.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this._gridView.Appearance.ColumnFilterButton.Options.UseBackColor = true;
            this._gridView.Appearance.ColumnFilterButton.Options.UseBorderColor = true;
            this._gridView.Appearance.ColumnFilterButton.Options.UseForeColor = true;
            this._gridView.Appearance.ColumnFilterButtonActive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this._gridView.Appearance.ColumnFilterButtonActive.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(190)))), ((int)(((byte)(243)))));
            this._gridView.Appearance.ColumnFilterButtonActive.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this._gridView.Appearance.ColumnFilterButtonActive.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.ColumnFilterButtonActive.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this._gridView.Appearance.ColumnFilterButtonActive.Options.UseBackColor = true;
            this._gridView.Appearance.ColumnFilterButtonActive.Options.UseBorderColor = true;
            this._gridView.Appearance.ColumnFilterButtonActive.Options.UseForeColor = true;
            this._gridView.Appearance.Empty.BackColor = System.Drawing.Color.White;
            this._gridView.Appearance.Empty.Options.UseBackColor = true;
            this._gridView.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(214)))), ((int)(((byte)(214)))));
            this._gridView.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this._gridView.Appearance.EvenRow.Options.UseForeColor = true;
            this._gridView.Appearance.FilterCloseButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.FilterCloseButton.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(171)))), ((int)(((byte)(228)))));
            this._gridView.Appearance.FilterCloseButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.FilterCloseButton.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.FilterCloseButton.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this._gridView.Appearance.FilterCloseButton.Options.UseBackColor = true;
            this._gridView.Appearance.FilterCloseButton.Options.UseBorderColor = true;
            this._gridView.Appearance.FilterCloseButton.Options.UseForeColor = true;
            this._gridView.Appearance.FilterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(109)))), ((int)(((byte)(185)))));
            this._gridView.Appearance.FilterPanel.ForeColor = System.Drawing.Color.White;
            this._gridView.Appearance.FilterPanel.Options.UseBackColor = true;
            this._gridView.Appearance.FilterPanel.Options.UseForeColor = true;
            this._gridView.Appearance.FixedLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this._gridView.Appearance.FixedLine.Options.UseBackColor = true;
            this._gridView.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this._gridView.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this._gridView.Appearance.FocusedCell.Options.UseForeColor = true;
            this._gridView.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(126)))), ((int)(((byte)(134)))));
            this._gridView.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(126)))), ((int)(((byte)(134)))));
            this._gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this._gridView.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.FooterPanel.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(171)))), ((int)(((byte)(228)))));
            this._gridView.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.FooterPanel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this._gridView.Appearance.FooterPanel.Options.UseBackColor = true;
            this._gridView.Appearance.FooterPanel.Options.UseBorderColor = true;
            this._gridView.Appearance.FooterPanel.Options.UseForeColor = true;
            this._gridView.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
            this._gridView.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
            this._gridView.Appearance.GroupButton.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.GroupButton.Options.UseBackColor = true;
            this._gridView.Appearance.GroupButton.Options.UseBorderColor = true;
            this._gridView.Appearance.GroupButton.Options.UseForeColor = true;
            this._gridView.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
            this._gridView.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
            this._gridView.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.GroupFooter.Options.UseBackColor = true;
            this._gridView.Appearance.GroupFooter.Options.UseBorderColor = true;
            this._gridView.Appearance.GroupFooter.Options.UseForeColor = true;
            this._gridView.Appearance.GroupPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(109)))), ((int)(((byte)(185)))));
            this._gridView.Appearance.GroupPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.GroupPanel.Options.UseBackColor = true;
            this._gridView.Appearance.GroupPanel.Options.UseForeColor = true;
            this._gridView.Appearance.GroupRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
            this._gridView.Appearance.GroupRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(216)))), ((int)(((byte)(247)))));
            this._gridView.Appearance.GroupRow.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this._gridView.Appearance.GroupRow.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.GroupRow.Options.UseBackColor = true;
            this._gridView.Appearance.GroupRow.Options.UseBorderColor = true;
            this._gridView.Appearance.GroupRow.Options.UseFont = true;
            this._gridView.Appearance.GroupRow.Options.UseForeColor = true;
            this._gridView.Appearance.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.HeaderPanel.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(171)))), ((int)(((byte)(228)))));
            this._gridView.Appearance.HeaderPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(254)))));
            this._gridView.Appearance.HeaderPanel.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.HeaderPanel.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this._gridView.Appearance.HeaderPanel.Options.UseBackColor = true;
            this._gridView.Appearance.HeaderPanel.Options.UseBorderColor = true;
            this._gridView.Appearance.HeaderPanel.Options.UseForeColor = true;
            this._gridView.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(154)))), ((int)(((byte)(154)))));
            this._gridView.Appearance.HorzLine.Options.UseBackColor = true;
            this._gridView.Appearance.OddRow.BackColor = System.Drawing.Color.White;
            this._gridView.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.OddRow.Options.UseBackColor = true;
            this._gridView.Appearance.OddRow.Options.UseForeColor = true;
            this._gridView.Appearance.Preview.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(252)))), ((int)(((byte)(255)))));
            this._gridView.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(129)))), ((int)(((byte)(185)))));
            this._gridView.Appearance.Preview.Options.UseBackColor = true;
            this._gridView.Appearance.Preview.Options.UseForeColor = true;
            this._gridView.Appearance.Row.BackColor = System.Drawing.Color.White;
            this._gridView.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            this._gridView.Appearance.Row.Options.UseBackColor = true;
            this._gridView.Appearance.Row.Options.UseForeColor = true;
            this._gridView.Appearance.RowSeparator.BackColor = System.Drawing.Color.White;
            this._gridView.Appearance.RowSeparator.Options.UseBackColor = true;
            this._gridView.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(126)))), ((int)(((byte)(217)))));
            this._gridView.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
            this._gridView.Appearance.SelectedRow.Options.UseBackColor = true;
            this._gridView.Appearance.SelectedRow.Options.UseForeColor = true;
            this._gridView.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(154)))), ((int)(((byte)(154)))));
            this._gridView.Appearance.VertLine.Options.UseBackColor = true;
            this._gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colServiceDateFrom,
            this.colServiceDateTo,
            this.colAssessmentDate,
            this.colProcedure,
            this.colModifier1,
            this.colModifier2,
            this.colModifier3,
            this.colModifier4,
            this.colUnits,
            this.colAmount,
            this.colDiag1,
            this.colDiag2,
            this.colDiag3,
            this.colDiag4,
            this.colEDIServiceNoteReferenceCode,
            this.colEDIServiceNote,
            this.colTypeOfServiceCode,
            this.colNonCoveredCharges,
            this.colTotalCharge,
            this.colAnesthesiaTime,
            this.colApplyPayment,
            this.colPatientResponsibility,
            this.colRevenue,
            this.colDoctor,
            this.colStartTime,
            this.colEndTime,
            this.colConcurrentProcedures});
            styleFormatCondition1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(203)))), ((int)(((byte)(209)))));
            styleFormatCondition1.Appearance.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(203)))), ((int)(((byte)(209)))));
            styleFormatCondition1.Appearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(203)))), ((int)(((byte)(209)))));
            styleFormatCondition1.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            styleFormatCondition1.Appearance.Options.UseBackColor = true;
            styleFormatCondition1.Appearance.Options.UseBorderColor = true;
            styleFormatCondition1.Column = this.colAmount;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.LessOrEqual;
            styleFormatCondition1.Value1 = "0";
            this._gridView.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
            this._gridView.GridControl = this._grid;
            this._gridView.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Sum, "TotalCharge", this.colServiceDateFrom, "Total Charge: {0:c2}")});
            this._gridView.Name = "_gridView";
            this._gridView.NewItemRowText = "Click here to add a new line";
            this._gridView.OptionsCustomization.AllowFilter = false;
            this._gridView.OptionsCustomization.AllowGroup = false;
            this._gridView.OptionsCustomization.AllowSort = false;
            this._gridView.OptionsHint.ShowCellHints = false;
            this._gridView.OptionsLayout.LayoutVersion = "4";
            this._gridView.OptionsLayout.StoreVisualOptions = false;
            this._gridView.OptionsMenu.EnableColumnMenu = false;
            this._gridView.OptionsNavigation.EnterMoveNextColumn = true;
            this._gridView.OptionsView.EnableAppearanceEvenRow = true;
            this._gridView.OptionsView.EnableAppearanceOddRow = true;
            this._gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this._gridView.OptionsView.ShowFooter = true;
            this._gridView.OptionsView.ShowGroupPanel = false;
            this._gridView.OptionsView.ShowIndicator = false;
            this._gridView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowForFocusedRow;
            this._gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this._gridView_FocusedRowChanged);
            this._gridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this._gridView_ValidatingEditor);
            this._gridView.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this._gridView_FocusedColumnChanged);
            this._gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this._gridView_CellValueChanged);
            this._gridView.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this._gridView_InitNewRow);
            this._gridView.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this._gridView_RowUpdated);
            this._gridView.LayoutUpgrade += new DevExpress.Utils.LayoutUpgadeEventHandler(this._gridView_LayoutUpgrade);
            this._gridView.HideCustomizationForm += new System.EventHandler(this._gridView_HideCustomizationForm);
            // 
            // colServiceDateFrom
            // 
            this.colServiceDateFrom.Caption = "From";
            this.colServiceDateFrom.ColumnEdit = this.reposDate;
            this.colServiceDateFrom.Name = "colServiceDateFrom";
            this.colServiceDateFrom.OptionsColumn.AllowMove = false;
            this.colServiceDateFrom.OptionsColumn.ShowInCustomizationForm = false;
            this.colServiceDateFrom.SummaryItem.DisplayFormat = "Total: {0}";
            this.colServiceDateFrom.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;
            this.colServiceDateFrom.Visible = true;
            this.colServiceDateFrom.VisibleIndex = 0;
            this.colServiceDateFrom.Width = 39;
            // 
            // colServiceDateTo
            // 
            this.colServiceDateTo.Caption = "To";
            this.colServiceDateTo.ColumnEdit = this.reposDate;
            this.colServiceDateTo.Name = "colServiceDateTo";
            this.colServiceDateTo.Visible = true;
            this.colServiceDateTo.VisibleIndex = 1;
            this.colServiceDateTo.Width = 39;
            // 
            // colAssessmentDate
            // 
            this.colAssessmentDate.Caption = "Assessm Date";
            this.colAssessmentDate.ColumnEdit = this.reposDate;
            this.colAssessmentDate.CustomizationCaption = "Assessment Date";
            this.colAssessmentDate.FieldName = "AssessmentDate";
            this.colAssessmentDate.Name = "colAssessmentDate";
            // 
            // colProcedure
            // 
            this.colProcedure.Caption = "Procedure";
            this.colProcedure.ColumnEdit = this.reposProcedure;
            this.colProcedure.Name = "colProcedure";
            this.colProcedure.OptionsColumn.AllowMove = false;
            this.colProcedure.Visible = true;
            this.colProcedure.VisibleIndex = 2;
            this.colProcedure.Width = 46;
            // 
            // colModifier1
            // 
            this.colModifier1.Caption = "Mod 1";
            this.colModifier1.ColumnEdit = this.reposModifier;
            this.colModifier1.Name = "colModifier1";
            this.colModifier1.Visible = true;
            this.colModifier1.VisibleIndex = 3;
            this.colModifier1.Width = 33;
            // 
            // colModifier2
            // 
            this.colModifier2.Caption = "Mod 2";
            this.colModifier2.ColumnEdit = this.reposModifier;
            this.colModifier2.Name = "colModifier2";
            this.colModifier2.Width = 50;
            // 
            // colModifier3
            // 
            this.colModifier3.Caption = "Mod 3";
            this.colModifier3.ColumnEdit = this.reposModifier;
            this.colModifier3.Name = "colModifier3";
            this.colModifier3.Width = 50;
            // 
            // colModifier4
            // 
            this.colModifier4.Caption = "Mod 4";
            this.colModifier4.ColumnEdit = this.reposModifier;
            this.colModifier4.Name = "colModifier4";
            this.colModifier4.Width = 50;
            // 
            // colUnits
            // 
            this.colUnits.Caption = "Units";
            this.colUnits.ColumnEdit = this.reposUnits;
            this.colUnits.Name = "colUnits";
            this.colUnits.OptionsColumn.AllowMove = false;
            this.colUnits.OptionsColumn.ShowInCustomizationForm = false;
            this.colUnits.SummaryItem.DisplayFormat = "{0:n2}";
            this.colUnits.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            this.colUnits.Visible = true;
            this.colUnits.VisibleIndex = 4;
            this.colUnits.Width = 37;
            // 
            // colDiag1
            // 
            this.colDiag1.Caption = "Diag 1";
            this.colDiag1.ColumnEdit = this.reposDiagnosis;
            this.colDiag1.Name = "colDiag1";
            this.colDiag1.Visible = true;
            this.colDiag1.VisibleIndex = 6;
            this.colDiag1.Width = 43;
            // 
            // colDiag2
            // 
            this.colDiag2.Caption = "Diag 2";
            this.colDiag2.ColumnEdit = this.reposDiagnosis;
            this.colDiag2.Name = "colDiag2";
            this.colDiag2.Visible = true;
            this.colDiag2.VisibleIndex = 7;
            this.colDiag2.Width = 43;
            // 
            // colDiag3
            // 
            this.colDiag3.Caption = "Diag 3";
            this.colDiag3.ColumnEdit = this.reposDiagnosis;
            this.colDiag3.Name = "colDiag3";
            this.colDiag3.Visible = true;
            this.colDiag3.VisibleIndex = 8;
            this.colDiag3.Width = 43;
            // 
            // colDiag4
            // 
            this.colDiag4.Caption = "Diag 4";
            this.colDiag4.ColumnEdit = this.reposDiagnosis;
            this.colDiag4.Name = "colDiag4";
            this.colDiag4.Visible = true;
            this.colDiag4.VisibleIndex = 9;
            this.colDiag4.Width = 43;
            // 
            // colEDIServiceNoteReferenceCode
            // 
            this.colEDIServiceNoteReferenceCode.Caption = "Ref. Code";
            this.colEDIServiceNoteReferenceCode.ColumnEdit = this.reposEDIServiceNoteReferenceCode;
            this.colEDIServiceNoteReferenceCode.Name = "colEDIServiceNoteReferenceCode";
            this.colEDIServiceNoteReferenceCode.Width = 50;
            // 
            // _colNdc
            // 
            this._colNdc.Caption = "NDC";
            this._colNdc.ColumnEdit = this._reposNdcText;
            this._colNdc.Name = "_colNdc";
            this._colNdc.ToolTip = "National Drug Code";
            this._colNdc.VisibleIndex = 17;
            this._colNdc.Width = 46;
            this._colNdc.Visible = false;
            // 
            // _colNdcUnitCount
            // 
            this._colNdcUnitCount.Caption = "UC";
            this._colNdcUnitCount.ColumnEdit = this._reposUnitCount;
            this._colNdcUnitCount.Name = "_colNdcUnitCount";
            this._colNdcUnitCount.SummaryItem.DisplayFormat = "{8:n3}";
            this._colNdcUnitCount.Visible = false;
            this._colNdcUnitCount.VisibleIndex = 18;
            this._colNdcUnitCount.Width = 46;
            this._colNdcUnitCount.ToolTip = "NDC Unit Count";
            this._colNdcUnitCount.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // _colNdcUnitOfMeasure
            // 
            this._colNdcUnitOfMeasure.Caption = "UM";
            this._colNdcUnitOfMeasure.ColumnEdit = this._reposUnitOfMeasure;
            this._colNdcUnitOfMeasure.Name = "_colNdcUnitOfMeasure";
            this._colNdcUnitOfMeasure.Visible = false;
            this._colNdcUnitOfMeasure.VisibleIndex = 19;
            this._colNdcUnitOfMeasure.Width = 46;
            this._colNdcUnitOfMeasure.ToolTip = "NDC Unit of Measure";
            this._colNdcUnitOfMeasure.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // reposEDIServiceNoteReferenceCode
            // 
            this.reposEDIServiceNoteReferenceCode.AutoHeight = false;
            this.reposEDIServiceNoteReferenceCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposEDIServiceNoteReferenceCode.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Definition", 60, "Definition")});
            this.reposEDIServiceNoteReferenceCode.DisplayMember = "Code";
            this.reposEDIServiceNoteReferenceCode.Name = "reposEDIServiceNoteReferenceCode";
            this.reposEDIServiceNoteReferenceCode.NullText = "";
            this.reposEDIServiceNoteReferenceCode.ValueMember = "Code";
            // 
            // colEDIServiceNote
            // 
            this.colEDIServiceNote.Caption = "Line Note";
            this.colEDIServiceNote.ColumnEdit = this.repositoryEDIServiceNote;
            this.colEDIServiceNote.FieldName = "EDIServiceNote";
            this.colEDIServiceNote.Name = "colEDIServiceNote";
            // 
            // repositoryEDIServiceNote
            // 
            this.repositoryEDIServiceNote.AutoHeight = false;
            this.repositoryEDIServiceNote.MaxLength = 80;
            this.repositoryEDIServiceNote.Name = "repositoryEDIServiceNote";
            // 
            // colTypeOfServiceCode
            // 
            this.colTypeOfServiceCode.Caption = "TOS";
            this.colTypeOfServiceCode.ColumnEdit = this.reposTypeOfServiceCode;
            this.colTypeOfServiceCode.FieldName = "TypeOfServiceCode";
            this.colTypeOfServiceCode.Name = "colTypeOfServiceCode";
            this.colTypeOfServiceCode.Width = 50;
            // 
            // reposTypeOfServiceCode
            // 
            this.reposTypeOfServiceCode.AutoHeight = false;
            this.reposTypeOfServiceCode.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposTypeOfServiceCode.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code"),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", 60, "Description")});
            this.reposTypeOfServiceCode.DisplayMember = "Code";
            this.reposTypeOfServiceCode.Name = "reposTypeOfServiceCode";
            this.reposTypeOfServiceCode.NullText = "";
            this.reposTypeOfServiceCode.ValueMember = "Code";
            // 
            // colNonCoveredCharges
            // 
            this.colNonCoveredCharges.Caption = "Non Cov Chrgs";
            this.colNonCoveredCharges.ColumnEdit = this.reposCharge;
            this.colNonCoveredCharges.CustomizationCaption = "Non Covered Charges";
            this.colNonCoveredCharges.FieldName = "NonCoveredCharges";
            this.colNonCoveredCharges.Name = "colNonCoveredCharges";
            this.colNonCoveredCharges.SummaryItem.DisplayFormat = "{0:c2}";
            this.colNonCoveredCharges.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colTotalCharge
            // 
            this.colTotalCharge.Caption = "Total Charge";
            this.colTotalCharge.ColumnEdit = this.reposCharge;
            this.colTotalCharge.FieldName = "TotalCharge";
            this.colTotalCharge.Name = "colTotalCharge";
            this.colTotalCharge.OptionsColumn.AllowEdit = false;
            this.colTotalCharge.OptionsColumn.AllowFocus = false;
            this.colTotalCharge.SummaryItem.DisplayFormat = "{0:c2}";
            this.colTotalCharge.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // colAnesthesiaTime
            // 
            this.colAnesthesiaTime.Caption = "Minutes";
            this.colAnesthesiaTime.ColumnEdit = this.reposMinutes;
            this.colAnesthesiaTime.Name = "colAnesthesiaTime";
            // 
            // colApplyPayment
            // 
            this.colApplyPayment.Caption = "Apply Payment";
            this.colApplyPayment.ColumnEdit = this.reposCharge;
            this.colApplyPayment.FieldName = "ApplyPayment";
            this.colApplyPayment.Name = "colApplyPayment";
            this.colApplyPayment.SummaryItem.DisplayFormat = "{0:c2}";
            this.colApplyPayment.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            this.colApplyPayment.Visible = true;
            this.colApplyPayment.VisibleIndex = 10;
            this.colApplyPayment.Width = 50;
            // 
            // colPatientResponsibility
            // 
            this.colPatientResponsibility.Caption = "Patient Resp.";
            this.colPatientResponsibility.ColumnEdit = this.reposCharge;
            this.colPatientResponsibility.FieldName = "PatientResp";
            this.colPatientResponsibility.Name = "colPatientResponsibility";
            this.colPatientResponsibility.SummaryItem.DisplayFormat = "{0:c2}";
            this.colPatientResponsibility.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            this.colPatientResponsibility.Visible = true;
            this.colPatientResponsibility.VisibleIndex = 11;
            this.colPatientResponsibility.Width = 50;
            // 
            // colRevenue
            // 
            this.colRevenue.Caption = "Rev Code";
            this.colRevenue.ColumnEdit = this.reposRevenueCode;
            this.colRevenue.Name = "colRevenue";
            // 
            // colDoctor
            // 
            this.colDoctor.Caption = "Provider";
            this.colDoctor.ColumnEdit = this.reposDoctor;
            this.colDoctor.Name = "colDoctor";
            this.colDoctor.Visible = true;
            this.colDoctor.VisibleIndex = 12;
            this.colDoctor.Width = 50;
            // 
            // reposDoctor
            // 
            this.reposDoctor.AutoHeight = false;
            this.reposDoctor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposDoctor.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 100, "Operating Provider")});
            this.reposDoctor.ImmediatePopup = true;
            this.reposDoctor.Name = "reposDoctor";
            this.reposDoctor.NullText = "None";
            // 
            // colStartTime
            // 
            this.colStartTime.Caption = "Start Time";
            this.colStartTime.ColumnEdit = this.reposStartTime;
            this.colStartTime.DisplayFormat.FormatString = "hh:mm tt";
            this.colStartTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colStartTime.Name = "colStartTime";
            this.colStartTime.Visible = true;
            this.colStartTime.VisibleIndex = 13;
            // 
            // reposStartTime
            // 
            this.reposStartTime.AutoHeight = false;
            this.reposStartTime.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.reposStartTime.DisplayFormat.FormatString = "hh:mm tt";
            this.reposStartTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.reposStartTime.EditFormat.FormatString = "hh:mm tt";
            this.reposStartTime.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.reposStartTime.Mask.EditMask = "hh:mm tt";
            this.reposStartTime.Mask.UseMaskAsDisplayFormat = true;
            this.reposStartTime.Name = "reposStartTime";
            // 
            // colEndTime
            // 
            this.colEndTime.Caption = "End Time";
            this.colEndTime.ColumnEdit = this.reposEndTime;
            this.colEndTime.DisplayFormat.FormatString = "hh:mm tt";
            this.colEndTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colEndTime.Name = "colEndTime";
            this.colEndTime.Visible = true;
            this.colEndTime.VisibleIndex = 14;
            // 
            // reposEndTime
            // 
            this.reposEndTime.AutoHeight = false;
            this.reposEndTime.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.reposEndTime.Mask.EditMask = "hh:mm tt";
            this.reposEndTime.Mask.UseMaskAsDisplayFormat = true;
            this.reposEndTime.Name = "reposEndTime";
            // 
            // colConcurrentProcedures
            // 
            this.colConcurrentProcedures.Caption = "Concur. Proc.";
            this.colConcurrentProcedures.ColumnEdit = this.reposConcurrentProcedures;
            this.colConcurrentProcedures.CustomizationCaption = "Concurrent Procedures";
            this.colConcurrentProcedures.Name = "colConcurrentProcedures";
            this.colConcurrentProcedures.Visible = true;
            this.colConcurrentProcedures.VisibleIndex = 15;
            // 
            // reposConcurrentProcedures
            // 
            this.reposConcurrentProcedures.AutoHeight = false;
            this.reposConcurrentProcedures.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.reposConcurrentProcedures.DisplayFormat.FormatString = "d";
            this.reposConcurrentProcedures.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposConcurrentProcedures.EditFormat.FormatString = "d";
            this.reposConcurrentProcedures.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.reposConcurrentProcedures.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.reposConcurrentProcedures.Name = "reposConcurrentProcedures";
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 10000;
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new System.Drawing.Point(595, 245);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(0, 13);
            this.lblTotal.TabIndex = 1;
            this.lblTotal.Visible = false;
            // 
            // EncounterChargesControl
            // 
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this._grid);
            this.Name = "EncounterChargesControl";
            this.Size = new System.Drawing.Size(728, 263);
            this.Resize += new System.EventHandler(this.EncounterChargesControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.reposCharge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDate.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposProcedure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposModifier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDiagnosis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposApplyCopay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposRevenueCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEDIServiceNoteReferenceCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryEDIServiceNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposTypeOfServiceCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposDoctor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reposConcurrentProcedures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._reposNdcText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._reposUnitCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._reposUnitOfMeasure)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
