/*
 * Builds a Windows Forms panel for checking a patient's insurance eligibility. It cascades
 * selections: the patient DataSet's first table fills the case list, the chosen case filters the
 * policy list, and the chosen policy fills the insured fields and narrows the service type codes
 * to those listed for its clearinghouse and payer in the second table. The control does no
 * checking or saving itself. It validates input, then raises events that the host handles, and
 * shows the result in the embedded browser. The host should assign Providers, ServiceTypeCodes and
 * OpenInsuranceDRV before DataSource, because binding reads all three.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class EligibilityCheckControl : TemplateFormControl
    {

        /// <summary>
        /// Quotes the first code of the IN list; later codes get the same quoting with a leading ",
        /// " added inline in RebindInsured.
        /// </summary>
        private const string _ServiceTypeCodeInClauseFormat = "'{0}'";
        /// <summary>
        /// Selected whenever the current list contains it; otherwise the first listed code is
        /// chosen.
        /// </summary>
        private const string _ServiceTypeCodeDefault = "30";
        /// <summary>
        /// Row filter over the second table. For example, clearinghouse 5 and payer "ABC" give
        /// "ClearinghouseID = 5 and PayerNumber = 'ABC'".
        /// </summary>
        private const string _ServiceTypeCodeFilterFormat = "ClearinghouseID = {0} and PayerNumber = '{1}'";

        private SaveButton _save;
        private Button _cancel;
        private Button _print;
        private Button _saveAndNew;

        private Panel _generalPanel;
        private EligibilityCheckGeneral _generalView;
        /// <summary>
        /// Table 0 holds the patient, case, policy and insured rows, one per combination. Table 1
        /// holds the service type codes each clearinghouse and payer accept.
        /// </summary>
        private DataSet _data;
        private DataView _casesDV;
        private DataView _policiesDV;

        /// <summary>
        /// When true, the top panel and the Save &amp; New button are left out, and the control
        /// works from an already-open policy row.
        /// </summary>
        private bool _useInMemoryInsurancePolicyInfo;
        private bool _payerSupportsEligibility;

        private DataView _doctors;
        private DataView _serviceTypeCodes;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised with the selected policy row's InsuranceCompanyPlanID, boxed, as the sender
        /// rather than this control.
        /// </summary>
        public event EventHandler InsurancePolicyChanged;
        public DataView Providers
        {
            get { return _doctors; }
            set
            {
                // Binds the list and keeps the view in one step, so the getter returns the view
                // the list is showing.
                _generalView.ProviderEdit.DataSource = _doctors = value;
                _generalView.ProviderEdit.DisplayMember = "FormattedName";
                _generalView.ProviderEdit.ValueMember = "DoctorID";
            }
        }

        public DataView ServiceTypeCodes
        {
            get { return _serviceTypeCodes; }
            set
            {
                _serviceTypeCodes = value;
                // The filter is set on the shared view, so RebindInsured later swaps it for an IN
                // filter and sets it back to this one when a payer lists no codes.
                _serviceTypeCodes.RowFilter = "DefaultDisplay = 1";
                BindServiceTypeEdit(_serviceTypeCodes, _ServiceTypeCodeDefault);
            }
        }

        private void BindServiceTypeEdit(DataView source, string defaultServiceTypeCode)
        {
            // Clearing the source first forces the list to rebind when the same DataView is passed
            // again with only its RowFilter changed; without this the list keeps showing its old
            // items.
            _generalView.ServiceTypeEdit.DataSource = null;
            _generalView.ServiceTypeEdit.DataSource = source;
            _generalView.ServiceTypeEdit.DisplayMember = "DisplayCaption";
            _generalView.ServiceTypeEdit.ValueMember = "ServiceTypeCode";
            SelectedServiceTypeCode = defaultServiceTypeCode;
        }

        public int SelectedProvider
        {
            get
            {
                // Returns 0 when no provider is chosen, which GetValidationMessages rejects
                // because it requires a value above zero.
                if (_generalView.ProviderEdit.SelectedValue == null)
                {
                    return 0;
                }

                return ConversionUtil.ParseInt(_generalView.ProviderEdit.SelectedValue.ToString());
            }

        }

        public string SelectedServiceTypeCode
        {
            // Reads the selected code straight from the combo box, so a selection must exist when
            // this is read.
            get { return _generalView.ServiceTypeEdit.SelectedValue.ToString(); }
            set { _generalView.ServiceTypeEdit.SelectedValue = value; }
        }

        public DateTime SelectedDateOfService
        {
            get { return _generalView.DateOfServiceEdit.DateTime; }
            set { _generalView.DateOfServiceEdit.DateTime = value; }
        }
        public event EventHandler SaveEligibilityCheck;
        public event EventHandler CancelEligibilityCheck;

        public event EventHandler SaveAndNewEligibilityCheck;
        public event EventHandler<CheckEligibilityEventArgs> CheckEligibilityNow;
        public event System.EventHandler PatientClick;
        public event System.EventHandler OnPatientCleared;
        public event EventHandler<ShowPatientSelectorEventArgs> SearchPatient;
        public event EventHandler<LookupEventArgs> PatientValidate;
        public event System.EventHandler PatientDetailClick;
        public bool PayerSupportsEligibility
        {
            get
            {
                return _payerSupportsEligibility;
            }
            set
            {
                _payerSupportsEligibility = value;
            }
        }

        /// <summary>
        /// Write-only. Assigning it binds the whole case, policy and insured chain at once.
        /// </summary>
        public DataSet DataSource
        {
            set
            {
                _data = value;
                BindData();
            }
        }
        private DataRowView _openInsuranceDRV;
        /// <summary>
        /// When set before DataSource, this row decides the preselected case and policy, and it
        /// becomes the policy list's source. Validation then stops requiring a case or policy.
        /// </summary>
        public DataRowView OpenInsuranceDRV
        {
            get { return _openInsuranceDRV; }
            set { _openInsuranceDRV = value; } 
        }
        private void BindData()
        {
            // Patient name and primary provider come from the first row of table 0, so the table
            // must contain at least one row.
            _generalView.Patient.Text = _data.Tables[0].Rows[0]["PatientDisplayName"].ToString();
            if (_data.Tables[0].Rows[0]["PrimaryProviderID"] != DBNull.Value)
            {
                this._generalView.ProviderEdit.SelectedValue = (int)_data.Tables[0].Rows[0]["PrimaryProviderID"];
            }

            // Builds the case table with EligibilityHelper.SelectDistinctNotNull over
            // PatientCaseID. The sort string puts CaseActive descending first.
            DataTable cases = EligibilityHelper.SelectDistinctNotNull(_data.Tables[0], "PatientCaseID", "CaseActive DESC, PatientCaseID ASC, Precedence");

            _casesDV = new DataView(cases);

            // A patient with no cases leaves both lists empty. Validation then reports the missing
            // case and policy unless an open policy row is present.
            if (_casesDV.Count == 0)
            {
                _generalView.Cases.DataSource = null;
                _generalView.Policies.DataSource = null;
                return;
            }

            // Display and value members are set before the source so that the SelectedValueChanged
            // raised by binding already yields a PatientCaseID.
            _generalView.Cases.DisplayMember = "CaseName";
            _generalView.Cases.ValueMember = "PatientCaseID";

            _generalView.Cases.DataSource = _casesDV;

            if (_openInsuranceDRV != null)
            {
                // The open row's case is selected and its policy preselected. Otherwise the first
                // case is selected and its first policy is used.
                _generalView.Cases.SelectedValue = _openInsuranceDRV["PatientCaseID"];
                RebindPolicies(Convert.ToInt32(_openInsuranceDRV["PatientCaseID"]), Convert.ToInt32(_openInsuranceDRV["InsurancePolicyID"]));
            }
            else
            {
                _generalView.Cases.SelectedIndex = 0;
                RebindPolicies(Convert.ToInt32(_generalView.Cases.SelectedValue));
            }
        }

        void RebindPolicies(int patientCaseID, int insurancePolicyID)
        {
            // Rebinds only for a positive policy ID. With zero or a negative ID the policy list
            // keeps its current binding.
            if (insurancePolicyID > 0)
            {
                
                RebindPolicies(patientCaseID);
                // Must follow the rebind, because the value can only be selected once the list
                // holds that policy's rows.
                _generalView.Policies.SelectedValue = insurancePolicyID;
            }
        }

        public string SelectedInsuranceCompanyName
        {
            get
            {
                // An empty policy list yields an empty name and ID -1 instead of reading a missing
                // selection.
                if (_generalView.Policies.Items.Count == 0)
                {
                    return string.Empty;
                }
                return ((DataRowView)_generalView.Policies.SelectedItem)["InsuranceCompanyName"].ToString();
            }
        }

        public int SelectedPolicyID
        {
            get
            {
                if (_generalView.Policies.Items.Count == 0)
                {
                    return -1;
                }
                return Convert.ToInt32(_generalView.Policies.SelectedValue.ToString());
            }
        }

        private void RebindPolicies(int patientCaseID)
        {
            // Selects table 0 rows for the case that carry a policy, ordered by Precedence, so the
            // first policy shown is the lowest Precedence value.
            _policiesDV = new DataView(_data.Tables[0], string.Format("PatientCaseID = {0} AND InsurancePolicyID IS NOT NULL",
                patientCaseID),
                "Precedence", DataViewRowState.CurrentRows);
            if (_policiesDV.Count == 0)
            {
                _generalView.Policies.DataSource = null;
                return;
            }

            _generalView.Policies.DisplayMember = "InsuranceCompanyName";
            _generalView.Policies.ValueMember = "InsurancePolicyID";

            // With an open policy row, the list shows that row's own view, while _policiesDV still
            // holds the filtered case rows used by validation and by
            // Policies_SelectedValueChanged.
            if (_openInsuranceDRV == null)
            {
                _generalView.Policies.DataSource = _policiesDV;
            }
            else
            {
                _generalView.Policies.DataSource = _openInsuranceDRV.DataView;
            }

            // Binding selects the first item, so the insured fields are filled right away for that
            // policy without waiting for a change event.
            int selectedPolicyID = Convert.ToInt32(_generalView.Policies.SelectedValue);
            if (selectedPolicyID > 0)
            {
                RebindInsured(selectedPolicyID);
            }

        }

        private void RebindInsured(int insurancePolicyID)
        {

            // Takes the first table 0 row of the policy for the insured fields and for the
            // clearinghouse and payer used to look up service types.
            DataView insured = new DataView(_data.Tables[0], string.Format("InsurancePolicyID = {0}", insurancePolicyID),
                "InsurancePolicyID", DataViewRowState.CurrentRows);
            if (insured.Count == 0)
            {
                // With no matching row, every insured field is blanked with one chained
                // assignment.
                _generalView.patientName.Text = _generalView.policyNumber.Text = _generalView.DOB.Text 
                    = _generalView.patientRelation.Text = string.Empty;
            }
            else
            {
                _generalView.patientName.Text = insured[0]["InsuredName"].ToString();
                _generalView.policyNumber.Text = insured[0]["PolicyNumber"].ToString();
                // A DBNull birth date shows as empty instead of throwing from Convert.ToDateTime.
                _generalView.DOB.Text = (Convert.IsDBNull(insured[0]["DOB"])) ? string.Empty : Convert.ToDateTime(insured[0]["DOB"]).ToShortDateString();
                _generalView.patientRelation.Text = insured[0]["Relation"].ToString();
            }

            DataView serviceTypes = new DataView(_data.Tables[1]);
            if (insured.Count > 0)
            {
                serviceTypes.RowFilter = string.Format(_ServiceTypeCodeFilterFormat,
                    Convert.ToString(insured[0]["ClearinghouseID"]),
                    Convert.ToString(insured[0]["PayerNumber"]));
            }
            else
            {
                // With no insured row the lookup still runs. The filter uses ClearinghouseID -1
                // and an empty payer number, and if nothing matches it falls through to the
                // default display list below.
                serviceTypes.RowFilter = string.Format(_ServiceTypeCodeFilterFormat, "-1", "");
            }
            // When the payer lists no codes, the shared view goes back to its DefaultDisplay
            // filter and the default code is selected.
            if (serviceTypes.Count == 0)
            {
                _serviceTypeCodes.RowFilter = "DefaultDisplay = 1";
                BindServiceTypeEdit(_serviceTypeCodes, _ServiceTypeCodeDefault);
                return;
            }

            StringBuilder inClause = new StringBuilder();
            bool defaultExists = false;
            string currentServiceTypeCode = "";

            // The loop builds a quoted, comma-separated list. For payer codes 1, 30 and 47 the
            // filter becomes "ServiceTypeCode IN ('1', '30', '47')", and defaultExists turns true
            // at "30".
            SetCurrentServiceTypeCode(ref currentServiceTypeCode, ref defaultExists, serviceTypes, 0);
            inClause.AppendFormat(_ServiceTypeCodeInClauseFormat, currentServiceTypeCode);

            for (int index = 1; index < serviceTypes.Count; ++index)
            {
                SetCurrentServiceTypeCode(ref currentServiceTypeCode, ref defaultExists, serviceTypes, index);
                inClause.AppendFormat(", '{0}'", currentServiceTypeCode);
            }

            // This filters the shared view that the ServiceTypeCodes setter received, so
            // ServiceTypeCodes must be assigned before any policy is bound.
            _serviceTypeCodes.RowFilter = "ServiceTypeCode IN (" + inClause.ToString() + ")";

            if (defaultExists)
            {
                BindServiceTypeEdit(_serviceTypeCodes, _ServiceTypeCodeDefault);
                return;
            }

            // When the default code is absent, the first row of the newly filtered view is
            // selected. For payer codes 1 and 47 this is whichever of them the view lists first.
            BindServiceTypeEdit(_serviceTypeCodes, Convert.ToString(_serviceTypeCodes[0]["ServiceTypeCode"]));
        }

        /// <summary>
        /// Returns the code at the given index through the ref parameter and sets defaultExists
        /// once any code equals the default. The flag is never cleared, so it stays true for the
        /// rest of the loop.
        /// </summary>
        private void SetCurrentServiceTypeCode(ref string serviceTypeCode, ref bool defaultExists, DataView serviceTypes, int index)
        {
            serviceTypeCode = Convert.ToString(serviceTypes[index]["ServiceTypeCode"]);
            if (serviceTypeCode == _ServiceTypeCodeDefault)
            {
                defaultExists = true;
            }
        }

        /// <summary>
        /// The flag is stored before the buttons are added, because it decides whether Save &amp;
        /// New is added and whether the top panel takes any height.
        /// </summary>
        public EligibilityCheckControl(bool useInMemoryInsurancePolicyInfo)
        {
               #region UI Initialization

            this._generalView = new Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls.EligibilityCheckGeneral();
            _payerSupportsEligibility = true;
            _useInMemoryInsurancePolicyInfo = useInMemoryInsurancePolicyInfo;

            this._save = new SaveButton();
            this._save.Text = "Save";
            this._save.Click += new EventHandler(this.Save_Click);

            this._cancel = new Button();
            this._cancel.Text = "Cancel";
            this._cancel.Click += new EventHandler(this.Cancel_Click);

            this._saveAndNew = new Button();
            // With mnemonics off, the ampersand in the caption is drawn literally instead of
            // underlining the next letter.
            this._saveAndNew.UseMnemonic = false;
            this._saveAndNew.Text = "Save & New";
            this._saveAndNew.Click += new EventHandler(this._saveAndNew_Click);

            this._print = new Button();
            this._print.Text = "Print...";
            this._print.Click += new EventHandler(this.Print_Click);
            
            // The date of service starts at today, which always passes the 100-year lower limit in
            // validation.
            this._generalView.DateOfServiceEdit.DateTime = DateTime.Today;

            this._generalView.CheckEligibility.EnabledChanged += this.Event_Button_EnabledChanged;
            this._generalView.CheckEligibility.Click += this.buttonCheckEligibility_Click;
            this._generalView.PatientBtn.Click += new EventHandler(this.PatientBtn_Click);
            this._generalView.Patient.DoubleClicked += new EventHandler(this.Event_Patient_DoubleClicked);            
            this._generalView.Patient.ValidateText += new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(Event_Patient_ValidateText);
            this._generalView.Cases.SelectedValueChanged += new EventHandler(Cases_SelectedValueChanged);
            this._generalView.Policies.SelectedValueChanged += new EventHandler(Policies_SelectedValueChanged);
            this._generalView.Patient.Cleared += Patient_Cleared;
            this._generalView.htmlResponse.PreviewKeyDown += HtmlResponse_PreviewKeyDown;

            this._generalPanel = new Panel();            
            this._generalPanel.Location = new System.Drawing.Point(100, 100);
            this._generalPanel.Dock = DockStyle.Fill;
            _generalView.Dock = DockStyle.Fill;
            this._generalView.topPanel.Visible = !_useInMemoryInsurancePolicyInfo;
            // Setting the height to zero as well as hiding the panel removes the space it would
            // otherwise take in the docked layout.
            this._generalView.topPanel.Height = (_useInMemoryInsurancePolicyInfo == true) ? 0 : _generalView.topPanel.Height;
            this._generalPanel.Controls.Add(_generalView);
            this.AddControl(_generalPanel);
            this.AddButton(_save);
            if (!_useInMemoryInsurancePolicyInfo)
            {
                this.AddButton(_saveAndNew);
            }
            this.AddButton(_cancel);
            this.AddButton(_print);
            #endregion
        }

        /// <summary>
        /// Swaps in empty DataViews instead of null, so validation sees a count of zero and asks
        /// for a case and policy. The provider falls back to the first entry when the list has any.
        /// </summary>
        private void Patient_Cleared(object sender, EventArgs e)
        {
            this._generalView.Cases.DataSource = null;
            this._generalView.Policies.DataSource = null;
            this._casesDV = new DataView();
            this._policiesDV = new DataView();

            if (this._generalView.ProviderEdit.Items.Count > 0)
            {
                this._generalView.ProviderEdit.SelectedIndex = 0;
            }
            if (this.OnPatientCleared != null)
            {
                this.OnPatientCleared(sender, e);
            }  
        }

        /// <summary>
        /// Forwards keys pressed inside the browser to this control's own PreviewKeyDown, so
        /// handlers attached to the control also receive them.
        /// </summary>
        void HtmlResponse_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.OnPreviewKeyDown(e);
        }

        private void htmlResponse_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
           
        }

        private void Print_Click(object sender, System.EventArgs e)
        {
            this._generalView.htmlResponse.ShowPrintDialog();
        }

        void Event_Patient_ValidateText(object sender, ValidateTextEventArgs arg)
        {

            // The subscriber resolves the typed text. Its Response and Data are copied back so the
            // lookup box shows the state and text it decided on.
            if (this.PatientValidate != null)
            {
                LookupEventArgs argsLookup = new LookupEventArgs(arg.Text);
                this.PatientValidate(this, argsLookup);
                arg.Response = argsLookup.Response;
                arg.Text = argsLookup.Data;
            }

        } 

        void Policies_SelectedValueChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 turns a null selection into 0. Clearing the list therefore still
            // calls RebindInsured(0), which blanks the insured fields when no row has policy 0.
            int selectedPolicyID = Convert.ToInt32(this._generalView.Policies.SelectedValue);
            if (selectedPolicyID >= 0)
            {
                RebindInsured(Convert.ToInt32(this._generalView.Policies.SelectedValue));
                // Searches the whole underlying table, not just the case view, to find the plan ID
                // sent with InsurancePolicyChanged.
                DataRow[] row = this._policiesDV.Table.Select(string.Format("InsurancePolicyID = {0}",
                    Convert.ToInt32(this._generalView.Policies.SelectedValue)));
                if (this.InsurancePolicyChanged != null && row.Length > 0)
                {
                    this.InsurancePolicyChanged(Convert.ToInt32(row[0]["InsuranceCompanyPlanID"]), EventArgs.Empty);
                }
            }

        }

        void Cases_SelectedValueChanged(object sender, EventArgs e)
        {
            // The null check skips the events raised while the case list is being cleared or
            // rebound with no selection.
            if(this._generalView.Cases.SelectedValue != null)
            {
                RebindPolicies(Convert.ToInt32(_generalView.Cases.SelectedValue));
            }
        }

        private void Event_Patient_DoubleClicked(object sender, EventArgs e)
        {
            // A lookup in the error state opens patient details. In the None or Valid state it
            // opens the selector, passing an empty query for None and the current text for Valid.
            // Any other state does nothing.
            if (this._generalView.Patient.State == LookupBox.States.Error)
            {
                if (this.PatientDetailClick != null)
                {
                    this.PatientDetailClick(this, null);
                }
            }
            else if (this._generalView.Patient.State == LookupBox.States.None || this._generalView.Patient.State == LookupBox.States.Valid)
            {
                if (this.SearchPatient != null)
                {
                    string requestedPatient = (this._generalView.Patient.State == LookupBox.States.None) ? "" : this._generalView.Patient.Text;
                    ShowPatientSelectorEventArgs args = new ShowPatientSelectorEventArgs(requestedPatient);
                    this.SearchPatient(this, args);
                }
            }
        }

        private void PatientBtn_Click(object sender, EventArgs e)
        {
            if (PatientClick != null)
            {
                PatientClick(this, EventArgs.Empty);
            }
        }

        internal void EligibleButtonStatus(bool status)
        {
            _generalView.CheckEligibility.Enabled = status;
        }

        /// <summary>
        /// The handler fills SelectedPatientID and SelectedPatientName. The ID stays -1 if no
        /// patient was chosen.
        /// </summary>
        public class ShowPatientSelectorEventArgs : EventArgs
        {
            public string RequestedPatient = "";
            public int SelectedPatientID = -1;
            public string SelectedPatientName = "";

            public ShowPatientSelectorEventArgs()
            { }
            public ShowPatientSelectorEventArgs(string requestedpatient)
            {
                RequestedPatient = requestedpatient;
            }
        }

        /// <summary>
        /// DisplayEligibilityCheckResponse
        /// </summary>
        /// <param name="content">A string value that represents either a URL or markup language code that 
        /// is to be displayed.</param>
        internal void DisplayEligibilityCheckResponse(string content, bool isURL)
        {
            // A URL is loaded by navigation, while markup is assigned as the document text and
            // rendered directly.
            if (isURL)
            {
                this._generalView.htmlResponse.Navigate(content);
            }
            else
            {
                this._generalView.htmlResponse.DocumentText = content;
            }
        }

        public delegate void ShowPatientSelectorHandler(object Sender, ShowPatientSelectorEventArgs args);

        private void buttonCheckEligibility_Click(object sender, EventArgs e)
        {
            // Nothing is validated or shown unless a handler is subscribed, so a host without a
            // subscriber gets no feedback from the button.
            if (this.CheckEligibilityNow != null)
            {
                string validationMessages = GetValidationMessages();
                if (!string.IsNullOrEmpty(validationMessages))
                {
                    // All problems appear together in one error box, titled with the active form's
                    // caption or with the application name when no form is active.
                    MessageBox.Show(Form.ActiveForm, AppearanceManager.RebrandString(validationMessages),
                        Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (this._generalView.Policies.SelectedValue != null)
                {
                    int policyID = (int)this._generalView.Policies.SelectedValue;
                }

                //Either we need to send a generic Insurance ID or proper info from Drill down view.
                if (this._openInsuranceDRV == null)
                {
                    // Without an open policy row, only the selected policy ID is sent. The cast
                    // requires a selected policy, which validation checks first through
                    // _policiesDV.
                    this.CheckEligibilityNow(this, new CheckEligibilityEventArgs(
                        (int)_generalView.Policies.SelectedValue, SelectedProvider, SelectedServiceTypeCode, SelectedDateOfService));
                }
                else
                {
                    // With an open policy row, the row itself is sent along with the patient ID
                    // taken from the first row of table 0.
                    this.CheckEligibilityNow(this, new CheckEligibilityEventArgs(_openInsuranceDRV,
                        (int)_data.Tables[0].Rows[0]["PatientID"],SelectedProvider, SelectedServiceTypeCode, SelectedDateOfService));
                }
            }
        }

        /// <summary>
        /// Holds one of two request shapes. UseInsurancePolicyID tells the handler whether to read
        /// InsurancePolicyID or InsurancePolicyData. PatientID is filled only by the row-based
        /// constructor unless set later.
        /// </summary>
        public class CheckEligibilityEventArgs : EventArgs
        {
            int _patientID;
            bool _useInsurancePolicyID;
            int _insurancePolicyID;
            DataRowView _insurancePolicyData;
            int _providerID;
            string _serviceTypeCode;
            DateTime? _dateOfService;

            public int PatientID
            {
                get { return _patientID; }
                set { _patientID = value; }
            }

            public bool UseInsurancePolicyID
            {
                get { return _useInsurancePolicyID; }
            }

            public int InsurancePolicyID
            {
                get { return _insurancePolicyID; }
            }

            public DataRowView InsurancePolicyData
            {
                get { return _insurancePolicyData; }
            }

            public int ProviderID
            {
                get { return _providerID; }
            }

            public string ServiceTypeCode
            {
                get { return _serviceTypeCode; }
            }

            public DateTime? DateOfService
            {
                get { return _dateOfService; }
            }

            public CheckEligibilityEventArgs(DataRowView drv, int patientID, int providerID, string serviceTypeCode, DateTime? dateOfService = null)
            {
                _useInsurancePolicyID = false;
                _insurancePolicyData = drv;
                _patientID = patientID;
                _providerID = providerID;
                _serviceTypeCode = serviceTypeCode;
                _dateOfService = dateOfService;
            }

            public CheckEligibilityEventArgs(int insurancePolicyID, int providerID, string serviceTypeCode, DateTime? dateOfService = null)
            {
                _useInsurancePolicyID = true;
                _insurancePolicyID = insurancePolicyID;
                _providerID = providerID;
                _serviceTypeCode = serviceTypeCode;
                _dateOfService = dateOfService;
            }
        }

        private string GetValidationMessages()
        {
            StringBuilder validationMessage = new StringBuilder();

            DateTime now = DateTime.Now;
            // A date of service more than 100 years before the current moment is rejected. There
            // is no upper limit, so future dates pass.
            DateTime startLimit = now.AddYears(-100);

            if (string.IsNullOrEmpty(_generalView.Patient.Text))
            {
                validationMessage.AppendLine("You must select a valid patient.");
            }

            // Missing case and policy are reported only when no open policy row supplies them.
            if (_casesDV == null || _casesDV.Count == 0)
            {
                if (this._openInsuranceDRV == null)
                {
                    validationMessage.AppendLine("You must select a valid case.");
                }
            }

            if (_policiesDV == null || _policiesDV.Count == 0)
            {
                if (this._openInsuranceDRV == null)
                {
                    validationMessage.AppendLine("You must select a valid policy.");
                }
            }

            if (this.SelectedProvider <= 0)
            {
                validationMessage.AppendLine("You must select a provider.");
            }

            if (SelectedDateOfService < startLimit)
            {
                validationMessage.AppendLine("You must provide a valid date of service.");
            }

            // The payer message appears only when the patient has cases, so a patient without
            // cases sees the case message instead.
            if (!this.PayerSupportsEligibility && _casesDV != null && _casesDV.Count > 0)
            {
                validationMessage.AppendLine("You cannot check eligibility with this payer.");
            }

            return validationMessage.ToString();
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            if (CancelEligibilityCheck != null)
            {
                CancelEligibilityCheck(_cancel, EventArgs.Empty);
            }
        }
        private void Save_Click(object sender, System.EventArgs e)
        {
            if (SaveEligibilityCheck != null)
            {
                SaveEligibilityCheck(_save, EventArgs.Empty);
            }
        }

        private void _saveAndNew_Click(object sender, System.EventArgs e)
        {
            if (SaveAndNewEligibilityCheck != null)
            {
                SaveAndNewEligibilityCheck(_saveAndNew, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Also sets Save &amp; New, even in in-memory mode where that button is never added to the
        /// panel.
        /// </summary>
        internal void EnableControls(bool saveEnable, bool saveAndNewEnable, bool printEnable)
        {
            _save.Enabled = saveEnable;
            _saveAndNew.Enabled = saveAndNewEnable;
            _print.Enabled = printEnable;
        }

        /// <summary>
        /// Disposes the components container when there is one before the base class releases the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the sizes of the inherited button and main panels, a border on the main panel, and
        /// font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            this._mainPanel.BorderStyle = BorderStyle.FixedSingle;
            this._mainPanel.Size = new System.Drawing.Size(752, 624);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "EligibilityCheckControl";
            this.ResumeLayout(false);
        }

    }
}
