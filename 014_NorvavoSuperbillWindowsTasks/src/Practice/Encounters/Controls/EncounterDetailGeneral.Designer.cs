#region Using Directives

using System;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Norvavo.Windows.Forms;
using DevExpress.XtraEditors.Repository;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class EncounterDetailGeneral : UserControl
    {
		
		public System.EventHandler Request_CaseDetailTask;

        private int _practiceId;

        public int PracticeId
        {
            get { return this._practiceId; }
            set { this._practiceId = value; }
        }

		public EventHandler ValidateEligibilityCheck;

        public EventHandler Request_EligibilityReportTaskPrimary;
        public EventHandler Request_EligibilityReportTaskSecondary;
        public EventHandler CheckPatientEligibilityPrimary;
        public EventHandler CheckPatientEligibilitySecondary;
        #region Private Fields

        private PaymentVisibilityLevel _paymentVisible;
        #endregion

        #region Public Properties

        public PaymentVisibilityLevel PaymentVisible
        {
            get { return this._paymentVisible; }
            set
            {
                switch (value)
                {
                    case PaymentVisibilityLevel.Yes:
                        AmountPaidEdit.Visible = edtPaymentMethod1.Visible = edtReference.Visible = txtPaymentDesc.Visible = true;

                        PaymentMethodLayoutItem.Visibility = LayoutVisibility.Always;
                        PaymentCategoryLayoutItem.Visibility = LayoutVisibility.Always;
                        ReferenceLayoutItem.ContentVisible = true;
                        MemoLayoutItem.ContentVisible = true;
                        lblPaymentID.Visible = false;
                        break;

                    case PaymentVisibilityLevel.No:
                        edtPaymentMethod1.Visible = edtReference.Visible = txtPaymentDesc.Visible = lblPaymentID.Visible = false;

                        PaymentMethodLayoutItem.Visibility = LayoutVisibility.Never;
                        PaymentCategoryLayoutItem.Visibility = LayoutVisibility.Never;
                        ReferenceLayoutItem.ContentVisible = false;
                        MemoLayoutItem.ContentVisible = false;
                        break;

                    case PaymentVisibilityLevel.ReadOnly:
                        AmountPaidEdit.Visible = edtReference.Visible = edtPaymentMethod1.Visible = txtPaymentDesc.Visible = false;
                        PaymentMethodLayoutItem.Visibility = LayoutVisibility.Never;
                        PaymentCategoryLayoutItem.Visibility = LayoutVisibility.Never;
                        ReferenceLayoutItem.Visibility = LayoutVisibility.Never;
                        MemoLayoutItem.Visibility = LayoutVisibility.Never;
                        break;
                }

                this._paymentVisible = value;
            }
        }
        #endregion
        internal TextBox edtReference;
        internal DevExpress.XtraEditors.CheckEdit edtDontSendElectronically;
        internal DevExpress.XtraEditors.CheckEdit edtDontSendElectronicallySecondary;
        internal EncounterChargesControl encounterChargesControl;
        internal DevExpress.XtraEditors.TextEdit edtBox19;
        private Superbill.Windows.UI.Controls.AutoCompleteComboBox edtPriorAuthorization;
        internal Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription ProceduresHeader;
        private Label label26;
        internal CaptionedListControl listCRC3Codes;
        internal CaptionedListControl listCRC3CodesSelected;
        internal Button _crcAdd;
        internal Button _crcRemove;
        internal TextBox mtxtAmbWeight;
        internal Superbill.Windows.UI.Controls.AutoCompleteComboBox cmbAmbTransReasonCode;
        internal TextBox mtxtDistance;
        internal Superbill.Windows.UI.Controls.AutoCompleteComboBox cmbAmbTransCode;
        internal TextBox txtAmbRoundTrip;
        internal TextBox txtDropOff;
        internal TextBox txtPaymentDesc;
        internal TextBox EDIClaimNoteCMS1500;
        internal TextBox EDIClaimNoteUB04;
        internal Superbill.Windows.UI.Controls.AutoCompleteComboBox EDIClaimNoteTypeCMS1500;
        internal Superbill.Windows.UI.Controls.AutoCompleteComboBox EDIClaimNoteTypeUB04;
        private ColumnHeader columnHeader2;
        internal System.Windows.Forms.LinkLabel lblPaymentID;
        internal System.Windows.Forms.Label CopayExpectedLabel;
        internal DevExpress.XtraEditors.CheckEdit IsEmergencyCheckbox;
        internal Norvavo.Windows.Forms.TimePicker StartTimePicker;
        internal Norvavo.Windows.Forms.TimePicker EndTimePicker;
        internal System.Windows.Forms.TextBox txtStretcherPurpose;
        internal DevExpress.XtraEditors.TextEdit edtBox10d;
        private System.Windows.Forms.Panel pnlAddOn;
        internal Norvavo.Windows.Forms.AddOnsControl addOnsControl;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControl LayoutControl;
        internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup MainGroup;
        internal System.Windows.Forms.LinkLabel lblPrimaryInsurance;
        internal System.Windows.Forms.Button lblPrimaryICDCode;
        private System.Windows.Forms.Label lblprimaryICDAdjustWidth;
        internal System.Windows.Forms.Label lblPrimaryEligibility;
        internal System.Windows.Forms.LinkLabel lblPrimaryEligibilityCheck;
        internal System.Windows.Forms.LinkLabel lblPrimaryEligibilityReport;
        internal System.Windows.Forms.Label lblSecondaryEligibility;
        internal System.Windows.Forms.LinkLabel lblSecondaryEligibilityCheck;
        internal System.Windows.Forms.LinkLabel lblSecondaryEligibilityReport;
        internal DevExpress.XtraEditors.CheckEdit checkPrimaryPolicyActive;
        internal DevExpress.XtraEditors.CheckEdit checkSecondaryPolicyActive;
        internal System.Windows.Forms.Label lblSecondaryEligibilityAlignment;
        internal System.Windows.Forms.Label lblPrimaryEligibilityAlignment;

        #region Protected Fields

        protected internal Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx DateOfServiceEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx edtPostDate1;
        protected internal DevExpress.XtraEditors.TextEdit txtBatchID1;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx edtDateOfServiceToEdit;
        
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx SchedulingProviderEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx PTAProviderEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx RenderingProviderEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx ServiceLocationEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx POSEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx ICDModeEdit;
        protected internal Label ICDModeIndicator;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx edtPaymentMethod1;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx PaymentCategory1;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx edtHospDTStart1;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx edtHospDTEnd1;
        #endregion Protected Fields

        #region Private Fields

        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl AppointmentEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl PatientEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl CaseLookupEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl ReferingProviderLookupBox;

        #endregion

        private System.ComponentModel.IContainer components;

        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl AuthorizationEdit;

        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx PrincipalDiagnosisEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx AdmittingDiagnosis;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx PrincipalProcedureEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx PrincipalProcedureDate;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx AdmissionDateEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx DRGEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx AdmissionTypeEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx PointOfOriginEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx AdmissionDischargeStatusEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx ClaimTypeEdit;
        protected internal DevExpress.XtraEditors.TextEdit AmountPaidEdit;
        protected internal DevExpress.XtraEditors.MemoEdit PracticeNotesEdit;
        protected internal DevExpress.XtraEditors.MemoEdit AdminNotesEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx OperatingProviderEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx OtherProviderEdit;
        protected internal DevExpress.XtraEditors.MemoEdit RemarksEdit;
        protected internal DevExpress.XtraGrid.GridControl HealthGrid;
        protected internal DevExpress.XtraGrid.Views.Grid.GridView HealthGridView;
        protected internal DevExpress.XtraGrid.Columns.GridColumn HiCodeTypeColumn;
        protected internal DevExpress.XtraGrid.Columns.GridColumn HiCodeColumn;
        protected internal DevExpress.XtraGrid.Columns.GridColumn HiDateFromColumn;
        protected internal DevExpress.XtraGrid.Columns.GridColumn HiDateToColumn;
        protected internal DevExpress.XtraGrid.Columns.GridColumn HiAmountColumn;
        private DevExpress.XtraEditors.Repository.PersistentRepository HealthInformationGridRepository;
        protected internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit TypeRepositoryItem;
        protected internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit CodeRepositoryItem;
        protected internal DevExpress.XtraEditors.Repository.RepositoryItemDateEdit DateRepositoryItem;
        protected internal DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit AmountRepositoryItem;
        private System.Windows.Forms.ContextMenuStrip HealthInformationGridMenu;
        protected internal System.Windows.Forms.ToolStripMenuItem removeLineMenuItem;
        protected internal DevExpress.XtraEditors.TextEdit DocumentCtrlNumberEditCMS1500;
        protected internal DevExpress.XtraEditors.TextEdit DocumentCtrlNumberEditUB04;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx SubmitReasonEditCMS1500;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx SubmitReasonEditUB04;
        private LayoutControlItem item0;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem3;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LoolupComboControl SupervisingProviderEdit;
        private LayoutControlItem SupervisingProviderLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup layoutControlGroup1;
        private LayoutControlItem layoutControlItem4;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup layoutControlGroup3;
        private LayoutControlItem layoutControlItem5;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup layoutControlGroup4;
        private LayoutControlItem layoutControlItem6;
        private LayoutControlItem DocumetCtrlNumber;
        internal Norvavo.Windows.Forms.AutoAddressControl ToAddressControl;
        internal Norvavo.Windows.Forms.AutoAddressControl FromAddressControl;
        private LayoutControlItem layoutControlItem8;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx AdmissionHourEdit;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx DischargeHourEdit;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup AmbulanceLayoutGroup;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup HospitalizationDatesGroup;
        private LayoutControlItem PlaceOfServiceLayoutItem;
        private LayoutControlItem ICDModeLayoutItem;
        private LayoutControlItem ICDModeLayoutItemIndicator;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem LocalUseBox10dLayoutItem;
        private LayoutControlItem LocalUseBox19LayoutItem;
        private LayoutControlItem PTAProviderLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup DiagnosisGroup;
        private LayoutControlItem PrincipalDiagnosisLayoutItem;
        private LayoutControlItem AdmittingDiagnosisLayoutItem;
        internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup HealthInformationGroup;
        private LayoutControlItem HealthInformationLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup RemarksGroup;
        private LayoutControlItem RemarksLayoutItem;
        private LayoutControlItem OtherProviderLayoutItem;
        private LayoutControlItem OperatingProviderLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup AdmissionGroup;
        private LayoutControlItem AdmissionHourGroup;
        private LayoutControlItem AdmissionTypeLayoutItem;
        private LayoutControlItem AdmissionsDischargeStatusLayoutItem;
        private LayoutControlItem AdmissionDateLayoutItem;
        private LayoutControlItem AdmissionDischargeHourLayoutItem;
        private LayoutControlItem AdmissionPointOfOriginLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup ProncipalProcedureGroup;
        private LayoutControlItem PrincipalProcedureLayoutItem;
        private LayoutControlItem PrincipalProcedureDateLayoutItem;
        private EmptySpaceItem emptySpaceItem4;
        private LayoutControlItem DRGLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup BillTypeGroup;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup ProviderGroup;
        private LayoutControlItem SchedulingProviderLayoutItem;
        private LayoutControlItem RenderingProviderLayoutItem;
        private LayoutControlItem layoutControlItem10;
        private LayoutControlItem ReferringProviderLayoutItem;
        private LayoutControlItem SupervisingProviderLayoutItem1;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup DatesGroup;
        private LayoutControlItem PostDateLayoutItem;
        private LayoutControlItem BatchNumLayoutItem;
        private LayoutControlItem ToDateLayoutItem;
        private LayoutControlItem ServiceDateLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup MedicalOfficeNotesGroup;
        private LayoutControlItem MedicalOfficeLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup BusinessOfficeNotesGroup;
        private LayoutControlItem BusinessOfficeNotesLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup layoutControlGroup5;
        private LayoutControlItem PaymentMethodLayoutItem;
        private LayoutControlItem CopayDueLayoutItem;
        private LayoutControlItem MemoLayoutItem;
        private LayoutControlItem ReferenceLayoutItem;
        private LayoutControlItem PaymentAmountLayoutItem;
        private LayoutControlItem PaymentCategoryLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup PaymentGroup;
        private LayoutControlItem ChargesLayoutItem;
        private Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup PatientGroup;

        internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup PrimaryInsuranceGroup;
        internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup SecondaryInsuranceGroup;

        internal LayoutControlItem primaryEligibilityLayoutItem;
        internal LayoutControlItem primaryEligibilityCheckLayoutItem;
        internal LayoutControlItem primaryEligibilityReportLayoutItem;
        internal LayoutControlItem primaryInsurancePolicyCheckboxLayoutItem;

        internal LayoutControlItem secondaryEligibilityLayoutItem;
        internal LayoutControlItem secondaryEligibilityCheckLayoutItem;
        internal LayoutControlItem secondaryEligibilityReportLayoutItem;
        internal LayoutControlItem secondaryInsurancePolicyCheckboxLayoutItem;

        internal LayoutControlItem layoutControlPrimaryEligibilityAlignment;
        internal LayoutControlItem layoutControlSecondaryEligibilityAlignment;

        private LayoutControlItem AppointmentLayoutItem;
        private LayoutControlItem PatientLayoutItem;
        private LayoutControlItem CaseLayoutItem;
        private LayoutControlItem layoutControlItem9;
        internal LayoutControlItem layoutControlItemPrimaryICDLabel;
        private LayoutControlItem layoutControlItemPrimaryICDAlignment;
        internal LayoutControlItem layoutControlItemSecondaryICDLabel;
        private LayoutControlItem layoutControlItemSecondaryICDAlignment;
        private LayoutControlItem AuthorizationLayoutItem;
        private LayoutControlItem HospitalizationStartDateLayoutItem;
        private LayoutControlItem HospitalizationEndDateLayoutItem;
        private LayoutControlItem layoutControlItem19;
        private LayoutControlItem SubmitReasonLayoutItem;
        private LayoutControlItem SubmitReasonUB04LayoutItem;
        internal LayoutControlItem layoutControlItem20;
        private LayoutControlItem DocumentCtrlNumberCMS1500;
        private LayoutControlItem DocumentCtrlNumberUB04;
        private LayoutControlItem layoutControlItem23;
        private LayoutControlItem EDIClaimNoteTypeUB04LayoutItem;
        private LayoutControlItem layoutControlItem24;
        private LayoutControlItem EDIClaimNoteUB04LayoutItem;
        private LayoutControlItem layoutControlItem13;
        private LayoutControlItem PatientWeightLayoutItem;
        private LayoutControlItem TransportDistanceLayoutItem;
        private LayoutControlItem TransportCodeLayoutItem;
        private LayoutControlItem TransportReasonCodeLayoutItem;
        private LayoutControlItem layoutControlItem21;
        
        private LayoutControlItem layoutControlItem22;
        private LayoutControlItem TransportToLayoutItem;
        private LayoutControlItem TimeOfServiceFromLayoutItem;
        private LayoutControlItem AmbulanceCertification1LayoutItem;
        private LayoutControlItem layoutControlItem14;
        private LayoutControlItem layoutControlItem16;
        private LayoutControlItem layoutControlItem15;
        private EmptySpaceItem emptySpaceItem2;
        private LayoutControlItem TimeOfServiceToLayoutItem;
        private LayoutControlItem FromAddressLayoutItem;
        private LayoutControlItem ToAddressLayoutItem;
        protected internal LayoutControlItem ClaimTypeLayoutItem;
        protected internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit DiagnosisRepositoryItem;
        internal System.Windows.Forms.LinkLabel lblSecondaryInsurance;
        internal LayoutControlItem secondaryInsuranceLayoutItem;
        internal System.Windows.Forms.Button lblSecondaryICDCode;
        private System.Windows.Forms.Label lblsecondaryICDAdjustWidth;
        internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx secondaryClaimTypeEdit;
        internal LayoutControlItem secondaryClaimTypeLayoutItem;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup miscCMSControlGroup;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup miscUB04ControlGroup;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LayoutControlGroup orphanDXCodesControlGroup;
        protected internal LayoutControlItem chkboxIncludeOrphaxDXCodesLayoutItem;
        protected internal DevExpress.XtraEditors.CheckEdit chkboxIncludeOrphanDXCodes;
        protected internal LayoutControlItem includeOrphanDXCodesLayoutItem;
        protected internal System.Windows.Forms.Label lblIncludeOrphanDXCodes;
        protected internal LayoutControlItem orphanDXCodesHelpLayoutItem;
        protected internal LayoutControlItem orphanDXCodesHelpImageLayoutItem;
        protected internal System.Windows.Forms.PictureBox lblOrphanDXCodesHelpImage;
        protected internal System.Windows.Forms.LinkLabel lblOrphanDXCodesHelp;
        protected internal LayoutControlItem orphanDXCodesEmptySpaceItem;
        protected internal LayoutControlItem orphanDXCodesLabelLayoutItem;
        protected internal LayoutControlItem orphanDiagCode1LayoutItem;
        protected internal LayoutControlItem orphanDiagCode2LayoutItem;
        protected internal LayoutControlItem orphanDiagCode3LayoutItem;
        protected internal LayoutControlItem orphanDiagCode4LayoutItem;
        protected internal LayoutControlItem orphanDiagCode5LayoutItem;
        protected internal LayoutControlItem orphanDiagCode6LayoutItem;
        protected internal LayoutControlItem orphanDiagCode7LayoutItem;
        protected internal LayoutControlItem orphanDiagCode8LayoutItem;
        protected internal LayoutControlItem orphanDiagCode9LayoutItem;
        protected internal LayoutControlItem orphanDiagCode10LayoutItem;
        protected internal LayoutControlItem orphanDiagCode11LayoutItem;
        protected internal LayoutControlItem orphanDiagCode12LayoutItem;
        private System.Windows.Forms.Label lblorphanDXCodes;
        private System.Windows.Forms.Label lblorphanDXCodesEmptySpace;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode1;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode2;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode3;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode4;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode5;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode6;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode7;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode8;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode9;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode10;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode11;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx orphanDiagCode12;
        protected internal LayoutControlItem modeLayoutControlItem;
        protected internal Superbill.Windows.UI.Controls.DevExWrapper.LookUpEditEx modeComboBox;
        private LayoutControlItem customizationLayoutControlItem;
        protected internal DevExpress.XtraEditors.SimpleButton customizeButton;

        private long _groupState;

        private EventHandler _firstEventHandler;
        private EventHandler _secondEventHandler;
        private EventHandler _thirdEventHandler;
    }
}
