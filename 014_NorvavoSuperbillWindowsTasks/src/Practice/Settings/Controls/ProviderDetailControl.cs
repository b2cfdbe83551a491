/*
 * Edits one provider record in a tabbed WinForms detail form, with tabs for general details,
 * provider numbers or claim settings, a performance report, documents and a log. The host passes
 * in DataViews through setter properties. Most setters store the view and call BindData, which
 * does nothing until every view it checks is present, and then binds controls to the first row of
 * the doctor view. Button clicks, user links and specialty actions are raised again as this
 * control's own events, so the host does the saving, lookup dialogs and list edits. The control
 * itself only edits the bound rows, recalculates the claim-settings layout and writes validated
 * ZIP codes back into the doctor row. Tabs are added in the constructor and in OnLoadTask, and
 * which tabs appear depends on customer mode, provider type, flags set before loading and
 * permissions.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using System.Linq;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{

    public class ProviderDetailControl : TemplateFormControl
    {
        /// <summary>
        /// Tab titles passed to AddTab. GetTabPageTitle returns one of these for the selected tab,
        /// and Event_SelectTabPage compares it with _CLAIM_SETTINGS_TAB_ to decide whether to
        /// refresh the claim-settings layout.
        /// </summary>
        public const string _GENERAL_TAB_ = "General";
        public const string _PROVIDER_NUMBERS_TAB_ = "Provider Numbers";
        public const string _CLAIM_SETTINGS_TAB_ = "Claim Settings";
        public const string _PROVIDER_PERFORMANCE_REPORT_TAB_ = "Provider Performance Report";
        public const string _DOCUMENTS_TAB_ = "Documents";
        public const string _LOG_TAB_ = "Log";
        /// <summary>
        /// Feature key that SetProviderManagementButton checks for the row's PracticeID. When the
        /// feature is on, an active provider gets a "Deactivate Provider" button; when it is off,
        /// the provider gets the support link label instead.
        /// </summary>
        public const string _PROVIDER_DEACTIVATE_FEATURE = "dark-feature.allows-provider-deactivation";
        

        /// <summary>
        /// The order of AddTab calls fixes tab indexes: General is 0 and the second tab is index 1.
        /// ClassicProviderNumbersTabVisible depends on this order.
        /// </summary>
        private TabStrip _tabs;

        private Panel _generalPanel;
        private ProviderDetailGeneral _general;

        private Panel _providerNumberPanel;
        private ListDetailControl _providerNumberControl;

        private Panel _claimSettingsPanel;
	    private ProviderDetailClaimSettings _claimSettingsControl;

	    private Panel _providerPerformanceReportPanel;
	    private ProviderPerformanceReportGeneral _providerPerformanceReport;

        /// <summary>
        /// Created at field initialisation, unlike the other panels, so DocumentControlPluginPanel
        /// can hand it to the host before OnLoadTask adds it as a tab.
        /// </summary>
        private Panel _documentsPanel = new Panel();

        /// <summary>
        /// For a new practice doctor created by a user with AddPracticeDoctors permission,
        /// InitProviderManagement relabels this button and makes it raise Provider_Management
        /// instead of Save.
        /// </summary>
        private SaveButton _saveButton;      
        private Button _cancelButton;
        private MessagePanel _messagePanel;
        /// <summary>
        /// Stays null except when editing a practice doctor with AddPracticeDoctors permission,
        /// which is why IsActiveDoctor checks it for null before disabling it.
        /// </summary>
        private Button _providerManagementButton;
        private LinkLabel _linkLabelDeactivateProvider;

        private Panel _logPanel;


        /// <summary>
        /// The provider being edited. Every read and write in this control uses only its first row,
        /// through _doctorDV[0] or Table.Rows[0].
        /// </summary>
        private DataView _doctorDV;
        /// <summary>
        /// Items for the user association combo. A row whose Id is -1 is the new-user placeholder
        /// that InsertNewUserEmail maintains and GetEmailFromSelectedUser skips.
        /// </summary>
        private  DataView _usersDV;
        /// <summary>
        /// Taken from this control's BindingContext when the doctor view is assigned. It commits
        /// pending control edits to the row on save and discards them on cancel.
        /// </summary>
        private CurrencyManager _doctorCM;
        private DataView _claimSettingsDV;
        private DataView _claimSettingsOverride;

        private DataView _providerNumbersDV;
        private CurrencyManager _providerNumbersCM;
        /// <summary>
        /// Column layouts for the provider-number grid and the claim-setting overrides grid. They
        /// are kept so a later binding pass can reapply them.
        /// </summary>
        private DataSet _providerNumbersColumns;
        private DataSet _claimSettingOverridesColumns;
        private DataView _specialtiesDV;
        private DataView _EncounterTemplatesDV;
        private DataView _departmentsDV;
        private DataView _providertypesDV;

	    private DoctorFilterType _providerType;
	    /// <summary>
	    /// Set in EnforceSecurity from the lookup permissions. BindData and BindDoctorData bind the
	    /// encounter template and department combos only when these are true.
	    /// </summary>
	    private bool _findEncounterForm;
        private bool _findDepartment;
	    /// <summary>
	    /// Computed in EnforceSecurity as the permission plus "not read-only", and applied to the
	    /// provider type combo in BindProviderTypesData.
	    /// </summary>
	    private bool _modifyProviderType;
	    private bool _documentsEnabled = true;
	    private bool _classicProviderNumbersTabVisible = true;
	    /// <summary>
	    /// Becomes true the first time the user combo is allowed to write UserID, and is never
	    /// reset. After that, later selections in edit mode keep writing UserID.
	    /// </summary>
	    private bool _allowUserChange = false;

        /// <summary>
        /// Looks up the selected combo value in the users table and returns that row's Email. It
        /// returns empty for the placeholder value "-1" or when no row matches. A DBNull selection
        /// matches a row whose Id is null. For example, a selected value of 42 builds the filter
        /// Id='42' and returns the Email of the first match.
        /// </summary>
        public string GetEmailFromSelectedUser
        {
            get
            {
                string emailAdress = string.Empty;
                if (_general.UserAssociationCombo.SelectedValue.ToString() != "-1")
                {
                    
                    object selectedUser = _general.UserAssociationCombo.SelectedValue;
                    DataRow[] userRow;
                    if (selectedUser is DBNull)
                    {
                        userRow = _usersDV.Table.Select("Id is NULL");
                    }
                    else
                    {
                        userRow = _usersDV.Table.Select("Id='" + selectedUser + "'");
                    }
                    if (userRow.Length > 0)
                    {
                        emailAdress = Convert.ToString(userRow[0]["Email"]);
                    }
                }
                return emailAdress;
            }
        }

        public DataView View
        {
            get {
                return _doctorDV;
            }
        }

        public TabStrip TabControl
        {
            get
            {
                return _tabs;
            }
        }

        public DoctorFilterType ProviderType
        {
            get { return _providerType; }
            set { _providerType = value; }
        }

	    private bool _canAddHTMLPlugin = true;

        public bool CanAddHTMLPlugin
        {
            get { return _canAddHTMLPlugin; }
            set { _canAddHTMLPlugin = value; }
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

	    /// <summary>
	    /// Stores the flag and also hides or shows tab index 1, which needs the tabs from the
	    /// constructor to exist already.
	    /// </summary>
	    public bool ClassicProviderNumbersTabVisible
        {
            get
            {
                return _classicProviderNumbersTabVisible;
            }
            set
            {
                _classicProviderNumbersTabVisible = value;
                // Index 1 is the second tab added, which is Provider Numbers only outside new
                // mode; in new mode it is Claim Settings and is left as it is.
                if (!CustomerSettingsController.Instance.IsNewMode)
                    _tabs.TabPages[1].Visible = value;
            }
        }

        public Panel LogControlPluginPanel
        {
            get
            {
                return _logPanel;
            }
        }

        /// <summary>
        /// Parses the string form of row 0's Active value, so a stored true reads as "True" and
        /// returns true.
        /// </summary>
        public bool IsActiveDoctor
        {
            get
            {
                // A null Active value also disables the management button, when one exists, as a
                // side effect of reading this property.
                if (this._doctorDV[0]["Active"] != DBNull.Value)
                {
                    return bool.Parse(this._doctorDV[0]["Active"].ToString());
                }
                else
                {
                    if (this._providerManagementButton != null)
                        this._providerManagementButton.Enabled = false;
                    return false;
                }
            }
        }
        
        public string ErrorMessage
        {
            get
            {
                return _messagePanel.Message;
            }
            set
            {
                _messagePanel.Message = value;
            }
        }

        public bool DisplayMessage
        {
            get
            {
                return _messagePanel.Visible;
            }
            set
            {
                _messagePanel.Visible = value;
            }
        }

        /// <summary>
        /// Only the setter is overridden. The provider-number list receives each new context so its
        /// currency managers come from the same context as this control's bindings.
        /// </summary>
        public override BindingContext BindingContext
        {
            set
            {
                base.BindingContext = value;

                _providerNumberControl.BindingContext = value;
                
            }
        }

        /// <summary>
        /// Uses the same test as RefreshClaimSettingsUI: the NPI type combo's selected value must
        /// be "1".
        /// </summary>
        public bool NPIBothMode
        {
            get { return _claimSettingsControl.NPIEdit.SelectedValue.ToString() == "1"; }
        }

        /// <summary>
        /// After storing the view, the currency manager is fetched from this control's
        /// BindingContext before BindData runs, so save and cancel act on the same manager the
        /// bindings use. SetProviderManagementButton runs even when BindData returned early because
        /// other views were still missing. Assigning null leaves the previous currency manager in
        /// place.
        /// </summary>
        public DataView DoctorDataSource
        {
            set
            {
                _doctorDV = value;
                if (_doctorDV != null)
                {
                    _doctorCM = (CurrencyManager) this.BindingContext[_doctorDV];

                    BindData();
                    this.SetProviderManagementButton();
                }
            }
        }

        /// <summary>
        /// Does not call BindData, and BindData does not check this view. It therefore has to be
        /// assigned before the setter that completes BindData's set of views, or BindUserData binds
        /// the combo to a null view.
        /// </summary>
        public DataView UserDataSource
        {
            set
            {
                _usersDV = value;
            }
        }

        /// <summary>
        /// Unlike the simple setters, a null view skips BindData entirely, and the currency manager
        /// is only replaced for a non-null view.
        /// </summary>
        public DataView ProviderNumberDataSource
        {
            set
            {
                _providerNumbersDV = value;
                if (_providerNumbersDV != null)
                {
                    _providerNumbersCM = (CurrencyManager)this.BindingContext[_providerNumbersDV];

                    BindData();
                }
            }
        }

        /// <summary>
        /// BindData runs even when null is assigned. In that case it returns at its guard.
        /// </summary>
        public DataView ClaimSettingsDataSource
        {
            get
            {
                return _claimSettingsDV;
            }

            set
            {
                _claimSettingsDV = value;
                BindData();
            }
        }

        public DataView ClaimSettingsOverride
        {
            get
            {
                return _claimSettingsOverride;
            }

            set
            {
                _claimSettingsOverride = value;
                BindData();
            }
        }

	    /// <summary>
	    /// These replace the list's data source without touching _providerNumbersDV, so a later
	    /// binding pass reinstates the stored view.
	    /// </summary>
	    public void ClearProviderNumberDataSource()
        {
            _providerNumberControl.DataSource = null;
        }

        public void ResetProviderNumberDataSource(DataView dv)
        {
            _providerNumberControl.DataSource = dv;
        }

	    /// <summary>
	    /// Reads the current row of the overrides view through this control's BindingContext and
	    /// returns its ClaimSettingsID. Any exception, such as reading Current on an empty view, a
	    /// null view or a DBNull ID failing the int cast, makes it return 0, the same value
	    /// returned when Current is null.
	    /// </summary>
	    public int SelectedClaimSettingOverride
        {
            get
            {
                try
                {
                    DataRowView view = (DataRowView)this.BindingContext[_claimSettingsOverride].Current;
                    return (view != null) ? (int)view["ClaimSettingsID"] : 0;
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Applied to the grid straight away and also stored, so BindProviderNumbersData reapplies
        /// the same columns when it rebinds.
        /// </summary>
        public DataSet ProviderNumberColumns
        {
            set
            {
                _providerNumbersColumns = value;
                _providerNumberControl.Grid.Columns = _providerNumbersColumns;
            }
        }

        public DataSet ClaimSettingsOverrideColumns
        {
            set
            {
                _claimSettingOverridesColumns = value;
                _claimSettingsControl.OverridesListControl.Grid.Columns = _claimSettingOverridesColumns;
            }
        }

        /// <summary>
        /// Each of these four setters stores its lookup view and retries BindData, which binds
        /// nothing until the doctor, provider number, claim settings and override views are also
        /// present.
        /// </summary>
        public DataView SpecialtiesDataSource
        {
            set
            {
                _specialtiesDV = value;
                BindData();
        }
        }

        public DataView EncounterTemplatesDataSource
        {
            set
            {
                _EncounterTemplatesDV = value;
                BindData();
        }
        }

        public DataView DepartmentsDataSource
        {
            set
            {
                _departmentsDV = value;
                BindData();
        }
        }

        public DataView ProviderTypesDataSource
        {
            set
            {
                _providertypesDV = value;
                BindData();
            }
        }

        public Panel DocumentControlPluginPanel
        {
            get
            {
                return _documentsPanel;
            }
        }

		/// <summary>
		/// A hidden override editor counts as valid. Only when it is visible is its text passed to
		/// NPI.IsValid.
		/// </summary>
		public bool IsGroupNPIValid
	    {
			get { return !( _claimSettingsControl.GroupNPIOverrideEditor.Visible && !NPI.IsValid( _claimSettingsControl.GroupNPIOverrideEditor.Text ) ); }
        }

	    /// <summary>
	    /// A visible EIN override editor must hold exactly 9 characters after trimming. For
	    /// example, "123456789" passes and "12345678" fails. A hidden editor always passes.
	    /// </summary>
	    public bool IsEINOverrideValid
	    {
			get { return !(_claimSettingsControl.EINOverrideEditor.Visible && _claimSettingsControl.EINOverrideEditor.Text.Trim().Length != 9); }
        }

	    /// <summary>
	    /// Converts the date control's ObjectValue. A null value gives DateTime.MinValue through
	    /// Convert.ToDateTime.
	    /// </summary>
	    public DateTime DOB
	    {
	        get { return Convert.ToDateTime(_general.DobDate.ObjectValue); }
	    }

	    public AutoAddressControl Address
	    {
	        get
	        {
	            return _general.AddressControl;
	        }
	    }

	    /// <summary>
	    /// These phone getters return what the controls show. That is the value formatted by
	    /// FormatPhoneNumber from the bound column, plus any typing not yet committed, rather than
	    /// the stored column value.
	    /// </summary>
	    public string Phone_Home
	    {
	        get
	        {
	            return _general.HomePhone.Text;
	        }
	    }
        public string Phone_Work
	    {
	        get
	        {
	            return _general.WorkPhone.Text;
	        }
	    }
        public string Phone_Mobile
	    {
	        get
	        {
	            return _general.MobilePhone.Text;
	        }
	    }
        public string Phone_Pager
	    {
	        get
	        {
	            return _general.PagerPhone.Text;
	        }
	    }
        public string Phone_Fax
	    {
	        get
	        {
	            return _general.FaxNumber.Text;
	        }
	    }

        /// <summary>
        /// Reads and writes the email text box directly. A written value reaches the EmailAddress
        /// column only through the binding that BindDoctorData adds.
        /// </summary>
        public string EmailAddress
        {
            get { return _general.EmailControl.Text; }
            set { _general.EmailControl.Text = value; }
        }

        

        /// <summary>
        /// Builds every panel, wires child-control events to handlers here and adds the tabs. The
        /// tabs are General, then Claim Settings in new mode or Provider Numbers otherwise, then
        /// the performance report for non-referring providers. Documents and Log are added later in
        /// OnLoadTask.
        /// </summary>
        public ProviderDetailControl(DoctorFilterType providerType, bool editing)
        {
            _providerType = providerType;
            MainDockPadding.Top = 5;
            MainDockPadding.Left = 5;
            MainDockPadding.Right = 5;

            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            
            AddControl( _messagePanel );

            _generalPanel = new Panel();
            // Keeps the panel's font family and sets the size to 10 points. The provider number
            // and performance report panels do the same.
            _generalPanel.Font = new System.Drawing.Font( _generalPanel.Font.FontFamily, 10.0F, GraphicsUnit.Point );
            _general = new ProviderDetailGeneral();

            _general.AddNewUser.Click += Event_SelectUser;
            _general.UserLink.DoubleClicked += new EventHandler(Event_ShowUserDetails);
            _general.UserLink.DeleteEvent += new EventHandler(Event_RemoveUser);
            _general.Specialty.ValidateText += General_Specialty_ValidateText;
            _general.Specialty.Cleared += General_SpecialtyCleared;
            _general.SpecialtyBtn.Click += General_SpecialtySelect;

            _general.Dock = DockStyle.Fill;
            _generalPanel.Controls.Add(_general);

            _providerNumberPanel = new Panel();
            _providerNumberPanel.Font = new System.Drawing.Font( _providerNumberPanel.Font.FontFamily, 10.0F, GraphicsUnit.Point );
            _providerNumberPanel.Dock = DockStyle.Fill;

            _providerNumberControl = new ListDetailControl("Provider Number");
            // Shares the context that exists at construction. The BindingContext override passes
            // on any context assigned later.
            _providerNumberControl.BindingContext = this.BindingContext;
            _providerNumberControl.Dock = DockStyle.Fill;
            // The provider-number grid is read-only. Its Add, Edit and Remove buttons raise events
            // so the host performs the changes.
            _providerNumberControl.ReadOnly = true;

            _providerNumberControl.Add.Click += Event_AddProviderNumber;
            _providerNumberControl.Edit.Click += Event_EditProviderNumber;
            _providerNumberControl.Remove.Click += Event_RemoveProviderNumber;

            _providerNumberControl.Add.EnabledChanged += Event_Button_EnabledChanged;
            _providerNumberControl.Edit.EnabledChanged += Event_Button_EnabledChanged;
            _providerNumberControl.Remove.EnabledChanged += Event_Button_EnabledChanged;
         
            _providerNumberPanel.Controls.Add( _providerNumberControl );

            _claimSettingsPanel = new Panel();
            _claimSettingsPanel.Dock = DockStyle.Fill;
            _claimSettingsControl = new ProviderDetailClaimSettings();
            _claimSettingsControl.Dock = DockStyle.Fill;

            // Each of these four changes recalculates claim-settings visibility, labels and masks
            // through Event_RefreshUI.
            _claimSettingsControl.OverrideGroupNPICheck.CheckedChanged += Event_RefreshUI;
            _claimSettingsControl.NPIEdit.SelectedValueChanged += Event_RefreshUI;
            _claimSettingsControl.TaxIDEdit.SelectedValueChanged += Event_RefreshUI;
            _claimSettingsControl.OverrideEINCheck.CheckedChanged += Event_RefreshUI;
            _claimSettingsControl.OverridesListControl.Add.Click += Event_Button_ClaimSettingsAdd;
            _claimSettingsControl.OverridesListControl.Edit.Click += Event_Button_ClaimSettingsEdit;
            _claimSettingsControl.OverridesListControl.Remove.Click += Event_Button_ClaimSettingsDelete;
            _claimSettingsControl.OverridesListControl.BindingContext = this.BindingContext;
            // The overrides grid is left editable, unlike the provider-number grid, and its
            // buttons are forwarded with the original button as sender.
            _claimSettingsControl.OverridesListControl.ReadOnly = false;
            _claimSettingsControl.EnableGlobalPayToAddress.CheckedChanged += EnableGlobalPayToAddress_CheckedChanged;

            _claimSettingsPanel.Controls.Add(_claimSettingsControl);
            // Sets the initial claim-settings layout before any data exists.
            // RefreshClaimSettingsUI guards its reads of the doctor row for this case.
            RefreshClaimSettingsUI();

			_providerPerformanceReportPanel = new Panel();
			_providerPerformanceReportPanel.Font = new System.Drawing.Font( _providerPerformanceReportPanel.Font.FontFamily, 10.0F, GraphicsUnit.Point );
			_providerPerformanceReportPanel.Dock = DockStyle.Fill;

			_providerPerformanceReport = new ProviderPerformanceReportGeneral();
			_providerPerformanceReport.Dock = DockStyle.Fill;

			_providerPerformanceReportPanel.Controls.Add( _providerPerformanceReport );
            
            _logPanel = new Panel();

            _tabs = new TabStrip();
            _tabs.Location = new Point(100, 100);
            _tabs.Width= 400;
            _tabs.Dock = DockStyle.Fill;

            _tabs.AddTab(_GENERAL_TAB_, _generalPanel);

            //Hide Provider number tab for NPI phase 2
            if (CustomerSettingsController.Instance.IsNewMode)
            {
                _tabs.AddTab(_CLAIM_SETTINGS_TAB_, _claimSettingsPanel);
            }
            else
            {
                _tabs.AddTab(_PROVIDER_NUMBERS_TAB_, _providerNumberPanel);
            }

            // Referring providers get no performance report tab.
            if (_providerType != DoctorFilterType.ReferringProvider)
            {
				_tabs.AddTab(_PROVIDER_PERFORMANCE_REPORT_TAB_, _providerPerformanceReportPanel);
            }            
                                  
            // Subscribed after all constructor tabs are added. Dispose removes this handler.
            _tabs.SelectionChanged += Event_SelectTabPage;
            AddControl(_tabs);

            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += Event_Save;
            AddButton(_saveButton);            

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += Event_Cancel;
            AddButton(_cancelButton);

            // Editing has to be set before InitProviderManagement, which reads it to choose
            // between creating the management controls and repurposing the Save button.
            Editing = editing;

            InitProviderManagement();

            // The email box is shown only for referring providers. RenderForReferringProvider also
            // makes it visible.
            _general.EmailControl.Visible = _providerType == DoctorFilterType.ReferringProvider;
            _general.UserAssociationCombo.SelectedIndexChanged += UserAssociationComboOnSelectedIndexChanged;
        }

        /// <summary>
        /// Checking shows the pay-to name, address and label and fixes layout row 5 at 63 pixels so
        /// the address fits. Unchecking hides them, writes empty strings to all seven GlobalPayTo
        /// columns of row 0 and lets row 5 auto-size. Checking the box again does not restore the
        /// cleared values.
        /// </summary>
        private void EnableGlobalPayToAddress_CheckedChanged(object sender, EventArgs e)
        {
            if (_claimSettingsControl.EnableGlobalPayToAddress.Checked)
            {
                _claimSettingsControl.GlobalPayToAddress.Visible = true;
                _claimSettingsControl.GlobalPayToAddressName.Visible = true;
                _claimSettingsControl.PayToNameLabel.Visible = true;
                var rs = new RowStyle(System.Windows.Forms.SizeType.Absolute, 63.0f);
                _claimSettingsControl.tableLayoutPanel1.RowStyles[5] = rs;

            }
            else
            {
                _claimSettingsControl.GlobalPayToAddress.Visible = false;
                _claimSettingsControl.GlobalPayToAddressName.Visible = false;
                _claimSettingsControl.PayToNameLabel.Visible = false;
                _doctorDV[0]["GlobalPayToName"] = string.Empty;
                _doctorDV[0]["GlobalPayToAddressLine1"] = string.Empty;
                _doctorDV[0]["GlobalPayToAddressLine2"] = string.Empty;
                _doctorDV[0]["GlobalPayToCity"] = string.Empty;
                _doctorDV[0]["GlobalPayToState"] = string.Empty;
                _doctorDV[0]["GlobalPayToZipCode"] = string.Empty;
                _doctorDV[0]["GlobalPayToCountry"] = string.Empty;
                _claimSettingsControl.tableLayoutPanel1.RowStyles[5] = new RowStyle(System.Windows.Forms.SizeType.AutoSize);
            }

        }

		/// <summary>
		/// Applies only to practice doctors and users with AddPracticeDoctors permission. When
		/// editing, it creates the management button and the support link but adds neither;
		/// SetProviderManagementButton picks which one to show once the doctor row is known. When
		/// adding, Save becomes "Continue..." and raises Provider_Management instead of Save.
		/// </summary>
		private void InitProviderManagement()
        {
            if (SystemSettingsController.HasPermission(SecurityPermission.AddPracticeDoctors)
                && _providerType == DoctorFilterType.Doctor)
            {
                if (Editing)
                {
                    _providerManagementButton = new Button();
                    _providerManagementButton.Text = "Practice Management";
                    _providerManagementButton.Click += Event_Provider_Management;
                    
                    _linkLabelDeactivateProvider = new LinkLabel();
                    _linkLabelDeactivateProvider.AutoSize = true;
                    _linkLabelDeactivateProvider.LinkClicked += linkLabel1_LinkClicked;
                    _linkLabelDeactivateProvider.Text = "Contact Velvato Support to cancel a provider's subscription";

                }
                else
                {
                    _saveButton.Text = "Continue...";
                    _saveButton.Click -= Event_Save;
                    _saveButton.Click += Event_Provider_Management;
                }

            }          
        }

        /// <summary>
        /// Marks the link as visited and opens the support page through the shell with
        /// Process.Start.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _linkLabelDeactivateProvider.LinkVisited = true;

            System.Diagnostics.Process.Start("https://helpme.norvavo.example/Contact_Us");
           
        }

        /// <summary>
        /// ReadOnly comes from the mode and provider type. Editing needs the matching Modify
        /// permission and adding needs the matching Add permission. Any other provider type leaves
        /// ReadOnly unchanged. Each control below is then enabled only when its own permission
        /// holds and the form is not read-only.
        /// </summary>
        protected override void EnforceSecurity()
        {
            // control access to certain fields based on permissions
            bool hasModifyUserPermission = SystemSettingsController.HasPermission(SecurityPermission.AssignDoctorUser);

            bool hasAssignTaxonPermission =
                SystemSettingsController.HasPermission(SecurityPermission.ModifyDoctorsTaxonomy)
                && SystemSettingsController.HasPermission(SecurityPermission.ModifyDoctorsTaxonomyCode);
            // BindData reads these two flags. The encounter template and department combos are
            // bound only if this method has run with the permission before the binding pass.
            this._findEncounterForm = SystemSettingsController.HasPermission(SecurityPermission.FindEncounterTemplate);
            this._findDepartment = SystemSettingsController.HasPermission(SecurityPermission.FindDepartments);

            if (Editing)
            {
                if (ProviderType == DoctorFilterType.Doctor)
                    ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ModifyPracticeDoctors);
                else if (DoctorFilterType.ReferringProvider == ProviderType)
                    ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ModifyReferringDoctor);                    

            }
            else
            {
                if (ProviderType == DoctorFilterType.Doctor)
                    ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddPracticeDoctors);
                else if (DoctorFilterType.ReferringProvider == ProviderType)
                    ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddReferringDoctor);
            }

            _modifyProviderType = SystemSettingsController.HasPermission(SecurityPermission.ModifyDoctorProviderType) && !ReadOnly;

            _saveButton.Enabled = !ReadOnly;
            _providerNumberControl.Enabled = !ReadOnly;

            _general.UserButton.Enabled = hasModifyUserPermission && !ReadOnly;
            _general.DefaultEncounterTemplateCombo.Enabled = _findEncounterForm && !ReadOnly;
            _general.DepartmentCombo.Enabled = _findDepartment && !ReadOnly;

            _general.Specialty.ReadOnly = ReadOnly;
            _general.SpecialtyBtn.Enabled = !ReadOnly;

            // Without both taxonomy permissions, the double-click handler from the constructor is
            // removed, so double-clicking the user link no longer raises ShowUserDetails. Delegate
            // equality lets the new delegate match the subscribed one.
            if (!hasAssignTaxonPermission)
                _general.UserLink.DoubleClicked -= new EventHandler(Event_ShowUserDetails);

            _general.ActiveCheckbox.Visible = Editing;
            _general.ActiveLabel.Visible = Editing;

            // The external billing ID row appears only for customers with this customer setting,
            // and only when the form is editable.
            if (CustomerSettingsController.IsQuestCustomer && !ReadOnly)
            {
                _general.lblExternalBillingID.Visible = true;
                _general.ExternalBillingID.Visible = true;
            }
            else
            {
                _general.lblExternalBillingID.Visible = false;
                _general.ExternalBillingID.Visible = false;
            }

            base.EnforceSecurity();
        }

	    internal void HideUserSelector()
	    {
	        _general.UserButton.Visible = false;
	        _general.UserLink.Visible = false;
	    }

	    internal void DisableUserAssociation()
	    {
	        _general.UserAssociationCombo.Enabled = false;
	        _general.AddNewUser.Enabled = false;
	    }

	    /// <summary>
	    /// Setting SelectedValue raises SelectedIndexChanged when the index moves, so
	    /// UserAssociationComboOnSelectedIndexChanged may write UserID and EmailAddress into the
	    /// doctor row.
	    /// </summary>
	    internal void SetUserAssociation(int selectedValue)
	    {
	        _general.UserAssociationCombo.SelectedValue = selectedValue;	       
	    }

	    /// <summary>
	    /// Hides the user association controls and moves the DOB label and picker from the
	    /// top-right panel to fixed points in the top-left panel. It then shows the email box,
	    /// hides the encounter template combo and moves the lower panels up to fixed coordinates.
	    /// All positions are absolute pixels within the General layout.
	    /// </summary>
	    internal void RenderForReferringProvider()
	    {
            
            _general.UserAssociationCombo.Visible = false;
            _general.AddNewUser.Visible = false;
            _general.UserAssociation.Visible = false;

            _general.panelScaleTopRight1.Controls.Remove(_general.DobDate);
            _general.panelScaleTopRight1.Controls.Remove(_general._dobLabel);
            _general._dobLabel.Location = new Point(3, 27);
            _general.DobDate.Location = new Point(84, 25);
            _general.panelScaleTopLeft1.Controls.Add(_general._dobLabel);
            _general.panelScaleTopLeft1.Controls.Add(_general.DobDate);


            
            _general.EmailControl.Visible = true;
            _general.label6.Visible = true;
            _general.label7.Visible = false;
            _general.Separator1.Visible = false;

            _general.DefaultEncounterTemplateCombo.Visible = false;
            _general.panelScaleMiddleLeft2.Location = new Point(0, 127);
            _general.panelScaleMiddleRight2.Location = new Point(415, 127);
            _general.Separator2.Location = new Point(5, 115);
            _general.panelScaleBottomleft1.Location = new Point(0, 255);
            _general.panelScaleMiddleTopRight1.Visible = false;
	    }

	    public bool InternalProviderDetailsVisible
	    {																					 
	        get { return _general.InternalProviderDetailsVisible; }
	        set { _general.InternalProviderDetailsVisible = value; }
	    }  

        /// <summary>
        /// Documents and Log are added here, after the constructor's tabs, so DocumentsEnabled and
        /// CanAddHTMLPlugin must be set before the task loads to take effect. The Log tab also
        /// needs ViewProviderLog permission.
        /// </summary>
        public override void OnLoadTask()
        {
			if (DocumentsEnabled)
				_tabs.AddTab(_DOCUMENTS_TAB_, _documentsPanel);
			if(CanAddHTMLPlugin && SystemSettingsController.HasPermission(SecurityPermission.ViewProviderLog))
            _tabs.AddTab(_LOG_TAB_, _logPanel);
                                    
            base.OnLoadTask();
        }

        /// <summary>
        /// The guard requires eight views, but not the users view. Because of the guard, early
        /// setter calls do nothing, and binding happens on the first call after the last required
        /// view arrives.
        /// </summary>
        private void BindData()
        {
            if ((_doctorDV == null)||(_specialtiesDV == null)||(_providerNumbersDV==null)
                ||(_EncounterTemplatesDV==null)||(_departmentsDV==null)||
                (_providertypesDV==null) || (_claimSettingsDV == null) || (_claimSettingsOverride == null))
                return;

            // These are skipped under the same permission flags that make BindDoctorData skip
            // their SelectedValue bindings, so an unpermitted combo gets neither a list nor a
            // value binding.
            if (_findEncounterForm)
            {
                BindEncounterTemplatesData();
            }
            if (_findDepartment)
            {
                BindDepartmentsData();
            }

            BindProviderNumbersData();
            BindDoctorData();            
            BindProviderTypesData();
			BindProviderPerformanceReportData();
	        // Runs after BindDoctorData. It may write false into row 0's GlobalPayToAddressFlag
	        // before binding that checkbox.
	        BindClaimSettings();
            BindUserData();
        }

        private void BindUserData()
        {
            // Shows each user's DisplayName and stores Id. This is the value
            // GetEmailFromSelectedUser and the selection handler read back through SelectedValue.
            AddComboboxBinding(_general.UserAssociationCombo, _usersDV, "DisplayName", "Id");
        }

        private void BindEncounterTemplatesData()
        {
            AddComboboxBinding(_general.DefaultEncounterTemplateCombo, _EncounterTemplatesDV, "Name", "EncounterTemplateID");
        }

        private void BindDepartmentsData()
        {
            AddComboboxBinding(_general.DepartmentCombo, _departmentsDV, "Name", "DepartmentID");
        }

        private void BindProviderTypesData()
        {
            AddComboboxBinding(_general.ProviderTypeCombo, _providertypesDV, "ProviderTypeName", "ProviderTypeID");
            // The combo is bound in any case, but it is editable only when EnforceSecurity granted
            // _modifyProviderType.
            _general.ProviderTypeCombo.Enabled = _modifyProviderType;
        }

        private void BindProviderNumbersData()
        {
            // Pairs the stored view with the stored column set, so a rebind also restores the
            // layout passed through ProviderNumberColumns.
            _providerNumberControl.DataSource = _providerNumbersDV;
            _providerNumberControl.Grid.Columns = _providerNumbersColumns;
        }

		/// <summary>
		/// Builds fixed reference lists: scope values 1 Practice, 2 Provider and 3 Both, and
		/// frequency codes D, W and M. Display is shown and Value is stored, so the
		/// ProviderPerformanceScope column holds 1 to 3 and ProviderPerformanceFrequency holds a
		/// one-letter code.
		/// </summary>
		private void BindProviderPerformanceReportData()
	    {
            Dictionary<int, string> scopes = new Dictionary<int, string>();
            scopes.Add(1, "Practice");
            scopes.Add(2, "Provider");
            scopes.Add(3, "Both");
            
            AddComboboxBinding( _providerPerformanceReport.ScopeCombobox, DataHelper.CreateReferenceDataTable(scopes), "Display", "Value" );

            Dictionary<string, string> frequencies = new Dictionary<string, string>();
            frequencies.Add("D", "Daily");
            frequencies.Add("W", "Weekly");
            frequencies.Add("M", "Monthly");
            AddComboboxBinding( _providerPerformanceReport.FrequencyCombobox, DataHelper.CreateReferenceDataTable(frequencies), "Display", "Value" );
	    }

        /// <summary>
        /// Each AddBinding ties a control property to a column of the doctor view. A Format handler
        /// converts a stored value for display and a Parse handler converts typed text back. The
        /// SSN binding has only a Parse handler. Each phone number has a formatted binding plus a
        /// plain binding for its extension.
        /// </summary>
        private void BindDoctorData()
        {
            AddBinding(_general.NameControl, "Prefix", _doctorDV, "Prefix");
            AddBinding(_general.NameControl, "FirstName", _doctorDV, "FirstName");
            AddBinding(_general.NameControl, "MiddleName", _doctorDV, "MiddleName");
            AddBinding(_general.NameControl, "LastName", _doctorDV, "LastName");
            AddBinding(_general.NameControl, "Suffix", _doctorDV, "Suffix");
            AddBinding(_general.DegreeBox, "Text", _doctorDV, "Degree");

            Binding ssnBinding = AddBinding(_general.SSN, "Text", _doctorDV, "SSN");
            ssnBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseSSN);

            AddBinding(_general.DobDate, "ObjectValue", _doctorDV, "DOB");

            // The specialty description gets a format handler only when the platform feature is
            // on. Otherwise the raw TaxonomyDescription is shown.
            if (PracticeController.PlatformUpdateReferringTaxonomyFeatureEnabled)
                AddBinding(_general.Specialty, "Text", _doctorDV, "TaxonomyDescription", new ConvertEventHandler(ConversionUtil.FormatSpecialityDescription));
            else
                AddBinding(_general.Specialty, "Text", _doctorDV, "TaxonomyDescription");
            AddBinding(_general.UserLink, "Text", _doctorDV, "UserName");

            AddBinding(_general.AddressControl, "AddressStreetLine1", _doctorDV, "AddressLine1");
            AddBinding(_general.AddressControl, "AddressStreetLine2", _doctorDV, "AddressLine2");
            AddBinding(_general.AddressControl, "AddressCity", _doctorDV, "City");
            AddBinding(_general.AddressControl, "AddressState", _doctorDV, "State");

            Binding zipCodeBinding = AddBinding(_general.AddressControl, "AddressZipCode", _doctorDV, "ZipCode");
            zipCodeBinding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            zipCodeBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);

            AddBinding(_general.AddressControl, "AddressCountry", _doctorDV, "Country");

            Binding homePhoneBinding = AddBinding(_general.HomePhone, "Text", _doctorDV, "HomePhone");
            homePhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            homePhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.HomePhoneExt, "Text", _doctorDV, "HomePhoneExt");

            Binding faxNumberBinding = AddBinding(_general.FaxNumber, "Text", _doctorDV, "FaxNumber");
            faxNumberBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            faxNumberBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.FaxNumberExt, "Text", _doctorDV, "FaxNumberExt");

            Binding workPhoneBinding = AddBinding(_general.WorkPhone, "Text", _doctorDV, "WorkPhone");
            workPhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            workPhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.WorkPhoneExt, "Text", _doctorDV, "WorkPhoneExt");

            Binding mobilePhoneBinding = AddBinding(_general.MobilePhone, "Text", _doctorDV, "MobilePhone");
            mobilePhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            mobilePhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.MobilePhoneExt, "Text", _doctorDV, "MobilePhoneExt");

            Binding pagerPhoneBinding = AddBinding(_general.PagerPhone, "Text", _doctorDV, "PagerPhone");
            pagerPhoneBinding.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            pagerPhoneBinding.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            AddBinding(_general.PagerPhoneExt, "Text", _doctorDV, "PagerPhoneExt");

            AddBinding(_general.EmailControl, "Text", _doctorDV, "EmailAddress");
            AddBinding(_general.NotesBox, "Text", _doctorDV, "Notes");

            AddBinding(_general.NPI, "Text", _doctorDV, "NPI");

            // Uses the same flags as BindData, so SelectedValue is bound only on combos that
            // received a list.
            if (_findEncounterForm) AddBinding(_general.DefaultEncounterTemplateCombo, "SelectedValue", _doctorDV, "DefaultEncounterTemplateID");
            if (_findDepartment) AddBinding(_general.DepartmentCombo, "SelectedValue", _doctorDV, "DepartmentID");
            AddBinding(_general.ProviderTypeCombo, "SelectedValue", _doctorDV, "ProviderTypeID");
            AddBinding(_general.ActiveCheckbox, "Checked", _doctorDV, "Active");
           
			AddBinding( _general.ExternalBillingID, "Text", _doctorDV, "ExternalBillingID" );

			AddBinding( _providerPerformanceReport.ActiveCheckbox, "Checked", _doctorDV, "ProviderPerformanceReportActive" );
			AddBinding( _providerPerformanceReport.ScopeCombobox, "SelectedValue", _doctorDV, "ProviderPerformanceScope" );
			AddBinding( _providerPerformanceReport.FrequencyCombobox, "SelectedValue", _doctorDV, "ProviderPerformanceFrequency" );
			AddBinding( _providerPerformanceReport.DelayTextbox, "Text", _doctorDV, "ProviderPerformanceDelay" );
			AddBinding(_providerPerformanceReport.textBox1, "Text", _doctorDV, "ProviderPerformanceCarbonCopyEmailRecipients");

            // Only referring providers can toggle Active here. For practice doctors the checkbox
            // only displays the state, and SetProviderManagementButton offers the Deactivate or
            // Reactivate button.
            _general.ActiveCheckbox.Enabled = DoctorFilterType.ReferringProvider == ProviderType;

        }

		/// <summary>
		/// Binds the NPI type and tax ID type combos, the override flags and the override values to
		/// the claim settings view. RefreshClaimSettingsUI reads these same combos and checkboxes.
		/// The pay-to flag, name and address bind to the doctor row.
		/// </summary>
		private void BindClaimSettings()
		{
			_claimSettingsControl.NPIEdit.DataBindings.Add( "SelectedValue", _claimSettingsDV, "ClaimSettingsNPITypeID" );
			_claimSettingsControl.TaxIDEdit.DataBindings.Add( "SelectedValue", _claimSettingsDV, "ClaimSettingsTaxIDTypeID" );
			_claimSettingsControl.OverrideGroupNPICheck.DataBindings.Add( "Checked", _claimSettingsDV, "NPIOverrideFlag" );
			_claimSettingsControl.OverrideEINCheck.DataBindings.Add( "Checked", _claimSettingsDV, "TaxIDOverrideFlag" );
			_claimSettingsControl.GroupNPIOverrideEditor.DataBindings.Add( "Text", _claimSettingsDV, "NPIOverrideValue");
            _claimSettingsControl.EINOverrideEditor.DataBindings.Add("Text", _claimSettingsDV, "TaxIDOverrideValue");
            // Replaces a DBNull flag with false so the Checked binding receives a boolean. This
            // write marks row 0 as changed.
            if (_doctorDV[0]["GlobalPayToAddressFlag"] == DBNull.Value)
                _doctorDV[0]["GlobalPayToAddressFlag"] = false;
            _claimSettingsControl.EnableGlobalPayToAddress.DataBindings.Add("Checked", _doctorDV, "GlobalPayToAddressFlag");
            _claimSettingsControl.GlobalPayToAddressName.DataBindings.Add( "Text", _doctorDV, "GlobalPayToName" );
            AddBinding(_claimSettingsControl.GlobalPayToAddress, "AddressStreetLine1", _doctorDV,"GlobalPayToAddressLine1");
            AddBinding(_claimSettingsControl.GlobalPayToAddress, "AddressStreetLine2", _doctorDV,"GlobalPayToAddressLine2");
            AddBinding(_claimSettingsControl.GlobalPayToAddress, "AddressCity", _doctorDV,"GlobalPayToCity");
            AddBinding(_claimSettingsControl.GlobalPayToAddress, "AddressState", _doctorDV,"GlobalPayToState");
            AddBinding(_claimSettingsControl.GlobalPayToAddress, "AddressZipCode", _doctorDV,"GlobalPayToZipCode", new ConvertEventHandler(ConversionUtil.FormatZipCode), new ConvertEventHandler(ConversionUtil.ParseZipCode));
			AddBinding(_claimSettingsControl.GlobalPayToAddress, "AddressCountry", _doctorDV, "GlobalPayToCountry");

			// Assigned directly to the grid, not through AddBinding. SelectedClaimSettingOverride
			// reads the current row through this control's BindingContext.
			_claimSettingsControl.OverridesListControl.Grid.DataSource = _claimSettingsOverride;
		}


	    /// <summary>
	    /// The handlers below raise this control's events with this as sender and empty arguments,
	    /// and they do nothing when no handler is attached.
	    /// </summary>
	    private void Event_SelectUser(object sender, EventArgs args)
        {
            if (SelectUser != null)
                SelectUser(this, EventArgs.Empty);
        }

        private void Event_AddProviderNumber(object sender, EventArgs args)
        {
            if (AddProviderNumber != null)
                AddProviderNumber(this, EventArgs.Empty);
        }

        private void Event_EditProviderNumber(object sender, EventArgs args)
        {
            if (EditProviderNumber != null)
                EditProviderNumber(this, EventArgs.Empty);
        }

        private void Event_RemoveProviderNumber(object sender, EventArgs args)
        {
            if (RemoveProviderNumber != null)
                RemoveProviderNumber(this, EventArgs.Empty);
        }

        /// <summary>
        /// Commits pending control edits into the doctor row and the claim settings row. Event_Save
        /// does not call this, so the host's Save handler has to call it before reading the rows.
        /// </summary>
        public void SaveProviderDetail()
        {
            _doctorCM.EndCurrentEdit();
            this.BindingContext[_claimSettingsDV].EndCurrentEdit();
        }
        
        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
                Save(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only the doctor row's pending edit is discarded before Cancel is raised; claim settings
        /// edits are not cancelled here.
        /// </summary>
        private void Event_Cancel(object sender, EventArgs args)
        {
            _doctorCM.CancelCurrentEdit();
            
            if (Cancel != null)
                Cancel(this, EventArgs.Empty);
        }

        private void Event_Provider_Management(object sender, EventArgs args)
        {
            if (Provider_Management != null)
                Provider_Management(this, EventArgs.Empty);
        }

        private void Event_ShowUserDetails(object sender, System.EventArgs e)
        {
            if (ShowUserDetails != null)
                ShowUserDetails(this, System.EventArgs.Empty);
        }

        private void Event_RemoveUser(object sender, System.EventArgs e)
        {
            if (RemoveUser != null)
                RemoveUser(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Entering the claim settings tab reruns the layout. It copies the individual NPI and the
        /// SSN from the General tab, so values typed there show up on this tab. SelectTabPage is
        /// raised afterwards.
        /// </summary>
        private void Event_SelectTabPage(object sender, System.EventArgs args)
        {
            if (GetTabPageTitle() == _CLAIM_SETTINGS_TAB_)
            {
                RefreshClaimSettingsUI();
            }
          if (SelectTabPage != null)
            SelectTabPage(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Returns the title of the selected tab, which is one of the tab constants above.
        /// </summary>
        public string GetTabPageTitle()
        {
            return this._tabs.SelectedTab.Title;
        }      

        /// <summary>
        /// Asks the provider address control to validate its ZIP code. On success, the returned
        /// value replaces row 0's ZipCode when it differs, for example turning "12345" into
        /// "12345-6789". The write goes straight to the table row, not through the binding. The
        /// return value is the validation success in either case.
        /// </summary>
        public bool ValidateZip4()
        {

            Norvavo.Superbill.BrokerServer.Definition.GenericResponse<string> result = _general.AddressControl.ValidateZip4();
            if (result.Success)
            {
                if (_doctorDV.Table.Rows.Count > 0 && !_doctorDV.Table.Rows[0]["ZipCode"].ToString().Equals(result.Response))
                    _doctorDV.Table.Rows[0]["ZipCode"] = result.Response;
            }
            return result.Success;
        }

        /// <summary>
        /// "PROVIDER" validates the main address into ZipCode. Any other string validates the
        /// global pay-to address into GlobalPayToZipCode. An empty or null response never
        /// overwrites the stored value.
        /// </summary>
        public bool ValidateZip4(string address)
        {
            Norvavo.Superbill.BrokerServer.Definition.GenericResponse<string> result;
            string column=string.Empty ;
            if (address.Equals("PROVIDER"))
            {
                result = _general.AddressControl.ValidateZip4();
                column = "ZipCode";
            }
            else
            {
                result =_claimSettingsControl.GlobalPayToAddress.ValidateZip4();
                column = "GlobalPayToZipCode";
            }

            if (_doctorDV.Table.Rows.Count > 0 && result.Success && !_doctorDV.Table.Rows[0][column].ToString().Equals(result.Response)
                && !string.IsNullOrEmpty(result.Response)) //Mysteriously null gets returned even when there is a valid zipcode. Defect 6617
                _doctorDV.Table.Rows[0][column] = result.Response;
            return result.Success;
        }

        /// <summary>
        /// A public delegate field rather than an event, so outside code can assign or invoke it
        /// directly. It is raised from Event_SelectTabPage.
        /// </summary>
        public EventHandler SelectTabPage;

        public event EventHandler AddProviderNumber;
        public event EventHandler EditProviderNumber;
        public event EventHandler RemoveProviderNumber;
        public event EventHandler SelectUser;
        public event EventHandler ShowUserDetails;
        public event EventHandler RemoveUser;
        public event EventHandler Save;        
        public event EventHandler Cancel;
        public event EventHandler Provider_Management;
        public event EventHandler SelectSpecialty;
        public event EventHandler SpecialtyCleared;
        /// <summary>
        /// Raised with the taxonomy code and the specialty display text when a typed specialty
        /// resolves to exactly one match.
        /// </summary>
        public event DoubleStringEventHandler AssignTaxonomy;
        public event EventHandler ClaimSettingsAddButtonPressed;
        public event EventHandler ClaimSettingsEditButtonPressed;
        public event EventHandler ClaimSettingsDeleteButtonPressed;

        /// <summary>
        /// SetFocusToControl acts only on DegreeBox. None, or any other value, leaves focus
        /// unchanged.
        /// </summary>
        public enum FocusedControl : int{
            None=0,
            DegreeBox
        }
        public void SetFocusToControl(FocusedControl _controlToSetFocus)
        {
            switch (_controlToSetFocus)
            {
                case FocusedControl.DegreeBox:
                    _general.DegreeBox.Focus();
                    break;               
            }
        }

        #region Specialty

        /// <summary>
        /// Searches the practice taxonomy codes for the typed text. Zero rows give Invalid and more
        /// than one give Multiple. Exactly one gives Confirmed, replaces the text with that row's
        /// SpecialtyName and raises AssignTaxonomy. A failed broker response leaves arg.Response as
        /// it was.
        /// </summary>
        private void General_Specialty_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            IDoctorBroker agent = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetDoctorBroker();

            SearchCriteria sc = new SearchCriteria();
			sc.Query = arg.Text;
			sc.QueryDomain = ProviderTaxonomySearchQueryDomain.Practice.ToString();

            QueryServiceResponse response = agent.GetProviderTaxonomyCodeSummary( sc );
            if (response.Success)
            {
                DataSet data = response.Data;
                DataTable filteredData = FilterTaxonomyData( data );
                if (filteredData.Rows.Count == 0)
                    arg.Response = LookupBox.ValidateResponses.Invalid;
                else if (filteredData.Rows.Count > 1)
                    arg.Response = LookupBox.ValidateResponses.Multiple;
                else
                {
                    arg.Response = LookupBox.ValidateResponses.Confirmed;
                    arg.Text = (string)filteredData.Rows[0]["SpecialtyName"];
                    if (AssignTaxonomy != null)
                        AssignTaxonomy(filteredData.Rows[0]["TaxonomyCode"].ToString(), arg.Text);
                }                
            }                       
        }

        /// <summary>
        /// Removes no rows. It adds a computed SpecialtyName column to the TAXONOMYCODES table. For
        /// example, a specialty name "Pediatrics" with classification "Surgery" gives "Pediatrics
        /// -- Surgery". A null classification makes ' -- '+NULL null, so ISNULL yields '' and the
        /// result is just "Pediatrics".
        /// </summary>
        protected DataTable FilterTaxonomyData(DataSet data)
        {
            DataTable filteredData = data.Tables["TAXONOMYCODES"];
            filteredData.Columns.Add( "SpecialtyName", typeof( string ), "TaxonomySpecialtyName + ISNULL(' -- '+TaxonomyCodeClassification,'')" );

            return filteredData;
        }

        private void General_SpecialtyCleared(object sender, EventArgs arg)
        {
            if (SpecialtyCleared != null)
                SpecialtyCleared(this, EventArgs.Empty);
        }

        private void General_SpecialtySelect(object sender, EventArgs arg)
        {
            if (SelectSpecialty != null)
                SelectSpecialty(this, EventArgs.Empty);
        }

        #endregion

	    /// <summary>
	    /// The NPI type "1" shows the group NPI row. A checked override shows the editable override
	    /// editor; otherwise it shows the read-only group NPI from row 0. The tax ID type "1" means
	    /// EIN, with mask 00-0000000 and the group EIN or the override editor. Any other value
	    /// means SSN, with mask 000-00-0000 and the SSN copied from the General tab. Layout is
	    /// suspended around the changes so the table panel lays out once.
	    /// </summary>
	    private void RefreshClaimSettingsUI()
	    {
	        bool showGroupNPI = _claimSettingsControl.NPIEdit.SelectedValue.ToString() == "1";

            // Turn off layout
            SuspendLayout();


	        _claimSettingsControl.OverrideGroupNPICheck.Visible = _claimSettingsControl.GroupNPILabel.Visible = showGroupNPI;
	        _claimSettingsControl.GroupNPIOverrideEditor.Visible = _claimSettingsControl.OverrideGroupNPICheck.Checked ? showGroupNPI : false;
	        _claimSettingsControl.GroupNPIDisplayEditor.Visible = _claimSettingsControl.OverrideGroupNPICheck.Checked ? false : showGroupNPI;

	        // When the override editor is visible, the display editor is placed at column 3, row
	        // 1; otherwise the override editor is placed there.
	        if (_claimSettingsControl.GroupNPIOverrideEditor.Visible)
	        {
	            _claimSettingsControl.tableLayoutPanel1.SetCellPosition(_claimSettingsControl.GroupNPIDisplayEditor, new TableLayoutPanelCellPosition(3, 1));
	        }
	        else
	        {
	            _claimSettingsControl.tableLayoutPanel1.SetCellPosition(_claimSettingsControl.GroupNPIOverrideEditor, new TableLayoutPanelCellPosition(3, 1));
	        }
         

	        _claimSettingsControl.GroupNPILabel.Text = _claimSettingsControl.OverrideGroupNPICheck.Checked ? "Override Group NPI:" : "Group NPI:";

	        bool showEIN = _claimSettingsControl.TaxIDEdit.SelectedValue.ToString() == "1";
	        _claimSettingsControl.OverrideEINCheck.Visible = showEIN;

	        _claimSettingsControl.TaxIDValueLabel.Text = showEIN ?
	            ((_claimSettingsControl.OverrideEINCheck.Checked) ? "EIN Override:" : "EIN:") :
	            "SSN:";

	        _claimSettingsControl.TaxIDViewEdit.Mask = showEIN ? "00-0000000" : "000-00-0000";

            // Truth table: for SSN, the view editor shows; for EIN without override, the view
            // editor shows the group EIN; for EIN with override, only the override editor shows.
            _claimSettingsControl.EINOverrideEditor.Visible = showEIN && _claimSettingsControl.OverrideEINCheck.Checked;
	        _claimSettingsControl.TaxIDViewEdit.Visible = (showEIN && !_claimSettingsControl.OverrideEINCheck.Checked) || !showEIN;

	        if (_claimSettingsControl.EINOverrideEditor.Visible)
	        {
	            _claimSettingsControl.tableLayoutPanel1.SetCellPosition(_claimSettingsControl.EINOverrideEditor, new TableLayoutPanelCellPosition(3, 2));
	        }
	        else
	        {
	            _claimSettingsControl.tableLayoutPanel1.SetCellPosition(_claimSettingsControl.TaxIDViewEdit, new TableLayoutPanelCellPosition(3, 2));
	        }
            
	        _claimSettingsControl.IndividualNPIROEdit.Text = _general.NPI.Text;
	        // Row 0 is read only when the doctor view exists and has rows, because the constructor
	        // calls this method before any data is assigned.
	        string groupNPI = ((_doctorDV != null) && (_doctorDV.Count > 0)) ? _doctorDV[0]["GroupNPI"].ToString() : string.Empty;
	        _claimSettingsControl.GroupNPIDisplayEditor.Text = showGroupNPI ? groupNPI : string.Empty;
	        string groupEIN = ((_doctorDV != null) && (_doctorDV.Count > 0)) ? _doctorDV[0]["GroupEIN"].ToString() : string.Empty;
	        _claimSettingsControl.TaxIDViewEdit.Text = showEIN ? groupEIN : _general.SSN.Text;



            // Turn on layout
            ResumeLayout();
	    }

		/// <summary>
		/// These three forward the clicked button as sender, unlike the other forwarded events,
		/// which pass this control.
		/// </summary>
		private void Event_Button_ClaimSettingsAdd( object sender, EventArgs e )
		{
			if (ClaimSettingsAddButtonPressed != null)
				ClaimSettingsAddButtonPressed( sender, EventArgs.Empty );
		}

		private void Event_Button_ClaimSettingsEdit( object sender, EventArgs e )
		{
			if (ClaimSettingsEditButtonPressed != null)
				ClaimSettingsEditButtonPressed( sender, EventArgs.Empty );
		}

		private void Event_Button_ClaimSettingsDelete( object sender, EventArgs e )
		{
			if (ClaimSettingsDeleteButtonPressed != null)
				ClaimSettingsDeleteButtonPressed( sender, EventArgs.Empty );
		}

		private void Event_RefreshUI( object sender, EventArgs e )
		{
			RefreshClaimSettingsUI();
		}

        /// <summary>
        /// Runs each time a non-null doctor view is assigned, and only when editing. An active
        /// provider gets the "Deactivate Provider" button if the practice has the feature, and the
        /// support link otherwise. An inactive provider gets the "Reactivate Provider" button. When
        /// adding, nothing is added because InitProviderManagement already repurposed Save.
        /// </summary>
        private void SetProviderManagementButton()
        {
            if (SystemSettingsController.HasPermission(SecurityPermission.AddPracticeDoctors) &&
                _providerType == DoctorFilterType.Doctor)
            {
                if (((bool)_doctorDV.Table.Rows[0]["Active"]) && Editing)
                {
                    if (CustomerSettingsController.IsFeatureEnabled((int)_doctorDV.Table.Rows[0]["PracticeID"],
                        _PROVIDER_DEACTIVATE_FEATURE))
                    {
                        AddButton(_providerManagementButton);
                        _providerManagementButton.Text = "Deactivate Provider";
                    }
                    else
                    {
                        AddButton(_linkLabelDeactivateProvider);
                    }
                }
                else if(Editing)
                {
                    AddButton(_providerManagementButton);
                    _providerManagementButton.Text = "Reactivate Provider";
                }
            }
        }

	    /// <summary>
	    /// Keeps a single placeholder row with Id -1 whose DisplayName is the typed email followed
	    /// by " (new user)". An existing placeholder is renamed; otherwise a new row is inserted at
	    /// table position 1. Selecting index 1 afterwards fires the selection handler, which can
	    /// write -1 into UserID.
	    /// </summary>
	    public void InsertNewUserEmail()
	    {
            DataRow[] rows = _usersDV.Table.Select("Id = '-1'");
            string sNewDisplayText = string.Format("{0} (new user)", EmailAddress);
	        if(rows.Length > 0)
	        {
	            rows[0]["DisplayName"] = sNewDisplayText;
	        }
	        else
	        {
	            DataRow newRow = _usersDV.Table.NewRow();
	            newRow["DisplayName"] = sNewDisplayText;
	            newRow["Id"] = -1;
                _usersDV.Table.Rows.InsertAt(newRow, 1);
            }
            _general.UserAssociationCombo.SelectedIndex = 1;
	    }

        /// <summary>
        /// C# binds &amp;&amp; before ||, so the condition reads as: adding with a single doctor
        /// row, or editing where either the first row returned by Select with
        /// DataViewRowState.OriginalRows has a DBNull UserID, or a change was already allowed. When
        /// it passes, a non-empty email box sets EmailAddress to the selected user's email, or
        /// keeps the typed email when that user has none. UserID then takes the selected value.
        /// </summary>
        private void UserAssociationComboOnSelectedIndexChanged(
            object sender, EventArgs eventArgs)
        {
            if (_doctorDV != null)
            {
                if (_doctorDV.Table.Rows.Count == 1 && !Editing ||
                    (Editing && (Convert.IsDBNull(_doctorDV.Table.Select("", "", DataViewRowState.OriginalRows)[0]["UserID"]) || _allowUserChange)))
                {
                    _allowUserChange = true;

                    if (!string.IsNullOrEmpty(EmailAddress))
                    {
                        _doctorDV.Table.Rows[0]["EmailAddress"] =
                            string.IsNullOrEmpty(GetEmailFromSelectedUser) ? EmailAddress : GetEmailFromSelectedUser;
                    }
                    _doctorDV.Table.Rows[0]["UserID"] = _general.UserAssociationCombo.SelectedValue;
                }
            }
	    }

        /// <summary>
        /// The handler removal and the log panel disposal run only once, guarded by _isDisposed.
        /// The base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if( disposing && !_isDisposed )
			{
				_tabs.SelectionChanged -= Event_SelectTabPage;
				_logPanel.Dispose();
			}
			_isDisposed = true;
            base.Dispose( disposing );
        }

        private bool _isDisposed;
    }
}
