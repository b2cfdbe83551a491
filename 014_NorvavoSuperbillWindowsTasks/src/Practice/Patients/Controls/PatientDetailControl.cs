/*
 * Hosts the patient detail editor: a toolbar of action buttons over a tab strip whose General,
 * Cases and Alerts pages are bound to tables of one patient DataSet, with further tabs appended on
 * first load. The owning controller feeds lookup tables and then the DataSet through write-only
 * properties; the Data setter builds DataViews and binds the general, guarantor and alert
 * controls, and CaseData later binds the case list from the same DataSet. Most user actions are
 * not handled here but re-raised as public events for the controller. Doctor lookups are checked
 * against the doctor broker and written straight into the current patient row. Case deletion, the
 * EHR sync flag and the age labels are worked out locally, and edits reach the rows only when
 * SavePatientDetail ends the pending edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Crownwood.Magic.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Upsell;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal;
using Norvavo.Windows.Styling;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    /// <summary>
    /// Implements IPatientAlertDetailControl on top of the templated form panel base; nearly every
    /// button, lookup box and menu item ends up raising one of the public events below, so saving,
    /// opening dialogs and similar behavior live in whatever subscribes.
    /// </summary>
    public class PatientDetailControl : TemplateFormMessagePanelControl, Norvavo.Superbill.Windows.Tasks.Controllers.IPatientAlertDetailControl
    {
        /// <summary>
        /// Most of these events are raised with this control as sender and a null EventArgs.
        /// RemoveEmployer, ValidateEmployer, CheckBoxShowAllChanged and the primary care physician
        /// events pass the original sender and arguments through instead, and CreateMessage,
        /// RemoveOutsideDoctor, RemovePrimaryProvider and SelectTabPage pass EventArgs.Empty.
        /// </summary>
        public event EventHandler Save;
        public event EventHandler Cancel;
        public event EventHandler CheckEligibility;
        public event EventHandler CollectPatientPayment;
        public event EventHandler CreateEncounter;
        public event EventHandler CreateMessage;
        public event EventHandler PrintPatientReports;
        public event EventHandler CaseEdit;
        public event EventHandler CaseAdd;
        /// <summary>
        /// Carries the employer text to search for: empty from the employer button or when the
        /// lookup box is in the New state, the typed text when it is in the Match state.
        /// </summary>
        public event EventHandler<DataEventArgs<string>> SelectEmployer;
        public event EventHandler RemoveEmployer;
        public event EventHandler EmployerDetail;
        /// <summary>
        /// Unlike the doctor lookups, employer text validation is done entirely by the subscriber,
        /// which must set the response on the arguments itself.
        /// </summary>
        public event Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler ValidateEmployer;
        public event EventHandler SelectPrimaryCarePhysician;
        public event EventHandler RemovePrimaryCarePhysician;
        public event EventHandler ShowPrimaryCarePhysicianDetail;
        public event EventHandler SelectOutsideDoctor;
        public event EventHandler RemoveOutsideDoctor;
        public event EventHandler ShowOutsideDoctorDetail;
        public event EventHandler ChangePatientFullName;
        public event EventHandler SelectPrimaryProvider;
        public event EventHandler RemovePrimaryProvider;
        public event EventHandler ShowPrimaryProviderDetail;
        /// <summary>
        /// Forwarded from the show-all check box inside the document container, keeping the check
        /// box as sender.
        /// </summary>
        public event EventHandler CheckBoxShowAllChanged;
        /// <summary>
        /// Raised on every tab change without saying which tab; subscribers call GetTabPageTitle to
        /// find the selected page.
        /// </summary>
        public event EventHandler SelectTabPage;

        /// <summary>
        /// Tab titles. SelectTab matches them against TabPage.Title, and EnforceSecurity and
        /// OnLoadTask use the same strings with the tab strip, so changing one changes both the
        /// caption and every lookup by that title.
        /// </summary>
        public const string _GENERAL_TAB_ = "General";
        public const string _CASES_TAB_ = "Cases";
        public const string _ALERTS_TAB_ = "Alerts";
        public const string _ACCOUNT_TAB_ = "Account";
        public const string _DOCUMENTS_TAB_ = "Documents";
        public const string _USER_TASK_TAB_ = "Tasks";
        public const string _AUDIT_TAB_ = "Log";
        public const string _CARD_ON_FILE_ = "Card on File";

        /// <summary>
        /// Maps each printable report, as a pair of report type number and menu caption, to the
        /// permission needed to print it; CreatePrintPatientReportsContextMenu turns the permitted
        /// entries into menu items whose Tag is the report type number.
        /// </summary>
        private Dictionary<KeyValuePair<int, string>, SecurityPermission> _patientReports = new Dictionary<KeyValuePair<int, string>, SecurityPermission>();
        /// <summary>
        /// Read by OnLoadTask to add the Documents tab and by EnforceSecurity to show or hide it.
        /// </summary>
        private bool _documentsEnabled = true;
        /// <summary>
        /// When false, OnLoadTask removes the Create Encounter button from the toolbar.
        /// </summary>
        private bool _encounterEnabled = true;		// Added for External Partner

        // Added for External Partner
        private NameValueCollection _genders = new NameValueCollection();
        private NameValueCollection _relations = new NameValueCollection();
        private NameValueCollection _maritalStatuses = new NameValueCollection();
        private const String _PrecedenceField = "Precedence";

        /// <summary>
        /// Toolbar buttons are created in the constructor; their Enabled state is set again by
        /// EnforceSecurity from the user's permissions.
        /// </summary>
        private SaveButton _save;
        private Button _cancel;
        private Button _checkEligibility;
        private Button _createEncounter;
        private Button _collectPatientPayment;
        private Button _printPatientReportsButton;
        private Button _createMessageButton;
        private ContextMenu _printPatientReportsContextMenu;
        private TabStrip _tabs;

        private MessagePanel _messagePanel;

        /// <summary>
        /// Only read and written through the protected Dirty property; nothing in this class sets
        /// it.
        /// </summary>
        private bool _dirty;
        private bool _disposed;
        /// <summary>
        /// Cached by EnforceSecurity so AllowCreateEncounter can combine the caller's flag with the
        /// permission; both stay false until EnforceSecurity has run.
        /// </summary>
        private bool _checkEligibilityPermission;
        private bool _createEncounterPermission;

        /// <summary>
        /// Texts used by Case_RemoveClick: the delete confirmation, two policy-blocked messages
        /// chosen by how many locked policies the case has, and the message for a case whose
        /// Deletable flag is false.
        /// </summary>
        private const string _ValidationWarning_CaseToBeDeleted = "This case and any insurance policies relating to it will be deleted.  Would you like to continue?";
        private const string _CaseNotDeletable_OneInsurancePolicy = "Sorry, this case has an insurance policy that has been assigned to a claim and can't be deleted.";
        private const string _CaseNotDeletable_ManyInsurancePolicy = "Sorry, this case has insurance policies that have been assigned to claims and can't be deleted.";
        private const string _CaseNotDeletable_Encounters = "Sorry, cases associated with encounters or appointments can't be deleted.";
        /// <summary>
        /// Filled by UpdateAge and UpdateGuarantorAge; when no positive age can be computed an
        /// empty string is inserted, giving just "Age: ".
        /// </summary>
        private const string _AgeFormat = "Age: {0}";
        /// <summary>
        /// Both default to true; OnLoadTask also requires PATIENT_CASE_EDIT, and for card on file
        /// the area-wide feature switch, before adding the Log or Card on File tab.
        /// </summary>
        private bool _canAddHTMLPlugin = true;
        private bool _canAddCardonFileHTMLPlugin = true;
        /// <summary>
        /// Holds the whole patient DataSet; each DataView below wraps one of its tables, and each
        /// CurrencyManager comes from BindingContext for that view, so values typed into bound
        /// controls land in those tables.
        /// </summary>
        private DataSet _data;
        private DataSet _employerColumns;
        private DataSet _casesColumns;
        private Panel _generalPanel;
        private PatientDetailGeneral _generalView;
        private CurrencyManager _generalBM;
        private DataView _generalDV;
        private DataView _priorAddressDV;
        private DataView _previousNameDV;

        private CurrencyManager _guarantorBM;
        private DataView _guarantorDV;

        private Panel _casesPanel;
        private ListDetailControl _casesView;
        private CurrencyManager _casesBM;
        private DataView _casesDV;
        private DataView _caseDatesDV;
        private DataView _caseDateTypesDV;

        private Panel _alertsPanel;
        private PatientDetailAlerts _alertsView;
        private CurrencyManager _alertsBM;
        private DataView _alertsDV;
        private Panel _activitiesPanel;
        //added for document plugin
        PatientContainerForDocumentPlugin _patientContainerForDocumentPluginControl;
        Panel _patientContainerForDocumentPluginPanel;
        //For NOT showing the Deleted Documents
        private CheckBox _checkBoxShowAll;

        /// <summary>
        /// Plugin host panels reachable from the rest of the assembly; OnLoadTask puts the user
        /// task, audit log and card on file panels into tabs depending on permissions.
        /// </summary>
        internal Panel AuditLogPluginPanel;
        internal Panel CardsonFilePluginPanel;
        internal Panel SyncInsurancePolicyPluginPanel;
        internal Panel UserTaskPluginPanel;
        private DataView _dvCountries;
        private DataView _dvEmploymentStatuses;
        private DataView _insuranceDV;

        private DataView _dvPatientReferralSource;
        private DataView _dvPatientDefaultLocationSource;
        /// <summary>
        /// Given to the constructor and used for the child views, the EHR practice check and the
        /// upsell feature switch.
        /// </summary>
        private int practiceId = 0;

        /// <summary>
        /// Reads the practice-level reminder option from the first patient row; false until Data
        /// has built _generalDV. BindGeneral uses the same column to enable the reminders check
        /// box.
        /// </summary>
        public bool PhoneCallRemindersEnabled
        { 
            get 
            {
                return (_generalDV != null) ? Convert.ToBoolean(_generalDV[0]["EnablePhonecallRemindersOption"]) : false;
            } 
        }

        public TabStrip TabControl
        {
            get { return _tabs; }
        }

        public DataSet PatientCaseDateTypes
        {
            set
            {
                _caseDateTypesDV = new DataView(value.Tables["PATIENTCASEDATETYPES"]);
            }
        }

        /// <summary>
        /// BindGeneral and BindGuarantor attach the country list only when this view already
        /// exists, so Countries must be assigned before Data.
        /// </summary>
        public DataSet Countries
        {
            set
            {
                _dvCountries = new DataView(value.Tables["COUNTRIES"]);
            }
        }

        /// <summary>
        /// Must also be assigned before Data for the employment combo box to receive its list in
        /// BindGeneral.
        /// </summary>
        public DataSet EmploymentStatuses
        {
            set
            {
                _dvEmploymentStatuses = new DataView(value.Tables["EMPLOYMENTSTATUSES"]);
            }
        }


        /// <summary>
        /// Builds the default service location list with a "Not Specified" entry keyed on
        /// ServiceLocationID. PlaceOfService is made nullable before the table is passed to
        /// DataHelper.AddNoneRecord. Call it before Data so BindGeneral can attach the view to the
        /// service location combo box.
        /// </summary>
        public void PatientDefaultLocationSource(int practiceId, DataSet _dsServiceLocations)
        {
            _dsServiceLocations.Tables["SERVICELOCATIONS"].Columns["PlaceOfService"].AllowDBNull = true;
            this._dvPatientDefaultLocationSource = DataHelper.AddNoneRecord(_dsServiceLocations.Tables["SERVICELOCATIONS"], "Name", "ServiceLocationID", "Not Specified");
        }

        /// <summary>
        /// Same pattern for referral sources, with a "Not Specified" entry; the resulting view
        /// feeds the referral combo box in BindGeneral, so it too must be set before Data.
        /// </summary>
        public DataSet PatientReferralSource
        {
            set
            {
                this._dvPatientReferralSource = DataHelper.AddNoneRecord(value.Tables["PATIENTREFERRALSOURCE"], "PatientReferralSourceCaption", "PatientReferralSourceID", "Not Specified");
            }
        }

        public bool CanAddHTMLPlugin
        {
            set
            {
                this._canAddHTMLPlugin = value;
            }
        }


        public bool CanAddCardonFileHTMLPlugin
        {
            set
            {
                this._canAddCardonFileHTMLPlugin = value;
            }
        }


        /// <summary>
        /// Looks the ID up with DataRowCollection.Find, which needs a primary key on the service
        /// location table, and returns null when no row has that ID.
        /// </summary>
        public string GetServiceLocationName(int serviceLocID)
        {
            DataRow serviceLoc = this._dvPatientDefaultLocationSource.Table.Rows.Find(serviceLocID);
            if (serviceLoc == null)
                return null;
            else
            {
                return serviceLoc["Name"].ToString();
            }
        }

        /// <summary>
        /// Same primary key lookup on the referral source table, returning the caption of the found
        /// row.
        /// </summary>
        public string GetPatientReferralName(int refferalID)
        {
            DataRow serviceLoc = this._dvPatientReferralSource.Table.Rows.Find(refferalID);
            return serviceLoc["PatientReferralSourceCaption"].ToString();
        }

        /// <summary>
        /// Binds the gender combo box directly, so unlike the lookups read in BindGeneral it works
        /// any time after construction; a DataSet without a GENDERS table leaves the combo box
        /// unbound.
        /// </summary>
        public DataSet Genders
        {
            set
            {
                DataTable genders = value.Tables["GENDERS"];
                if (genders != null)
                { // Added for External Partner  
                    base.AddComboboxBinding(_generalView.GeneralInfoCtrl.GenderComboBox, genders, "LongName", "Code");
                }
            }
        }

        /// <summary>
        /// Filters out the "Self" relationship, so the guarantor relationship combo box, bound to
        /// RELATIONTOPATIENT in BindGuarantor, offers only other relationships.
        /// </summary>
        public DataSet Relations
        {
            set
            {
                DataView relationships = new DataView(value.Tables["RELATIONSHIPS"]);
                relationships.RowFilter = "LongName <> 'Self'";

                if (relationships != null)
                { // Added for External Partner  
                    base.AddComboboxBinding(_generalView.GuarantorInfoCtrl.RelationshipToPatientComboBox, relationships, "LongName", "Code");
                }
            }
        }

        /// <summary>
        /// Same direct binding as Genders, for the MARITALSTATUSES table.
        /// </summary>
        public DataSet MaritalStatuses
        {
            set
            {
                DataTable maritalStatuses = value.Tables["MARITALSTATUSES"];
                if (maritalStatuses != null)
                { // Added for External Partner  
                    base.AddComboboxBinding(_generalView.GeneralInfoCtrl.MaritalStatusComboBox, maritalStatuses, "LongName", "Code");
                }
            }
        }

        /// <summary>
        /// Inserts a blank first entry into the pronoun table itself, so the combo box can show no
        /// pronoun and the caller's DataSet keeps that extra row. Requires the general info control
        /// to be a PatientDetailGeneralInfoDemographic, since the pronoun combo box is read from
        /// that type.
        /// </summary>
        public DataSet Pronouns
        {
            set
            {
                DataTable pronouns = value.Tables["PRONOUNS"];

                if (pronouns != null)
                {   
                    var combobox = _generalView.GeneralInfoCtrl as PatientDetailGeneralInfoDemographic;

                    DataRow r = pronouns.NewRow();
                    r["Code"] = null;
                    r["Description"] = string.Empty;
                    r["AllowsInput"] = false;
                    pronouns.Rows.InsertAt(r, 0);

                    base.AddComboboxBinding(combobox.PronounsComboBox, pronouns, "Description", "Code");
                }
            }
        }

        /// <summary>
        /// Entry point for binding: it must come after the lookup setters and
        /// UsePatientDemographic, and before CaseData, which reads its tables from the DataSet
        /// stored here. A null DataSet is stored but nothing is bound.
        /// </summary>
        public DataSet Data
        {
            set
            {
                _data = value;
                if (_data != null)
                {
                    _generalDV = new DataView(_data.Tables[PatientRecord.PATIENT.ToString()]);

                    var priorNameInfoTable = _data.Tables[PatientRecord.PRIORADDRESSINFO.ToString()];
                    _priorAddressDV = new DataView(priorNameInfoTable);
                    DataColumn priorAddressColumn = new DataColumn("FullAddress");
                    priorAddressColumn.DataType = System.Type.GetType("System.String");
                    priorAddressColumn.Expression = "PriorAddressLine1 + ' ' + PriorAddressLine2 + '.  ' + PriorCity + ' ' + PriorState + ', ' + PriorZipCode";
                    priorNameInfoTable.Columns.Add(priorAddressColumn);

                    var previousNmeInfoTable = _data.Tables[PatientRecord.PREVIOUSNAMEINFO.ToString()];
                    _previousNameDV = new DataView(previousNmeInfoTable);
                    // Prior names get a computed FullName column in the same way: first "F",
                    // middle "M" and last "L" give "F M L. ".
                    DataColumn previousNameColumn = new DataColumn("FullName");
                    previousNameColumn.DataType = System.Type.GetType("System.String");
                    previousNameColumn.Expression = "PreviousFirstName + ' ' + PreviousMiddleName + ' ' + PreviousLastName + '. '";
                    previousNmeInfoTable.Columns.Add(previousNameColumn);


                    _guarantorDV = new DataView(_data.Tables[PatientRecord.PATIENTGUARANTOR.ToString()]);
                    _alertsDV = new DataView(_data.Tables[PatientRecord.PATIENTALERTS.ToString()]);

                    // Order matters: BindGeneral creates _generalBM and copies the provider GUIDs
                    // that BindUpsell reads.
                    BindGeneral();
                    BindGuarantor();
                    BindAlerts();

                    // The upsell link is evaluated only when this feature switch is on for the
                    // practice; otherwise it keeps the visibility the view gave it.
                    if (CustomerSettingsController.IsFeatureEnabled(practiceId, "dark-feature.pm-db-upsell"))
                        BindUpsell();
                }
            }
        }

        #region "Case Events"
        /// <summary>
        /// Builds the case, policy and case date views from the DataSet already stored by Data, not
        /// from the assigned value, so Data must be set first; every assignment rebuilds the views
        /// and rebinds the case list.
        /// </summary>
        public DataSet CaseData
        {
            set
            {
                _casesDV = new DataView(_data.Tables["CASEDETAILS"]);
                _insuranceDV = new DataView(_data.Tables["INSURANCEPOLICIES"]);
                _caseDatesDV = new DataView(_data.Tables["PATIENTCASEDATES"]);
                BindCases();
            }
        }

        /// <summary>
        /// Grid column layouts; CasesColumns is applied by BindCases, so assign it before CaseData.
        /// </summary>
        public DataSet EmployerColumns
        {
            set { _employerColumns = value; }
        }

        public DataSet CasesColumns
        {
            set { _casesColumns = value; }
        }
        #endregion

        /// <summary>
        /// Enables Create Encounter only when the caller allows it and the user holds
        /// ENCOUNTER_CREATE; set before EnforceSecurity has run, it disables the button, and a
        /// later EnforceSecurity resets the button to the permission alone.
        /// </summary>
        public bool AllowCreateEncounter
        {
            set { _createEncounter.Enabled = (value && _createEncounterPermission); }
        }

        #region "Control Events"
        /// <summary>
        /// Expose the views behind the bound controls so the controller reads and writes the same
        /// rows the user edits.
        /// </summary>
        public DataView PatientDataSource
        {
            get { return _generalDV; }
        }

        public DataView CasesDataSource
        {
            get
            {
                return _casesDV;
            }
        }

        public DataView AlertsDataSource
        {
            get
            {
                return _alertsDV;
            }
        }
        #endregion

        public Panel PatientHistoryControlPluginPanel
        {
            get { return _activitiesPanel; }
        }

        /// <summary>
        /// Reaches into the document container that the constructor places on the Documents tab
        /// panel.
        /// </summary>
        public Panel DocumentControlPluginPanel
        {
            get { return _patientContainerForDocumentPluginControl.DocumentControlPluginPanel; }
        }

        public bool DocumentsEnabled
        {
            get { return _documentsEnabled; }
            set { _documentsEnabled = value; }
        }

        public bool EncountersEnabled
        {
            get { return _encounterEnabled; }
            set { _encounterEnabled = value; }
        }

        /// <summary>
        /// Returns -1 when there is no current patient row; otherwise the parsed EmployerID, where
        /// int.TryParse leaves 0 for a DBNull or non-numeric value, so both -1 and 0 mean no
        /// employer.
        /// </summary>
        public int EmployerID
        {
            get
            {
                int employerId = -1;
                if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                {
                    DataRowView row = _generalBM.Current as DataRowView;
                    int.TryParse(Convert.ToString(row["EmployerID"]), out employerId);
                }
                return employerId;
            }
        }

        /// <summary>
        /// Commits text being typed in the journal notes control, which SavePatientDetail does not
        /// cover.
        /// </summary>
        public void EndJournalNotesEdit()
        {
            _generalView.journalNotes.EndEdit();
        }

        /// <summary>
        /// AlertMessage and DisplayAlertMessage use the base class's display message, while
        /// ErrorMessage and DisplayErrorMessage use the separate message panel docked at the top.
        /// </summary>
        public string AlertMessage
        {
            get { return base.DisplayMessage; }
            set { base.DisplayMessage = value; }
        }

        public bool DisplayAlertMessage
        {
            get { return base.AlertMode; }
            set { base.AlertMode = value; }
        }

        public string ErrorMessage
        {
            get { return _messagePanel.Message; }
            set { _messagePanel.Message = value; }
        }

        public bool DisplayErrorMessage
        {
            get { return _messagePanel.Visible; }
            set { _messagePanel.Visible = value; }
        }

        /// <summary>
        /// Read by BindGeneral to decide whether to bind the pronoun fields, so set it before Data.
        /// </summary>
        public bool UsePatientDemographic { get; set; }

        protected bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        /// <summary>
        /// Builds every child control and wires its events but binds no data; EnforceSecurity,
        /// OnLoadTask and the data setters fill in state later. The report menu is built here once,
        /// so report permissions are checked only at construction.
        /// </summary>
        public PatientDetailControl(int practiceId)
        {
            this.practiceId = practiceId;
            _generalView = new PatientDetailGeneral(practiceId);

            MainDockPadding.Top = 10;
            MainDockPadding.Left = 5;
            MainDockPadding.Right = 5;

            // Toolbar order: Save, Cancel, separator, Check Eligibility, Create Encounter,
            // Reports, the optional payment button, separator, New Message.
            _save = new SaveButton();
            _save.Text = "Save";
            _save.Click += new EventHandler(Save_Click);

            _cancel = new Button();
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(Cancel_Click);

            _checkEligibility = new Button();
            _checkEligibility.Text = "Check Eligibility...";
            _checkEligibility.Click += new EventHandler(CheckEligibility_Click);

            _createEncounter = new Button();
            _createEncounter.Text = "Create Encounter...";
            _createEncounter.Click += new EventHandler(CreateEncounter_Click);

            // The menu is shown from the button's Click handler and is also the button's
            // ContextMenu, so a right-click shows it too.
            _printPatientReportsContextMenu = new ContextMenu();
            _printPatientReportsButton = new Button();
            _printPatientReportsButton.ContextMenu = _printPatientReportsContextMenu;
            _printPatientReportsButton.Text = "Reports...";
            _printPatientReportsButton.Click += new EventHandler(_printPatientReports_Click);

            _createMessageButton = new Button();
            _createMessageButton.Text = "New Message...";
            _createMessageButton.Click += CreateMessageClick;
            _createMessageButton.BackColor = AppearanceManager.Colors["framework.button.highlight"];
            _createMessageButton.Width = 100;

            AddButton(_save);
            AddButton(_cancel);
            AddButton(new Separator());
            AddButton(_checkEligibility);
            AddButton(_createEncounter);
            AddButton(_printPatientReportsButton);          
           

            // The payment button is created only when PortalHelper allows it; otherwise
            // _collectPatientPayment stays null.
            if (PortalHelper.ShowCollectPatientPaymentButton())
            {
                _collectPatientPayment = new Button();
                _collectPatientPayment.Click += new EventHandler(CollectPatientPayment_Click);
                _collectPatientPayment.Text = "Collect Patient Payment";
                _collectPatientPayment.BackColor = System.Drawing.Color.FromArgb(129, 209, 129);
                AddButton(_collectPatientPayment);
            }

            AddButton(new Separator());
            AddButton(_createMessageButton);

            _generalPanel = new Panel();
            _casesPanel = new Panel();
            _activitiesPanel = new Panel();
            _alertsPanel = new Panel();

            // Hidden until DisplayErrorMessage is set to true; docked to the top of the content
            // area.
            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.Padding = new Padding(5, 0, 5, 5);
            AddControl(_messagePanel);

            //for document plugin
            _patientContainerForDocumentPluginControl = new PatientContainerForDocumentPlugin();
            // The document container fills its panel, which OnLoadTask adds as the Documents tab.
            _patientContainerForDocumentPluginControl.Dock = DockStyle.Fill;
            _patientContainerForDocumentPluginPanel = new Panel();
            _patientContainerForDocumentPluginPanel.Controls.Add(_patientContainerForDocumentPluginControl);
            //store documents checkbox
            _checkBoxShowAll = _patientContainerForDocumentPluginControl.CheckBoxShowAll;
            // The container owns this check box; its changes are forwarded as
            // CheckBoxShowAllChanged.
            _checkBoxShowAll.CheckedChanged += new EventHandler(CheckBoxShowAll_CheckedChanged);

            // Plugin panels start empty; OnLoadTask decides which of them join the tab strip.
            UserTaskPluginPanel = new Panel();
            AuditLogPluginPanel = new Panel();
            CardsonFilePluginPanel = new Panel();

            SyncInsurancePolicyPluginPanel = new Panel();   

            // The Init methods must run before the tabs are added, since they fill the panels the
            // tabs show and create _casesView, which the EHR setup at the end uses.
            InitGeneral();
            InitCases();
            InitAlerts();

            // Only General, Cases and Alerts are fixed here; OnLoadTask appends every other tab,
            // so those always follow these three.
            _tabs = new TabStrip();
            _tabs.AddTab(_GENERAL_TAB_, _generalPanel);
            _tabs.AddTab(_CASES_TAB_, _casesPanel);
            _tabs.AddTab(_ALERTS_TAB_, _alertsPanel);
          
            _tabs.Location = new System.Drawing.Point(100, 100);
            _tabs.Width = 400;
            _tabs.Dock = DockStyle.Fill;
            _tabs.SelectionChanged += new EventHandler(Tabs_SelectionChanged);
            AddControl(_tabs);

            _generalPanel.AutoScroll = true;

            // Each entry pairs a report type number and caption with the permission that gates its
            // menu item.
            _patientReports.Add(new KeyValuePair<int, string>(
                (int)FinancialReportType.PatientTransactionDetail, "Patient Transactions Detail"), SecurityPermission.PATIENT_PRINT);
            _patientReports.Add(new KeyValuePair<int, string>(
                (int)FinancialReportType.PatientBalanceDetail, "Patient Balance Detail"), SecurityPermission.PATIENT_BALANCE_DETAIL_PRINT);
            _patientReports.Add(new KeyValuePair<int, string>(
                (int)FinancialReportType.PatientStatement, "Patient Statement"), SecurityPermission.PATIENT_STATEMENT_PRINT);
            _patientReports.Add(new KeyValuePair<int, string>(
                (int)ReportType.PatientFinancialHistory, "Patient Financial History"), SecurityPermission.PATIENT_FINANCIAL_HISTORY_PRINT);
            _patientReports.Add(new KeyValuePair<int, string>(
                (int)ReportType.PatientDetail, "Patient Detail"), SecurityPermission.PATIENT_DETAIL_PRINT);
            _patientReports.Add(new KeyValuePair<int, string>(
                (int)ReportType.ItemizationOfCharge, "Itemization of Charges"), SecurityPermission.ENCOUNTER_PATIENTDUETRANSACTIONSREPORT);

            // _message belongs to the base class; a width of 0 in MaximumSize leaves the width
            // unlimited while capping the height at 160 pixels.
            _message.MaximumSize = new System.Drawing.Size(0, 160);
            CreatePrintPatientReportsContextMenu();

            // The Sync With EHR button is shown and wired only for EHR practices.
            bool isEHRPractice = CustomerSettingsController.IsEHRPractice(practiceId);
            if (isEHRPractice)
            {
                _casesView.SyncWithEHR.Click += new EventHandler(SyncWithEHR_Click);
            }
            _casesView.ShowSyncWithEHR = isEHRPractice;
        }

        /// <summary>
        /// Forwards with the original check box as sender, so subscribers can read its Checked
        /// state.
        /// </summary>
        private void CheckBoxShowAll_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckBoxShowAllChanged != null)
                CheckBoxShowAllChanged(sender, e);
        }

        /// <summary>
        /// Recomputes all permission-dependent state each time it runs. When editing, ReadOnly
        /// follows PATIENT_EDIT; for a new patient it follows PATIENT_CASE_ADD. Save is enabled
        /// only when not ReadOnly.
        /// </summary>
        protected override void EnforceSecurity()
        {
            _checkEligibilityPermission = SystemSettingsController.HasPermission(SecurityPermission.ELIGIBILITY_VERIFYINSURANCE);
            _createEncounterPermission = SystemSettingsController.HasPermission(SecurityPermission.ENCOUNTER_CREATE);

            bool isAuthorizedToReferringPhysicianInformation = SystemSettingsController.HasPermission(SecurityPermission.PATIENT_REFERRING_PHYSICIAN_EDIT);
            bool isAuthorizedToRenderingPhysicianInformation = SystemSettingsController.HasPermission(SecurityPermission.PATIENT_PRIMARY_CARE_PHYSICIAN_EDIT);
            bool isAuthorizedToAddCase = SystemSettingsController.HasPermission(SecurityPermission.PATIENT_CASE_ADD);
            bool isAuthorizedToDeleteCase = SystemSettingsController.HasPermission(SecurityPermission.PATIENT_CASE_REMOVE);

            if (Editing)
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.PATIENT_EDIT);
            }
            else
            {
                ReadOnly = !isAuthorizedToAddCase;
            }

            _save.Enabled = !ReadOnly;
            // Reports is enabled only if the constructor put at least one permitted report into
            // the menu.
            _printPatientReportsButton.Enabled = _printPatientReportsContextMenu.MenuItems.Count > 0;
            _checkEligibility.Enabled = _checkEligibilityPermission;
            _createEncounter.Enabled = _createEncounterPermission;
            // BindGeneral sets the referring select button from a different permission; whichever
            // of the two runs later decides its state.
            _generalView.ProvidersInfoCtrl.ReferringPhysSelectButton.Enabled = isAuthorizedToReferringPhysicianInformation && !ReadOnly;
            _generalView.ProvidersInfoCtrl.PrimaryPhysSelectButton.Enabled = isAuthorizedToRenderingPhysicianInformation && !ReadOnly;
            _casesView.Add.Enabled = isAuthorizedToAddCase;
            _casesView.Edit.Enabled = SystemSettingsController.HasPermission(SecurityPermission.PATIENT_CASE_EDIT);
            _casesView.Remove.Enabled = isAuthorizedToDeleteCase;
            //For security
            if (_tabs.TabPages[_DOCUMENTS_TAB_] != null)         
            { 
                // The Documents tab exists only after OnLoadTask has added it, which is why its
                // lookup is checked for null first.
                _tabs.TabPages[_DOCUMENTS_TAB_].Visible = DocumentsEnabled;
            }
            // The base logic runs last, after the buttons and tabs here have their state.
            base.EnforceSecurity();
        }
        /// <summary>
        /// _loadedBehavior makes the tab additions in OnLoadTask happen once even if the task is
        /// loaded again; _configuration is the task XML read for the hideActivities behavior.
        /// </summary>
        private bool _loadedBehavior;
        private bool _behaviorHideActivities;
        internal XmlElement _configuration;

        /// <summary>
        /// Appends the optional tabs in a fixed order (Account, Documents, Tasks, Log, Card on
        /// File) and removes the encounter button when encounters are off, then lets the base load.
        /// </summary>
        public override void OnLoadTask()
        {
            if (!_loadedBehavior)
            {
                string behavVal;
                behavVal = Norvavo.Windows.UI.Controls.Tasks.ConfigurationHelper.getBehaviorText(_configuration, "hideActivities");
                // Only the exact text "true" hides the activities; any other value, including a
                // missing one, keeps them.
                this._behaviorHideActivities = "true".Equals(behavVal);

                // The Account tab shows the activities panel and is added only when editing an
                // existing patient.
                if (!_behaviorHideActivities && Editing)
                {
                    this._tabs.AddTab(PatientDetailControl._ACCOUNT_TAB_, this._activitiesPanel);
                }

                if (DocumentsEnabled)
                {
                    this._tabs.AddTab(PatientDetailControl._DOCUMENTS_TAB_, this._patientContainerForDocumentPluginPanel);
                }

                if (!_encounterEnabled)				// Added for External Partner
                {
                    RemoveButton(this._createEncounter);
                }

                // The Tasks tab is gated by ENDOSCRUBOPPORTUNITY_VIEW.
                bool canAccessTasks = SystemSettingsController.HasPermission(SecurityPermission.ENDOSCRUBOPPORTUNITY_VIEW);
                if (canAccessTasks)
                {
                    this._tabs.AddTab(PatientDetailControl._USER_TASK_TAB_, this.UserTaskPluginPanel);
                }

                // The Log tab needs both the CanAddHTMLPlugin flag and PATIENT_CASE_EDIT; Card on
                // File also needs its own flag and the area-wide feature switch.
                bool canAddHistoryHTMLPlugin = _canAddHTMLPlugin && SystemSettingsController.HasPermission(SecurityPermission.PATIENT_CASE_EDIT);
                if (canAddHistoryHTMLPlugin)
                {
                    this._tabs.AddTab(PatientDetailControl._AUDIT_TAB_, this.AuditLogPluginPanel);
                }

                bool canAddCardonFileHTMLPlugin = _canAddCardonFileHTMLPlugin && PatientsArea.EnableCardonFileFeature && SystemSettingsController.HasPermission(SecurityPermission.PATIENT_CASE_EDIT);
                if (canAddCardonFileHTMLPlugin)
                {
                    this._tabs.AddTab(PatientDetailControl._CARD_ON_FILE_, this.CardsonFilePluginPanel);
                }

                _loadedBehavior = true;
            }

            base.OnLoadTask();
        }

        /// <summary>
        /// Unsubscribes the handlers wired in the constructor and Init methods, including the
        /// ColumnChanged handlers on the DataSet tables, which would otherwise keep this control
        /// referenced from the data; then disposes the plugin panels, which are not all in the
        /// control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _save.Click -= new EventHandler(Save_Click);
                        _cancel.Click -= new EventHandler(Cancel_Click);
                        _checkEligibility.Click -= new EventHandler(CheckEligibility_Click);
                        _createEncounter.Click -= new EventHandler(CreateEncounter_Click);
                        _printPatientReportsButton.Click -= new EventHandler(_printPatientReports_Click);
                        _tabs.SelectionChanged -= new EventHandler(Tabs_SelectionChanged);

                        //for document plugin
                        _checkBoxShowAll.CheckedChanged -= new EventHandler(CheckBoxShowAll_CheckedChanged);
                        _generalPanel.SizeChanged -= new EventHandler(_generalPanel_SizeChanged);
                        _generalView.GeneralInfoCtrl.EmployerButton.Click -= new EventHandler(EmployerLookupBox_Click);
                        _generalView.GeneralInfoCtrl.EmployerLookupBox.Cleared -= new EventHandler(EmployerLookupBox_RemoveEmployer);
                        _generalView.GeneralInfoCtrl.EmployerLookupBox.ValidateText -= new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(EmployerLookupBox_ValidateText);
                        _generalView.GeneralInfoCtrl.EmployerLookupBox.DoubleClicked -= new EventHandler(EmployerLookupBox_DoubleClicked);
                        _generalView.ProvidersInfoCtrl.PrimaryPhysSelectButton.Click -= new EventHandler(PrimaryPhysSelectButton_Click);
                        _generalView.ProvidersInfoCtrl.PrimaryPhysLookupBox.Cleared -= new EventHandler(PrimaryPhysLookupBox_Cleared);
                        _generalView.ProvidersInfoCtrl.PrimaryPhysLookupBox.DoubleClicked -= new EventHandler(PrimaryPhysLookupBox_DoubleClicked);
                        _generalView.ProvidersInfoCtrl.PrimaryPhysLookupBox.ValidateText -= new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(PrimaryPhysLookupBox_ValidateText);
                        _generalView.GuarantorCheckbox.CheckedChanged -= new EventHandler(General_GuarantorDifferentChanged);
                        _generalView.ProvidersInfoCtrl.ReferringPhysSelectButton.Click -= new EventHandler(General_SelectOutsideDoctor);
                        _generalView.ProvidersInfoCtrl.ReferringPhysLookupBox.Cleared -= new EventHandler(General_RemoveOutsideDoctor);
                        _generalView.ProvidersInfoCtrl.ReferringPhysLookupBox.DoubleClicked -= new EventHandler(General_ShowOutsideDoctorDetail);
                        _generalView.ProvidersInfoCtrl.ReferringPhysLookupBox.ValidateText -= new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(ReferringPhysLookupBox_ValidateText);
                        _generalView.ProvidersInfoCtrl.RenderingSelectButton.Click -= new EventHandler(General_SelectPrimaryProvider);
                        _generalView.ProvidersInfoCtrl.RenderingProviderLookupBox.Cleared -= new EventHandler(General_RemovePrimaryProvider);
                        _generalView.ProvidersInfoCtrl.RenderingProviderLookupBox.DoubleClicked -= new EventHandler(General_ShowPrimaryProviderDetail);
                        _generalView.ProvidersInfoCtrl.RenderingProviderLookupBox.ValidateText -= new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(RenderingProviderLookupBox_ValidateText);
                        _casesView.Add.Click -= new EventHandler(Case_AddClick);
                        _casesView.Edit.Click -= new EventHandler(Case_EditClick);
                        _casesView.Remove.Click -= new EventHandler(Case_RemoveClick);
                        // The view checks cover a control disposed before Data was ever set.
                        if (_generalDV != null)
                            _generalDV.Table.ColumnChanged -= new DataColumnChangeEventHandler(General_DataColumnChanged);
                        if (_guarantorDV != null)
                            _guarantorDV.Table.ColumnChanged -= new DataColumnChangeEventHandler(Guarantor_DataColumnChanged);
                        _activitiesPanel.Dispose();
                        _patientContainerForDocumentPluginPanel.Dispose();
                        UserTaskPluginPanel.Dispose();
                        AuditLogPluginPanel.Dispose();
                        CardsonFilePluginPanel.Dispose();
                        SyncInsurancePolicyPluginPanel.Dispose();
                    }
                }

                // _disposed stops a second unsubscribe pass; base.Dispose in the finally block
                // still runs on every call, even if unsubscribing throws.
                _disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public void TabNext()
        {
            _tabs.TabNext();
        }

        public void TabPrevious()
        {
            _tabs.TabPrevious();
        }

        /// <summary>
        /// Selects the first page whose title equals the text exactly; an unknown title leaves the
        /// selection unchanged.
        /// </summary>
        public void SelectTab(string tab)
        {
            foreach (Crownwood.Magic.Controls.TabPage page in _tabs.TabPages)
            {
                if (page.Title == tab)
                {
                    _tabs.SelectedTab = page;
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the Check Eligibility button from the toolbar rather than disabling it.
        /// </summary>
        public void DisableEligibility()
        {
            RemoveButton(_checkEligibility);
        }

        /// <summary>
        /// Returns true when email notifications are off, or when they are on and the email box has
        /// any text; only notifications on with an empty email give false. The address format is
        /// not checked.
        /// </summary>
        public bool ValidateEmailCorrespondence()
        {
            bool result = !_generalView.ContactInfoCtrl.SendEmailNotificationsChk.Checked;

            if (result == false)
            {
                result = _generalView.ContactInfoCtrl.EmailAddress.Text.Length > 0 ? true : false;
            }

            return result;
        }

        /// <summary>
        /// Docks the general view into its panel and connects its employer button, lookup boxes and
        /// guarantor check box to the forwarding and validating handlers below.
        /// </summary>
        private void InitGeneral()
        {
            _generalView.Dock = DockStyle.Top;
            _generalPanel.Controls.Add(_generalView);
            // Keeps the general view's height in step with the panel; see
            // _generalPanel_SizeChanged.
            _generalPanel.SizeChanged += new EventHandler(_generalPanel_SizeChanged);

            _generalView.GeneralInfoCtrl.EmployerButton.Click += new EventHandler(EmployerLookupBox_Click);
            _generalView.GeneralInfoCtrl.EmployerLookupBox.Cleared += new EventHandler(EmployerLookupBox_RemoveEmployer);
            _generalView.GeneralInfoCtrl.EmployerLookupBox.ValidateText += new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(EmployerLookupBox_ValidateText);
            _generalView.GeneralInfoCtrl.EmployerLookupBox.DoubleClicked += new EventHandler(EmployerLookupBox_DoubleClicked);

            _generalView.GeneralInfoCtrl.ActiveCheckbox.CheckedChanged += new EventHandler(ActiveCheckbox_CheckedChanged);

            _generalView.ProvidersInfoCtrl.PrimaryPhysSelectButton.Click += new EventHandler(PrimaryPhysSelectButton_Click);
            _generalView.ProvidersInfoCtrl.PrimaryPhysLookupBox.Cleared += new EventHandler(PrimaryPhysLookupBox_Cleared);
            _generalView.ProvidersInfoCtrl.PrimaryPhysLookupBox.DoubleClicked += new EventHandler(PrimaryPhysLookupBox_DoubleClicked);
            _generalView.ProvidersInfoCtrl.PrimaryPhysLookupBox.ValidateText += new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(PrimaryPhysLookupBox_ValidateText);
            _generalView.GuarantorCheckbox.CheckedChanged += new EventHandler(General_GuarantorDifferentChanged);

            _generalView.ProvidersInfoCtrl.ReferringPhysSelectButton.Click += new EventHandler(General_SelectOutsideDoctor);
            _generalView.ProvidersInfoCtrl.ReferringPhysLookupBox.Cleared += new EventHandler(General_RemoveOutsideDoctor);
            _generalView.ProvidersInfoCtrl.ReferringPhysLookupBox.DoubleClicked += new EventHandler(General_ShowOutsideDoctorDetail);
            _generalView.ProvidersInfoCtrl.ReferringPhysLookupBox.ValidateText += new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(ReferringPhysLookupBox_ValidateText);

            _generalView.ProvidersInfoCtrl.RenderingSelectButton.Click += new EventHandler(General_SelectPrimaryProvider);
            _generalView.ProvidersInfoCtrl.RenderingProviderLookupBox.Cleared += new EventHandler(General_RemovePrimaryProvider);
            _generalView.ProvidersInfoCtrl.RenderingProviderLookupBox.DoubleClicked += new EventHandler(General_ShowPrimaryProviderDetail);
            _generalView.ProvidersInfoCtrl.RenderingProviderLookupBox.ValidateText += new Norvavo.Windows.Forms.LookupBox.ValidateTextEventHandler(RenderingProviderLookupBox_ValidateText);

            // The Active label and check box are made visible here; the check box is bound to the
            // Active column in BindGeneral.
            _generalView.GeneralInfoCtrl.ActiveLabel.Visible = true;
            _generalView.GeneralInfoCtrl.ActiveCheckbox.Visible = true;            
        }

        private void ActiveCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Stretches the general view to the panel's height but never below its minimum; with
        /// AutoScroll on, a 500 px panel and a 700 px minimum give a 700 px view and a scroll bar.
        /// </summary>
        private void _generalPanel_SizeChanged(object sender, System.EventArgs e)
        {
            if (_generalPanel.Height >= _generalView.MinimumSize.Height)
                _generalView.Height = _generalPanel.Height;
            else
                _generalView.Height = _generalView.MinimumSize.Height;
        }

        /// <summary>
        /// Gives the list the same BindingContext as this control, so the list's BindingManager and
        /// any binding made here on the case view share one CurrencyManager.
        /// </summary>
        private void InitCases()
        {
            _casesView = new ListDetailControl(_CASES_TAB_);
            _casesView.BindingContext = BindingContext;
            _casesView.Dock = DockStyle.Fill;
            _casesPanel.Controls.Add(_casesView);

            _casesView.Add.Click += new EventHandler(Case_AddClick);
            _casesView.Edit.Click += new EventHandler(Case_EditClick);
            _casesView.Remove.Click += new EventHandler(Case_RemoveClick);
        }

        private void InitAlerts()
        {
            _alertsView = new PatientDetailAlerts(practiceId);
            _alertsView.Dock = DockStyle.Fill;
            _alertsPanel.Controls.Add(_alertsView);
        }

        /// <summary>
        /// Binds every general-tab control to the patient view through the base AddBinding helper,
        /// then sets up journal notes, lookup lists, provider GUIDs, the age label and the pronoun
        /// fields. ColumnChanged is subscribed first so name and DOB edits drive
        /// ChangePatientFullName and the age label.
        /// </summary>
        private void BindGeneral()
        {
            _generalDV.Table.ColumnChanged += new DataColumnChangeEventHandler(General_DataColumnChanged);
            // This CurrencyManager is shared by every binding on _generalDV; the lookup validators
            // and the Update methods treat its Current row as the patient row.
            _generalBM = (CurrencyManager)BindingContext[_generalDV];
            if (_dvCountries != null)
            {
                _generalView.ContactInfoCtrl.Address.CountryDisplayMember = "LongName";
                _generalView.ContactInfoCtrl.Address.CountryValueMember = "LongName";
                _generalView.ContactInfoCtrl.Address.CountryDataSource = _dvCountries;
            }

            if (_dvEmploymentStatuses != null)
            {
                _generalView.GeneralInfoCtrl.EmploymentComboBox.DisplayMember = "Description";
                _generalView.GeneralInfoCtrl.EmploymentComboBox.ValueMember = "Code";
                _generalView.GeneralInfoCtrl.EmploymentComboBox.DataSource = _dvEmploymentStatuses;
            }

            //General Information
            base.AddBinding(_generalView.GeneralInfoCtrl.FullName, "Prefix", _generalDV, "Prefix");
            base.AddBinding(_generalView.GeneralInfoCtrl.FullName, "FirstName", _generalDV, "FirstName");
            base.AddBinding(_generalView.GeneralInfoCtrl.FullName, "MiddleName", _generalDV, "MiddleName");
            base.AddBinding(_generalView.GeneralInfoCtrl.FullName, "LastName", _generalDV, "LastName");
            base.AddBinding(_generalView.GeneralInfoCtrl.FullName, "Suffix", _generalDV, "Suffix");
            base.AddBinding(_generalView.GeneralInfoCtrl.GenderComboBox, "SelectedValue", _generalDV, "Gender");
            base.AddBinding(_generalView.GeneralInfoCtrl.MRNTextBox, "Text", _generalDV, "MedicalRecordNumber");
            // Prior name and prior address come from their own views over the computed columns
            // added in the Data setter.
            base.AddBinding(_generalView.GeneralInfoCtrl.PriorNameData, "Text", _previousNameDV, "FullName");
            base.AddBinding(_generalView.ContactInfoCtrl.PriorAddressData, "Text", _priorAddressDV, "FullAddress");


            // SSN has only a parse handler: the typed text is converted on the way into the row,
            // with no formatting on display.
            base.AddBinding(_generalView.GeneralInfoCtrl.SSNTextBox, "Text", _generalDV, "SSN", null, new ConvertEventHandler(ConversionUtil.ParseSSN));
            base.AddBinding(_generalView.GeneralInfoCtrl.DOB, "ObjectValue", _generalDV, "DOB");
            base.AddBinding(_generalView.GeneralInfoCtrl.MaritalStatusComboBox, "SelectedValue", _generalDV, "MaritalStatus");

            //Contact Information
            base.AddBinding(_generalView.ContactInfoCtrl.EmailAddress, "Text", _generalDV, "EmailAddress");

            // Set default send email notification to true
            if (_generalDV.Table.Rows.Count > 0 && _generalDV.Table.Rows[0]["SendEmailCorrespondence"] == DBNull.Value)
                _generalDV.Table.Rows[0]["SendEmailCorrespondence"] = true;

            // The default written just above goes into the row itself before this binding, so the
            // check box starts checked for a patient with no stored choice.
            base.AddBinding(_generalView.ContactInfoCtrl.SendEmailNotificationsChk, "Checked", _generalDV, "SendEmailCorrespondence");
            base.AddBinding(_generalView.ContactInfoCtrl.PhonecallRemindersEnabled, "Checked", _generalDV, "PhonecallRemindersEnabled");
            base.AddBinding(_generalView.ContactInfoCtrl.EmergencyName, "Text", _generalDV, "EmergencyName");
            // Phone numbers are formatted for display and parsed on the way back; the extension
            // bindings use a format handler that does nothing, so only parsing applies to them.
            base.AddBinding(_generalView.ContactInfoCtrl.EmergencyPhone, "Text", _generalDV, "EmergencyPhone", new ConvertEventHandler(ConversionUtil.FormatPhoneNumber), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));
            base.AddBinding(_generalView.ContactInfoCtrl.EmergencyPhoneExt, "Text", _generalDV, "EmergencyPhoneExt", new ConvertEventHandler(delegate(object s, ConvertEventArgs e) { return; }), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));
            base.AddBinding(_generalView.ContactInfoCtrl.HomePhone, "Text", _generalDV, "HomePhone", new ConvertEventHandler(ConversionUtil.FormatPhoneNumber), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));
            base.AddBinding(_generalView.ContactInfoCtrl.HomePhoneExt, "Text", _generalDV, "HomePhoneExt", new ConvertEventHandler(delegate(object s, ConvertEventArgs e) { return; }), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));
            base.AddBinding(_generalView.ContactInfoCtrl.WorkPhone, "Text", _generalDV, "WorkPhone", new ConvertEventHandler(ConversionUtil.FormatPhoneNumber), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));
            base.AddBinding(_generalView.ContactInfoCtrl.WorkPhoneExt, "Text", _generalDV, "WorkPhoneExt", new ConvertEventHandler(delegate(object s, ConvertEventArgs e) { return; }), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));
            base.AddBinding(_generalView.ContactInfoCtrl.MobilePhone, "Text", _generalDV, "MobilePhone", new ConvertEventHandler(ConversionUtil.FormatPhoneNumber), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));
            base.AddBinding(_generalView.ContactInfoCtrl.MobilePhoneExt, "Text", _generalDV, "MobilePhoneExt", new ConvertEventHandler(delegate(object s, ConvertEventArgs e) { return; }), new ConvertEventHandler(ConversionUtil.ParsePhoneNumber));

            base.AddBinding(_generalView.ContactInfoCtrl.Address, "AddressStreetLine1", _generalDV, "AddressLine1");
            base.AddBinding(_generalView.ContactInfoCtrl.Address, "AddressStreetLine2", _generalDV, "AddressLine2");
            base.AddBinding(_generalView.ContactInfoCtrl.Address, "AddressCity", _generalDV, "City");
            base.AddBinding(_generalView.ContactInfoCtrl.Address, "AddressState", _generalDV, "State");
            base.AddBinding(_generalView.ContactInfoCtrl.Address, "AddressZipCode", _generalDV, "ZipCode", new ConvertEventHandler(ConversionUtil.FormatZipCode), new ConvertEventHandler(ConversionUtil.ParseZipCode));
            // Country is stored by LongName, matching the CountryValueMember set above.
            base.AddBinding(_generalView.ContactInfoCtrl.Address, "AddressCountry", _generalDV, "Country");
            // GUARANTORDIFFERENT drives the guarantor check box, whose change handler shows or
            // hides the guarantor section.
            base.AddBinding(_generalView.GuarantorCheckbox, "Checked", _generalDV, "GUARANTORDIFFERENT");            
            base.AddBinding(_generalView.GeneralInfoCtrl.EmploymentComboBox, "SelectedValue", _generalDV, "EmploymentStatus");
            base.AddBinding(_generalView.GeneralInfoCtrl.EmployerLookupBox, "Text", _generalDV, "EmployerName");
            base.AddBinding(_generalView.GeneralInfoCtrl.ActiveCheckbox, "Checked", _generalDV, "Active");
                       
            // Viewing and adding hidden journal notes are gated by separate permissions.
            _generalView.journalNotes.ShowHiddenNotesButtonVisible = SystemSettingsController.HasPermission(SecurityPermission.JOURNALNOTE_HIDDENNOTE_VIEW);
            _generalView.journalNotes.ShowHideNoteLink = SystemSettingsController.HasPermission(SecurityPermission.JOURNALNOTE_HIDDENNOTE_ADD);
            // ApplicationType takes only the first character of the SoftwareApplicationId app
            // setting.
            _generalView.journalNotes.ApplicationType = ConfigurationManager.AppSettings["SoftwareApplicationId"][0];
            _generalView.journalNotes.DataSource = _data.Tables["PatientJournalNote"];
            // PatientID comes from the first row of the Patient table, so the DataSet must hold a
            // patient row.
            _generalView.journalNotes.PatientID = (int)_data.Tables["Patient"].Rows[0]["PatientID"];
            Norvavo.Superbill.BrokerServer.Definition.ISharedGeneralBroker sharedBroker = Norvavo.Superbill.BrokerServer.Definition.BrokerFactory.GetSharedGeneralBroker();
            // The journal notes user name is "First Last" of the current user; when both parts are
            // empty the trimmed result is empty and the email address is used instead.
            Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = sharedBroker.GetCurrentUser();
            if (response.Success && response.Data.Tables.Count > 0 && response.Data.Tables[0].Rows.Count > 0)
            {
                string userName = String.Empty;
                userName += response.Data.Tables[0].Rows[0]["FirstName"].ToString() + " " + response.Data.Tables[0].Rows[0]["LastName"].ToString();
                if (userName.Trim() == String.Empty)
                    userName = response.Data.Tables[0].Rows[0]["emailaddress"].ToString();
                _generalView.journalNotes.UserName = userName;
            }

            // Without a referral source view the combo box has no list, yet it is still bound to
            // PatientReferralSourceID below.
            if (_dvPatientReferralSource != null)
            {
                _generalView.GeneralInfoCtrl.ReferralComboBox.DisplayMember = "PatientReferralSourceCaption";
                _generalView.GeneralInfoCtrl.ReferralComboBox.ValueMember = "PatientReferralSourceID";
                _generalView.GeneralInfoCtrl.ReferralComboBox.DataSource = _dvPatientReferralSource;
            }
            base.AddBinding(_generalView.GeneralInfoCtrl.ReferralComboBox, "SelectedValue", _generalDV, "PatientReferralSourceID");

            if (_dvPatientDefaultLocationSource != null)
            {
                _generalView.ProvidersInfoCtrl.ServiceLocationComboBox.DisplayMember = "Name";
                _generalView.ProvidersInfoCtrl.ServiceLocationComboBox.ValueMember = "ServiceLocationID";
                _generalView.ProvidersInfoCtrl.ServiceLocationComboBox.DataSource = _dvPatientDefaultLocationSource;
            }
            base.AddBinding(_generalView.ProvidersInfoCtrl.ServiceLocationComboBox, "SelectedValue", _generalDV, "DefaultServiceLocationID");

            //Referring Physician and Doctor of Record
            base.AddBinding(_generalView.ProvidersInfoCtrl.PrimaryPhysLookupBox, "Text", _generalDV, "PrimaryCarePhysicianName");
            base.AddBinding(_generalView.ProvidersInfoCtrl.ReferringPhysLookupBox, "Text", _generalDV, "ReferringPhysicianName");

            //Rendering Provider GUID to uniquely identify a provider
            base.AddBinding(_generalView.ProvidersInfoCtrl.RenderingProviderLookupBox, "Text", _generalDV, "PrimaryProviderName");
            // Provider GUIDs are copied once from the first row; BindUpsell reads them, and
            // choosing a provider later through a lookup does not update them.
            if (_generalDV != null && _generalDV.Table != null && _generalDV.Table.Rows != null && _generalDV.Table.Rows.Count > 0)
            {
                _generalView.ProvidersInfoCtrl.RenderingProviderGuid = _generalDV.Table.Rows[0]["PrimaryProviderGuid"].ToString();
                _generalView.ProvidersInfoCtrl.PrimaryPhysicanGuid = _generalDV.Table.Rows[0]["PrimaryCarePhysicianGuid"].ToString();
            }
        
            // The referring and rendering select buttons follow the associated-provider
            // permissions and ReadOnly as they stand at bind time.
            bool canUpdateReferringPhysician = SystemSettingsController.HasPermission(SecurityPermission.PATIENT_ASSOCIATED_PROVIDERS_EDIT_REFERRING);
            _generalView.ProvidersInfoCtrl.ReferringPhysSelectButton.Enabled = canUpdateReferringPhysician && !ReadOnly;

            bool canUpdateRenderingProvider = SystemSettingsController.HasPermission(SecurityPermission.PATIENT_ASSOCIATED_PROVIDERS_EDIT_RENDERING);
            _generalView.ProvidersInfoCtrl.RenderingSelectButton.Enabled = canUpdateRenderingProvider && !ReadOnly;

            // The reminders check box is enabled only when the practice option in the first row is
            // true, and disabled when there are no rows.
            if (_generalDV.Count > 0)
            {
                _generalView.ContactInfoCtrl.PhonecallRemindersEnabled.Enabled = Convert.ToBoolean(_generalDV[0]["EnablePhonecallRemindersOption"]);
            }
            else
            {
                _generalView.ContactInfoCtrl.PhonecallRemindersEnabled.Enabled = false;
            }

            // Shows the initial age from the stored DOB; a null DOB converts to an empty string,
            // TryParse fails and the label is left as it was.
            if (_generalBM.Current != null)
            {
                DataRowView row = _generalBM.Current as DataRowView;
                DateTime dob = DateTime.Today;
                if (DateTime.TryParse(Convert.ToString(row["DOB"]), out dob))
                    UpdateAge(dob);
            }
            // For customers flagged by CustomerSettingsController, the general view sets reminder
            // visibility from the practice option.
            if (CustomerSettingsController.IsQuestCustomer)
            {
                _generalView.SetPhoneCallReminderVisibleStateForQuest(PhoneCallRemindersEnabled);
            }

            //Binds pronouns widget
            if (UsePatientDemographic)
            {           
                // If either pronoun column is missing, the problem is logged without a message and
                // the pronoun controls stay unbound; since this is the last step, nothing else is
                // skipped.
                if (!_generalDV.Table.Columns.Contains("PronounDetail") || !_generalDV.Table.Columns.Contains("PronounCode"))
                {
                    ExceptionHandler.HandleExceptionSilent(new Exception("Can't find PronounDetail or PronounCode columns"));
                    return;
                }

                var generalInfoControl = _generalView.GeneralInfoCtrl as PatientDetailGeneralInfoDemographic;
                
                base.AddBinding(generalInfoControl.PronounCustomValue, "Text", _generalDV, "PronounDetail");
                base.AddBinding(generalInfoControl.PronounsComboBox, "SelectedValue", _generalDV, "PronounCode");
            }
        }

        /// <summary>
        /// Mirrors BindGeneral for the guarantor view: its ColumnChanged handler keeps the
        /// guarantor age label in step with DOB edits, and the initial age is shown from the
        /// current row.
        /// </summary>
        private void BindGuarantor()
        {
            _guarantorDV.Table.ColumnChanged += new DataColumnChangeEventHandler(Guarantor_DataColumnChanged);
            _guarantorBM = (CurrencyManager)BindingContext[_guarantorDV];
            if (_dvCountries != null)
            {
                _generalView.GuarantorInfoCtrl.GuarantorAddress.CountryDisplayMember = "LongName";
                _generalView.GuarantorInfoCtrl.GuarantorAddress.CountryValueMember = "LongName";
                _generalView.GuarantorInfoCtrl.GuarantorAddress.CountryDataSource = _dvCountries;
            }

            //Guarantor Information
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorName, "Prefix", _guarantorDV, "Prefix");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorName, "FirstName", _guarantorDV, "FirstName");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorName, "MiddleName", _guarantorDV, "MiddleName");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorName, "LastName", _guarantorDV, "LastName");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorName, "Suffix", _guarantorDV, "Suffix");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorAddress, "AddressStreetLine1", _guarantorDV, "AddressLine1");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorAddress, "AddressStreetLine2", _guarantorDV, "AddressLine2");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorAddress, "AddressCity", _guarantorDV, "City");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorAddress, "AddressState", _guarantorDV, "State");
            base.AddBinding(_generalView.GuarantorInfoCtrl.SSN, "Text", _guarantorDV, "SSN", null, new ConvertEventHandler(ConversionUtil.ParseSSN));
            base.AddBinding(_generalView.GuarantorInfoCtrl.DOB, "ObjectValue", _guarantorDV, "DOB");
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorAddress, "AddressZipCode", _guarantorDV, "ZipCode", new ConvertEventHandler(ConversionUtil.FormatZipCode), new ConvertEventHandler(ConversionUtil.ParseZipCode));
            base.AddBinding(_generalView.GuarantorInfoCtrl.GuarantorAddress, "AddressCountry", _guarantorDV, "Country");
            // The relationship list comes from the Relations setter, which leaves out "Self".
            base.AddBinding(_generalView.GuarantorInfoCtrl.RelationshipToPatientComboBox, "SelectedValue", _guarantorDV, "RELATIONTOPATIENT");

            if (_guarantorBM.Current != null)
            {
                DataRowView row = _guarantorBM.Current as DataRowView;
                DateTime dob = DateTime.Today;
                if (DateTime.TryParse(Convert.ToString(row["DOB"]), out dob))
                    UpdateGuarantorAge(dob);
            }
        }

        /// <summary>
        /// Clears the list control's DataBindings and runs BindCases again, picking up a case view
        /// replaced by CaseData or a new column layout.
        /// </summary>
        public void RebindCases()
        {
            _casesView.DataBindings.Clear();
            BindCases();
        }

        /// <summary>
        /// The list's own BindingManager becomes _casesBM, which Case_RemoveClick,
        /// SyncWithEHR_Click and SavePatientDetail use for the selected case.
        /// </summary>
        private void BindCases()
        {
            _casesView.DataSource = _casesDV;
            _casesView.Grid.Columns = _casesColumns;
            _casesBM = _casesView.BindingManager;
            _casesView.UpdateUI();
        }

        private void BindAlerts()
        {
            this._alertsBM = (CurrencyManager)this.BindingContext[this._alertsDV];
            // MaxLength is captured before AddBinding and restored after it, so the alert text box
            // keeps the limit it had.
            int maxLength = this._alertsView.AlertMessageText.MaxLength;
            base.AddBinding(this._alertsView.AlertMessageText, "Text", _alertsDV, "AlertMessage");
            this._alertsView.AlertMessageText.MaxLength = maxLength;
            base.AddBinding(this._alertsView.ShowInPatientDetail, "Checked", _alertsDV, "ShowInPatientFlag");
            base.AddBinding(this._alertsView.ShowInAppointment, "Checked", _alertsDV, "ShowInAppointmentFlag");
            base.AddBinding(this._alertsView.ShowInEncounter, "Checked", _alertsDV, "ShowInEncounterFlag");
            base.AddBinding(this._alertsView.ShowInClaim, "Checked", _alertsDV, "ShowInClaimFlag");
            base.AddBinding(this._alertsView.ShowInPayment, "Checked", _alertsDV, "ShowInPaymentFlag");
            base.AddBinding(this._alertsView.ShowInPatientStatement, "Checked", _alertsDV, "ShowInPatientStatementFlag");
        }

        /// <summary>
        /// Picks the provider GUID for the product check: the rendering provider's if present, else
        /// the primary care physician's, else empty. The upsell link is visible only when
        /// UpsellConditions.EvalConditions accepts the six negated partner, customer and product
        /// checks.
        /// </summary>
        private void BindUpsell()
        {
            string providerGuid = !String.IsNullOrEmpty(_generalView.ProvidersInfoCtrl.RenderingProviderGuid) ?
                                    _generalView.ProvidersInfoCtrl.RenderingProviderGuid :
                                    !String.IsNullOrEmpty(_generalView.ProvidersInfoCtrl.PrimaryPhysicanGuid) ?
                                    _generalView.ProvidersInfoCtrl.PrimaryPhysicanGuid :
                                    String.Empty;

            bool doFeaturesConditionPass = UpsellConditions.EvalConditions(new bool[]
                            {
                                !UpsellConditions.IsQuestPartner(),
                                !UpsellConditions.IsPracticeFusionPartner(),
                                !UpsellConditions.IsDigiChartPartner(),
                                !UpsellConditions.IsWebPTPartner(),
                                !UpsellConditions.IsGarvebexCustomer(),
                                !UpsellConditions.DoesProviderHaveProduct(providerGuid, 3)
                            });

            _generalView.ContactInfoCtrl.lnkUpsellWellalix.Visible = doFeaturesConditionPass;
        }
        #region "Control Events"
        #region "General"

        /// <summary>
        /// raises PatientDetailControl.Save
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            if (Save != null)
                Save(this, null);
        }

        /// <summary>
        /// raises PatientDetailControl.Cancel 
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            if (Cancel != null)
                Cancel(this, null);
        }

        /// <summary>
        /// raises PatientDetailControl.CheckEligibility
        /// </summary>
        private void CheckEligibility_Click(object sender, EventArgs e)
        {
            if (CheckEligibility != null)
                CheckEligibility(this, null);
        }

        /// <summary>
        /// Raised with a null EventArgs, like the other toolbar forwards except New Message.
        /// </summary>
        private void CreateEncounter_Click(object sender, EventArgs e)
        {
            if (CreateEncounter != null)
                CreateEncounter(this, null);
        }

        private void CollectPatientPayment_Click(object sender, EventArgs e)
        {
            if (CollectPatientPayment != null)
                CollectPatientPayment(this, null);
        }

        private void CreateMessageClick(object sender, EventArgs e)
        {
            if (CreateMessage != null)
                CreateMessage(this, System.EventArgs.Empty);
        }
        #endregion

        #region "General - Patient and Guarantor"
        /// <summary>
        /// Occurs when the check box indicating that the guarantor is different than
        /// the patient has changed.
        /// </summary>
        /// <remarks>
        /// Toggles the visibility of the Guarantor Information panel.
        /// </remarks>
        private void General_GuarantorDifferentChanged(object sender, EventArgs e)
        {
            // Cancels any uncommitted guarantor edit first, discarding values typed into the
            // guarantor fields since the last commit; exceptions there and in the rest of the
            // handler are swallowed, so the toggle never throws.
            try
            {
                if (_guarantorBM != null)
                    _guarantorBM.CancelCurrentEdit();
            }
            catch { }
            try
            {
                _generalView.GuarantorInfoCtrl.Visible = _generalView.GuarantorCheckbox.Checked;
                // When the guarantor address is blank, street lines, city, state and zip are
                // copied from the patient address controls into the guarantor address controls,
                // and the guarantor bindings carry them into the guarantor row on the next commit.
                if (_generalView.GuarantorInfoCtrl.GuarantorAddress.AddressText.Trim().Length == 0)
                {
                    _generalView.GuarantorInfoCtrl.GuarantorAddress.AddressStreetLine1 = _generalView.ContactInfoCtrl.Address.AddressStreetLine1;
                    _generalView.GuarantorInfoCtrl.GuarantorAddress.AddressStreetLine2 = _generalView.ContactInfoCtrl.Address.AddressStreetLine2;
                    _generalView.GuarantorInfoCtrl.GuarantorAddress.AddressCity = _generalView.ContactInfoCtrl.Address.AddressCity;
                    _generalView.GuarantorInfoCtrl.GuarantorAddress.AddressState = _generalView.ContactInfoCtrl.Address.AddressState;
                    _generalView.GuarantorInfoCtrl.GuarantorAddress.AddressZipCode = _generalView.ContactInfoCtrl.Address.AddressZipCode;    
                }              
			}
            catch { }
		}

        #endregion
        
        #region "General - Service Location / Provider"

        /// <summary> Sets the focus to the requested control when the provider tab is loaded.
        /// <example>
        /// This method sets the focus to the Provider tab; there are outstanding
        /// demographic requirements being displayed on the view.
        /// </example>
        /// <param name="_controlToSetFocus"> The name of the control to place focus on. </param>
        /// </summary>
        public void SetFocusToControl(PatientDetailNewControl.FocusedControl _controlToSetFocus)
        {   
            // The two lookup box cases do nothing, so only the combo boxes and select buttons ever
            // receive focus.
            switch(_controlToSetFocus)
            {
                case PatientDetailNewControl.FocusedControl.ServiceLocation:
                    _generalView.ProvidersInfoCtrl.ServiceLocationComboBox.Focus();
                    break;
                case PatientDetailNewControl.FocusedControl.ReferralSourceComboBox:
                    _generalView.GeneralInfoCtrl.ReferralComboBox.Focus();
                    break;              
                case PatientDetailNewControl.FocusedControl.ReferringPhysicianLookupBox:
                    break;
                case PatientDetailNewControl.FocusedControl.ReferringPhysicianSelectButton:
                    _generalView.ProvidersInfoCtrl.ReferringPhysSelectButton.Focus();
                    break;
                case PatientDetailNewControl.FocusedControl.RenderingProviderLookupBox:
                    break;
                case PatientDetailNewControl.FocusedControl.RenderingProviderSelectButton:
                    _generalView.ProvidersInfoCtrl.RenderingSelectButton.Focus();
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion

        #region "General - Referring"
        /// <summary>
        /// Forwards the referring doctor button and lookup box actions with this control as sender.
        /// </summary>
        private void General_SelectOutsideDoctor(object sender, EventArgs e)
        {
            if(SelectOutsideDoctor != null)
                SelectOutsideDoctor(this, null);
        }
        private void General_RemoveOutsideDoctor(object sender, EventArgs e)
        {
            if (RemoveOutsideDoctor != null)
                RemoveOutsideDoctor(this, System.EventArgs.Empty);
        }
        private void General_ShowOutsideDoctorDetail(object sender, EventArgs e)
        {
            if(ShowOutsideDoctorDetail != null)
                ShowOutsideDoctorDetail(this, null);
        }

        /// <summary>
        /// Validates the selected doctor by checking....
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReferringPhysLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            // Needs a current patient row for its practiceid; without one, arg is left untouched.
            // Searches active doctors of all types for an exact match on the typed text: zero rows
            // gives None, two or more Many, exactly one Valid, after which the doctor is written
            // into the patient row and the lookup text becomes the name read back. A failed
            // response leaves arg unchanged.
            DataRowView row = null;

            // Retrieve the current patient's information
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                row = _generalBM.Current as DataRowView;
            if (row != null)
            {
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = arg.Text;

                // Set the search to look for only exact matches
                criteria.QueryDomain = ProviderSearchQueryDomain.EXACTMATCHVERIFY.ToString();

                // Get a list of the providers that match the name entered by the user
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse response = broker.GetDoctorSummary((int)row["practiceid"], criteria,
                    DoctorFilterType.All.ToString(), ActiveFilterType.Active.ToString());

                // If there was a valid response
                if (response.Success)
                {
                    // Set the validate response
                    DataSet set = response.Data;
                    if (set.Tables[0].Rows.Count == 0)
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.None;
                    else if (set.Tables[0].Rows.Count > 1)
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.Many;
                    else
                    {
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.Valid;

                        // If valid, set the selected name to the retrieved name
                        arg.Text = UpdateSelectedReferringPhysician(set.Tables[0].Rows[0]);
                    }
                }
            }
        }

        #endregion

        #region "General - Rendering Provider"
        private void General_SelectPrimaryProvider(object sender, EventArgs e)
        {
            if (SelectPrimaryProvider != null)
                SelectPrimaryProvider(this, null);
        }
        private void General_RemovePrimaryProvider(object sender, EventArgs e)
        {
            if (RemovePrimaryProvider != null)
                RemovePrimaryProvider(this, System.EventArgs.Empty);
        }
        private void General_ShowPrimaryProviderDetail(object sender, EventArgs e)
        {
            if (ShowPrimaryProviderDetail != null)
                ShowPrimaryProviderDetail(this, null);
        }
        /// <summary>
        /// Validates the selected doctor by checking....
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenderingProviderLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            // Same flow as the referring validator, but searches with DoctorFilterType.None
            // instead of All and writes the match through UpdateSelectedRenderingProvider.
            DataRowView row = null;

            // Retrieve the current patient's information
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                row = _generalBM.Current as DataRowView;
            if (row != null)
            {
                SearchCriteria criteria = new SearchCriteria();
                criteria.Query = arg.Text;

                // Set the search to look for only exact matches
                criteria.QueryDomain = ProviderSearchQueryDomain.EXACTMATCHVERIFY.ToString();

                // Get a list of the providers that match the name entered by the user
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse response = broker.GetDoctorSummary((int)row["practiceid"], criteria,
                    DoctorFilterType.None.ToString(), ActiveFilterType.Active.ToString());

                // If there was a valid response
                if (response.Success)
                {
                    // Set the validate response
                    DataSet set = response.Data;
                    if (set.Tables[0].Rows.Count == 0)
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.None;
                    else if (set.Tables[0].Rows.Count > 1)
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.Many;
                    else
                    {
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.Valid;

                        // If valid, set the selected name to the retrieved name
                        arg.Text = UpdateSelectedRenderingProvider(set.Tables[0].Rows[0]);
                    }
                }
            }
        }
        #endregion

        #region "General - DEBTOR"

        /// <summary>
        /// The employer button always asks for an employer with an empty search text.
        /// </summary>
        private void EmployerLookupBox_Click(object sender, EventArgs e)
        {
            if (SelectEmployer != null)
                SelectEmployer(this, new DataEventArgs<string>());
        }

        private void EmployerLookupBox_RemoveEmployer(object sender, EventArgs e)
        {
            if (RemoveEmployer != null)
                RemoveEmployer(sender, e);
        }

        private void EmployerLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            if (ValidateEmployer != null)
                ValidateEmployer(sender, arg);
        }
        /// <summary>
        /// In the Closed state a double-click opens the employer detail; in Match it starts a
        /// search with the typed text, in New with an empty text. Any other state, or no
        /// subscriber, does nothing.
        /// </summary>
        private void EmployerLookupBox_DoubleClicked(object sender, EventArgs e)
        {
            if (_generalView.GeneralInfoCtrl.EmployerLookupBox.State == Norvavo.Windows.Forms.LookupBox.States.Closed && EmployerDetail != null)
                EmployerDetail(this, null);
            else if (((_generalView.GeneralInfoCtrl.EmployerLookupBox.State == Norvavo.Windows.Forms.LookupBox.States.Match) ||
                (_generalView.GeneralInfoCtrl.EmployerLookupBox.State == Norvavo.Windows.Forms.LookupBox.States.New)) && SelectEmployer != null)
            {
                var text = _generalView.GeneralInfoCtrl.EmployerLookupBox.State == Norvavo.Windows.Forms.LookupBox.States.New ?
                            string.Empty : _generalView.GeneralInfoCtrl.EmployerLookupBox.Text;
                SelectEmployer(this, new DataEventArgs<string>(text));
            }
        }
        #endregion
        #region "General - Primary Care Physician (non-EHR)"

        /// <summary>
        /// Same exact-match flow as the referring validator, using DoctorFilterType.All and storing
        /// the match through UpdateSelectedPrimaryCarePhysician.
        /// </summary>
        private void PrimaryPhysLookupBox_ValidateText(object sender, ValidateTextEventArgs arg)
        {
            DataRowView row = null;
            // Retrieve the current patient's information

            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                row = _generalBM.Current as DataRowView;
            if (row != null)
            {
                SearchCriteria criteria = new SearchCriteria();

                criteria.Query = arg.Text;

                // Set the search to look for only exact matches
                criteria.QueryDomain = ProviderSearchQueryDomain.EXACTMATCHVERIFY.ToString();

                // Get a list of the providers that match the name entered by the user

                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse response = broker.GetDoctorSummary((int)row["practiceid"], criteria,
                     DoctorFilterType.All.ToString(), ActiveFilterType.Active.ToString());

                if (response.Success)
                {
                    // Set the validate response
                    DataSet set = response.Data;

                    if (set.Tables[0].Rows.Count == 0)
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.None;
                    else if (set.Tables[0].Rows.Count > 1)
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.Many;
                    else
                    {
                        arg.Response = Norvavo.Windows.Forms.LookupBox.ValidateResponses.Valid;

                        // If valid, set the selected name to the retrieved name
                        arg.Text = UpdateSelectedPrimaryCarePhysician(set.Tables[0].Rows[0]);

                    }
                }
            }
        }

        private void PrimaryPhysLookupBox_DoubleClicked(object sender, EventArgs e)
        {
            if (ShowPrimaryCarePhysicianDetail != null)
                ShowPrimaryCarePhysicianDetail(sender, e);
        }

        private void PrimaryPhysLookupBox_Cleared(object sender, EventArgs e)
        {
            if (RemovePrimaryCarePhysician != null)
                RemovePrimaryCarePhysician(sender, e);
        }
        #endregion

        #region "General = Reports"
        /// <summary>
        /// Counts menu items that are not "-" separators and shifts the menu up by that many button
        /// heights less one: three reports and a 23 px button open it 46 px above the button's top.
        /// With no reports the shift turns negative and the menu would open below, but
        /// EnforceSecurity disables the button then.
        /// </summary>
        private void _printPatientReports_Click(object sender, EventArgs e)
        {
            int navigableMenuItemCount = 0;
            int buttonShiftHeight = 0;

            foreach (System.Windows.Forms.MenuItem menuItem in _printPatientReportsContextMenu.MenuItems)
            {
                if (menuItem.Text != "-")
                    navigableMenuItemCount++;
            }

            buttonShiftHeight = _printPatientReportsButton.Height * (navigableMenuItemCount - 1);
            _printPatientReportsContextMenu.Show(_printPatientReportsButton, new System.Drawing.Point(0, -buttonShiftHeight));
        }
        #endregion

        #region "General - Primary Care Physician"
        private void PrimaryPhysSelectButton_Click(object sender, EventArgs e)
        {
            if (SelectPrimaryCarePhysician != null)
                SelectPrimaryCarePhysician(sender, e);
        }
        #endregion

        #region "General - Tabs"
        private void Tabs_SelectionChanged(object sender, EventArgs e)
        {
            // Raise the patient history refresh if the patient history tab is selected
            if (SelectTabPage != null)
                SelectTabPage(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Provides unit testing access to the name of the selected tab page
        /// </summary>
        public string GetTabPageTitle()
        {
            return _tabs.SelectedTab.Title;
        }
        #endregion

        #region "Cases"
        /// <summary>
        /// Returns quietly with no selected case. A case qualifies only if at least one current,
        /// non-deleted policy row carries its PatientCaseID; otherwise the user is told to pick
        /// another case. The flag is then made exclusive: true on the selected case and false on
        /// every other row in the case view.
        /// </summary>
        private void SyncWithEHR_Click(object sender, EventArgs e)
        {            
            if (_casesBM.Count == 0 || _casesBM.Position < 0 || _casesBM.Current == null)
                return;
            int selectedCaseId = Convert.ToInt32(((System.Data.DataRowView)_casesBM.Current)["PatientCaseID"]);
            
            if(_data.Tables["INSURANCEPOLICIES"].Select("PatientCaseID='" + selectedCaseId + "'", string.Empty, DataViewRowState.CurrentRows).Length == 0)
            {
                MessageBox.Show("Please select a case that contains at least one policy", Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK);
                return;
            }

            //set IsSyncedWithEHR to true for selected, false for all others
            foreach (DataRowView row in _casesDV)
            {
                int caseId = Convert.ToInt32(row["PatientCaseID"]);
                if (caseId == selectedCaseId)
                {
                    row["IsSyncedWithEHR"] = true;
                }
                else
                {
                    row["IsSyncedWithEHR"] = false;
                }
            }            
        }

        private void Case_AddClick(object sender, EventArgs e)
        {
            if (CaseAdd != null)
                CaseAdd(this, null);
        }
        private void Case_EditClick(object sender, EventArgs e)
        {
            if (CaseEdit != null)
                CaseEdit(this, null);
        }
        /// <summary>
        /// Raised when user clicked Delete button. Validate the case and if valid, remove the case.
        /// </summary>
        private void Case_RemoveClick(object sender, EventArgs e)
        {
            //validate if the case deletable

            var dataRowSelected = _casesBM.Current as DataRowView;

            // A missing selection or a false Deletable flag both show the encounters message and
            // refresh the list's buttons.
            if (dataRowSelected == null || !((bool)dataRowSelected["Deletable"]))
            {
                DisplayMessage(_CaseNotDeletable_Encounters);
                _casesView.UpdateUI();
                return;
            }

            var caseId = (int)dataRowSelected["PatientCaseID"];
            // Counts this case's policies marked not deletable; one blocks deletion with the
            // singular message, more than one with the plural message.
            var insurancesNotDeletableCount = _insuranceDV.Table.Select("PatientCaseID = " + caseId + "and Deletable = 0").Length;

            if (insurancesNotDeletableCount == 1)
            {
                DisplayMessage(_CaseNotDeletable_OneInsurancePolicy);
                return;
            }
            if (insurancesNotDeletableCount > 1)
            {
                DisplayMessage(_CaseNotDeletable_ManyInsurancePolicy);
                return;
            }

            //confirm delete
            if (!Confirm(_ValidationWarning_CaseToBeDeleted))
                return;

            //Remove associated insurance policies.
            DataView policyForCase = new DataView(_insuranceDV.Table);
                // Rows are copied into a list before deleting because deleting through the
                // filtered view removes them from it while it is being enumerated.
                policyForCase.RowFilter = string.Format("PatientCaseID = {0}", caseId);

            var insurancesToDelete = new List<DataRowView>();

            foreach (DataRowView row in policyForCase)
            {
                insurancesToDelete.Add(row);
            }

            foreach (var row in insurancesToDelete)
            {
                row.Row.Delete();
            }
                // Row.Delete marks the case row and its policy rows as deleted, so the deletions
                // are carried as pending DataSet changes until they are saved.
                dataRowSelected.Row.Delete();

                //for EHR flag
                //if all is non ehr, set first row to ehr
                if (_casesDV.Table.Select("IsSyncedWithEHR = 'true'", string.Empty, DataViewRowState.CurrentRows).Length == 0)
            {
                // If no remaining case carries the EHR flag, the case with the smallest
                // PatientCaseID gets it: deleting flagged case 4 from cases 4, 7 and 9 flags case
                // 7.
                var firstCase = _casesDV.Table.Select("PatientCaseID = MIN(PatientCaseID)", string.Empty, DataViewRowState.CurrentRows);
                if (firstCase.Length > 0)
                    firstCase[0]["IsSyncedWithEHR"] = true;
            }

                // Refreshes the list and its buttons after the removal.
                _casesView.UpdateUI();
		}
        #endregion

        #region "General - Misc"

        /// <summary>
        /// Occurs after the patient information has been edited.
        /// <example>
        /// This method raises ChangePatientFullName when a name part changes and updates the age when the DOB changes.
        /// </example>
        /// <param name="sender">The changed control</param>
        /// <param name="e"></param>
        private void General_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Fires for every column change in the patient table, from the UI or from code such as
            // the Update methods; only the five name parts raise ChangePatientFullName.
            if ("Prefix".Equals(e.Column.ToString()) || "FirstName".Equals(e.Column.ToString()) || "MiddleName".Equals(e.Column.ToString()) ||
                "LastName".Equals(e.Column.ToString()) || "Suffix".Equals(e.Column.ToString()))
            {
                if (ChangePatientFullName != null)
                    ChangePatientFullName(this, null);
            }
            if ("DOB".Equals(e.Column.ToString()))
            {
                DateTime dob;
                // Uses the proposed value because the row still holds the old one; an unparseable
                // or cleared DOB passes the current time, which gives no positive age and leaves
                // "Age: " blank.
                if (DateTime.TryParse(e.ProposedValue.ToString(), out dob))
                    UpdateAge(dob);
                else
                    UpdateAge(System.DateTime.Now);
            }
		}

		/// <summary>
		/// Occurs when the data in the guarantor grid view is changed.
		/// </summary>
		private void Guarantor_DataColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Same DOB handling for the guarantor table, updating the guarantor's age label.
            if ("DOB".Equals(e.Column.ToString()))
            {
                DateTime dob;
                if (DateTime.TryParse(e.ProposedValue.ToString(), out dob))
                    UpdateGuarantorAge(dob);
                else
                    UpdateGuarantorAge(System.DateTime.Now);
            }
		}

        /// <summary>
        /// Pushes pending control values into the patient, guarantor and alert rows by ending each
        /// CurrencyManager's current edit; cases are included only after CaseData has bound the
        /// list. Call it before reading the DataSet for saving.
        /// </summary>
        public void SavePatientDetail()
        {
            _generalBM.EndCurrentEdit();
            _guarantorBM.EndCurrentEdit();
            _alertsBM.EndCurrentEdit();

            if (_casesBM != null)
            {
                _casesBM.EndCurrentEdit();
            }
        }

        /// <summary>
        /// Returns the inner text of the first node the XPath selects, or an empty string when none
        /// matches.
        /// </summary>
        private string GetValue(XmlDocument doc, string xpath)
        {
            XmlNode node = doc.SelectSingleNode(xpath);
            if (node != null)
                return node.InnerText;
            return "";
        }
        /// <summary>
        /// Shows a Yes/No box captioned with the active form's title, or the application name when
        /// no form is active; only Yes returns true.
        /// </summary>
        private bool Confirm(string prompt)
        {
            DialogResult result = MessageBox.Show(prompt, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo);
            if (DialogResult.Yes == result)
                return true;
            return false;
        }

        /// <summary>
        /// Same caption rule as Confirm, with only an OK button.
        /// </summary>
        private void DisplayMessage(string prompt)
        {
            MessageBox.Show(prompt, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
        }
        /// <summary>
        /// Treats the tick difference between now and the DOB as a date counted from year 1, so
        /// whole years elapsed are its Year minus one: a DOB ten years and three months ago gives
        /// year 11 and age 10. A future DOB keeps -1, and age 0 (under one year) also shows blank.
        /// </summary>
        private void UpdateAge(DateTime dob)
        {
            int age = -1;
            if (dob < DateTime.Now)
            {
                DateTime time = new DateTime(DateTime.Now.Ticks - dob.Ticks);
                age = time.Year - 1;        // leap year may be a problem here, but we're dealing with DOB and not Year/Month so should be ok...
            }
            _generalView.GeneralInfoCtrl.Age.Text = String.Format(_AgeFormat, age > 0 ? age.ToString() : "");
        }

        /// <summary>
        /// Same calculation for the guarantor's age label.
        /// </summary>
        private void UpdateGuarantorAge(DateTime dob)
        {
            int age = -1;
            if (dob < DateTime.Now)
            {
                DateTime time = new DateTime(DateTime.Now.Ticks - dob.Ticks);
                age = time.Year - 1;        // leap year may be a problem here, but we're dealing with DOB and not Year/Month so should be ok...
            }
            _generalView.GuarantorInfoCtrl.Age.Text = String.Format(_AgeFormat, age > 0 ? age.ToString() : "");
        }

        /// <summary>
        /// Rebuilds the menu from _patientReports, adding one item for each report the user may
        /// print; each item's Tag holds the report type number and its click goes to
        /// Event_PrintPatientReports.
        /// </summary>
        private void CreatePrintPatientReportsContextMenu()
        {
            _printPatientReportsContextMenu.MenuItems.Clear();
            MenuItem item;

            foreach (KeyValuePair<int, string> details in _patientReports.Keys)
            {
                if (SystemSettingsController.HasPermission(this._patientReports[details]))
                {
                    item = new MenuItem(details.Value, new EventHandler(Event_PrintPatientReports));
                    item.Tag = details.Key;

                    _printPatientReportsContextMenu.MenuItems.Add(item);
                }
            }
        }
		
		/// <summary>
		/// Forwards with the clicked MenuItem as sender, so subscribers read the report type from
		/// its Tag.
		/// </summary>
		private void Event_PrintPatientReports(object sender, System.EventArgs e)
        {
            if (PrintPatientReports != null)
                PrintPatientReports(sender, e);
        }

        #endregion

        #region "PatientDetailControl - Employer (non-EHR - Debtor)"
        /// <summary>
        /// Writes the chosen employer into the current patient row: an id of 0 or less stores
        /// DBNull, and the name is trimmed. EndEdit commits the row and Refresh redraws the bound
        /// controls, including the employer lookup text bound to EmployerName.
        /// </summary>
        public void UpdateEmployer(string name, int id)
        {
            DataRowView row = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                row = _generalBM.Current as DataRowView;

            if (id > 0)
                row["EmployerID"] = id;
            else
                row["EmployerID"] = System.DBNull.Value;
            row["EmployerName"] = name.Trim();
            row.EndEdit();
            _generalBM.Refresh();
        }
        #endregion

        #region "PatientDetailControl - Primary Care Physician (non-EHR)"

        /// <summary>
        /// Copies the doctor's ID and name parts into the PrimaryCarePhysician columns of the
        /// current patient row, commits and refreshes the bindings, and returns the row's
        /// PrimaryCarePhysicianName for the lookup box; with no current row it returns an empty
        /// string. General_DataColumnChanged sees these writes, but none of them are name or DOB
        /// columns.
        /// </summary>
        public string UpdateSelectedPrimaryCarePhysician(DataRow referringPhysician)
        {
            DataRowView row = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                row = _generalBM.Current as DataRowView;
            if (row == null)
                return "";

            if (row["PrimaryCarePhysicianID"] != referringPhysician["DoctorID"])
                row["PrimaryCarePhysicianID"] = referringPhysician["DoctorID"];
            row["PrimaryCarePhysicianPrefix"] = referringPhysician["Prefix"];
            row["PrimaryCarePhysicianFirstName"] = referringPhysician["FirstName"];
            row["PrimaryCarePhysicianMiddleName"] = referringPhysician["MiddleName"];
            row["PrimaryCarePhysicianLastName"] = referringPhysician["LastName"];
            row["PrimaryCarePhysicianSuffix"] = referringPhysician["Suffix"];
            row["PrimaryCarePhysicianDegree"] = referringPhysician["Degree"];
            row.EndEdit();
            _generalBM.Refresh();
            return Convert.ToString(row["PrimaryCarePhysicianName"]);
        }

        #endregion

        #region "PatientDetailControl - Referring Doctor (non-EHR)"

        /// <summary>
        /// Same steps for the ReferringPhysician columns, returning ReferringPhysicianName for the
        /// referring lookup box.
        /// </summary>
        public string UpdateSelectedReferringPhysician(DataRow referringPhysician)
        {
            DataRowView row = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                row = _generalBM.Current as DataRowView;
            if (row == null)
                return "";

            if (row["ReferringPhysicianID"] != referringPhysician["DoctorID"])
                row["ReferringPhysicianID"] = referringPhysician["DoctorID"];
            row["ReferringPhysicianPrefix"] = referringPhysician["Prefix"];
            row["ReferringPhysicianFirstName"] = referringPhysician["FirstName"];
            row["ReferringPhysicianMiddleName"] = referringPhysician["MiddleName"];
            row["ReferringPhysicianLastName"] = referringPhysician["LastName"];
            row["ReferringPhysicianSuffix"] = referringPhysician["Suffix"];
            row["ReferringPhysicianDegree"] = referringPhysician["Degree"];
            row.EndEdit();
            _generalBM.Refresh();
            return Convert.ToString(row["ReferringPhysicianName"]);
        }
        #endregion

        #region "PatientDetailControl - Rendering Provider - (non-EHR)"

        /// <summary>
        /// Same steps for the PrimaryProvider columns, but each value is converted first: DoctorID
        /// to int and every name part to string, so a null name part is stored as an empty string
        /// rather than DBNull.
        /// </summary>
        public string UpdateSelectedRenderingProvider(DataRow renderingProvider)
        {
            DataRowView row = null;
            if (_generalBM.Count > 0 && _generalBM.Position >= 0)
                row = _generalBM.Current as DataRowView;

            row["PrimaryProviderID"] = Convert.ToInt32(renderingProvider["DoctorID"]);
            row["PrimaryProviderPrefix"] = Convert.ToString(renderingProvider["Prefix"]);
            row["PrimaryProviderFirstName"] = Convert.ToString(renderingProvider["FirstName"]);
            row["PrimaryProviderMiddleName"] = Convert.ToString(renderingProvider["MiddleName"]);
            row["PrimaryProviderLastName"] = Convert.ToString(renderingProvider["LastName"]);
            row["PrimaryProviderSuffix"] = Convert.ToString(renderingProvider["Suffix"]);
            row["PrimaryProviderDegree"] = Convert.ToString(renderingProvider["Degree"]);

            row.EndEdit();
            _generalBM.Refresh();
            return Convert.ToString(row["PrimaryProviderName"]);
        }
        #endregion 
	}
}
