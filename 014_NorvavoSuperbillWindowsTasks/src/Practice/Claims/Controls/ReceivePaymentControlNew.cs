/*
 * Hosts the receive-payment editing screen: a tab strip with General, Apply and optional
 * Documents, Tasks, ERA Errors and Log panels, plus the task button bar. The caller first sets the
 * flag and data-view properties and then PaymentDataSource, whose setter binds the General tab's
 * fields to the payment source and reads row zero of its DataView. OnLoadTask then builds the tabs
 * and buttons. Payer-type and payment-method changes pass through UpdatePayerSelector,
 * SetPayerState and the PaymentState setter, which decide which payer, appointment, adjudication
 * and card-processing controls appear and where. Most button clicks, lookups and validations are
 * raised as public events so that a controller does the actual work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Relies on the base members AddControl, AddButton, AddBinding, Editing and ReadOnly; the base
    /// class decides how they behave.
    /// </summary>
    public class ReceivePaymentControlNew : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
        #region Tab constants
        /// <summary>
        /// SelectTabPage casts these values straight to tab indexes, so General is 0, Apply is 1
        /// and Documents is 2. Documents sits at index 2 only when DocumentsEnabled made OnLoadTask
        /// add it as the third tab.
        /// </summary>
        public enum TabPage
        {
            General,
            Apply,
            Documents
        }
        #endregion
        /// <summary>
        /// Tab titles passed to AddTab. The ERA Errors title is also the key OnLoadTask uses to
        /// find that tab in TabPages and select it.
        /// </summary>
        public const string _GENERAL_TAB_ = "General";
        public const string _APPLY_TAB_ = "Apply";
        public const string _DOCUMENTS_TAB_ = "Documents";
        public const string _TASKS_TAB_ = "Tasks";
        public const string _ERA_ERRORS_TAB_ = "ERA Errors";
        public const string _AUDIT_LOG_TAB_ = "Log";

        /*This variable defines the unique id of payment receipt report*/
        public const string PAYMENT_RECEIPT_NAME = "Payment Receipt";
        public const int PAYMENT_RECEIPT_ID = 56;

        /// <summary>
        /// Created hidden and docked above the tabs in the constructor, and exposed through
        /// ErrorMessagePanel; nothing in this class makes it visible.
        /// </summary>
        private MessagePanel _ErrorMessagePanel;
        public MessagePanel ErrorMessagePanel
        {
            get { return _ErrorMessagePanel; }
            set { _ErrorMessagePanel = value; }
        }

        /// <summary>
        /// Only OnLoadTask reads these three flags, so they must be set before the task loads;
        /// changing them later adds or removes no tabs.
        /// </summary>
        private bool _documentsEnabled;
        private bool _logEnabled;
        private bool _userTasksEnabled;
        #region Controls
        /// <summary>
        /// Child controls are created when the fields are initialised, so the constructor can wire
        /// their events before any data is bound.
        /// </summary>
        private ReceivePaymentGeneralNew _general = new ReceivePaymentGeneralNew();
        private ReceivePaymentApplyGeneral _apply = new ReceivePaymentApplyGeneral();
        private ReceivePaymentERAErrors _eraErrors = new ReceivePaymentERAErrors();
        private TabStrip _tabs = new TabStrip();
        private Panel _generalPanel = new Panel();
        private Panel _applyPanel = new Panel();
        private Panel _documentsPanel = new Panel();
        private Panel _userTasksPanel = new Panel();
        private Panel _errorPanel = new Panel();
        private Panel _logPanel = new Panel();
        /// <summary>
        /// Holds all six tab panels, including ones never shown as tabs, so Dispose can release
        /// each of them.
        /// </summary>
        private List<Panel> _tabPanels = new List<Panel>();
        private SaveButton _saveButton = new SaveButton();
        private SaveAndNewButton _saveAndNewButton = new SaveAndNewButton();
        private System.Windows.Forms.Button _saveAndPrintReceiptButton = new System.Windows.Forms.Button();
        private System.Windows.Forms.Button _cancelButton = new System.Windows.Forms.Button();
        private System.Windows.Forms.Button _reportsButton = new System.Windows.Forms.Button();
        private System.Windows.Forms.Button _refundsButton = new System.Windows.Forms.Button();
        private System.Windows.Forms.Button _printErrorsButton = new System.Windows.Forms.Button();
        private Norvavo.Windows.UI.Controls.Tasks.Separator _separator = new Norvavo.Windows.UI.Controls.Tasks.Separator();
        #endregion

        #region Payment Edit Data Members

        /// <summary>
        /// Starts true, so a new payment allows posting-date and payer edits unless the caller
        /// clears it. AllowPaymentPostingDateEdit also ORs in the override permission.
        /// </summary>
        private bool _paymentPostingDateIsEditable = true;
        private bool _isOtherPayment;
        /// <summary>
        /// Set by the caller before load. It decides both whether the ERA Errors tab is added and
        /// whether the Print ERA Errors button is added.
        /// </summary>
        private bool _showErrors;
        /// <summary>
        /// Permission results cached by EnforceSecurity and read later by SetPayerState and
        /// AllowPaymentPostingDateEdit. They reflect the last EnforceSecurity call.
        /// </summary>
        private bool _hasFindPatientPermission;
        private bool _hasFindInsurancePlanPermission;
        private bool _hasOverridePaymentEditRestrictions;
        /// <summary>
        /// Its DataSource is cast to DataView throughout, and row zero of the view's underlying
        /// table is read and written directly, so at least one row must exist before binding.
        /// </summary>
        private BindingSource _paymentDataSource;

        private DataView _paymentMethodDataView;
        private DataView _payerTypeCodeDataView;
        private DataView _paymentCategoryDV;
        /// <summary>
        /// Set to true only while UpdatePayerSelector's information message boxes are open. Any
        /// UpdatePayerSelector call made during that time returns at once.
        /// </summary>
        private bool _showingMessageBox;
        /// <summary>
        /// Gates the appointment button and appointment lookup for Patient and Other payers in
        /// SetPayerState.
        /// </summary>
        private bool _allowAppointments;

        #endregion

        #region Payment Popup Menus
        private ContextMenu _reportsButtonContextMenu = new ContextMenu();
        private ContextMenu _refundsButtonContextMenu = new ContextMenu();
        #endregion

        #region Selected Payer/Payment State
        /// <summary>
        /// The initial state is Insurance. On a new payment, the first UpdatePayerSelector call
        /// that sees a Patient or Other type therefore counts as leaving insurance and raises
        /// ClearData.
        /// </summary>
        private PayerTypeState _payerTypeState = PayerTypeState.Insurance;
        private string _payerTypeCode = PaymentPayerType.InsuranceCode;
        #endregion

        #region Accessors
        /// <summary>
        /// The order matters here. The tab strip is added before the message panel, the Init
        /// methods wire the child controls, and EnforceSecurity runs last so that permission-driven
        /// Enabled states win. Tabs and task buttons are not added until OnLoadTask.
        /// </summary>
        public ReceivePaymentControlNew()
        {
            // base init
            MainDockPadding.Top = 5;
            MainDockPadding.Left = 5;
            MainDockPadding.Right = 5;

            // general init
            _generalPanel.Dock = DockStyle.Fill;
            _applyPanel.Dock = DockStyle.Fill;

            _tabs.Dock = DockStyle.Fill;
            // A tab change is only forwarded as SelectTabStripPage; this class does no panel
            // switching of its own.
            _tabs.SelectionChanged += Event_SelectTabPage;

            _tabPanels.Add(_generalPanel);
            _tabPanels.Add(_applyPanel);
            _tabPanels.Add(_documentsPanel);
            _tabPanels.Add(_userTasksPanel);
            _tabPanels.Add(_errorPanel);
            _tabPanels.Add(_logPanel);

            AddControl(_tabs);

            this.ErrorMessagePanel = new MessagePanel()
            { Visible = false, Dock = DockStyle.Top, Padding = new Padding(5, 0, 5, 5) };
            this.AddControl(this.ErrorMessagePanel);

            InitGeneral();
            InitApply();
            InitErrors();

            EnforceSecurity();
        }

        public TabStrip TabControl
        {
            get
            {
                return _tabs;
            }
        }

        /// <summary>
        /// Passes straight through to the ERA errors control; nothing here parses the XML.
        /// </summary>
        public XmlDocument ErrorData
        {
            get { return _eraErrors.Data; }
            set { _eraErrors.Data = value; }
        }

        public bool ShowErrors
        {
            get { return _showErrors; }
            set { _showErrors = value; }
        }

        /// <summary>
        /// Write-only. Assigning it runs BindPaymentDetails at once, which binds the General tab's
        /// controls and reads row zero of the underlying table.
        /// </summary>
        public BindingSource PaymentDataSource
        {
            set
            {
                _paymentDataSource = value;
                BindPaymentDetails();
            }
        }

        /// <summary>
        /// A non-null view fills the payment-method combo, showing Description and storing Code.
        /// DisplayMember and ValueMember are set before DataSource so the list binds with the right
        /// columns. A null value is stored, but the combo keeps its old list.
        /// </summary>
        public DataView PaymentMethodDataView
        {
            get
            {
                return _paymentMethodDataView;
            }
            set
            {
                _paymentMethodDataView = value;
                if (_paymentMethodDataView != null)
                {
                    _general.PaymentMethodComboBox.DisplayMember = "Description";
                    _general.PaymentMethodComboBox.ValueMember = "Code";

                    _general.PaymentMethodComboBox.DataSource = _paymentMethodDataView;
                }
            }
        }

        /// <summary>
        /// Every assignment, including null, rebinds the category combo through
        /// BindPaymentCategory.
        /// </summary>
        public DataView PaymentCategory
        {
            get { return _paymentCategoryDV; }
            set
            {
                _paymentCategoryDV = value;
                BindPaymentCategory();
            }
        }

        /// <summary>
        /// Same pattern as the payment-method view, for the payer-type combo. GetPaymentSource also
        /// builds its own filtered view over this view's Table.
        /// </summary>
        public DataView PayerTypeCodeDataView
        {
            get
            {
                return _payerTypeCodeDataView;
            }
            set
            {
                _payerTypeCodeDataView = value;
                if (_payerTypeCodeDataView != null)
                {
                    _general.PayerTypeComboBox.DisplayMember = "Description";
                    _general.PayerTypeComboBox.ValueMember = "Code";

                    _general.PayerTypeComboBox.DataSource = _payerTypeCodeDataView;
                }
            }
        }

        public bool DocumentsEnabled
        {
            get
            {
                return _documentsEnabled;
            }
            set
            {
                _documentsEnabled = value;
            }
        }

        public bool LogEnabled
        {
            get
            {
                return _logEnabled;
            }
            set
            {
                _logEnabled = value;
            }
        }

        public bool UserTasksEnabled
        {
            get
            {
                return _userTasksEnabled;
            }
            set
            {
                _userTasksEnabled = value;
            }
        }

        public bool AllowAppointments
        {
            get { return _allowAppointments; }
            set { _allowAppointments = value; }
        }

        /// <summary>
        /// Empty panels for the caller to fill. Each shows only if its matching Enabled flag was
        /// set before OnLoadTask.
        /// </summary>
        public Panel DocumentsPanel
        {
            get
            {
                return _documentsPanel;
            }
        }

        public Panel UserTasksPanel
        {
            get
            {
                return _userTasksPanel;
            }
        }

        /// <summary>
        /// These three expose host panels that live inside the apply control, not this control's
        /// own tab panels.
        /// </summary>
        public Panel NavigationPanel
        {
            get
            {
                return _apply.panelNavigationPlugin;
            }
        }

        public Panel EOBPanel
        {
            get
            {
                return _apply.panelEOBPlugin;
            }
        }

        public Panel TransactionPanel
        {
            get
            {
                return _apply.panelTransactionPlugin;
            }
        }

        public Panel LogPanel
        {
            get
            {
                return _logPanel;
            }
        }

        public bool PaymentPostingDateIsEditable
        {
            get { return _paymentPostingDateIsEditable; }
            set { _paymentPostingDateIsEditable = value; }
        }

        /// <summary>
        /// Despite the name, this gates more than the posting date: the payer-type combo, the
        /// amount, payer selection, the appointment button, the Other text box and the clearing of
        /// lookups all check it. Example: with PaymentPostingDateIsEditable false but the override
        /// permission held, it returns true.
        /// </summary>
        public bool AllowPaymentPostingDateEdit
        {
            get
            {
                return _paymentPostingDateIsEditable || _hasOverridePaymentEditRestrictions;
            }
        }

        /// <summary>
        /// Reflects the last SetPayerState call, which can lag the combo's value while a switch is
        /// being validated.
        /// </summary>
        public PayerTypeState SelectedPaymentType
        {
            get
            {
                return _payerTypeState;
            }
        }

        /// <summary>
        /// UpdatePayerSelector also sets this: true for the Other code, false for the Patient and
        /// Insurance codes, and left unchanged for an unknown code.
        /// </summary>
        public bool IsOtherPayment
        {
            get
            {
                return _isOtherPayment;
            }
            set
            {
                _isOtherPayment = value;
            }
        }

        /// <summary>
        /// BindPaymentDetails sets this once from row zero's TicketNumber rather than binding it.
        /// </summary>
        public string CurrentAppointment
        {
            get
            {
                return _general.AppointmentLookupBox.Text;
            }
            set
            {
                _general.AppointmentLookupBox.Text = value;
            }
        }

        private PaymentStates _paymentState;
        /// <summary>
        /// The setter downgrades ReadyForCredit and ReadyForECheck to Default when merchant
        /// accounts are off or the payer type is not the patient code. It then relays out the form
        /// on every assignment. Example: an insurance payer with method code "R" asks for
        /// ReadyForCredit and gets Default. Authorized and Default always pass through unchanged.
        /// </summary>
        public PaymentStates PaymentState
        {
            get { return _paymentState; }
            set
            {
                // If Merchant Account is not enabled for user's account, reset to default
                if (MerchantAccountEnabled == false)
                {
                    if (value == PaymentStates.ReadyForCredit || value == PaymentStates.ReadyForECheck)
                    {
                        value = PaymentStates.Default;
                    }
                }

                // If payer type is not Patient reset to default
                if (_general.PayerTypeComboBox.SelectedValue.ToString() != PaymentPayerType.PatientCode)
                {
                    if (value == PaymentStates.ReadyForCredit || value == PaymentStates.ReadyForECheck)
                    {
                        value = PaymentStates.Default;
                    }
                }

                _paymentState = value;
                RebuildUIBasedOnPaymentState();
            }
        }

        /// <summary>
        /// Read only by the PaymentState setter. A downgrade to Default made while this is false is
        /// not undone if it later becomes true, so set it before payment methods are chosen.
        /// </summary>
        public bool MerchantAccountEnabled { get; set; }

        // Used by Authorize UI
        public string AuthorizationNumber
        {
            get { return _general.AuthorizationEdit.Text; }
            set { _general.AuthorizationEdit.Text = value; }
        }

        /// <summary>
        /// Write-only. It formats the value as currency with two decimals in the current culture
        /// into the amount box, then calls EndEdit on the payment binding source, so
        /// PaymentDataSource must already be set.
        /// </summary>
        public decimal Amount
        {
            set
            {
                _general.PaymentAmountTextBox.Text = String.Format("{0:c2}", value);
                _paymentDataSource.EndEdit();
            }
        }
        
        /// <summary>
        /// Raw editor value, which can be null; AdjudicationDatePicker_Leave reads it.
        /// </summary>
        public object AdjudicationDate { get { return _general.AdjudicationDatePicker.EditValue; } }

        #endregion

        #region Methods

        /// <summary>
        /// Reads row zero of the table beneath the view, not the binding source's current row. If
        /// Success is true, the state becomes Authorized and the method returns; a DBNull Success
        /// counts as not approved. Otherwise method code "R" requests ReadyForCredit and "A"
        /// requests ReadyForECheck, both still subject to the setter's downgrades. Any other code
        /// leaves the state unchanged.
        /// </summary>
        public void CheckForApprovedPayment()
        {
            object success = ((DataView)_paymentDataSource.DataSource).Table.Rows[0]["Success"];
            if (success != DBNull.Value && (bool)success == true)
            {
                PaymentState = PaymentStates.Authorized;
                return;
            }

            if (((DataView)_paymentDataSource.DataSource).Table.Rows[0]["PaymentMethodCode"].ToString() == "R")
            {
                PaymentState = PaymentStates.ReadyForCredit;
            }
            else if (((DataView)_paymentDataSource.DataSource).Table.Rows[0]["PaymentMethodCode"].ToString() == "A")
            {
                PaymentState = PaymentStates.ReadyForECheck;
            }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Disposes every panel in _tabPanels, whether or not OnLoadTask added it as a tab, before
        /// the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Panel panel in _tabPanels)
                {
                    panel.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the display and value members before the data source, like the other combo setters.
        /// </summary>
        private void BindPaymentCategory()
        {
            _general.PaymentCategory.DisplayMember = "Name";
            _general.PaymentCategory.ValueMember = "CategoryID";

            _general.PaymentCategory.DataSource = _paymentCategoryDV;
        }

        /// <summary>
        /// ReadOnly comes from the edit permission when Editing and from the create permission
        /// otherwise. Save &amp; New also needs create rights, so a user who may edit but not
        /// create can save but cannot save and start a new payment. Refund rights are checked as a
        /// combined creation-and-edit permission set. Reports, Refunds and their separator are
        /// visible only for an existing payment.
        /// </summary>
        protected override void EnforceSecurity()
        {
            bool createAllowed = SystemSettingsController.HasPermission(SecurityPermission.PaymentsCreation);
            bool editAllowed = SystemSettingsController.HasPermission(SecurityPermission.PaymentsEdit);
            bool refundsAllowed = SystemSettingsController.HasPermission(new SecurityPermissions(SecurityPermission.RefundsCreation, SecurityPermission.RefundsEdit));

            _hasFindPatientPermission = SystemSettingsController.HasPermission(SecurityPermission.PatientsView);
            _hasFindInsurancePlanPermission = SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanView);
            _hasOverridePaymentEditRestrictions = SystemSettingsController.HasPermission(SecurityPermission.PaymentsOverrideEditRestrictions);

            if (Editing)
            {
                ReadOnly = !editAllowed;
            }
            else
            {
                ReadOnly = !createAllowed;
            }

            _saveButton.Enabled = !ReadOnly;
            _saveAndNewButton.Enabled = !ReadOnly ? createAllowed : false; // Can't "save & new" if we don't create the new one as well
            _saveAndPrintReceiptButton.Enabled = !ReadOnly;
            _refundsButton.Enabled = !ReadOnly ? refundsAllowed : false;
            // This is only a first setting. SetPayerState later narrows it by the find-patient or
            // find-insurance-plan permission and disables it for Other payers.
            _general.SelectPayerButton.Enabled = !ReadOnly && AllowPaymentPostingDateEdit;

            _reportsButton.Visible = _refundsButton.Visible = _separator.Visible = Editing;

            base.EnforceSecurity();
        }

        /// <summary>
        /// General and Apply are always added; the other tabs follow the flags in a fixed order, so
        /// tab indexes shift when a flag is off. For a new payment with ShowErrors set, the ERA
        /// Errors tab is selected on open. InitTaskButtons disables Save &amp; Print Receipt, and
        /// UpdatePayerSelector(true) then re-enables it for a patient payer, so this order matters.
        /// </summary>
        public override void OnLoadTask()
        {
            _tabs.AddTab(_GENERAL_TAB_, _generalPanel);
            _tabs.AddTab(_APPLY_TAB_, _applyPanel);

            if (DocumentsEnabled)
            {
                _tabs.AddTab(_DOCUMENTS_TAB_, _documentsPanel);
            }

            if (UserTasksEnabled)
            {
                _tabs.AddTab(_TASKS_TAB_, _userTasksPanel);
            }
            if (ShowErrors)
            {
                _tabs.AddTab(_ERA_ERRORS_TAB_, _errorPanel);
                if (!Editing)
                {
                    _tabs.SelectedTab = _tabs.TabPages[_ERA_ERRORS_TAB_];
                }
            }
            if (LogEnabled)
            {
                _tabs.AddTab(_AUDIT_LOG_TAB_, _logPanel);
            }

            InitTaskButtons();
            UpdatePayerSelector(true);
            base.OnLoadTask();
        }

        /// <summary>
        /// Returns the payer's display name for the selected payer type. The code is looked up in a
        /// filtered view of the payer-type table and mapped to the PATIENTPAYERNAME,
        /// INSURANCEPAYERNAME or OTHERPAYERNAME column of the binding source's current row.
        /// Example: a selection equal to PatientCode yields that row's PATIENTPAYERNAME. No
        /// selection, no matching row, a failed filter or an unknown code each give an empty
        /// string.
        /// </summary>
        public string GetPaymentSource()
        {
            string payerSource = "";

            // Return an empty string if no payment type is selected
            if (_general.PayerTypeComboBox.SelectedValue == null)
            {
                return payerSource;
            }

            var payer = "";
            DataView paySource;
            try
            {
                // A fresh DataView over the table, so the row filter does not disturb the combo's
                // own view.
                paySource = new DataView(_payerTypeCodeDataView.Table);
                paySource.RowFilter = String.Format("Code = '{0}'", Convert.ToString(_general.PayerTypeComboBox.SelectedValue));
                if (paySource.Count > 0)
                {
                    payer = Convert.ToString(paySource[0]["Code"]);
                }
            }
            catch { }
            DataRowView row = _paymentDataSource.Current as DataRowView;
            switch (payer)
            {
                case PaymentPayerType.PatientCode: payerSource = Convert.ToString(row["PATIENTPAYERNAME"]); break;
                case PaymentPayerType.InsuranceCode: payerSource = Convert.ToString(row["INSURANCEPAYERNAME"]); break;
                case PaymentPayerType.OtherCode: payerSource = Convert.ToString(row["OTHERPAYERNAME"]); break;
            }
            return payerSource;
        }
        #endregion

        #region Init and Event Handlers

        /// <summary>
        /// Each call subscribes the click handlers again; OnLoadTask is its only caller here.
        /// Buttons go onto the bar in order: the save group, Cancel, a separator, Reports and
        /// Refunds, then, when ShowErrors is set, a second separator and Print ERA Errors.
        /// </summary>
        private void InitTaskButtons()
        {
            _saveButton.Text = "Save";
            _saveButton.Click += SaveButton_Click;

            // The doubled ampersand shows a literal "&" instead of marking a mnemonic key.
            _saveAndNewButton.Text = "Save && New";
            _saveAndNewButton.Click += SaveAndNewButton_Click;

            _saveAndPrintReceiptButton.Text = "Save && Print Receipt";
            _saveAndPrintReceiptButton.Click += SaveAndPrintReceiptButton_Click;

            _cancelButton.Text = "Cancel";
            _cancelButton.Click += CancelButton_Click;

            _reportsButton.Text = "Reports...";
            _reportsButton.Click += ReportsButton_Click;
            _reportsButton.ContextMenu = _reportsButtonContextMenu;
            _reportsButtonContextMenu.Popup += ReportsButtonContextMenu_Popup;

            // Reports work only for an existing payment; EnforceSecurity has already hidden the
            // button when not editing.
            _reportsButton.Enabled = Editing;

            _refundsButton.Text = "Refunds...";
            _refundsButton.Click += RefundsButton_Click;
            _refundsButton.ContextMenu = _refundsButtonContextMenu;
            _refundsButtonContextMenu.Popup += RefundsButtonContextMenu_Popup;

            AddButton(_saveButton);
            AddButton(_saveAndNewButton);
            AddButton(_saveAndPrintReceiptButton);
            AddButton(_cancelButton);
            AddButton(_separator);
            AddButton(_reportsButton);
            AddButton(_refundsButton);

            if (ShowErrors)
            {
                _printErrorsButton.Text = "Print ERA Errors";
                _printErrorsButton.Click += PrintErrorsButton_Click;

                AddButton(new Norvavo.Windows.UI.Controls.Tasks.Separator());
                AddButton(_printErrorsButton);
            }
            // Starts disabled; SetPayerState enables it only for a Patient payer when the form is
            // writable.
            _saveAndPrintReceiptButton.Enabled = false;
        }

        /// <summary>
        /// Wires the General tab's controls to handlers; most of these handlers just raise the
        /// matching public event.
        /// </summary>
        private void InitGeneral()
        {
            _general.Dock = DockStyle.Fill;
            _generalPanel.Controls.Add(_general);
            _general.PayerTypeComboBox.SelectedIndexChanged += PayerTypeComboBox_SelectedIndexChanged;

            _general.SelectPayerButton.Click += SelectPayerButton_Click;
            _general.ApplyPaymentButton.Click += ApplyPaymentButton_Click;
            _general.AppointmentButton.Click += AppointmentButton_Click;
            _general.AppointmentLookupBox.DeleteEvent += AppointmentLookupBox_Cleared;
            _general.AppointmentLookupBox.DoubleClicked += AppointmentLookupBox_DblClicked;
            _general.RefNumberTextBox.Validated += ReferenceNumberTextBox_Validated;
            _general.PaymentAmountTextBox.Validated += PaymentAmountTextBox_Validated;
            _general.PayerLookupBox.DoubleClicked += PayerLookupBox_DoubleClicked;
            _general.PayerLookupBox.Cleared += PayerLookupBox_Remove;
            _general.PayerLookupBox.ValidateText += PayerLookupBox_ValidateText;

            _general.ProcessButton.Click += ProcessButton_Click;
            _general.PaymentMethodComboBox.SelectedIndexChanged += PaymentMethodComboBox_SelectedIndexChanged;

            _general.AuthorizationEdit.Click += AuthorizationClicked;

            _general.PaymentCategory.SelectedIndexChanged += OnPaymentCategorySelectedIndexChanged;

            _general.PostingDatePicker.Leave += PostingDatePicker_Leave;
            _general.AdjudicationDatePicker.Leave += AdjudicationDatePicker_Leave;
        }

        /// <summary>
        /// Runs only when the picker has text and a non-null value. When the value's string ends in
        /// "/00", the year is replaced by the current one, keeping month and day; for example, text
        /// parsed from "3/15/00" becomes March 15 of this year. A failed TryParse leaves
        /// DateTime.MinValue, so an unparseable "/00" value becomes January 1 of this year. The
        /// text is written back even when unchanged, and any exception is swallowed.
        /// </summary>
        private void AdjudicationDatePicker_Leave(object sender, System.EventArgs e)
        {
            // Validate year
            if (_general.AdjudicationDatePicker.Text.Length > 0)
            {
                try
                {
                    string dateVal = null;
                    if (AdjudicationDate != null)
                    {
                        dateVal = AdjudicationDate.ToString();
                        DateTime newdateVal = DataHelper.MinSqlDate;
                        DateTime.TryParse(dateVal.ToString(), out newdateVal);
                        if (dateVal != null && dateVal.EndsWith("/00"))
                        {
                            newdateVal = new DateTime(DateTime.Now.Year, newdateVal.Month, newdateVal.Day);
                            dateVal = newdateVal.ToString();
                        }

                        if (dateVal != null) _general.AdjudicationDatePicker.Text = dateVal;
                    }
                }
                catch
                {
                    // do nothing. let the declarative exception code handle field errors
                }
            }
        }

        /// <summary>
        /// Acts only when the editor has a value. Parsed text ending in "/00" gets the current
        /// year, keeping month and day. Text that cannot be parsed is replaced by today's date in
        /// short format, and parsed text with any other ending is left as typed.
        /// </summary>
        private void PostingDatePicker_Leave(object sender, System.EventArgs e)
        {
            DateEditEx control = _general.PostingDatePicker;
            // Validate year
            if (control.EditValue != null)
            {
                string str = control.Text;
                DateTime val;
                if (DateTime.TryParse(str, out val))
                {
                    if (str.EndsWith("/00"))
                    {
                        control.Text = new DateTime(DateTime.Now.Year, val.Month, val.Day).ToString();
                    }
                }
                else
                {
                    control.Text = DateTime.Now.ToString("d");
                }
            }
        }

        /// <summary>
        /// Docks the ERA errors view into its panel; the panel shows only if OnLoadTask adds the
        /// ERA Errors tab.
        /// </summary>
        private void InitErrors()
        {
            _eraErrors.Dock = DockStyle.Fill;
            _errorPanel.Controls.Add(_eraErrors);
        }

        /// <summary>
        /// The menu is rebuilt on every popup so the receipt item's Enabled state follows the payer
        /// type at that moment. That check compares the combo's display text with "Patient", not
        /// its value code.
        /// </summary>
        private void ReportsButtonContextMenu_Popup(object sender, EventArgs e)
        {
            _reportsButtonContextMenu.MenuItems.Clear();

            MenuItem item = new MenuItem("Payments Application");
            item.Index = 0;
            item.Click += PaymentApplicationReport_Click;
            _reportsButtonContextMenu.MenuItems.Add(item);

            item = new MenuItem(PAYMENT_RECEIPT_NAME);
            item.Index = 1;
            item.Click += ReceiptReport_Click;
            item.Enabled = _general.PayerTypeComboBox.Text == "Patient";
            _reportsButtonContextMenu.MenuItems.Add(item);
        }

        /// <summary>
        /// Clearing the items after a click means the next popup always starts from scratch. The
        /// click is forwarded with the menu item as sender, not this control.
        /// </summary>
        private void PaymentApplicationReport_Click(object sender, EventArgs e)
        {
            _reportsButtonContextMenu.MenuItems.Clear();

            // Pass the "report" event up to the controller
            if (ShowPaymentApplicationReport != null)
            {
                ShowPaymentApplicationReport.Invoke(sender, e);
            }
        }

        private void ReceiptReport_Click(object sender, EventArgs e)
        {
            _reportsButtonContextMenu.MenuItems.Clear();

            // Pass the "report" event up to the controller
            if (ShowReceiptReport != null)
            {
                ShowReceiptReport.Invoke(sender, e);
            }
        }

        /// <summary>
        /// A payment that is not yet saved gets one message item with no click handler. Otherwise
        /// it offers a refund of the unapplied amount, enabled only when that amount is above zero,
        /// and a view of past refunds, enabled only when the count is above zero.
        /// </summary>
        private void RefundsButtonContextMenu_Popup(object sender, EventArgs e)
        {
            _refundsButtonContextMenu.MenuItems.Clear();
            if (!Editing)
            {
                MenuItem item = new MenuItem("Please complete and save this payment before issuing a refund");
                item.Index = 0;
                _refundsButtonContextMenu.MenuItems.Add(item);
                return;
            }

            try
            {
                DataRowView paymentRow = _paymentDataSource.Current as DataRowView;
                // These are direct casts, so a DBNull or differently typed column throws, and the
                // catch then shows the save-first message. All three reads come before any item is
                // added, so a failure never leaves a partial menu.
                decimal TotalUnappliedAmount = (decimal)paymentRow["TotalUnappliedAmount"];
                int RefundsCount = (int)paymentRow["RefundsCount"];
                decimal RefundsTotalAmount = (decimal)paymentRow["RefundsTotalAmount"];

                MenuItem item = new MenuItem("Refund Unapplied Amount...");
                item.Index = 0;
                item.Click += RefundUnappliedAmount_Click;
                item.Enabled = (TotalUnappliedAmount > 0.0M);
                _refundsButtonContextMenu.MenuItems.Add(item);

                // Example: two refunds totalling 150 show as "(2/ " followed by 150 in the current
                // culture's currency format, then ")".
                item = new MenuItem("Show Refunds From This Payment... (" + RefundsCount + "/ " + RefundsTotalAmount.ToString("C") + ")");
                item.Index = 0;
                item.Click += ShowRefundsFromPayment_Click;
                item.Enabled = (RefundsCount > 0);
                _refundsButtonContextMenu.MenuItems.Add(item);
            }
            catch
            {
                MenuItem item = new MenuItem("Please complete and save this payment before issuing a refund");
                item.Index = 0;
                _refundsButtonContextMenu.MenuItems.Add(item);
            }
        }

        /// <summary>
        /// Raised with this control as sender and empty args, unlike the report events, which pass
        /// the menu item and its args through.
        /// </summary>
        private void RefundUnappliedAmount_Click(object sender, EventArgs e)
        {
            _refundsButtonContextMenu.MenuItems.Clear();

            // Pass the "refund" event up to the controller
            if (RefundUnappliedAmount != null)
            {
                RefundUnappliedAmount(this, System.EventArgs.Empty);
            }
        }

        private void ShowRefundsFromPayment_Click(object sender, EventArgs e)
        {
            _refundsButtonContextMenu.MenuItems.Clear();

            // Pass the "show refunds" event up to the controller
            if (RefundShowFromPayment != null)
            {
                RefundShowFromPayment(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only Patient and Insurance payers have detail views; for Other or Unknown a double-click
        /// does nothing. The event carries the lookup box's text.
        /// </summary>
        private void PayerLookupBox_DoubleClicked(object sender, System.EventArgs e)
        {
            var arg = new Norvavo.Windows.Tasks.EventArgs<string>(_general.PayerLookupBox.Text);
            switch (_payerTypeState)
            {
                case PayerTypeState.Patient:
                    if (ShowPatientDetails != null)
                        ShowPatientDetails(this, arg);
                    break;

                case PayerTypeState.Insurance:
                    if (ShowInsuranceDetails != null)
                        ShowInsuranceDetails(this, arg);
                    break;
            }
        }

        /// <summary>
        /// Clearing the payer is forwarded only when payer edits are allowed and the payer is
        /// Patient or Insurance; otherwise no event is raised.
        /// </summary>
        private void PayerLookupBox_Remove(object sender, System.EventArgs e)
        {
            if (AllowPaymentPostingDateEdit)
            {
                switch (_payerTypeState)
                {
                    case PayerTypeState.Patient:
                        if (UnselectPatient != null)
                            UnselectPatient(this, System.EventArgs.Empty);
                        break;
                    case PayerTypeState.Insurance:
                        if (UnselectInsurance != null)
                            UnselectInsurance(this, System.EventArgs.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the lookup box's validation into a LookupEventArgs for the controller, then copies
        /// Response and Data back, so the subscriber decides both the result and the text shown.
        /// With no subscriber, or an Other or Unknown payer, the values copied back are whatever
        /// LookupEventArgs holds after construction.
        /// </summary>
        private void PayerLookupBox_ValidateText(object sender, Norvavo.Windows.Forms.ValidateTextEventArgs arg)
        {
            var args = new LookupEventArgs(arg.Text);
            switch (_payerTypeState)
            {
                case PayerTypeState.Insurance:
                    if (InsuranceValidate != null)
                        InsuranceValidate(this, args);
                    break;
                case PayerTypeState.Patient:
                    if (PatientValidate != null)
                        PatientValidate(this, args);
                    break;
            }
            arg.Response = args.Response;
            arg.Text = args.Data;
        }

        /// <summary>
        /// Raises the selector event that matches the payer state, passing the current lookup text;
        /// Other and Unknown raise nothing.
        /// </summary>
        private void SelectPayerButton_Click(object sender, System.EventArgs e)
        {
            var arg = new Norvavo.Windows.Tasks.EventArgs<string>(_general.PayerLookupBox.Text);
            switch (_payerTypeState)
            {
                case PayerTypeState.Insurance:
                    if (ShowInsurancePlanSelector != null)
                        ShowInsurancePlanSelector(this, arg);
                    break;
                case PayerTypeState.Patient:
                    if (ShowPatientSelector != null)
                        ShowPatientSelector(this, arg);
                    break;
            }
        }

        private void AppointmentButton_Click(object sender, System.EventArgs e)
        {
            if (ShowAppointmentSelector != null)
            {
                ShowAppointmentSelector(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Like payer clearing, appointment clearing is forwarded only when payer edits are
        /// allowed.
        /// </summary>
        private void AppointmentLookupBox_Cleared(object sender, System.EventArgs e)
        {
            if (AllowPaymentPostingDateEdit && AppointmentCleared != null)
            {
                AppointmentCleared(this, System.EventArgs.Empty);
            }
        }

        private void AppointmentLookupBox_DblClicked(object sender, System.EventArgs e)
        {
            if (ShowAppointmentDetail != null)
            {
                ShowAppointmentDetail(this, System.EventArgs.Empty);
            }
        }

        private void ApplyPaymentButton_Click(object sender, System.EventArgs e)
        {
            if (ApplyPayment != null)
            {
                ApplyPayment(this, e);
            }
        }

        private void PaymentAmountTextBox_Validated(object sender, EventArgs e)
        {
            if (PaymentAmountValidated != null)
            {
                PaymentAmountValidated(this, System.EventArgs.Empty);
            }
        }

        private void ReferenceNumberTextBox_Validated(object sender, EventArgs e)
        {
            if (ReferenceNumberValidated != null)
            {
                ReferenceNumberValidated(this, System.EventArgs.Empty);
            }
        }


        /// <summary>
        /// Hosts the apply control and forwards its three buttons as NextLine, AddEncounter and
        /// AddPatient.
        /// </summary>
        private void InitApply()
        {
            _apply.Dock = DockStyle.Fill;
            _applyPanel.Controls.Add(_apply);

            _apply.NextLineButton.Click += NextLineButton_Click;
            _apply.AddEncounterButton.Click += AddEncounterButton_Click;
            _apply.AddPatientButton.Click += AddPatientButton_Click;
        }

        private void NextLineButton_Click(object sender, System.EventArgs e)
        {
            // Pass the "next" event up to the controller
            if (NextLine != null)
            {
                NextLine(this, e);
            }
        }

        private void AddEncounterButton_Click(object sender, System.EventArgs e)
        {
            // Pass the "add encounter event" up to the controller
            if (AddEncounter != null)
            {
                AddEncounter(this, e);
            }
        }

        private void AddPatientButton_Click(object sender, System.EventArgs e)
        {
            // Pass the "add patient" up to the controller
            if (AddPatient != null)
            {
                AddPatient(this, e);
            }
        }

        /// <summary>
        /// Central payer-type switch. It first re-runs the payment-method handler so the payment
        /// state is re-checked against the new payer. Crossing between insurance and non-insurance
        /// is refused with a message for an existing payment when validateSwitch is true. For a new
        /// payment, the crossing raises ClearData, and Cancel reverts it. Patient to Other is never
        /// a crossing. A refused switch falls back to _payerTypeCode.
        /// </summary>
        private void UpdatePayerSelector(bool validateSwitch)
        {
            if (_showingMessageBox)
            {
                return;
            }
            if (_general.PayerTypeComboBox.SelectedValue == null)
            {
                return;
            }
            bool commit = true;
            string payer = "";
            try
            {
                payer = Convert.ToString(_general.PayerTypeComboBox.SelectedValue);
                PaymentMethodComboBox_SelectedIndexChanged(this, EventArgs.Empty);
                // validateSwitch governs only the edit-mode refusal. When Editing is false, the
                // ClearData branch runs even for the false passed in by BindPaymentDetails.
                if (validateSwitch == true && Editing == true)
                {
                    if (_payerTypeCode == PaymentPayerType.InsuranceCode && payer != PaymentPayerType.InsuranceCode)
                    {
                        _showingMessageBox = true;
                        MessageBoxHelper.ShowInformation("Payments of Insurance type cannot be changed to a Non-Insurance type.");
                        _showingMessageBox = false;
                        commit = false;
                    }
                    else if (_payerTypeCode != PaymentPayerType.InsuranceCode && payer == PaymentPayerType.InsuranceCode)
                    {
                        _showingMessageBox = true;
                        MessageBoxHelper.ShowInformation("Payments of Non-Insurance type cannot be changed to an Insurance type.");
                        _showingMessageBox = false;
                        commit = false;
                    }
                }
                else if (Editing == false)
                {
                    // don't allow switching between insurance and non-insurance without asking to clear fields
                    if (_payerTypeCode == PaymentPayerType.InsuranceCode && payer != PaymentPayerType.InsuranceCode)
                    {
                        if (ClearData != null)
                        {
                            var args = new CancelEventArgs();
                            ClearData(this, args);
                            if (args.Cancel) commit = false;
                        }
                    }
                    else if (_payerTypeCode != PaymentPayerType.InsuranceCode && payer == PaymentPayerType.InsuranceCode)
                    {
                        if (ClearData != null)
                        {
                            var args = new CancelEventArgs();
                            ClearData(this, args);
                            if (args.Cancel) commit = false;
                        }
                    }
                }
                // Example: editing an insurance payment and picking the patient code shows the
                // message and reverts payer to the insurance code; the tail below then puts the
                // combo back on insurance.
                if (commit == false)
                {
                    payer = _payerTypeCode;
                }
            }
            catch { }
            switch (payer)
            {
                case PaymentPayerType.PatientCode:
                    IsOtherPayment = false;
                    SetPayerState(PayerTypeState.Patient, payer);
                    break;
                case PaymentPayerType.InsuranceCode:
                    IsOtherPayment = false;
                    SetPayerState(PayerTypeState.Insurance, payer);
                    break;
                case PaymentPayerType.OtherCode:
                    IsOtherPayment = true;
                    SetPayerState(PayerTypeState.Other, payer);
                    break;
                default:
                    // An unrecognised code still records Unknown and the raw code, but
                    // SetPayerState changes no controls for it.
                    SetPayerState(PayerTypeState.Unknown, payer);
                    break;
            }

            // A case-insensitive comparison that normally differs only after a refused switch. The
            // handler is detached while the combo is reset, so the assignment neither re-enters
            // this method nor raises PayerTypeChanged. SetPaymentMethodDefaultValue runs during
            // that window to rewrite the row.
            if (Convert.ToString(_general.PayerTypeComboBox.SelectedValue).ToUpper() != payer.ToUpper())
            {
                _general.PayerTypeComboBox.SelectedIndexChanged -= PayerTypeComboBox_SelectedIndexChanged;
                _general.PayerTypeComboBox.SelectedValue = payer;

                SetPaymentMethodDefaultValue();

                _general.PayerTypeComboBox.SelectedIndexChanged += PayerTypeComboBox_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Set the default value, PaymentMethod based on payer selected 
        /// Insurance->Electronic , Patient->Credit Card
        /// </summary>
        public void SetPaymentMethodDefaultValue()
        {
            // Writes to row zero of the underlying table. It copies the payer-type code from the
            // combo first, then sets the method code from SelectedPaymentType: "E" for Insurance
            // and "R" for Patient. Other and Unknown keep the existing method code.
            DataRow paymentRow = ((DataView)_paymentDataSource.DataSource).Table.Rows[0];
            paymentRow["PayerTypeCode"] = _general.PayerTypeComboBox.SelectedValue;
            switch (SelectedPaymentType)
            {
                case PayerTypeState.Insurance:
                    paymentRow["PaymentMethodCode"] = "E";
                    break;
                case PayerTypeState.Patient:
                    paymentRow["PaymentMethodCode"] = "R";
                    break;
            }
        }

        /// <summary>
        /// Records the state and code, then reconfigures the General tab. Patient and Insurance
        /// rebind the payer lookup to their own name column, clearing old bindings first because
        /// Windows Forms allows one binding per control property. Only Patient enables Save &amp;
        /// Print Receipt, and only Insurance shows the adjudication date and hides appointments.
        /// Other hides the lookup and uses the free-text box. Unknown leaves every control as it
        /// was.
        /// </summary>
        private void SetPayerState(PayerTypeState state, string payerTypeCode)
        {
            _payerTypeState = state;
            _payerTypeCode = payerTypeCode;

            switch (state)
            {
                case PayerTypeState.Patient:
                    _general.PayerLookupBox.DataBindings.Clear();
                    AddBinding(_general.PayerLookupBox, "Text", _paymentDataSource, "PATIENTPAYERNAME");
                    // Needs a writable form, the find-patient permission and payer edits allowed;
                    // the Insurance branch uses the find-insurance-plan permission instead.
                    _general.SelectPayerButton.Enabled = !ReadOnly && _hasFindPatientPermission && AllowPaymentPostingDateEdit;
                    _general.SelectPayerButton.Visible = true;
                    _general.OtherLabel.Visible = false;
                    _general.SelectPayerButton.Text = "&Patient...";
                    _general.PayerLookupBox.Visible = true;
                    _general.PayerLookupBox.Cursor = Cursors.Hand;
                    // Blanking the Other text stops a free-text name from showing after a switch
                    // away from Other.
                    _general.OtherPayerTextBox.Text = "";
                    _general.OtherPayerTextBox.Visible = false;
                    _general.AppointmentButton.Visible = true;
                    _general.AppointmentButton.Enabled = AllowPaymentPostingDateEdit && _allowAppointments;
                    _general.AppointmentLookupBox.Visible = true;
                    _general.AppointmentLookupBox.ReadOnly = true;
                    _general.AppointmentLookupBox.HighlightText = true;
                    _general.AppointmentLookupBox.ShowDelete = true;
                    _general.AppointmentLookupBox.RespondToDoubleClick = true;
                    _general.AppointmentLookupBox.Cursor = Cursors.Hand;
                    // The lookup follows only the appointment flag, while the button also requires
                    // payer edits to be allowed.
                    _general.AppointmentLookupBox.Enabled = _allowAppointments;
                    _general.label10.Visible = false;
                    _general.AdjudicationDatePicker.Visible = false;
                    _saveAndPrintReceiptButton.Enabled = !ReadOnly;
                    break;

                case PayerTypeState.Insurance:
                    _general.PayerLookupBox.DataBindings.Clear();
                    AddBinding(_general.PayerLookupBox, "Text", _paymentDataSource, "INSURANCEPAYERNAME");
                    _general.SelectPayerButton.Enabled = !ReadOnly && _hasFindInsurancePlanPermission && AllowPaymentPostingDateEdit;
                    _general.SelectPayerButton.Visible = true;
                    _general.OtherLabel.Visible = false;
                    _general.SelectPayerButton.Text = "&Insurance...";
                    _general.PayerLookupBox.Visible = true;
                    _general.PayerLookupBox.Cursor = Cursors.Hand;
                    _general.OtherPayerTextBox.Text = "";
                    _general.OtherPayerTextBox.Visible = false;
                    _general.AppointmentButton.Visible = false;
                    _general.AppointmentLookupBox.Visible = false;
                    _general.label10.Visible = true;
                    _general.AdjudicationDatePicker.Visible = true;
                    _saveAndPrintReceiptButton.Enabled = false;
                    break;

                case PayerTypeState.Other:
                    _general.PayerLookupBox.DataBindings.Clear();
                    _general.SelectPayerButton.Enabled = false;
                    _general.SelectPayerButton.Text = "Other";
                    _general.SelectPayerButton.Visible = false;
                    _general.PayerLookupBox.Visible = false;
                    _general.OtherLabel.Visible = true;
                    _general.OtherPayerTextBox.Visible = true;
                    // The free-text box stays editable only when payer edits are allowed.
                    _general.OtherPayerTextBox.ReadOnly = !AllowPaymentPostingDateEdit;
                    _general.AppointmentButton.Visible = true;
                    _general.AppointmentButton.Enabled = AllowPaymentPostingDateEdit && _allowAppointments;
                    _general.AppointmentLookupBox.Visible = true;
                    _general.AppointmentLookupBox.ReadOnly = true;
                    _general.AppointmentLookupBox.HighlightText = true;
                    _general.AppointmentLookupBox.ShowDelete = true;
                    _general.AppointmentLookupBox.RespondToDoubleClick = true;
                    _general.AppointmentLookupBox.Cursor = Cursors.Hand;
                    _general.AppointmentLookupBox.Enabled = _allowAppointments;
                    _general.label10.Visible = false;
                    _general.AdjudicationDatePicker.Visible = false;
                    _saveAndPrintReceiptButton.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Binds the General tab's fields to columns of the payment source, and binds several
        /// Enabled properties to this control's AllowPaymentPostingDateEdit. Payer type is bound
        /// before UpdatePayerSelector runs, so the selector sees the stored payer type. The
        /// authorization binding is added last, after the appointment text has been copied in.
        /// </summary>
        private void BindPaymentDetails()
        {
            AddBinding(_general.BatchNumberTextBox, "Text", _paymentDataSource, "BatchID");
            AddBinding(_general.PostingDatePicker, "Enabled", this, "AllowPaymentPostingDateEdit");

            AddBinding(_general.PostingDatePicker, "EditValue", _paymentDataSource, "PostingDate");
            AddBinding(_general.AdjudicationDatePicker, "EditValue", _paymentDataSource, "AdjudicationDate");
            AddBinding(_general.PayerTypeComboBox, "Enabled", this, "AllowPaymentPostingDateEdit");

            AddBinding(_general.OtherPayerTextBox, "Text", _paymentDataSource, "OtherPayerName");

            AddBinding(_general.RefNumberTextBox, "Text", _paymentDataSource, "PaymentNumber");
            AddBinding(_general.PaymentMethodComboBox, "SelectedValue", _paymentDataSource, "PaymentMethodCode");
            AddBinding(_general.PayerTypeComboBox, "SelectedValue", _paymentDataSource, "PayerTypeCode");

            AddBinding(_general.PaymentNotesTextBox, "Text", _paymentDataSource, "Description");

            AddBinding(_general.PaymentCategory, "SelectedValue", _paymentDataSource, "PaymentCategoryID");

            // parse and format exception handler
            var paymentBinding = AddBinding(_general.PaymentAmountTextBox, "Text", _paymentDataSource, "PaymentAmount");
            paymentBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
            paymentBinding.Parse += ConversionUtil.ParseCurrency;

            AddBinding(_general.PaymentAmountTextBox, "Enabled", this, "AllowPaymentPostingDateEdit");

            // The total label is a second view of the same PaymentAmount column as the amount box.
            var totalBinding = AddBinding(_general.TotalPaymentAmountLabel, "Text", _paymentDataSource, "PaymentAmount");
            totalBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
            totalBinding.Parse += ConversionUtil.ParseCurrency;

            var chargesBinding = AddBinding(_general.ChargePaymentAmountLabel, "Text", _paymentDataSource, "PaymentAppliedToCharges");
            chargesBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
            chargesBinding.Parse += ConversionUtil.ParseCurrency;

            var adjustmentBinding = AddBinding(_general.AdjustmentAmountLabel, "Text", _paymentDataSource, "PaymentRelatedAdjustments");
            adjustmentBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
            adjustmentBinding.Parse += ConversionUtil.ParseCurrency;

            var capitatedBinding = AddBinding(_general.CapitatedPaymentAmountLabel, "Text", _paymentDataSource, "CapitatedTotalAmount");
            capitatedBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
            capitatedBinding.Parse += ConversionUtil.ParseCurrency;

            var refundBinding = AddBinding(_general.RefundAmountLabel, "Text", _paymentDataSource, "RefundsTotalAmount");
            refundBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
            refundBinding.Parse += ConversionUtil.ParseCurrency;

            var unappliedBinding = AddBinding(_general.UnappliedPaymentAmountLabel, "Text", _paymentDataSource, "TotalUnappliedAmount");
            unappliedBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
            unappliedBinding.Parse += ConversionUtil.ParseCurrency;

            // Passing false stops an existing payment's stored payer type from triggering the
            // edit-mode refusal during binding.
            UpdatePayerSelector(false);
            OnControlDataSourceChanged(new DataView[] { (DataView)_paymentDataSource.DataSource }, false);
            // Reads row zero of the underlying table; a DBNull TicketNumber becomes an empty
            // string.
            CurrentAppointment = ((DataView)_paymentDataSource.DataSource).Table.Rows[0]["TicketNumber"].ToString();
            AddBinding(_general.AuthorizationEdit, "Text", _paymentDataSource, "AuthorizationNumber");
        }

        /// <summary>
        /// The Save, Save &amp; New, Save &amp; Print Receipt and Cancel clicks do nothing
        /// themselves; whichever controller subscribes to each event performs the action.
        /// </summary>
        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // Pass the "save" event up to the controller
            if (Save != null)
            {
                Save(this, e);
            }
        }

        private void SaveAndNewButton_Click(object sender, System.EventArgs e)
        {
            // Pass the "save" event up to the controller
            if (SaveAndNew != null)
            {
                SaveAndNew(this, e);
            }
        }

        private void SaveAndPrintReceiptButton_Click(object sender, System.EventArgs e)
        {
            // Pass the "save" event up to the controller
            if (SaveAndPrintReceipt != null)
            {
                SaveAndPrintReceipt(this, e);
            }
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            // Pass the "cancel" event up to the controller
            if (Cancel != null)
            {
                Cancel(this, e);
            }
        }

        /// <summary>
        /// ERA error printing is handled here by the errors control; no event is raised.
        /// </summary>
        private void PrintErrorsButton_Click(object sender, System.EventArgs e)
        {
            _eraErrors.Print();
        }

        /// <summary>
        /// A left-click opens the same context menu that a right-click would, 40 pixels above the
        /// button's top-left corner; the menu's Popup handler builds its items.
        /// </summary>
        private void ReportsButton_Click(object sender, System.EventArgs e)
        {
            _reportsButtonContextMenu.Show(_reportsButton, new Point(0, -40));
        }

        private void RefundsButton_Click(object sender, System.EventArgs e)
        {
            _refundsButtonContextMenu.Show(_refundsButton, new Point(0, -40));
        }

        /// <summary>
        /// Runs the switch logic before notifying the controller, so PayerTypeChanged subscribers
        /// see the state already updated or reverted. This handler does not run during the reset
        /// inside UpdatePayerSelector, because it is detached then.
        /// </summary>
        private void PayerTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdatePayerSelector(true);

            // Notify controller
            if (PayerTypeChanged != null)
            {
                PayerTypeChanged(this, e);
            }
        }
        /// <summary>
        /// Casts the enum to a tab index; see TabPage for how indexes depend on which optional tabs
        /// were added.
        /// </summary>
        public void SelectTabPage(TabPage page)
        {
            _tabs.SelectedIndex = (int)page;
        }

        /// <summary>
        /// Raised on every tab selection change with empty args; GetTabPageTitle tells which tab is
        /// now selected.
        /// </summary>
        void Event_SelectTabPage(object sender, System.EventArgs args)
        {
            if (SelectTabStripPage != null)
            {
                SelectTabStripPage(this, System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// Returns the selected tab's title, which is one of the tab-name constants.
        /// </summary>
        public string GetTabPageTitle()
        {
            return _tabs.SelectedTab.Title;
        }

        /// <summary>
        /// Maps each focus request to a General tab control and ignores values not listed.
        /// Appointment focuses the button, not the lookup box.
        /// </summary>
        public void SetFocusToControl(ReceivePaymentTaskNew.FocusedControl controlToFocus)
        {
            switch (controlToFocus)
            {
                case ReceivePaymentTaskNew.FocusedControl.BatchNumber:
                    _general.BatchNumberTextBox.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.PayerSelector:
                    _general.PayerTypeComboBox.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.PaymentMethod:
                    _general.PaymentMethodComboBox.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.SelectPayerButton:
                    _general.SelectPayerButton.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.OtherPayerTextbox:
                    _general.OtherPayerTextBox.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.AdjudicationDate:
                    _general.AdjudicationDatePicker.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.Appointment:
                    _general.AppointmentButton.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.ReferenceNumber:
                    _general.RefNumberTextBox.Focus();
                    break;
                case ReceivePaymentTaskNew.FocusedControl.PaymentAmount:
                    _general.PaymentAmountTextBox.Focus();
                    break;
            }
        }

        /// <summary>
        /// Writes the chosen CategoryID into row zero directly, as well as through the
        /// SelectedValue binding; nothing happens before the payment source is set.
        /// </summary>
        private void OnPaymentCategorySelectedIndexChanged(object sender, EventArgs e)
        {
            if (_general.PaymentCategory.SelectedItem != null && _paymentDataSource != null)
            {
                ((DataView)_paymentDataSource.DataSource).Table.Rows[0]["PaymentCategoryID"] = ((DataRowView)_general.PaymentCategory.SelectedItem)["CategoryID"];
            }
        }

        /// <summary>
        /// Copies the method code into row zero and maps it to a state: "R" to ReadyForCredit, "A"
        /// to ReadyForECheck, anything else to Default, each passing through the PaymentState
        /// setter's downgrades. UpdatePayerSelector also calls it directly so a payer change
        /// re-checks the state. Nothing happens when no item is selected.
        /// </summary>
        private void PaymentMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_general.PaymentMethodComboBox.SelectedItem != null)
            {
                string code = ((DataRowView)_general.PaymentMethodComboBox.SelectedItem)["Code"].ToString();
                if (_paymentDataSource != null)
                {
                    ((DataView)_paymentDataSource.DataSource).Table.Rows[0]["PaymentMethodCode"] = ((DataRowView)_general.PaymentMethodComboBox.SelectedItem)["Code"];
                }

                switch (code)
                {
                    case "R":
                        PaymentState = PaymentStates.ReadyForCredit;
                        break;
                    case "A":
                        PaymentState = PaymentStates.ReadyForECheck;
                        break;
                    default:
                        PaymentState = PaymentStates.Default;
                        break;
                }
            }
        }

        /// <summary>
        /// Clicking the authorization field asks the controller to show the authorization; the
        /// process button below asks it to authorize the payment.
        /// </summary>
        private void AuthorizationClicked(object sender, EventArgs e)
        {
            if (ShowAuthorization != null)
            {
                ShowAuthorization(this, EventArgs.Empty);
            }
        }

        private void ProcessButton_Click(object sender, EventArgs e)
        {
            if (AuthorizePayment != null)
            {
                AuthorizePayment(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Positions the details rows of the General tab by state. Default places the reference and
        /// amount rows at 182 and 208, with top panels 232 high and a bottom panel of 363. The
        /// other states insert a row, moving them to 208 and 234, with 258 and 337. Both layouts
        /// sum to 595, so the overall height stays the same. Any other state value changes nothing.
        /// </summary>
        private void RebuildUIBasedOnPaymentState()
        {
            switch (_paymentState)
            {
                case PaymentStates.Default: // Just a default, manual entry, payment
                    _general.ProcessButton.Visible = false;
                    _general.AuthorizationEdit.Visible = false;
                    _general.PaymentMethodComboBox.Enabled = true;

                    // Details panel's feilds need to shift up
                    _general.RefNumberTextBox.Top = 182;
                    _general.PaymentAmountTextBox.Top = 208;
                    _general.LeftPanel.Height = _general.TopPanel.Height = 232;
                    _general.BottomPanel.Height = 363;
                    _general.ReferenceLabel.Top = 182;
                    _general.AmountLabel.Top = 208;
                    _general.ApplyPaymentButton.Top = 208;
                    _general.AuthorizationLabel.Visible = false;
                    break;

                case PaymentStates.ReadyForCredit: // CC transaction hasn't been authorized yet
                case PaymentStates.ReadyForECheck: // E-Check transaction hasn't been authorized yet
                    // The row freed at 182 holds the process button, whose text names credit card
                    // or electronic check processing.
                    _general.ProcessButton.Top = 182;
                    _general.ProcessButton.Visible = true;
                    _general.AuthorizationEdit.Visible = false;
                    _general.PaymentMethodComboBox.Enabled = true;

                    // Details panel's feilds need to shift down
                    _general.RefNumberTextBox.Top = 208;
                    _general.PaymentAmountTextBox.Top = 234;
                    _general.LeftPanel.Height = _general.TopPanel.Height = 258;
                    _general.BottomPanel.Height = 337;
                    _general.ReferenceLabel.Top = 208;
                    _general.AmountLabel.Top = 234;
                    _general.ApplyPaymentButton.Top = 234;
                    _general.AuthorizationLabel.Visible = false;

                    _general.ProcessButton.Text =
                        _paymentState == PaymentStates.ReadyForCredit
                            ? "Process Credit Card Payment..."
                            : "Process Electronic Check Payment...";

                    // Stretches the amount box to end 5 pixels before the apply button. Example:
                    // button left 300 and box left 120 give a width of 175. The reference box and
                    // process button are sized from the category combo's width, the button 35
                    // pixels narrower.
                    var moveShort = _general.ApplyPaymentButton.Left - 5 - _general.PaymentAmountTextBox.Left;
                    _general.PaymentAmountTextBox.Size = new Size(moveShort, 20);
                    _general.RefNumberTextBox.Size = new Size(_general.PaymentCategory.Width, 20);
                    _general.ProcessButton.Size = new Size(_general.PaymentCategory.Width - 35, 23);
                    break;

                // An approved transaction disables the payer-type and method combos and makes the
                // amount read-only. The authorization number appears at 186 where the process
                // button was.
                case PaymentStates.Authorized: // CC transaction has been approved
                    _general.ProcessButton.Visible = false;
                    _general.AuthorizationEdit.Top = 186;
                    _general.AuthorizationEdit.Visible = true;
                    _general.PaymentMethodComboBox.Enabled = _general.PayerTypeComboBox.Enabled = false;

                    // Details panel's feilds need to shift down
                    _general.RefNumberTextBox.Top = 208;
                    _general.PaymentAmountTextBox.Top = 234;
                    _general.LeftPanel.Height = _general.TopPanel.Height = 258;
                    _general.BottomPanel.Height = 337;
                    _general.ReferenceLabel.Top = 208;
                    _general.AmountLabel.Top = 234;
                    _general.ApplyPaymentButton.Top = 234;
                    _general.PaymentAmountTextBox.ReadOnly = true;
                    _general.AuthorizationLabel.Visible = true;

                    var move = _general.ApplyPaymentButton.Left - 5 - _general.PaymentAmountTextBox.Left;
                    _general.PaymentAmountTextBox.Size = new Size(move, 20);
                    _general.RefNumberTextBox.Size = new Size(_general.PaymentCategory.Width, 20);
                    break;
            }
        }

        #endregion

        #region Public Event

        /// <summary>
        /// Each click-forwarding event is raised with this control as sender, and only when it has
        /// subscribers.
        /// </summary>
        public event System.EventHandler Save;

        public event System.EventHandler SaveAndNew;

        public event System.EventHandler SaveAndPrintReceipt;

        public event System.EventHandler Cancel;

        /// <summary>
        /// Report events are raised with the clicked menu item as sender.
        /// </summary>
        public event System.EventHandler ShowPaymentApplicationReport;

        public event System.EventHandler ShowReceiptReport;

        public event System.EventHandler RefundUnappliedAmount;

        public event System.EventHandler RefundShowFromPayment;

        public event System.EventHandler PayerTypeChanged;

        /// <summary>
        /// Selector and detail events carry the payer lookup box's text.
        /// </summary>
        public event System.EventHandler<Norvavo.Windows.Tasks.EventArgs<string>> ShowInsurancePlanSelector;

        public event System.EventHandler<Norvavo.Windows.Tasks.EventArgs<string>> ShowPatientSelector;

        public event System.EventHandler<Norvavo.Windows.Tasks.EventArgs<string>> ShowInsuranceDetails;

        public event System.EventHandler<Norvavo.Windows.Tasks.EventArgs<string>> ShowPatientDetails;

        public event System.EventHandler UnselectInsurance;

        public event System.EventHandler UnselectPatient;

        public event System.EventHandler ApplyPayment;

        public event System.EventHandler NextLine;

        public event System.EventHandler AddEncounter;

        public event System.EventHandler AddPatient;

        /// <summary>
        /// Raised for a new payment when the payer crosses between insurance and non-insurance;
        /// setting Cancel keeps the previous payer type.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler ClearData;

        public event System.EventHandler ShowAppointmentSelector;

        public event System.EventHandler ShowAppointmentDetail;

        public event System.EventHandler AppointmentCleared;

        public event System.EventHandler SelectTabStripPage;

        public event System.EventHandler ReferenceNumberValidated;

        public event System.EventHandler PaymentAmountValidated;

        /// <summary>
        /// Validation subscribers set Response and Data on the LookupEventArgs, and both are copied
        /// back to the payer lookup box.
        /// </summary>
        public event System.EventHandler<LookupEventArgs> PatientValidate;

        public event System.EventHandler<LookupEventArgs> InsuranceValidate;

        /// <summary>
        /// Raised by the process button; ShowAuthorization is raised by clicking the authorization
        /// field.
        /// </summary>
        public event System.EventHandler AuthorizePayment;

        public event System.EventHandler ShowAuthorization;

        #endregion
    }
}
