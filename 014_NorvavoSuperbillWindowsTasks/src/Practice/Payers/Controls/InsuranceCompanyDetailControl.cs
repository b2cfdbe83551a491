/*
 * Provides the editor for one insurance company (payer) record. It is split over General, Paper
 * Claims, Electronic Claims and, for a practice, Practice Settings tabs, each hosting a child
 * section. Callers push lookup lists and the company view and data set through write-only
 * properties, and every setter calls BindData. BindData returns until all required sources are
 * present, then runs a fixed sequence of Bind methods that each execute once, tracked in a
 * hashtable keyed by the method. Tabs are added once in OnLoadTask from configuration behaviors.
 * Permissions and the payer's review code decide read-only state, while clearinghouse changes are
 * confirmed before the payer connection is cleared.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;

using Crownwood.Magic.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Binding;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    /// <summary>
    /// Detail editor built on BaseDetailControl. All bindings target the first row of the company
    /// view, and the child sections are created in the constructor, before any data source can be
    /// set.
    /// </summary>
    public class InsuranceCompanyDetailControl : BaseDetailControl
    {

        public enum LookupLists
        {
            /// <summary>
            /// The attribute ties the AnesthesiaType lookup to the paper claims Box24GCombo, naming
            /// Name as the display field and Code as the value field.
            /// </summary>
            [ComboBoxComplexBinding(Control = "_paperClaims.Box24GCombo", NameField = "Name", ValueField = "Code")]
            AnesthesiaType
        }

        // Tab names used by tests
        public const string _GENERAL_TAB_ = "General";
        /// <summary>
        /// UpdateSaveWarningVisibility compares GetTabPageTitle against _PRACTICE_SETTINGS_TAB_, so
        /// renaming a title changes which tab hides the save warning.
        /// </summary>
        public const string _PAPER_CLAIMS_TAB_ = "Paper Claims";
        public const string _ELECTRONIC_CLAIMS_TAB_ = "Electronic Claims";
        public const string _PRACTICE_SETTINGS_TAB_ = "Practice Settings";

        // Used to determine if the list is being managed by a practice
        private int _companyID = -1;
        /// <summary>
        /// A positive practice ID creates the practice panel and settings tab, binds practice
        /// settings, and picks this practice's row in InsuranceCompanyPractices. _companyID is
        /// filled from the first company row when the company data binds.
        /// </summary>
        private int _practiceID = -1;

        // Used to manage the display memeber for insurance program.
        private const string _InsuranceProgramDisplayMember = "DisplayMember";

        /// <summary>
        /// Starts true. UpdateEditableState combines this flag with _setReadOnly to enable or
        /// disable the General, Paper Claims and Electronic Claims sections.
        /// </summary>
        private bool _editingEnabled = true;
        private Panel _generalPanel;
        private Panel _paperClaimsPanel;
        private Panel _electronicClaimsPanel;
        private Panel _practicePanel;
        /// <summary>
        /// This panel is created only when showSaveWarning is true. UpdateSaveWarningVisibility is
        /// subscribed only in that case, so it never runs against a missing panel.
        /// </summary>
        private MessagePanel _saveWarningPanel;

        private InsuranceCompanyDetailGeneral _general;
        private InsuranceCompanyDetailPaperClaims _paperClaims;

        private InsuranceCompanyDetailElectronicClaimsAdmin _electronicClaimsAdmin;
        private InsuranceCompanyPracticeSettings _practiceSettings;

        private TabStrip _tabs;

        private DataSet _companyDS;
        private DataView _companyDV;
        private CurrencyManager _companyCM;
        private CurrencyManager _practiceCM;

        private DataView _refProviderDV;
        private DataView _indIDsDV;
        private DataView _grpIDsDV;
        private DataView _loclaUseDV;
        private DataView _diagnosisFormatsDV;
        private DataView _insuredFormatsDV;
        private DataView _billingFormsDV;
        /// <summary>
        /// Typed as object because it is handed straight to the review combo's DataSource. It must
        /// be non-null before BindData proceeds.
        /// </summary>
        private object _reviewCodesData;
        private DataSet _InsurancePrograms;
        private DataView _clearinghousesDV;

        /// <summary>
        /// Together with the hideElectronicClaims behavior, this flag decides in OnLoadTask whether
        /// the Electronic Claims tab is added.
        /// </summary>
        private bool _showEclaimsControls;
        private bool _electronicClaimsEnabled;

        // Used to manage if the use is trying to save a record in 'Read Only'.
        private bool _setReadOnly = false;
        /// <summary>
        /// When false, list maintenance is hidden on the General section, and a review code of "R"
        /// locks editing in BindInsuranceCompanyData. The value is also passed to the electronic
        /// claims section.
        /// </summary>
        private bool _showPractices;
        private bool _showSaveWarning;
        private bool _useSharedData;
        /// <summary>
        /// General_SelectedClearinghouseChanged ignores combo changes until this is set true
        /// through DataBindingFinished. Selection changes raised while binding therefore do not
        /// prompt the user.
        /// </summary>
        private bool _dataBindingDone = false;
        /// <summary>
        /// Holds the last accepted clearinghouse ID, so a declined change can be reverted by
        /// HandleClearinghouseFields.
        /// </summary>
        private int _previousClearinghouseID = 0;
        /// <summary>
        /// While true, HandleClearinghouseFields skips the confirmation prompt and accepts the new
        /// clearinghouse directly.
        /// </summary>
        private bool _clearinghouseChanging = false;

        /// <summary>
        /// Raised by the Delete button, shown for an existing payer.
        /// </summary>
        public event EventHandler Delete;
        /// <summary>
        /// Added to the base button row by the constructor. EnforceSecurity shows it only while
        /// Editing and enables it from the delete permission alone.
        /// </summary>
        private Button _deleteButton = new Button();

        //added for the tests
        public System.EventHandler SelectTabPage;
        /// <summary>
        /// Raised from NameBox_Validated and AddressControl_Validated with this control as sender,
        /// so listeners need not reach into the General section.
        /// </summary>
        public System.EventHandler InsuranceCompanyNameValidated;
        public System.EventHandler AddressValidated;
        public bool DataBindingFinished { get { return _dataBindingDone; } set { _dataBindingDone = value; } }
        public bool ClearinghouseChanging { get { return _clearinghouseChanging; } set { _clearinghouseChanging = value; } }

        // warning messages
        private const string Message_Readonly = "Because this payer has been approved for use by all practices, the payer detail information is locked and cannot be changed.";
        private const string Message_Readonly_Electronic = "Because this payer has been approved for use by all practices, the payer detail information is locked and cannot be changed.\nHowever, you can change the electronic claims payer enrollment status for this practice on the Electronic Claims tab.";
        private const string Message_InsuranceSaveWarning = "The Scope of this insurance company record is currently set to 'All Practices'. Any changes made on this tab will affect ALL practices under your account that are using this insurance company record.";
        private const string Message_InsuranceDeleteError = "You cannot remove {0} because there are other records associated with this insurance company.";
        private const string _deleteConfirmMessage = "Are you sure you want to delete {0}?";

        // properties
        public bool UseSharedData
        {
            get { return _useSharedData; }
            set { _useSharedData = value; }
        }

        /// <summary>
        /// Like the other source setters, this stores the value and calls BindData. Because
        /// BindData waits for every required source, callers may set the sources in any order.
        /// </summary>
        public object ReviewCodesDataSource
        {
            set
            {
                _reviewCodesData = value;
                BindData();
            }
        }

        /// <summary>
        /// A currency manager is taken from this control's BindingContext only for a non-null view.
        /// Save, delete and cancel all go through that manager.
        /// </summary>
        public DataView InsuranceCompanyDataSource
        {
            set
            {
                _companyDV = value;
                if (_companyDV != null)
                {
                    _companyCM = (CurrencyManager)this.BindingContext[_companyDV];
                    BindData();
                }
            }
        }

        public DataSet InsuranceCompanyDataSet
        {
            set
            {
                _companyDS = value;
                BindData();
            }
        }

        public DataView HCFADiagnosisFormatsDataSource
        {
            set
            {
                _diagnosisFormatsDV = value;
                BindData();
            }
        }

        public DataView HCFAInsuredFormatsDataSource
        {
            set
            {
                _insuredFormatsDV = value;
                BindData();
            }
        }

        public DataView ProviderNumberTypesDataSource
        {
            set
            {
                // Each combo gets its own copy with a "None" row, because each call copies the
                // table. Selecting in one combo therefore never moves the position of the others.
                _refProviderDV = GetDataViewWithNullValueItem(value.Table);
                _indIDsDV = GetDataViewWithNullValueItem(value.Table);
                _loclaUseDV = GetDataViewWithNullValueItem(value.Table);
                BindData();
            }
         }

        public DataView GroupNumberTypesDataSource
        {
            set
            {
                // Binding starts here too once every other required source is present.
                _grpIDsDV = GetDataViewWithNullValueItem(value.Table);
                BindData();
            }
        }

        public DataView BillingFormsDataSource
        {
            set
            {
                _billingFormsDV = value;
                BindData();
            }
        }

        public CurrencyManager BindingManager
        {
            get { return _companyCM; }
        }

        /// <summary>
        /// The getter returns the stored data set. The setter binds the program combo directly
        /// instead of going through BindData, so it needs only the General section that the
        /// constructor already built.
        /// </summary>
        public DataSet InsurancePrograms
        {
            get
            {
                return _InsurancePrograms;
            }
            set
            {
                _InsurancePrograms = value;

                DataTable dt = _InsurancePrograms.Tables[0];

                // The computed column is added only when missing, so setting the same data set
                // twice does not throw a duplicate-column error. For example, code "A1" with name
                // "Plan" displays as "A1 - Plan".
                if (!dt.Columns.Contains(_InsuranceProgramDisplayMember))
                {
                    dt.Columns.Add(_InsuranceProgramDisplayMember, typeof(string), "InsuranceProgramCode+' - '+ProgramName");
                }

                _general.InsuranceProgramComboBox.DisplayMember = _InsuranceProgramDisplayMember;
                _general.InsuranceProgramComboBox.ValueMember = "InsuranceProgramCode";
                // DisplayMember and ValueMember are set before DataSource. The SelectedValue
                // binding to InsuranceProgramCode is attached later, in BindInsuranceCompanyData.
                _general.InsuranceProgramComboBox.DataSource = dt;
            }
        }

        public DataView Clearinghouses
        {
            set
            {
                _clearinghousesDV = value;
                BindData();
            }
        }

        public DataSet AdjustmentCode
        {
            set
            {
                // Create a new table merging the source's data, so we don't get any undesirable effects when modifying 
                // the table or the row's data.
                DataTable source = value.Tables[0];
                // Merging into a new DataTable keeps the added column, the relaxed null rule and
                // the inserted row out of the caller's table.
                DataTable tableClone = new DataTable();
                tableClone.Merge(source);

                // Create 'DisplayItem'.
                if (tableClone.Columns[_InsuranceProgramDisplayMember] == null)
                {
                    // The expression column joins code and description. For example, code "WO"
                    // with description "Write off" displays as "WO - Write off".
                    tableClone.Columns.Add(_InsuranceProgramDisplayMember, typeof(string), "Code+' - '+Description");
                }

                // Allow 'null' on 'Codes'
                tableClone.Columns["Code"].AllowDBNull = true;

                // Bind to combo
                _general.edtDefaultAdjustment.DisplayMember = _InsuranceProgramDisplayMember;
                _general.edtDefaultAdjustment.ValueMember = "Code";
                // The row is inserted after binding. Because the table itself is the data source,
                // the inserted row still appears first in the combo.
                _general.edtDefaultAdjustment.DataSource = tableClone;

                // Adding "empty/None" item.
                DataRow newRow = tableClone.NewRow();
                newRow["Code"] = DBNull.Value;
                newRow["Description"] = "<none>";

                tableClone.Rows.InsertAt(newRow, 0);
            }
        }

        // Sets the controls on the General Tab
        private bool EditingEnabled
        {
            // The setter re-runs UpdateEditableState, so the read-only message and section
            // enablement change with every assignment.
            get { return _editingEnabled; }
            set
            {
                _editingEnabled = value;
                UpdateEditableState();
            }
        }

        private bool ElectronicClaimsEnabled
        {
            get { return _electronicClaimsEnabled; }
            // Set in OnLoadTask. It only chooses which read-only message UpdateEditableState
            // shows.
            set
            {
                _electronicClaimsEnabled = value;
                UpdateEditableState();
            }
        }

        public string DisplayErrorMessage
        {
            get { return this.DisplayMessage; }
            set { this.DisplayMessage = value; }
        }

        internal bool PayersPracticesVisible
        {
            set { _electronicClaimsAdmin.PayerPracticesVisible = value; }
        }

        internal Norvavo.Superbill.Windows.UI.Controls.PagingGrid PayersPracticesGrid
        {
            get { return _electronicClaimsAdmin.PayersPracticesGrid; }
        }

        /// <summary>
        /// The getter reports only the label's visibility. The setter shows or hides the label,
        /// separator and panel together, and EnforceSecurity drives it from the customer's
        /// institutional billing setting.
        /// </summary>
        public bool InstitutionClaimSettingsVisible
        {
            get
            {
                return _paperClaims.InstitutionalClaimSectionLabel.Visible;
            }

            set
            {
                _paperClaims.InstitutionalClaimSectionLabel.Visible =
                    _paperClaims.InstitutionalSeparatorPanel.Visible =
                    _paperClaims.InstitutionalClaimPanel.Visible = value;
            }
        }

        /// <summary>
        /// SelectedValue is converted to text and parsed. When it is null or not an integer,
        /// TryParse fails and the getter returns 0, which HandleClearinghouseFields treats as no
        /// clearinghouse.
        /// </summary>
        public int SelectedClearinghouseID 
        {
            get
            {
                int intClearinghouseID = 0;
                int.TryParse(Convert.ToString(_electronicClaimsAdmin.ClearinghouseCombobox.SelectedValue), out intClearinghouseID);
                return intClearinghouseID;
            }

            set
            {
                _electronicClaimsAdmin.ClearinghouseCombobox.SelectedValue = value; 
            }
        }

        // Hashtable used to control binding from being applied multiple times for each data set. (Multiple Call for 'BindData' method)

        private Hashtable _bindingStatus = new Hashtable();

        /// <summary>
        /// Guards OnLoadTask so tabs are added only on its first call.
        /// </summary>
        private bool _loadedBehavior = false;

        private bool _behaviorHidePaperClaims = false;
        private bool _behaviorHideElectronicClaims = false;
        /// <summary>
        /// OnLoadTask reads the hidePaperClaims and hideElectronicClaims behaviors from this
        /// element. It must be assigned before the first OnLoadTask.
        /// </summary>
        internal System.Xml.XmlElement _configuration;

        // constructor
        public InsuranceCompanyDetailControl(bool showEclaimsControls, int practiceID,
            bool showPractices, bool showSaveWarning)
            : base()
        {
            // The constructor stores the flags and creates the panels and sections but adds no
            // tabs; OnLoadTask does that. The practice panel exists only for a positive practice
            // ID, the same condition that guards InitPracticeSettings.
            _practiceID = practiceID;
            _showPractices = showPractices;
            _showEclaimsControls = showEclaimsControls;
            _showSaveWarning = showSaveWarning;

            _tabs = new TabStrip();
            _tabs.SelectionChanged += new EventHandler(Event_SelectTabPage);
            _generalPanel = new Panel();
            _paperClaimsPanel = new Panel();
            _electronicClaimsPanel = new Panel();

            if (practiceID > 0)
            {
                _practicePanel = new Panel();
            }

            _generalPanel.Dock = DockStyle.Fill;
            _tabs.Dock = DockStyle.Fill;
            this.DockPadding.Top = 10;
            this.DockPadding.Left = 5;
            this.DockPadding.Right = 5;

            InitGeneral();
            InitPaperClaims(_showPractices);
            InitElectronicClaims(_showPractices);

            if (practiceID > 0)
            {
                InitPracticeSettings();
            }

            if (_showSaveWarning)
            {
                _tabs.SelectionChanged += new EventHandler(UpdateSaveWarningVisibility);
                _general.ReviewCombo.SelectedValueChanged += new EventHandler(UpdateSaveWarningVisibility);
                _saveWarningPanel = new MessagePanel();
                _saveWarningPanel.Message = Message_InsuranceSaveWarning;
                _saveWarningPanel.Dock = DockStyle.Top;
                _saveWarningPanel.Padding = new Padding(5, 0, 5, 5);
                // This is the initial visibility only. UpdateSaveWarningVisibility later also
                // checks the tab and the review code.
                _saveWarningPanel.Visible = !this.ReadOnly;
                this.AddControl(_saveWarningPanel);
                // The top-docked warning is brought to front first and the fill-docked tabs last.
                // WinForms docks front-most controls last, so the tabs take the space left below
                // the warning.
                _saveWarningPanel.BringToFront();
            }

            this.AddControl(_tabs);
            _tabs.BringToFront();

            this.MessagePadding = new Padding(0, 0, 0, 5);

            _deleteButton.Text = "Delete";
            // Clicking does nothing when no Delete handler is attached.
            _deleteButton.Click += delegate { if (Delete != null) Delete(this, EventArgs.Empty); };
            AddButton(_deleteButton);
        }

        /// <summary>
        /// The warning shows only when the control is writable, the Practice Settings tab is not
        /// selected, and the review combo holds the string "R". A non-string SelectedValue becomes
        /// null through "as" and hides it.
        /// </summary>
        private void UpdateSaveWarningVisibility(object sender, EventArgs e)
        {
            _saveWarningPanel.Visible =
                !this.ReadOnly
                && this.GetTabPageTitle() != _PRACTICE_SETTINGS_TAB_
                && _general.ReviewCombo.SelectedValue as string == "R";
        }

        /// <summary>
        /// Sets the flag before EnforceSecurity so the personal-data permission checks include it.
        /// The child sections follow the flag the next time UpdateEditableState runs.
        /// </summary>
        public void SetReadOnly(string displayMessage)
        {
            this.DisplayMessage = displayMessage;
            _setReadOnly = true;
            EnforceSecurity();
        }

        public void SetFocusToInsuranceCompanyName()
        {
            // Selects the General tab first so the name box is visible when it takes focus.
            _tabs.SelectedIndex = 0;
            _general.SetFocusToInsuranceCompanyName();
        }

        public void SetFocusToEDIPayerID()
        {
            //This is meant to navigate to the electronic claims tab, so as to focus the field EDIIDBox
            _tabs.SelectedIndex = _behaviorHidePaperClaims ? 1 : 2;
            _electronicClaimsAdmin.SetFocusToEDIPayerID();
        }

        public void TabNext()
        {
            _tabs.TabNext();
        }

        public void TabPrevious()
        {
            _tabs.TabPrevious();
        }

        public void HideDefaultAdjustment()
        {
            _general.DefailtAdjustmentVisible = false;
        }

        public void ElectronicPayerConnectionEditable(bool editable)
        {
            _electronicClaimsAdmin.ClearinghousePayerButton.Enabled = editable;
            _electronicClaimsAdmin.ClearinghousePayer.Enabled = editable;
        }

        /// <summary>
        /// Picks the edit or view permission by Editing, in the shared or personal family by
        /// _useSharedData. Only the personal checks also honour _setReadOnly. Save and the
        /// clearinghouse controls follow ReadOnly, and base.EnforceSecurity runs after these
        /// settings.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (_useSharedData)
            {
                if (this.Editing)
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditInsuranceCompaniesShared);
                }
                else
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ViewInsuranceCompaniesShared);
                }
            }
            else
            {
                if (this.Editing)
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditInsuranceCompaniesPersonal) || _setReadOnly;
                }
                else
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ViewInsuranceCompaniesPersonal) || _setReadOnly;
                }
            }

            _saveButton.Enabled = !this.ReadOnly;
            _deleteButton.Visible = this.Editing;
            // Delete enablement depends only on the delete permission, not on ReadOnly.
            _deleteButton.Enabled = SystemSettingsController.HasPermission(_useSharedData ? SecurityPermission.DeleteSharedInsuranceCompany : SecurityPermission.DeleteInsuranceCompany);
            _electronicClaimsAdmin.ClearinghouseCombobox.Enabled = !this.ReadOnly;
            _electronicClaimsAdmin.ClearinghousePayerButton.Enabled = !this.ReadOnly;
            _electronicClaimsAdmin.ClearinghousePayer.Enabled = !this.ReadOnly;

            this.InstitutionClaimSettingsVisible = CustomerSettingsController.Instance.InstitutionalBillingEnabled;
            base.EnforceSecurity();
            // Pushed after base.EnforceSecurity so the electronic claims section sees the Editing
            // value just applied.
            _electronicClaimsAdmin.Editing = this.Editing;
        }

        /// <summary>
        /// Runs the behavior setup once per instance and calls base.OnLoadTask on every call.
        /// </summary>
        public override void OnLoadTask()
        {
            // This is so we do this only once.
            if (!_loadedBehavior)
            {
                // Load Behavior
                String hidePaperClaims = ConfigurationHelper.getBehaviorText(_configuration, "hidePaperClaims");

                // Only the exact lowercase text "true" hides the tab. Any other value, including a
                // missing behavior, keeps it.
                _behaviorHidePaperClaims = "true".Equals(hidePaperClaims);

                String hideElectronicClaims = ConfigurationHelper.getBehaviorText(_configuration, "hideElectronicClaims");

                _behaviorHideElectronicClaims = "true".Equals(hideElectronicClaims);

                // The order of AddTab calls fixes the tab indexes that SetFocusToEDIPayerID relies
                // on.
                _tabs.AddTab(_GENERAL_TAB_, _generalPanel);

                if (!_behaviorHidePaperClaims)
                {
                    _tabs.AddTab(_PAPER_CLAIMS_TAB_, _paperClaimsPanel);
                }

                if (_showEclaimsControls && !_behaviorHideElectronicClaims)
                {
                    _tabs.AddTab(_ELECTRONIC_CLAIMS_TAB_, _electronicClaimsPanel);

                    // Setting this property also re-runs UpdateEditableState. A locked payer then
                    // gets the message that mentions the electronic claims enrollment status.
                    ElectronicClaimsEnabled = true;
                }
                else
                {
                    ElectronicClaimsEnabled = false;
                }

                if (_practiceID > 0)
                {
                    // _practicePanel exists here because the constructor created it under the same
                    // positive practice ID condition.
                    _tabs.AddTab(_PRACTICE_SETTINGS_TAB_, _practicePanel);
                }

                _loadedBehavior = true;
            }
            base.OnLoadTask();
        }


        /// <summary>
        /// Builds the General section and forwards its name and address Validated events as this
        /// control's events.
        /// </summary>
        private void InitGeneral()
        {
            _general = new InsuranceCompanyDetailGeneral();
            _general.Dock = DockStyle.Fill;
            _generalPanel.Controls.Add(_general);
            if (!_showPractices)
            {
                _general.ShowListMaintenance = false;
            }

            _general.NameBox.Validated += new EventHandler(NameBox_Validated);
            _general.AddressControl.Validated += new EventHandler(AddressControl_Validated);
        }

        void NameBox_Validated(object sender, EventArgs e)
        {
            if (InsuranceCompanyNameValidated != null)
                this.InsuranceCompanyNameValidated(this, e);
        }
        void AddressControl_Validated(object sender, EventArgs e)
        {
            if (AddressValidated != null)
                this.AddressValidated(this, e);
        }

        /// <summary>
        /// Creates the Paper Claims section docked to fill its panel.
        /// </summary>
        private void InitPaperClaims(bool doShowPractices)
        {
            _paperClaims = new InsuranceCompanyDetailPaperClaims();
            _paperClaims.Dock = DockStyle.Fill;
            _paperClaimsPanel.Controls.Add(_paperClaims);
        }

        /// <summary>
        /// Forwards the electronic section's events: clearinghouse changes go to the confirmation
        /// logic, and payer select or clear requests are re-raised as this control's events.
        /// </summary>
        private void InitElectronicClaims(bool showPractices)
        {
            _electronicClaimsAdmin = new InsuranceCompanyDetailElectronicClaimsAdmin(showPractices);
            _electronicClaimsAdmin.Dock = DockStyle.Fill;
            _electronicClaimsAdmin.ClearinghousePayerButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _electronicClaimsAdmin.SelectedClearinghouseChanged += new EventHandler(General_SelectedClearinghouseChanged);
            _electronicClaimsAdmin.SelectClearinghousePayer += new EventHandler(General_SelectClearinghousePayer);
            _electronicClaimsAdmin.ClearClearinghousePayer += new EventHandler(General_ClearClearinghousePayer);
            _electronicClaimsAdmin.ButtonPanelVisible = false; // Save button lives in control box in framework
            _electronicClaimsPanel.Controls.Add(_electronicClaimsAdmin);
        }

        private void InitPracticeSettings()
        {
            _practiceSettings = new InsuranceCompanyPracticeSettings();
            _practiceSettings.Dock = DockStyle.Fill;
            _practicePanel.Controls.Add(_practiceSettings);
        }

        /// <summary>
        /// The read-only message is set only when editing is locked by the review code and
        /// SetReadOnly has not been called, so an explicit SetReadOnly message is not overwritten.
        /// For example, review "R" with practices hidden and the electronic tab shown gives
        /// Message_Readonly_Electronic and disables all three sections. The practice settings
        /// section is left enabled.
        /// </summary>
        private void UpdateEditableState()
        {
            //If its not ediatble and hasnt been set to readonly
            if (!EditingEnabled && !_setReadOnly)
            {
                if (ElectronicClaimsEnabled)
                {
                    this.DisplayMessage = Message_Readonly_Electronic;
                }
                else
                {
                    this.DisplayMessage = Message_Readonly;
                }
            }

            _general.Enabled = EditingEnabled && !_setReadOnly;
            _paperClaims.Enabled = EditingEnabled && !_setReadOnly;
            _electronicClaimsAdmin.Enabled = EditingEnabled && !_setReadOnly;
        }

        // Just a little helper method so that the code below is more readable
        private void BindData()
        {

            // Each source setter calls this, so it returns until the company view, the company
            // data set, the identifier views, the format views, the review codes and the
            // clearinghouses are all present.
            // Billing forms and practice settings are optional and bind only when available.
            if (_companyDV == null ||
                _companyDS == null ||
                _refProviderDV == null ||
                _indIDsDV == null ||
                _grpIDsDV == null ||
                _loclaUseDV == null ||
                _diagnosisFormatsDV == null ||
                _insuredFormatsDV == null ||
                _reviewCodesData == null ||
                _clearinghousesDV == null)
            {
                // Returning here leaves every Bind method unrun; a later setter call retries the
                // whole sequence.
                return;
            }

            // Lists are bound before BindInsuranceCompanyData, so its SelectedValue bindings find
            // items to select. Billing forms and practice settings bind afterwards and are
            // optional.
            BindReviewCodesData();
            BindFormatsData();
            BindIdentifiersData();
            BindClearinghousesData();
            BindInsuranceCompanyData();
            if (_billingFormsDV != null)
            {
                BindBillingFormsData();
            }
            if (_practiceID > 0)
            {
                BindPracticeSettingsData();
            }
        }

        /// <summary>
        /// Bind the review code data
        /// </summary>
        private void BindReviewCodesData()
        {
            // Ensure binding is performed only once.
            if (_bindingStatus[MethodBase.GetCurrentMethod()] != null)
            {
                // _bindingStatus is keyed by the running method, so each Bind method runs its body
                // once per control instance, however many times BindData is reached.
                return;
            }

            _bindingStatus[MethodBase.GetCurrentMethod()] = true;

            _general.ReviewCombo.DataSource = _reviewCodesData;
            _general.ReviewCombo.DisplayMember = "Name";
            _general.ReviewCombo.ValueMember = "Code";
        }

        /// <summary>
        /// Bind the billing forms data
        /// </summary>
        private void BindBillingFormsData()
        {
            // Ensure binding is performed only once.
            if (_bindingStatus[MethodBase.GetCurrentMethod()] != null)
            {
                return;
            }

            _bindingStatus[MethodBase.GetCurrentMethod()] = true;

            // Each combo gets its own table copy, so the primary and secondary selections keep
            // independent positions.
            _paperClaims.PrimaryBillingForm.DataSource = _billingFormsDV.Table.Copy().DefaultView;
            _paperClaims.PrimaryBillingForm.DisplayMember = "Name";
            _paperClaims.PrimaryBillingForm.ValueMember = "BillingFormID";

            _paperClaims.SecondaryBillingForm.DataSource = _billingFormsDV.Table.Copy().DefaultView;
            _paperClaims.SecondaryBillingForm.DisplayMember = "Name";
            _paperClaims.SecondaryBillingForm.ValueMember = "BillingFormID";

            // This is the only place that shows the billing form labels and combos, so they appear
            // only when billing forms were supplied.
            _paperClaims.PrimaryBillingFormLabel.Visible = true;
            _paperClaims.SecondaryBillingFormLabel.Visible = true;
            _paperClaims.PrimaryBillingForm.Visible = true;
            _paperClaims.SecondaryBillingForm.Visible = true;

            AddBinding(_paperClaims.PrimaryBillingForm, "SelectedValue", _companyDV, "BillingFormID");
            AddBinding(_paperClaims.SecondaryBillingForm, "SelectedValue", _companyDV, "SecondaryPrecedenceBillingFormID");
            // The anesthesia type binding lives here, so Box24GCombo is bound to the company row
            // only when billing forms are present.
            AddBinding(_paperClaims.Box24GCombo, "SelectedValue", _companyDV, "AnesthesiaType");
        }

        /// <summary>
        /// Bind the HCFA forms data
        /// </summary>
        private void BindFormatsData()
        {
            // Ensure binding is performed only once.
            if (_bindingStatus[MethodBase.GetCurrentMethod()] != null)
            {
                return;
            }

            _bindingStatus[MethodBase.GetCurrentMethod()] = true;

            // Only the insured formats list is bound to a combo here.
            _paperClaims.InsuredFormatsCombo.DataSource = _insuredFormatsDV;
            _paperClaims.InsuredFormatsCombo.DisplayMember = "Description";
            _paperClaims.InsuredFormatsCombo.ValueMember = "Code";
        }

        private void BindIdentifiersData()
        {
            // Ensure binding is performed only once.
            if (_bindingStatus[MethodBase.GetCurrentMethod()] != null)
            {
                return;
            }

            _bindingStatus[MethodBase.GetCurrentMethod()] = true;

            // DisplayMember and ValueMember are set before DataSource, so each combo binds its
            // "None"-first view with the final columns at once.
            _paperClaims.RefProviderCombo.DisplayMember = "TypeName";
            _paperClaims.RefProviderCombo.ValueMember = "TypeID";
            _paperClaims.RefProviderCombo.DataSource = _refProviderDV;

            _paperClaims.DrIndCombo.DisplayMember = "TypeName";
            _paperClaims.DrIndCombo.ValueMember = "TypeID";
            _paperClaims.DrIndCombo.DataSource = _indIDsDV;

            _paperClaims.DrGrpCombo.DisplayMember = "TypeName";
            _paperClaims.DrGrpCombo.ValueMember = "TypeID";
            _paperClaims.DrGrpCombo.DataSource = _grpIDsDV;

            _paperClaims.Box23KCombo.DisplayMember = "TypeName";
            _paperClaims.Box23KCombo.ValueMember = "TypeID";
            _paperClaims.Box23KCombo.DataSource = _loclaUseDV;
        }

        private void BindInsuranceCompanyData()
        {
            // Ensure binding is performed only once.
            if (_bindingStatus[MethodBase.GetCurrentMethod()] != null)
            {
                return;
            }

            _bindingStatus[MethodBase.GetCurrentMethod()] = true;
            // The view must hold at least one row with a non-null integer ID. Otherwise the
            // indexer or the unboxing cast throws.
            _companyID = (int)_companyDV[0]["InsuranceCompanyID"];

            string reviewCode = _companyDV[0]["ReviewCode"].ToString();

            // A payer marked "R" is locked in a view that does not show practices. For example,
            // ReviewCode "R" with showPractices false sets EditingEnabled to false, and any other
            // combination enables editing.
            if ((false == _showPractices) &&
                ("R" == reviewCode))
            {
                this.EditingEnabled = false;
            }
            else
            {
                this.EditingEnabled = true;
            }

            // General Tab
            AddBinding(_general.NameBox, "Text", _companyDV, "InsuranceCompanyName");
            AddBinding(_general.AddressControl, "AddressStreetLine1", _companyDV, "AddressLine1");
            AddBinding(_general.AddressControl, "AddressStreetLine2", _companyDV, "AddressLine2");
            AddBinding(_general.AddressControl, "AddressCity", _companyDV, "City");
            AddBinding(_general.AddressControl, "AddressState", _companyDV, "State");
            Binding b = AddBinding(_general.AddressControl, "AddressZipCode", _companyDV, "ZipCode");
            // The Format and Parse handlers convert the ZIP code between the stored value and the
            // text shown in the address control.
            b.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            b.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);
            AddBinding(_general.AddressControl, "AddressCountry", _companyDV, "Country");
            AddBinding(_general.ContactName, "Prefix", _companyDV, "ContactPrefix");
            AddBinding(_general.ContactName, "FirstName", _companyDV, "ContactFirstName");
            AddBinding(_general.ContactName, "MiddleName", _companyDV, "ContactMiddleName");
            AddBinding(_general.ContactName, "LastName", _companyDV, "ContactLastName");
            AddBinding(_general.ContactName, "Suffix", _companyDV, "ContactSuffix");
            Binding contactPhoneBinding = AddBinding(_general.ContactPhone, "Text", _companyDV, "Phone");
            // The phone and fax bindings share the same phone format and parse handlers. The
            // extensions bind as plain text.
            contactPhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            contactPhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.ContactPhoneExt, "Text", _companyDV, "PhoneExt");
            Binding contactFaxBinding = AddBinding(_general.ContactFax, "Text", _companyDV, "Fax");
            contactFaxBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            contactFaxBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.ContactFaxExt, "Text", _companyDV, "FaxExt");
            AddBinding(_general.NotesBox, "Text", _companyDV, "Notes");

            AddBinding(_general.ReviewCombo, "SelectedValue", _companyDV, "ReviewCode");

            AddBinding(_general.AutoBillSecondaryInsurance, "Checked", _companyDV, "BillSecondaryInsurance");
            AddBinding(_general.CreatedBy, "Text", _companyDV, "CreatorPractice");

            AddBinding(_general.InsuranceProgramComboBox, "SelectedValue", _companyDV, "InsuranceProgramCode");

            if (!_useSharedData)
            {
                // The default adjustment is bound only for personal data. With shared data the
                // combo keeps its own selection, and that selection is not written to the company
                // row.
                AddBinding(_general.edtDefaultAdjustment, "SelectedValue", _companyDV, "DefaultAdjustmentCode");
            }

            // HCFA Tab
            AddBinding(_paperClaims.InsuredFormatsCombo, "SelectedValue", _companyDV, "HCFASameAsInsuredFormatCode");

            AddBinding(_paperClaims.RefProviderCombo, "SelectedValue", _companyDV, "ReferringProviderNumberTypeID");
            AddBinding(_paperClaims.DrIndCombo, "SelectedValue", _companyDV, "ProviderNumberTypeID");
            AddBinding(_paperClaims.DrGrpCombo, "SelectedValue", _companyDV, "GroupNumberTypeID");
            AddBinding(_paperClaims.Box23KCombo, "SelectedValue", _companyDV, "LocalUseProviderNumberTypeID");

            AddBinding(_paperClaims.UseFacilityIDCheckbox, "Checked", _companyDV, "UseFacilityID");

            // Electronic Payers
            AddBinding(_electronicClaimsAdmin.ClearinghousePayer, "Text", _companyDV, "ClearinghousePayerDisplayName");
            AddBinding(_electronicClaimsAdmin.EDIIDBox, "Text", _companyDV, "EDIPayerNumber");
            AddBinding(_electronicClaimsAdmin.pmRequiresEnrollmentCheckbox, "ObjectValue", _companyDV, "EClaimsRequiresEnrollment");
            AddBinding(_electronicClaimsAdmin.pmSupportEligibilityCheckbox, "ObjectValue", _companyDV, "SupportsPatientEligibilityRequests");


            AddBinding(_electronicClaimsAdmin.AcceptsEClaimsCheckbox, "ObjectValue", _companyDV, "EClaimsAccepts");
            AddBinding(_electronicClaimsAdmin.ClearinghouseCombobox, "SelectedValue", _companyDV, "ClearinghouseID");

            // Primes the previous ID from the freshly bound value. HandleClearinghouseFields then
            // finds no change, skips the prompt, and only sets whether the payer connection is
            // editable.
            _previousClearinghouseID = this.SelectedClearinghouseID;
            this.HandleClearinghouseFields();
            _electronicClaimsAdmin.enableDisableControls();

            // When the company row has no clearinghouse, it is taken from this practice's
            // preferred payer source. The bound combo then shows that value.
            if (Convert.IsDBNull(_companyDV[0]["ClearinghouseID"]))
            {
                // This block is to set the ClearingHouseID from the Insurance Company Practice Preferences data
                DataRow[] rows = _companyDS.Tables["InsuranceCompanyPractices"].Select("PracticeID='" + _practiceID + "'");

                if (rows.Length > 0)
                {
                    // -1 marks a DBNull preference, and in that case the company's ClearinghouseID
                    // is left null.
                    int iPreferredPayerSourceID = Convert.IsDBNull(rows[0]["PreferredPayerSourceID"]) ? -1 : Convert.ToInt32(rows[0]["PreferredPayerSourceID"]);
                    if (iPreferredPayerSourceID != -1)
                    {
                        _companyDV[0]["ClearinghouseID"] = iPreferredPayerSourceID;
                    }

                }
            }
        }

        private void BindClearinghousesData()
        {
            // Ensure binding is performed only once.
            if (_bindingStatus[MethodBase.GetCurrentMethod()] != null)
            {
                return;
            }

            _bindingStatus[MethodBase.GetCurrentMethod()] = true;

            // Members are set before DataSource, and this runs before the company binding that
            // selects the company's ClearinghouseID.
            _electronicClaimsAdmin.ClearinghouseCombobox.DisplayMember = "ClearinghouseName";
            _electronicClaimsAdmin.ClearinghouseCombobox.ValueMember = "ClearinghouseID";
            _electronicClaimsAdmin.ClearinghouseCombobox.DataSource = _clearinghousesDV;
        }

        private void BindPracticeSettingsData()
        {
            // Ensure binding is performed only once.
            if (_bindingStatus[MethodBase.GetCurrentMethod()] != null)
            {
                return;
            }

            _bindingStatus[MethodBase.GetCurrentMethod()] = true;
            // These ICD controls are made visible only here, so they show only for a positive
            // practice ID.
            _practiceSettings.lblICDDate.Visible = true;
            _practiceSettings.ICDDatePicker.Visible = true;
            _practiceSettings.lblICDDateDescription.Visible = true;
            _practiceSettings.panelICD.Visible = true;
            _practiceSettings.EClaimsEnrollmentStatus.DataSource = _companyDS.Tables["ECLAIMSENROLLMENTSTATUSES"];
            _practiceSettings.EClaimsEnrollmentStatus.DisplayMember = "Description";
            _practiceSettings.EClaimsEnrollmentStatus.ValueMember = "Code";
            AddBinding(_practiceSettings.EClaimsEnrollmentStatus, "SelectedValue", _companyDV, "EClaimsEnrollmentStatusID");
            AddBinding(_practiceSettings.EClaimsDisable, "Checked", _companyDV, "EClaimsDisable");
            AddBinding(_practiceSettings.AcceptAssignment, "Checked", _companyDV, "AcceptAssignment");
            AddBinding(_practiceSettings.UseCoordinationOfBenefits, "Checked", _companyDV, "UseCoordinationOfBenefits");
            AddBinding(_practiceSettings.UseSecondaryElectronicBilling, "Checked", _companyDV, "UseSecondaryElectronicBilling");
            AddBinding(_practiceSettings.ExcludePatientPayment, "Checked", _companyDV, "ExcludePatientPayment");
            AddBinding(_practiceSettings.BalanceTransfer, "Checked", _companyDV, "BalanceTransfer");

            AddBinding(_practiceSettings.ICDDatePicker, "ObjectValue", _companyDV, "ICD10Date");


            // Reads the underlying table's first row. A payer with a clearinghouse payer
            // connection gets a disabled ICD date, otherwise the date follows ReadOnly. An EDI
            // payer number of "PAPER" re-enables it in either case; for example, connection ID 7
            // with "PAPER" is enabled.
            if (_companyDV.Table.Rows[0]["ClearinghousePayerID"] != DBNull.Value)
            {
                //turn it off as it is editable only for Paper Claims
                _practiceSettings.ICDDatePicker.Enabled = false;
            }
            else
            {
                _practiceSettings.ICDDatePicker.Enabled = (!this.ReadOnly);
            }
            if (_companyDV.Table.Rows[0]["EDIPayerNumber"] != DBNull.Value && _companyDV.Table.Rows[0]["EDIPayerNumber"].ToString() == "PAPER")
            {
                _practiceSettings.ICDDatePicker.Enabled = true;

            }
        }

        /// <summary>
        /// EndCurrentEdit pushes pending control edits into the company row. Call this before
        /// reading or sending the data set, or the latest edits stay in the controls.
        /// </summary>
        public void SaveInsuranceCompanyDetail()
        {
            _companyCM.EndCurrentEdit();
            if (_practiceCM != null)
            {
                _practiceCM.EndCurrentEdit();
            }
        }

        /// <summary>
        /// Commits pending edits before reading the row. A non-deletable record returns a failed
        /// response carrying the business violation, with no server call and no prompt. Answering
        /// No returns null, otherwise the shared or personal broker deletes by ID.
        /// </summary>
        public UpdateServiceResponse DeleteInsuranceCompany()
        {
            _companyCM.EndCurrentEdit();
            int insuranceCompanyID = (int)this._companyDV[0].Row["InsuranceCompanyId"];

            if (Convert.ToBoolean(_companyDV[0].Row["Deletable"]))
            {
                string message = string.Format(_deleteConfirmMessage, this._companyDV[0].Row["InsuranceCompanyName"]);
                // The dialog title is the active form's text, or the application name when no form
                // is active.
                if (DialogResult.Yes != MessageBox.Show(message, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo))
                {
                    return null;
                }

                if (_useSharedData)
                {
                    ISharedInsurancePlanBroker iipb = BrokerFactory.GetSharedInsurancePlanBroker();
                    return iipb.DeleteInsuranceCompany(insuranceCompanyID);
                }
                else
                {
                    IInsurancePlanBroker ipb = BrokerFactory.GetInsurancePlanBroker();
                    return ipb.DeleteInsuranceCompany(insuranceCompanyID);
                }
            }
            else
            {
                // if not, show a message
                UpdateServiceResponse response = new UpdateServiceResponse();
                response.Success = false;
                response.BusinessViolation = string.Format(Message_InsuranceDeleteError, this._companyDV[0].Row["InsuranceCompanyName"]);
                return response;
            }
        }

        /// <summary>
        /// Undoes the row's pending edits and any practice edits before the base cancel runs.
        /// </summary>
        protected override void OnCancel()
        {
            // Passin in the object in the CurrencyManager doesn't yield reliable results, so we cast the Current object as a DataRowView
            (this._companyCM.Current as DataRowView).CancelEdit();
            if (_practiceCM != null)
            {
                _practiceCM.CancelCurrentEdit();
            }
            base.OnCancel();
        }

        /// <summary>
        /// Re-raises the tab strip's selection change with this control as sender.
        /// </summary>
        private void Event_SelectTabPage(object sender, EventArgs args)
        {
            if (SelectTabPage != null)
                this.SelectTabPage(this, EventArgs.Empty);
        }
        /// <summary>
        /// Requires a selected tab. The returned title is compared to the tab constants, as
        /// UpdateSaveWarningVisibility does.
        /// </summary>
        public string GetTabPageTitle()
        {
            return _tabs.SelectedTab.Title;
        }
        /// <summary>
        /// get a dataview from the datatable passed in and add a row
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private DataView GetDataViewWithNullValueItem(DataTable source)
        {
            DataTable target = source.Copy();
            DataHelper.SetNotNullableDefaults(target);
            //make the typeid nullable
            target.Columns["TypeID"].AllowDBNull = true;
            //to selecte the top, we should alter the dataview sort to be descending
            target.Columns.Add("ORDER", typeof(int));
            target.Columns["ORDER"].DefaultValue = 0;

            DataRow row = target.NewRow();
            row["TypeName"] = "None";
            row["TypeID"] = DBNull.Value;
            row["ORDER"] = 1;
            target.Rows.Add(row);
            return new DataView(target) { Sort = "ORDER DESC" };
        }

        /// <summary>
        /// Only enables or disables the review (scope) combo; its bound value is unchanged.
        /// </summary>
        public void ToggleScope(bool canChangeScope)
        {
            _general.ReviewCombo.Enabled = canChangeScope;
        }

        #region events
        /// <summary>
        /// Raised with null event args when the electronic section asks to pick a payer connection.
        /// UnselectClearinghousePayer carries the selected clearinghouse ID.
        /// </summary>
        public event EventHandler SelectClearinghousePayer;
        public event EventHandler<DataEventArgs<int>> UnselectClearinghousePayer;
		
        /// <summary>
        /// Responds to the selected clearinghouse being changed.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void General_SelectedClearinghouseChanged(object sender, EventArgs e)
        {
            if (!this.DataBindingFinished) // refrain from allowing selections to trigger events, unless that's what we want.
            {
                return;
            }

            this.HandleClearinghouseFields();
        }

        /// <summary>
        /// The prompt appears only when ClearinghouseChanging is false, the ID differs from the
        /// previous one, and an EDI payer ID is present. For example, with previous 3, a pick of 5
        /// and EDI text present, Yes stores 5 and raises UnselectClearinghousePayer with 5, while
        /// No sets the combo back to 3. In every case the payer connection is editable only for an
        /// ID above 0.
        /// </summary>
        private void HandleClearinghouseFields()
        {
            if (!this.ClearinghouseChanging
               && this.SelectedClearinghouseID != _previousClearinghouseID
               && !string.IsNullOrEmpty(_electronicClaimsAdmin.EDIIDBox.Text))
            {
                if (MessageBoxHelper.ShowQuestion("Changing the Clearinghouse will clear the Electronic Payer Connection you previously selected.  Are you sure you want to continue?") == DialogResult.Yes)
                {
                    _previousClearinghouseID = this.SelectedClearinghouseID;
                    this.UnselectClearinghousePayer(this, new DataEventArgs<int>(this.SelectedClearinghouseID));
                }
                else
                {
                    // Reverting changes the combo again. If that change reaches this method again,
                    // the ID equals the previous one, so the else branch accepts it without a
                    // second prompt.
                    this.SelectedClearinghouseID = _previousClearinghouseID;
                }
            }
            else
            {
                _previousClearinghouseID = this.SelectedClearinghouseID;
            }

            this.ElectronicPayerConnectionEditable(this.SelectedClearinghouseID > 0);
        }

        /// <summary>
        /// Forwards the section's request as this control's SelectClearinghousePayer event, with
        /// null args.
        /// </summary>
        private void General_SelectClearinghousePayer(object sender, EventArgs e)
        {
            if (this.SelectClearinghousePayer != null)
            {
                this.SelectClearinghousePayer(this, null);
            }
        }

        /// <summary>
        /// Passes the current clearinghouse ID so handlers know which clearinghouse's payer
        /// connection to clear.
        /// </summary>
        private void General_ClearClearinghousePayer(object sender, EventArgs e)
        {
            if (this.UnselectClearinghousePayer != null)
            {
                this.UnselectClearinghousePayer(this, new DataEventArgs<int>(this.SelectedClearinghouseID));
            }
        }
        #endregion
    }
}
