/*
 * Provides a tabbed WinForms editor for one patient case. The General, Condition and
 * Authorizations tabs are always present; Attorneys, Workers' Compensation and Log tabs are added
 * or removed by properties and by BindCase. The host first supplies column layouts and DataViews
 * through write properties, and each DataSource setter binds its view at that moment. User actions
 * either edit the bound rows in place (insurance precedence, removals, case dates, referrer and
 * office fields) or raise events so the host can open other editors. The current row of _caseBM is
 * the case being edited and supplies PracticeID and PatientCaseID to everything else, so
 * CaseDataSource must be set before the case-date and insurance work runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Collections;

using Norvavo.Data.Records;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Styling;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// CaseDetailControl
    /// </summary>
    public class CaseDetailControl : TemplateFormControl
    {
        #region Controls

        //view controls
        CaseDetailGeneral _generalView;
        /// <summary>
        /// Child views, each docked into its matching panel by an Init method; the tab strip shows
        /// and hides the panels, never the views themselves.
        /// </summary>
        CaseDetailCondition _conditionView;
        /// <summary>
        /// Generic list/detail views built with their tab title; their Add, Edit and Remove buttons
        /// are wired in InitAuthorizations and InitAttorneys and enabled by EnforceSecurity.
        /// </summary>
        ListDetailControl _authorizationsView;
        ListDetailControl _attorneysView;
        /// <summary>
        /// Shown only while ShowWorkersComp is true, but created and wired in the constructor like
        /// the other views.
        /// </summary>
        CaseWorkersCompDetailGeneral _workersCompView;
                
        //panels
        Panel _generalPanel = new Panel();
        /// <summary>
        /// Panels are created eagerly so the optional tabs can be removed and later re-added with
        /// the same panel instances.
        /// </summary>
        Panel _conditionPanel = new Panel();
        Panel _authorizationsPanel = new Panel();
        /// <summary>
        /// Left empty here; the host fills it through AuditLogPluginPanel, and it is the only panel
        /// that Dispose disposes explicitly.
        /// </summary>
        Panel _logsPanel = new Panel();
        Panel _attorneysPanel = new Panel();
        Panel _workersCompPanel = new Panel();

        #endregion Controls

        #region Class Constants

        /// <summary>
        /// Tab titles; the public ones let a host compare them with the result of GetTabPageTitle
        /// after a SelectTabPage event.
        /// </summary>
        public const string _GENERAL_TAB_ = "General";
        public const string _CONDITION_TAB_ = "Condition";
        public const string _AUTHORIZATIONS_TAB_ = "Authorizations";
        public const string _AUDIT_TAB_ = "Log";
        public const string _ATTORNEYS_TAB_ = "Attorneys";
        public const string _WORKERS_COMPENSATION_TAB_ = "Workers' Compensation";        
        private const string TASK_NAME = "Case Detail";
        /// <summary>
        /// Prompt and validation texts for the case-date entry on the Condition tab, used by
        /// RemoveSelectedCaseDate and ValidateDateEntry.
        /// </summary>
        private const string USER_PROMPT_DELETE_CASE_DATE = "Are you sure you want to remove this date?";
        private const string ERROR_DATE_TYPE_SELECTION = "Please select a Date Type";
        private const string ERROR_START_DATE_MISSING = "Please pick a Start Date";
        private const string ERROR_INVALID_END_DATE = "End Date cannot occur before Start Date. Please pick a different End Date";

        /// <summary>
        /// Column names in the insurance table; policies are ordered by Precedence and matched
        /// across tables by InsurancePolicyID.
        /// </summary>
        private const string _PrecedenceField = "Precedence";
        private const string _InsurancePolicyIDField = "InsurancePolicyID";
        /// <summary>
        /// Keeps rows whose PrecedenceName is null or anything other than N/A;
        /// UpdateInsuranceListDetail adds it to the host's filter unless expired policies are
        /// shown.
        /// </summary>
        private const string _InsuranceActiveRowFilter = "(PrecedenceName <> 'N/A' OR PrecedenceName IS NULL)";
        private const string _InsuranceActiveRowFilterFormat = "{0} and {1}";
        /// <summary>
        /// The {0} placeholder takes a singular noun in the one-row message and a plural in the
        /// many-row message; RemoveInsurancePolicyRelated chooses between them by row count.
        /// </summary>
        private const string _ValidationWarning_OneToBeDeleted = "There is an {0} associated with this insurance policy that will also be deleted.  Would you like to continue?";
        private const string _ValidationWarning_ManyToBeDeleted = "There are {0} associated with this insurance policy that will also be deleted.  Would you like to continue?";
        private const string _ValidationWarning_PolicyToBeDeleted = "This will delete the insurance policy from this case.  Would you like to continue?";
        private const string _ValidationWarning_AuthorizationToBeDeleted = "This will delete the authorization from this case.  Would you like to continue?";
        /// <summary>
        /// Used in place of the plain authorization warning when the encounter lookup in
        /// Event_Authorizations_RemoveClick returns at least one encounter.
        /// </summary>
        private const string _ValidationWarning_AuthorizationDeletedLinkedWithEncounters = "There are one or more encounters associated with this authorization. Deleting this authorization will also remove it from the encounter(s). Would you like to continue?";
        private const string _ValidationWarning_AttorneyToBeDeleted = "This will delete the attorney from this case.  Would you like to continue?";
        private const string _InsurancePolicyNotDeletable = "This insurance policy has been assigned to a claim and is not deletable";

        /// <summary>
        /// A PrecedenceName equal to this value marks a policy that gets no DisplayedPrecedence
        /// number and is hidden by the active-only filter.
        /// </summary>
        private const string _NotAvailableString = "N/A";
        #endregion Class Constants

        #region Class Variables
        /// <summary>
        /// Column layouts handed to the grids only when the matching DataSource setter binds them,
        /// so each must be set before its DataSource.
        /// </summary>
        private XmlElement _patientCaseDateColumns;
        private DataSet _insuranceColumns;
        private DataSet _authorizationsColumns;
        private DataSet _attorneysColumns;
        /// <summary>
        /// When true, SaveCaseDetail only commits pending edits and skips writing the payer and
        /// insurance summary columns.
        /// </summary>
        bool _loadData;
        /// <summary>
        /// The host's own RowFilter, captured when InsuranceDataSource is set;
        /// UpdateInsuranceListDetail always rebuilds the live filter from this copy, so the
        /// active-only clause is added to it once rather than appended again on every refresh.
        /// </summary>
        string _insuranceRowFilter = "";
        #endregion Class Variables

        #region Instance Variables
        /// <summary>
        /// Track which optional tabs are present; the setters compare against them so a tab is
        /// never added or removed twice for the same value.
        /// </summary>
        private bool _ShowWorkersComp;
        private bool _ShowAttorney;

        private bool _disposed;

        private MessagePanel _messagePanel;
        private TabStrip _tabs;
        /// <summary>
        /// Page handles returned by AddTab; RemoveTab needs them, so they are replaced each time a
        /// tab is added again.
        /// </summary>
        private TabStripPage _tabAttorneys;
        private TabStripPage _tabWorkersComp;
        private SaveButton _save;
        private Button _cancel;
        /// <summary>
        /// _caseBM comes from this control's BindingContext for _caseDV; its Current row is the
        /// edited case and is read by PracticeID, PatientCaseID, SaveCaseDetail and the referrer
        /// and office updates.
        /// </summary>
        private DataView _caseDV;
        private CurrencyManager _caseBM;
        private DataView _payerScenariosDV;
        private DataView _statesDV;
        private DataView _patientCaseDateDV;
        private DataView _patientCaseDateTypeDV;
        private DataView _EPSDTCodes;
        /// <summary>
        /// Taken from the insurance list control's BindingManager, so its Position follows the row
        /// selected in that grid; SwapPrecedence and the remove handler depend on this.
        /// </summary>
        private CurrencyManager _insuranceBM;
        private DataView _insuranceDV;
        private CurrencyManager _authorizationsBM;
        private DataView _authorizationsDV;
        private CurrencyManager _attorneysBM;
        private DataView _attorneysDV;
        private DataView _countriesData;
        /// <summary>
        /// Read by BindCase, so setting it to false has effect only if done before CaseDataSource
        /// is assigned.
        /// </summary>
        bool _canAddHTMLPlugin = true;

        #endregion Instance Variables

        #region Events and Delegates

        public event EventHandler Save;
        public event EventHandler Cancel;
        public event EventHandler InsuranceEdit;
        public event EventHandler InsuranceAdd;
        public event EventHandler AuthorizationsEdit;
        public event EventHandler AuthorizationsAdd;
        public event EventHandler AttorneyEdit;
        public event EventHandler AttorneyAdd;
        public event EventHandler ShowReferrerDetail;
        public event EventHandler ShowReferrerSelector;
        public event EventHandler WorkersCompOfficeSelect;
        public event EventHandler ShowWorkersCompOfficeDetail;
        public event EventHandler PayerScenarioChanged;
        public event EventHandler WorkersCompOfficeNameRemove;
        public event EventHandler SelectTabPage;

        #endregion Events and Delegates


        #region Properties
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            // Backed by the message panel's text; RemoveError edits it piece by piece and
            // SetErrorMessage replaces it whole.
            get { return _messagePanel.Message; }
            set { _messagePanel.Message = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display message].
        /// </summary>
        /// <value><c>true</c> if [display message]; otherwise, <c>false</c>.</value>
        public bool DisplayMessage
        {
            get
            {
                return this._messagePanel.Visible;
            }
            set
            {
                this._messagePanel.Visible = value;
            }
        }

        /// <summary>
        /// Write-only layout for the case-dates grid; BindPatientCaseDates copies it into the grid,
        /// so a later change is not seen until the dates are bound again.
        /// </summary>
        public XmlElement PatientCaseDateColumns
        {
            set
            {
                _patientCaseDateColumns = value;
            }
        }

        /// <summary>
        /// Copied into the insurance grid on every BindInsurance, including the rebinding done by
        /// RebindCases.
        /// </summary>
        public DataSet InsuranceColumns
        {
            set
            {
                _insuranceColumns = value;
            }
        }

        public DataSet AuthorizationColumns
        {
            set
            {
                _authorizationsColumns = value;
            }
        }

        public DataSet AttorneysColumns
        {
            set
            {
                _attorneysColumns = value;
            }
        }

        /// <summary>
        /// Assigning a view creates _caseBM and the field bindings for the General, Condition and
        /// Workers' Compensation tabs, and may add the Log tab; the other setters and handlers read
        /// _caseBM.Current afterwards.
        /// </summary>
        public DataView CaseDataSource
        {
            get { return _caseDV; }
            set 
            { 
                _caseDV = value;
                BindCase();
                BindWorkersComp();
            }
        }

        /// <summary>
        /// The date-type list is refreshed here only if the types are already known, and that
        /// refresh reads the current case row, so the order is CaseDataSource, then
        /// PatientCaseDateTypeDataSource, then this.
        /// </summary>
        public DataView PatientCaseDateDataSource
        {
            get { return _patientCaseDateDV; }
            set
            {
                _patientCaseDateDV = value;
                BindPatientCaseDates();
                if (_patientCaseDateTypeDV != null)
                    UpdatePatientCaseDateTypeList();
            }
        }

        /// <summary>
        /// Only stores the view; the type list is built when dates are assigned or after a date is
        /// added or removed.
        /// </summary>
        public DataView PatientCaseDateTypeDataSource
        {
            get { return _patientCaseDateTypeDV; }
            set { _patientCaseDateTypeDV = value; }
        }

        public DataView PayerScenariosDataSource
        {
            get { return _payerScenariosDV; }
            set
            {
                _payerScenariosDV = value;
                BindPayerScenarios();
            }
        }

        public DataView StatesDataSource
        {
            get { return _statesDV; }
            set
            {
                _statesDV = value;
                BindStates();
            }
        }

        /// <summary>
        /// The host's filter is saved before BindInsurance, because BindInsurance, through
        /// UpdateInsuranceListDetail, overwrites the view's RowFilter with the active-only version.
        /// </summary>
        public DataView InsuranceDataSource
        {
            get { return _insuranceDV; }
            set 
            { 
                _insuranceDV = value;
                _insuranceRowFilter = _insuranceDV.RowFilter;
                BindInsurance();
            }
        }

        public DataView AuthorizationsDataSource
        {
            get { return _authorizationsDV; }
            set
            {
                _authorizationsDV = value;
                BindAuthorizations();
            }
        }

        public DataView AttorneysDataSource
        {
            get { return _attorneysDV; }
            set 
            { 
                _attorneysDV = value;
                BindAttorneys();
            }
        }

        public DataView EPSDTCodesDataSource
        {
            get { return _EPSDTCodes; }
            set
            {
                _EPSDTCodes = value;
                BindEPSDTCodes();
            }
        }

        /// <summary>
        /// Expose the binding contexts of the list views so the host can obtain the same currency
        /// managers, and therefore the same selected row, that this control uses.
        /// </summary>
        public BindingContext InsuranceBindingContext
        {
            get { return _generalView.InsuranceListDetail.BindingContext; }
        }

        public BindingContext AuthorizationsBindingContext
        {
            get { return _authorizationsView.BindingContext; }
        }

        public BindingContext AttorneysBindingContext
        {
            get { return _attorneysView.BindingContext; }
        }

        public DataView Countries
        {
            set 
            {    
                _countriesData = value;
                BindCountries();
            }
        }

        public bool LoadData
        {
            get
            {
                return _loadData;
            }

            set
            {
                _loadData = value;
            }
        }

        /// <summary>
        /// Returns the filter as the host supplied it, without the active-only clause this control
        /// adds.
        /// </summary>
        public string OriginalInsuranceFilter
        {
            get
            {
                return _insuranceRowFilter;
            }
        }

        public bool ShowAttorney
        {
            get
            {
                return _ShowAttorney;
            }
            set
            {
                // No change when the value is the same, so a repeated true does not add a second
                // Attorneys tab.
                if (_ShowAttorney != value)
                {
                    _ShowAttorney = value;
                    if (_ShowAttorney)
                    {
                        bool showWorkersComp;
                        // The assignment both captures and tests the current workers' comp state;
                        // when that tab is present it is removed so the Attorneys tab is added
                        // first and Workers' Compensation is added again after it.
                        if (showWorkersComp = ShowWorkersComp)
                            _tabs.RemoveTab(_tabWorkersComp);

                        _tabAttorneys = _tabs.AddTab(_ATTORNEYS_TAB_, _attorneysPanel);

                        if (showWorkersComp)
                            _tabWorkersComp = _tabs.AddTab(_WORKERS_COMPENSATION_TAB_, _workersCompPanel);
                    }
                    else
                        _tabs.RemoveTab(_tabAttorneys);
                }
            }
        }

        public bool ShowWorkersComp
        {
            get
            {
                return _ShowWorkersComp;
            }
            set
            {
                // Adds the Workers' Compensation tab with its panel when turned on and removes the
                // stored page when turned off; equal values do nothing.
                if (value != _ShowWorkersComp)
                {
                    _ShowWorkersComp = value;
                    if (value)
                        _tabWorkersComp = _tabs.AddTab(_WORKERS_COMPENSATION_TAB_, _workersCompPanel);
                    else
                        _tabs.RemoveTab(_tabWorkersComp);
                }
            }
        }

        /// <summary>
        /// Gets the selected payer scenario identifier.
        /// </summary>
        /// <value>The selected payer scenario identifier.</value>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int SelectedPayerScenarioID
        {
            get
            {
                // Returns -1 when the combobox has no selected value; SaveCaseDetail uses -1 to
                // leave the payer scenario columns untouched.
                if (_generalView.PayerScenarioCombobox.SelectedValue != null)                
                    return (int)_generalView.PayerScenarioCombobox.SelectedValue;

                return -1;
            }
        }

        public int SelectedPayerScenarioType
        {
            get
            {
                // Scans PayerScenariosDataSource for the row whose Code equals the selected value
                // and returns its PayerScenarioTypeID; for example, if 7 is selected and the row
                // with Code 7 has type 2, the result is 2. Returns -1 when nothing is selected or
                // no row matches.
                if (_generalView.PayerScenarioCombobox.SelectedValue != null)
                {
                    var selectedPayerScenarioID = (int)_generalView.PayerScenarioCombobox.SelectedValue;
                    for (int i = 0; i < PayerScenariosDataSource.Count; i++)
                    {
                        if ((int) PayerScenariosDataSource[i]["Code"] == selectedPayerScenarioID)
                        {
                            return (int) PayerScenariosDataSource[i]["PayerScenarioTypeID"];
                        }
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Setting to false prevents the audit log tab from being added.
        /// </summary>
        public bool CanAddHTMLPlugin
        {
            set { _canAddHTMLPlugin = value; }
        }

        /// <summary>
        /// Gets the panel containing Audit Log plugin.
        /// </summary>
        /// <value>The audit log panel.</value>
        public Panel AuditLogPluginPanel
        {
            get { return _logsPanel; }
        }

        /// <summary>
        /// -1 when the case manager has no current row; otherwise the PracticeID column of the
        /// edited case.
        /// </summary>
        private int PracticeID
        {
            get
            {
                var v = _caseBM.Current as DataRowView;
                return
                    v != null ?
                        (int) v["PracticeID"] :
                        -1;
            }
        }

        /// <summary>
        /// -1 without a current row; BindCase adds the Log tab only when this is greater than zero.
        /// </summary>
        private int PatientCaseID
        {
            get
            {
                var v = _caseBM.Current as DataRowView;
                return
                    v != null ?
                        (int) v["PatientCaseID"] :
                        -1;
            }
        }

        private bool ShowInactiveInsurancePolicies
        {
            // Reads the checkbox that is bound to the case's ShowExpiredInsurancePolicies column;
            // UpdateInsuranceListDetail uses it to decide whether inactive policies are filtered
            // out.
            get { return _generalView.ShowExpiredInsurancePolicies.Checked; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CaseDetailControl"/> class.
        /// </summary>
        public CaseDetailControl()
        {
            //Define main padding
            this.MainDockPadding.Top = 10;
            this.MainDockPadding.Left = 5;
            this.MainDockPadding.Right = 5;

            // The views must exist before the Init calls at the end of the constructor, which wire
            // handlers onto their child controls.
            _generalView = new CaseDetailGeneral();
            _conditionView = new CaseDetailCondition();
            _authorizationsView = new ListDetailControl(Windows.Tasks.Practice.Patients.Controls.CaseDetailControl._AUTHORIZATIONS_TAB_);
            _attorneysView = new ListDetailControl(CaseDetailControl._ATTORNEYS_TAB_);
            _workersCompView = new CaseWorkersCompDetailGeneral();

            // Hidden until errors are shown; AddDateButton_Click and RemoveError switch its
            // visibility.
            this._messagePanel = new MessagePanel();
            this._messagePanel.Visible = false;
            this._messagePanel.Dock = DockStyle.Top;
            AddControl(this._messagePanel);

            this._save = new SaveButton();
            this._save.Text = "Save";
            this._save.Click += new EventHandler(this.Save_Click);

            this._cancel = new Button();
            this._cancel.Text = "Cancel";
            this._cancel.Click += new EventHandler(this.Cancel_Click);

            AddButton(_save);
            AddButton(_cancel);
            
            // Only the three fixed tabs are added here; Attorneys, Workers' Compensation and Log
            // come later from ShowAttorney, ShowWorkersComp and BindCase.
            this._tabs = new TabStrip();
            this._tabs.AddTab(CaseDetailControl._GENERAL_TAB_, _generalPanel); 
            this._tabs.AddTab(Windows.Tasks.Practice.Patients.Controls.CaseDetailControl._CONDITION_TAB_, _conditionPanel);
            this._tabs.AddTab(Windows.Tasks.Practice.Patients.Controls.CaseDetailControl._AUTHORIZATIONS_TAB_, _authorizationsPanel);

            //these parts fill out the boundaries of the main content area
            this._tabs.Location = new System.Drawing.Point(100, 100);
            this._tabs.Width = 400;
            this._tabs.Dock = DockStyle.Fill;

            // Tab changes are forwarded as the SelectTabPage event; the handler can call
            // GetTabPageTitle to learn which tab is now selected.
            _tabs.SelectionChanged += new EventHandler(Event_SelectTabPage);
            AddControl(this._tabs);

            // Later changes to this control's BindingContext are pushed to all child views by
            // CaseDetailControl_BindingContextChanged.
            this.BindingContextChanged += new EventHandler(CaseDetailControl_BindingContextChanged);
            InitGeneral();
            InitCondition();
            InitInsurance();
            InitAuthorizations();
            InitAttorneys();
            InitWorkersComp();
        }

        public void RemoveError(string ErrorText)
        {
            // Only the first match is removed, and the search uses the trimmed text while the
            // removal length is the untrimmed length. For example, with a message of "A\nB",
            // RemoveError("B") leaves "A\n", which is not empty after Trim, so the panel stays
            // visible.
            int position = this.ErrorMessage.IndexOf(ErrorText.Trim());
            
            if (position >= 0)
                this.ErrorMessage = this.ErrorMessage.Remove(position, ErrorText.Length);

            this.DisplayMessage = this.ErrorMessage.Trim().Length == 0 ? false : true;
        }

        /// <summary>
        /// Case detail control_ binding context changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void CaseDetailControl_BindingContextChanged(object sender, EventArgs e)
        {
            // Gives every child view the same context so that bindings made through AddBinding and
            // the currency managers taken from this.BindingContext refer to the same position per
            // list.
            _generalView.BindingContext = this.BindingContext;
            _conditionView.BindingContext = this.BindingContext;
            _generalView.InsuranceListDetail.BindingContext = BindingContext;
            _authorizationsView.BindingContext = BindingContext;
            _attorneysView.BindingContext = BindingContext;
            _workersCompView.BindingContext = this.BindingContext;
        }

        #endregion Constructors

        #region Initialization
        /// <summary>
        /// Connects the referrer field (double-click opens detail, delete clears it), the referrer
        /// button, the expired-policy checkbox and the payer scenario combobox to handlers in this
        /// class.
        /// </summary>
        private void InitGeneral()
        {
            _generalView.BindingContext = this.BindingContext;
            _generalView.Dock = DockStyle.Fill;
            this._generalPanel.Controls.Add(this._generalView);
            this._generalView.Referring.DoubleClicked += General_ReferrerDetail;
            this._generalView.ReferringProvider.Click += General_ReferrerSelector;
            this._generalView.Referring.DeleteEvent += General_ReferrerRemove;            
            this._generalView.ShowExpiredInsurancePolicies.CheckedChanged += General_ShowExpiredInsurancePoliciesCheckedChanged;
            _generalView.PayerScenarioCombobox.SelectedValueChanged += General_PayerScenarioChanged;
            
        }

        /// <summary>
        /// Both date pickers start empty and Add Date starts disabled;
        /// CaseDateTypeList_SelectedIndexChanged and StartDatePicker_Validated enable it once a
        /// type and a start date are chosen.
        /// </summary>
        private void InitCondition()
        {
            _conditionView.BindingContext = this.BindingContext;
            _conditionView.Dock = DockStyle.Fill;
            _conditionPanel.Controls.Add(_conditionView);

            _conditionView.StartDatePicker.ObjectValue = null;
            _conditionView.EndDatePicker.ObjectValue = null;

            _conditionView.AddDateButton.Enabled = false;
            _conditionView.AddDateButton.Click += new EventHandler(AddDateButton_Click);
            _conditionView.CaseDateTypeList.SelectedIndexChanged += new EventHandler(CaseDateTypeList_SelectedIndexChanged);
            _conditionView.StartDatePicker.Validated += new EventHandler(StartDatePicker_Validated);
            _conditionView.CaseDatesGrid.DeleteKeyDown += new EventHandler(CaseDatesGrid_DeleteKeyDown);
            _conditionView.CaseDatesGrid.GotFocus += new EventHandler(CaseDatesGrid_GotFocus);
            //handler to create delete context menu for the case dates grid
            _conditionView.CaseDatesGridMenu.Popup += CaseDatesGridMenu_Popup;
        }

        /// <summary>
        /// The insurance list is part of the General view, so no panel is added here; only its
        /// context and its five buttons are wired.
        /// </summary>
        private void InitInsurance()
        {
            _generalView.InsuranceListDetail.BindingContext = this.BindingContext;

            _generalView.InsuranceListDetail.MoveUp.Click += Event_Insurance_MoveUpClick;
            _generalView.InsuranceListDetail.MoveDown.Click += Event_Insurance_MoveDownClick;
            _generalView.InsuranceListDetail.Add.Click += Event_Insurance_AddClick;
            _generalView.InsuranceListDetail.Edit.Click += Event_Insurance_EditClick;
            _generalView.InsuranceListDetail.Remove.Click += Event_Insurance_RemoveClick;
        }

        private void InitAuthorizations()
        {
            _authorizationsView.BindingContext = this.BindingContext;
            _authorizationsView.Dock = DockStyle.Fill;
            _authorizationsPanel.Controls.Add(_authorizationsView);

            _authorizationsView.Add.Click += Event_Authorizations_AddClick;
            _authorizationsView.Edit.Click += Event_Authorizations_EditClick;
            _authorizationsView.Remove.Click += Event_Authorizations_RemoveClick;
        }

        private void InitAttorneys()
        {
            _attorneysView.BindingContext = this.BindingContext;
            _attorneysView.Dock = DockStyle.Fill;
            _attorneysPanel.Controls.Add(_attorneysView);

            _attorneysView.Add.Click += Event_Attorney_AddClick;
            _attorneysView.Edit.Click += Event_Attorney_EditClick;
            _attorneysView.Remove.Click += Event_Attorney_RemoveClick;
        }

        /// <summary>
        /// Office selection, removal and double-click are not handled here; each is forwarded to
        /// the host as an event.
        /// </summary>
        private void InitWorkersComp()
        {
            _workersCompView.BindingContext = this.BindingContext;
            _workersCompView.Dock = DockStyle.Fill;
            _workersCompPanel.Controls.Add(_workersCompView);

            _workersCompView.OfficeNameBtn.Click += OfficeNameBtn_Click;
            _workersCompView.OfficeName.DeleteEvent += OfficeName_DeleteEvent;
            _workersCompView.OfficeName.DoubleClicked += OfficeName_DoubleClicked;
        }

        /// <summary>
        /// Enforces permissions
        /// </summary>
        protected override void EnforceSecurity()
        {
            // enforce read-only mode
            if (this.Editing)
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseEdit);
            else
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseAdd);

            // Save follows the read-only state, which depends on whether an existing case is being
            // edited or a new one added.
            _save.Enabled = !ReadOnly;
            
            // The list buttons follow separate Add, Read and Delete permissions, whatever the
            // read-only state; Edit needs only Read permission.
            _generalView.InsuranceListDetail.Add.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseAdd);
            _generalView.InsuranceListDetail.Edit.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseRead);
            _generalView.InsuranceListDetail.Remove.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseDelete);

            _authorizationsView.Add.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseAdd);
            _authorizationsView.Edit.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseRead);
            _authorizationsView.Remove.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseDelete);

            _attorneysView.Add.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseAdd);
            _attorneysView.Edit.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseRead);
            _attorneysView.Remove.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseDelete);

            // Base enforcement runs after this control's own settings.
            base.EnforceSecurity();
        }
        #endregion Initialization


        public DataView RebindCases()
        {
            // Builds a new view over the same table with the current RowFilter, Sort and
            // RowStateFilter and binds it again; it returns the new view so the host can replace
            // its reference, or null if no insurance view was ever set.
            if (_insuranceDV != null)
            {
                // Existing bindings on the list control are cleared before it receives the new
                // data source.
                _generalView.InsuranceListDetail.DataBindings.Clear();

                _insuranceDV = new DataView(_insuranceDV.Table, _insuranceDV.RowFilter, _insuranceDV.Sort, _insuranceDV.RowStateFilter);
                BindInsurance();
            }

            return _insuranceDV;
        }

        #region Data Binding Support

        private void BindCountries()
        { 
            if(_countriesData != null)
            {
            }
        }

        private void BindCase()
        {
            // The cast assumes the context returns a CurrencyManager for a DataView; PatientCaseID
            // below reads its Current row.
            _caseBM = (CurrencyManager)this.BindingContext[_caseDV];

            //Create audit tab if case exists for patient
            if (PatientCaseID > 0 && _canAddHTMLPlugin && SystemSettingsController.HasPermission(SecurityPermission.PatientsAdminAccessCaseRead))
            {
                // The Log tab is added only for a case with a positive PatientCaseID, when
                // CanAddHTMLPlugin was left true, and with case read permission.
                _tabs.AddTab(_AUDIT_TAB_, _logsPanel);
            }

            //General Tab
            AddBinding(_generalView.NameTextbox, "Text", _caseDV, "Name");
            AddBinding(_generalView.DescriptionTextbox, "Text", _caseDV, "Notes");
            AddBinding(_generalView.Referring, "Text", _caseDV, "ReferringPhysicianDisplayName");
            AddBinding(_generalView.ActiveCheckbox, "Checked", _caseDV, "Active");
            // SelectedValue is matched against the Code column set up in BindPayerScenarios;
            // SaveCaseDetail also copies the selected ID and text into the row.
            AddBinding(_generalView.PayerScenarioCombobox, "SelectedValue", _caseDV, "PayerScenarioID");
            AddBinding(_generalView.ShowExpiredInsurancePolicies, "Checked", _caseDV, "ShowExpiredInsurancePolicies");
            AddBinding(_generalView.cbStatementActive, "Checked", _caseDV, "StatementActive");
            //Condition Tab
            AddBinding(_conditionView.EmploymentAccident, "Checked", _caseDV, "EmploymentRelatedFlag");
            AddBinding(_conditionView.State, "SelectedValue", _caseDV, "AutoAccidentRelatedState");
            // The State combobox's Enabled property follows AutoAccidentRelatedFlag, the same
            // column the AutoAccident checkbox edits.
            AddBinding(_conditionView.State, "Enabled", _caseDV, "AutoAccidentRelatedFlag");
            AddBinding(_conditionView.AutoAccident, "Checked", _caseDV, "AutoAccidentRelatedFlag");
            AddBinding(_conditionView.OtherAccident, "Checked", _caseDV, "OtherAccidentRelatedFlag");
            AddBinding(_conditionView.AbuseRelated, "Checked", _caseDV, "AbuseRelatedFlag");
            AddBinding(_conditionView.HomeBound, "Checked", _caseDV, "HomeboundRelatedFlag");
            AddBinding(_conditionView.Pregnancy, "Checked", _caseDV, "PregnancyRelatedFlag");
            AddBinding(_conditionView.EPSDT, "Checked", _caseDV, "EPSDTflag");
            AddBinding(_conditionView.edtEPSDTCode, "SelectedValue", _caseDV, "EPSDTCodeID");
            AddBinding(_conditionView.FamilyPlanning, "Checked", _caseDV, "FamilyPlanningFlag");
            AddBinding(_conditionView.EmergencyIndicator, "Checked", _caseDV, "EmergencyRelated");
        }

        private void BindPayerScenarios()
        {
            _generalView.PayerScenarioCombobox.DataSource = _payerScenariosDV;
            _generalView.PayerScenarioCombobox.DisplayMember = "Description";
            // Code is the value member, and SelectedPayerScenarioType matches against that same
            // column.
            _generalView.PayerScenarioCombobox.ValueMember = "Code";
        }

        private void BindStates()
        {
            _conditionView.State.DataSource = _statesDV;
            _conditionView.State.DisplayMember = "LongName";
            _conditionView.State.ValueMember = "Code";
        }

        private void BindPatientCaseDates()
        {
            // Columns are assigned before the data source so the grid has its layout when the rows
            // arrive.
            _conditionView.CaseDatesGrid.Columns = _patientCaseDateColumns;
            _conditionView.CaseDatesGrid.DataSource = _patientCaseDateDV;
        }

        private void BindInsurance()
        {
            // Sorting by Precedence before binding makes the grid order, and therefore the row
            // positions SwapPrecedence uses, follow precedence.
            _insuranceDV.Sort = _PrecedenceField;

            _generalView.InsuranceListDetail.DataSource = _insuranceDV;
            _generalView.InsuranceListDetail.Grid.Columns = _insuranceColumns;
            // The manager is read from the list control after its DataSource is set, so it tracks
            // the newly bound view.
            _insuranceBM = _generalView.InsuranceListDetail.BindingManager;
            _insuranceBM.Refresh();
            // Renumbers DisplayedPrecedence and applies the active-only filter as part of every
            // bind.
            UpdateInsuranceListDetail();
        }

        private void BindEPSDTCodes()
        {
            _conditionView.edtEPSDTCode.DataSource = _EPSDTCodes;
            _conditionView.edtEPSDTCode.DisplayMember = "Description";
            _conditionView.edtEPSDTCode.ValueMember = "EPSDTCodeID";
            // The EPSDT code combobox starts disabled whatever the EPSDT flag is.
            _conditionView.edtEPSDTCode.Enabled = false;
        }

        private void BindAuthorizations()
        {
            // Authorizations and attorneys bind the same way: data source, grid columns, then the
            // manager is taken and refreshed and the view's buttons are updated.
            _authorizationsView.DataSource = _authorizationsDV;
            _authorizationsView.Grid.Columns = _authorizationsColumns;
            _authorizationsBM = _authorizationsView.BindingManager;
            _authorizationsBM.Refresh();
            _authorizationsView.UpdateUI();
        }

        private void BindAttorneys()
        {
            _attorneysView.DataSource = _attorneysDV;
            _attorneysView.Grid.Columns = _attorneysColumns;
            _attorneysBM = _attorneysView.BindingManager;
            _attorneysBM.Refresh();
            _attorneysView.UpdateUI();
        }

        private void BindWorkersComp()
        {
            // Called right after BindCase from the CaseDataSource setter, so these bindings use
            // the same case view.
            AddBinding(_workersCompView.OfficeName, "Text", _caseDV, "WorkersCompOfficeName");
            AddBinding(_workersCompView.CaseNumber, "Text", _caseDV, "CaseNumber");
        }
       
        private void ClearBindings()
        {
            // Only these two checkbox bindings are removed, and only on Cancel, before the Cancel
            // event reaches the host.
            _generalView.ActiveCheckbox.DataBindings.Clear();
            _generalView.ShowExpiredInsurancePolicies.DataBindings.Clear();
        }
        #endregion Data Binding Support

        #region Data, Validation and Save Support

        /// <summary>
        /// Saves the case detail.
        /// </summary>
        public void SaveCaseDetail()
        {
            if (LoadData) //Dont do anything if the Dataentity save is invoked when the case detail is loaded.
            {
                // Commits pending edits on the case, insurance, authorization and attorney
                // managers; all four must already be bound.
                _caseBM.EndCurrentEdit();
                _insuranceBM.EndCurrentEdit();
                _authorizationsBM.EndCurrentEdit();
                _attorneysBM.EndCurrentEdit();
                return;
            }

            // The payer scenario and the two insurance name columns are written to this row so it
            // carries the current choices.
            var currentRow = _caseBM.Current as DataRowView;

            // Payer scenario id and name            
            if (SelectedPayerScenarioID != -1)
            {
                // The name stored is the combobox's display text, which comes from the Description
                // column.
                currentRow["PayerScenarioID"] = this.SelectedPayerScenarioID;
                currentRow["PayerScenarioName"] = _generalView.PayerScenarioCombobox.Text;
            }
            // Table.Select ignores the view's RowFilter, so hidden expired policies are still
            // considered; N/A rows are excluded and the rest are ordered by Precedence. For
            // example, policies A (1), B (2, N/A) and C (3) give A as primary and C as secondary.
            DataRow[] insuranceRows = _insuranceDV.Table.Select("PatientCaseID = " + PatientCaseID.ToString() + " AND (PrecedenceName <> 'N/A' OR PrecedenceName IS NULL)", "Precedence");
            if (insuranceRows.Length > 0)
                currentRow["PrimaryInsuranceName"] = insuranceRows[0]["PlanName"];
            else
                currentRow["PrimaryInsuranceName"] = "";

            if (insuranceRows.Length > 1)
                currentRow["SecondaryInsuranceName"] = insuranceRows[1]["PlanName"];
            else
                currentRow["SecondaryInsuranceName"] = "";

        }

        private void Save_Click(object sender, EventArgs e)
        {
            // Raised with null event args; this handler runs no validation before the host
            // receives it.
            if (Save != null)
                Save(this, null);
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            ClearBindings();
            if (Cancel != null)
                Cancel(this, null);
        }

        public void UpdateReferrer(DataRowView newReferrer)
        {
            DataRowView currentRow = null;
            // The display column is added as a computed expression column when the referrer's
            // table lacks it, so the name can be read below.
            if (!newReferrer.DataView.Table.Columns.Contains("DisplayDoctorName"))
                newReferrer.DataView.Table.Columns.Add("DisplayDoctorName", typeof(string), DataHelper.DoctorNameExpression);
            
            // A current row is taken only when the case manager has rows and a valid position.
            if (_caseBM.Count > 0 && _caseBM.Position >=0)
            {
                currentRow = _caseBM.Current as DataRowView;
            }

            // When the referrer matches the one already stored, only the display name is
            // refreshed; otherwise both the ID and the name are written. In both branches EndEdit
            // commits the row and Refresh updates the bound controls.
            if (currentRow != null && currentRow["ReferringPhysicianID"] == newReferrer["DoctorID"])
            {
                currentRow["ReferringPhysicianDisplayName"] = newReferrer["DisplayDoctorName"];
                currentRow.EndEdit();
                _caseBM.Refresh();
            }
            else
            {            
                currentRow["ReferringPhysicianID"] = newReferrer["DoctorID"];
                currentRow["ReferringPhysicianDisplayName"] = newReferrer["DisplayDoctorName"];
                currentRow.EndEdit();

                _caseBM.Refresh();
            }

        }

        private void General_ReferrerRemove(object sender, EventArgs e)
        {
            // Clears the referrer by setting the ID to DBNull and the display name to empty;
            // nothing changes without a current case row.
            DataRowView currentRow = null;

            if (_caseBM.Count > 0 && _caseBM.Position >= 0)
                currentRow = _caseBM.Current as DataRowView;

            if (currentRow != null)
            {
                currentRow["ReferringPhysicianID"] = DBNull.Value;
                currentRow["ReferringPhysicianDisplayName"] = "";
                currentRow.EndEdit();

                _caseBM.Refresh();
            }
        }

        public void UpdateInsuranceListDetail()
        {
            // A separate view over the whole table is used for numbering, so the filter set on the
            // bound view does not hide rows from it.
            var dv = new DataView(_insuranceDV.Table);

            //Re-sort the policies each time, as readonly control cannot react to REL changes (sort order).
            dv.RowFilter = _insuranceRowFilter;
            dv.Sort = _PrecedenceField;

            // Numbers the non-N/A policies 1, 2, 3 in precedence order; for precedences 1, 2 (N/A)
            // and 3, the displayed values are 1, unchanged and 2.
            int newDisplayedPrecedence = 1;
            foreach (DataRowView row in dv)
            {
                if (row["PrecedenceName"].ToString() != _NotAvailableString)
                {
                    row["DisplayedPrecedence"] = newDisplayedPrecedence;
                    row.EndEdit();
                    newDisplayedPrecedence++;
                }
            }

            // Shown expired policies use the host's filter alone. With no host filter, only the
            // active clause is used. Otherwise the two are joined: a host filter of "PatientCaseID
            // = 5" becomes "PatientCaseID = 5 and (PrecedenceName <> 'N/A' OR PrecedenceName IS
            // NULL)".
            if (this.ShowInactiveInsurancePolicies)
            {
                _insuranceDV.RowFilter = _insuranceRowFilter;
            }
            else if("" == _insuranceRowFilter)
            {
                _insuranceDV.RowFilter = _InsuranceActiveRowFilter;
            }
            else
            {
                _insuranceDV.RowFilter = string.Format(_InsuranceActiveRowFilterFormat,
                    _insuranceRowFilter,
                    _InsuranceActiveRowFilter);
            }
            _generalView.InsuranceListDetail.UpdateUI();
        }

        /// <summary>
        /// Removes all authorizations linked to the insurancePolicyID that is passed in.
        /// </summary>
        /// <param name="insurancePolicyID">Identifier for insurance policy</param>
        /// <param name="confirm">True if the user should be prompted, otherwise false</param>
        /// <returns>true if removal should continue, otherwise false if it should be aborted</returns>
        public bool RemoveAuthorizations(int insurancePolicyID, bool confirm)
        {
            // Authorization rows are matched by InsurancePolicyID across the whole authorization
            // table, not only the rows the view shows.
            return RemoveInsurancePolicyRelated(_authorizationsDV, insurancePolicyID,
                confirm,
                string.Format(_ValidationWarning_OneToBeDeleted, "authorization"),
                string.Format(_ValidationWarning_ManyToBeDeleted, "authorizations"));
        }

        /// <summary>
        /// Removes all attorneys linked to the insurancePolicyID that is passed in.
        /// </summary>
        /// <param name="insurancePolicyID">Identifier for insurance policy</param>
        /// <param name="confirm">True if the user should be prompted, otherwise false</param>
        /// <returns>true if removal should continue, otherwise false if it should be aborted</returns>
        public bool RemoveAttorneys(int insurancePolicyID, bool confirm)
        {
            return RemoveInsurancePolicyRelated(_attorneysDV, insurancePolicyID,
                confirm,
                string.Format(_ValidationWarning_OneToBeDeleted, "attorney"),
                string.Format(_ValidationWarning_ManyToBeDeleted, "attorneys"));
        }
        #endregion Data, Validation and Save Support

        #region Event Handlers
        private void General_ShowExpiredInsurancePoliciesCheckedChanged(object sender, EventArgs e)
        {
            // Toggling the checkbox rebuilds the insurance view, which reapplies the filter with
            // or without the active-only clause.
            RebindCases();
        }

        private void Event_Insurance_MoveUpClick(object sender, EventArgs e)
        {                    
            // Both move handlers act only when a policy is selected; SwapPrecedence receives -1 to
            // move the policy up and +1 to move it down.
            DataRowView record = this._insuranceBM.Current as DataRowView;
            if (record != null)
            {
                SwapPrecedence(-1, _insuranceDV, _insuranceBM);
            }
        }

        private void Event_Insurance_MoveDownClick(object sender, EventArgs e)
        {
            DataRowView record = this._insuranceBM.Current as DataRowView;
            if (record != null)
                SwapPrecedence(1, _insuranceDV, _insuranceBM);
        }

        private void Event_Insurance_AddClick(object sender, EventArgs e)
        {
            if (InsuranceAdd != null)
                InsuranceAdd(this, null);
        }

        private void Event_Insurance_EditClick(object sender, EventArgs e)
        {
            if (InsuranceEdit != null)
                InsuranceEdit(this, null);
        }

        private void Event_Insurance_RemoveClick(object sender, EventArgs e)
        {
            // Removal is checked and confirmed step by step: a non-deletable policy only shows a
            // message; then the user confirms the policy, then any linked authorizations and
            // attorneys. Answering No at any prompt stops the remaining steps.
            if (0 <= _insuranceBM.Position)
            {                
                DataRowView record = _insuranceBM.Current as DataRowView;
                if (record != null)
                {
                    if (!(bool)record["Deletable"])
                    {
                        MessageBox.Show(_InsurancePolicyNotDeletable, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
                        return;
                    }
                    if (!Confirm(_ValidationWarning_PolicyToBeDeleted))
                        return;

                    if (!RemoveAuthorizations((int)record[_InsurancePolicyIDField], true))
                        return;

                    if (!RemoveAttorneys((int)record[_InsurancePolicyIDField], true))
                        return;

                    // Read before Delete, because a deleted row's current values can no longer be
                    // read.
                    int removedPrecedence = (int)record[_PrecedenceField];

                    // If the policy's case is marked as synced with EHR, the flag is moved so that
                    // only the case with the lowest PatientCaseID keeps it; for example, with
                    // cases 12 and 15, case 12 becomes true and 15 false.
                    DataRow[] patientCaseRows =
                            _caseDV.Table.Select("PatientCaseID = '"+record["PatientCaseID"]+"'", "", DataViewRowState.CurrentRows);
                    if (patientCaseRows.Length > 0 && !System.Convert.IsDBNull(patientCaseRows[0]["IsSyncedWithEHR"]) && System.Convert.ToBoolean(patientCaseRows[0]["IsSyncedWithEHR"]))
                    {
                        patientCaseRows = _caseDV.Table.Select("PatientCaseID = MIN(PatientCaseID)");
                        if (patientCaseRows.Length > 0)
                        {
                            int id = System.Convert.ToInt32(patientCaseRows[0]["PatientCaseID"]);
                            foreach (DataRow dr in _caseDV.Table.Rows)
                            {
                                if (System.Convert.ToInt32(dr["PatientCaseID"]) == id)
                                {
                                    dr["IsSyncedWithEHR"] = true;
                                }
                                else
                                {
                                    dr["IsSyncedWithEHR"] = false;
                                }
                            }
                            
                        }
                    }
                        
                    record.Delete();

                    

                    //Re-order the precedences           
                    DataRow[] rows = _insuranceDV.Table.Select(string.Format("{0} > {1}", _PrecedenceField, removedPrecedence));

                    foreach (DataRow row in rows)
                    {
                        row[_PrecedenceField] = (int)row[_PrecedenceField] - 1;
                        row.EndEdit();
                    }

                    // Refresh and then UpdateInsuranceListDetail redraw the list and renumber
                    // DisplayedPrecedence after the precedence change.
                    _insuranceBM.Refresh();

                    UpdateInsuranceListDetail();
                }
            }
        }

        private void Event_Authorizations_AddClick(object sender, EventArgs e)
        {
            if (AuthorizationsAdd != null)
                AuthorizationsAdd(this, null);
        }

        private void Event_Authorizations_EditClick(object sender, EventArgs e)
        {
            if (AuthorizationsEdit != null)
                AuthorizationsEdit(this, null);
        }

        private void Event_Authorizations_RemoveClick(object sender, EventArgs e)
        {
            DataRowView record = _authorizationsBM.Current as DataRowView;
            if (record != null)
            {
                string warningMessage = _ValidationWarning_AuthorizationToBeDeleted;
                // Asks the encounter broker for encounters of this practice that reference the
                // authorization ID; if the call succeeds and returns rows, the stronger warning
                // about encounters is shown.
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
                var criteria = new SearchCriteria();
                criteria.QueryDomain = "InsurancePolicyAuthorizationID"; 
                criteria.Query = record["InsurancePolicyAuthorizationID"].ToString();            
                var serviceResponse = encounterBroker.GetEncounterSummary(PracticeID, EncounterStatus.NoResponse, criteria,null, null);
                if (serviceResponse.Success && serviceResponse.Data.Tables[0].Rows.Count > 0)
                {
                    warningMessage = _ValidationWarning_AuthorizationDeletedLinkedWithEncounters;
                }

                if (!Confirm(warningMessage))
                    return;

                // Only the row is marked deleted here; the change reaches storage only when the
                // host saves.
                record.Delete();
            }
            // Refreshes the view's buttons even when nothing was selected; answering No returns
            // before this.
            this._authorizationsView.UpdateUI();
        }

        private void Event_Attorney_AddClick(object sender, EventArgs e)
        {
            if (AttorneyAdd != null)
                AttorneyAdd(this, null);
        }

        private void Event_Attorney_EditClick(object sender, EventArgs e)
        {
            if (AttorneyEdit != null)
                AttorneyEdit(this, null);
        }

        private void Event_Attorney_RemoveClick(object sender, EventArgs e)
        {
            DataRowView record = _attorneysBM.Current as DataRowView;
            if (record != null)
            {
                // Attorneys are removed after a single generic confirmation, with no lookup for
                // linked records.
                if (!Confirm(_ValidationWarning_AttorneyToBeDeleted))
                    return;

                record.Delete();                
            }
            this._attorneysView.UpdateUI();
        }

        private void General_ReferrerDetail(object sender, EventArgs e)
        {
            if (ShowReferrerDetail != null)
                ShowReferrerDetail(this, null);
        }

        private void General_ReferrerSelector(object sender, EventArgs e)
        {
            if (ShowReferrerSelector != null)
                ShowReferrerSelector(this, null);
        }        

        private void General_PayerScenarioChanged(object sender, EventArgs e)
        {
            if (PayerScenarioChanged != null)
                PayerScenarioChanged(this, null);
        }
        #endregion Event Handlers

        #region Helper Methods

        private void SwapPrecedence(int addIndex, DataView data, CurrencyManager bm)
        {
            // nextRow is a position in the sorted, filtered view, and the two rows' precedences
            // are swapped. For example, moving up from position 1 (precedence 2) to position 0
            // (precedence 1) gives the selected policy 1 and the other policy 2.
            int nextRow = bm.Position + addIndex;
            DataRowView currrentRecord = bm.Current as DataRowView; //insurance detail selected index
            DataRowView nextRecord = data[nextRow];

            int currentPrecedence = System.Convert.ToInt32(currrentRecord[_PrecedenceField]);
            int nextPrecedence = System.Convert.ToInt32(nextRecord[_PrecedenceField]);
            int currentPolicyId = System.Convert.ToInt32(currrentRecord[_InsurancePolicyIDField]);
            int nextPolicyId = System.Convert.ToInt32(nextRecord[_InsurancePolicyIDField]);
            // Binding is suspended while both rows are written, and the rows are found by
            // InsurancePolicyID in the table rather than through the view positions.
            bm.SuspendBinding();
            DataRow[] rows = data.Table.Select("InsurancePolicyID = " + nextPolicyId.ToString());
            if (rows.Length > 0)
                rows[0][_PrecedenceField] = currentPrecedence;

            rows = data.Table.Select("InsurancePolicyID = " + currentPolicyId.ToString());
            if (rows.Length > 0)
                rows[0][_PrecedenceField] = nextPrecedence;
            bm.ResumeBinding();
            // The resort puts the moved policy at nextRow, so setting Position afterwards keeps it
            // selected.
            UpdateInsuranceListDetail(); //this does a resort
            bm.Position = nextRow;
        }

        private bool Confirm(string prompt)
        {
            // The dialog title is the active form's text, or the application name when no form is
            // active; only Yes returns true.
            DialogResult confirm = MessageBox.Show(prompt, Form.ActiveForm != null? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo);
            if (DialogResult.Yes == confirm)
                return true;
            else
                return false;
        }

        private bool RemoveInsurancePolicyRelated(DataView data, int insurancePolicyId, bool confirm, string warningOneRecord, string warningManyRecords)
        {
            // Prompts only when confirm is true and at least one row exists, using the one-row or
            // many-row text by count. No returns false with nothing deleted; otherwise all
            // matching rows are deleted and the result is true, including when no rows match.
            DataRow[] rows = data.Table.Select("InsurancePolicyID = " + insurancePolicyId.ToString());
            if (confirm)
            {
                if (rows.Length == 1)
                {
                    if (!Confirm(warningOneRecord))
                        return false;
                }
                else if (rows.Length > 1)
                {
                    if (!Confirm(warningManyRecords))
                        return false;
                }
            }
            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {
                    row.Delete();
                }
            }
            return true;
        }

        private void UpdatePatientCaseDateTypeList()
        {
            // The current case row is required here, because its PatientCaseID filters the
            // existing dates.
            var parentRow = _caseBM.Current as DataRowView;

            //Create DataView from PatientCaseDateDV
            var casedates = new DataView(_patientCaseDateDV.Table);

            //Clear items from list
            _conditionView.CaseDateTypeList.Items.Clear();
            //Add blank item first
            _conditionView.CaseDateTypeList.Items.Add("");

            // Rebuilds the list with a blank first item. Types that allow multiple dates are
            // always listed; a single-date type is listed only while the current case has no date
            // row of that type. Deleted rows drop out of the default view, so removing a date
            // brings its type back.
            foreach (DataRowView row in _patientCaseDateTypeDV)
            {
                //If AllowMultipleDates is true, add row to the list
                if (System.Convert.ToBoolean(row["AllowMultipleDates"]))
                {
                    _conditionView.CaseDateTypeList.Items.Add(System.Convert.ToString(row["Name"]));
                }
                else  //If AllowMultipleDates is false...
                {
                    //Ensure that the patient case date type is not already set for the parent case
                    casedates.RowFilter = "PatientCaseID = " + System.Convert.ToString(parentRow["PatientCaseID"])
                        + " AND PatientCaseDateTypeID = " + System.Convert.ToString(row["PatientCaseDateTypeID"]);

                    if (casedates.Count < 1)
                        _conditionView.CaseDateTypeList.Items.Add(System.Convert.ToString(row["Name"]));
                }
            }
        }

        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes so a name can sit inside a quoted filter literal, for example
            // O'Brien becomes O''Brien; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        private int GetPatientCaseDateTypeIDByName(string typeName)
        {
            // Looks the type up by display name in the whole type table; the first match's ID is
            // returned.
            var patientCaseDateTypesFiltered = new DataView(_patientCaseDateTypeDV.Table)
                                                {RowFilter = "Name = '" + EscapeFilterValue(typeName) + "'"};
            if (patientCaseDateTypesFiltered.Count > 0)
                return System.Convert.ToInt32(patientCaseDateTypesFiltered[0]["PatientCaseDateTypeID"]);

            return 0; //the catchall PatientCaseDateTypeID
        }

        private ArrayList ValidateDateEntry()
        {
            // All checks run and every failure is collected, so the user sees every problem at
            // once. An end date equal to the start date passes, because only CompareTo < 0 is an
            // error.
            var errors = new ArrayList();

            //Make sure that the user selected a date type
            if (_conditionView.CaseDateTypeList.SelectedIndex < 0)
                errors.Add(ERROR_DATE_TYPE_SELECTION);

            //Check that the start date has been selected
            if (_conditionView.StartDatePicker.ObjectValue == null)
                errors.Add(ERROR_START_DATE_MISSING);

            //Check that end date is after start date
            if (_conditionView.StartDatePicker.ObjectValue != null && _conditionView.EndDatePicker.ObjectValue != null)
            {
                DateTime theStart = System.Convert.ToDateTime(_conditionView.StartDatePicker.ObjectValue);

                if (System.Convert.ToDateTime(_conditionView.EndDatePicker.ObjectValue).CompareTo(theStart) < 0)
                    errors.Add(ERROR_INVALID_END_DATE);
            }

            return errors;
        }

        private void SetErrorMessage(ArrayList errors)
        {
            // Joins the messages with newlines, so ["a", "b"] becomes "a\nb"; an empty list clears
            // the message.
            string message = "";
            foreach (string e in errors)
            {
                if (message != "")
                    message += "\n";

                message += e;
            }

            ErrorMessage = message;
        }

        private void AddDateButton_Click(object sender, EventArgs e)
        {
            ArrayList validationErrors = ValidateDateEntry();
            // Visibility is set before the early return, so a successful add also hides the errors
            // from an earlier attempt.
            this.DisplayMessage = validationErrors.Count > 0;
            if (validationErrors.Count > 0)
            {
                SetErrorMessage(validationErrors);
                return;
            }

            // The new row is created through the dates view and filled inside BeginEdit/EndEdit,
            // so it is committed in one step with the current practice and case IDs.
            DataRowView rowToAdd = _patientCaseDateDV.AddNew();
            rowToAdd.BeginEdit();
            rowToAdd["PracticeID"] = PracticeID;
            rowToAdd["PatientCaseID"] = PatientCaseID;
            rowToAdd["PatientCaseDateTypeID"] = GetPatientCaseDateTypeIDByName((string)_conditionView.CaseDateTypeList.SelectedItem);
            rowToAdd["Name"] = (string)_conditionView.CaseDateTypeList.SelectedItem;            
            rowToAdd["StartDate"] = _conditionView.StartDatePicker.ObjectValue;

            if (_conditionView.EndDatePicker.ObjectValue != null)
                rowToAdd["EndDate"] = _conditionView.EndDatePicker.ObjectValue;
            else
                rowToAdd["EndDate"] = DBNull.Value;

            rowToAdd.EndEdit();

            // Rebuilding after the add removes a single-date type that has just been used; then
            // the pickers are cleared and the grid selects the last row, the one just added.
            UpdatePatientCaseDateTypeList();

            _conditionView.StartDatePicker.ObjectValue = null;
            _conditionView.EndDatePicker.ObjectValue = null;

            _conditionView.CaseDatesGrid.BindingManager.Position = _conditionView.CaseDatesGrid.BindingManager.Count - 1;
        }

        private void CaseDateTypeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The end date is enabled only for types flagged AllowDateRange; otherwise it is
            // disabled and set to "None". Add Date needs a non-empty type and a start date whose
            // display text is not "None".
            _conditionView.EndDatePicker.Enabled = AllowCaseDateRange((string) _conditionView.CaseDateTypeList.SelectedItem);
            if (_conditionView.EndDatePicker.Enabled == false)
            {
                _conditionView.EndDatePicker.ObjectValue = "None";
            }
            _conditionView.AddDateButton.Enabled = _conditionView.CaseDateTypeList.Text != "" && _conditionView.StartDatePicker.DisplayText != "None";
        }

        private void StartDatePicker_Validated(object sender, EventArgs e)
        {
            // Re-evaluates Add Date after the start date changes, using the same rule as the type
            // selection handler.
            _conditionView.AddDateButton.Enabled = _conditionView.CaseDateTypeList.Text != "" && _conditionView.StartDatePicker.DisplayText != "None";
        }

        private bool AllowCaseDateRange(string CaseDateTypeName)
        {
            // True only when a type of this name has AllowDateRange = 1 in the type table.
            var patientCaseDateTypesFiltered = new DataView(_patientCaseDateTypeDV.Table)
                                                {RowFilter = "Name = '" + EscapeFilterValue(CaseDateTypeName) + "' AND AllowDateRange = 1"};

            return patientCaseDateTypesFiltered.Count > 0;
        }

        private void RemoveSelectedCaseDate()
        {
            if (_conditionView.CaseDatesGrid.BindingManager.Position < 0)
                return;
            
            // The prompt is owned by the Condition view and titled with TASK_NAME; only Yes
            // removes the row at the grid's current position.
            DialogResult result = MessageBox.Show(_conditionView, USER_PROMPT_DELETE_CASE_DATE, TASK_NAME, MessageBoxButtons.YesNo);
            if (result.Equals(DialogResult.Yes))
            {
                _conditionView.CaseDatesGrid.BindingManager.RemoveAt(_conditionView.CaseDatesGrid.BindingManager.Position);
            }
        }

        private void CaseDatesGrid_GotFocus(object sender, EventArgs e)
        {
            // If the case date datagrid has rows, select the first one.
            if (_patientCaseDateDV.Count > 0)
                _conditionView.CaseDatesGrid.SelectedIndex = 0;
        }

        private void CaseDatesGrid_DeleteKeyDown(object sender, EventArgs e)
        {
            // Delete key and the context menu item share this path; rebuilding the type list
            // afterwards makes a removed single-date type selectable again.
            RemoveSelectedCaseDate();
            UpdatePatientCaseDateTypeList();
        }

        private void RemoveCaseDateRow_Click(object sender, EventArgs e)
        {
            RemoveSelectedCaseDate();
            UpdatePatientCaseDateTypeList();
        }

        private void CaseDatesGridMenu_Popup(object sender, EventArgs e)
        {
            // Returns before any dates are bound; otherwise the menu is rebuilt on every popup so
            // the Remove item matches the current row count.
            if (_patientCaseDateDV == null)
                return;

            //always remove all items on popup
            _conditionView.CaseDatesGridMenu.MenuItems.Clear();
            //only add the remove option if there are rows
            if (_patientCaseDateDV.Count > 0)
            {
                MenuItem removeMenuItem = new MenuItem("Remove...");
                removeMenuItem.Click += new EventHandler(RemoveCaseDateRow_Click);
                _conditionView.CaseDatesGridMenu.MenuItems.Add(removeMenuItem);
            }
        }
        private void OfficeNameBtn_Click(object sender, EventArgs e)
        {
            if (WorkersCompOfficeSelect != null)
                WorkersCompOfficeSelect(this, null);
        }

        private void OfficeName_DeleteEvent(object sender, EventArgs e)
        {
            // Unlike the other forwarded events, this one passes a new EventArgs instance.
            if (this.WorkersCompOfficeNameRemove != null)
                WorkersCompOfficeNameRemove(this, new EventArgs());
        }

        private void OfficeName_DoubleClicked(object sender, EventArgs e)
        {
            if (ShowWorkersCompOfficeDetail != null)
                ShowWorkersCompOfficeDetail(this, EventArgs.Empty);
        }

        private void Event_SelectTabPage(object sender, EventArgs args)
        { 
            if(this.SelectTabPage != null)
                this.SelectTabPage(this, EventArgs.Empty);
        }

        public string GetTabPageTitle()
        {
            // Returns the selected tab's title, which a host can compare with the public tab
            // constants.
            return this._tabs.SelectedTab.Title;
        }

        #endregion Helper Methods

        internal void UpdateWorkersCompContactInfo(DataRowView newWorkersCompContactInfo)
        {
            DataRowView currentRow = null;
            
            // Does the same as UpdateReferrer, for the workers' comp office: the ID is compared
            // with Equals, and the name alone is updated when it matches, otherwise the ID and
            // name are both written, committed and refreshed.
            if (_caseBM.Count > 0 && _caseBM.Position >= 0)
            {
                currentRow = _caseBM.Current as DataRowView;
            }

            if (currentRow != null && currentRow["WorkersCompContactInfoID"].Equals(newWorkersCompContactInfo["WorkersCompContactInfoID"]))
            {
                currentRow["WorkersCompOfficeName"] = newWorkersCompContactInfo["OfficeName"];
                currentRow.EndEdit();
                _caseBM.Refresh();
            }
            else
            {
                currentRow["WorkersCompContactInfoID"] = newWorkersCompContactInfo["WorkersCompContactInfoID"];
                currentRow["WorkersCompOfficeName"] = newWorkersCompContactInfo["OfficeName"];
                currentRow.EndEdit();

                _caseBM.Refresh();
            }

        }

        protected override void Dispose(bool disposing)
        {
            // _disposed makes disposal of the logs panel happen once, and base.Dispose runs in the
            // finally block even if that disposal throws.
            try
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _logsPanel.Dispose();
                    }
                }
                _disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
