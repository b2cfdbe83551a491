/*
 * Edits one patient insurance policy row in a tabbed detail control. The General tab holds an
 * InsurancePolicyDetailGeneral editor, the Eligibility tab holds an EligibilityCheckViewer grid,
 * and the Log tab holds a panel; the second and third are added only with the matching
 * permissions. The host first supplies lookup lists, Countries, PatientData and GuarantorData,
 * then assigns Data, which binds the editor controls to the current row through one
 * CurrencyManager. Most button clicks and tab selection are not acted on here but raised as events
 * for the owning task to handle. Changing the patient's relation to the insured either prefills
 * empty insured fields from the guarantor or patient row and writes them back to the row, or
 * clears them. Read-only mode and permissions decide which buttons exist and which inputs are
 * enabled.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Xceed.Grid;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
	public class InsurancePolicyDetailControl: BaseTabbedDetailControl
	{
		/// <summary>
		/// Relation codes matched against the guarantor row's RelationToPatient column; a guarantor
		/// whose relation is self is never used to prefill insured fields.
		/// </summary>
		private const string RELATION_TO_PATIENT_SELF = "S";
		private const string RELATION_TO_PATIENT_SPOUSE = "U";
		private const string RELATION_TO_PATIENT_CHILD = "C";
		private const string RELATION_TO_PATIENT_OTHER = "O";
		/// <summary>
		/// Written into the ReleaseOfInformation column when a newly chosen plan replaces the full
		/// plan data in UpdateInsurancePlan.
		/// </summary>
		private const char RELEASE_OF_INFORMATION_DEFAULT_VALUE = 'Y';
		
		private bool                 _dirty;
		private Button               _saveAddAnother;
		/// <summary>
		/// Created only in editable mode and null in read-only mode, so AllowEligibility and
		/// EnableDoCheck test it for null before use.
		/// </summary>
		private Button               _checkEligibility;
		/// <summary>
		/// Created only in editable mode and only when the user holds the EligibilityRequest
		/// permission; otherwise stays null.
		/// </summary>
		private Separator			 _separator;
		private DataView            _data;
		private DataView            _patientData;
		private DataView            _guarantorData;
		private DataView            _eligibilityData;
		/// <summary>
		/// Obtained in BindData, so it is null until Data receives a non-null view;
		/// InsuredPanelFilledOut, InsurancePlanID, UpdateInsurancePlan, PreloadInsuredInfo and
		/// EligibilityDataSource all read it and need Data assigned first.
		/// </summary>
		private CurrencyManager     _bindingManager;
		private InsurancePolicyDetailGeneral _general;
		private DataView            _dvCountries;
		private NameValueCollection _genders = new NameValueCollection();
		private NameValueCollection _relations = new NameValueCollection();
		private EligibilityCheckViewer	_eligibilityCheckView;
        private bool _allowEligibility = true;
        private bool _canAddHTMLPlugin = true;

		private bool			_disposed;
	    /// <summary>
	    /// Created with the control and disposed in Dispose; the task fills it through
	    /// AuditLogPluginPanel.
	    /// </summary>
	    private readonly Panel _logsPanel = new Panel();
		public event EventHandler SaveAndAddAnother;
		public event EventHandler SelectInsurancePlan;
		public event EventHandler ShowInsurancePlan;
		public event EventHandler EligibilityTabSelected;
	    public event EventHandler DeleteEligibilityCheck;
        public event EventHandler ViewEligibilityCheck;
        public event EventHandler DoEligibilityCheck;

        public bool AllowEligibility
		{
            get { return _allowEligibility; }
			// Tab visibility is changed only when the user can view eligibility, because only then
			// was the Eligibility tab added in the constructor; the check button additionally
			// needs EligibilityRequest.
			set
			{
                _allowEligibility = value;
               if(SystemSettingsController.HasPermission(SecurityPermission.EligibilityView))
               {
                    SetTabVisible("Eligibility", _allowEligibility);
               }

               if (_checkEligibility != null)
               {
                   _checkEligibility.Visible = _allowEligibility && SystemSettingsController.HasPermission(SecurityPermission.EligibilityRequest);
               }

               if (_separator != null)
               {
                   _separator.Visible = _allowEligibility;
               }
            }
		}

		public DataRowView EligibilityCurrentRow
		{
			// Needs EligibilityDataSource to have been set, since _eligibilityData is null before
			// that. Returns null when no checks are listed; otherwise returns the row at the
			// viewer's current position for that view.
			get
			{
				if (_eligibilityData.Count == 0)
					return null;

				return (DataRowView)_eligibilityCheckView.BindingContext[_eligibilityData].Current;
			}
		}

		/// <summary>
		/// Must be assigned before Data: BindData reads it once to give both address controls their
		/// country list, and a later assignment does not reach them.
		/// </summary>
		public DataView Countries
		{
			set
			{
				_dvCountries = value;
			}
		}

		public DataSet Genders
		{
			// Expects a table named GENDERS with LongName and Code columns; the combo shows
			// LongName and writes Code into the bound INSUREDGENDER column.
			set
			{
				_general.Gender.DataSource = value.Tables["GENDERS"];	
				_general.Gender.DisplayMember = "LongName";
				_general.Gender.ValueMember = "Code";
			}
		}

		public DataSet Relations
		{
			// Expects a table named RELATIONSHIPS; the combo shows LongName and writes Code into
			// the bound RELATIONTOINSURED column.
			set
			{
				_general.Relation.DataSource = value.Tables["RELATIONSHIPS"];	
				_general.Relation.DisplayMember = "LongName";
				_general.Relation.ValueMember = "Code";
			}
		}

		public DataView InsuranceProgramType
		{
			// A null list disables and empties the combo; a list enables it, showing DisplayName
			// and storing InsuranceProgramTypeID.
			set
			{
				if (value != null)
				{
					_general.InsuranceProgramType.DataSource = value;
					_general.InsuranceProgramType.DisplayMember = "DisplayName";
					_general.InsuranceProgramType.ValueMember = "InsuranceProgramTypeID";
					_general.InsuranceProgramType.Enabled = true;
				}
				else
				{
					_general.InsuranceProgramType.Enabled = false;
					_general.InsuranceProgramType.DataSource = null;
				}
			}
		}

		public DataView ReleaseOfInformation
		{
			// The combo is left disabled in both branches; with a list it shows
			// ReleaseOfInformationDescription and stores the ReleaseOfInformation code.
			set
			{
				if (value != null)
				{
					_general.ReleaseOfInformation.DataSource = value;
					_general.ReleaseOfInformation.DisplayMember = "ReleaseOfInformationDescription";
					_general.ReleaseOfInformation.ValueMember = "ReleaseOfInformation";
					_general.ReleaseOfInformation.Enabled = false;
				}
				else
				{
					_general.ReleaseOfInformation.Enabled = false;
					_general.ReleaseOfInformation.DataSource = null;
				}
			}
		}

		public DataView Data
		{
			// A non-null view is bound at once through BindData, which also applies security; a
			// null view is only stored.
			set
			{
				_data = value;
				if (_data != null)
				{
					BindData(_data);
				}
			}
		}

		public DataView GuarantorData
		{
			// Only row 0 is read, by the CanUseGuarantor checks and the guarantor copy methods
			// that prefill insured fields.
			set
			{
				_guarantorData = value;
			}
		}

		public DataView PatientData
		{
			// Only row 0 is read; the CanUseGuarantor checks index row 0 without a count test, so
			// this view needs at least one row before a relation change can trigger a prefill.
			set
			{
				_patientData = value;
			}
		}

		public bool RelationshipToSelf
		{
			get
			{
				return _general.RelationshipToSelf;
			}
		}

		public bool InsuredPanelFilledOut
		{
			get
			{
				// Reads the row at the current binding position. DBNull converts to an empty
				// string, so null columns count as blank. Example: a last name, a city, a
				// dependent policy number, SSN, DOB and gender give true; the same data without
				// the SSN gives false.
				int position = _bindingManager.Position;

				// Consider left panel filled out if a name part and an address part are given
				// and all of policy number, SSN, DOB and gender are given
				if (_data[position]["InsuredPrefix"].ToString() != "" ||
					_data[position]["InsuredFirstName"].ToString() != "" || 
					_data[position]["InsuredMiddleName"].ToString() != "" || 
					_data[position]["InsuredLastName"].ToString() != "" || 
					_data[position]["InsuredSuffix"].ToString() != "")
				{
					if (_data[position]["InsuredAddressLine1"].ToString() != "" || 
						_data[position]["InsuredAddressLine2"].ToString() != "" || 
						_data[position]["InsuredCity"].ToString() != "" || 
						_data[position]["InsuredState"].ToString() != "" || 
						_data[position]["InsuredZipCode"].ToString() != "")
					{
						if (_data[position]["DependentPolicyNumber"].ToString() != "" && 
							_data[position]["InsuredSSN"].ToString() != "" && 
							_data[position]["InsuredDOB"].ToString() != "" &&
							_data[position]["InsuredGender"].ToString() != "")
						{
							return true;
						}
					}
				}
		
				return false;
			}
		}

		/// <summary>
		/// Get the insurance plan id
		/// </summary>
		public int InsurancePlanID
		{
			get
			{
				// Stays 0 when the view is empty, there is no current position, or the column does
				// not parse as an integer; DBNull converts to an empty string, which fails
				// TryParse.
				int insurancePlanID = 0;
				if (_data.Count > 0 && _bindingManager.Position >= 0)
				{
					int.TryParse(Convert.ToString(_data[_bindingManager.Position]["InsuranceCompanyPlanID"]), out insurancePlanID);
				}
				return insurancePlanID;
			}
		}

		public override bool ReadOnly
		{
			// Passes the mode to the eligibility viewer before the base class; the setter is
			// protected, so the mode is set only from within the class hierarchy, here by the
			// constructor and EnforceSecurity.
			protected set
			{
				_eligibilityCheckView.ReadOnly = value;  //Tell EligibilityCheck view that we are in add/read mode
				base.ReadOnly = value;
			}
			get
			{
				return base.ReadOnly;
			}
		}

		public string SSN
		{
			get 
			{ 
				return _general.InsuredSSN.Text; 
			}
		}

		/// <summary>
		/// This and the next three properties expose General tab controls directly, so the task can
		/// read, validate or focus them.
		/// </summary>
		public Norvavo.Windows.Forms.LinkEditDeletable Insurance
		{
			get { return _general.Insurance; }
		}

		public TextBox Policy
		{
			get { return _general.Policy; }
		}

		public Norvavo.Windows.Forms.DatePicker EffectiveStart
		{
			get { return _general.EffectiveStart; }
		}

		public Norvavo.Windows.Forms.DatePicker EffectiveEnd
		{
			get { return _general.EffectiveEnd; }
		}

		public bool CanAddHTMLPlugin
		{
			set { _canAddHTMLPlugin = value; }
		}

        /// <summary>
        /// The task places the audit log view in this panel; it appears as the Log tab only when
        /// the constructor added that tab.
        /// </summary>
        public Panel AuditLogPluginPanel
        {
            get { return _logsPanel; }
        }

		protected bool Dirty
		{
			get { return _dirty; }
			set { _dirty = value; }
		}

		/// <summary>
		/// Order matters: _general must exist before Init subscribes to its events, the eligibility
		/// viewer must exist before ReadOnly is assigned because the setter writes to it, and
		/// ReadOnly must be set before InitializeButtons, which picks the button layout from it.
		/// </summary>
		public InsurancePolicyDetailControl( bool enableAddAnotherButton, bool readOnly )
		{
			MainDockPadding.Top = 5;
			MainDockPadding.Bottom = 5;
			MainDockPadding.Left = 5;
			MainDockPadding.Right = 5;
			
			_general = new InsurancePolicyDetailGeneral();
			_general.Dock = DockStyle.Fill;
			_general.PatientRelationToInsuredChanged += new EventHandler(General_PatientRelationToInsuredChanged);
			_general.EmployerPolicyChanged += new EventHandler(General_EmployerPolicyChanged);
			
			Init();
			_eligibilityCheckView = new EligibilityCheckViewer("eligibility");
			_eligibilityCheckView.Dock = DockStyle.Fill;

			//Tab Content
			AddTab("General", _general);
		    // The Eligibility tab exists only with EligibilityView, which is why AllowEligibility
		    // repeats the same check before toggling the tab.
		    if (SystemSettingsController.HasPermission(SecurityPermission.EligibilityView))
		    {
		        AddTab("Eligibility", _eligibilityCheckView);
		    }
		    // The Log tab is added only when the plugin flag and the AuditLogView permission both
		    // hold.
		    if (_canAddHTMLPlugin && SystemSettingsController.HasPermission(SecurityPermission.AuditLogView))
			{
				AddTab("Log", _logsPanel);
			}

			_tabs.SelectionChanged += new EventHandler(TabsSelectionChanged);
			// The chained assignment gives the view button's visibility and the grid's enabled
			// state the same value, both depending on EligibilityResponseView.
			_eligibilityCheckView.ViewEligibilityCheck.Visible = _eligibilityCheckView.Grid.Enabled = SystemSettingsController.HasPermission(SecurityPermission.EligibilityResponseView);
			_eligibilityCheckView.DoEligibilityCheck.Click += new EventHandler(DoEligibilityCheck_Click);
			_eligibilityCheckView.ViewEligibilityCheck.Click += new EventHandler(ViewEligibilityCheck_Click);
			_eligibilityCheckView.DeleteEligibilityCheck.Click += new EventHandler(DeleteEligibilityCheck_Click);

			// Keeps the history view and delete buttons in step with the grid's row count whenever
			// rows change.
			_eligibilityCheckView.Grid.DataRowsChanged += new EventHandler(Grid_DataRowsChanged);

			ReadOnly = readOnly;

			//Buttons
            InitializeButtons(enableAddAnotherButton);
		}

        /// <summary>
        /// Read-only mode gets a single Close button. Editable mode gets Save, an optional Save
        /// &amp; Add Another, Cancel, a separator when EligibilityRequest is held, and Check
        /// Eligibility, which is created in every case but hidden without that permission.
        /// </summary>
        private void InitializeButtons(bool enableAddAnotherButton)
        {
            if (ReadOnly)
            {
                InitializeStandardCancelButton();
                // A single ampersand marks the mnemonic, so this shows Close with Alt+C.
                _cancelButton.Text = "&Close";
            }
            else
            {
                InitializeStandardSaveButton();
                if (enableAddAnotherButton)
                {
                    _saveAddAnother = new Button();
                    // A doubled ampersand is shown as one literal ampersand instead of marking a
                    // mnemonic.
                    _saveAddAnother.Text = "Save && Add Another Policy";
                    _saveAddAnother.Click += new EventHandler(SaveAddAnother_Click);

                    AddButton(_saveAddAnother);
                }
                InitializeStandardCancelButton();
                if (SystemSettingsController.HasPermission(SecurityPermission.EligibilityRequest))
                {
                    _separator = new Separator();
                    AddButton(_separator);
                }

                _checkEligibility = new Button();
                _checkEligibility.Text = "Check Eligibility...";
                // Shares its handler with the viewer's own check button, so both raise the same
                // DoEligibilityCheck event.
                _checkEligibility.Click += new EventHandler(DoEligibilityCheck_Click);
                AddButton(_checkEligibility);

                _checkEligibility.Visible = SystemSettingsController.HasPermission(SecurityPermission.EligibilityRequest);
            }
        }

		private void Grid_DataRowsChanged(object sender, EventArgs e)
		{
			// View and delete are enabled only while the grid holds at least one data row.
			EnableEligibilityHistroryViewAndDelete(((GridControl) sender).DataRows.Count > 0);
		}

		internal void EnableDoCheck(bool enable)
		{
			// In read-only mode this returns early, so the viewer's check button is left unchanged
			// as well.
			if(_checkEligibility == null)
				return;

            _checkEligibility.Enabled = enable;
            _eligibilityCheckView.DoEligibilityCheck.Enabled = enable; 
		}


		private void DeleteEligibilityCheck_Click(object sender, EventArgs e)
		{
			// This and the next two handlers re-raise the click with this control as sender and
			// empty args, so subscribers receive the detail control rather than the button.
			if (DeleteEligibilityCheck != null )
			{
				DeleteEligibilityCheck(this, EventArgs.Empty);
			}
		}

		private void ViewEligibilityCheck_Click(object sender, EventArgs e)
		{
			if (ViewEligibilityCheck != null )
			{
				ViewEligibilityCheck(this, EventArgs.Empty);
			}
		}

		private void DoEligibilityCheck_Click(object sender, System.EventArgs e)
		{
			if (DoEligibilityCheck != null )
			{
				DoEligibilityCheck(this, EventArgs.Empty);
			}
		}

		protected override void InitializeStandardButtons()
		{
			//do nothing, we do it all in our custom initialization
		}

		private void TabsSelectionChanged(object sender, EventArgs e)
		{
			// The tab title is compared case-insensitively; unlike the other forwarders, this one
			// passes on the original sender and args.
			if (String.Compare(_tabs.SelectedTab.Title, "Eligibility", true)==0)
			{
				//Let the Task know we need to refresh the Eligibility Tab
				if (EligibilityTabSelected != null)
				{
					EligibilityTabSelected(sender, e);
				}
			}

		}

		public void UpdateInsurancePlan(DataRowView rowView)
		{
			// Defaults to a full update, which also replaces phone, fax and program data and
			// resets amounts.
			UpdateInsurancePlan(rowView, true);
		}

		public void UpdateInsurancePlan(DataRowView rowView, bool updateFullInsurancePlan)
		{
			// Copies plan id, plan name, company name and plan address from the chosen plan row
			// into the current policy row. A full update also copies phone, fax and program code,
			// sets Copay and Deductible to 0, clears InsuranceProgramTypeID and sets
			// ReleaseOfInformation to 'Y'.
			DataRowView current = _bindingManager.Current as DataRowView;

			current["InsuranceCompanyPlanID"] = rowView["InsuranceCompanyPlanID"];
			current["PlanName"] = rowView["PlanName"];
			current["InsuranceCompanyName"] = rowView["InsuranceCompanyName"];

			current["AddressLine1"] = rowView["AddressLine1"];
			current["AddressLine2"] = rowView["AddressLine2"];
			current["City"] = rowView["City"];
			current["State"] = rowView["State"];
			current["ZipCode"] = rowView["ZipCode"];

			if (updateFullInsurancePlan)
			{
				current["Phone"] = rowView["Phone"];
				current["PhoneExt"] = rowView["PhoneExt"];
				current["Fax"] = rowView["Fax"];
				current["FaxExt"] = rowView["FaxExt"];
				current["Copay"] = 0;
				current["Deductible"] = 0;
				current["InsuranceProgramCode"] = rowView["InsuranceProgramCode"];
				current["InsuranceProgramTypeID"] = DBNull.Value;
				current["ReleaseOfInformation"] = RELEASE_OF_INFORMATION_DEFAULT_VALUE;
			}
			
			// EndEdit commits the changed columns to the row, and Refresh then reloads the bound
			// controls so the screen shows the new plan values.
			current.EndEdit();
			_bindingManager.Refresh();
		}

		public void InsurancePolicyFocus()
		{
			_general.Policy.Focus();
		}

		public void InsuranceProgramTypeValueChanged()
		{
			_general.InsuranceProgramType_ValueChanged();
		}

		protected override void EnforceSecurity()
		{
            // The General editor receives the mode before it is narrowed by permissions below.
            _general._readOnly = ReadOnly;
            if (Editing)
            {
                // The |= can only turn read-only on, never off. Example: an editable control
                // editing an existing policy without InsurancePolicyModify becomes read-only, and
                // its Save button is disabled. Assigning ReadOnly here also updates the
                // eligibility viewer through the setter.
                ReadOnly |= !SystemSettingsController.HasPermission(SecurityPermission.InsurancePolicyModify);
            }
            else
            {
                ReadOnly |= !SystemSettingsController.HasPermission(SecurityPermission.InsurancePolicyInsert);
            }

			if (_saveButton != null)
			{
				_saveButton.Enabled = !ReadOnly;
			}

			//Kb# 20637
			_general.Relation.Enabled = !ReadOnly;
			_general.DOB.Enabled = !ReadOnly;
			_general.Gender.Enabled = !ReadOnly;

			// Choosing a plan needs InsurancePlanView and a writable control.
			_general.InsuranceBtn.Enabled = SystemSettingsController.HasPermission(SecurityPermission.InsurancePlanView) && !ReadOnly;
			base.EnforceSecurity();
		}

		private void Init()
		{
			// Forwards the editor's plan selection and the plan field's double-click as
			// SelectInsurancePlan and ShowInsurancePlan.
			_general.SelectInsurancePlan += new EventHandler(General_SelectInsurancePlan);

			_general.Insurance.DoubleClicked += new EventHandler(General_Insurance_DoubleClicked);
			
		}

		private void BindData( DataView data )
		{
			DataTable table = data.Table;
			// Subscribes to every column change of the underlying table; the handler does nothing.
			table.ColumnChanged += new DataColumnChangeEventHandler(General_DataColumnChanged);

			// Taken from this control's BindingContext for the same view the bindings use, so
			// every bound control tracks one shared current row.
			_bindingManager = (CurrencyManager)this.BindingContext[data];

			base.AddBinding( _general.Insurance, "Text", data, "DisplayName");

			// Country lists are assigned before the AddressCountry bindings are added; when
			// Countries was not set, both country controls get no list.
			if(_dvCountries != null)
			{
				_general.Address.CountryDataSource = _dvCountries;
				_general.Address.CountryDisplayMember = "LongName";
				_general.Address.CountryValueMember = "LongName";

				_general.insuredAddress.CountryDataSource = _dvCountries;
				_general.insuredAddress.CountryDisplayMember = "LongName";
				_general.insuredAddress.CountryValueMember = "LongName";
			}
			
			base.AddBinding( _general.Address, "AddressStreetLine1", data, "AddressLine1");
			base.AddBinding( _general.Address, "AddressStreetLine2", data, "AddressLine2");
			base.AddBinding( _general.Address, "AddressCity", data, "City" );
			base.AddBinding( _general.Address, "AddressState", data, "State" );
			Binding zipCodeBinding;
			zipCodeBinding = base.AddBinding( _general.Address, "AddressZipCode", data, "ZipCode" );
			// Format converts the stored zip code for display and Parse converts the typed text
			// back before it is written to the row; phone and fax bindings below work the same
			// way.
			zipCodeBinding.Format += ConversionUtil.FormatZipCode;
			zipCodeBinding.Parse += ConversionUtil.ParseZipCode;
			base.AddBinding( _general.Address, "AddressCountry", data, "Country" );

			base.AddBinding( _general.AdjusterName, "Prefix", data, "ADJUSTERPREFIX");
			base.AddBinding( _general.AdjusterName, "FirstName", data, "ADJUSTERFIRSTNAME");
			base.AddBinding( _general.AdjusterName, "MiddleName", data, "ADJUSTERMIDDLENAME");
			base.AddBinding( _general.AdjusterName, "LastName", data, "ADJUSTERLASTNAME");
			base.AddBinding( _general.AdjusterName, "Suffix", data, "ADJUSTERSUFFIX");

			Binding phoneNumberBinding = base.AddBinding(_general.PhoneNumber, "Text", data, "Phone");
			phoneNumberBinding.Format += ConversionUtil.FormatPhoneNumber;
			phoneNumberBinding.Parse += ConversionUtil.ParsePhoneNumber;
			base.AddBinding(_general.PhoneNumberExt, "Text", data, "PhoneExt");

			Binding faxNumberBinding = base.AddBinding(_general.FaxNumber, "Text", data, "Fax");
			faxNumberBinding.Format += ConversionUtil.FormatPhoneNumber;
			faxNumberBinding.Parse += ConversionUtil.ParsePhoneNumber;
			base.AddBinding(_general.FaxNumberExt, "Text", data, "FaxExt");

			base.AddBinding( _general.Policy, "Text", data, "PolicyNumber");
			base.AddBinding( _general.Group, "Text", data, "GroupNumber");

			// Copay and Deductible are shown with currency decimal places and parsed back through
			// ParseCurrencyPositive.
			base.AddBinding( _general.Copay, "Text", data, "Copay", 
				new ConvertEventHandler(ConversionUtil.FormatCurrencyDecimalPlaces), 
				new ConvertEventHandler(ConversionUtil.ParseCurrencyPositive) );
			base.AddBinding( _general.Deductible, "Text", data, "Deductible", 
				new ConvertEventHandler(ConversionUtil.FormatCurrencyDecimalPlaces), 
				new ConvertEventHandler(ConversionUtil.ParseCurrencyPositive) );
			base.AddBinding( _general.EffectiveStart, "ObjectValue", data, "PolicyStartDate" );
			base.AddBinding( _general.EffectiveEnd, "ObjectValue", data, "PolicyEndDate" );

			base.AddBinding( _general.ActiveCheckbox, "Checked", data, "Active" );

			base.AddBinding( _general.GroupNameEdit, "Text", data, "GroupName" );
			
			base.AddBinding( _general.Relation, "SelectedValue", data, "RELATIONTOINSURED" );
			base.AddBinding( _general.FullName, "Prefix", data, "INSUREDPREFIX" );	//Kb# 20637
			base.AddBinding( _general.FullName, "FirstName", data, "INSUREDFIRSTNAME" );
			base.AddBinding( _general.FullName, "MiddleName", data, "INSUREDMIDDLENAME" );
			base.AddBinding( _general.FullName, "LastName", data, "INSUREDLASTNAME" );
			base.AddBinding( _general.FullName, "Suffix", data, "INSUREDSUFFIX" );	//Kb# 20637
			base.AddBinding( _general.insuredAddress, "AddressStreetLine1", data, "INSUREDADDRESSLINE1" );
			base.AddBinding( _general.insuredAddress, "AddressStreetLine2", data, "INSUREDADDRESSLINE2" );
			base.AddBinding( _general.insuredAddress, "AddressCity", data, "INSUREDCITY" );
			base.AddBinding( _general.insuredAddress, "AddressState", data, "INSUREDSTATE" );
			zipCodeBinding = base.AddBinding( _general.insuredAddress, "AddressZipCode", data, "INSUREDZIPCODE" );
			zipCodeBinding.Format += ConversionUtil.FormatZipCode;
			zipCodeBinding.Parse += ConversionUtil.ParseZipCode;
			base.AddBinding( _general.insuredAddress, "AddressCountry", data, "INSUREDCOUNTRY" );
			
			// The SSN has a Parse handler only, so typed text is converted on the way into the row
			// but the stored value is shown as is.
			Binding ssnBinding = base.AddBinding(_general.InsuredSSN, "Text", data, "INSUREDSSN");
			ssnBinding.Parse += ConversionUtil.ParseSSN;

			base.AddBinding( _general.DOB, "ObjectValue", data, "INSUREDDOB" );
			base.AddBinding( _general.Gender, "SelectedValue", data, "INSUREDGENDER" );
			base.AddBinding( _general.PatientPolicy, "Text", data, "DependentPolicyNumber" );
			base.AddBinding( _general.EmployerPolicy, "ObjectValue", data, "INSUREDTHROUGHEMPLOYER" );
			base.AddBinding( _general.Employer, "Text", data, "INSUREDEMPLOYER" );

			base.AddBinding( this._general.Notes, "Text",data, "Notes");

			base.AddBinding( _general.InsuranceProgramType, "SelectedValue", data, "InsuranceProgramTypeID" );
			base.AddBinding( _general.ReleaseOfInformation, "SelectedValue", data, "ReleaseOfInformation" );

			// Runs after every binding exists, so the read-only state is applied to fully bound
			// controls.
			EnforceSecurity();
            
			// From now on, relation changes may prefill or clear insured fields.
			bound = true;
		}

		/// <summary>
		/// False until BindData has finished; before that, relation change events only set the
		/// enabled state of the insured controls.
		/// </summary>
		bool bound;
        /// <summary>
        /// The first relation change after binding only resets this flag, so it neither prefills
        /// nor clears the insured fields.
        /// </summary>
        private bool ignoreFirstBind = true;
		public void ClearBindings()
		{
			// Removes data bindings from four General controls: the employer flag, adjuster name,
			// insured full name and active checkbox.
			_general.EmployerPolicy.DataBindings.Clear();
			_general.AdjusterName.DataBindings.Clear();
			_general.FullName.DataBindings.Clear();
			_general.ActiveCheckbox.DataBindings.Clear();
		}

		private void SaveAddAnother_Click(object sender, EventArgs e)
		{
			// Commits pending control edits to the row before the event, so the handler saving the
			// policy sees the typed values.
			_bindingManager.EndCurrentEdit();
			if (SaveAndAddAnother != null)
			{
				SaveAndAddAnother(this, null);
			}
		}

		private void General_SelectInsurancePlan(object sender, EventArgs e)
		{
			if (SelectInsurancePlan != null)
			{
				// Raised with this control as sender and null args.
				SelectInsurancePlan(this, null);
			}
		}

		private void General_Insurance_DoubleClicked(object sender, EventArgs e)
		{
			if (ShowInsurancePlan != null )
			{
				ShowInsurancePlan(this, null);
			}
		}

		private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
		}

		/// <summary>
		/// Acts on the user's change of the 'patient relation to insured'
		/// </summary>
		private void General_PatientRelationToInsuredChanged(object sender, EventArgs e)
		{
			// True only when the patient is not the insured and the control is writable. Once
			// bound, a true value prefills the insured fields if every name and address part is
			// blank. A false value clears them, and this happens for a read-only control as well
			// as for a self relation. Example: switching from self to spouse on a new policy with
			// empty insured fields prefills them.
			bool enableWithSkipCheck = !_general.RelationshipToSelf && !ReadOnly;
			if (bound)
			{
                if (ignoreFirstBind)
                {
                    ignoreFirstBind = false;
                }
                else if (enableWithSkipCheck)
				{
					//Fields are not filled in, so fill them in
					if (_general.FullName.FullName == "" 
						&& _general.insuredAddress.AddressStreetLine1 == "" 
						&& _general.insuredAddress.AddressStreetLine2 == "" 
						&& _general.insuredAddress.AddressCity == ""
						&& _general.insuredAddress.AddressState == ""
						&& _general.insuredAddress.AddressZipCode == ""
						&& _general.insuredAddress.AddressCountry == "")
					{
						PreloadInsuredInfo();
					}
				}
				else
				{
					//Clear values

					_general.FullName.FullName = "";
					_general.insuredAddress.Clear();

					_general.InsuredSSN.Text = "";
					_general.DOB.ObjectValue = null;
					// Index 0 selects the first entry of the gender list.
					_general.Gender.SelectedIndex = 0;

					_general.PatientPolicy.Text = "";
				}
			}

			// Name, address, policy number, SSN, DOB and gender are editable only when
			// enableWithSkipCheck holds, whether or not the control is bound yet.
			_general.FullName.Enabled = enableWithSkipCheck;
			_general.insuredAddress.Enabled = enableWithSkipCheck;
			_general.PatientPolicy.Enabled = enableWithSkipCheck;
			
			_general.InsuredSSN.Enabled = enableWithSkipCheck;
			_general.DOB.Enabled = enableWithSkipCheck;
			_general.Gender.Enabled = enableWithSkipCheck;
		}

		/// <summary>
		/// Acts on the user's change of the 'employer policy'
		/// </summary>
		private void General_EmployerPolicyChanged(object sender, EventArgs e)
		{
			bool isSameCompanyEmployeeInsurance = false;
			try
			{
				// The cast throws when the value is null or not a bool, and the empty catch then
				// leaves the flag false; only a true value copies the employer, and unchecking
				// leaves the employer text unchanged.
				isSameCompanyEmployeeInsurance = (bool)_general.EmployerPolicy.ObjectValue;
			}
			catch
			{}
		
			if (isSameCompanyEmployeeInsurance)
			{
				CopyDefaultEmployer();
			}
		}
		private void CopyDefaultEmployer()
		{
			// Uses the first patient row; an empty view or an empty EmployerName leaves the
			// employer text unchanged.
			if (_patientData.Count < 1)
			{
				return;
			}

			DataRowView patientData = _patientData[0];
			if ("" != Convert.ToString(patientData["EmployerName"]))
			{
				_general.Employer.Text = Convert.ToString(patientData["EmployerName"]);
			}
		}

		/// <summary>
		/// Provides mechanism for preloading insurance fields
		/// </summary>
		private void PreloadInsuredInfo()
		{
			// Name and address each choose their source independently. Example: with a different
			// guarantor who is not self and has a name but no address, the insured gets the
			// guarantor's name and the patient's address. DOB and SSN come only from the
			// guarantor, and only when the practice feature flag is on.
			if (CanUseGuarantorName())
			{
				CopyGuarantorNameToInsuredName();
			}
			else
			{
				CopyPatientNameToInsuredName();
			}

			if (CanUseGuarantorAddress())
			{
				CopyGuarantorAddressToInsuredAddress();
			}
			else
			{
				CopyPatientAddressToInsuredAddress();
			}

			if (PracticeController.GuarantorInfoFeatureEnabled && CanUseGuarantorDOBAndSSN())
			{
				CopyGuarantorDOBSSNToInsuredDOBSSN();
			}
			
			//Fire update
			foreach (Binding data in _bindingManager.Bindings)
			{
				data.WriteValue();
			}
		}

		/// <summary>
		/// Checks to see if the guarantor (name) can be used
		/// </summary>
		/// <returns>Returns true if the data can be used, else false when the data cannot be used</returns>
		private bool CanUseGuarantorName()
		{
			// Indexes row 0 directly, so at least one patient row is required. Returns true only
			// when GuarantorDifferent is true, a guarantor row exists, its relation is not self,
			// and at least one of first, middle or last name is non-blank.
			DataRowView patientData = _patientData[0];
			if (Convert.ToBoolean(patientData["GuarantorDifferent"]))
			{
				if (_guarantorData.Count < 1)
				{
					return false;
				}

				DataRowView guarantorData = _guarantorData[0];
				if (Convert.ToString(guarantorData["RelationToPatient"]) != RELATION_TO_PATIENT_SELF)
				{
					if (	   Convert.ToString(guarantorData["FirstName"]) == "" 
							&& Convert.ToString(guarantorData["MiddleName"]) == "" 
							&& Convert.ToString(guarantorData["LastName"]) == "")
					{
						return false;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks to see if the guarantor (address) can be used
		/// </summary>
		/// <returns>Returns true if the data can be used, else false when the data cannot be used</returns>
		private bool CanUseGuarantorAddress()
		{
			// Same rules as CanUseGuarantorName, but tested against the six address columns; a
			// guarantor with all six blank is not used.
			DataRowView patientData = _patientData[0];
			if (Convert.ToBoolean(patientData["GuarantorDifferent"]))
			{
				if (_guarantorData.Count < 1 )
				{
					return false;
				}

				DataRowView guarantorData = _guarantorData[0];
				if (Convert.ToString(guarantorData["RelationToPatient"]) != RELATION_TO_PATIENT_SELF)
				{
					if (	   Convert.ToString(guarantorData["AddressLine1"]) == "" 
							&& Convert.ToString(guarantorData["AddressLine2"]) == "" 
							&& Convert.ToString(guarantorData["City"]) == ""
							&& Convert.ToString(guarantorData["ZipCode"]) == ""
							&& Convert.ToString(guarantorData["State"]) == ""
							&& Convert.ToString(guarantorData["Country"]) == "")
					{
						return false;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks to see if the guarantor (DOB and SSN) can be used
		/// </summary>
		/// <returns>Returns true if the data can be used, else false when the data cannot be used</returns>
		private bool CanUseGuarantorDOBAndSSN()
		{
			// Unlike the name and address checks, this one does not test whether the guarantor's
			// DOB or SSN are blank.
			DataRowView patientData = _patientData[0];
			if (!Convert.ToBoolean(patientData["GuarantorDifferent"]))
			{
				return false;
			}

			if (_guarantorData.Count < 1)
			{
				return false;
			}

			DataRowView guarantorData = _guarantorData[0];
			if (System.Convert.ToString(guarantorData["RelationToPatient"]) != RELATION_TO_PATIENT_SELF)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies the Guarantor data on to the Insurance Name
		/// </summary>
		private void CopyGuarantorNameToInsuredName()
		{
			if (_guarantorData.Count < 1)
			{
				return;
			}
			// Blank or DBNull columns become empty strings and overwrite all five name parts.
			DataRowView guarantorData = _guarantorData[0];
			
			_general.FullName.FirstName	= Convert.ToString(guarantorData["FirstName"]);
			_general.FullName.MiddleName	= Convert.ToString(guarantorData["MiddleName"]);
			_general.FullName.LastName	= Convert.ToString(guarantorData["LastName"]);
			_general.FullName.Prefix	= Convert.ToString(guarantorData["Prefix"]);
			_general.FullName.Suffix	= Convert.ToString(guarantorData["Suffix"]);
		}

		/// <summary>
		/// Copies the Guarantor data on to the Insurance Address
		/// </summary>
		private void CopyGuarantorAddressToInsuredAddress()
		{
			if (_guarantorData.Count < 1)
			{
				return;
			}
			DataRowView guarantorData = _guarantorData[0];

			_general.insuredAddress.AddressStreetLine1		= Convert.ToString(guarantorData["AddressLine1"]);
			_general.insuredAddress.AddressStreetLine2		= Convert.ToString(guarantorData["AddressLine2"]);
			_general.insuredAddress.AddressCity				= Convert.ToString(guarantorData["City"]);
			_general.insuredAddress.AddressZipCode			= Convert.ToString(guarantorData["ZipCode"]);
			_general.insuredAddress.AddressState			= Convert.ToString(guarantorData["State"]);
			_general.insuredAddress.AddressCountry			= Convert.ToString(guarantorData["Country"]);
		}

		/// <summary>
		/// Copies the Guarantor data on to the Insurance DOB&SSN
		/// </summary>
		private void CopyGuarantorDOBSSNToInsuredDOBSSN()
		{
			if (_guarantorData.Count < 1)
			{
				return;
			}
            DataRowView guarantorData = _guarantorData[0];

            // The SSN is always overwritten, possibly with an empty string, but the DOB is set
            // only when the guarantor has one, so an empty DOB leaves the control's value as it
            // was.
            string theDOB = Convert.ToString(guarantorData["DOB"]);
			_general.InsuredSSN.Text = Convert.ToString(guarantorData["SSN"]);
            if (String.IsNullOrEmpty(theDOB) == false)
            {
                _general.DOB.ObjectValue = Convert.ToDateTime(theDOB);
            }
        }

		/// <summary>
		/// Copies the Patient data on to the Insurance Name
		/// </summary>
		private void CopyPatientNameToInsuredName()
		{
			if (_patientData.Count < 1)
			{
				return;
			}
			// Blank or DBNull columns become empty strings and overwrite all five name parts.
			DataRowView patientData = _patientData[0];

			_general.FullName.FirstName		= Convert.ToString(patientData["FirstName"]);
			_general.FullName.MiddleName	= Convert.ToString(patientData["MiddleName"]);
			_general.FullName.LastName		= Convert.ToString(patientData["LastName"]);
			_general.FullName.Prefix		= Convert.ToString(patientData["Prefix"]);
			_general.FullName.Suffix		= Convert.ToString(patientData["Suffix"]);
		}

		/// <summary>
		/// Copies the Patient data on to the Insurance Address
		/// </summary>
		private void CopyPatientAddressToInsuredAddress()
		{
			if (_patientData.Count < 1)
			{
				return;
			}
			// Blank or DBNull columns become empty strings and overwrite all six address parts.
			DataRowView patientData = _patientData[0];

			_general.insuredAddress.AddressStreetLine1	= Convert.ToString(patientData["AddressLine1"]);
			_general.insuredAddress.AddressStreetLine2	= Convert.ToString(patientData["AddressLine2"]);
			_general.insuredAddress.AddressCity			= Convert.ToString(patientData["City"]);
			_general.insuredAddress.AddressZipCode		= Convert.ToString(patientData["ZipCode"]);
			_general.insuredAddress.AddressState		= Convert.ToString(patientData["State"]);
			_general.insuredAddress.AddressCountry		= Convert.ToString(patientData["Country"]);
		}

		public DataSet EligibilityColumns
		{
			set
			{
				// Supplies the grid's column definitions as a DataSet.
				_eligibilityCheckView.Grid.Columns = value;
			}
		}

		public DataView EligibilityDataSource
		{
			set
			{
				// Needs Data bound first, since it reads the current policy row. Example: policy
				// id 42 gives the filter "InsurancePolicyID = 42 OR InsurancePolicyID IS NULL". A
				// new view over the same table is built on each assignment, sorted by
				// InsurancePolicyID, and the history view and delete buttons are enabled only when
				// it has rows.
				DataRowView current = _bindingManager.Current as DataRowView;
				// Shows checks for this policy plus those with no policy id yet. The id is put
				// straight into the filter text; a new row with no id yet shows only checks with
				// no policy id.
				string policyId = Convert.ToString(current["InsurancePolicyID"]);
				string filter = policyId == "" ? "InsurancePolicyID IS NULL" : string.Format("InsurancePolicyID = {0}"+" OR InsurancePolicyID IS NULL",policyId);
				_eligibilityData = new DataView(value.Table, filter, "InsurancePolicyID", DataViewRowState.CurrentRows );

				_eligibilityCheckView.Grid.DataSource = _eligibilityData;

				EnableEligibilityHistroryViewAndDelete(_eligibilityData.Count > 0);
			}
		}

		public void EnableEligibilityHistroryViewAndDelete(bool enable)
		{
			// Enables or disables both history buttons together; the task and the grid row handler
			// both call it.
			_eligibilityCheckView.ViewEligibilityCheck.Enabled = enable;
			_eligibilityCheckView.DeleteEligibilityCheck.Enabled = enable;
		}

		public EligibilityCheckViewer EligibilityCheckView
		{
			get {return _eligibilityCheckView;}
		}

		
		protected override void Dispose( bool disposing )
		{
			// The _disposed guard disposes the log panel at most once, while the finally block
			// passes every call on to the base class, including repeated ones.
			try 
			{
				if(!_disposed) 
				{
					if( disposing )
					{
						// Dispose other objects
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
