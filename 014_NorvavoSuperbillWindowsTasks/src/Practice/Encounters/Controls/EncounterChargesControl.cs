/*
 * Declares the fields, properties, events, constructor and disposal of a DevExpress grid user
 * control that edits encounter charge lines. The grid (`_grid`), its view (`_gridView`), the
 * columns, the repository editors and the context menu are created by `InitializeComponent`. The
 * constructor then configures them: theme, saved layout, security, menu order and the NDC columns,
 * which depend on a feature flag. Callbacks for fees, service dates, diagnoses, selectors and date
 * validation are held in private delegate fields. Two public events swap their handler lists
 * lock-free. `Dispose` releases the components container and the repository editors once, guarded
 * by `_disposed`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.UI.Controls;
using DXControls = Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Superbill.Windows.Tasks.Controllers;

using Newtonsoft.Json;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{

    public partial class EncounterChargesControl : XtraUserControl
    {
        #region constants

        /// <summary>
        /// Validation message for the concurrent-procedures value; its text gives the accepted
        /// range as 1 to 3 inclusive.
        /// </summary>
        private const string VALIDATION_ERROR_CONCURRENT_PROCEDURES = "Concurrent Procedures must be between 1 and 3";

        #endregion constants

        #region controls

        /// <summary>
        /// Grid control that hosts `_gridView`; the constructor sets its look-and-feel theme.
        /// </summary>
        private DevExpress.XtraGrid.GridControl _grid;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit reposDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposProcedure;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposModifier;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposDiagnosis;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit reposUnits;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit reposCharge;

        /// <summary>
        /// Editors for the three NDC columns; `Dispose` releases them along with the other
        /// repository items.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _reposNdcText;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit _reposUnitCount;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _reposUnitOfMeasure;

        private System.Windows.Forms.ContextMenuStrip contextMenu;

        private GridView _gridView;

        private DevExpress.XtraGrid.Columns.GridColumn colServiceDateFrom;
        private DevExpress.XtraGrid.Columns.GridColumn colServiceDateTo;
        private DevExpress.XtraGrid.Columns.GridColumn colProcedure;
        private DevExpress.XtraGrid.Columns.GridColumn colModifier1;
        private DevExpress.XtraGrid.Columns.GridColumn colModifier2;
        private DevExpress.XtraGrid.Columns.GridColumn colModifier3;
        private DevExpress.XtraGrid.Columns.GridColumn colModifier4;
        private DevExpress.XtraGrid.Columns.GridColumn colUnits;
        private DevExpress.XtraGrid.Columns.GridColumn colAmount;
        internal DevExpress.XtraGrid.Columns.GridColumn colDiag1;
        internal DevExpress.XtraGrid.Columns.GridColumn colDiag2;
        internal DevExpress.XtraGrid.Columns.GridColumn colDiag3;
        internal DevExpress.XtraGrid.Columns.GridColumn colDiag4;

        /// <summary>
        /// NDC columns; the constructor either hides them or adds them to `_gridView.Columns`,
        /// depending on the "dark-feature.ndc-phase-1" setting.
        /// </summary>
        private GridColumn _colNdc;
        private GridColumn _colNdcUnitCount;
        private GridColumn _colNdcUnitOfMeasure;
        
        private System.Windows.Forms.ToolStripMenuItem mnuCustomize;
        private System.Windows.Forms.ToolStripMenuItem mnuSelectDiagnosis;
        private System.Windows.Forms.ToolStripMenuItem mnuProcedureRemove;
        private System.Windows.Forms.ToolStripSeparator menuItem2;

        private DevExpress.Utils.ToolTipController toolTipController;

        private DevExpress.XtraGrid.Columns.GridColumn colEDIServiceNoteReferenceCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposEDIServiceNoteReferenceCode;
        private DevExpress.XtraGrid.Columns.GridColumn colEDIServiceNote;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryEDIServiceNote;
        private DevExpress.XtraGrid.Columns.GridColumn colTypeOfServiceCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposTypeOfServiceCode;
        private System.Windows.Forms.ToolStripMenuItem mnuRefreshAllFees;

        private System.Windows.Forms.ToolStripMenuItem mnuMoveUp;
        private System.Windows.Forms.ToolStripMenuItem mnuMoveDown;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit reposApplyCopay;

        private DevExpress.XtraGrid.Columns.GridColumn colTotalCharge;
        private Label lblTotal;
        private DevExpress.XtraGrid.Columns.GridColumn colAnesthesiaTime;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit reposMinutes;
        private System.ComponentModel.IContainer components;
        
        #endregion

        private DevExpress.XtraGrid.Columns.GridColumn colApplyPayment;
        private DevExpress.XtraGrid.Columns.GridColumn colPatientResponsibility;

        /// <summary>
        /// Payment amounts start at zero, so no payment is assumed until a value is assigned.
        /// </summary>
        private decimal _applyPaymentAmount = 0;
        private decimal _currentPaymentAppliedAmount = 0;
        private bool _patientResponsibilityUserModified;
        private DevExpress.XtraGrid.Columns.GridColumn colAssessmentDate;
        private DevExpress.XtraGrid.Columns.GridColumn colNonCoveredCharges;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit reposRevenueCode;
        private DevExpress.XtraGrid.Columns.GridColumn colRevenue;
        private DevExpress.XtraGrid.Columns.GridColumn colDoctor;
        private DevExpress.XtraGrid.Columns.GridColumn colStartTime;
        private DevExpress.XtraGrid.Columns.GridColumn colEndTime;
        private DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit reposStartTime;
        private DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit reposEndTime;
        private DXControls.DevExWrapper.RepositoryItemLookUpEditEx reposDoctor;
        private GridColumn colConcurrentProcedures;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox reposConcurrentProcedures;

        #region variables

        /// <summary>
        /// Patient-responsibility flags both start false.
        /// </summary>
        private bool _patientResponsibilityAutoModified = false;
        private bool _patientResponsibilityVisible = false;
        private int _timeFormat;

        private FeeEntryMode _entryMode;
        private int _practiceID;
        private int _defaultRevenueCodeID;
        private DataTable _procedureLookupDataSource;
        private DataTable _modifierLookupDataSource;
        private DataTable _diagnoseDataSource;
        private DataTable _eDIServiceNoteReferenceCodeDataSource;
        private DataTable _typeOfServiceCodeDataSource;
        private DataTable _revenueCodesDataSource;
        private DataTable _unitOfMeasureLookupDataSource;
        private object _dataSource;
        private DataTable _doctorsDataTable;
        private int _encounterID;
        private bool _readOnly;
        private int _claimTypeID;

        /// <summary>
        /// Browsable(false) keeps this public field out of the designer's property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DateTime ServiceStartDT;

        /// <summary>
        /// Callbacks supplied by the hosting form; each is stored privately and used by code in
        /// this control.
        /// </summary>
        private FeeRequestEventHandler _feeRequest;
        private ServiceDatesRequestEventHandler _serviceDatesRequest;
        private DiagnosesRequestEventHandler _diagnosesRequest;
        private ShowProcedureSelectorEventHandler _showProcedureSelector;
        private ShowDiagnosisSelectorEventHandler _showDiagnosisSelector;
        private MoveToTheNextControlEventHandler _moveToTheNextControl;
        private ValidateDatesOfServiceEventHandler _validateDatesOfServiceFirst;
        private ValidateDatesOfServiceEventHandler _validateDatesOfServiceSecond;

        private decimal _PatientResponsibilityAmount;
        private decimal _residualPatientResp;
        private bool SkipEnter;

        /// <summary>
        /// Windows Forms timer created with the control; its ticks are raised on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer _tmr = new System.Windows.Forms.Timer();

        #endregion

        #region properties

        private EncounterStatus _status;
        /// <summary>
        /// Plain pass-through to `_status`, with no validation or change notification.
        /// </summary>
        public EncounterStatus EncounterStatus
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Set at the end of `Dispose`, so a repeated call returns at once.
        /// </summary>
        bool _disposed;

        bool _fromApplyPaymentColumn;

        private string _icdMode;
        public string ICDMode
        {
            get { return _icdMode; }
            set { _icdMode = value; }
        }

        /// <summary>
        /// These editability properties read and write the grid column's AllowEdit directly.
        /// Nothing is cached here, so a getter always reports the column's current state.
        /// </summary>
        public bool ColumnUnitsIsEditable
        {
            get { return colUnits.OptionsColumn.AllowEdit; }
            set { colUnits.OptionsColumn.AllowEdit = value; }
        }

        public bool ColumnUnitChargeIsEditable
        {
            get { return colAmount.OptionsColumn.AllowEdit; }
            set { colAmount.OptionsColumn.AllowEdit = value; }
        }

        public bool ColumnApplyPaymentIsEditable
        {
            get { return colApplyPayment.OptionsColumn.AllowEdit; }
            set { colApplyPayment.OptionsColumn.AllowEdit = value; }
        }

        public bool ColumnPatientResponsibilityIsEditable
        {
            get { return colPatientResponsibility.OptionsColumn.AllowEdit; }
            set { colPatientResponsibility.OptionsColumn.AllowEdit = value; }
        }

        /// <summary>
        /// Returns the string form of the value held by whichever grid cell editor is active when
        /// called, not a stored date.
        /// </summary>
        public object ProcedureDateOfService
        {
            get
            {
                return _gridView.EditingValue.ToString();
            }
        }

        private ShowDiagnosisSelectorEventHandler _selectDiagnosis;
        /// <summary>
        /// Custom add/remove accessors update `_selectDiagnosis` without a lock, so subscribers on
        /// different threads cannot lose each other's handlers.
        /// </summary>
        public event ShowDiagnosisSelectorEventHandler SelectDiagnosis
        {
            add
            {
                // Starts from a snapshot of the current handler list; delegates are immutable, so
                // combining builds a new list.
                ShowDiagnosisSelectorEventHandler current = this._selectDiagnosis;
                ShowDiagnosisSelectorEventHandler previous;
                do
                {
                    previous = current;
                    ShowDiagnosisSelectorEventHandler combined = (ShowDiagnosisSelectorEventHandler)Delegate.Combine(previous, value);
                    // `CompareExchange` stores `combined` only if the field still equals
                    // `previous`, and it returns the field's actual value either way. If another
                    // thread swapped in list B after the snapshot A was taken, the call returns B,
                    // the loop condition sees B ≠ A, and the combine is retried on B.
                    current = System.Threading.Interlocked.CompareExchange(ref this._selectDiagnosis, combined, previous);
                }
                while (!object.ReferenceEquals(current, previous));
            }
            remove
            {
                // Same retry loop as add. Removing a handler that is not subscribed leaves the
                // list unchanged, so the exchange succeeds on the first pass.
                ShowDiagnosisSelectorEventHandler current = this._selectDiagnosis;
                ShowDiagnosisSelectorEventHandler previous;
                do
                {
                    previous = current;
                    ShowDiagnosisSelectorEventHandler combined = (ShowDiagnosisSelectorEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._selectDiagnosis, combined, previous);
                }
                while (!object.ReferenceEquals(current, previous));
            }
        }

        private ShowOrHideOrphanDiagnosisCodesEventHandler _showOrHideOrphanDiagCodes;

        /// <summary>
        /// Uses the same compare-and-swap retry pattern as `SelectDiagnosis` to keep
        /// `_showOrHideOrphanDiagCodes` consistent under concurrent subscription.
        /// </summary>
        public event ShowOrHideOrphanDiagnosisCodesEventHandler ShowOrHideOrphanDiagCodes
        {
            add
            {
                ShowOrHideOrphanDiagnosisCodesEventHandler current = this._showOrHideOrphanDiagCodes;
                ShowOrHideOrphanDiagnosisCodesEventHandler previous;
                do
                {
                    previous = current;
                    ShowOrHideOrphanDiagnosisCodesEventHandler combined = (ShowOrHideOrphanDiagnosisCodesEventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._showOrHideOrphanDiagCodes, combined, previous);
                }
                while (!object.ReferenceEquals(current, previous));
            }
            remove
            {
                ShowOrHideOrphanDiagnosisCodesEventHandler current = this._showOrHideOrphanDiagCodes;
                ShowOrHideOrphanDiagnosisCodesEventHandler previous;
                do
                {
                    previous = current;
                    ShowOrHideOrphanDiagnosisCodesEventHandler combined = (ShowOrHideOrphanDiagnosisCodesEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._showOrHideOrphanDiagCodes, combined, previous);
                }
                while (!object.ReferenceEquals(current, previous));
            }
        }

        internal bool IsHybridMode { get; set; }

        /// <summary>
        /// Both resolve flags default to true.
        /// </summary>
        private bool _resolveProcedureDescription = true;
        private bool _resolveDiagnosisDescription = true;

        #endregion

        #region constructors

        public EncounterChargesControl()
        {
            // Must run first, because every following line uses the grid, columns and menu items
            // it creates.
            InitializeComponent();
            // The XP theme is used only when the OS major version is exactly 5. For example, a
            // version of 6.1 or 10.0 sets it to false.
            _grid.LookAndFeel.UseWindowsXPTheme = (Environment.OSVersion.Version.Major == 5);
            // Runs after the columns exist, and before the menu and NDC changes below.
            LoadGridLayout();
            EnforceSecurity();

            // Clears the designer's menu items and re-adds them in a fixed order. The two
            // separators are created here, so they exist only in this arrangement; `menuItem2`
            // separates diagnosis selection from the removal commands.
            this.contextMenu.Items.Clear();
            this.contextMenu.Items.AddRange(new ToolStripItem[]
            {
                this.mnuSelectDiagnosis,
                this.menuItem2,
                this.mnuProcedureRemove,
                this.mnuRefreshAllFees,
                new ToolStripSeparator(),
                this.mnuMoveUp,
                this.mnuMoveDown,
                new ToolStripSeparator(),
                this.mnuCustomize
            });

            // With the flag off, the three NDC columns stay hidden. Only `_colNdc` is also kept
            // out of the customization form, so the unit-count and unit-of-measure columns can
            // still be listed there. With the flag on, the three columns are added to the view.
            if (!CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1"))
            {
                this._colNdc.Visible = false;
                this._colNdcUnitCount.Visible = false;
                this._colNdcUnitOfMeasure.Visible = false;

                this._colNdc.OptionsColumn.ShowInCustomizationForm = false;
            }
            else
            {
                this._gridView.Columns.AddRange(new[] { this._colNdc, this._colNdcUnitCount, this._colNdcUnitOfMeasure });
            }
        }

        #endregion

        #region private mehtods

        /// <summary>
        /// peforms dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Makes disposal idempotent: after one full pass, later calls do nothing.
            if (_disposed)
            {
                return;
            }

            // `disposing` is true on an explicit `Dispose` call. Only then are the managed
            // components and editors released; on the finalizer path (false), only `base.Dispose`
            // runs.
            if (disposing)
            {
                // The designer container may be null if nothing was registered with it.
                if (components != null)
                {
                    components.Dispose();
                }

                // Each repository item is null-checked and disposed on its own, so one unassigned
                // editor does not stop the others from being released.
                if (persistentRepository != null)
                    persistentRepository.Dispose();

                if (reposDate != null)
                    reposDate.Dispose();

                if (reposProcedure != null)
                    reposProcedure.Dispose();

                if (reposModifier != null)
                    reposModifier.Dispose();

                if (reposDiagnosis != null)
                    reposDiagnosis.Dispose();

                if (reposUnits != null)
                    reposUnits.Dispose();

                if (reposCharge != null)
                    reposCharge.Dispose();

                if (reposApplyCopay != null)
                    reposApplyCopay.Dispose();

                if (reposMinutes != null)
                    reposMinutes.Dispose();

                if (reposRevenueCode != null)
                    reposRevenueCode.Dispose();

                // The NDC editors are disposed whether or not the feature flag added their columns
                // to the view.
                if (this._reposNdcText != null)
                    this._reposNdcText.Dispose();

                if (this._reposUnitCount != null)
                    this._reposUnitCount.Dispose();

                if (this._reposUnitOfMeasure != null)
                    this._reposUnitOfMeasure.Dispose();
            }

            // The flag is set only after `base.Dispose` returns, so if the base call throws,
            // `_disposed` stays false and a later call runs disposal again.
            base.Dispose(disposing);
            _disposed = true;
        }
        #endregion
    }
}
