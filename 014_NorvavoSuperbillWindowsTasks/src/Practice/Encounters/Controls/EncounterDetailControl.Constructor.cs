/*
 * Sets up and tears down the encounter detail control: the properties link callers to the editors
 * of `_generalView`, the constructor builds the outer layout, `OnLoadTask` fills the tabs and
 * attaches events, and `Dispose` detaches and frees them. The constructor creates the tab strip,
 * the two hidden message panels, the empty tab panels and the bottom buttons, but does not fill
 * them. `OnLoadTask` calls `InitGeneral`, adds tabs according to the option flags and a
 * permission, and subscribes to the date-of-service editor and the charges control. `Dispose`
 * removes those subscriptions together with button, grid and lookup handlers, and is guarded by
 * `_isDisposed`. The property accessors read and write `_generalView` editors directly, so they
 * need that view to exist before they are used. Event handlers use re-entrancy flags
 * (`_bindingData`, `_changingEDIClaimNoteTypeUB04`) so that changes made in code do not echo back
 * into the encounter data.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controllers;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

using EXGDC = DevExpress.XtraGrid.Columns;
using Norvavo.Windows.UI.Controls.Tasks;
using Domain = Norvavo.Superbill.Windows.Tasks.Domain;
using PublicDirectoryService;
using Padding = System.Windows.Forms.Padding;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl, IPatientAlertDetailControl
    {
        #region Properties
        /// <summary>
        /// Provides DataTables with all lookup items among others is a table with Revenue Codes
        /// </summary>
        public DataSet InstitutionalLookupData
        {
            // Binds each lookup editor to a table looked up by name in the supplied data set:
            // HealthCodeType, HealthCode, DRGCode, PointOfOriginCode, AdmissionTypeCode,
            // DischargeStatusCode and RevenueCode. The value must not be null, and the HealthCode
            // table must be present because its column collection is read below.
            set
            {
                _generalView.TypeRepositoryItem.DisplayMember = "Name";
                _generalView.TypeRepositoryItem.ValueMember = "HealthCodeTypeID";
                _generalView.TypeRepositoryItem.DataSource = value.Tables["HealthCodeType"];

                // The view wraps the same table instance that is bound below, so it also sees the
                // DisplayText column added next.
                _healthCodes = new DataView(value.Tables["HealthCode"]);
                DataTable healthCodes = value.Tables["HealthCode"];
                // IndexOf returns -1 when the column is absent. This check lets the same data set
                // be assigned more than once without adding a duplicate column, which would throw.
                if (healthCodes.Columns.IndexOf("DisplayText") < 0)
                {
                    // The expression column is computed and read-only, and it recalculates when
                    // Code or Name change. For example, Code "A1" and Name "Sample" display as "A1
                    // : Sample".
                    healthCodes.Columns.Add("DisplayText", typeof(string), "Code+' : '+Name");
                }
                // The health code picker shows the combined text but stores HealthCodeID in the
                // grid cell.
                _generalView.CodeRepositoryItem.DisplayMember = "DisplayText";
                _generalView.CodeRepositoryItem.ValueMember = "HealthCodeID";
                _generalView.CodeRepositoryItem.DataSource = healthCodes;

                ((LookUpEdit)_generalView.DRGEdit).Properties.DisplayMember = "Code";
                ((LookUpEdit)_generalView.DRGEdit).Properties.ValueMember = "DRGCodeID";
                ((LookUpEdit)_generalView.DRGEdit).Properties.DataSource = value.Tables["DRGCode"];

                ((LookUpEdit)_generalView.PointOfOriginEdit).Properties.DisplayMember = "Code";
                ((LookUpEdit)_generalView.PointOfOriginEdit).Properties.ValueMember = "PointOfOriginCodeID";
                ((LookUpEdit)_generalView.PointOfOriginEdit).Properties.DataSource = value.Tables["PointOfOriginCode"];

                ((LookUpEdit)_generalView.AdmissionTypeEdit).Properties.DisplayMember = "Code";
                ((LookUpEdit)_generalView.AdmissionTypeEdit).Properties.ValueMember = "AdmissionTypeCodeID";
                ((LookUpEdit)_generalView.AdmissionTypeEdit).Properties.DataSource = value.Tables["AdmissionTypeCode"];

                ((LookUpEdit)_generalView.AdmissionDischargeStatusEdit).Properties.DisplayMember = "Code";
                ((LookUpEdit)_generalView.AdmissionDischargeStatusEdit).Properties.ValueMember = "DischargeStatusCodeID";
                ((LookUpEdit)_generalView.AdmissionDischargeStatusEdit).Properties.DataSource = value.Tables["DischargeStatusCode"];

                // Revenue codes go to the charges control rather than to an editor here; the
                // RevenueCodes getter reads them back from the same place.
                _generalView.encounterChargesControl.RevenueCodesLookupData = value.Tables["RevenueCode"];

            }
        }

        /// <summary>
        /// Provides Revenue Codes. 
        /// </summary>
        public DataTable RevenueCodes
        {
            // Returns whatever table the charges control currently holds, which is the RevenueCode
            // table after InstitutionalLookupData has been set.
            get { return _generalView.encounterChargesControl.RevenueCodesLookupData; }
        }

        public object DateOfService
        {
            // Returns the raw editor value, so callers may receive null or DBNull when no date has
            // been entered.
            get { return _generalView.DateOfServiceEdit.EditValue; }
        }

        /// <summary>
        /// Sets the encounter payment amount in the UI.
        /// </summary>
        public decimal PaymentAmount
        {
            set
            {
                // This property is deprecated because we no longer show
                // payment total amount in the encounter form and detail window.
            }
        }

        public int PaymentID
        {
            get { return 0; }
            // The value appears only as label text; for example, 1234 is shown as "1234".
            set { _generalView.lblPaymentID.Text = string.Format("{0}", value); }
        }

        public bool PaymentIsAccessible
        {
            // Whether the payment is accessible is stored directly in the label's Enabled state,
            // so reading and writing both go through the label.
            get { return _generalView.lblPaymentID.Enabled; }
            set { _generalView.lblPaymentID.Enabled = value; }
        }

        public int ClaimType
        {
            // When no value is selected (null), -1 is returned as a "none" marker. Otherwise
            // EditValue must hold a boxed int for the unboxing cast to work.
            get { return _generalView.ClaimTypeEdit.EditValue == null ? -1 : (int)_generalView.ClaimTypeEdit.EditValue; }
            set { _generalView.ClaimTypeEdit.EditValue = value; }
        }

        public int SecondaryClaimType
        {
            // Both null and DBNull map to -1, so a cleared secondary editor bound to a data row
            // also reads as "none".
            get { return _generalView.secondaryClaimTypeEdit.EditValue == null || _generalView.secondaryClaimTypeEdit.EditValue == DBNull.Value ? -1 : (int)_generalView.secondaryClaimTypeEdit.EditValue; }
            set { _generalView.secondaryClaimTypeEdit.EditValue = value; }
        }

        public bool IsHybridMode
        {
            // Hybrid mode holds only when all four conditions are true: a secondary claim type is
            // chosen, it differs from the primary type, the selected case has a non-DBNull
            // secondary insurance name, and the options show claim types. For example, primary 0,
            // secondary 1, a case with a secondary insurer and visible claim types gives true;
            // secondary -1 gives false.
            get
            {
                // A null case counts as having no secondary insurance, which avoids indexing a
                // missing row.
                bool secondaryInsuranceExist = (this._selectedCase != null && this._selectedCase["SecondaryInsuranceName"] != DBNull.Value);

                return ( ClaimType != SecondaryClaimType && SecondaryClaimType != -1 
                         && secondaryInsuranceExist != false && this._encounterOptions.ClaimTypeVisible == true);
            }
        }

        /// <summary>
        /// Starts as null in the constructor and can only be assigned from inside this class.
        /// </summary>
        public Domain.ClosingTheBooksDate ClosingTheBooksDate { get; private set; }

        #endregion

        #region Data Members

        /// <summary>
        /// Enable\Disable code check functionality.
        /// </summary>
        private bool _allowCodeCheck = true;
        /// <summary>
        /// Enable\Disable "Appointment" field.
        /// </summary>
        private bool _allowAppointments = true;
        /// <summary>
        /// Enable\Disable "Editing" functionality on form.
        /// </summary>
        private bool _editing = true;
        /// <summary>
        /// Enable\Disable Documents tab.
        /// </summary>
        private bool _documentsEnabled = true;
        /// <summary>
        /// Enable\Disable User Tasks tab.
        /// </summary>
        private bool _userTasksEnabled = true;
        /// <summary>
        /// Current encounter status.
        /// </summary>
        private EncounterStatus _status = EncounterStatus.Draft;
        /// <summary>
        /// How many procedures do we have.
        /// </summary>
        private int _ProcedureModifiersNum = 1;
        /// <summary>
        /// Base Date will be used to save Date values of Colums StartTime and EndTime.
        /// </summary>
        private DateTime _baseAppointmentStartDate = DateTime.Parse("1/1/2006 12:00AM");
        /// <summary>
        /// Switch that determines if we need to correctly calculate and auto populate copay value.
        /// </summary>
        private bool _autopopulateCopay = true;

        //DateTime switch for conversion 
        internal DateTime PrimaryInsuranceICD10Date = DateTime.MaxValue;
        /// <summary>
        /// DateTime.MaxValue means no real date is on or after these switch dates until actual
        /// dates are assigned.
        /// </summary>
        internal DateTime SecondaryInsuranceICD10Date = DateTime.MaxValue;

        /// <summary>
        /// Both flags default to true. In OnLoadTask the first one gates the Log tab (together with
        /// the LogAccess permission), and the second gates the ICD tab (together with _editing).
        /// </summary>
        private bool _canAddHTMLPlugin = true;
        private bool _canAddICDHTMLPlugin = true;
        #endregion

        #region Constructor/Dispose

        /// <summary>
        /// Standart constructor for Encounter Detail control.
        /// </summary>
        /// <param name="practiceID">Practice ID, this is used for various data controls on this page.</param>
        public EncounterDetailControl(int practiceID, EncounterDetailTaskController.EncounterOptions encounterOptions)
        {
            // The constructor resets state flags and creates the layout containers and buttons,
            // but it attaches no button click handlers. Only the export context menu's ItemClicked
            // is wired here.
            ClosingTheBooksDate = null;
            this.Dirty = false;
            BehaviorNotesFieldsMedicalOfficeBehavior = false;
            ForceReadOnly = false;
            ICDTabAdded = false;

            //Set practiceID to be used "programatically" later on
            _practiceID = practiceID;

            // The options are kept for later checks; IsHybridMode, for example, reads
            // ClaimTypeVisible from them.
            this._encounterOptions = encounterOptions;

            MainDockPadding.Top = 10;
            MainDockPadding.Left = 5;
            MainDockPadding.Right = 5;

            // With Dock set to Fill, the strip's final size comes from its parent, so the Location
            // and Width given here are overridden by docking.
            TabControl = new TabStrip()
            {
                Location = new Point(100, 100),
                Width = 400,
                Dock = DockStyle.Fill
            };
            this.AddControl(this.TabControl);

            // The alert panel starts hidden and docks to the top in alert mode, separate from the
            // plain message panel created below.
            _alertMessagePanel = new MessagePanel()
            {
                Visible = false,
                Dock = DockStyle.Top,
                Padding = new Padding(5, 0, 5, 5),
                AlertMode = true
            };
            this.AddControl(_alertMessagePanel);

            // This plain message panel uses the same top docking and padding as the alert panel
            // but does not set AlertMode.
            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.Padding = new Padding(5, 0, 5, 5);
            this.AddControl(_messagePanel);

            // These panels are empty containers that become tab pages in OnLoadTask; creating them
            // now means the tab-adding code always has a panel to pass.
            _generalPanel = new System.Windows.Forms.Panel();
            _ICDPanel = new System.Windows.Forms.Panel();
            _treatmentPanel = new System.Windows.Forms.Panel();
            LogControlPluginPanel = new System.Windows.Forms.Panel();
            DocumentControlPluginPanel = new System.Windows.Forms.Panel();
            UserTaskControlPluginPanel = new System.Windows.Forms.Panel();

            // Initialize general form general bottom buttons
            _btnSave = new SaveButton();
            // Each ShortcutButton receives its caption and a keyboard shortcut; Reject, Cancel,
            // Show Claims and Export 837 are plain buttons without shortcuts.
            _btnSaveAndRebill = new ShortcutButton("Save & Rebill (Ctrl+B)", System.Windows.Forms.Shortcut.CtrlB);
            _btnSaveAsDraft = new ShortcutButton("Save as Draft (Ctrl+D)", System.Windows.Forms.Shortcut.CtrlD);
            _btnSaveForReview = new ShortcutButton("Save for Review (Ctrl+R)", System.Windows.Forms.Shortcut.CtrlR);
            _btnApprove = new ShortcutButton("Approve (Ctrl+A)", System.Windows.Forms.Shortcut.CtrlA);
            _btnUnapprove = new ShortcutButton("Unapprove (Ctrl+U)", System.Windows.Forms.Shortcut.CtrlU);
            _btnReject = new Button();
            _btnCancel = new Button();
            _btnPerformCodeCheck = new ShortcutButton("Perform Code Check (Ctrl-K)", System.Windows.Forms.Shortcut.CtrlK);
            _btnShowClaims = new Button();

            _separator = new Norvavo.Windows.UI.Controls.Tasks.Separator();
            _btnExport837 = new Button();

            _btnConvertorValidateICD10 = new Button();

            // The export menu's click handler is attached at construction, and the menu itself is
            // disposed in Dispose.
            _export837ContextMenu = new System.Windows.Forms.ContextMenuStrip();
            _export837ContextMenu.ItemClicked += new ToolStripItemClickedEventHandler(Export837ContextMenu_Click);
           
            _btnCreateMessage = new Button();
        }
        /// <summary>
        /// The handler returns at once while _bindingData is set, so values pushed in during
        /// binding are not written back into the encounter row.
        /// </summary>
        private void SchedulingDoctor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bindingData)
                return;
            /* Always save selected value for Primary Care rendering.*/
            if (ClaimType != (int)EncounterClaimType.HCFA1500 && _generalView.SchedulingProviderEdit.EditValue != System.DBNull.Value)
                EncounterDataSource[0]["SchedulingProviderID"] = _generalView.SchedulingProviderEdit.EditValue;

            // The sender must be the LookUpEditEx that raised the event. Its selected data row
            // supplies the Name and DoctorID used to refresh the scheduling provider display name.
            DataRowView row = (sender as LookUpEditEx).GetSelectedDataRow() as DataRowView;
            UpdateProviderDisplayName(row, "SchedulingProviderDisplayName", "Name", "SchedulingProviderID", "DoctorID");
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The _isDisposed flag makes a second Dispose call skip this cleanup, while the call
            // to base.Dispose below still runs every time.
            if (disposing && !_isDisposed)
            {
                //general cleanup code
                ClearBindings(true);
                // These handlers are detached from the encounter table itself, so the _data table
                // must still exist at this point.
                _data.Tables[_EncounterTable].ColumnChanging -= EncounterDetailControl_ColumnChanging;
                _data.Tables[_EncounterTable].ColumnChanged -= EncounterDetailControl_ColumnChanged;

                _btnSave.Click -= new EventHandler(Save_Click);
                _btnSaveAsDraft.Click -= new EventHandler(SaveAsDraft_Click);
                _btnSaveForReview.Click -= new EventHandler(SaveForReview_Click);
                _btnSaveAsDraft.Click -= new EventHandler(SaveAsDraft_Click);
                _btnSaveForReview.Click -= new EventHandler(SaveForReview_Click);
                _btnSaveAndRebill.Click -= new EventHandler(_btnSaveAndRebill_Click);
                _btnApprove.Click -= new EventHandler(Approve_Click);
                _btnCreateMessage.Click -= new EventHandler(CreateMessage_Click);
                _btnUnapprove.Click -= new EventHandler(Unapprove_Click);
                _btnReject.Click -= new EventHandler(Reject_Click);
                _btnCancel.Click -= new EventHandler(Cancel_Click);
                _btnPerformCodeCheck.Click -= new EventHandler(PerformCodeCheck_Click);
                _btnExport837.Click -= new EventHandler(Export837_Click);
                _btnShowClaims.Click -= new EventHandler(ShowClaims_Click);
                // This removes the base class handler that follows the Save button's enabled
                // state.
                _btnSave.EnabledChanged -= base.Event_Button_EnabledChanged;

                // Removing a handler with a new delegate instance works because delegates compare
                // equal when their target and method match. This line mirrors the SelectionChanged
                // subscription made in OnLoadTask.
                TabControl.SelectionChanged -= new EventHandler(this.Event_SelectTabPage);

                // These removals pair with the charges control subscriptions added in OnLoadTask.
                _generalView.encounterChargesControl.ValidateProcedureDateOfService -= new ValidateDatesOfServiceEventHandler(encounterChargesControl_ValidateProcedureDateOfService);
                _generalView.DateOfServiceEdit.EditValueChanged -= new EventHandler(Event_DateOfService_ObjectValueChanged);

                _generalView.encounterChargesControl.ServiceDatesRequest -= new ServiceDatesRequestEventHandler(encounterChargesControl_ServiceDatesRequest);
                _generalView.encounterChargesControl.DiagnosesRequest -= new DiagnosesRequestEventHandler(encounterChargesControl_DiagnosesRequest);
                _generalView.encounterChargesControl.FeeRequest -= new FeeRequestEventHandler(encounterChargesControl_FeeRequest);
                _generalView.encounterChargesControl.ShowProcedureSelector -= new ShowProcedureSelectorEventHandler(ShowProcedureSelector);
                _generalView.encounterChargesControl.ShowDiagnosisSelector -= new ShowDiagnosisSelectorEventHandler(ShowDiagnosisSelector);
                _generalView.encounterChargesControl.MoveToTheNextControl -= new MoveToTheNextControlEventHandler(FeeControlMoveToNext);
                _generalView.encounterChargesControl.ValidateDatesOfService -= new ValidateDatesOfServiceEventHandler(encounterChargesControl_ValidateDatesOfService);

                //General Tab        
                _generalView.PatientEdit.DoubleClicked -= new EventHandler(General_PatientDetail);
                _generalView.PatientEdit.ValidateText -= new LoolupComboControl.ValidateTextEventHandler(General_PatientValidateText);
                _generalView.PatientEdit.Cleared -= new EventHandler(General_PatientCleared);
                _generalView.PatientEdit.ButtonClicked -= new EventHandler(General_PatientSelect);

                _generalView.AppointmentEdit.DoubleClicked -= new EventHandler(General_AppointmentDetail);
                _generalView.AppointmentEdit.ValidateText -= new LoolupComboControl.ValidateTextEventHandler(General_AppointmentValidateText1);
                _generalView.AppointmentEdit.Cleared -= new EventHandler(General_AppointmentCleared);
                _generalView.AppointmentEdit.ButtonClicked -= new EventHandler(General_AppointmentSelect);

                _generalView.CaseLookupEdit.DoubleClicked -= new EventHandler(General_CaseDetail);
                _generalView.Request_CaseDetailTask -= new EventHandler(General_CaseDetail);
                _generalView.ValidateEligibilityCheck -= new EventHandler(General_ValidateEligibility);
                _generalView.Request_EligibilityReportTaskPrimary -= new EventHandler(General_EligibilityReportPrimary);
                _generalView.Request_EligibilityReportTaskSecondary -= new EventHandler(General_EligibilityReportPrimary);
                _generalView.CheckPatientEligibilityPrimary -= new EventHandler(General_CheckPatientEligibilityPrimary);
                _generalView.CheckPatientEligibilitySecondary -= new EventHandler(General_CheckPatientEligibilitySecondary);
                
                _generalView.CaseLookupEdit.ButtonClicked -= new EventHandler(General_CaseSelect);
                _generalView.CaseLookupEdit.ValidateText -= new LoolupComboControl.ValidateTextEventHandler(General_PatientCaseValidateText);
                _generalView.CaseLookupEdit.ClearButtonClicked -= new EventHandler(General_CaseCleared);

                _generalView.AuthorizationEdit.ButtonClicked -= new EventHandler(General_AuthorizationSelect);
                _generalView.AuthorizationEdit.ClearButtonClicked -= new EventHandler(General_AuthorizationRemove);

                _generalView.RenderingProviderEdit.EditValueChanged -= new EventHandler(General_RenderingProviderChanged);
                _generalView.ServiceLocationEdit.EditValueChanged -= new EventHandler(General_ServiceLocationChanged);

                _generalView.EDIClaimNoteTypeCMS1500.SelectedIndexChanged -= new EventHandler(GeneralEdiClaimNoteTypeCms1500Changed);
                _generalView.EDIClaimNoteTypeUB04.SelectedIndexChanged -= new EventHandler(General_EDIClaimNoteTypeUB04Changed);

                _generalView.ReferingProviderLookupBox.ButtonClicked -= new EventHandler(General_ReferringPhysicial_Select);
                _generalView.ReferingProviderLookupBox.DoubleClicked -= new EventHandler(edtReferingProvider_DoubleClicked);
                _generalView.ReferingProviderLookupBox.ValidateText -= new LoolupComboControl.ValidateTextEventHandler(edtReferingProvider_ValidateText1);
                _generalView.ReferingProviderLookupBox.Cleared -= new EventHandler(edtReferingProvider_Cleared);

                _generalView.SupervisingProviderEdit.ButtonClicked -= new EventHandler(General_SupervisingPhysicial_Select);
                _generalView.SupervisingProviderEdit.DoubleClicked -= new EventHandler(edtSupervisingProvider_DoubleClicked);
                _generalView.SupervisingProviderEdit.ValidateText -= new LoolupComboControl.ValidateTextEventHandler(edtSupervisingProvider_ValidateText1);
                _generalView.SupervisingProviderEdit.Cleared -= new EventHandler(edtSupervisingProvider_Cleared);

                _generalView.POSEdit.Validating -= new System.ComponentModel.CancelEventHandler(General_POSEdit_Validation);
                _generalView.ICDModeEdit.EditValueChanged -= new EventHandler(General_ICDModeChanged);
                //ICD Tab                               
                _generalView._crcAdd.Click -= new EventHandler(Event_AddCRC);
                _generalView._crcRemove.Click -= new EventHandler(Event_RemoveCRC);
                _generalView.listCRC3Codes.DoubleClickOrEnterKey -= new EventHandler(Event_AddCRC);
                _generalView.listCRC3CodesSelected.DoubleClickOrEnterKey -= new EventHandler(Event_RemoveCRC);
                _generalView.AmountPaidEdit.TextChanged -= new EventHandler(General_AmountPaid_TextChanged);

                //Health Codes
                _generalView.HealthGridView.InitNewRow -= new InitNewRowEventHandler(HealthGridView_InitNewRow);
                _generalView.HealthGridView.ShownEditor -= new EventHandler(HealthGridView_ShownEditor);
                _generalView.HealthGridView.ShowingEditor -= new System.ComponentModel.CancelEventHandler(HealthGridView_ShowingEditor);
                _generalView.HealthGridView.CustomRowCellEdit -= new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(HealthGridView_CustomRowCellEdit);
                _generalView.HealthGridView.FocusedRowChanged -= new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(HealthGridView_FocusedRowChanged);
                _generalView.HealthGridView.CellValueChanged -= new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(HealthGridView_CellValueChanged);
                _generalView.HealthGridView.ValidatingEditor -= HealthGridView_ValidatingEditor;
                _generalView.HealthGridView.ValidateRow -= HealthGridView_ValidateRow;
                _generalView.HealthGridView.KeyDown -= new KeyEventHandler(HealthGridView_KeyDown);
                _generalView.removeLineMenuItem.Click -= removeLineMenuItem_Click;

                _generalView.AdminNotesEdit.LostFocus -= new EventHandler(this.NotesEdit_LostFocus);
                _generalView.PracticeNotesEdit.LostFocus -= new EventHandler(this.NotesEdit_LostFocus);

                _generalView.CustomizationSaveButtonClicked -= CustomizationSaveButtonClicked;
                _generalView.CustomizationRestoreButtonClicked -= CustomizationRestoreButtonClicked;
                _generalView.CustomizationCancelButtonClicked -= CustomizationCancelButtonClicked;
                _generalView.modeComboBox.Validating -= ModeComboBoxOnValidating;

                // The general view is disposed only after all of its events have been unhooked
                // above.
                _generalView.Dispose();

                // The buttons and panels created in the constructor are disposed explicitly here.
                _btnSave.Dispose();
                _btnSaveAsDraft.Dispose();
                _btnSaveForReview.Dispose();
                _btnSaveAndRebill.Dispose();
                _btnApprove.Dispose();
                _btnUnapprove.Dispose();
                _btnReject.Dispose();
                _btnCancel.Dispose();
                _btnPerformCodeCheck.Dispose();
                _btnShowClaims.Dispose();

                LogControlPluginPanel.Dispose();

                _ICDPanel.Dispose();

                _btnExport837.Dispose();
                _btnCreateMessage.Dispose();
                _export837ContextMenu.Dispose();

                _btnConvertorValidateICD10.Dispose();

                // The ICD-10 diagnoses data is emptied and reset before the control is marked as
                // disposed.
                ICD10DiagnosesData.Clear();
                ICD10DiagnosesData.Reset();
                _isDisposed = true;
            }
            // Base cleanup always runs, including on the finalizer path where disposing is false.
            base.Dispose(disposing);
        }
        private void ModeComboBoxOnValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling Validating keeps focus in the mode combo, so the user cannot leave it
            // while it is empty (null or DBNull).
            if ((_generalView.modeComboBox).EditValue == null || _generalView.modeComboBox.EditValue == DBNull.Value)
                e.Cancel = true;
        }

        #endregion
        /// <summary>
        /// Handles a change of the UB04 note type. Setting SelectedIndex from code inside this
        /// method raises the event again, so the flag makes that nested call return immediately.
        /// </summary>
        private void General_EDIClaimNoteTypeUB04Changed(object sender, EventArgs e)
        {
            if(_changingEDIClaimNoteTypeUB04)
              return;

            try
            {
                _changingEDIClaimNoteTypeUB04 = true;

                //attempting to remove note type
                if (_generalView.EDIClaimNoteTypeUB04.SelectedValue == null
                    || DBNull.Value == _generalView.EDIClaimNoteTypeUB04.SelectedValue)
                {
                    // The prompt logic runs only when the selection has actually moved away from
                    // the last accepted index, which skips the nested event raised by restoring
                    // that index.
                    if (_generalView.EDIClaimNoteTypeUB04.SelectedIndex != _lastEDIClaimNoteTypeSelectedIndexUB04)
                    {
                        // An empty note, or one containing only whitespace, is cleared without
                        // asking. Otherwise the user confirms with Yes/No, and the dialog caption
                        // uses the active form's title or, if there is none, the application name.
                        if (_generalView.EDIClaimNoteUB04.Text.Trim().Length < 1 ||
                            DialogResult.Yes == MessageBox.Show(PROMPT_CLEAR_EDI_NOTE_FIELDS,
                                                                                    Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                                                                                    MessageBoxButtons.YesNo))
                        {
                            // Once confirmed, the note box is disabled and the empty choice
                            // becomes the new index to restore to. The note text itself is not
                            // changed here.
                            _generalView.EDIClaimNoteUB04.Enabled = false;
                            _lastEDIClaimNoteTypeSelectedIndexUB04 = _generalView.EDIClaimNoteTypeUB04.SelectedIndex;
                        }
                        else
                        {
                            // Declining puts back the previous type; the re-entrancy flag makes
                            // the event this raises return at once.
                            _generalView.EDIClaimNoteTypeUB04.SelectedIndex = _lastEDIClaimNoteTypeSelectedIndexUB04;
                        }
                    }
                }
                else if (_generalView.EDIClaimNoteTypeUB04.SelectedValue != null
                    && DBNull.Value != _generalView.EDIClaimNoteTypeUB04.SelectedValue)
                {
                    // Picking a real note type enables note entry and records that index as the
                    // new fallback.
                    _generalView.EDIClaimNoteUB04.Enabled = true;
                    _lastEDIClaimNoteTypeSelectedIndexUB04 = _generalView.EDIClaimNoteTypeUB04.SelectedIndex;
                }

            }

            finally
            {
                // The flag is cleared in finally, so an exception from the dialog does not leave
                // later changes permanently ignored.
                _changingEDIClaimNoteTypeUB04 = false;
            }

        }

        #region Protected Methods
        /// <summary>
        /// On Load Task add tabs and load data.
        /// </summary>
        public override void OnLoadTask()
        {
            // InitGeneral must run first because every line below uses _generalView. The General
            // tab is always added; the Log, Documents, User Tasks and ICD tabs each depend on
            // their own flags, and the Log tab also needs the LogAccess permission.
            InitGeneral();
            TabControl.AddTab(_GENERAL_TAB_, _generalPanel);
            if (_canAddHTMLPlugin && SystemSettingsController.HasPermission(SecurityPermission.LogAccess))
                TabControl.AddTab(_LOG_TAB_, LogControlPluginPanel);
            if (DocumentsEnabled)
                TabControl.AddTab(_DOCUMENTS_TAB_, DocumentControlPluginPanel);
            if (UserTasksEnabled)
                TabControl.AddTab(_USER_TASKS_TAB_, UserTaskControlPluginPanel);
            // The ICD tab is added only when editing is allowed, and its tab reference is kept in
            // _ICDTabStrip.
            if (_canAddICDHTMLPlugin && _editing)
                _ICDTabStrip = TabControl.AddTab(_ICD_TAB_, _ICDPanel);
            
            // Subscribing after the tabs are added means any selection change raised while adding
            // them does not reach Event_SelectTabPage.
            TabControl.SelectionChanged += new EventHandler(this.Event_SelectTabPage);
            HandleNotesFields();
            
            // Each subscription here has a matching removal in Dispose, so the general view and
            // the charges control do not keep calling into this control after it is disposed.
            _generalView.DateOfServiceEdit.EditValueChanged += new EventHandler(Event_DateOfService_ObjectValueChanged);

            _generalView.encounterChargesControl.ValidateProcedureDateOfService += new ValidateDatesOfServiceEventHandler(encounterChargesControl_ValidateProcedureDateOfService);
            _generalView.encounterChargesControl.ServiceDatesRequest += new ServiceDatesRequestEventHandler(encounterChargesControl_ServiceDatesRequest);
            _generalView.encounterChargesControl.ValidateDatesOfService += new ValidateDatesOfServiceEventHandler(encounterChargesControl_ValidateDatesOfService);
            // The charges control asks this control for diagnoses, fees, service dates and
            // selector dialogs through these events, so the charge lines draw their data from the
            // encounter held here.
            _generalView.encounterChargesControl.DiagnosesRequest += new DiagnosesRequestEventHandler(encounterChargesControl_DiagnosesRequest);
            _generalView.encounterChargesControl.FeeRequest += new FeeRequestEventHandler(encounterChargesControl_FeeRequest);
            _generalView.encounterChargesControl.ShowProcedureSelector += new ShowProcedureSelectorEventHandler(ShowProcedureSelector);
            _generalView.encounterChargesControl.ShowDiagnosisSelector += new ShowDiagnosisSelectorEventHandler(ShowDiagnosisSelector);
            _generalView.encounterChargesControl.MoveToTheNextControl += new MoveToTheNextControlEventHandler(FeeControlMoveToNext);

            _generalView.lblPaymentID.Click += lblPaymentID_Click;
            _generalView.AmountPaidEdit.TextChanged += new EventHandler(General_AmountPaid_TextChanged);

            // The base class load runs last, after the tabs and event wiring are in place.
            base.OnLoadTask();
        }
        #endregion

        #region Health Codes Grid Events
        /// <summary>
        /// Runs when the health code grid creates a new line, before the user edits it.
        /// </summary>
        private void HealthGridView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            // set the EncounterID for the new Health Codes Line.
            System.Data.DataRow dataView = _generalView.HealthGridView.GetDataRow(e.RowHandle);
            // The new health code row takes EncounterID from the first encounter row, which links
            // the line to this encounter. This requires EncounterDataSource to hold at least one
            // row.
            dataView["EncounterID"] = EncounterDataSource[0]["EncounterID"];
        }
        #endregion

    }
}
