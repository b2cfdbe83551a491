namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	using Norvavo.Data.Records;
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.DocumentManagementServer.Client;
	using Norvavo.Superbill.Exceptions;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Domain;
	using Norvavo.Superbill.Windows.UI.Controls;
	using Norvavo.Windows.Forms;
	using Norvavo.Windows.Styling;
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using Crownwood.Magic.Controls;
	using Norvavo.Windows.UI.Controllers;
	using Norvavo.Windows.Tasks;
	using Norvavo.Windows.UI.Controls.Tasks;

	/// <summary>
	/// Displays and edits the details of a single claim.
	/// </summary>
	public class ClaimDetailControl : BaseDetailControl, IPatientAlertDetailControl
	{
		#region Constants

		private const string _Permission_TransactionDeletionAttempt = "You are trying to modify the claim that was posted before closing books date. "
																		+ "Are you sure to do this?";

		private const string _Confirm_DeleteLastDiagnosis =
			"Are you sure you want to remove all diagnoses for this service line?\r\n"
			+ "Insurance companies may reject or deny claims without at least one diagnosis.";

		private const string _ClaimTable = "CLAIM";
		private const string _EncounterTable = "ENCOUNTER";
		private const string _EncounterProcedureTable = "ENCOUNTERPROCEDURE";
		private const string _ClaimTransactionsTable = "CLAIMTRANSACTIONS";
		private const string _PlaceOfServiceTable = "PLACESOFSERVICE";
		private const string _DoctorsTable = "DOCTORS";
		private const string _EDIServiceNoteReferenceTypesTable = "EDISERVICENOTEREFERENCETYPES";
		private const string _TypeOfServiceTable = "TYPESOFSERVICE";

		private const string PROMPT_CLEAR_EDI_SERVICE_NOTE_FIELDS =
			"Setting the note reference code to None will prevent your E-claim line note from being saved, continue?";

		#endregion

		#region Private Members

		private MessagePanel _messagePanel;
		private TabStrip _tabs;

		private Panel _generalPanel;
		private ClaimDetailGeneral _generalControl;

		private Panel _otherPanel;
		private ClaimDetailOther _otherControl;

		private Panel _menuTabControl;       // Combination of the [Menu] and [Tab]
		private Panel _menuControl;          // Horizantal button bar
		private Panel _tabContainer;         // A container to hold the [General] and [Details] tabs
		private Button _deleteLastTransactionButton;
		private Button _menuTransactionButton;
		private Button _viewRejectionReasonButton;

		/// <summary>
		/// Container for [General] and [Details] tabs, and [View Entries] grid
		/// </summary>
		private Panel _claimDetails;

		/// <summary>
		/// Displays the "View Entries" content
		/// </summary>
		private TransactionHistorySummary _transactionHistorySummary;

		private DataSet _data;
		private DataView _claimData;
		private DataView _encounterData;

		private DataView _encounterProcedureData;
		private DataView _placeOfServiceData;
		private DataView _otherData;
		private DataView _doctorsDV;
		private DataView _serviceLocationsDV;
		private DataView _procedureModifiersDV;
		private DataView _ediServiceNoteReferenceTypeDV;
		private DataView _tosCodesDV;
		private DataView _ndcUnitOfMeasureDv;

		private ClaimType _claimType;
		private bool _forceReadOnly;
		private BindingSource _claimTransactionBindingSource;
		private CurrencyManager _claimBM;
		private CurrencyManager _encounterBM;
		private CurrencyManager _encounterProcedureBM;
		private ClosingTheBooksDate _ClosingDT;
		private DateTime _ClaimPostingDT;
		private bool _CanOverrideClaimChargeEditRestrictions;
		private bool _CanOverrideDeleteLastClaimTransactionRestrictions;
		private MessagePanel _alertMessagePanel;
		private Panel _logPanel;
		private bool _canAddHTMLPlugin = true;
		private int prevHeight;

		#endregion

		#region Public Properties

		/// <summary>
		/// Shows if HTML plug-in can be added to the form.
		/// </summary>
		public bool CanAddHTMLPlugin
		{
			get
			{
				return _canAddHTMLPlugin;
			}
			set
			{
				_canAddHTMLPlugin = value;
			}
		}

		/// <summary>
		/// Gets or sets the encounter procedure data.
		/// </summary>
		/// <value>
		/// The encounter procedure data.
		/// </value>
		public DataView EncounterProcedureData
		{
			get
			{
				return _encounterProcedureData;
			}

			set
			{
				_encounterProcedureData = value;
			}
		}

		/// <summary>
		/// Gets or sets the practice ID.
		/// </summary>
		/// <value>
		/// The practice ID.
		/// </value>
		public int PracticeID { get; set; }

		/// <summary>
		/// Gets log control panel containre.
		/// </summary>
		/// <value>
		/// The log control plugin panel.
		/// </value>
		public Panel LogControlPluginPanel
		{
			get
			{
				return _logPanel;
			}
		}

		/// <summary>
		/// Gets or sets claim transactions panel container.
		/// </summary>
		/// <value>
		/// The claim transactions plugin panel.
		/// </value>
		public Panel ClaimTransactionsPluginPanel
		{
			get
			{
				return _transactionHistorySummary.panelTransactionsGrid;
			}

			set
			{
				_transactionHistorySummary.panelTransactionsGrid = value;
			}
		}

		/// <summary>
		/// Data Source for claim transactions grid
		/// </summary>
		public BindingSource ClaimTransactionBindingSource
		{
			get
			{
				return _claimTransactionBindingSource;
			}
			set
			{
				_claimTransactionBindingSource = value;
				BindClaimTransactionData();
			}
		}

		/// <summary>
		/// Enables/Disables the save button.
		/// </summary>
		public bool SaveEnabled
		{
			set
			{
				_saveButton.Enabled = value;
				_deleteLastTransactionButton.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of claim.
		/// </summary>
		public ClaimType ClaimType
		{
			get
			{
				return _claimType;
			}
			set
			{
				_claimType = value;
			}
		}

		/// <summary>
		/// Gets or sets the force read only flag.
		/// </summary>
		public bool ForceReadOnly
		{
			get
			{
				return _forceReadOnly;
			}
			set
			{
				_forceReadOnly = value;
			}
		}

		/// <summary>
		/// Gets or sets the alert message.
		/// </summary>
		public string AlertMessage
		{
			get
			{
				return _alertMessagePanel.Message;
			}
			set
			{
				_alertMessagePanel.Message = value;
			}
		}

		/// <summary>
		/// Gets or sets the flag to hide the alert message panel.
		/// </summary>
		public bool DisplayAlertMessage
		{
			get
			{
				return _alertMessagePanel.Visible;
			}
			set
			{
				_alertMessagePanel.Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the flag to hide the message panel.
		/// </summary>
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
		/// Fragment of the claim detail control containing the [Transactions] button
		/// to be inserted into the parent control's menu button bar
		/// </summary>
		/// <param name="_control"></param>
		public void SetMenuControl(Control _control)
		{
			_menuControl.Controls.Clear();
			_menuControl.Controls.Add(_control);
			_menuControl.Height = _control.Height;

			// The menu panel's visibility follows the inserted control through VisibleChanged. The
			// panel starts hidden, and so does the control: showing it then changes its own state
			// and raises VisibleChanged on every runtime.
			_control.Visible = false;
			_control.VisibleChanged += Event_UpdateMenuVisibility;
			_control.BackColor = Controller.Instance.GetNamedColor(Colors.ContentBack);
		}

		/// <summary>
		/// Inherited [Transactions] button containing menus, which can be inserted
		/// into the parent control's horizantal menu bar.
		/// </summary>
		public Control MenuControl
		{
			get
			{
				return _menuControl;
			}
		}

		/// <summary>
		/// [Claim Transactions Menu] button to be used by the parent control.
		/// </summary>
		public Button TransactionsMenuButton
		{
			get
			{
				return _menuTransactionButton;
			}
			set
			{
				_menuTransactionButton = value;
			}
		}

		/// <summary>
		/// [View Claim Rejection] button to be used by the parent control.
		/// </summary>
		public Button ViewRejectionReasonButton
		{
			get
			{
				return _viewRejectionReasonButton;
			}
			set
			{
				_viewRejectionReasonButton = value;
			}
		}

		/// <summary>
		/// Data source to bind controls.
		/// </summary>
		public DataSet Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;

				if (_data == null)
				{
					return;
				}

				if (_data.Tables.Contains(_PlaceOfServiceTable))
				{
					_placeOfServiceData = _data.Tables[_PlaceOfServiceTable].DefaultView;
					BindPlaceOfService(_placeOfServiceData);
				}

				if (_data.Tables.Contains(_ClaimTable))
				{
					_claimData = _data.Tables[_ClaimTable].DefaultView;
					// When CLAIM is present, the ENCOUNTER and ENCOUNTERPROCEDURE tables must be
					// present too. The indexer throws if either one is missing.
					_encounterData = _data.Tables[_EncounterTable].DefaultView;
					_encounterProcedureData = _data.Tables[_EncounterProcedureTable].DefaultView;
					// The "other" fields read from the same CLAIM view as the claim fields.
					_otherData = _data.Tables[_ClaimTable].DefaultView;

					// The currency managers come from this control's BindingContext for these
					// exact views. The bindings added below use the same views, so the managers
					// track the bound rows.
					_claimBM = (CurrencyManager)BindingContext[_claimData];
					_encounterBM = (CurrencyManager)BindingContext[_encounterData];
					_encounterProcedureBM = (CurrencyManager)BindingContext[_encounterProcedureData];

					// Clearing first stops the bindings from the last data set from stacking with
					// the new ones when Data is assigned again.
					ClearBindings();
					BindClaimData(_claimData);
					BindEncounterData(_encounterData);
					BindEncounterProcedureData(_encounterProcedureData);
					BindOtherData(_otherData);
				}

				if (_data.Tables.Contains(_ClaimTransactionsTable))
				{
					try
					{
						// Only the first CLAIMTRANSACTIONS row supplies the posting date. An empty
						// table or a DBNull value throws, and the catch turns that into
						// DateTime.MinValue.
						_ClaimPostingDT = (DateTime)_data.Tables[_ClaimTransactionsTable].Rows[0]["PostingDate"];
					}
					catch
					{
						_ClaimPostingDT = DateTime.MinValue;
					}

					// MinValue means the date could not be read. PostingDTValid() then compares
					// MinValue against the closing date, so it returns false and the claim is
					// treated as posted on or before that date.
					if (_ClaimPostingDT == DateTime.MinValue)
						MessageBox.Show(this.Parent, "Can't retrieve Claim Creation Date");
				}

				// hybrid claim and professional does not have ANSI field TypeOfService
				if (ClaimType == ClaimType.Professional || IsHybridClaim)
				{
					_generalControl.TypeOfServiceComboBox.Enabled = false;
					_generalControl.Diagnosis1Button.Enabled = false;
					_generalControl.Diagnosis1Textbox.Enabled = false;
					_generalControl.Diagnosis2Button.Enabled = false;
					_generalControl.Diagnosis2Textbox.Enabled = false;
					_generalControl.Diagnosis3Button.Enabled = false;
					_generalControl.Diagnosis3Textbox.Enabled = false;
					_generalControl.Diagnosis4Button.Enabled = false;
					_generalControl.Diagnosis4Textbox.Enabled = false;
				}

			}
		}

		/// <summary>
		/// The claim type for the secondary insurance, if there is one.
		/// </summary>
		public ClaimType? SecondaryClaimType
		{
			get
			{
				// SecondaryClaimTypeID is null when there is no secondary insurance for this encounter.
				object secondaryClaimTypeIdAsObj = _encounterData[0]["SecondaryClaimTypeID"];
				// Both null and DBNull are treated as having no secondary insurance.
				if (secondaryClaimTypeIdAsObj == null || secondaryClaimTypeIdAsObj == DBNull.Value)
				{
					return null;
				}

				return ConversionUtil.ParseEnum<ClaimType>(secondaryClaimTypeIdAsObj);
			}
		}

		/// <summary>
		/// True when the secondary claim type differs from the primary claim type.
		/// </summary>
		public bool IsHybridClaim
		{
			get
			{
				// A claim is hybrid only when a secondary type exists and differs from the primary
				// type. If both types match, the claim is not hybrid.
				return SecondaryClaimType.HasValue && this.ClaimType != SecondaryClaimType;
			}
		}

		/// <summary>
		/// Data source for Doctors.
		/// </summary>
		public DataView Doctors
		{
			set
			{
				_doctorsDV = value;
				BindDoctors();
			}
		}

		/// <summary>
		/// Data source for Service Locations.
		/// </summary>
		public DataView ServiceLocations
		{
			set
			{
				_serviceLocationsDV = value;
				BindServiceLocations();
			}
		}

		/// <summary>
		/// Data source for Procedure Modifiers.
		/// </summary>
		public DataView ProcedureModifiers
		{
			set
			{
				_procedureModifiersDV = value;
				BindProcedureModifiers();
			}
		}

		/// <summary>
		/// Data source for EDI Service Note Reference Types.
		/// </summary>
		public DataView EDIServiceNoteReferenceTypes
		{
			set
			{
				_ediServiceNoteReferenceTypeDV = value;
				BindEDIServiceNoteReferenceTypes();
			}
		}

		/// <summary>
		/// Data source for Type of Service Codes.
		/// </summary>
		public DataView TypesOfService
		{
			set
			{
				_tosCodesDV = value;

				if (_tosCodesDV != null)
				{
					// The expression column is added without checking whether it already exists.
					// If this view's table is set a second time, Columns.Add throws a
					// DuplicateNameException.
					_tosCodesDV.Table.Columns.Add(new DataColumn("DescAndCode", typeof(string), "CODE + ' - ' + DESCRIPTION"));
					BindTypesOfService();
				}
			}
		}

		/// <summary>
		/// Closing date for
		/// </summary>
		public ClosingTheBooksDate ClosingDT
		{
			get
			{
				return _ClosingDT;
			}

			set
			{
				_ClosingDT = value;
				// The override permission flag is read from the value set in EnforceSecurity. If
				// that has not run yet, the flag is still false and only the posting date decides.
				if (_ClosingDT.isSet && !_forceReadOnly)
				{
					// One chained assignment gives all four controls the same result. The case
					// button is set here and then set again below, so the later line wins.
					_generalControl.PatientButton.Enabled = _transactionHistorySummary.UnitsTextbox.Enabled = _generalControl.CaseButton.Enabled = _transactionHistorySummary.ChargeTextbox.Enabled = PostingDTValid() || _CanOverrideClaimChargeEditRestrictions;
				}

				// This runs even when no closing date is set or the control is forced read-only.
				// The case button stays disabled when the control is read-only or patient edit is not permitted.
				_generalControl.CaseButton.Enabled = CustomerSettingsController.EncounterApprovedCaseSelectorEnabled
													 && (PostingDTValid() || _CanOverrideClaimChargeEditRestrictions)
													 && !this.ReadOnly && SystemSettingsController.HasPermission(SecurityPermission.PatientEdit);
			}
		}

		private bool PostingDTValid()
		{
			// True only when the claim was posted strictly after the closing date. A posting on
			// the closing date itself counts as inside closed books. For example, a posting of 1
			// March against a closing date of 1 March gives CompareTo = 0, so the result is false.
			return _ClaimPostingDT.CompareTo(_ClosingDT.Date) > 0;
		}

		/// <summary>
		/// Data source for National Drug Code (NDC) Unit of Measure.
		/// </summary>
		public DataView NdcUnitOfMeasure
		{
			set
			{
				_ndcUnitOfMeasureDv = value;
				BindNdcUnitOfMeasure();
			}
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public ClaimDetailControl(int _practiceID, ClosingTheBooksDate _closingDate)
		{
			_ClaimPostingDT = DateTime.MinValue;

			// Pad claim details a bit
			this.MainDockPadding.Top = 10;
			this.MainDockPadding.Left = 0;
			this.MainDockPadding.Right = 0;

			// Create a Panel to hold the menu and tabs
			_menuTabControl = new Panel();
			_menuTabControl.Dock = DockStyle.Fill;
			_menuTabControl.Left = 0;
			_menuTabControl.Padding = new Padding(0);
			AddControl(_menuTabControl);

			_tabs = new TabStrip();
			_tabs.Location = new Point(100, 100);
			_tabs.Width = 400;
			_tabs.Dock = DockStyle.Fill;
			_tabs.BackColor = Controller.Instance.GetNamedColor(Colors.ContentBack);

			// Create the horzontal menu panel
			_menuControl = new Panel();
			_menuControl.Dock = DockStyle.Bottom;
			_menuControl.Visible = false;
			_menuControl.Left = 0;

			// Create the Details panels that will hold the tabs and points below
			_claimDetails = new Panel();
			_claimDetails.Dock = DockStyle.Fill;
			_claimDetails.Padding = new Padding(5, 0, 5, 0);

			// Create the tip container
			_tabContainer = new Panel();
			_tabContainer.Dock = DockStyle.Top;
			_tabContainer.Controls.Add(_tabs);

			_claimDetails.Controls.Add(_tabContainer);

			// Add the Transaction Summary grid at the bottom
			_transactionHistorySummary = new TransactionHistorySummary();
			_transactionHistorySummary.Dock = DockStyle.Fill;
			_claimDetails.Controls.Add(_transactionHistorySummary);

			// Assemble the control
			_menuTabControl.Controls.Add(_claimDetails);
			_menuTabControl.Controls.Add(_menuControl);

			// The summary is filled into the space left below the top-docked tab container.
			// Bringing it to the front sets the docking order.
			_transactionHistorySummary.BringToFront();

			// Alert panel
			_alertMessagePanel = new MessagePanel();
			_alertMessagePanel.Visible = false;
			_alertMessagePanel.Dock = DockStyle.Top;
			_alertMessagePanel.Padding = new Padding(10, 0, 10, 5);
			_alertMessagePanel.AlertMode = true;
			AddControl(_alertMessagePanel);

			// Error Panel
			_messagePanel = new MessagePanel();
			_messagePanel.Visible = false;
			_messagePanel.Dock = DockStyle.Top;
			_messagePanel.Padding = new Padding(_messagePanel.Padding.Left + 5, _messagePanel.Padding.Top, _messagePanel.Padding.Right + 5, _messagePanel.Padding.Bottom);
			AddControl(_messagePanel);

			// General Tab
			_generalPanel = new Panel();
			_generalPanel.Dock = DockStyle.Fill;
			_tabs.AddTab("General", _generalPanel);

			// Create controls and determine the height of the Detail pane
			_generalControl = new ClaimDetailGeneral();
			_otherControl = new ClaimDetailOther();

			// The tab area is sized to fit the taller of the two tab contents, plus 30 for the tab
			// strip.
			_tabContainer.Height = Math.Max(_generalControl.Height, _otherControl.Height) + 30;
			_generalControl.Dock = DockStyle.Fill;
			_generalPanel.Controls.Add(_generalControl);

			// Details Tab
			_otherPanel = new Panel();
			_otherPanel.Dock = DockStyle.Fill;
			_otherPanel.BackColor = Controller.Instance.GetNamedColor(Colors.ContentBack);

			_tabs.AddTab("Details", _otherPanel);

			// Log Tab
			_logPanel = new Panel();
			_logPanel.Dock = DockStyle.Fill;
			_logPanel.BackColor = Controller.Instance.GetNamedColor(Colors.ContentBack);
			_tabs.AddTab("Log", _logPanel);

			_otherControl.Dock = DockStyle.Fill;
			_otherPanel.Controls.Add(_otherControl);

			new ResizeHandler(_claimDetails);
			new ResizeHandler(_generalPanel);
			new ResizeHandler(_otherPanel);
			new ResizeHandler(_logPanel);

			// Transaction Menu
			_deleteLastTransactionButton = new Button();
			_deleteLastTransactionButton.Text = "Delete Last Transaction";
			_deleteLastTransactionButton.Click += DeleteLastTransaction_Click;
			AddButton(_deleteLastTransactionButton);

			_viewRejectionReasonButton = new Button();
			_viewRejectionReasonButton.Text = "Fix Rejection";
			_viewRejectionReasonButton.Click += Event_ViewRejectionReason_Click;
			_viewRejectionReasonButton.BackColor = Color.FromArgb(129, 209, 129);
			AddButton(_viewRejectionReasonButton);

			_menuTransactionButton = new Button();
			_menuTransactionButton.Text = "Action...";
			_menuTransactionButton.Click += MenuTransaction_Click;
			AddButton(_menuTransactionButton);

			// Hotkeys for events
			_generalControl.PatientButton.Click += Event_PatientButton_Click;
			_generalControl.PatientText.DoubleClicked += Event_PatientText_DoubleClick;
			_generalControl.ProcedureButton.Click += Event_ProcedureButton_Click;
			_generalControl.CaseButton.Click += Event_CaseButton_Click;
			_generalControl.CaseText.DoubleClicked += Event_CaseText_DoubleClick;
			_generalControl.Diagnosis1Button.Click += Event_Diagnosis1Button_Click;
			_generalControl.Diagnosis2Button.Click += Event_Diagnosis2Button_Click;
			_generalControl.Diagnosis3Button.Click += Event_Diagnosis3Button_Click;
			_generalControl.Diagnosis4Button.Click += Event_Diagnosis4Button_Click;
			_generalControl.Diagnosis1Textbox.DeleteEvent += Event_Diagnosis1Textbox_DeleteEvent;
			_generalControl.Diagnosis2Textbox.DeleteEvent += Event_Diagnosis2Textbox_DeleteEvent;
			_generalControl.Diagnosis3Textbox.DeleteEvent += Event_Diagnosis3Textbox_DeleteEvent;
			_generalControl.Diagnosis4Textbox.DeleteEvent += Event_Diagnosis4Textbox_DeleteEvent;
			_generalControl.EncounterTextbox.DoubleClicked += Event_EncounterText_DoubleClick;

			_transactionHistorySummary.UnitsTextbox.LostFocus += Event_UpdateData;
			_transactionHistorySummary.ChargeTextbox.LostFocus += Event_UpdateData;

			_generalControl.PatientButton.EnabledChanged += Event_Button_EnabledChanged;
			_generalControl.CaseButton.EnabledChanged += Event_Button_EnabledChanged;
			_generalControl.ProcedureButton.EnabledChanged += Event_Button_EnabledChanged;
			_generalControl.Diagnosis1Button.EnabledChanged += Event_Button_EnabledChanged;
			_generalControl.Diagnosis2Button.EnabledChanged += Event_Button_EnabledChanged;
			_generalControl.Diagnosis3Button.EnabledChanged += Event_Button_EnabledChanged;
			_generalControl.Diagnosis4Button.EnabledChanged += Event_Button_EnabledChanged;

			_otherControl.EDIServiceNoteType.SelectedIndexChanged += Event_EDIServiceNoteType_SelectedIndexChanged;
			_generalControl.TypeOfServiceComboBox.SelectedIndexChanged += Event_TypeOfService_SelectedIndexChanged;
			_tabs.SelectionChanged += Event_Tab_Changed;
		}

		/// <summary>
		/// Switches to next tab.
		/// </summary>
		public void TabNext()
		{
			_tabs.TabNext();
		}

		/// <summary>
		/// Switches to previous tab.
		/// </summary>
		public void TabPrevious()
		{
			_tabs.TabPrevious();
		}

		/// <summary>
		/// Events
		/// </summary>

		#region Events

		/// <summary>
		/// Updated the data bound to the patient
		/// </summary>
		/// <param name="row"></param>
		public void UpdatePatient(DataRowView newRow, bool resetCase)
		{
			DataRowView encounterRow = null;
			DataRowView claimRow = null;

			// The name is written from newRow["Name"] below. This step adds the Name column first
			// when the source table lacks one.
			EnsureNameAvailable(newRow.DataView);

			// Retrieve the encounter associated with the data binding
			if (_encounterBM.Count > 0 &&
				_encounterBM.Position >= 0)
			{
				encounterRow = _encounterBM.Current as DataRowView;
			}

			// Retreive the claim associated with the databinding
			if (_claimBM.Count > 0 &&
				_claimBM.Position >= 0)
			{
				claimRow = _claimBM.Current as DataRowView;
			}

			// Nothing is written unless both the claim row and the encounter row are current.
			// Otherwise the PatientID would be updated on only one of them.
			if (encounterRow != null && claimRow != null)
			{
				// Ensure the patient ID gets updated
				claimRow["PatientID"] = newRow["PatientID"];
				encounterRow["PatientID"] = newRow["PatientID"];

				encounterRow["PATIENTDISPLAYNAME"] = newRow["Name"];

				// Workaround to eat the exception thrown when setting a column to its default value
				//PatientCaseID is configured with a default value of <null> which throws an exception when being set to that value.
				//The exception was I beleive just a cosmetic issue. Using a more reliable way to fix it
				if (resetCase)
				{
					// Setting the case ID to DBNull directly avoids the exception that assigning
					// the column's default value would raise.
					encounterRow["PatientCaseID"] = DBNull.Value;
					encounterRow["PatientCaseName"] = "";
				}

				// EndEdit commits the row, and Refresh then pushes the new values out to the bound
				// text boxes.
				encounterRow.EndEdit();
				_encounterBM.Refresh();
			}
		}

		/// <summary>
		/// Updates the data bound to the case.
		/// </summary>
		/// <param name="row"></param>
		public void UpdateCase(DataRowView newRow)
		{
			DataRowView encounterRow = null;

			// Retrieve the encounter associated with the data binding
			if (_encounterBM.Count > 0 &&
				_encounterBM.Position >= 0)
			{
				encounterRow = _encounterBM.Current as DataRowView;
			}

			if (encounterRow != null)
			{
				encounterRow["PatientCaseID"] = newRow["PatientCaseID"];
				encounterRow["PatientCasename"] = newRow["Name"];
				encounterRow.EndEdit();
				_encounterBM.Refresh();
			}
		}

		/// <summary>
		/// Update diagnosis data
		/// </summary>
		/// <param name="row"></param>
		public void UpdateDiagnosis(DataRowView newRow, int diagnosisNumber)
		{
			DataRowView encounterProcedureRow = null;

			// Retrieve the encounter procedure associated with the data binding
			if (_encounterProcedureBM.Count > 0 &&
				_encounterProcedureBM.Position >= 0)
			{
				encounterProcedureRow = _encounterProcedureBM.Current as DataRowView;
			}

			if (encounterProcedureRow != null)
			{
				// Clearing EncounterDiagnosisID unlinks the slot from any existing encounter
				// diagnosis, so the chosen dictionary code takes its place. diagnosisNumber picks
				// the column suffix and must name columns that exist, such as 1–4.
				encounterProcedureRow["EncounterDiagnosisID" + diagnosisNumber.ToString()] = DBNull.Value;
				encounterProcedureRow["DiagnosisCodeDictionaryID" + diagnosisNumber.ToString()] = newRow["DiagnosisCodeDictionaryID"];
				encounterProcedureRow["DiagnosisCode" + diagnosisNumber.ToString()] = newRow["DiagnosisCode"];
				encounterProcedureRow.EndEdit();
				// The encounter manager is refreshed even though the row edited is an encounter
				// procedure row.
				_encounterBM.Refresh();
			}
		}

		/// <summary>
		/// Update the procedure code
		/// </summary>
		/// <param name="row"></param>
		public void UpdateProcedure(DataRowView newRow)
		{
			DataRowView encounterProcedureRow = null;

			// Retrieve the encounter procedure associated with the data binding
			if (_encounterProcedureBM.Count > 0 &&
				_encounterProcedureBM.Position >= 0)
			{
				encounterProcedureRow = _encounterProcedureBM.Current as DataRowView;
			}

			if (encounterProcedureRow != null)
			{
				encounterProcedureRow["ProcedureCodeDictionaryID"] = newRow["ProcedureCodeDictionaryID"];
				encounterProcedureRow["ProcedureCode"] = newRow["ProcedureCode"];
				encounterProcedureRow.EndEdit();
				_encounterBM.Refresh();
			}
		}

		#endregion

		// When the books are closed, a user may not be able to save changes to an encounter. but if encounter was modified we show 
		// the warning message asking if modifications are good.
		public bool OverrideClaimModification()
		{
			// Returns true without asking when no closing date is set or the posting is after it.
			// It also returns true without asking when the user lacks the override permission.
			// Only a user who holds the override, on a claim posted on or before the closing date,
			// sees the Yes/No prompt. No is the default button.
			return
				!ClosingDT.isSet
				|| PostingDTValid() || !_CanOverrideClaimChargeEditRestrictions
				|| MessageBox.Show(this.Parent, _Permission_TransactionDeletionAttempt, "Modification confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
					 MessageBoxDefaultButton.Button2) == DialogResult.Yes;
		}

		private void RemoveDiagnosis(int diagnosisNumber)
		{
			DataRowView encounterProcedureRow = null;

			// Retrieve the encounter procedure associated with the data binding
			if (_encounterProcedureBM.Count > 0 &&
				_encounterProcedureBM.Position >= 0)
			{
				encounterProcedureRow = _encounterProcedureBM.Current as DataRowView;
			}

			if (encounterProcedureRow != null)
			{
				// Deleting a slot that is already empty does nothing, and no confirmation is
				// shown.
				if (DBNull.Value == encounterProcedureRow[string.Format("DiagnosisCodeDictionaryID{0}", diagnosisNumber)])
				{
					return;
				}

				// This counts filled slots among 1–4 only. When the target slot is the last one
				// left, the count is 1 and the user must confirm the removal.
				var diagnosesRemaining = 0;
				for (var i = 1; i <= 4; i++)
				{
					if (DBNull.Value != encounterProcedureRow[string.Format("DiagnosisCodeDictionaryID{0}", i)])
					{
						diagnosesRemaining++;
					}
				}

				if (diagnosesRemaining == 1 && !base.Confirm(_Confirm_DeleteLastDiagnosis))
				{
					return;
				}

				encounterProcedureRow["EncounterDiagnosisID" + diagnosisNumber.ToString()] = DBNull.Value;
				encounterProcedureRow["DiagnosisCodeDictionaryID" + diagnosisNumber.ToString()] = DBNull.Value;
				encounterProcedureRow["DiagnosisCode" + diagnosisNumber.ToString()] = DBNull.Value;
				encounterProcedureRow.EndEdit();
				_encounterBM.Refresh();
			}
		}

		/// <summary>
		/// Enforce security - if user does not have permissions hide the functional items.
		/// </summary>
		protected override void EnforceSecurity()
		{
			bool hasPatientPermission = SystemSettingsController.HasPermission(SecurityPermission.PatientEdit);
			bool hasEncounterEditPermission = SystemSettingsController.HasPermission(SecurityPermission.EncounterEdit);
			bool hasEncounterProcedureEditPermission = SystemSettingsController.HasPermission(SecurityPermission.EncounterProcedureEdit);
			bool hasEncounterDiagnosisPermission = SystemSettingsController.HasPermission(SecurityPermission.EncounterDiagnosisEdit);
			bool hasClaimDeleteTransaction = SystemSettingsController.HasPermission(SecurityPermission.ClaimDeleteTransaction);
			bool hasClaimAccess = SystemSettingsController.HasPermission(SecurityPermission.ClaimAccess);
			bool hasClaimModifyTransaction = SystemSettingsController.HasPermission(SecurityPermission.ClaimModifyTransaction);

			// Read-only applies when claim access is missing or ForceReadOnly is set. Each edit
			// control below is also gated by its own permission.
			ReadOnly = !hasClaimAccess || ForceReadOnly;

			// Customize the context of the menus based upon the user's rights
			_generalControl.PatientButton.Enabled = hasPatientPermission && !this.ReadOnly;

			_generalControl.CaseButton.Enabled = hasPatientPermission && !this.ReadOnly;
			_generalControl.EncounterTextbox.Enabled = hasEncounterEditPermission && !this.ReadOnly;
			_generalControl.ProcedureButton.Enabled = hasEncounterProcedureEditPermission && !this.ReadOnly;
			_generalControl.Diagnosis1Button.Enabled = hasEncounterDiagnosisPermission && !this.ReadOnly;
			_generalControl.Diagnosis2Button.Enabled = hasEncounterDiagnosisPermission && !this.ReadOnly;
			_generalControl.Diagnosis3Button.Enabled = hasEncounterDiagnosisPermission && !this.ReadOnly;
			_generalControl.Diagnosis4Button.Enabled = hasEncounterDiagnosisPermission && !this.ReadOnly;

			_saveButton.Enabled = !this.ReadOnly;

			// Delete Last Transaction ignores ReadOnly and ForceReadOnly. It depends on the two
			// permissions alone.
			_deleteLastTransactionButton.Enabled = hasClaimDeleteTransaction && hasClaimAccess;

			// Both flags are read from OverrideClaimChargeEditRestriction.
			_CanOverrideClaimChargeEditRestrictions = SystemSettingsController.HasPermission(
				SecurityPermission.OverrideClaimChargeEditRestriction);
			_CanOverrideDeleteLastClaimTransactionRestrictions = SystemSettingsController.HasPermission(
				SecurityPermission.OverrideClaimChargeEditRestriction);

			base.EnforceSecurity();
		}

		/// <summary>
		/// Clears the data bindings.
		/// </summary>
		private void ClearBindings()
		{
			_generalControl.ClearingTrackingNumber.DataBindings.Clear();
			_otherControl.PayerTrackingNumber.DataBindings.Clear();
			_generalControl.PatientText.DataBindings.Clear();
			_generalControl.CaseText.DataBindings.Clear();
			_generalControl.EncounterTextbox.DataBindings.Clear();
			_generalControl.ProviderCombobox.DataBindings.Clear();
			_otherControl.PlaceOfServiceCombobox.DataBindings.Clear();
			_generalControl.LocationCombobox.DataBindings.Clear();
			_generalControl.ProcedureTextbox.DataBindings.Clear();
			_generalControl.DateOfService.DataBindings.Clear();
			_generalControl.Modifier1Combobox.DataBindings.Clear();
			_generalControl.Modifier2Combobox.DataBindings.Clear();
			_otherControl.Modifier3Combobox.DataBindings.Clear();
			_otherControl.Modifier4Combobox.DataBindings.Clear();
			_generalControl.Diagnosis1Textbox.DataBindings.Clear();
			_generalControl.Diagnosis2Textbox.DataBindings.Clear();
			_generalControl.Diagnosis3Textbox.DataBindings.Clear();
			_generalControl.Diagnosis4Textbox.DataBindings.Clear();
			_transactionHistorySummary.UnitsTextbox.DataBindings.Clear();
			_transactionHistorySummary.ChargeTextbox.DataBindings.Clear();
			_transactionHistorySummary.TotalCharges.DataBindings.Clear();
			_transactionHistorySummary.Adjustments.DataBindings.Clear();
			_transactionHistorySummary.AdjustedCharges.DataBindings.Clear();
			_transactionHistorySummary.PatientPayments.DataBindings.Clear();
			_transactionHistorySummary.InsurancePayments.DataBindings.Clear();
			_transactionHistorySummary.Receipts.DataBindings.Clear();
			_transactionHistorySummary.PatientBalance.DataBindings.Clear();
			_transactionHistorySummary.InsuranceBalance.DataBindings.Clear();
			_transactionHistorySummary.Balance.DataBindings.Clear();
			_otherControl.EDIServiceNote.DataBindings.Clear();
			_otherControl.EDIServiceNoteType.DataBindings.Clear();
			_generalControl.TypeOfServiceComboBox.DataBindings.Clear();
			_otherControl.LocalUseData.DataBindings.Clear();
			_otherControl.ReferringPhysicianID.DataBindings.Clear();
			_otherControl.NonElectronicOverride.DataBindings.Clear();
			_otherControl.NdcTxt.DataBindings.Clear();
			_otherControl.NdcUnitCountTxt.DataBindings.Clear();
			_otherControl.NdcUnitOfMeasureComboBox.DataBindings.Clear();
			_generalControl.DataBindings.Clear();
			_otherControl.DataBindings.Clear();
		}

		/// <summary>
		/// Binds the claim data.
		/// </summary>
		/// <param name="view">The view.</param>
		private void BindClaimData(DataView data)
		{
			AddBinding(_generalControl.ClearingTrackingNumber, "Text", data, "ClearinghouseTrackingNumber");
			AddBinding(_otherControl.PayerTrackingNumber, "Text", data, "PayerTrackingNumber");
		}

		/// <summary>
		/// Binds the claim data.
		/// </summary>
		/// <param name="view">The view.</param>
		private void BindClaimTransactionData()
		{
			// Setting the binding source moves the grid to the first transaction. A null source
			// would throw here.
			_claimTransactionBindingSource.Position = 0;
		}

		/// <summary>
		/// Binds the encounter data.
		/// </summary>
		/// <param name="view">The view.</param>
		private void BindEncounterData(DataView data)
		{
			AddBinding(_generalControl.PatientText, "Text", data, "PatientDisplayName");
			AddBinding(_generalControl.CaseText, "Text", data, "PatientCaseName");
			AddBinding(_generalControl.EncounterTextbox, "Text", data, "EncounterID");
			AddBinding(_generalControl.ProviderCombobox, "SelectedValue", data, "DoctorID");
			AddBinding(_otherControl.PlaceOfServiceCombobox, "SelectedValue", data, "PlaceOfServiceCode");
			AddBinding(_generalControl.LocationCombobox, "SelectedValue", data, "LocationID");
		}

		/// <summary>
		/// Binds the encounter procedure data.
		/// </summary>
		/// <param name="view">The view.</param>
		private void BindEncounterProcedureData(DataView data)
		{
			AddBinding(_generalControl.ProcedureTextbox, "Text", data, "ProcedureCode");
			AddBinding(_generalControl.DateOfService, "ObjectValue", data, "ProcedureDateOfService");
			AddBinding(_generalControl.Modifier1Combobox, "SelectedValue", data, "ProcedureModifier1");
			AddBinding(_generalControl.Modifier2Combobox, "SelectedValue", data, "ProcedureModifier2");
			AddBinding(_otherControl.Modifier3Combobox, "SelectedValue", data, "ProcedureModifier3");
			AddBinding(_otherControl.Modifier4Combobox, "SelectedValue", data, "ProcedureModifier4");

			// Rows[0] decides which set of diagnosis columns the four boxes bind to for every row.
			// It reads codes 5–8 when DiagnosisMapSource is true, and codes 1–4 otherwise. An
			// empty table throws here.
			if (data.Table.Rows[0]["DiagnosisMapSource"].Equals(true))
			{
				AddBinding(_generalControl.Diagnosis1Textbox, "Text", data, "DiagnosisCode5");
				AddBinding(_generalControl.Diagnosis2Textbox, "Text", data, "DiagnosisCode6");
				AddBinding(_generalControl.Diagnosis3Textbox, "Text", data, "DiagnosisCode7");
				AddBinding(_generalControl.Diagnosis4Textbox, "Text", data, "DiagnosisCode8");
			}
			else
			{
				AddBinding(_generalControl.Diagnosis1Textbox, "Text", data, "DiagnosisCode1");
				AddBinding(_generalControl.Diagnosis2Textbox, "Text", data, "DiagnosisCode2");
				AddBinding(_generalControl.Diagnosis3Textbox, "Text", data, "DiagnosisCode3");
				AddBinding(_generalControl.Diagnosis4Textbox, "Text", data, "DiagnosisCode4");
			}

			// The three NDC fields are bound only while this feature flag is on. When it is off,
			// ChangeVisibilityNdc receives false and the fields stay unbound.
			bool isNdcPhase1Enabled = CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1");
			_otherControl.ChangeVisibilityNdc(isNdcPhase1Enabled);
			if (isNdcPhase1Enabled)
			{
				AddBinding(_otherControl.NdcTxt, "Text", data, "NDC");
				AddBinding(_otherControl.NdcUnitCountTxt, "Text", data, "NdcUnitCount", Format3DecimalPlaces);
				AddBinding(_otherControl.NdcUnitOfMeasureComboBox, "SelectedValue", data, "CodeNdcUnitOfMeasure");
			}

			// The charge box also gets ParseCurrency, so currency text typed by the user converts
			// back to a number. The units box only formats.
			AddBinding(_transactionHistorySummary.UnitsTextbox, "Text", data, "ServiceUnitCount", ConversionUtil.FormatDecimalPlaces);
			AddBinding(_transactionHistorySummary.ChargeTextbox,
				"Text",
				data,
				"ServiceChargeAmount",
				ConversionUtil.FormatCurrencyDecimalPlaces,
				ConversionUtil.ParseCurrency);

			AddBinding(_transactionHistorySummary.TotalCharges, "Text", data, "TotalCharges", ConversionUtil.FormatCurrencyDecimalPlaces);
			AddBinding(_transactionHistorySummary.Adjustments, "Text", data, "Adjustments", ConversionUtil.FormatCurrencyDecimalPlaces);
			AddBinding(_transactionHistorySummary.AdjustedCharges, "Text", data, "AdjustedCharges", ConversionUtil.FormatCurrencyDecimalPlaces);
			AddBinding(_transactionHistorySummary.PatientPayments, "Text", data, "PatientPayments", ConversionUtil.FormatCurrencyDecimalPlaces);
			AddBinding(_transactionHistorySummary.InsurancePayments, "Text", data, "InsurancePayments", ConversionUtil.FormatCurrencyDecimalPlaces);
			AddBinding(_transactionHistorySummary.Receipts, "Text", data, "Receipts", ConversionUtil.FormatCurrencyDecimalPlaces);
			// The patient and insurance balances are bound without a currency formatter, unlike
			// the other totals.
			AddBinding(_transactionHistorySummary.PatientBalance, "Text", data, "PatientBalance");
			AddBinding(_transactionHistorySummary.InsuranceBalance, "Text", data, "InsuranceBalance");
			AddBinding(_transactionHistorySummary.Balance, "Text", data, "Balance", ConversionUtil.FormatCurrencyDecimalPlaces);

			AddBinding(_otherControl.EDIServiceNoteType, "SelectedValue", data, "EDIServiceNoteReferenceCode");
			AddBinding(_otherControl.EDIServiceNote, "Text", data, "EDIServiceNote");
			AddBinding(_generalControl.TypeOfServiceComboBox, "SelectedValue", data, "TypeOfServiceCode");

		}

		private void BindPlaceOfService(DataView data)
		{
			_otherControl.PlaceOfServiceCombobox.DataSource = data;
			_otherControl.PlaceOfServiceCombobox.DisplayMember = "FullName";
			_otherControl.PlaceOfServiceCombobox.ValueMember = "Code";
		}

		private void Format3DecimalPlaces(object sender, ConvertEventArgs e)
		{
			// Only decimal values headed for text are formatted. For example, 2.5m becomes
			// "2.500", since N3 also adds group separators. A null or DBNull value skips the typed
			// conversion. A null value would throw at GetType().
			if (e.DesiredType != typeof(string) || e.Value.GetType() != typeof(decimal))
			{
				return;
			}

			decimal value = (decimal)e.Value;
			e.Value = value.ToString("N3");
		}

		/// <summary>
		/// Binds the other data.
		/// </summary>
		/// <param name="view">The view.</param>
		private void BindOtherData(DataView data)
		{
			AddBinding(_otherControl.LocalUseData, "Text", data, "LocalUseData");
			AddBinding(_otherControl.ReferringPhysicianID, "Text", data, "ReferringProviderIDNumber");
			AddBinding(_otherControl.NonElectronicOverride, "Checked", data, "NonElectronicOverrideFlag");
		}

		/// <summary>
		/// Binds the doctors.
		/// </summary>
		private void BindDoctors()
		{
			_generalControl.ProviderCombobox.DataSource = _doctorsDV;
			_generalControl.ProviderCombobox.DisplayMember = "Name";
			_generalControl.ProviderCombobox.ValueMember = "DoctorID";
		}

		/// <summary>
		/// Binds the locations.
		/// </summary>
		private void BindServiceLocations()
		{
			_generalControl.LocationCombobox.DataSource = _serviceLocationsDV;
			_generalControl.LocationCombobox.DisplayMember = "Name";
			_generalControl.LocationCombobox.ValueMember = "ServiceLocationID";
		}

		/// <summary>
		/// Binds the procedure modifiers.
		/// </summary>
		private void BindProcedureModifiers()
		{
			// As with the type-of-service column, the "Name" column is added without checking.
			// Setting the same table twice throws.
			_procedureModifiersDV.Table.Columns.Add("Name", typeof(string), "CODE + ' - ' + DESCRIPTION");

			// Each combo box gets its own AddNoneRecord result, so the four modifiers select
			// independently. The blank code stands for no modifier.
			_generalControl.Modifier1Combobox.DataSource = DataHelper.AddNoneRecord(_procedureModifiersDV.Table, "Description", "Code", "");
			_generalControl.Modifier1Combobox.ValueMember = "Code";
			_generalControl.Modifier1Combobox.DisplayMember = "Name";

			_generalControl.Modifier2Combobox.DataSource = DataHelper.AddNoneRecord(_procedureModifiersDV.Table, "Description", "Code", "");
			_generalControl.Modifier2Combobox.ValueMember = "Code";
			_generalControl.Modifier2Combobox.DisplayMember = "Name";

			_otherControl.Modifier3Combobox.DataSource = DataHelper.AddNoneRecord(_procedureModifiersDV.Table, "Description", "Code", "");
			_otherControl.Modifier3Combobox.DisplayMember = "Name";
			_otherControl.Modifier3Combobox.ValueMember = "Code";

			_otherControl.Modifier4Combobox.DataSource = DataHelper.AddNoneRecord(_procedureModifiersDV.Table, "Description", "Code", "");
			_otherControl.Modifier4Combobox.DisplayMember = "Name";
			_otherControl.Modifier4Combobox.ValueMember = "Code";
		}

		/// <summary>
		/// Binds the EDI Service Note Reference Types.
		/// </summary>
		private void BindEDIServiceNoteReferenceTypes()
		{
			// Display and value members are set before DataSource. The list is then built once,
			// with the right columns, when the source is attached.
			_otherControl.EDIServiceNoteType.DisplayMember = "Definition";
			_otherControl.EDIServiceNoteType.ValueMember = "Code";
			_otherControl.EDIServiceNoteType.DataSource = _ediServiceNoteReferenceTypeDV;
		}

		/// <summary>
		/// Binds the Type of Service.
		/// </summary>
		private void BindTypesOfService()
		{
			_generalControl.TypeOfServiceComboBox.DisplayMember = "DescAndCode";
			_generalControl.TypeOfServiceComboBox.ValueMember = "Code";
			_generalControl.TypeOfServiceComboBox.DataSource = _tosCodesDV;
		}

		private void BindNdcUnitOfMeasure()
		{
			// The FullName column is added through DataHelper rather than Columns.Add directly.
			DataHelper.AddExpressionColumn(_ndcUnitOfMeasureDv.Table, "FullName", typeof(string), "Code + ' - ' + Name");
			_otherControl.NdcUnitOfMeasureComboBox.DataSource = _ndcUnitOfMeasureDv;
			_otherControl.NdcUnitOfMeasureComboBox.DisplayMember = "FullName";
			_otherControl.NdcUnitOfMeasureComboBox.ValueMember = "Code";
		}

		private void Event_Tab_Changed(object sender, EventArgs args)
		{
			int index = ((TabStrip)sender).SelectedIndex;
			// Index 2 is the Log tab. The tab area grows to fill the details panel and the
			// transaction summary goes behind it. prevHeight keeps the old height to restore
			// later.
			if (index == 2)
			{
				prevHeight = _tabContainer.Height;
				_transactionHistorySummary.SendToBack();
				_tabContainer.Height = _claimDetails.Height;
			}
			else
			{
				// prevHeight is nonzero only after leaving the Log tab. Moving between General and
				// Details therefore leaves the layout as it is.
				if (prevHeight != 0)
				{
					_transactionHistorySummary.BringToFront();
					_tabContainer.Height = prevHeight;
					prevHeight = 0;
				}
			}
		}

		private void Event_UpdateMenuVisibility(object sender, EventArgs args)
		{
			// Setting Visible to true first makes the panel re-evaluate its layout before it
			// copies the sender's visibility.
			_menuControl.Visible = true;
			_menuControl.Visible = ((Control)sender).Visible;
		}

		public void SaveClaimDetail()
		{
			// The edits are committed in this order: claim, encounter, then encounter procedure.
			// This ends any pending edit on each bound row.
			_claimBM.EndCurrentEdit();
			_encounterBM.EndCurrentEdit();
			_encounterProcedureBM.EndCurrentEdit();
		}

		#region Event: DeleteLastTransaction

		public event EventHandler DeleteLastTransaction;

		private void DeleteLastTransaction_Click(object sender, EventArgs args)
		{
			if (DeleteLastTransaction != null)
			{
				DeleteLastTransaction(this, EventArgs.Empty);
			}
		}

		private void MenuTransaction_Click(object sender, EventArgs args)
		{
		}
		#endregion

		#region Event: ViewRejectionReason
		public event EventHandler ViewRejectionReason;

		private void Event_ViewRejectionReason_Click(object sender, EventArgs args)
		{
			if (ViewRejectionReason != null)
				ViewRejectionReason(this, null);
		}
		#endregion

		#region Event: Show Patient Detail
		public event EventHandler ShowPatientDetail;

		private void Event_PatientButton_Click(object sender, EventArgs e)
		{
			// The patient button raises ShowPatientSelect. Double-clicking the text raises
			// ShowPatientDetail.
			if (ShowPatientSelect != null)
				ShowPatientSelect(this, null);
		}

		private void Event_PatientText_DoubleClick(object sender, EventArgs e)
		{
			if (ShowPatientDetail != null)
				ShowPatientDetail(this, null);
		}

		#endregion

		#region Event: Show Patient Select
		public event EventHandler ShowPatientSelect;
		#endregion

		#region Event: Show Procedure Select
		public event EventHandler ShowProcedureSelect;

		private void Event_ProcedureButton_Click(object sender, EventArgs e)
		{
			if (ShowProcedureSelect != null)
				ShowProcedureSelect(this, null);
		}
		#endregion


		#region Event: Show Case Select
		public event EventHandler ShowCaseSelect;

		private void Event_CaseButton_Click(object sender, EventArgs e)
		{
			if (ShowCaseSelect != null)
				ShowCaseSelect(this, null);
		}
		#endregion

		#region Event: Show Case Detail
		public event EventHandler ShowCaseDetail;

		private void Event_CaseText_DoubleClick(object sender, EventArgs e)
		{
			if (ShowCaseDetail != null)
				ShowCaseDetail(this, null);
		}
		#endregion

		#region Event: Show Diagnosis1 Select
		public event EventHandler ShowDiagnosis1Select;

		private void Event_Diagnosis1Button_Click(object sender, EventArgs e)
		{
			// The sender is the clicked button rather than this control, so handlers can tell
			// which diagnosis slot was chosen.
			if (ShowDiagnosis1Select != null)
				ShowDiagnosis1Select(sender, null);
		}
		#endregion

		#region Event: Show Diagnosis2 Select
		public event EventHandler ShowDiagnosis2Select;

		private void Event_Diagnosis2Button_Click(object sender, EventArgs e)
		{
			if (ShowDiagnosis2Select != null)
				ShowDiagnosis2Select(sender, null);
		}
		#endregion

		#region Event: Show Diagnosis3 Select
		public event EventHandler ShowDiagnosis3Select;

		private void Event_Diagnosis3Button_Click(object sender, EventArgs e)
		{
			if (ShowDiagnosis3Select != null)
				ShowDiagnosis3Select(sender, null);
		}
		#endregion

		#region Event: Show Diagnosis4 Select
		public event EventHandler ShowDiagnosis4Select;

		private void Event_Diagnosis4Button_Click(object sender, EventArgs e)
		{
			if (ShowDiagnosis4Select != null)
				ShowDiagnosis4Select(sender, null);
		}
		#endregion

		#region Event: Show Encounter Detail
		public event EventHandler ShowEncounterDetail;

		private void Event_EncounterText_DoubleClick(object sender, EventArgs e)
		{
			if (ShowEncounterDetail != null)
				ShowEncounterDetail(this, null);
		}
		#endregion

		#region Event: Diagnosis1 Deleted
		private void Event_Diagnosis1Textbox_DeleteEvent(object sender, EventArgs e)
		{
			RemoveDiagnosis(1);
		}
		#endregion

		#region Event: Diagnosis2 Deleted
		private void Event_Diagnosis2Textbox_DeleteEvent(object sender, EventArgs e)
		{
			RemoveDiagnosis(2);
		}
		#endregion

		#region Event: Diagnosis3 Deleted
		private void Event_Diagnosis3Textbox_DeleteEvent(object sender, EventArgs e)
		{
			RemoveDiagnosis(3);
		}
		#endregion

		#region Event: Diagnosis4 Deleted
		private void Event_Diagnosis4Textbox_DeleteEvent(object sender, EventArgs e)
		{
			RemoveDiagnosis(4);
		}
		#endregion

		#region Event: DataChanged
		private void Event_UpdateData(object sender, EventArgs e)
		{
			// Leaving the units or charge box commits the edit right away, so the totals bound to
			// the same row update.
			_encounterProcedureBM.EndCurrentEdit();
		}

		#endregion

		/// <summary>
		/// EDI Service Note Reference Combobox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private bool _changingEDIServiceNoteType;
		private int _lastEDIServiceNoteTypeSelectedIndex;
		private void Event_EDIServiceNoteType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This guard stops a re-entry when the handler itself resets SelectedIndex below.
			if (_changingEDIServiceNoteType)
				return;

			try
			{
				_changingEDIServiceNoteType = true;

				// If the user is selecting None for the code reference, we will clear out the 
				// service note and prevent the user from entering free text
				if (_otherControl.EDIServiceNoteType.SelectedValue == null ||
					DBNull.Value == _otherControl.EDIServiceNoteType.SelectedValue ||
					string.Empty == _otherControl.EDIServiceNoteType.SelectedValue.ToString())
				{
					// An empty or blank note is cleared without asking. Otherwise the user must
					// confirm. Answering No restores the previous selection.
					if (_otherControl.EDIServiceNote.Text.Trim().Length < 1 ||
						DialogResult.Yes == MessageBox.Show(PROMPT_CLEAR_EDI_SERVICE_NOTE_FIELDS,
								   Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"],
								   MessageBoxButtons.YesNo))
					{
						_otherControl.EDIServiceNote.Text = string.Empty;
						_otherControl.EDIServiceNote.Enabled = false;
						_lastEDIServiceNoteTypeSelectedIndex = _otherControl.EDIServiceNoteType.SelectedIndex;
					}
					else
					{
						_otherControl.EDIServiceNoteType.SelectedIndex =
							_lastEDIServiceNoteTypeSelectedIndex;
					}
				}
				else if (_otherControl.EDIServiceNoteType.SelectedValue != null &&
						 DBNull.Value != _otherControl.EDIServiceNoteType.SelectedValue)
				{
					_otherControl.EDIServiceNote.Enabled = true;
					_lastEDIServiceNoteTypeSelectedIndex = _otherControl.EDIServiceNoteType.SelectedIndex;
				}
			}
			finally
			{
				_changingEDIServiceNoteType = false;
			}
		}


		private bool _changingTypeOfService;
		private int _lastTypeOfServiceSelectedIndex;
		/// <summary>
		/// Type of Service Combobox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_TypeOfService_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_changingTypeOfService)
				return;

			try
			{
				_changingTypeOfService = true;

				if (_generalControl.TypeOfServiceComboBox.SelectedValue == null ||
					DBNull.Value == _generalControl.TypeOfServiceComboBox.SelectedValue)
				{
					// A null value is accepted only at index 0, the None entry. At any other index
					// it reverts to the last index that was accepted.
					if (_generalControl.TypeOfServiceComboBox.SelectedIndex != 0)
					{
						//Then revert it back to the last valid code selection
						_generalControl.TypeOfServiceComboBox.SelectedIndex =
							_lastTypeOfServiceSelectedIndex;
					}
					else
					{
						//Then update the last valid code selection with the newly aquired one.
						_lastTypeOfServiceSelectedIndex = _generalControl.TypeOfServiceComboBox.SelectedIndex;
					}
				}
			}
			finally
			{
				_changingTypeOfService = false;
			}
		}

		private void EnsureNameAvailable(DataView view)
		{
			DataTable table = view.Table;

			// The computed Name column is added once per table and reused afterwards.
			if (!table.Columns.Contains("Name"))
			{
				table.Columns.Add("Name", typeof(string), DataHelper.NameExpression);
			}
		}

	}
}
