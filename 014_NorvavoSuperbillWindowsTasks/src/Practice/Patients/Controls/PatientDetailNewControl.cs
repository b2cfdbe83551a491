/*
 * Hosts a patient entry form inside a template control. It builds the general detail panel and the
 * bottom button row, binds the patient, guarantor and case tables of a supplied DataSet to its
 * fields, and turns field and button activity into events for the owner to handle. The owner
 * assigns lookup data (countries, service locations, genders and so on) and the main Data set.
 * Data creates one DataView and one CurrencyManager per table, and the save, provider and employer
 * methods then read and write through each manager's current row. Provider lookups query the
 * doctor broker directly and write a single match back into the patient row, while employer
 * lookups are handed out through events. Security permissions decide which parts stay editable.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public partial class PatientDetailNewControl : TemplateFormControl
    {
        /// <summary>
        /// Text shown in both age labels. The placeholder gets the age in years, or nothing when
        /// the age is not above zero.
        /// </summary>
        private const string _AgeFormat = "Age: {0}";

        /// <summary>
        /// Practice given to the constructor and passed on to the general panel. The provider
        /// searches below read practiceid from the current patient row instead.
        /// </summary>
        private int practiceId;

        #region Members

        /// <summary>
        /// Panel holding every field. It is created once in the constructor and hosted inside
        /// _generalPanel.
        /// </summary>
        private PatientDetailNewGeneral _general;
        /// <summary>
        /// The whole DataSet as last assigned to Data. The notes binding reads its
        /// PatientJournalNote and Patient tables from here.
        /// </summary>
        private DataSet _data;
        /// <summary>
        /// Service locations for the default location combo. This is read only while Data is being
        /// bound, so it has to be assigned before Data to take effect.
        /// </summary>
        private DataView _defaultServiceLocationData;
        /// <summary>
        /// Countries offered by both the patient and the guarantor address controls.
        /// </summary>
        private DataView _countriesData;
        /// <summary>
        /// Position manager for the PATIENT view. Every method that edits the patient row takes its
        /// Current row only when Count is above zero and Position is not negative.
        /// </summary>
        private CurrencyManager _generalBM;
        /// <summary>
        /// View over the PATIENT table. Most general, contact and provider fields bind to it.
        /// </summary>
        private DataView _generalDV;
        /// <summary>
        /// Position manager for the guarantor view. Its pending edit is committed when the
        /// guarantor box toggles and by SavePatientDetailNew.
        /// </summary>
        private CurrencyManager _guarantorBM;
        private DataView _guarantorDV;
        /// <summary>
        /// Position manager for the CASEDETAILS view. The referring physician update also writes
        /// into its current row.
        /// </summary>
        private CurrencyManager _casesBM;
        private DataView _casesDV;
        /// <summary>
        /// Top-docked, auto-scrolling host for _general. Its Resize handler keeps _general no
        /// shorter than its minimum height.
        /// </summary>
        private Panel _generalPanel;
        /// <summary>
        /// Buttons are created in the constructor and added to the template's button row. Save
        /// &amp; Schedule is added only on request.
        /// </summary>
        private SaveButton _save;
        private Button _cancel;
        private Button _saveAddPolicy;
        private Button _saveAddCase;
        private Button _saveSchedule;
        #endregion

        #region Events

        /// <summary>
        /// Raised with null arguments whenever a name part column of the patient table changes.
        /// </summary>
        public event EventHandler ChangePatientFullName;
        /// <summary>
        /// Save and Cancel are raised with this control as sender and null arguments. The three
        /// Save &amp; ... events are raised the same way, but only after pending edits are
        /// committed.
        /// </summary>
        public event EventHandler Save;
        public event EventHandler Cancel;
        public event EventHandler SaveAddPolicy;
        public event EventHandler SaveAddCase;
        public event EventHandler SaveSchedule;
        /// <summary>
        /// The select, remove and show-detail events for the three provider lookups pass on the
        /// lookup box or button as sender, along with its original arguments.
        /// </summary>
        public event EventHandler SelectPrimaryCarePhysician;
        public event EventHandler RemovePrimaryCarePhysician;
        public event EventHandler ShowPrimaryCarePhysicianDetail;
        public event EventHandler SelectReferringPhysician;
        public event EventHandler RemoveReferringPhysician;
        public event EventHandler ShowReferringPhysicianDetail;
        public event EventHandler SelectRenderingProvider;
        public event EventHandler RemoveRenderingProvider;
        public event EventHandler ShowRenderingProviderDetail;
        /// <summary>
        /// Raised only when the name box loses focus and the trimmed full name differs from the one
        /// last recorded.
        /// </summary>
        public event EventHandler PatientNameChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the part of the patient's full name that we can handle now.
        /// </summary>
        private string _patientFullName = "";
        /// <summary>
        /// Returns the trimmed full name recorded by the last PatientNameChanged. It stays empty
        /// until the name box is left holding a non-empty name.
        /// </summary>
        public string PatientName
        {
            get { return _patientFullName; }
        }

        /// <summary>
        /// Set the data source once
        /// </summary>
        public DataSet Data
        {
            // Assigning a DataSet builds one view per table, wires the bindings and currency
            // managers, then passes the three views to the base class. A null value is stored but
            // binds nothing and leaves the currency managers unset. The Save & ... buttons,
            // EmployerID and the provider updates therefore need a non-null Data first.
            set
            {
                _data = value;
                if (_data != null)
                {
                    // The DataSet must hold tables named PATIENT, PATIENTGUARANTOR and
                    // CASEDETAILS. The bindings follow whichever row each view's CurrencyManager
                    // has as current.
                    _generalDV = new DataView(_data.Tables["PATIENT"]);
                    _guarantorDV = new DataView(_data.Tables["PATIENTGUARANTOR"]);
                    _casesDV = new DataView(_data.Tables["CASEDETAILS"]);

                    // Order matters here. BindPatientData creates _generalBM and the patient
                    // bindings, BindGuarantor binds the guarantor check box to the patient view,
                    // and BindCases creates _casesBM. UsePatientDemographic and
                    // DefaultServiceLocations are read during these calls, so set them before
                    // Data.
                    BindPatientData();
                    BindGuarantor();
                    BindCases();

                    // Handed over only after every binding and currency manager exists.
                    OnControlDataSourceChanged(new DataView[] { _generalDV, _guarantorDV, _casesDV }, false );
                }
            }
        }

        public DataView Countries
        {
            set
            {
                // Stored and bound at once, so Countries may be set either before or after Data.
                _countriesData = value;
                BindCountries();
            }
        }

        public DataView DefaultServiceLocations
        {
            // Only stored here. It takes effect when the next Data assignment runs
            // BindPatientProviders.
            set { _defaultServiceLocationData = value; }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Builds the layout in code after InitializeComponent: the general panel inside a
        /// top-docked scroll panel, then every child handler, then the button row.
        /// showNewAppointmentButton only decides whether Save &amp; Schedule is added. The button
        /// is still created and wired either way, and EnforceSecurity sets its Enabled flag
        /// regardless.
        /// </summary>
        public PatientDetailNewControl(bool showNewAppointmentButton, int PracticeId)
        {
            practiceId = PracticeId;
            InitializeComponent();

            _generalPanel = new Panel();
            _generalPanel.AutoScroll = true;
            _generalPanel.Dock = DockStyle.Top;
            _generalPanel.AutoSize = true;
            // Resize keeps _general at least its minimum height inside the scrolling panel.
            _generalPanel.Resize += new EventHandler(this.GeneralPanel_Resize);

            _general = new PatientDetailNewGeneral(practiceId);
            _general.AutoScroll = true;
            _general.AutoSize = true;
            _general.Dock = DockStyle.Top;
            _general.GeneralInfoCtrl.AutoSize = true;
            // Wires the employer and provider lookups of the child panels to private handlers.
            // Each handler either queries a broker or re-raises one of this control's events.
            _general.GeneralInfoCtrl.FullName.LeaveFullNameTextBox += new EventHandler(FullName_LeaveFullNameTextBox);
            _general.GeneralInfoCtrl.EmployerButton.Click += new EventHandler(this.EmployerLookupBox_Click);
            _general.GeneralInfoCtrl.EmployerLookupBox.Cleared += new EventHandler(this.EmployerLookupBox_Cleared);
            _general.GeneralInfoCtrl.EmployerLookupBox.ValidateText += new LookupBox.ValidateTextEventHandler(this.EmployerLookupBox_ValidateText);
            _general.GeneralInfoCtrl.EmployerLookupBox.DoubleClicked += new EventHandler(this.EmployerLookupBox_DoubleClicked);

            _general.ProvidersInfoCtrl.PrimaryPhysSelectButton.Click += new EventHandler(this.PrimaryPhysSelectButton_Click);
            _general.ProvidersInfoCtrl.PrimaryPhysLookupBox.Cleared += new EventHandler(this.PrimaryPhysLookupBox_Cleared);
            _general.ProvidersInfoCtrl.PrimaryPhysLookupBox.DoubleClicked += new EventHandler(this.PrimaryPhysLookupBox_DoubleClicked);
            _general.ProvidersInfoCtrl.PrimaryPhysLookupBox.ValidateText += new LookupBox.ValidateTextEventHandler(this.PrimaryPhysLookupBox_ValidateText);

            _general.ProvidersInfoCtrl.ReferringPhysSelectButton.Click += new EventHandler(this.ReferringPhysSelectButton_Click);
            _general.ProvidersInfoCtrl.ReferringPhysLookupBox.Cleared += new EventHandler(this.ReferringPhysLookupBox_Cleared);
            _general.ProvidersInfoCtrl.ReferringPhysLookupBox.DoubleClicked += new EventHandler(this.ReferringPhysLookupBox_DoubleClicked);
            _general.ProvidersInfoCtrl.ReferringPhysLookupBox.ValidateText += new LookupBox.ValidateTextEventHandler(this.ReferringPhysLookupBox_ValidateText);

            _general.ProvidersInfoCtrl.RenderingSelectButton.Click += new EventHandler(this.RenderingSelectButton_Click);
            _general.ProvidersInfoCtrl.RenderingProviderLookupBox.Cleared += new EventHandler(this.RenderingProviderLookupBox_Cleared);
            _general.ProvidersInfoCtrl.RenderingProviderLookupBox.DoubleClicked += new EventHandler(this.RenderingProviderLookupBox_DoubleClicked);
            _general.ProvidersInfoCtrl.RenderingProviderLookupBox.ValidateText += new LookupBox.ValidateTextEventHandler(this.RenderingProviderLookupBox_ValidateText);

            _general.GuarantorCheckbox.CheckedChanged += new EventHandler(GuarantorCheckbox_CheckedChanged);

            _generalPanel.Controls.Add(_general);

            MainPanel.Controls.Add(_generalPanel);

            this._save = new SaveButton();
            this._save.Text = "Save";
            this._save.Click += new EventHandler(Save_Click);

            this._cancel = new Button();
            this._cancel.Text = "Cancel";
            this._cancel.Click += new EventHandler(Cancel_Click);

            this._saveAddPolicy = new Button();
            // A doubled ampersand shows as a single & in the button text; a single one would mark
            // a mnemonic key instead.
            this._saveAddPolicy.Text = "Save && Add Policy...";
            this._saveAddPolicy.Click += new EventHandler(SaveAddPolicy_Click);

            this._saveAddCase = new Button();
            this._saveAddCase.Text = "Save && Add Case...";
            this._saveAddCase.Click += new EventHandler(SaveAddCase_Click);

            this._saveSchedule = new Button();
            this._saveSchedule.Text = "Save && Schedule...";
            this._saveSchedule.Click += new EventHandler(SaveSchedule_Click);

            // Buttons appear in the order added: Save, Save & Add Policy, Save & Add Case,
            // optionally Save & Schedule, and then Cancel.
            this.AddButton(_save);
            this.AddButton(_saveAddPolicy);
            this.AddButton(_saveAddCase);
            if (showNewAppointmentButton)
            {
                this.AddButton(_saveSchedule);
            }
            this.AddButton(_cancel);
        }

        /// <summary>
        /// Raises PatientNameChanged when the full name box loses focus with a changed name. For
        /// example, leaving the box with '  Jane Roe ' when the last recorded name was 'Jane'
        /// records 'Jane Roe' and raises the event. Leaving it again unchanged raises nothing.
        /// </summary>
        void FullName_LeaveFullNameTextBox(object sender, EventArgs e)
        {
            // Get the new text.
            //
            string newPatientFullName = _general.GeneralInfoCtrl.FullName.FullName.Trim();

            // Check the new text against the last text sent.  
            // Use this to block unnecessary events.
            //
            if (newPatientFullName != _patientFullName)
            {
                // Save the new full name.
                //
                _patientFullName = newPatientFullName;

                // If we have an event handler, then invoke it.
                //
                if (PatientNameChanged != null)
                {
                    // A new EventArgs carries no data; subscribers read the new name from
                    // PatientName.
                    PatientNameChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Turns permissions into editability. Without AddNewPatient the whole control is read-only
        /// and Save is disabled. Each lookup or select button is enabled only when its own
        /// permission is held and the control is not read-only. For example, holding AddNewPatient
        /// but not UpdateEmployers leaves only the employer lookup disabled.
        /// </summary>
        protected override void EnforceSecurity()
        {
            bool AddNew = SystemSettingsController.HasPermission(SecurityPermission.AddNewPatient);
            bool AddNewApnt = SystemSettingsController.HasPermission(SecurityPermission.SchedulerAddNewAppt);
            bool updatePhysicianPanel = SystemSettingsController.HasPermission(SecurityPermission.UpdatePhysicianPanel);
            bool updatePatients = SystemSettingsController.HasPermission(SecurityPermission.SchedulerUpdatePatients);
            bool updateEmployers = SystemSettingsController.HasPermission(SecurityPermission.UpdateEmployers);

            this.ReadOnly = !AddNew;
            this._save.Enabled = !this.ReadOnly;
            this._general.GeneralInfoCtrl.EmployerLookupBox.Enabled = updateEmployers && !this.ReadOnly;
            _general.ProvidersInfoCtrl.PrimaryPhysSelectButton.Enabled = updatePhysicianPanel && !this.ReadOnly;
            _general.ProvidersInfoCtrl.PrimaryPhysLookupBox.Enabled = updatePhysicianPanel && !this.ReadOnly;            
            _general.ProvidersInfoCtrl.ReferringPhysSelectButton.Enabled = updatePhysicianPanel && !this.ReadOnly;
            _general.ProvidersInfoCtrl.ReferringPhysLookupBox.Enabled = updatePhysicianPanel && !this.ReadOnly;

            // The rendering provider controls follow SchedulerUpdatePatients, while the primary
            // care and referring controls follow UpdatePhysicianPanel.
            _general.ProvidersInfoCtrl.RenderingSelectButton.Enabled = updatePatients && !this.ReadOnly;
            _general.ProvidersInfoCtrl.RenderingProviderLookupBox.Enabled = updatePatients && !this.ReadOnly;

            // Save & Schedule additionally needs SchedulerAddNewAppt. Its Enabled flag is set even
            // when the button was never added to the row.
            this._saveSchedule.Enabled = AddNewApnt && !this.ReadOnly;

            base.EnforceSecurity();
        }
        #endregion

        #region Binding

        /// <summary>
        /// Points the patient and guarantor country lists at the same view. Display and value are
        /// both LongName, so the Country column stores the long name text. Nothing is bound until
        /// Countries has been given a non-null view.
        /// </summary>
        public void BindCountries()
        {
            if (_countriesData != null)
            {
                _general.ContactInfoCtrl.Address.CountryDataSource = _countriesData;
                _general.ContactInfoCtrl.Address.CountryDisplayMember = "LongName";
                _general.ContactInfoCtrl.Address.CountryValueMember = "LongName";
                _general.GuarantorInfoCtrl.GuarantorAddress.CountryDataSource = _countriesData;
                _general.GuarantorInfoCtrl.GuarantorAddress.CountryDisplayMember = "LongName";
                _general.GuarantorInfoCtrl.GuarantorAddress.CountryValueMember = "LongName";
            }
        }

        /// <summary>
        /// Binds the patient address, email, phone and emergency contact fields to the PATIENT
        /// view. The zip code and each phone number get ConversionUtil Format and Parse handlers,
        /// attached to the Binding that AddBinding returns, so values are converted both when shown
        /// and when stored. Extensions and names bind as plain text.
        /// </summary>
        private void BindPatientContact()
        {
            base.AddBinding(_general.ContactInfoCtrl.Address, "AddressStreetLine1", _generalDV, "AddressLine1");
            base.AddBinding(_general.ContactInfoCtrl.Address, "AddressStreetLine2", _generalDV, "AddressLine2");
            base.AddBinding(_general.ContactInfoCtrl.Address, "AddressCity", _generalDV, "City");
            base.AddBinding(_general.ContactInfoCtrl.Address, "AddressState", _generalDV, "State");
            Binding binding = base.AddBinding(_general.ContactInfoCtrl.Address, "AddressZipCode", _generalDV, "ZipCode");
            binding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
            binding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);
            base.AddBinding(_general.ContactInfoCtrl.Address, "AddressCountry", _generalDV, "Country");
            base.AddBinding(_general.ContactInfoCtrl.EmailAddress, "Text", _generalDV, "EmailAddress");
            Binding binding2 = base.AddBinding(_general.ContactInfoCtrl.HomePhone, "Text", _generalDV, "HomePhone");
            binding2.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            binding2.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            base.AddBinding(_general.ContactInfoCtrl.HomePhoneExt, "Text", _generalDV, "HomePhoneExt");
            Binding binding3 = base.AddBinding(_general.ContactInfoCtrl.WorkPhone, "Text", _generalDV, "WorkPhone");
            binding3.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            binding3.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            base.AddBinding(_general.ContactInfoCtrl.WorkPhoneExt, "Text", _generalDV, "WorkPhoneExt");
            Binding binding4 = base.AddBinding(_general.ContactInfoCtrl.MobilePhone, "Text", _generalDV, "MobilePhone");
            binding4.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            binding4.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            base.AddBinding(_general.ContactInfoCtrl.MobilePhoneExt, "Text", _generalDV, "MobilePhoneExt");
            base.AddBinding(_general.ContactInfoCtrl.EmergencyName, "Text", _generalDV, "EmergencyName");
            Binding binding5 = base.AddBinding(_general.ContactInfoCtrl.EmergencyPhone, "Text", _generalDV, "EmergencyPhone");
            binding5.Format += new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            binding5.Parse += new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
            base.AddBinding(_general.ContactInfoCtrl.EmergencyPhoneExt, "Text", _generalDV, "EmergencyPhoneExt");
        }

        /// <summary>
        /// Subscribes to column changes on the PATIENT table itself, not the view, so any change to
        /// that table drives the name events and age updates. It then takes the view's currency
        /// manager and binds the four field groups.
        /// </summary>
        private void BindPatientData()
        {
            _generalDV.Table.ColumnChanged += new DataColumnChangeEventHandler(General_DataColumnChanged);
            _generalBM = (CurrencyManager)this.BindingContext[_generalDV];

            BindPatientGeneral();
            BindPatientContact();
            BindPatientProviders();
            BindPatientNotes();
        }

        /// <summary>
        /// Sets up the journal notes panel for this patient and labels it with the current user. It
        /// needs a PatientJournalNote table and at least one Patient row, and it calls the shared
        /// broker each time Data is assigned.
        /// </summary>
        private void BindPatientNotes()
        {
            _general.journalNotes.ShowHiddenNotesButtonVisible = false;
            _general.journalNotes.ShowHideNoteLink = false;            
            // Only the first character of the SoftwareApplicationId setting is used as the
            // application type.
            _general.journalNotes.ApplicationType = ConfigurationManager.AppSettings["SoftwareApplicationId"][0];
            _general.journalNotes.DataSource = _data.Tables["PatientJournalNote"];
            _general.journalNotes.PatientID = (int)_data.Tables["Patient"].Rows[0]["PatientID"];
            ISharedGeneralBroker broker = BrokerFactory.GetSharedGeneralBroker();
            QueryServiceResponse response = broker.GetCurrentUser();
            // If the call fails or returns no rows, UserName is left as it was.
            if (response.Success && 
                response.Data.Tables.Count > 0 && 
                response.Data.Tables[0].Rows.Count > 0)
            {
                string userName = "";
                // The label is built as 'FirstName LastName'. When both parts are blank the result
                // is a single space, which trims to empty and falls back to the email address. For
                // example, FirstName 'Ann' with an empty LastName gives 'Ann '.
                userName = userName + response.Data.Tables[0].Rows[0]["FirstName"].ToString() + " " + response.Data.Tables[0].Rows[0]["LastName"].ToString();
                if (userName.Trim() == string.Empty)
                {
                    userName = response.Data.Tables[0].Rows[0]["emailaddress"].ToString();
                }
                _general.journalNotes.UserName = userName;
            }
        }

        /// <summary>
        /// Binds the three provider lookup texts to their name columns and the service location
        /// combo to DefaultServiceLocationID. The combo's list is filled only when
        /// DefaultServiceLocations was assigned before Data; the SelectedValue binding is added
        /// regardless.
        /// </summary>
        private void BindPatientProviders()
        {
            base.AddBinding(_general.ProvidersInfoCtrl.PrimaryPhysLookupBox, "Text", _generalDV, "PrimaryCarePhysicianName");
            base.AddBinding(_general.ProvidersInfoCtrl.ReferringPhysLookupBox, "Text", _generalDV, "ReferringPhysicianName");
            base.AddBinding(_general.ProvidersInfoCtrl.RenderingProviderLookupBox, "Text", _generalDV, "PrimaryProviderName");
            if (_defaultServiceLocationData != null)
            {
                _general.ProvidersInfoCtrl.ServiceLocationComboBox.DataSource = _defaultServiceLocationData;
                _general.ProvidersInfoCtrl.ServiceLocationComboBox.DisplayMember = "Name";
                _general.ProvidersInfoCtrl.ServiceLocationComboBox.ValueMember = "ServiceLocationID";
            }
            base.AddBinding(_general.ProvidersInfoCtrl.ServiceLocationComboBox, "SelectedValue", _generalDV, "DefaultServiceLocationID");
        }

        /// <summary>
        /// Commits pending edits of the patient, guarantor and case rows into the DataSet, in that
        /// order. All three managers exist only after Data was set to a non-null DataSet. The three
        /// Save &amp; ... buttons call this before raising their events; the plain Save button does
        /// not.
        /// </summary>
        public void SavePatientDetailNew()
        {
            _generalBM.EndCurrentEdit();
            _guarantorBM.EndCurrentEdit();
            _casesBM.EndCurrentEdit();
        }

        #endregion

        #region Event Handlers

        #region General

        /// <summary>
        /// Handles every column change in the PATIENT table. A change to Prefix, FirstName,
        /// MiddleName, LastName or Suffix raises ChangePatientFullName. A change to DOB recomputes
        /// the age label from the proposed value.
        /// </summary>
        private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.ToString().Equals("Prefix") ||
                    e.Column.ToString().Equals("FirstName") ||
                    e.Column.ToString().Equals("MiddleName") ||
                    e.Column.ToString().Equals("LastName") ||
                    e.Column.ToString().Equals("Suffix"))
            {
                if (ChangePatientFullName != null)
                {
                    ChangePatientFullName(this, null);
                }
            }
            if (e.Column.ToString().Equals("DOB"))
            {
                DateTime dob;
                // A value that does not parse, such as DBNull whose text is empty, is treated as
                // today, which yields a blank age.
                if (DateTime.TryParse(e.ProposedValue.ToString(), out dob))
                {
                    UpdateAge(dob);
                }
                else
                {
                    UpdateAge(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Same DOB handling as for the patient table, but driving the guarantor's age label. Name
        /// changes in this table raise no event.
        /// </summary>
        private void Guarantor_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {

            if (e.Column.ToString().Equals("DOB"))
            {
                DateTime dob;
                if (DateTime.TryParse(e.ProposedValue.ToString(), out dob))
                {
                    UpdateGuarantorAge(dob);
                }
                else
                {
                    UpdateGuarantorAge(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Looks up the typed text by name among active rendering providers of the current patient
        /// row's practice. Zero rows give NoMatch, two or more give MultipleMatches, and exactly
        /// one gives SingleMatch. Only on a single match is the provider written into the patient
        /// row and the box text replaced with the stored name. With no current row or an
        /// unsuccessful response, arg is left untouched.
        /// </summary>
        private void RenderingProviderLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            DataRowView drv = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
            {
                drv = _generalBM.Current as DataRowView;
            }
            if (drv != null)
            {
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = arg.Text;
                criteria.QueryDomain = ProviderSearchQueryDomain.ByName.ToString();
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                // The practice comes from the row's practiceid column, which is unboxed straight
                // to int.
                QueryServiceResponse response = broker.GetDoctorSummary((int)drv["practiceid"], 
                                                                        criteria, 
                                                                        DoctorFilterType.OnlyRenderingProviders.ToString(),
                                                                        ActiveFilterType.Active.ToString());
                if (response.Success)
                {
                    DataSet data = response.Data;
                    arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.NoMatch :
                        data.Tables[0].Rows.Count > 1 ? LookupBox.ValidateResponses.MultipleMatches :
                        LookupBox.ValidateResponses.SingleMatch;
                    if (arg.Response == LookupBox.ValidateResponses.SingleMatch)
                    {
                        arg.Text = UpdateSelectedRenderingProvider(data.Tables[0].Rows[0]);
                    }
                }
            }
        }

        /// <summary>
        /// The double-click, clear and select handlers for each provider only re-raise their
        /// matching event, with the original sender and arguments, when it has a subscriber.
        /// </summary>
        private void RenderingProviderLookupBox_DoubleClicked(object sender, EventArgs e)
        {
            if (ShowRenderingProviderDetail != null)
            {
                ShowRenderingProviderDetail(sender, e);
            }
        }

        private void RenderingProviderLookupBox_Cleared(object sender, EventArgs e)
        {
            if (RemoveRenderingProvider != null)
            {
                RemoveRenderingProvider(sender, e);
            }
        }

        private void RenderingSelectButton_Click(object sender, EventArgs e)
        {
            if (SelectRenderingProvider != null)
            {
                SelectRenderingProvider(sender, e);
            }
        }

        /// <summary>
        /// Same lookup flow as for the rendering provider, but it searches all active doctors. A
        /// single match is stored as the referring physician, which also writes to the current case
        /// row.
        /// </summary>
        private void ReferringPhysLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            DataRowView drv = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
            {
                drv = _generalBM.Current as DataRowView;
            }
            if (drv != null)
            {
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = arg.Text;
                criteria.QueryDomain = ProviderSearchQueryDomain.ByName.ToString();
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse response = broker.GetDoctorSummary((int)drv["practiceid"], 
                                                                        criteria, 
                                                                        DoctorFilterType.All.ToString(), 
                                                                        ActiveFilterType.Active.ToString());
                if (response.Success)
                {
                    DataSet data = response.Data;
                    arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.NoMatch :
                        data.Tables[0].Rows.Count > 1 ? LookupBox.ValidateResponses.MultipleMatches :
                        LookupBox.ValidateResponses.SingleMatch;
                    if (arg.Response == LookupBox.ValidateResponses.SingleMatch)
                    {
                        arg.Text = UpdateSelectedReferringPhysician(data.Tables[0].Rows[0]);
                    }
                }
            }
        }

        private void ReferringPhysLookupBox_DoubleClicked(object sender, EventArgs e)
        {
            if (this.ShowReferringPhysicianDetail != null)
            {
                this.ShowReferringPhysicianDetail(sender, e);
            }
        }
        /// <summary>
        /// Same lookup flow, searching all active doctors. A single match is stored as the primary
        /// care physician.
        /// </summary>
        private void PrimaryPhysLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            DataRowView drv = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
            {
                drv = _generalBM.Current as DataRowView;
            }
            if (drv != null)
            {
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = arg.Text;
                criteria.QueryDomain = ProviderSearchQueryDomain.ByName.ToString();
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse response = broker.GetDoctorSummary((int)drv["practiceid"], 
                                                                            criteria,
                                                                            DoctorFilterType.All.ToString(),
                                                                            ActiveFilterType.Active.ToString());
                if (response.Success)
                {
                    DataSet data = response.Data;
                    arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.NoMatch :
                        data.Tables[0].Rows.Count > 1 ? LookupBox.ValidateResponses.MultipleMatches :
                        LookupBox.ValidateResponses.SingleMatch;
                    if (arg.Response == LookupBox.ValidateResponses.SingleMatch)
                    {
                        arg.Text = UpdateSelectedPrimaryCarePhysician(data.Tables[0].Rows[0]);
                    }
                }
            }
        }

        private void ReferringPhysLookupBox_Cleared(object sender, EventArgs e)
        {
            if (RemoveReferringPhysician != null)
            {
                RemoveReferringPhysician(sender, e);
            }
        }

        private void ReferringPhysSelectButton_Click(object sender, EventArgs e)
        {
            if (SelectReferringPhysician != null)
            {
                SelectReferringPhysician(sender, e);
            }
        }

        private void PrimaryPhysLookupBox_DoubleClicked(object sender, EventArgs e)
        {
            if (this.ShowPrimaryCarePhysicianDetail != null)
            {
                this.ShowPrimaryCarePhysicianDetail(sender, e);
            }
        }

        private void PrimaryPhysLookupBox_Cleared(object sender, EventArgs e)
        {
            if (RemovePrimaryCarePhysician != null)
            {
                RemovePrimaryCarePhysician(sender, e);
            }
        }

        private void PrimaryPhysSelectButton_Click(object sender, EventArgs e)
        {
            if (SelectPrimaryCarePhysician != null)
            {
                SelectPrimaryCarePhysician(sender, e);
            }
        }

        /// <summary>
        /// Keeps _general at least its minimum height. For example, a panel height of 300 with a
        /// minimum of 500 sets _general to 500, so the auto-scrolling panel shows a scroll bar. A
        /// panel height of 700 stretches _general to 700.
        /// </summary>
        private void GeneralPanel_Resize(object sender, EventArgs e)
        {
            if (_generalPanel.Height >= _general.MinimumSize.Height)
            {
                _general.Height = _generalPanel.Height;
            }
            else
            {
                _general.Height = _general.MinimumSize.Height;
            }
        }

        /// <summary>
        /// Raises Save without first committing pending edits, passing this control as sender and
        /// null arguments.
        /// </summary>
        private void Save_Click(object sender, EventArgs e) 
        {
            if (Save != null)
            {
                Save(this, null);
            }
        }

        private void Cancel_Click(object sender, EventArgs e) 
        {
            if (Cancel != null)
            {
                Cancel(this, null);
            }
        }

        /// <summary>
        /// Commits pending edits before raising the event, so subscribers find the latest field
        /// values in the DataSet.
        /// </summary>
        private void SaveAddPolicy_Click(object sender, EventArgs e)
        {
            SavePatientDetailNew();
            if (SaveAddPolicy != null)
            {
                SaveAddPolicy(this, null);
            }
        }

        private void SaveAddCase_Click(object sender, EventArgs e)
        {
            SavePatientDetailNew();
            if (SaveAddCase != null)
            {
                SaveAddCase(this, null);
            }
        }

        private void SaveSchedule_Click(object sender, EventArgs e)
        {
            SavePatientDetailNew();
            if (SaveSchedule != null)
            {
                SaveSchedule(this, null);
            }
        }


        #endregion

        #region Providers

        /// <summary>
        /// Updates DataSource to include selected Primary Care Physician.
        /// </summary>
        public string UpdateSelectedPrimaryCarePhysician(DataRow referringPhysician)
        {
            // Copies DoctorID and the name parts of the chosen doctor row into the
            // PrimaryCarePhysician columns of the current patient row. It then commits, refreshes
            // and returns the row's PrimaryCarePhysicianName text for the lookup box. With no
            // current row it returns an empty string and changes nothing. The argument needs
            // DoctorID, Prefix, FirstName, MiddleName, LastName, Suffix and Degree columns.
            DataRowView drv = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
            {
                drv = _generalBM.Current as DataRowView;
            }
            if (drv == null)
            {
                return "";
            }

            if (drv["PrimaryCarePhysicianID"] != referringPhysician["DoctorID"])
            {
                drv["PrimaryCarePhysicianID"] = referringPhysician["DoctorID"];
            }
            drv["PrimaryCarePhysicianPrefix"] = referringPhysician["Prefix"];
            drv["PrimaryCarePhysicianFirstName"] = referringPhysician["FirstName"];
            drv["PrimaryCarePhysicianMiddleName"] = referringPhysician["MiddleName"];
            drv["PrimaryCarePhysicianLastName"] = referringPhysician["LastName"];
            drv["PrimaryCarePhysicianSuffix"] = referringPhysician["Suffix"];
            drv["PrimaryCarePhysicianDegree"] = referringPhysician["Degree"];

            // EndEdit commits the row edit, and Refresh makes the bound controls show the new
            // values.
            drv.EndEdit();
            _generalBM.Refresh();
            return Convert.ToString(drv["PrimaryCarePhysicianName"]);
        }

        /// <summary>
        /// Updates DataSource to include selected Referring Physician.
        /// </summary>
        public string UpdateSelectedReferringPhysician(DataRow referringPhysician)
        {
            // Needs both a current patient row and a current case row; if either is missing it
            // returns an empty string and writes nothing. DoctorID goes into both rows, but the
            // name parts only into the patient row. Both edits are then committed and both
            // managers refreshed.
            DataRowView drv = null;
            DataRowView drvcase = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
            {
                drv = _generalBM.Current as DataRowView;
            }
            if (_casesBM.Count > 0 && _casesBM.Position >= 0)
            {
                drvcase = _casesBM.Current as DataRowView;
            }
            if (drv == null || drvcase == null)
            {
                return "";
            }

            if (drv["ReferringPhysicianID"] != referringPhysician["DoctorID"])
            {
                drv["ReferringPhysicianID"] = referringPhysician["DoctorID"];
            }
            if (drvcase["ReferringPhysicianID"] != referringPhysician["DoctorID"])
            {
                drvcase["ReferringPhysicianID"] = referringPhysician["DoctorID"];
            }
            
            drv["ReferringPhysicianPrefix"] = referringPhysician["Prefix"];
            drv["ReferringPhysicianFirstName"] = referringPhysician["FirstName"];
            drv["ReferringPhysicianMiddleName"] = referringPhysician["MiddleName"];
            drv["ReferringPhysicianLastName"] = referringPhysician["LastName"];
            drv["ReferringPhysicianSuffix"] = referringPhysician["Suffix"];
            drv["ReferringPhysicianDegree"] = referringPhysician["Degree"];

            drv.EndEdit();
            drvcase.EndEdit();
            _generalBM.Refresh();
            _casesBM.Refresh();
            return Convert.ToString(drv["ReferringPhysicianName"]);
        }

        /// <summary>
        /// Writes the chosen doctor into the PrimaryProvider columns of the current patient row and
        /// returns its PrimaryProviderName. DoctorID is converted to int and each name part to a
        /// string, so a DBNull part is stored as an empty string.
        /// </summary>
        public string UpdateSelectedRenderingProvider(DataRow renderingProvider)
        {
            DataRowView drv = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
            {
                drv = _generalBM.Current as DataRowView;
            }

            drv["PrimaryProviderID"] = Convert.ToInt32(renderingProvider["DoctorID"]);
            drv["PrimaryProviderPrefix"] = Convert.ToString(renderingProvider["Prefix"]);
            drv["PrimaryProviderFirstName"] = Convert.ToString(renderingProvider["FirstName"]);
            drv["PrimaryProviderMiddleName"] = Convert.ToString(renderingProvider["MiddleName"]);
            drv["PrimaryProviderLastName"] = Convert.ToString(renderingProvider["LastName"]);
            drv["PrimaryProviderSuffix"] = Convert.ToString(renderingProvider["Suffix"]);
            drv["PrimaryProviderDegree"] = Convert.ToString(renderingProvider["Degree"]);

            drv.EndEdit();
            _generalBM.Refresh();
            return Convert.ToString(drv["PrimaryProviderName"]);
        }

        /// <summary>
        /// Ends any pending edit in the journal notes panel. SavePatientDetailNew does not do this.
        /// </summary>
        public void EndJournalNotesEdit()
        {
            _general.journalNotes.EndEdit();
        }

        #endregion

        #endregion

        #region General

        /// <summary>
        /// Fields an owner can ask SetFocusToControl to focus.
        /// </summary>
        public enum FocusedControl
        {
            None,
            DefaultServiceLocationComboBox,
            PatientName,
            PrimaryCarePhysicianLookupBox,
            ReferringPhysicianSelectButton,
            ReferringPhysicianLookupBox,
            RenderingProviderSelectButton,
            RenderingProviderLookupBox,
            ReferralSourceComboBox,
            ServiceLocation,
        }

        /// <summary>
        /// Sets the focus to the specified control.
        /// </summary>
        public void SetFocusToControl(FocusedControl _controlToSetFocus)
        {
            // DefaultServiceLocationComboBox and ServiceLocation both focus the same combo. None
            // falls to the default branch and focuses nothing.
            switch (_controlToSetFocus)
            {
                case FocusedControl.DefaultServiceLocationComboBox:
                    _general.ProvidersInfoCtrl.ServiceLocationComboBox.Focus();
                    break; 
                case FocusedControl.PatientName:
                    _general.GeneralInfoCtrl.FullName.Focus();
                    break;
                case FocusedControl.PrimaryCarePhysicianLookupBox:
                    _general.ProvidersInfoCtrl.PrimaryPhysLookupBox.Focus();
                    break;
                case FocusedControl.ReferralSourceComboBox:
                    _general.GeneralInfoCtrl.ReferralComboBox.Focus();
                    break;
                case FocusedControl.ReferringPhysicianLookupBox:
                    _general.ProvidersInfoCtrl.ReferringPhysLookupBox.Focus();
                    break;
                case FocusedControl.ReferringPhysicianSelectButton:
                    _general.ProvidersInfoCtrl.ReferringPhysSelectButton.Focus();
                    break;
                case FocusedControl.RenderingProviderLookupBox:
                    _general.ProvidersInfoCtrl.RenderingProviderLookupBox.Focus();
                    break;
                case FocusedControl.RenderingProviderSelectButton:
                    _general.ProvidersInfoCtrl.RenderingSelectButton.Focus();
                    break;
                case FocusedControl.ServiceLocation:
                    _general.ProvidersInfoCtrl.ServiceLocationComboBox.Focus();
                    break;
                default:
                    break;
            }

            return;
        }

        /// <summary>
        /// Reads EmployerID from the current patient row. With no current row the result is -1.
        /// With a row whose EmployerID is DBNull or not a number, int.TryParse fails and sets the
        /// result to 0, not -1. For example, 42 gives 42 and DBNull gives 0.
        /// </summary>
        public int EmployerID
        {
            get
            {
                int r = -1;

                if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                {
                    DataRowView drv = _generalBM.Current as DataRowView;
                    int.TryParse(Convert.ToString(drv["EmployerID"]), out r);
                }

                return r;
            }
        }

        /// <summary>
        /// Lookup views for the combo boxes, each built from one table of a DataSet given through
        /// the matching property.
        /// </summary>
        private DataView _gendersDV;
        private DataView _maritalStatusesDV;
        private DataView _employmentStatusesDV;
        private DataView _referralSourcesDV;

        /// <summary>
        /// Sets the data to be shown in the Gender combo box
        /// </summary>
        public DataSet Genders
        {
            set
            {
                // Needs a GENDERS table in the given DataSet. Each assignment replaces the view
                // and rebinds the combo, showing LongName and storing Code.
                _gendersDV = new DataView(value.Tables["GENDERS"]);
                BindGenders();
            }
        }

        /// <summary>
        /// Sets the data to be shown in the Marital Status combo box
        /// </summary>
        public DataSet MaritalStatuses
        {
            set
            {
                // Needs a MARITALSTATUSES table. The combo shows LongName and stores Code.
                _maritalStatusesDV = new DataView(value.Tables["MARITALSTATUSES"]);
                BindMaritalStatuses();
            }
        }

        /// <summary>
        /// Sets the data to be shown in the Pronouns combo box
        /// </summary>
        public DataSet Pronouns
        {
            // Inserts a blank first row into the PRONOUNS table itself, so the caller's DataSet
            // gains that row too. It then binds the pronoun combo with Description shown and Code
            // stored, and the blank row lets the combo show no pronoun. Nothing happens when the
            // table is absent.
            set
            {
                var pronouns = value.Tables["PRONOUNS"];
                if (pronouns != null)
                {
                    // GeneralInfoCtrl has to be the demographic variant, because its pronoun combo
                    // is used directly.
                    var control = _general.GeneralInfoCtrl as PatientDetailGeneralInfoDemographic;
                    var row = pronouns.NewRow();
                    row["Code"] = null;
                    row["Description"] = string.Empty;
                    row["AllowsInput"] = false;
                    pronouns.Rows.InsertAt(row, 0);
                    this.AddComboboxBinding(control.PronounsComboBox, pronouns, "Description", "Code");
                }
            }
        }

        /// <summary>
        /// Sets the data to be shown in the Employment Status combo box
        /// </summary>
        public DataSet EmploymentStatuses
        {
            set
            {
                // Needs an EMPLOYMENTSTATUSES table. The combo shows Description and stores Code.
                _employmentStatusesDV = new DataView(value.Tables["EMPLOYMENTSTATUSES"]);
                BindEmploymentStatuses();
            }
        }

        /// <summary>
        /// Sets the data to be shown in the Referral combo box
        /// </summary>
        public DataSet ReferralSources
        {
            set
            {
                // Add a None record since we don't want to force the user to set a referral source.
                //
                _referralSourcesDV = DataHelper.AddNoneRecord(value.Tables["PATIENTREFERRALSOURCE"],
                    "PatientReferralSourceCaption", "PatientReferralSourceID", "Not Specified");
                BindReferralSources();
            }
        }

        /// <summary>
        /// Each Bind method here binds only when its view exists, so calling one before its
        /// property is set is harmless.
        /// </summary>
        private void BindGenders()
        {
            if (_gendersDV != null)
            {
                this.AddComboboxBinding(_general.GeneralInfoCtrl.GenderComboBox, _gendersDV, "LongName", "Code");
            }
        }

        private void BindMaritalStatuses()
        {
            if (_maritalStatusesDV != null)
            {
                this.AddComboboxBinding(_general.GeneralInfoCtrl.MaritalStatusComboBox, _maritalStatusesDV, "LongName", "Code");
            }
        }

        private void BindEmploymentStatuses()
        {
            if (_employmentStatusesDV != null)
            {
                this.AddComboboxBinding(_general.GeneralInfoCtrl.EmploymentComboBox, _employmentStatusesDV, "Description", "Code");
            }
        }

        private void BindReferralSources()
        {
            if (_referralSourcesDV != null)
            {
                // Referral sources show their caption and store their ID, so the Not Specified row
                // added by the setter can be chosen like any other.
                this.AddComboboxBinding(_general.GeneralInfoCtrl.ReferralComboBox, _referralSourcesDV, "PatientReferralSourceCaption", "PatientReferralSourceID");
            }
        }

        /// <summary>
        /// Binds the name parts, SSN, DOB, the combos, employer text, referral source and two
        /// contact check boxes to the PATIENT view. SSN uses ConversionUtil format and parse
        /// handlers. Pronoun fields are bound only when UsePatientDemographic is true, and then
        /// GeneralInfoCtrl must be the demographic variant, since the cast throws otherwise.
        /// </summary>
        private void BindPatientGeneral()
        {
            base.AddBinding(_general.GeneralInfoCtrl.FullName, "Prefix", _generalDV, "Prefix");
            base.AddBinding(_general.GeneralInfoCtrl.FullName, "FirstName", _generalDV, "FirstName");
            base.AddBinding(_general.GeneralInfoCtrl.FullName, "MiddleName", _generalDV, "MiddleName");
            base.AddBinding(_general.GeneralInfoCtrl.FullName, "LastName", _generalDV, "LastName");
            base.AddBinding(_general.GeneralInfoCtrl.FullName, "Suffix", _generalDV, "Suffix");
            base.AddBinding(_general.GeneralInfoCtrl.SSNTextBox, "Text", _generalDV, "SSN", new ConvertEventHandler(ConversionUtil.FormatSSN), new ConvertEventHandler(ConversionUtil.ParseSSN));
            // DOB binds to ObjectValue. Its column changes reach General_DataColumnChanged, which
            // updates the age label.
            base.AddBinding(_general.GeneralInfoCtrl.DOB, "ObjectValue", _generalDV, "DOB");
            base.AddBinding(_general.GeneralInfoCtrl.GenderComboBox, "SelectedValue", _generalDV, "Gender");
            base.AddBinding(_general.GeneralInfoCtrl.MRNTextBox, "Text", _generalDV, "MedicalRecordNumber");
            base.AddBinding(_general.GeneralInfoCtrl.MaritalStatusComboBox, "SelectedValue", _generalDV, "MaritalStatus");
            base.AddBinding(_general.GeneralInfoCtrl.EmploymentComboBox, "SelectedValue", _generalDV, "EmploymentStatus");
            base.AddBinding(_general.GeneralInfoCtrl.EmployerLookupBox, "Text", _generalDV, "EmployerName");
            base.AddBinding(_general.GeneralInfoCtrl.ReferralComboBox, "SelectedValue", _generalDV, "PatientReferralSourceID");            
            base.AddBinding(_general.ContactInfoCtrl.SendEmailNotificationsChk, "Checked", _generalDV, "SendEmailCorrespondence");
            base.AddBinding(_general.ContactInfoCtrl.PhonecallRemindersEnabled, "Checked", _generalDV, "PhonecallRemindersEnabled");
            if (this.UsePatientDemographic)
            {
                var control = (PatientDetailGeneralInfoDemographic)_general.GeneralInfoCtrl;
                base.AddBinding(control.PronounCustomValue, "Text", _generalDV, "PronounDetail");
                base.AddBinding(control.PronounsComboBox, "SelectedValue", _generalDV, "PronounCode");
            }
        }

        /// <summary>
        /// Read only while Data is bound. Changing it afterwards neither adds nor removes the
        /// pronoun bindings.
        /// </summary>
        public bool UsePatientDemographic { get; set; }

        /// <summary>
        /// Counts years between dob and now. The tick difference becomes a DateTime counted from
        /// year 1, so its Year minus one is the number of elapsed years. For example, a birth 30
        /// years and 2 months ago gives year 31, so age 30 is shown as 'Age: 30'. An age of 0, or
        /// -1 for a future date, shows 'Age: ' with no number.
        /// </summary>
        private void UpdateAge(DateTime dob)
        {
            int age = -1;
            DateTime now = DateTime.Now;
            if (dob < now)
            {
                DateTime elapsed = new DateTime(now.Ticks - dob.Ticks);
                age = elapsed.Year - 1;
            }
            _general.GeneralInfoCtrl.Age.Text = string.Format(_AgeFormat, age > 0 ? age.ToString() : "");
        }

        /// <summary>
        /// Same calculation as UpdateAge, written to the guarantor's age label.
        /// </summary>
        private void UpdateGuarantorAge(DateTime dob)
        {
            int age = -1;
            DateTime now = DateTime.Now;
            if (dob < now)
            {
                DateTime elapsed = new DateTime(now.Ticks - dob.Ticks);
                age = elapsed.Year - 1;
            }
            _general.GuarantorInfoCtrl.Age.Text = string.Format(_AgeFormat, age > 0 ? age.ToString() : "");
        }

        /// <summary>
        /// Updates DataSource to include selected Employer.
        /// </summary>
        public void UpdateEmployer(string name, int id)
        {
            // Stores the chosen employer in the current patient row. An id above zero is written
            // as EmployerID; zero or less clears it to DBNull. The trimmed name goes into
            // EmployerName, and the edit is committed and refreshed so the lookup box shows it.
            DataRowView drv = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
            {
                drv = _generalBM.Current as DataRowView;
            }
            if (id > 0)
            {
                drv["EmployerID"] = id;
            }
            else
            {
                drv["EmployerID"] = DBNull.Value;
            }
            drv["EmployerName"] = name.Trim();

            drv.EndEdit();
            _generalBM.Refresh();
        }

        /// <summary>
        /// Employer lookups are not resolved in this control. These events hand selection,
        /// validation, clearing and detail to subscribers, and UpdateEmployer is the public way to
        /// write a chosen employer into the row.
        /// </summary>
        public event EventHandler<DataEventArgs<string>> SelectEmployer;
        public event EventHandler EmployerDetail;
        public event LookupBox.ValidateTextEventHandler ValidateEmployer;
        public event EventHandler RemoveEmployer;

        /// <summary>
        /// The employer button raises SelectEmployer with default arguments, whereas the
        /// double-click path passes search text.
        /// </summary>
        private void EmployerLookupBox_Click(object sender, EventArgs e)
        {
            // Show the Select Employer form.
            //
            if (SelectEmployer != null)
            {
                SelectEmployer(this, new DataEventArgs<string>());
            }
        }

        private void EmployerLookupBox_Cleared(object sender, EventArgs e)
        {
            // This control is about to go through validation and is going to be
            // cleared.  So, remove any Employer detail for this patient since
            // we now have no employer for this patient
            //
            if (RemoveEmployer != null)
            {
                RemoveEmployer(sender, e);
            }
        }

        private void EmployerLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            // In the normal validation, validate the text and then take appropriate action depending
            // on the validation outcome.
            //
            if (ValidateEmployer != null)
            {
                ValidateEmployer(sender, arg);
            }
        }

        /// <summary>
        /// Acts on the lookup state. NotLocated raises EmployerDetail when it has a subscriber,
        /// Located raises SelectEmployer with the box text, and Empty raises it with an empty
        /// search string. NotLocated without an EmployerDetail subscriber, or any other state, does
        /// nothing.
        /// </summary>
        private void EmployerLookupBox_DoubleClicked(object sender, EventArgs e)
        {
            // No match so we know we need to create a new employer.  So, call New Employer.
            //
            if (this._general.GeneralInfoCtrl.EmployerLookupBox.State == LookupBox.States.NotLocated && EmployerDetail != null)
            {
                EmployerDetail(this, null);
            }
            else if (this._general.GeneralInfoCtrl.EmployerLookupBox.State == LookupBox.States.Located || this._general.GeneralInfoCtrl.EmployerLookupBox.State == LookupBox.States.Empty)
            {
                // We have a match or no value, so we need to select the employer.
                //
                if (SelectEmployer != null)
                {
                    string search = this._general.GeneralInfoCtrl.EmployerLookupBox.State == LookupBox.States.Empty ? "" : this._general.GeneralInfoCtrl.EmployerLookupBox.Text;
                    DataEventArgs<string> args = new DataEventArgs<string>(search);
                    SelectEmployer(this, args);
                }
            }
        }

        #region Guarantor

        private DataView _relationshipToPatientDV;

        /// <summary>
        /// Sets the data to be shown in the Guarantor Relationship combo box
        /// </summary>
        public DataSet Relationships
        {
            set
            {
                _relationshipToPatientDV = new DataView(value.Tables["RELATIONSHIPS"]);
                // The filter hides the row whose LongName is Self, so the guarantor relationship
                // list never offers Self.
                _relationshipToPatientDV.RowFilter = "LongName <> 'Self'";
                BindRelationships();                
            }

        }

        private void BindRelationships()
        {
            if (_relationshipToPatientDV != null)
            {
                this.AddComboboxBinding(_general.GuarantorInfoCtrl.RelationshipToPatientComboBox, _relationshipToPatientDV, "LongName", "Code");
            }
        }

        #region Guarantor

        /// <summary>
        /// Hooks guarantor table column changes for the age label and creates the guarantor
        /// currency manager. It then binds the guarantor fields to the PATIENTGUARANTOR view. The
        /// different-guarantor check box binds to the patient view's GUARANTORDIFFERENT column
        /// instead.
        /// </summary>
        private void BindGuarantor()
        {
            _guarantorDV.Table.ColumnChanged += new DataColumnChangeEventHandler(Guarantor_DataColumnChanged);
            _guarantorBM = (CurrencyManager)this.BindingContext[_guarantorDV];
            base.AddBinding(_general.GuarantorCheckbox, "Checked", _generalDV, "GUARANTORDIFFERENT");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorName, "Prefix", _guarantorDV, "Prefix");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorName, "FirstName", _guarantorDV, "FirstName");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorName, "MiddleName", _guarantorDV, "MiddleName");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorName, "LastName", _guarantorDV, "LastName");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorName, "Suffix", _guarantorDV, "Suffix");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorAddress, "AddressStreetLine1", _guarantorDV, "AddressLine1");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorAddress, "AddressStreetLine2", _guarantorDV, "AddressLine2");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorAddress, "AddressCity", _guarantorDV, "City");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorAddress, "AddressState", _guarantorDV, "State");
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorAddress, "AddressZipCode", _guarantorDV, "ZipCode", new ConvertEventHandler(ConversionUtil.FormatZipCode), new ConvertEventHandler(ConversionUtil.ParseZipCode));
            base.AddBinding(_general.GuarantorInfoCtrl.GuarantorAddress, "AddressCountry", _guarantorDV, "Country");
            base.AddBinding(_general.GuarantorInfoCtrl.RelationshipToPatientComboBox, "SelectedValue", _guarantorDV, "RELATIONTOPATIENT");
            // The guarantor SSN gets only a parse handler and passes null for formatting, unlike
            // the patient SSN.
            base.AddBinding(_general.GuarantorInfoCtrl.SSN, "Text", _guarantorDV, "SSN", null, new ConvertEventHandler(ConversionUtil.ParseSSN));
            base.AddBinding(_general.GuarantorInfoCtrl.DOB, "ObjectValue", _guarantorDV, "DOB");
        }

        /// <summary>
        /// Runs whenever the different-guarantor box changes, including when binding sets it. It
        /// first commits the guarantor edit, then shows the guarantor panel only while the box is
        /// checked. When the guarantor address text is blank, it copies the patient's street lines,
        /// city, state and zip into it. Exceptions from either step are caught and not passed on.
        /// </summary>
        private void GuarantorCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Stop editing to make sure more recent data is present.
            //
            try
            {
                if (_guarantorBM != null)
                {
                    _guarantorBM.EndCurrentEdit();
                }
            }
            catch {};

            // Show or hide the Guarantor tab.
            //
            try
            {
                _general.GuarantorInfoCtrl.Visible = _general.GuarantorCheckbox.Checked;

                // Set the Guarantor Address to the Patient Address in case the Guarantor
                // has not yet been populated.
                //
                if (_general.GuarantorInfoCtrl.GuarantorAddress.AddressText.Trim().Length == 0)
                {
                    _general.GuarantorInfoCtrl.GuarantorAddress.AddressStreetLine1 = _general.ContactInfoCtrl.Address.AddressStreetLine1;
                    _general.GuarantorInfoCtrl.GuarantorAddress.AddressStreetLine2 = _general.ContactInfoCtrl.Address.AddressStreetLine2;
                    _general.GuarantorInfoCtrl.GuarantorAddress.AddressCity = _general.ContactInfoCtrl.Address.AddressCity;
                    _general.GuarantorInfoCtrl.GuarantorAddress.AddressState = _general.ContactInfoCtrl.Address.AddressState;
                    _general.GuarantorInfoCtrl.GuarantorAddress.AddressZipCode = _general.ContactInfoCtrl.Address.AddressZipCode;
                }
            }
            catch {};
        }

        #endregion

        #endregion

        #region Cases

        /// <summary>
        /// View over the PAYERSCENARIOS table for the payer scenario combo.
        /// </summary>
        private DataView _payerScenarioDV;

        /// <summary>
        /// Sets the data to be shown in the Payer Scenario combo box
        /// </summary>
        public DataSet PayerScenarios
        {
            set
            {
                _payerScenarioDV = new DataView(value.Tables["PAYERSCENARIOS"]);
                BindPayerScenarios();
            }

        }

        /// <summary>
        /// Sets the combo list directly rather than through AddComboboxBinding, showing Description
        /// and storing Code. BindCases binds its selection to the case row.
        /// </summary>
        private void BindPayerScenarios()
        {
            if (_payerScenarioDV != null)
            {
                _general.InsuranceInfoCtrl.PayerScenarioComboBox.DataSource = _payerScenarioDV;
                _general.InsuranceInfoCtrl.PayerScenarioComboBox.DisplayMember = "Description";
                _general.InsuranceInfoCtrl.PayerScenarioComboBox.ValueMember = "Code";
            }
        }

        /// <summary>
        /// Creates the case currency manager used by SavePatientDetailNew and the referring
        /// physician update. It then binds the payer scenario selection to the current case row's
        /// PayerScenarioID.
        /// </summary>
        private void BindCases()
        {
            _casesBM = (CurrencyManager)this.BindingContext[_casesDV];
            base.AddBinding(_general.InsuranceInfoCtrl.PayerScenarioComboBox, "SelectedValue", _casesDV, "PayerScenarioID");
        }

        #endregion
        #endregion
    }
}
