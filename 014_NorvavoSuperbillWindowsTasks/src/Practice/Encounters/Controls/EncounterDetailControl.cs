using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Xml;

using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    [ToolboxItem(false)]
    public partial class EncounterDetailControl : TemplateFormControl, IPatientAlertDetailControl
    {
        public const string _GENERAL_TAB_ = "General";
        public const string _LOG_TAB_ = "Log";
        public const string _DOCUMENTS_TAB_ = "Documents";
        public const string _USER_TASKS_TAB_ = "Tasks";
        public const string _ICD_TAB_ = "ICD-9/ICD-10";

        private const string _EncounterTable = "ENCOUNTER";
        private const string _DiagnosesTable = "ENCOUNTERDIAGNOSES";
        private const string _ProceduresTable = "ENCOUNTERPROCEDURES";
        private const string _OrphanDxCodesTable = "ORPHANDXCODES";
        private const string _AmbulanceCertificationInformationTable = "AMBULANCECERTIFICATIONINFORMATION";
        private const string _AmbulanceTransportInformationTable = "AMBULANCETRANSPORTINFORMATION";
        private const string _AmbulanceTransportReasonCodeTable = "AMBULANCETRANSPORTREASONCODE";
        private const string _AmbulanceCertificationCodeTable = "AMBULANCECERTIFICATIONCODE";
        private const string _AmbulanceTransportCodeTable = "AMBULANCETRANSPORTCODE";
        private const string ERROR_DUPLICATE_DIAGNOSIS = "Sorry, you can't add the diagnosis code \"{0}\" because it has already been added.";
        private const string PROMPT_CLEAR_EDI_NOTE_FIELDS = "Setting E-Claim Note Type to None will prevent your E-Claim note from being submitted, continue?";

        private const string _CheckEligibility = "Check Eligibility";
        private const string _ViewReport = "View Report";
        private const string _ViewPolicyDetails = "View Policy Details";
        private const string DEFAULT_TIME_OF_SERVICE = "1900-01-01 00:00:00.000";
        public static List<string> policyNumbers;
        public static List<bool> payerSupportFlags;
        public static List<EligibilitySummary> eligibilitySummaries;

        #region Buttons

        SaveButton _btnSave;
        ShortcutButton _btnSaveAsDraft;
        ShortcutButton _btnSaveForReview;
        ShortcutButton _btnSaveAndRebill;
        internal ShortcutButton _btnApprove;
        ShortcutButton _btnUnapprove;
        Button _btnReject;
        Button _btnCancel;
        ShortcutButton _btnPerformCodeCheck;
        Button _btnShowClaims;
        Button _btnExport837;
        Button _btnCreateMessage;
        Button _btnConvertorValidateICD10;
        ContextMenuStrip _export837ContextMenu;
        Separator _separator;
        private MessagePanel _alertMessagePanel;
        private MessagePanel _messagePanel;
        Panel _generalPanel;
        public Panel _ICDPanel;
        public TabStripPage _ICDTabStrip;
        internal EncounterDetailGeneral _generalView;
        internal EncounterChargesControl _gridView;
        Panel _treatmentPanel;

        private bool _bindingData;
        private bool _buttonsInitialized;
        internal DataSet _data;
        private EncounterDetailPermissions _permissions;
        private EncounterDetailTaskController.EncounterOptions _encounterOptions;
        private DataView _orphanDxCodesDV;
        private DataView _doctorListDV;
        private DataView _schedulingDoctorListDV;
        private DataView _PTADoctorListDV;
        private DataView _serviceLocationsDV;
        private DataView _paymentMethodsDV;
        private DataView _procedureModifiersDV;
        private DataView _posDV;
        private DataView _encounterModesDv;
        private DataView _paymentCategoryDV;
        private DataView _IDCMode;

        // Add two ClaimSubmitReason DataViews based on EncounterType
        private DataView _submitReasonDVCMS1500;
        private DataView _submitReasonDVUB04;

        // Binding Managers
        internal CurrencyManager _encounterBM;
        private DataView _diagnosisPointerDV;
        private DataView _ambulanceTransportDV;
        private DataView _ambulanceTransportCodeDV;
        private DataView _ambulanceTransportReasonCodeDV;
        private DataView _ambulanceCertificationInfoDV;
        private DataView _ambulanceCertificationCodeDV;
        internal CurrencyManager _ambulanceTransportBM;

        // Add two ClaimNoteReferenceType DataViews based on EncounterType
        private DataView _ediNoteReferenceTypeDVCMS1500;
        private DataView _ediNoteReferenceTypeDVUB04;

        private XmlDocument _procedureColumns;
        private DataSet _diagnosisColumns;
        private DataSet _payerColumns;
        private DataSet _institutionalLookupData;
        internal GenericTaskController _hostTask;
        public DataRowView _selectedCase;
        DataView _healthCodes;
        private int _practiceID;
        public bool ShowConvertCodePopupDialog { get; set; }

        // For EDI Claim note type validation
        private int _lastEDIClaimNoteTypeSelectedIndexCMS1500;
        private int _lastEDIClaimNoteTypeSelectedIndexUB04;
        private bool _changingEDIClaimNoteTypeCMS1500;
        private bool _changingEDIClaimNoteTypeUB04;
        bool _isDisposed;
        public bool IsSelfPay { get; set; }
        List<ClaimProcedure> _claimProcedures;
        #endregion

        #region Events

        /// <summary>
        /// This event is fired when the codes of an encounter are to be validated for ICD-10
        /// </summary>
        public event TaskResultHandler ConvertCodes;

        /// <summary>
        /// This event is fired when the save button is clicked
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// This event is fired when the save and rebill button is clicked
        /// </summary>
        public event EventHandler SaveAndRebill;

        /// <summary>
        /// This event is fired when the save as draft button is clicked
        /// </summary>
        public event EventHandler SaveAsDraft;

        /// <summary>
        /// This event is fired when the save for review button is clicked
        /// </summary>
        public event EventHandler SaveForReview;

        /// <summary>
        /// This event is fired when the approve button is clicked
        /// </summary>
        public event EventHandler Approve;

        /// <summary>
        /// This event is fired when the unapprove button is clicked
        /// </summary>
        public event EventHandler Unapprove;

        /// <summary>
        /// This event is fired when the reject button is clicked
        /// </summary>
        public event EventHandler Reject;

        /// <summary>
        /// This event is fired when the cancel of the encounter is requested
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// This event is fired when the performing a code check of the encounter
        /// </summary>
        public event EventHandler PerformCodeCheck;

        /// <summary>
        /// This event is fired when the showing claims of the encounter
        /// </summary>
        public event EventHandler ShowClaims;

        /// <summary>
        /// This event is fired when an attempt to create a new message is made.
        /// </summary>
        public event EventHandler CreateMessage;

        /// <summary>
        /// This event is fired when details of a selected patient are requested
        /// </summary>
        public event EventHandler ShowPatientDetail;

        /// <summary>
        /// This event is fired when requesting the selection of a new patient
        /// </summary>
        public event EventHandler ShowPatientSelect;

        /// <summary>
        /// This event is fired when the currently selected patient is cleared
        /// </summary>
        public event EventHandler OnPatientCleared;

        /// <summary>
        /// This event is fired when the currently selected case is cleared
        /// </summary>
        public event EventHandler CaseCleared;

        /// <summary>
        /// This event is fired when details of an appointment are requested
        /// </summary>
        public event EventHandler ShowAppointmentDetail;

        /// <summary>
        /// This event is fired when the selection of a new appointment is requested
        /// </summary>
        public event EventHandler ShowAppointmentSelect;

        /// <summary>
        /// This event is fired when the currently selected appointment is cleared
        /// </summary>
        public event EventHandler OnAppointmentCleared;

        #endregion

        #region Methods

        void InitializeButtons()
        {
            // Buttons are added once per control; without this guard a second call would add every
            // button to the panel again and attach a second Click handler, so each click would
            // raise its event twice.
            if (_buttonsInitialized)
            {
                return;
            }

            // The status picks which set of buttons is shown. Any status not listed here, such as
            // a submitted visit, falls through to the submitted buttons.
            switch (_status)
            {
                case EncounterStatus.New:
                    // A New encounter that is being edited is an existing draft, so it gets Save;
                    // one that is not being edited has not been stored yet, so it offers Save as
                    // Draft instead.
                    if (Editing)
                    {
                        InitializeDraftButtons();
                    }
                    else
                    {
                        InitializeNewButtons();
                    }

                    break;

                case EncounterStatus.Rejected:
                    InitializeRejectedButtons();
                    break;

                case EncounterStatus.Approved:
                    InitializeApprovedButtons();
                    break;

                case EncounterStatus.Unpayable:
                    InitializeUnpayableButtons();
                    break;

                default:
                    InitializeSubmittedButtons();
                    break;
            }
            // The ICD-10 conversion button is added for every status, after the status buttons, so
            // it always comes last in the panel.
            AddConvertorValidateICDButton();
            _buttonsInitialized = true;
        }

        /// <summary>
        /// Adds buttons to the button panel for new encounters.
        /// </summary>
        void InitializeNewButtons()
        {
            AddSaveAsDraftButton();
            AddSaveForReviewButton();
            AddApproveButton();
            AddCancelButton();
            AddCheckCodesButton();
            // This runs before AddConvertorValidateICDButton, so the button must already exist
            // here. In hybrid mode or when ClaimType is 1 it stays visible but is disabled.
            _btnConvertorValidateICD10.Visible = true;
        }

        /// <summary>
        /// Adds buttons to the button panel for drafts of new encounters.
        /// 
        /// INTERESTING OPTIONS:
        /// 
        ///     * Save
        ///     
        /// </summary>
        void InitializeDraftButtons()
        {
            AddSaveButton();
            AddSaveForReviewButton();
            AddApproveButton();
            AddCancelButton();
            AddCheckCodesButton();
            AddCreateMessageButton();
        }

        /// <summary>
        /// Adds buttons to the button panel for approved encounters.
        /// 
        /// INTERESTING OPTIONS:
        /// 
        ///     * Save
        ///     * Save and Rebill
        /// 
        /// </summary>
        void InitializeApprovedButtons()
        {
            AddSaveButton();
            AddSaveAndRebillButton();
            AddUnapproveButton();
            AddApproveButton();
            AddCancelButton();
            AddCheckCodesButton();
            AddShowClaimsButton();
            AddExport837ButtonAndContextMenu();
            AddCreateMessageButton();
        }

        void InitializeUnpayableButtons()
        {
            AddSaveButton();
            AddUnapproveButton();
            AddCancelButton();
            AddCheckCodesButton();
            AddCreateMessageButton();
        }

        /// <summary>
        /// Adds buttons to the button panel for submitted encounters.
        /// 
        /// INTERESTING OPTIONS:
        /// 
        ///     * Save
        ///     * Save as Draft
        ///     * Approve
        ///     * Reject
        /// 
        /// </summary>
        void InitializeSubmittedButtons()
        {
            AddSaveButton();
            AddSaveAsDraftButton();
            AddApproveButton();
            AddRejectButton();
            AddCancelButton();
            AddCheckCodesButton();
            AddCreateMessageButton();
        }

        /// <summary>
        /// Adds buttons to the button panel for rejected encounters.
        /// 
        /// INTERESTING OPTIONS:
        /// 
        ///     * Save
        ///     * Save as Draft
        ///     * Approve
        /// 
        /// </summary>
        void InitializeRejectedButtons()
        {
            // Rejected encounters share the submitted button set, including Reject, so any change
            // to the submitted buttons also changes what rejected encounters show.
            InitializeSubmittedButtons();
        }

        void AddSaveButton()
        {
            if (_permissions.SavePermission)
            {
                _btnSave.Text = "Save";
                _btnSave.Click += new EventHandler(Save_Click);

                this.AddButton(_btnSave);
            }
        }

        void AddSaveAsDraftButton()
        {
            if (_permissions.SaveAsDraftPermission)
            {
                // A new encounter gets a fresh button bound to Ctrl+S, so the shortcut saves a
                // draft. The old instance is disposed first, so nothing else should keep a
                // reference to it.
                if (!Editing)
                {
                    _btnSaveAsDraft.Dispose();
                    // The text given here is replaced by the Text assignment below; only the
                    // shortcut from this constructor lasts.
                    _btnSaveAsDraft = new ShortcutButton("Save as Draft (Ctrl+S)", Shortcut.CtrlS);
                }
                

                _btnSaveAsDraft.Text = "Save as Draft";
                _btnSaveAsDraft.Click += new EventHandler(SaveAsDraft_Click);

                this.AddButton(_btnSaveAsDraft);
            }
        }

        void AddSaveForReviewButton()
        {
            if (_permissions.SaveForReviewPermission)
            {
                _btnSaveForReview.Text = "Save for Review";
                _btnSaveForReview.Click += new EventHandler(SaveForReview_Click);

                this.AddButton(_btnSaveForReview);
            }
        }

        void AddApproveButton()
        {
            if (_permissions.ApprovePermission)
            {
                _btnApprove.Text = "Approve";
                _btnApprove.Click += new EventHandler(Approve_Click);

                this.AddButton(_btnApprove);
            }
        }

        /// <summary>
        /// Cancel is the only action button added without a permission check, so every status shows
        /// it.
        /// </summary>
        void AddCancelButton()
        {
            _btnCancel.Text = "Cancel";
            _btnCancel.Click += new EventHandler(Cancel_Click);

            this.AddButton(_btnCancel);
        }

        void AddCheckCodesButton()
        {
            // Code checking needs both the option to be allowed and the user's permission. The
            // separator is added only together with the button, so no lone separator is left when
            // the check is off.
            if (_allowCodeCheck && _permissions.PerformCodeCheck)
            {
                this.AddButton(_separator);
                _btnPerformCodeCheck.Text = "Check Codes";
                _btnPerformCodeCheck.Click += new EventHandler(PerformCodeCheck_Click);

                this.AddButton(_btnPerformCodeCheck);
            }
        }

        void AddRejectButton()
        {
            if (_permissions.RejectPermission)
            {
                _btnReject.Text = "Reject";
                _btnReject.Click += new EventHandler(Reject_Click);

                this.AddButton(_btnReject);
            }
        }

        void AddSaveAndRebillButton()
        {
            if (_permissions.RebillEncounterPermission)
            {
                // The double ampersand shows as a single "&" on the button instead of marking an
                // access key.
                _btnSaveAndRebill.Text = "Save && Rebill";
                _btnSaveAndRebill.Click += new EventHandler(_btnSaveAndRebill_Click);

                this.AddButton(_btnSaveAndRebill);
            }
        }

        void AddUnapproveButton()
        {
            if (_permissions.UnapprovePermission)
            {
                _btnUnapprove.Text = "Unapprove";
                _btnUnapprove.Click += new EventHandler(Unapprove_Click);

                this.AddButton(_btnUnapprove);
            }
        }

        void AddShowClaimsButton()
        {
            // This is only called from the approved set, and the same EncounterApproved check
            // decides whether Show Claims appears.
            if (EncounterApproved)
            {
                _btnShowClaims.Text = "Show Claims";
                _btnShowClaims.Click += new EventHandler(ShowClaims_Click);

                this.AddButton(_btnShowClaims);
            }
        }

        void AddExport837ButtonAndContextMenu()
        {
            // Each menu item carries the claim id of its procedure in Tag, so the click handler
            // can export that single claim. _claimProcedures must be set before this runs, or the
            // loop throws.
            foreach (ClaimProcedure claimProcedure in _claimProcedures)
            {
                ToolStripItem item = _export837ContextMenu.Items.Add("837 For Procedure: " + claimProcedure.ProcedureCode);
                item.Tag = claimProcedure.ClaimId;
            }
            ToolStripItem exportAllItem = _export837ContextMenu.Items.Add("Export All");
            // A Tag of -1 marks "Export All"; it must not collide with a real claim id.
            exportAllItem.Tag = -1;

            // With no claim procedures the menu still holds "Export All", but the button is
            // disabled, so the menu cannot be reached.
            _btnExport837.Enabled = _claimProcedures.Count > 0;
            _btnExport837.Text = "Export 837...";
            _btnExport837.Click += new EventHandler(Export837_Click);

            this.AddButton(_btnExport837);
        }

        void AddConvertorValidateICDButton()
        {
            _btnConvertorValidateICD10.Text = "Convert to ICD-10";
            _btnConvertorValidateICD10.Click += new EventHandler(ConvertCodes_Click);

            this.AddButton(_btnConvertorValidateICD10);

            // Conversion is turned off in hybrid mode and when ClaimType is 1. The button is still
            // added, so the layout is the same for every claim type.
            if(IsHybridMode || ClaimType == 1)
                _btnConvertorValidateICD10.Enabled = false;
        }

        void AddCreateMessageButton()
        {
            // A new separator is made on each call, unlike the shared _separator used for code
            // checks. This lets both separators appear in the same panel.
            this.AddButton(new Separator());
            this.AddButton(_btnCreateMessage);
            _btnCreateMessage.Click += new EventHandler(CreateMessage_Click);
            _btnCreateMessage.Text = "New Message...";
            // The highlight color comes from the shared appearance palette, so changing that key
            // also changes how this button looks.
            _btnCreateMessage.BackColor = AppearanceManager.Colors["framework.button.highlight"];
            _btnCreateMessage.Width = 100;
        }

        #endregion

        public bool AutopopulateCopay
        {
            get
            {
                return _autopopulateCopay;
            }
            set
            {
                _autopopulateCopay = value;
                // Setting this also shows or hides the patient responsibility column in the
                // charges grid, so _generalView must exist before the property is set.
                _generalView.encounterChargesControl.PatientRespVisible = _autopopulateCopay;
            }
        }
    }
}
