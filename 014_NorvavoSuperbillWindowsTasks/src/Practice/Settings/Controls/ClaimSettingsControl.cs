/*
 * Hosts a claim settings form inside a template control: it binds a one-row DataView of claim
 * settings to the inputs of a ClaimSettingsGeneral panel and writes the edits back into that row
 * on Save. The constructor builds the panel, wires its events and fills the location, billing-mode
 * and number-type lists. A caller then assigns RecordForEdit, which binds the row, loads four
 * provider and four group number entries into the grids, and applies the row's insurance company
 * and taxonomy. Toggle handlers recompute which override and advanced controls are visible or
 * enabled whenever a check or selection changes. Callers run the Validate methods and ValidateZip4
 * themselves, and supply insurance company and specialty choices through SetInsuranceCompany and
 * SetTaxonomy after the matching events fire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls {
	/// <summary>
	/// Row zero of _view is the record being edited, and most members read or write _view[0].
	/// RecordForEdit must therefore be given a view with at least one row before Save, the override
	/// toggles or the validators that touch the row are used.
	/// </summary>
	public class ClaimSettingsControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl {
		#region Constants

		/// <summary>
		/// Represents the maximum number of number entry items allowed per grid
		/// </summary>
		private const int MAX_NUMBER_COUNT = 4;

		#endregion

		#region Fields

		/// <summary>
		/// Used only by BindServiceLocation to load this practice's locations, so it is assigned
		/// before InitializeGeneral runs.
		/// </summary>
		private readonly int _practiceID;

		/// <summary>
		/// The panel that holds every input this control binds, shows or hides; it is created in
		/// InitializeGeneral, so nothing that touches it may run before the constructor calls that
		/// method.
		/// </summary>
		private ClaimSettingsGeneral _general;

		/// <summary>
		/// Assigned only through RecordForEdit; every read and write of claim setting values goes
		/// through its first row.
		/// </summary>
		private DataView _view;

		/// <summary>
		/// Holds 0 when no specific company is chosen, which SetInsuranceCompany derives from
		/// DBNull; ValidateInsuranceCompanyAndLocation treats 0 as "All".
		/// </summary>
		protected internal int _insuranceCompanyID;

		protected internal string _locationName;

		/// <summary>
		/// Location list from the broker, with an "All" row whose ServiceLocationID is DBNull
		/// placed at index 0 by ShowAllLocations.
		/// </summary>
		private DataTable _locations;

		private IContainer components;

		#endregion

		#region Events

		/// <summary>
		/// The control does no lookup of its own when the insurance company button is clicked;
		/// SetInsuranceCompany is the entry point for applying a chosen company.
		/// </summary>
		public event EventHandler InsuranceCompanySelect;

		public event EventHandler InsuranceCompanyCleared;

		/// <summary>
		/// As with the insurance company, a chosen specialty is applied through SetTaxonomy, and a
		/// cleared one through ClearTaxonomy.
		/// </summary>
		public event EventHandler SpecialtySelect;

		public event EventHandler SpecialtyCleared;

		/// <summary>
		/// Raised only after Event_Save has committed the bindings and copied the grid entries and
		/// display text into the row.
		/// </summary>
		public event EventHandler OKButtonPressed;

		public event EventHandler CancelButtonPressed;

		#endregion

		#region Instance Constructors

		/// <summary>
		/// Initializes a new instance of the ClaimSettingsControl class
		/// </summary>
		public ClaimSettingsControl(int practiceID) {
			// Creates the components container first, so Dispose has something to release.
			InitializeComponent();
			// Must be set before InitializeGeneral, because BindServiceLocation queries by this
			// ID.
			_practiceID = practiceID;
			InitializeGeneral();
			// Adds Save, then Cancel, to the template's button area.
			this.AddButtons();
		}

		#endregion

		#region Instance Properties

		/// <summary>
		/// Returns the View associated with this control
		/// </summary>
		public DataView View {
			get {return _view;}
		}

		/// <summary>
		/// The rendering provider controls and the insurance company controls are shown as
		/// alternatives: true shows the rendering provider label and edit and hides the company
		/// button and edit, false does the reverse. The getter reads only the label's visibility.
		/// </summary>
		public bool RenderingProviderVisible {
			set {
				_general.RenderingProviderLabel.Visible = _general.RenderingProviderEdit.Visible = value;

				_general.InsuranceCompanyButton.Visible = _general.InsuranceCompanyEdit.Visible = !value;
			}
			get {
				return _general.RenderingProviderLabel.Visible;
			}
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// A null ID is ignored entirely, while DBNull means all companies. For example, (DBNull,
		/// "North") sets the edit text to "", _insuranceCompanyID to 0, and writes DBNull and "All"
		/// into the row. (7, "North") shows "North", stores 7, and writes both values to the row.
		/// </summary>
		public void SetInsuranceCompany(object insuranceCompanyID, string insuranceCompanyName) {
			if (insuranceCompanyID == null) return;
			if (insuranceCompanyID == DBNull.Value) {
				insuranceCompanyName = "All";
			}

			// A real company whose name is "All" is also shown as a blank edit.
			_general.InsuranceCompanyEdit.Text = insuranceCompanyName == "All" ? "" : insuranceCompanyName;
			// Any value other than DBNull must be a boxed int for this cast.
			_insuranceCompanyID = insuranceCompanyID == DBNull.Value ? 0 : (int)insuranceCompanyID;

			// The row is updated only when the view has a record; the ID field and the edit text
			// are set either way.
			if (_view.Count > 0) {
				_view[0]["InsuranceCompanyID"] = insuranceCompanyID;
				_view[0]["InsuranceCompanyName"] = insuranceCompanyName;
			}
		}

		/// <summary>
		/// The row's three taxonomy columns are overwritten only when a code is given. The display
		/// text depends on the feature flag. For example, ("Internal Medicine", "Cardiology",
		/// "ABC123") becomes "Internal Medicine -- Cardiology (ABC123)" with the flag on, and
		/// "Internal Medicine -- Cardiology" with it off.
		/// </summary>
		public void SetTaxonomy(string taxonomyCode, string taxonomySpecialty, string taxonomyClassification) {
			if (_view.Count == 0) return;

			if (!string.IsNullOrEmpty(taxonomyCode)) {
				_view[0]["TaxonomyCode"] = taxonomyCode;
				_view[0]["TaxonomyCodeClassification"] = taxonomyClassification;
				_view[0]["TaxonomySpecialtyName"] = taxonomySpecialty;
			}

			string codeString = string.Empty;
			if (PracticeController.PlatformUpdateReferringTaxonomyFeatureEnabled) {
				codeString = string.Format("{0} -- {1} ({2})", taxonomySpecialty, taxonomyClassification, taxonomyCode);
			}
			else {
				codeString = string.Format("{0} -- {1}", taxonomySpecialty, taxonomyClassification);
			}

			// The text " -- " arises only when the flag is off and both names are empty. With an
			// empty code the edit keeps whatever text it already had.
			if (codeString != " -- " && !string.IsNullOrEmpty(taxonomyCode))
				_general.SpecialtyEdit.Text = codeString;

		}

		/// <summary>
		/// Blanks the edit but nulls only TaxonomyCode; the specialty and classification columns
		/// keep their values.
		/// </summary>
		public void ClearTaxonomy() {
			if (_view.Count == 0) return;

			_general.SpecialtyEdit.Text = string.Empty;
			_view[0]["TaxonomyCode"] = DBNull.Value;
		}

		/// <summary>
		/// Called from Event_Save with the ServiceLocationID and Name of the selected location row.
		/// </summary>
		public void SetLocation(object locationID, string locationName) {
			if (_view.Count > 0) {
				_view[0]["LocationID"] = locationID;
				_view[0]["ServiceLocationName"] = locationName;
			}
		}

		/// <summary>
		/// Each assignment adds a new set of bindings to the panel controls and reloads the grids
		/// from row zero, which it reads directly.
		/// </summary>
		public DataView RecordForEdit {
			get {
				return _view;
			}
			set {
				_view = value;

				// SelectedValue bindings on the combos rely on their DataSource and ValueMember,
				// which the constructor has already set.
				_general.LocationEdit.DataBindings.Add("SelectedValue", _view, "LocationID");
				_general.NPIModeEdit.DataBindings.Add("SelectedValue", _view, "ClaimSettingsNPITypeID");
				_general.OverrideNPICheck.DataBindings.Add("Checked", _view, "NPIOverrideFlag");
				_general.GroupNPIOverrideEdit.DataBindings.Add("Text", _view, "NPIOverrideValue");
				_general.IndividualNPIOverrideEdit.DataBindings.Add("Text", _view, "IndNPIOverrideValue");

				_general.TaxIDEdit.DataBindings.Add("SelectedValue", _view, "ClaimSettingsTaxIDTypeID");
				_general.OverrideTaxIDCheck.DataBindings.Add("Checked", _view, "TaxIDOverrideFlag");
				_general.TaxIDOverrideEdit.DataBindings.Add("Text", _view, "TaxIDOverrideValue");

				_general.SubmitterNumberEdit.DataBindings.Add("Text", _view, "SubmitterNumber");

				_general.ShowAdvancedSettingsCheck.DataBindings.Add("Checked", _view, "ShowAdvancedSettings");

				_general.PracticeSettingsOverridePracticeNameCheckBox.DataBindings.Add("Checked", _view, "OverridePracticeNameFlag");
				_general.PracticeSettingsOverridePracticeAddress.DataBindings.Add("Checked", _view, "OverridePracticeAddressFlag");
				// AddBinding is used where the Binding object is needed afterwards, as for the zip
				// code Format and Parse handlers below.
				AddBinding(_general.PracticeSettingsNameEdit, "Text", _view, "OverridePracticeName");

				AddBinding(_general.PracticeSettingsPracticeAddress, "AddressStreetLine1", _view, "OverridePracticeAddressLine1");
				AddBinding(_general.PracticeSettingsPracticeAddress, "AddressStreetLine2", _view, "OverridePracticeAddressLine2");
				AddBinding(_general.PracticeSettingsPracticeAddress, "AddressCity", _view, "OverridePracticeCity");
				AddBinding(_general.PracticeSettingsPracticeAddress, "AddressState", _view, "OverridePracticeState");

				AddBinding(_general.PracticeSettingsPracticeAddress, "AddressCountry", _view, "OverridePracticeCountry");
				Binding zipBinding = AddBinding(_general.PracticeSettingsPracticeAddress, "AddressZipCode", _view, "OverridePracticeZipCode");
				// Format converts the stored zip code for display in the address control, and
				// Parse converts the entered text back before it reaches the row.
				zipBinding.Format += ConversionUtil.FormatZipCode;
				zipBinding.Parse += ConversionUtil.ParseZipCode;

				_general.PracticeSettingsOverridePayToAddress.DataBindings.Add("Checked", _view, "OverridePayToAddressFlag");
				AddBinding(_general.PracticeSettingsPayToAddress, "AddressStreetLine1", _view, "OverridePayToAddressLine1");
				AddBinding(_general.PracticeSettingsPayToAddress, "AddressStreetLine2", _view, "OverridePayToAddressLine2");
				AddBinding(_general.PracticeSettingsPayToAddress, "AddressCity", _view, "OverridePayToCity");
				AddBinding(_general.PracticeSettingsPayToAddress, "AddressState", _view, "OverridePayToState");
				AddBinding(_general.PracticeSettingsPayToAddress, "AddressCountry", _view, "OverridePayToCountry");
				AddBinding(_general.PayToSettingsNameEdit, "Text", this._view, "OverridePayToName");
				Binding zipBinding1 = AddBinding(_general.PracticeSettingsPayToAddress, "AddressZipCode", _view, "OverridePayToZipCode");
				zipBinding1.Format += ConversionUtil.FormatZipCode;
				zipBinding1.Parse += ConversionUtil.ParseZipCode;
				// Runs the three override toggles once for the freshly bound values. Any override
				// that is unchecked has its controls disabled, and the practice fields are
				// refilled from the Orig columns while the pay-to address is blanked.
				TogglePracticeOverrideAddress(this, EventArgs.Empty);
				TogglePracticeOverrideName(this, EventArgs.Empty);
				TogglePayToOverrideAddress(this, EventArgs.Empty);

				_general.Field17aEdit.DataBindings.Add("SelectedValue", _view, "Field17aNumberType");
				_general.Field17aValueEdit.DataBindings.Add("Text", _view, "Field17aValue");
				_general.Field24jEdit.DataBindings.Add("SelectedValue", _view, "Field24jNumberType");
				_general.Field24jValueEdit.DataBindings.Add("Text", _view, "Field24jValue");
				_general.Field33bEdit.DataBindings.Add("SelectedValue", _view, "Field33bNumberType");
				_general.Field33bValueEdit.DataBindings.Add("Text", _view, "Field33bValue");
				_general.Field31Edit.DataBindings.Add("SelectedValue", _view, "Field31NumberType");
				_general.Field31ValueEdit.DataBindings.Add("Text", _view, "Field31Value");

				// The grids are not bound to the row. Instead, the pairs ProviderNumberType1..4
				// and ProviderNumber1..4 are copied into EDINumberEntry items, and Event_Save
				// copies them back by the same index. A DBNull number becomes "" through ToString.
				List<EDINumberEntry> providerItems = new List<EDINumberEntry>();
				for (int idx = 1; idx <= MAX_NUMBER_COUNT; idx++) {
					string colNameTemplate = string.Format("ProviderNumberType{0}", idx);
					string numberColNameTemplate = string.Format("ProviderNumber{0}", idx);
					providerItems.Add(new EDINumberEntry(_view[0][colNameTemplate], _view[0][numberColNameTemplate].ToString()));
				}

				// Group entries follow the same pattern, using the GroupNumberType1..4 and
				// GroupNumber1..4 columns.
				List<EDINumberEntry> groupItems = new List<EDINumberEntry>();
				for (int idx = 1; idx <= MAX_NUMBER_COUNT; idx++) {
					string colNameTemplate = string.Format("GroupNumberType{0}", idx);
					string numberColNameTemplate = string.Format("GroupNumber{0}", idx);
					groupItems.Add(new EDINumberEntry(_view[0][colNameTemplate], _view[0][numberColNameTemplate].ToString()));
				}

				_general.OtherProviderNumbers.DataSource = providerItems;
				_general.OtherGroupNumbers.DataSource = groupItems;

				if (_view.Count > 0) {
					// Reapplies the row's own company values so the edit shows a blank for DBNull
					// and _insuranceCompanyID is set. The normalized name ("All" for DBNull) is
					// written back to the row.
					SetInsuranceCompany(_view[0]["InsuranceCompanyID"], _view[0]["InsuranceCompanyName"].ToString());
				}

				_general.EligibilityOverrideCheckBox.DataBindings.Add("Checked", _view, "EligibilityOverride");
				_general.EligibilityNPIModeEdit.DataBindings.Add("SelectedValue", _view, "EligibilityNPITypeID");
				_general.EligibilityTaxIDEdit.DataBindings.Add("SelectedValue", this._view, "EligibilityTaxIDTypeID");

				// ToString turns DBNull into "", so a row without a taxonomy code leaves the row
				// and the specialty edit unchanged.
				SetTaxonomy(_view[0]["TaxonomyCode"].ToString(),
							_view[0]["TaxonomySpecialtyName"].ToString(),
							_view[0]["TaxonomyCodeClassification"].ToString());
			}
		}

		/// <summary>
		/// Shows the message on the panel, then scrolls it into view so the user sees it above the
		/// fields.
		/// </summary>
		public void DisplayValidationMessage(string message) {
			_general.ValidationMessage.Visible = true;
			_general.ValidationMessage.Message = message;
			this.ScrollToTop();
		}
		/// <summary>
		/// Validates the zip code in the Overrride fierlds based upon whether the incoming address 
		/// is Practice or PayTo address, before the grid stuff changes the view
		/// </summary>
		public bool ValidateZip4(string address) 
		{
			// Only the exact string "PRACTICE" selects the practice address; any other value
			// validates the pay-to address.
			GenericResponse<string> isZipValid;
			string zipCode = string.Empty;
			if (address.Equals("PRACTICE")) 
			{
				isZipValid = _general.PracticeSettingsPracticeAddress.ValidateZip4();
				zipCode = "OverridePracticeZipCode";
			}
			else 
			{
				isZipValid = _general.PracticeSettingsPayToAddress.ValidateZip4();
				zipCode = "OverridePayToZipCode";
			}
			// The normalized zip code from the address control is written only when it is valid
			// and differs from the stored value, so an equal value causes no write. The result is
			// Success either way.
			if (_view.Table.Rows.Count > 0 && isZipValid.Success && !_view[0][zipCode].ToString().Equals(isZipValid.Response)) 
				_view[0][zipCode] = isZipValid.Response;
			return isZipValid.Success;
		}

		/// <summary>
		/// Validates whether the required NPI override entries have been made
		/// </summary>
		public List<string> ValidateNPIOverrides() {
			List<string> errors = new List<string>();

			// No visible fields (override unchecked) gives no errors. One visible field means
			// individual-only mode, and that NPI must be valid even when empty. Two visible fields
			// require at least one NPI, and each non-blank one must be valid. For example, both
			// blank gives the single "must enter" error.
			int count = 0;
			count += _general.IndividualNPIOverrideEdit.Visible ? 1 : 0;
			count += _general.GroupNPIOverrideEdit.Visible ? 1 : 0;
			if (count == 1) {
				if (!NPI.IsValid(_general.IndividualNPIOverrideEdit.Text))
					errors.Add("'Individual NPI Override' is not valid.");
			}
			if (count == 2) {
				if (_general.IndividualNPIOverrideEdit.Text.Trim().Length == 0
					&& _general.GroupNPIOverrideEdit.Text.Trim().Length == 0) {
					errors.Add("You must enter a Group NPI or an Individual NPI or both in order to override this provider's NPI settings.");
				}
				else {
					if (_general.IndividualNPIOverrideEdit.Text.Trim().Length > 0 && !NPI.IsValid(_general.IndividualNPIOverrideEdit.Text))
						errors.Add("'Individual NPI Override' is not valid.");
					if (_general.GroupNPIOverrideEdit.Text.Trim().Length > 0 && !NPI.IsValid(_general.GroupNPIOverrideEdit.Text))
						errors.Add("'Group NPI Override' is not valid.");
				}
			}
			return errors;
		}

		public List<string> ValidateInsuranceCompanyAndLocation() {
			List<string> errors = new List<string>();

			// The "All" row's DBNull counts as 0; any other selected value must be an int.
			int location = (_general.LocationEdit.SelectedValue == DBNull.Value) ? 0 : (int)_general.LocationEdit.SelectedValue;

			// Fails only when both the company and the location mean "All", because such a setting
			// would not override anything specific.
			if (this._insuranceCompanyID == 0 && location == 0) {
				errors.Add("You have not selected a specific insurance company or location. If you would like to override your claim settings for a specific insurance company, then select an insurance company. If you would like to override your claim settings for all insurance companies and a specific location, then select a location.");
			}
			return errors;
		}

		/// <summary>
		/// Re-runs the check on every read, using the current combo and override field state.
		/// </summary>
		public bool SSNOverrideValid {
			get {return ValidateSSNOverride();}
		}


		public bool EINOverrideValid {
			get {return ValidateEINOverride();}
		}

		/// <summary>
		/// Each paper claim field whose number type is not the "None" row (TypeID DBNull) needs
		/// non-blank text. Each failing field adds its own error.
		/// </summary>
		public List<string> ValidatePaperClaimSettings() {
			List<string> errors = new List<string>();

			if (_general.Field17aEdit.SelectedValue != DBNull.Value && _general.Field17aValueEdit.Text.Trim().Length == 0) {
				errors.Add("You must enter a number in the 'Referring Provider #' field in the Advanced Paper Claim Settings.");
			}
			if (_general.Field24jEdit.SelectedValue != DBNull.Value && _general.Field24jValueEdit.Text.Trim().Length == 0) {
				errors.Add("You must enter a number in the 'Rendering Provider #' field in the Advanced Paper Claim Settings.");
			}
			if (_general.Field33bEdit.SelectedValue != DBNull.Value && _general.Field33bValueEdit.Text.Trim().Length == 0) {
				errors.Add("You must enter a number in the 'Group Provider #' field in the Advanced Paper Claim Settings.");
			}
			if (_general.Field31Edit.SelectedValue != DBNull.Value && _general.Field31ValueEdit.Text.Trim().Length == 0) {
				errors.Add("You must enter a number in the 'Provider License #' field in the Advanced Paper Claim Settings.");
			}
			return errors;
		}

		/// <summary>
		/// Reads the grid lists filled by RecordForEdit. Each grid adds at most one error, because
		/// the loop stops at the first typed entry with a blank number.
		/// </summary>
		public List<string> ValidateEDIClaimSettings()
		{
			List<string> errors = new List<string>();

			List<EDINumberEntry> providerItems = _general.OtherProviderNumbers.DataSource;
			List<EDINumberEntry> groupItems = _general.OtherGroupNumbers.DataSource;

			foreach (EDINumberEntry row in providerItems) {
				if (row.NumberType != DBNull.Value) {
					if (row.Number.Trim().Length == 0) {
						errors.Add("You must enter a value for any additional provider numbers you have added in the Advanced Electronic Claim Settings.");
						break;
					}
				}
			}

			foreach (EDINumberEntry row in groupItems) {
				if (row.NumberType != DBNull.Value) {
					if (row.Number.Trim().Length == 0) {
						errors.Add("You must enter a value for any additional group numbers you have added in the Advanced Electronic Claim Settings.");
						break;
					}
				}
			}
			return errors;
		}

		/// <summary>
		/// The validation message sits at the top of the panel, so scrolling it into view brings
		/// the top of the form into view.
		/// </summary>
		public void ScrollToTop() {
			_general.ScrollControlIntoView(_general.ValidationMessage);
		}

		#endregion

		#region Event Handlers

		private void Event_Save(object sender, EventArgs e) {
			// Order matters here. The selected location is written first, then the
			// CurrencyManager's EndCurrentEdit commits pending control edits into the row. Only
			// then are the grid entries and display columns written directly, before
			// OKButtonPressed is raised.
			DataRowView row = (DataRowView)_general.LocationEdit.SelectedItem;
			if (row != null) {
				SetLocation(row["ServiceLocationID"], row["Name"].ToString());
			}

			((CurrencyManager)_general.BindingContext[_view]).EndCurrentEdit();

			//Fill the various original fields for the grids
			for (int idx = 1; idx <= MAX_NUMBER_COUNT; idx++) {
				// Grid entry idx - 1 maps to column suffix idx, matching how RecordForEdit filled
				// the lists; each grid must hold at least four entries.
				EDINumberEntry row1 = _general.OtherProviderNumbers.DataSource[idx - 1];
				string colNameTemplate = string.Format("ProviderNumberType{0}", idx);
				string numberColNameTemplate = string.Format("ProviderNumber{0}", idx);
				_view[0][colNameTemplate] = row1.NumberType;
				_view[0][numberColNameTemplate] = row1.Number;
			}

			for (int idx = 1; idx <= MAX_NUMBER_COUNT; idx++) {
				EDINumberEntry row1 = _general.OtherGroupNumbers.DataSource[idx - 1];
				string colNameTemplate = string.Format("GroupNumberType{0}", idx);
				string numberColNameTemplate = string.Format("GroupNumber{0}", idx);
				_view[0][colNameTemplate] = row1.NumberType;
				_view[0][numberColNameTemplate] = row1.Number;
			}

			//Set the Display columns
			_view[0]["TaxIDDisplay"] = _general.OverrideTaxIDCheck.Checked
											? "Other"
											: _general.TaxIDEdit.SelectedIndex == 0
													? "EIN"
													: "SSN";

			// Summary columns: a checked override gives "Other". Otherwise combo index 0 gives
			// "EIN" or "Group and Individual", and index 1 gives "SSN" or "Individual". This
			// relies on the entry order set in BindModeControls.
			_view[0]["NPIDisplay"] = _general.OverrideNPICheck.Checked
										? "Other"
										: _general.NPIModeEdit.SelectedIndex == 0
												? "Group and Individual"
												: "Individual";

			
			// Raised with the Save button as sender.
			if (OKButtonPressed != null) OKButtonPressed(sender, e);
		}

		private void Event_Cancel(object sender, EventArgs e) {
			if (CancelButtonPressed != null) CancelButtonPressed(sender, e);
		}

		/// <summary>
		/// Every handler is attached before the lists are filled in InitializeGeneral, so they also
		/// observe the changes that binding makes.
		/// </summary>
		private void SetupEvents() {
			_general.NPIModeEdit.SelectedIndexChanged += Event_ToggleControls;
			_general.OverrideNPICheck.CheckedChanged += Event_ToggleControls;
			_general.TaxIDEdit.SelectedIndexChanged += Event_ToggleControls;
			_general.OverrideTaxIDCheck.CheckedChanged += Event_ToggleControls;
			_general.LocationEdit.SelectedIndexChanged += Event_ToggleControls;

			_general.ShowAdvancedSettingsCheck.CheckedChanged += Event_ToggleAdvancedSettings;
			_general.EligibilityOverrideCheckBox.CheckedChanged += Event_ToggleAdvancedSettings;
            
			_general.InsuranceCompanyButton.Click += InsuranceCompanyButton_Clicked;
            // Clearing the company edit only raises InsuranceCompanyCleared; the stored ID and row
            // values change only if SetInsuranceCompany is called.
            _general.InsuranceCompanyEdit.DeleteEvent += this.InsuranceCompanyCleared_Clicked;
			_general.Field17aEdit.SelectedValueChanged += ProviderGroupNumberTypeChanged;
			_general.Field24jEdit.SelectedValueChanged += ProviderGroupNumberTypeChanged;
			_general.Field33bEdit.SelectedValueChanged += ProviderGroupNumberTypeChanged;
			_general.Field31Edit.SelectedValueChanged += ProviderGroupNumberTypeChanged;

			_general.SpecialtyButton.Click += this.SpecialtyButton_Clicked;
			_general.SpecialtyEdit.DeleteEvent += SpecialtyButtonCleared_Clicked;
			
			_general.PracticeSettingsOverridePracticeAddress.CheckedChanged += TogglePracticeOverrideAddress;
			_general.PracticeSettingsOverridePracticeNameCheckBox.CheckedChanged += TogglePracticeOverrideName;
			_general.PracticeSettingsOverridePayToAddress.CheckedChanged += TogglePayToOverrideAddress;
		}

		/// <summary>
		/// If the query fails, the location combo is left without a data source and no message is
		/// shown.
		/// </summary>
		private void BindServiceLocation() {
			IServiceLocationBroker broker = BrokerFactory.GetServiceLocationBroker();
			QueryServiceResponse response = broker.GetServiceLocationSummaryAbridged(_practiceID);

			if (response.Success) {
				_locations = response.Data.Tables[0];
				// The "All" row is inserted before the table becomes the DataSource, so it is
				// index 0. Event_ToggleAdvancedSettings relies on that index to show the
				// eligibility overrides.
				ShowAllLocations(_locations);

				_general.LocationEdit.DataSource = _locations;
				_general.LocationEdit.DisplayMember = "Name";
				_general.LocationEdit.ValueMember = "ServiceLocationID";
			}
		}

		/// <summary>
		/// Relaxes AllowDBNull on ServiceLocationID and PlaceOfService so the placeholder row with
		/// a null ID can be inserted. Running it again adds nothing, because AllLocationExist finds
		/// the row.
		/// </summary>
		private void ShowAllLocations(DataTable table) {
			if (!AllLocationExist(table)) {
				DataRow row = table.NewRow();
				table.Columns["ServiceLocationID"].AllowDBNull = true;
				table.Columns["PlaceOfService"].AllowDBNull = true;

				row["ServiceLocationID"] = DBNull.Value;
				row["Name"] = "All";
				table.Rows.InsertAt(row, 0);
			}
		}

		/// <summary>
		/// Checks only the first row, which is where ShowAllLocations puts the placeholder; an
		/// empty table counts as missing.
		/// </summary>
		private bool AllLocationExist(DataTable table) {
			return (table.Rows.Count > 0 && table.Rows[0]["Name"].ToString() == "All");
		}

		/// <summary>
		/// Each combo gets its own list. Combos bound to the same list in one BindingContext share
		/// a current position, so one selection would move the others. Code 1 means EIN or
		/// group-and-individual NPI, which Event_ToggleControls tests as "1".
		/// </summary>
		private void BindModeControls() {
			List<ComboEntry> list = new List<ComboEntry>();
			list.Add(new ComboEntry(1, "Bill with EIN"));
			list.Add(new ComboEntry(2, "Bill with SSN"));
			_general.TaxIDEdit.DataSource = list;
			_general.TaxIDEdit.DisplayMember = "Name";
			_general.TaxIDEdit.ValueMember = "Code";

			List<ComboEntry> billingTaxIDlist = new List<ComboEntry>();
			billingTaxIDlist.Add(new ComboEntry(1, "Bill with EIN"));
			billingTaxIDlist.Add(new ComboEntry(2, "Bill with SSN"));
			_general.EligibilityTaxIDEdit.DataSource = billingTaxIDlist;
			_general.EligibilityTaxIDEdit.DisplayMember = "Name";
			_general.EligibilityTaxIDEdit.ValueMember = "Code";

			List<ComboEntry> list1 = new List<ComboEntry>();
			list1.Add(new ComboEntry(1, "Bill with Group and Individual NPI"));
			list1.Add(new ComboEntry(2, "Bill with Individual NPI Only"));
			_general.NPIModeEdit.DataSource = list1;
			_general.NPIModeEdit.DisplayMember = "Name";
			_general.NPIModeEdit.ValueMember = "Code";

			List<ComboEntry> billingNPIlist = new List<ComboEntry>();
			billingNPIlist.Add(new ComboEntry(1, "Bill with Group and Individual NPI"));
			billingNPIlist.Add(new ComboEntry(2, "Bill with Individual NPI Only"));
			_general.EligibilityNPIModeEdit.DataSource = billingNPIlist;
			_general.EligibilityNPIModeEdit.DisplayMember = "Name";
			_general.EligibilityNPIModeEdit.ValueMember = "Code";
		}

		/// <summary>
		/// The broker table is copied so the added "None" row does not alter the source. Each combo
		/// and grid lookup gets its own DataView so their selections stay independent. The "None"
		/// row has ShowInClaimSettings 1, so it passes the filter.
		/// </summary>
		private void BindNumberControls() {
			IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
			QueryServiceResponse response = broker.GetProviderNumberTypes();
			if (response.Success && response.Data.Tables.Count > 0) 
			{
				var table = response.Data.Tables[0].Copy();
				AddNoneRowToNumberTable(table);
				_general.Field17aEdit.DataSource = new DataView(table, "ShowInClaimSettings=1", "", DataViewRowState.CurrentRows);
				_general.Field24jEdit.DataSource = new DataView(table, "ShowInClaimSettings=1", "", DataViewRowState.CurrentRows);
				_general.Field31Edit.DataSource = new DataView(table, "ShowInClaimSettings=1", "", DataViewRowState.CurrentRows);
				_general.Field17aEdit.DisplayMember = _general.Field24jEdit.DisplayMember = _general.Field31Edit.DisplayMember = "TypeName";
				_general.Field17aEdit.ValueMember = _general.Field24jEdit.ValueMember = _general.Field31Edit.ValueMember = "TypeID";
				_general.OtherProviderNumbers.LookupDataSource = new DataView(table, "ShowInClaimSettings=1", "", DataViewRowState.CurrentRows);
			}

			// Group number types feed only Field33bEdit and the group grid lookup; if either query
			// fails, its controls stay without a source.
			response = broker.GetGroupNumberTypes();
			if (response.Success && response.Data.Tables.Count > 0) {
				var table = response.Data.Tables[0].Copy();
				AddNoneRowToNumberTable(table);
				_general.Field33bEdit.DataSource = new DataView(table, "ShowInClaimSettings=1", "", DataViewRowState.CurrentRows);
				_general.Field33bEdit.DisplayMember = "TypeName";
				_general.Field33bEdit.ValueMember = "TypeId";
				_general.OtherGroupNumbers.LookupDataSource = new DataView(table, "ShowInClaimSettings=1", "", DataViewRowState.CurrentRows);
			}
		}

		/// <summary>
		/// The group NPI override shows only when the override is checked and the mode is 1, while
		/// the individual override shows whenever it is checked. For example, mode 2 with the
		/// override checked shows only the individual field.
		/// </summary>
		private void Event_ToggleControls(object sender, EventArgs e) {
			bool showNPIOverride = _general.NPIModeEdit.SelectedValue != null && _general.NPIModeEdit.SelectedValue.ToString() == "1";
			_general.GroupNPIOverrideEdit.Visible = _general.GroupNPIOverrideLabel.Visible = _general.OverrideNPICheck.Checked ? showNPIOverride : false;
			_general.IndividualNPIOverrideEdit.Visible = _general.IndividualNPIOverrideLabel.Visible = _general.OverrideNPICheck.Checked;

			// The tax ID label, check text and mask switch between EIN ("00-0000000") and SSN
			// ("000-00-0000"); any value other than "1" is treated as SSN.
			bool ein = _general.TaxIDEdit.SelectedValue != null && _general.TaxIDEdit.SelectedValue.ToString() == "1";
			_general.TaxIDOverrideEdit.Visible = _general.EINOverrideLabel.Visible = _general.OverrideTaxIDCheck.Checked;
			_general.EINOverrideLabel.Text = ein ? "EIN Override:" : "SSN Override:";
			_general.OverrideTaxIDCheck.Text = ein ? "Override EIN?" : "Override SSN?";
			_general.TaxIDOverrideEdit.Mask = ein ? "00-0000000" : "000-00-0000";

			// Chained so the group number grid, which depends on the NPI mode, updates with the
			// other advanced controls.
			Event_ToggleAdvancedSettings(sender, e);
		}

		private void Event_ToggleAdvancedSettings(object sender, EventArgs e) {
			Cursor old = Cursor.Current;
			// Layout is suspended and a wait cursor is shown during the many visibility changes;
			// both are restored in finally even if a step throws.
			try {
				_general.SuspendLayout();
				Cursor.Current = Cursors.WaitCursor;
				_general.PracticeSettingSeparator.Visible = _general.PracticeSettingsNameEdit.Visible = _general.PracticeSettingsOverridePracticeNameCheckBox.Visible = _general.PracticeSettingsOverridePracticeAddress.Visible = _general.PracticeSettingsPracticeAddress.Visible = _general.PracticeSettingsNameLabel.Visible = _general.PracticeSettingsOverridePayToAddress.Visible = _general.PracticeSettingsPayToAddress.Visible = _general.PayToSettingsNameEdit.Visible = _general.lblPayToName.Visible = _general.ShowAdvancedSettingsCheck.Checked;
				_general.OtherProviderNumbers.Visible = _general.sepAdvance.Visible = _general.ShowAdvancedSettingsCheck.Checked;
				// The group number grid also requires mode 1, because group numbers apply only
				// when billing with group and individual NPI.
				_general.OtherGroupNumbers.Visible = _general.ShowAdvancedSettingsCheck.Checked && _general.NPIModeEdit.SelectedValue != null && _general.NPIModeEdit.SelectedValue.ToString() == "1";
				_general.SubmitterNumberEdit.Visible = _general.SubmitterNumberLabel.Visible = _general.SpecialtyButton.Visible = _general.SpecialtyEdit.Visible = _general.ShowAdvancedSettingsCheck.Checked;
				_general.separatorDescription1.Visible = _general.Field17aLabel.Visible = _general.Field33bLabel.Visible = _general.Field24Label.Visible = _general.Field17aEdit.Visible = _general.Field33bEdit.Visible = _general.Field24jEdit.Visible = _general.Field17aValueEdit.Visible = _general.Field33bValueEdit.Visible = _general.Field24jValueEdit.Visible = _general.Field31Label.Visible = _general.Field31ValueEdit.Visible = _general.Field31Edit.Visible = _general.ShowAdvancedSettingsCheck.Checked;
				// The eligibility overrides appear only for the "All" location at index 0, and
				// their inner fields also need the eligibility check.
				_general.EligibilityOverrideCheckBox.Visible = _general.EligibilitySeparator.Visible = _general.ShowAdvancedSettingsCheck.Checked && _general.LocationEdit.SelectedIndex == 0;
				_general.EligibilityTaxIDLabel.Visible = _general.EligibilityNPILabel.Visible = _general.EligibilityNPIModeEdit.Visible = _general.EligibilityTaxIDEdit.Visible = _general.ShowAdvancedSettingsCheck.Checked && _general.EligibilityOverrideCheckBox.Checked && _general.LocationEdit.SelectedIndex == 0;
			}
			finally {
				_general.ResumeLayout();
				Cursor.Current = old;
			}
		}

		/// <summary>
		/// Unchecking the override disables the name edit and refills it from the row's OrigName
		/// column.
		/// </summary>
		private void TogglePracticeOverrideName(object sender, EventArgs e) {
			_general.PracticeSettingsNameEdit.Enabled = _general.PracticeSettingsOverridePracticeNameCheckBox.Checked;
			if (!_general.PracticeSettingsOverridePracticeNameCheckBox.Checked) {
				_general.PracticeSettingsNameEdit.Text = _view[0]["OrigName"].ToString();
			}
		}

		/// <summary>
		/// Unchecking the override disables the address control and refills every part from the
		/// row's Orig address columns.
		/// </summary>
		private void TogglePracticeOverrideAddress(object sender, EventArgs e) {
			_general.PracticeSettingsPracticeAddress.Enabled = _general.PracticeSettingsOverridePracticeAddress.Checked;
			if (!_general.PracticeSettingsOverridePracticeAddress.Checked) {
				_general.PracticeSettingsPracticeAddress.AddressStreetLine1 = _view[0]["OrigAddressLine1"].ToString();
				_general.PracticeSettingsPracticeAddress.AddressStreetLine2 = _view[0]["OrigAddressLine2"].ToString();
				_general.PracticeSettingsPracticeAddress.AddressCity = _view[0]["OrigCity"].ToString();
				_general.PracticeSettingsPracticeAddress.AddressState = _view[0]["OrigState"].ToString();
				_general.PracticeSettingsPracticeAddress.AddressZipCode = _view[0]["OrigZipCode"].ToString();
				_general.PracticeSettingsPracticeAddress.AddressCountry = _view[0]["OrigCountry"].ToString();
			}

		}

		/// <summary>
		/// Unlike the practice address, unchecking blanks the pay-to address fields instead of
		/// restoring originals. The pay-to name is disabled but keeps its text.
		/// </summary>
		private void TogglePayToOverrideAddress(object sender, EventArgs eventArgs) {
			_general.PracticeSettingsPayToAddress.Enabled = _general.PayToSettingsNameEdit.Enabled = _general.PracticeSettingsOverridePayToAddress.Checked;
			if (!_general.PracticeSettingsOverridePayToAddress.Checked) {
				_general.PracticeSettingsPayToAddress.AddressStreetLine1 = string.Empty;
				_general.PracticeSettingsPayToAddress.AddressStreetLine2 = string.Empty;
				_general.PracticeSettingsPayToAddress.AddressCity = string.Empty;
				_general.PracticeSettingsPayToAddress.AddressState = string.Empty;
				_general.PracticeSettingsPayToAddress.AddressZipCode = string.Empty;
				_general.PracticeSettingsPayToAddress.AddressCountry = string.Empty;
			}

		}

		/// <summary>
		/// This and the three handlers below re-raise a panel event to subscribers of this control,
		/// passing the panel control as sender.
		/// </summary>
		private void InsuranceCompanyButton_Clicked(object sender, EventArgs e) {
			if (InsuranceCompanySelect != null) InsuranceCompanySelect(sender, e);
		}

		private void InsuranceCompanyCleared_Clicked(object sender, EventArgs e) {
			if (InsuranceCompanyCleared != null) InsuranceCompanyCleared(sender, e);
		}

		private void SpecialtyButton_Clicked(object sender, EventArgs e) {
			if (SpecialtySelect != null) SpecialtySelect(sender, e);
		}

		private void SpecialtyButtonCleared_Clicked(object sender, EventArgs e) {
			if (SpecialtyCleared != null) SpecialtyCleared(sender, e);
		}

		/// <summary>
		/// A number value can be entered only when a real type is selected; the "None" row's DBNull
		/// or no selection disables the edit and clears its text. For example, choosing "None" in
		/// Field17aEdit empties and disables Field17aValueEdit.
		/// </summary>
		private void ProviderGroupNumberTypeChanged(object sender, EventArgs e) {
			ComboBox box = (ComboBox)sender;
			if (box == _general.Field17aEdit) {
				_general.Field17aValueEdit.Enabled = (box.SelectedValue != null && box.SelectedValue != DBNull.Value);
				_general.Field17aValueEdit.Text = (_general.Field17aValueEdit.Enabled) ? _general.Field17aValueEdit.Text : "";
			}
			if (box == _general.Field24jEdit) {
				_general.Field24jValueEdit.Enabled = (box.SelectedValue != null && box.SelectedValue != DBNull.Value);
				_general.Field24jValueEdit.Text = (_general.Field24jValueEdit.Enabled) ? _general.Field24jValueEdit.Text : "";
			}
			if (box == _general.Field33bEdit) {
				_general.Field33bValueEdit.Enabled = (box.SelectedValue != null && box.SelectedValue != DBNull.Value);
				_general.Field33bValueEdit.Text = (_general.Field33bValueEdit.Enabled) ? _general.Field33bValueEdit.Text : "";
			}
			if (box == _general.Field31Edit) {
				_general.Field31ValueEdit.Enabled = (box.SelectedValue != null && box.SelectedValue != DBNull.Value);
				_general.Field31ValueEdit.Text = (_general.Field31ValueEdit.Enabled) ? _general.Field31ValueEdit.Text : "";
			}

		}

		/// <summary>
		/// Returns early if any row is already named "None". Otherwise every column is made
		/// nullable, so a row with only TypeName, TypeID and ShowInClaimSettings set is accepted.
		/// It is inserted at index 0 so it appears first.
		/// </summary>
		private static void AddNoneRowToNumberTable(DataTable table) {
			foreach (DataRow row in table.Rows)
				if (row["TypeName"].ToString() == "None") return;

			DataRow newRow = table.NewRow();
			foreach (DataColumn column in table.Columns)
				column.AllowDBNull = true;

			newRow["TypeName"] = "None";
			newRow["TypeID"] = DBNull.Value;
			newRow["ShowInClaimSettings"] = 1;

			table.Rows.InsertAt(newRow, 0);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Passes unless SSN mode (code 2) is selected with the override field visible, in which
		/// case the field's Text must be exactly 9 characters long. SelectedValue must be a boxed
		/// int.
		/// </summary>
		private bool ValidateSSNOverride() {
			return (((int)_general.TaxIDEdit.SelectedValue != 2) ||
					(!_general.TaxIDOverrideEdit.Visible) ||
					(_general.TaxIDOverrideEdit.Text.Length == 9));
		}


		/// <summary>
		/// The same check for EIN mode (code 1).
		/// </summary>
		private bool ValidateEINOverride() {
			return (((int)_general.TaxIDEdit.SelectedValue != 1) ||
					(!_general.TaxIDOverrideEdit.Visible) ||
					(_general.TaxIDOverrideEdit.Text.Length == 9));
		}

		#endregion

		#region Other Methods

		/// <summary>
		/// Releases resources allocated by this instance
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Releases the designer container only during explicit disposal, then lets the base
			// class dispose its controls.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Creates and initializes the general data tab
		/// </summary>
		private void InitializeGeneral() {
			// The panel is docked and added before anything touches it. Next the rendering
			// provider is hidden, the events are wired and the three lists are loaded under a wait
			// cursor. The cursor is restored in finally even if a broker call throws.
			_general = new ClaimSettingsGeneral();
			_general.Dock = DockStyle.Fill;
			AddControl(_general);

			Cursor old = Cursor.Current;
			try {
				Cursor.Current = Cursors.WaitCursor;
				this.RenderingProviderVisible = false;
				SetupEvents();
				BindServiceLocation();
				BindModeControls();
				BindNumberControls();
			}
			finally {
				Cursor.Current = old;
			}
		}

		/// <summary>
		/// The Save button routes to Event_Save and the Cancel button to Event_Cancel, which only
		/// raises CancelButtonPressed.
		/// </summary>
		private void AddButtons() {
			SaveButton ok = new SaveButton();
			ok.Text = "Save";
			ok.Click += Event_Save;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.Click += Event_Cancel;

			AddButton(ok);
			AddButton(cancel);
		}

		/// <summary>
		/// Required method for DesignerSupport - modify the contents of this method with the code editor
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();

			this.AutoScaleMode = AutoScaleMode.Font;
		}

		#endregion
		#endregion
	}
}
