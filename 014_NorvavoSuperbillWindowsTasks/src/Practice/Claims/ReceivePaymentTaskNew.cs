/*
 * Runs the billing task window that creates, edits or posts a payment, including payments built
 * from an ERA or from an appointment, and saves the changed rows back through the payment broker.
 * The constructor reads the task parameters, loads a payment DataSet and lookup data, builds the
 * detail control and three plugins (navigation, EOB and transaction), and compiles the payment
 * business rules before running them, so that order must be kept. The plugins share the payment
 * DataSet and talk through events wired here: a service line chosen in navigation drives the EOB
 * plugin, whose claim updates feed the transaction plugin, whose edits update service-line and
 * payment balances. Modal helper tasks block this task until their result handler runs, and those
 * handlers queue focus in _setFocusTo for the next activation. Saving prunes unchanged rows,
 * compresses the rest, and may relaunch this task for a draft-mode or a fresh payment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Crownwood.Magic.Controls;
using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting;
using static Norvavo.Windows.Forms.LookupBox;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using EventArgs = System.EventArgs;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
	/// <summary>
	/// Generic Detail Window for new Payment for the Client Manager (Billing).
	/// </summary>
	[HelpTopicId("54", HelpTopicIdType.Edit)]
	[HelpTopicId("162", HelpTopicIdType.New)]

	[TaskName("Receive Payment New")]
	public class ReceivePaymentTaskNew : GenericDetailTaskController
	{
		/// <summary>
		/// Confirmation text for ClosingMessage, shown when the window closes with unsaved changes
		/// while ClosingMessage.ShowMessage is still true.
		/// </summary>
		private const string CLOSING_MSG = "Are you sure you want to cancel and abort your change to payment record?";
		/// <summary>
		/// Format text filled with the closing date by PostingDateErrorString; used both when a
		/// typed posting date is rejected and during validation on save.
		/// </summary>
		private const string ERR_MSG_POST_DATE_BEFORE_CLOSING_DATE = "Sorry, you cannot post a payment with a Post Date that is prior to the\nlast Closing Date of {0}. Please enter a new Post Date to continue.";
		private const string ERA_PAYMENT_TYPE_MESSAGE = "Sorry, you can't change the payment type of an ERA.";
		/// <summary>
		/// Shown by OnLoadTask when the EOB business rules run in the constructor report draft
		/// claims (_isDraft).
		/// </summary>
		private const string DRAFT_MODE_MSG = "This payment has some claims that need to be reprocessed due to changes made to the data by somebody else.";
		private const string PROMPT_UPDATE_CLOSED_DATA = "Are you sure you want to modify this payment that belongs to a closed period?";
		private const string PROMP_SAVE_NO_SERVICE_LINES = "You have not applied portions of this payment to the open balance on any charges.\r\n\r\nApplying payments on a line-item basis is an important step to reconciling balances and managing collections with patients and their insurance companies.\r\n\r\nAre you sure you want to save this payment without applying it?";
		private const string GENERALDATA_TABLE = "GENERALDATA";
		private const string PAYMENT_TABLE = "PAYMENT";
		private const string PATIENT_TABLE = "PATIENTS";
		private const string ENCOUNTER_TABLE = "ENCOUNTERS";
		private const string PAYMENTCLAIM_TABLE = "PAYMENTCLAIMS";
		private const string CLAIMTRANSACTION_TABLE = "CLAIMTRANSACTIONS";
		private const string PAYMENT_METHOD_CODES_TABLE = "PAYMENTMETHODCODES";
		private const string PAYER_TYPE_CODE_TABLE = "PAYERTYPECODES";
		private const string CATEGORY_TABLE = "CATEGORIES";
		private const string ADJUSTMENTCODE_TABLE = "ADJUSTMENTCODE";
		private const string SERVICELINE_TABLE = "SERVICELINES";
		private const string CLEARINGHOUSES_TABLE = "CLEARINGHOUSES";
		private const string REPORT_VIEWER_TASK = "Report V2 Viewer";
		/// <summary>
		/// Upper limit of rows passed to the encounter, patient and appointment selector tasks; the
		/// direct single-match searches use a limit of 2 instead.
		/// </summary>
		private const int SEARCH_MAX_RECORDS = 20;
		private const string MSG_ENCOUNTER_IS_UNPAYABLE = "You have selected an encounter that is unpayable";
		/// <summary>
		/// Help topic IDs picked by Event_SelectTabPage for each tab; the first two repeat the ones
		/// in the class attributes for new and edit mode.
		/// </summary>
		private const string _NewHelpTopicID = "162";
		private const string _EditHelpTopicID = "54";
		private const string _OtherHelpTopicID = "36";
		private const string _PatientHelpTopicID = "37";
		private const string _InsuranceHelpTopicID = "38";
		private const string _DocumentsHelpTopicID = "215";

		/// <summary>
		/// Stays -1 until ReadTaskParameters reads the required PracticeID; every broker call and
		/// child task made here uses it.
		/// </summary>
		private int _practiceID = -1;
		/// <summary>
		/// Backing field of PaymentID; a new payment gets its value from the blank row created in
		/// CreatePaymentData.
		/// </summary>
		private int _paymentID = -1;
		private DateTime _postDate = DateTime.MinValue;
		private GeneralParameters _taskParameters;
		private bool _isDraft;
		/// <summary>
		/// Books closing date from the task parameters; when isSet, posting dates on or before it
		/// are rejected and existing payments dated on or before it are locked.
		/// </summary>
		private ClosingTheBooksDate _closingDate;
		private DataSet _generalDataSet;
		private DataSet _paymentDataSet;
		/// <summary>
		/// False when a loaded payment's posting date falls in a closed period (see
		/// CheckPaymentPostingDateEditable); then the date field is read-only, validation skips the
		/// closing-date check and saving dirty data asks for confirmation.
		/// </summary>
		private bool _paymentPostingDateEditable = true;
		/// <summary>
		/// Passed to the opener in OnUnload; set true only after Save succeeds and reset to false
		/// by Cancel.
		/// </summary>
		private bool _result;
		private DataView _payerTypeCodeDataView;
		/// <summary>
		/// Claim transactions whose IsPosted is false; UpdatePaymentBalances sums it into the
		/// unposted payment and adjustment columns. As a DataView it follows rows added or edited
		/// later.
		/// </summary>
		private DataView _unpostedTransactionsDataView;
		private BindingSource _paymentBindingSource = new BindingSource();
        private ReceivePaymentControlNew _detail = new ReceivePaymentControlNew();
		private PaymentNavigationPlugin _paymentNavigationPlugin;
		private PaymentEOBPlugin _paymentEOBPlugin;
		private PaymentTransactionPlugin _paymentTransactionPlugin;
		private DocumentContainerPlugin _documentContainer;
		private UserTaskContainerPlugin _userTaskContainer;
		private GenericHtml5Plugin _auditPaymentLog;
		private bool _isFromERA = false;
		private int _clearinghouseResponseID = -1;
		/// <summary>
		/// One-shot focus request consumed by OnTaskActivated; result handlers of modal tasks set
		/// it because focus can only be applied once this task is active again.
		/// </summary>
		private FocusedControl _setFocusTo = FocusedControl.None;
		private bool _isFromAppointment = false;
		private int _appointmentID = -1;
		private DateTime _appointmentStartDT;
		private bool _appointmentRecurring = false;
		private bool _allowAppointments = false;
		private bool _merchantAccountEnabled;
        
		/// <summary>
		/// Static, so shared by all instances: each relaunch for a fresh payment takes the current
		/// value and then decrements it, giving every new task a distinct negative PaymentID
		/// parameter (-2, then -3, and so on).
		/// </summary>
		private static int _uniqueID = -2;

		/// <summary>
		/// IDs returned by the save in Detail_AuthorizePayment; kept in fields because
		/// PaymentAuthorizationExit needs them after the modal authorization task returns.
		/// </summary>
		private int _pa_draftmodepaymentID = -1;
		private int _pa_paymentID = -1;

		/// <summary>
		/// Focus targets; SetInputFocus forwards the header ones to the detail control and maps the
		/// search box and grids to the navigation plugin's own enum. Values it has no case for are
		/// ignored.
		/// </summary>
		public enum FocusedControl
		{
			None = 0,
			BatchNumber = 1,
			PostingDate = 2,
			PaymentType = 3,
			PayerSelector = 4,
			SelectPayerButton = 5,
			OtherPayerTextbox = 6,
			AdjudicationDate = 7,
			Appointment = 8,
			ReferenceNumber = 9,
			PaymentMethod = 10,
			PaymentAmount = 11,
			PaymentNotes = 12,
			SearchTextbox = 13,
			PatientsGrid = 14,
			EncountersGrid = 15,
			ServiceLinesSimpleGrid = 16,
			ServiceLinesExtendedGrid = 17
		}

		/// <summary>
		/// Order matters: parameters must be read before LoadData picks the load path, the DataSets
		/// must exist before InitControls builds the plugins, the EOB plugin must exist before
		/// LoadBusinessRules assigns its rule set, and GetPaymentGeneralData reads that plugin's
		/// contract adjustment reasons. Rules then run on all loaded claims for an ERA, or only on
		/// draft claims otherwise, whose result becomes _isDraft. IsDirty is cleared last so setup
		/// edits don't count as user changes.
		/// </summary>
		public ReceivePaymentTaskNew(GeneralParameters parameters)
		{
			InitTask();
			ReadTaskParameters(parameters);
			LoadData();
			InitControls();
			LoadBusinessRules();
			GetPaymentGeneralData(_generalDataSet);
			CreatePaymentLogHTMLPlugin();

			if (_isFromERA)
			{
				try
				{
					// PostingERA is reset in finally so both plugins leave ERA mode even when rule
					// execution throws.
					PostingERA = true;
					_paymentEOBPlugin.ExecuteBusinessRulesForLoadedClaims();
				}
				finally
				{
					PostingERA = false;
				}

				// Running the rules on ERA claims adds unposted transactions, so payment totals
				// and the transaction grid are recomputed afterwards.
				UpdatePaymentBalances();
				_paymentTransactionPlugin.Refresh();
				_paymentTransactionPlugin.RefreshTransactions();
			}
			else
			{
				_isDraft = _paymentEOBPlugin.ExecuteBusinessRulesForDraftClaims();
			}

			UpdateTaskTitle();
			UpdatePayerType();
			ClosingMessage.IsDirty = false;
		}
		
		/// <summary>
		/// The setter keeps the transaction plugin in step; before InitControls that plugin is
		/// null, so InitControls copies the value again after creating it.
		/// </summary>
		private int PaymentID
		{
		    get 
		    { 
		        return _paymentID; 
		    }

		    set 
            { 
                _paymentID = value;
                if (_paymentTransactionPlugin != null)
                    _paymentTransactionPlugin.PaymentID = _paymentID;
		    }
		}

		/// <summary>
		/// Empty when no closing date is set; otherwise the error text with the closing date
		/// formatted by ToShortDateString.
		/// </summary>
		private string PostingDateErrorString
		{
			get
			{
				if (_closingDate.isSet)
					return string.Format(ERR_MSG_POST_DATE_BEFORE_CLOSING_DATE, _closingDate.Date.ToShortDateString());

				return "";
			}
		}

		/// <summary>
		/// True when the app setting equals "TRUE" in any letter case; LoadBusinessRules then opens
		/// the rule log window.
		/// </summary>
		private bool DisplayBusinessRulesLog
		{
			get
			{
				return ConfigurationManager.AppSettings["Debug.PaymentDisplayBusinessRules"].ToUpper() == "TRUE";
			}
		}

		/// <summary>
		/// Reads from the transaction plugin but writes to both it and the EOB plugin, so it works
		/// only after InitControls has created them.
		/// </summary>
		public bool PostingERA
		{
			get
			{
				return _paymentTransactionPlugin.PostingERA;
			}
			set
			{
				_paymentTransactionPlugin.PostingERA = value;
				_paymentEOBPlugin.PostingEra = value;
			}
		}

		//***************************************************//
		//****             BEGIN TAB CONTROLLERS         ****//
		//***************************************************//
		#region Tab Controllers
		public override void OnLoadTask()
		{
			// The Documents and Log tabs need an existing payment (_editing), the
			// DocumentManagementView permission and the ClaimManagement feature; the Tasks tab
			// needs an existing payment and UserTasksView. Both plugins are keyed by PaymentID, so
			// a new payment gets neither. The Calendar feature decides whether appointment fields
			// are offered.
			bool claimManagementFeatureEnabled = false;

			if (Section is PracticeController)
			{
				claimManagementFeatureEnabled = ((PracticeController)Section).SoftwareFeatures.AllowFeature(SoftwareFeature.ClaimManagement);
				_allowAppointments = ((PracticeController)Section).SoftwareFeatures.AllowFeature(SoftwareFeature.Calendar);
			}

			// Controls attached after LoadTask needs to call OnLoadTask individually
			if (_editing 
				&& SystemSettingsController.HasPermission(SecurityPermission.DocumentManagementView)
				&& claimManagementFeatureEnabled)
			{
				GeneralParameters parameters = new GeneralParameters();
				parameters.Add("RecordType", DMSRecordType.Payment);
				parameters.Add("RecordID", PaymentID);
				parameters.Add("PracticeID", _practiceID);

				_documentContainer = new DocumentContainerPlugin(parameters, _detail.TabControl, "Documents");
				_documentContainer.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.DocumentManagementEdit);
				AttachPluginControl(_detail.DocumentsPanel, _documentContainer);
				_detail.DocumentsEnabled = true;

				_detail.LogEnabled = true;
			}
			else
			{
				_detail.DocumentsEnabled = false;
				_detail.LogEnabled = false;
			}

			if (_editing 
				&& SystemSettingsController.HasPermission(SecurityPermission.UserTasksView))
			{
				GeneralParameters parametersUserTasks = new GeneralParameters();
				parametersUserTasks.Add("RecordType", DMSRecordType.Payment);
				parametersUserTasks.Add("RecordID", PaymentID);
				parametersUserTasks.Add("PracticeID", _practiceID);
				_userTaskContainer = new UserTaskContainerPlugin(parametersUserTasks, _detail.TabControl, "Tasks");
				AttachPluginControl(_detail.UserTasksPanel, _userTaskContainer);
				_detail.UserTasksEnabled = true;
			}
			else
			{
				_detail.UserTasksEnabled = false;
			}

			_detail.AllowAppointments = _allowAppointments;
			_detail.OnLoadTask();
			base.OnLoadTask();

			// Show draft mode warning message if necessary
			if (_isDraft)
			{
				_detail.SelectTabPage(ReceivePaymentControlNew.TabPage.Apply);
				MessageBoxHelper.ShowInformation(DRAFT_MODE_MSG);
			}

			// Offer to show the service lines with a negative balance for ERAs
			if (_isFromERA && _paymentDataSet.Tables[SERVICELINE_TABLE].Select("[IsSelected] = 1 and ( [PatRespAmount] < 0 or [Balance] < 0 )").Length > 0)
				if (MessageBoxHelper.ShowMessage(POSTING_ERA_NEGATIVE_BALANCE, MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// Reached only for an ERA whose selected service lines have a negative
						// patient responsibility or a negative balance, and only after the user
						// answers Yes; the second tab is selected and the navigation plugin
						// filtered to those lines.
						_detail.TabControl.SelectedIndex = 1;
						_paymentNavigationPlugin.SetCurrentEncounterFilter("Negative Balances");
					}

			_detail.CheckForApprovedPayment();
			base.OnLoadTask();
		}

    	public override void OnTaskActivated()
		{
			// With no pending request the batch number gets focus; the request is cleared after
			// use so later activations fall back to that default.
			if (_setFocusTo == FocusedControl.None)
				_setFocusTo = FocusedControl.BatchNumber;

			SetInputFocus(_setFocusTo);
			_setFocusTo = FocusedControl.None;
			base.OnTaskActivated();
		}

		protected override void OnUnload()
		{
			// Events are detached before the plugins so no handler fires into a detached plugin;
			// the opener then receives _result together with the first row of the payment table's
			// default view.
			DetachEvents();
			DetachPluginControl(_paymentNavigationPlugin);
			DetachPluginControl(_paymentEOBPlugin);
			DetachPluginControl(_paymentTransactionPlugin);
			DetachPluginControl(_userTaskContainer);
			DetachPluginControl(_documentContainer);
			_paymentDuplicateChecker.Dispose();

			base.OnResult(new DataRowViewResultObject(_result, _paymentDataSet.Tables[PAYMENT_TABLE].DefaultView[0]));
			base.OnUnload();

			if (_paymentBindingSource != null)
			{
				// The binding source is cleared and disposed so it no longer holds the payment
				// DataView.
				_paymentBindingSource.Sort = null;
				_paymentBindingSource.DataSource = null;
				_paymentBindingSource.Dispose();
				_paymentBindingSource = null;
			}
		}

		#endregion
		//***************************************************//
		//****              END TAB CONTROLLERS          ****//
		//***************************************************//

		#region Events
		//***************************************************//
		//****                    BEGIN EVENTS           ****//
		//***************************************************//

		private void SetInputFocus(FocusedControl controlToFocus)
		{
			switch (controlToFocus)
			{
				case FocusedControl.BatchNumber:
					_detail.SetFocusToControl(FocusedControl.BatchNumber);
					break;
				case FocusedControl.SelectPayerButton:
					_detail.SetFocusToControl(FocusedControl.SelectPayerButton);
					break;
				case FocusedControl.AdjudicationDate:
					_detail.SetFocusToControl(FocusedControl.AdjudicationDate);
					break;
				case FocusedControl.Appointment:
					_detail.SetFocusToControl(FocusedControl.Appointment);
					break;
				case FocusedControl.ReferenceNumber:
					_detail.SetFocusToControl(FocusedControl.ReferenceNumber);
					break;
				case FocusedControl.SearchTextbox:
					// The search box and grids belong to the navigation plugin, so these cases
					// translate to its own enum.
					_paymentNavigationPlugin.SetFocusToControl(Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls.PaymentNavigationPluginControl.FocusedControl.SearchTextbox);
					break;
				case FocusedControl.EncountersGrid:
					_paymentNavigationPlugin.SetFocusToControl(Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls.PaymentNavigationPluginControl.FocusedControl.EncountersGrid);
					break;
				case FocusedControl.ServiceLinesExtendedGrid:
					_paymentNavigationPlugin.SetFocusToControl(Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls.PaymentNavigationPluginControl.FocusedControl.ServiceLinesExtendedGrid);
					break;
				case FocusedControl.ServiceLinesSimpleGrid:
					_paymentNavigationPlugin.SetFocusToControl(Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls.PaymentNavigationPluginControl.FocusedControl.ServiceLinesSimpleGrid);
					break;
				default:
					break;
			}
		}
		#endregion  // end Events

		#region Task Initialization
	    //***************************************************//
		//****                BEGIN INITIALIZATION       ****//
		//***************************************************//

		private void InitTask()
		{
			// Connect the control to the generic detail task
			_control = _detail;
        	
			// Setup the control
			ClosingMessage = new ClosingMessage(
						CLOSING_MSG
						, (Form.ActiveForm != null)
							? Form.ActiveForm.Text :
							AppearanceManager.Strings["application.name"]
						, _detail
						, DialogResult.Yes
						, null
						, null);

			// Allow ClosingMessage...turn off in the submit event
			ClosingMessage.ShowMessage = true;
		}

		/// <summary>
		/// Stores the parameters for LoadData and throws ApplicationException when a required key
		/// is absent: PracticeID, ClosingDate and Editing always, PaymentID when editing,
		/// AppointmentID, AppointmentStartDate and AppointmentIsRecurring when "FromPayment" is
		/// present, and ClearinghouseResponseID when FromERA is true.
		/// </summary>
		private void ReadTaskParameters(GeneralParameters parameters)
		{
			_taskParameters = parameters;

			if (parameters.ContainsKey("PracticeID"))
				_practiceID = (int)parameters["PracticeID"];
			else
				throw new ApplicationException("Practice ID is required");

			if (parameters.ContainsKey("ClosingDate"))
				_closingDate = (ClosingTheBooksDate)parameters["ClosingDate"];
			else
				throw new ApplicationException("Closing Date is required");

			if (parameters.ContainsKey("Editing"))
				_editing = (bool)parameters["Editing"];
			else
				throw new ApplicationException("Editing is required");

			if (_editing)
			{
				if (parameters.ContainsKey("PaymentID"))
					PaymentID = (int)parameters["PaymentID"];
				else
					throw new ApplicationException("Payment ID is required");
			}

			if (parameters.ContainsKey("FromERA"))
				_isFromERA = (bool)parameters["FromERA"];

			if (parameters.ContainsKey("FromPayment"))
			{
				// The "FromPayment" value sets _isFromAppointment, and the mere presence of the
				// key makes the appointment values required, even when its value is false.
				_isFromAppointment = (bool)parameters["FromPayment"];

				if (parameters.ContainsKey("AppointmentID"))
					_appointmentID = (int)parameters["AppointmentID"];
				else
					throw new ApplicationException("Appointment ID is required");

				if (parameters.ContainsKey("AppointmentStartDate"))
					_appointmentStartDT = (DateTime)parameters["AppointmentStartDate"];
				else
					throw new ApplicationException("Appointment Start Date is required");

				if (parameters.ContainsKey("AppointmentIsRecurring"))
					_appointmentRecurring = (bool)parameters["AppointmentIsRecurring"];
				else
					throw new ApplicationException("Appointment Is Recurring parameter is required");
			}

			if (_isFromERA)
			{
				if (parameters.ContainsKey("ClearinghouseResponseID"))
					_clearinghouseResponseID = (int)parameters["ClearinghouseResponseID"];
				else
					throw new ApplicationException("Clearinghouse Response ID is required when FromERA is true");
			}
		}

		/// <summary>
		/// The title depends on mode and the payer text from the detail control: editing with
		/// source S and ID 512 gives "Edit Payment - S (512)", without a source "Edit Payment 512";
		/// a new ERA payment shows the clearinghouse response ID; other new payments show "New
		/// Payment", followed by " - S" when a source is known. Called again whenever a payer name
		/// column changes.
		/// </summary>
		private void UpdateTaskTitle()
		{
			string paymentSource = _detail.GetPaymentSource();

			if (_editing)
			{
				if (paymentSource.Length > 0)
					SetTitle(string.Format("Edit Payment - {0} ({1})", paymentSource, PaymentID));
				else
					SetTitle(string.Format("Edit Payment {0}", PaymentID));
			}
			else if (_isFromERA)
			{
				SetTitle("New Payment from ERA (" + _clearinghouseResponseID.ToString() + ")");
			}
			else if (paymentSource.Length > 0)
			{
				SetTitle(string.Format("New Payment - {0}", paymentSource));
			}
			else
			{
				SetTitle("New Payment");
			}
		}

		/// <summary>
		/// Binds the detail control to the lookup views and payment binding source, then builds and
		/// attaches the plugins. The remittance remarks table stays empty when the broker call
		/// fails. The ERA variant of the EOB plugin also gets the payer, claim and claim assignment
		/// tables. After AttachEvents, SetEOBPluginType must run before the navigation plugin loads
		/// encounter services; when that load finds no applications and an EOB type is set, the
		/// "Errors" filter is applied.
		/// </summary>
		private void InitControls()
		{
			var bNoApplicationsFound = false;
				
			_detail.PaymentPostingDateIsEditable = _paymentPostingDateEditable;
			_detail.PayerTypeCodeDataView = _payerTypeCodeDataView;
		   	_detail.PaymentMethodDataView = _generalDataSet.Tables[PAYMENT_METHOD_CODES_TABLE].DefaultView;
        	_detail.PaymentCategory = _generalDataSet.Tables[CATEGORY_TABLE].DefaultView;
			_detail.PaymentDataSource = _paymentBindingSource;
			_detail.Editing = _editing;
			
			// Only new payments get the default payment method, so an existing payment keeps its
			// saved one.
			if (!_editing)
				_detail.SetPaymentMethodDefaultValue();
            
			_detail.PaymentState = PaymentStates.Default;

			// Instantiate and attach the Payment Navigation plugin
			_paymentNavigationPlugin = new PaymentNavigationPlugin(_practiceID, _paymentDataSet.Tables[PAYMENT_TABLE], !_isFromERA);
			AttachPluginControl(_detail.NavigationPanel, _paymentNavigationPlugin);

			DataTable remittanceremarkTable= new DataTable();
			var response = BrokerFactory.GetSharedGeneralBroker().GetRemittanceRemarks();
			if(response.Success)
			{
				remittanceremarkTable = response.Data.Tables["RemittanceRemark"];
			}	

			//instantiate and attach the Payment EOB plugin
			if (_isFromERA)
			{
				// "Payment" resolves to the PAYMENT table because DataSet table lookup falls back
				// to a case-insensitive match.
				_paymentEOBPlugin = new PaymentEOBPlugin(
                                                 _practiceID,
                                                 _isFromERA,
                         						_paymentDataSet.Tables["Payment"],
                                                 _paymentDataSet.Tables[SERVICELINE_TABLE],
                                                 _paymentDataSet.Tables[PAYMENTCLAIM_TABLE],
                                                 _paymentDataSet.Tables[CLAIMTRANSACTION_TABLE],
                                                 _paymentDataSet.Tables["LASTCLAIMTRANSACTIONIDS"],
                                                 _paymentDataSet.Tables["PAYERS"],
                                                 _paymentDataSet.Tables["CLAIM"],
                                                 _paymentDataSet.Tables["CLAIMASSIGNMENTOPTIONS"],
												 remittanceremarkTable);
			}
			else
			{
				_paymentEOBPlugin = new PaymentEOBPlugin(
                                                 _practiceID,
                                                 _isFromERA,
                                                 _paymentDataSet.Tables[PAYMENT_TABLE],
                                                 _paymentDataSet.Tables[SERVICELINE_TABLE],
                                                 _paymentDataSet.Tables[PAYMENTCLAIM_TABLE],
                                                 _paymentDataSet.Tables[CLAIMTRANSACTION_TABLE],
                                                 _paymentDataSet.Tables["LASTCLAIMTRANSACTIONIDS"],
                                                 remittanceremarkTable);
			}   

			AttachPluginControl(_detail.EOBPanel, _paymentEOBPlugin);

			// Instantiate and attach the Payment Transaction plugin
			_paymentTransactionPlugin = new PaymentTransactionPlugin(
				remittanceremarkTable,
				_generalDataSet.Tables["AdjustmentReasons"],
				false);

			_paymentTransactionPlugin.RemoveUnassociatedERAs = true;

			// PaymentID and the posting date are pushed now because earlier PaymentID assignments
			// ran while this plugin was still null.
			_paymentTransactionPlugin.PaymentID = PaymentID;
			_paymentTransactionPlugin.PaymentPostingDate = GetPaymentPostingDate();
			_paymentTransactionPlugin.ClearinghouseDataSource = _generalDataSet.Tables[CLEARINGHOUSES_TABLE];
			AttachPluginControl(_detail.TransactionPanel, _paymentTransactionPlugin);

			// Created before AttachEvents, which subscribes to its DuplicateDetected event.
			_paymentDuplicateChecker = new PaymentDuplicateChecker(_practiceID);

			AttachEvents();

			SetEOBPluginType();

			_paymentNavigationPlugin.UpdateEncounterServicesData(_paymentDataSet, ref bNoApplicationsFound);
            
			if (_paymentEOBPlugin.Type != PaymentEOBType.None)
			{
				if (_paymentEOBPlugin.Type == PaymentEOBType.Insurance)
					_paymentNavigationPlugin.SetPaymentSource(PaymentSource.Insurance);
				else
					_paymentNavigationPlugin.SetPaymentSource(PaymentSource.Other);

				if (bNoApplicationsFound)
					_paymentNavigationPlugin.SetCurrentEncounterFilter("Errors");
			}
		}

		/// <summary>
		/// Wires the task: detail control buttons and validations to handlers here, Ctrl+S and
		/// Ctrl+N to save and save-and-new, navigation plugin events to the EOB plugin, EOB rule
		/// results to the transaction plugin, transaction edits back to the balance updates, and
		/// the payment table's column events to validation and syncing. Must run after all plugins
		/// and the duplicate checker exist.
		/// </summary>
		private void AttachEvents()
		{
			//attach to events fired on the _detail
			_detail.Save += Detail_Save;
			_detail.SaveAndNew += Detail_SaveAndNew;
			_detail.SaveAndPrintReceipt += Detail_SaveAndPrintReceipt;
			_detail.Cancel += Detail_Cancel;
			_detail.ApplyPayment += Detail_ApplyPayment;
			_detail.PayerTypeChanged += Detail_PayerTypeChanged;
			_detail.ShowInsurancePlanSelector += Detail_ShowInsurancePlanSelector;
			_detail.ShowPatientSelector += Detail_ShowPatientSelector;
			_detail.UnselectInsurance += Detail_UnselectInsurance;
			_detail.UnselectPatient += Detail_UnselectPatient;
			_detail.ShowInsuranceDetails += Detail_ShowInsuranceDetails;
			_detail.ShowPatientDetails += Detail_ShowPatientDetails;
			_detail.ShowPaymentApplicationReport += Detail_ShowPaymentApplicationReport;
			_detail.ShowReceiptReport += Detail_ShowReceiptReport;
			_detail.RefundUnappliedAmount += Detail_RefundUnappliedAmount;
			_detail.RefundShowFromPayment += Detail_RefundShowFromPayment;
			_detail.NextLine += Detail_NextLine;
			_detail.AddEncounter += Detail_AddEncounter;
			_detail.AddPatient += Detail_AddPatient;
			_detail.ClearData += Detail_ClearData;
			_detail.ShowAppointmentSelector += Detail_ShowAppointmentSelector;
			_detail.AppointmentCleared += Detail_AppointmentCleared;
			_detail.ShowAppointmentDetail += Detail_ShowAppointmentDetail;

			_detail.SelectTabStripPage += Event_SelectTabPage;
			_detail.ReferenceNumberValidated += Detail_ReferenceNumberValidated;
			_detail.PaymentAmountValidated += Detail_PaymentAmountValidated;

			_detail.PatientValidate += Detail_PatientValidate;
			_detail.InsuranceValidate += Detail_InsuranceValidate;

			_detail.AuthorizePayment += Detail_AuthorizePayment;

			_detail.ShowAuthorization += Detail_ShowPaymentAuthorization;

			//Add shortcut
			RegisterShortcut(new ShortcutEntry(Detail_Save, Shortcut.CtrlS, typeof(Norvavo.Superbill.Windows.UI.Controls.SaveButton)));
			RegisterShortcut(new ShortcutEntry(Detail_SaveAndNew, Shortcut.CtrlN, typeof(Norvavo.Superbill.Windows.UI.Controls.SaveAndNewButton)));

			//attach to events fired on the _paymentEOBPlugin
			_paymentEOBPlugin.ClaimTransactionsUpdated += PaymentEOBPlugin_ClaimTransactionsUpdated;

			//attach to events fired on the _paymentNavigationPlugin
			_paymentNavigationPlugin.OnSelectedServiceLineChanged += _paymentEOBPlugin.Event_NavigationPlugin_SelectedServiceLineChanged;
			_paymentNavigationPlugin.OnClearCurrentServiceLine += _paymentEOBPlugin.Event_NavigationPlugin_ClearCurrentServiceLine;
			_paymentNavigationPlugin.AutoApplyPayment += _paymentEOBPlugin.Event_NavigationPlugin_AutoApplyPayment;
			_paymentNavigationPlugin.UnapplyPaymentsAndAdjustments += _paymentEOBPlugin.Event_NavigationPlugin_UnapplyPaymentsAndAdjustments;
			_paymentNavigationPlugin.OnServiceLineTabbed += PaymentNavigationPlugin_OnServiceLineTabbed;
			_paymentNavigationPlugin.FindEncounter += PaymentNavigationPlugin_FindEncounter;
			_paymentNavigationPlugin.FindPatient += PaymentNavigationPlugin_FindPatient;
			_paymentNavigationPlugin.EncounterRemoved += _paymentTransactionPlugin.EncounterRemovedHandler;

			//attach to events fired on the _paymentEOBPlugin
			_paymentEOBPlugin.PaymentBusinessRulesResultsUpdated += _paymentTransactionPlugin.PaymentBusinessRulesResultsUpdatedHandler;

			//attach to events fired on the _paymentTransactionPlugin
			_paymentTransactionPlugin.OnClaimTransactionUpdated += PaymentTransactionPlugin_OnClaimTransactionUpdated;
			_paymentTransactionPlugin.ShowEncounter += PaymentTransactionPlugin_ShowEncounter;
			_paymentTransactionPlugin.ShowERA += PaymentTransactionPlugin_ShowERA;
			_paymentTransactionPlugin.ShowInsurancePlan += PaymentTransactionPlugin_ShowInsurancePlan;
			_paymentTransactionPlugin.ShowInsurancePolicy += PaymentTransactionPlugin_ShowInsurancePolicy;
			_paymentTransactionPlugin.ShowPayment += PaymentTransactionPlugin_ShowPayment;
			_paymentTransactionPlugin.ClearPaidAmount += _paymentEOBPlugin.ClearAmountPaid;

			//attach to events on the _paymentDatables
			_paymentDataSet.Tables[PAYMENT_TABLE].ColumnChanging += PaymentTable_ColumnChanging;
			// ColumnChanging vets values before they are stored; ColumnChanged pushes stored
			// values to the title and the transaction plugin.
			_paymentDataSet.Tables[PAYMENT_TABLE].ColumnChanged += PaymentTable_ColumnChanged;

			_paymentDuplicateChecker.DuplicateDetected += PaymentDuplicateChecker_DuplicatePaymentDetected;
		}

		/// <summary>
		/// Called from OnUnload to remove the subscriptions made in AttachEvents on the detail
		/// control, the plugins and the payment table.
		/// </summary>
		private void DetachEvents()
		{
			//detach from events fired on the _detail
			_detail.Save -= Detail_Save;
			_detail.SaveAndNew -= Detail_SaveAndNew;
			_detail.SaveAndPrintReceipt -= Detail_SaveAndPrintReceipt;
			_detail.Cancel -= Detail_Cancel;
			_detail.ApplyPayment -= Detail_ApplyPayment;
			_detail.PayerTypeChanged -= Detail_PayerTypeChanged;
			_detail.ShowInsurancePlanSelector -= Detail_ShowInsurancePlanSelector;
			_detail.ShowPatientSelector -= Detail_ShowPatientSelector;
			_detail.UnselectInsurance -= Detail_UnselectInsurance;
			_detail.UnselectPatient -= Detail_UnselectPatient;
			_detail.ShowInsuranceDetails -= Detail_ShowInsuranceDetails;
			_detail.ShowPatientDetails -= Detail_ShowPatientDetails;
			_detail.ShowPaymentApplicationReport -= Detail_ShowPaymentApplicationReport;
			_detail.RefundUnappliedAmount -= Detail_RefundUnappliedAmount;
			_detail.RefundShowFromPayment -= Detail_RefundShowFromPayment;
			_detail.NextLine -= Detail_NextLine;
			_detail.AddEncounter -= Detail_AddEncounter;
			_detail.AddPatient -= Detail_AddPatient;
			_detail.ClearData -= Detail_ClearData;
			_detail.ShowAppointmentSelector -= Detail_ShowAppointmentSelector;
			_detail.AppointmentCleared -= Detail_AppointmentCleared;

			_detail.PatientValidate -= Detail_PatientValidate;
			_detail.InsuranceValidate -= Detail_InsuranceValidate;

			_detail.AuthorizePayment -= Detail_AuthorizePayment;

			_detail.ShowAuthorization -= Detail_ShowPaymentAuthorization;

			//detach to events fired on the _paymentEOBPlugin
			_paymentEOBPlugin.ClaimTransactionsUpdated -= PaymentEOBPlugin_ClaimTransactionsUpdated;

			//detach from events fired on the _paymentNavigationPlugin
			_paymentNavigationPlugin.OnSelectedServiceLineChanged -= _paymentEOBPlugin.Event_NavigationPlugin_SelectedServiceLineChanged;
			_paymentNavigationPlugin.AutoApplyPayment -= _paymentEOBPlugin.Event_NavigationPlugin_AutoApplyPayment;
			_paymentNavigationPlugin.UnapplyPaymentsAndAdjustments -= _paymentEOBPlugin.Event_NavigationPlugin_UnapplyPaymentsAndAdjustments;
			_paymentNavigationPlugin.OnServiceLineTabbed -= PaymentNavigationPlugin_OnServiceLineTabbed;
			_paymentNavigationPlugin.FindEncounter -= PaymentNavigationPlugin_FindEncounter;
			_paymentNavigationPlugin.FindPatient -= PaymentNavigationPlugin_FindPatient;
			_paymentNavigationPlugin.EncounterRemoved -= _paymentTransactionPlugin.EncounterRemovedHandler;

			//detach to events fired on the _paymentEOBPlugin
			_paymentEOBPlugin.PaymentBusinessRulesResultsUpdated -= _paymentTransactionPlugin.PaymentBusinessRulesResultsUpdatedHandler;

			//detach to events fired on the _paymentTransactionPlugin
			_paymentTransactionPlugin.OnClaimTransactionUpdated -= PaymentTransactionPlugin_OnClaimTransactionUpdated;

			//detach from events on the _paymentDatables
			_paymentDataSet.Tables[PAYMENT_TABLE].ColumnChanging -= PaymentTable_ColumnChanging;
			_paymentDataSet.Tables[PAYMENT_TABLE].ColumnChanged -= PaymentTable_ColumnChanged;
		}

		/// <summary>
		/// Payer type "I" in any case gives an insurance EOB; any other code, including DBNull
		/// (converted to ""), gives a patient EOB. Without a current row the type is left as it is.
		/// </summary>
		private void SetEOBPluginType()
		{
			var row = _paymentBindingSource.Current as DataRowView;
			if (row == null)
				return;

			if (Convert.ToString(row["PayerTypeCode"]).ToUpper() == "I")
				_paymentEOBPlugin.Type = PaymentEOBType.Insurance;
			else
				_paymentEOBPlugin.Type = PaymentEOBType.Patient;
		}
		//***************************************************//
		//****                END INITIALIZATION         ****//
		//***************************************************//
		#endregion // end Task Initialization
        
		#region Task Events
		private void PaymentNavigationPlugin_FindEncounter(object sender, EventArgs e)
		{
			// Non-empty search text is first tried as a direct search; one payable match loads its
			// service lines at once. No unique match, or empty text, opens the Encounter Selector
			// modally with up to SEARCH_MAX_RECORDS rows, and this task stays blocked until the
			// result handler runs. The search text is cleared on every path.
			bool bEncounterFound = false;
			bool bIsPayable = false;
			int encounterId = -1;

			string searchString = _paymentNavigationPlugin.SearchText;

			if (searchString != "")
				encounterId = SearchEncounters(ref bEncounterFound, ref bIsPayable);

			if (bEncounterFound)
			{
				if (!bIsPayable)
					MessageBoxHelper.ShowError(MSG_ENCOUNTER_IS_UNPAYABLE);
				else
				{
					_paymentNavigationPlugin.UpdateEncounterServicesDataByEncounter(encounterId);
					// Insurance payments focus the simple service-line grid, other payer types the
					// extended one.
					if (_detail.SelectedPaymentType == PayerTypeState.Insurance)
						SetInputFocus(FocusedControl.ServiceLinesSimpleGrid);
					else
						SetInputFocus(FocusedControl.ServiceLinesExtendedGrid);
				}	
			}
			else
			{
				var sc = GetEncounterSearchCriteria(_paymentNavigationPlugin.SearchText);
				sc.MaxRecords = SEARCH_MAX_RECORDS;

				var parameters = new GeneralParameters();
				parameters.Add("PracticeID", _practiceID);
				parameters.Add("SearchCriteria", sc);

				var request = new TaskRequest();
				request.TaskName = "Encounter Selector";
				request.RequestMode = RequestMode.Modal;
				request.ResultHandler = PaymentNavigationPlugin_FindEncounter_Result;
				request.Parameters = parameters;

				if (OnSwitchTo(request))
				{
					Blocked = true;
					BlockReason = "Please close the Encounter Selector window first";
					BlockTask = request.RunningTask;
				}
			}

			_paymentNavigationPlugin.SearchText = "";
		}

		/// <summary>
		/// Runs when the Encounter Selector closes: unblocks the task and queues focus, since focus
		/// cannot move while the modal is open. Cancel or failure sends focus back to the search
		/// box; an encounter with status UNPAYABLE in any case is refused with an error.
		/// </summary>
		private void PaymentNavigationPlugin_FindEncounter_Result(object sender, ResultEventArgs args)
		{
			Blocked = false;

			var resultObject = args.ResultObject as DataRowViewResultObject;

			if (resultObject == null || !resultObject.Success)
			{
				_setFocusTo = FocusedControl.SearchTextbox;
				return;
			}

			DataRowView encounter = resultObject.DataRowView;
			string encounterStatus = Convert.ToString(encounter["Status"]).ToUpper();
			if (encounterStatus == "UNPAYABLE")
			{
					MessageBoxHelper.ShowError(MSG_ENCOUNTER_IS_UNPAYABLE);
					_setFocusTo = FocusedControl.SearchTextbox;
				return;
			}

			int encounterID = (int)encounter["EncounterID"];

			_paymentNavigationPlugin.UpdateEncounterServicesDataByEncounter(encounterID);
			if (_detail.SelectedPaymentType == PayerTypeState.Insurance)
				_setFocusTo = FocusedControl.ServiceLinesSimpleGrid;
			else
				_setFocusTo = FocusedControl.ServiceLinesExtendedGrid;
		}

		/// <summary>
		/// Same flow as FindEncounter but for patients; one match loads that patient's encounters.
		/// With empty text the Patient Selector opens with default selector parameters instead of
		/// search criteria.
		/// </summary>
		private void PaymentNavigationPlugin_FindPatient(object sender, EventArgs e)
		{
			int patientId = -1;
			bool bPatientFound = false;

			string searchText = _paymentNavigationPlugin.SearchText;

			if (searchText != "")
				patientId = SearchPatients(ref bPatientFound);

			if (bPatientFound)
			{
				_paymentNavigationPlugin.UpdateEncounterServicesDataByPatient(patientId);
				if (_detail.SelectedPaymentType == PayerTypeState.Insurance)
					SetInputFocus(FocusedControl.EncountersGrid);
				else
					SetInputFocus(FocusedControl.ServiceLinesExtendedGrid);
			}
			else
			{
				var request = new TaskRequest();
				request.TaskName = "Patient Selector";
				request.RequestMode = RequestMode.Modal;
				request.ResultHandler = PaymentNavigationPlugin_FindPatient_Result;

				if (searchText == "")
					request.Parameters = new SelectorParameters("Patient Selector", -1);
				else
				{
					SearchCriteria sc = GetPatientSearchCriteria(searchText);
					sc.MaxRecords = SEARCH_MAX_RECORDS;
					request.Parameters = new GeneralParameters("SearchCriteria", sc);
				}

				if (OnSwitchTo(request))
				{
					Blocked = true;
					BlockReason = "Please close the Patient Selector window first";
					BlockTask = request.RunningTask;
				}
			}

			_paymentNavigationPlugin.SearchText = "";
		}

		/// <summary>
		/// Unblocks the task, loads the chosen patient's encounters and queues focus: the
		/// encounters grid for insurance payments, the extended service-line grid otherwise.
		/// </summary>
		private void PaymentNavigationPlugin_FindPatient_Result(object sender, ResultEventArgs args)
		{
			Blocked = false;

			var result = args.ResultObject as DataRowViewResultObject;

			if (result == null || !result.Success)
			{
				_setFocusTo = FocusedControl.SearchTextbox;
				return;
			}

			DataRowView patient = result.DataRowView;
			int patientID = (int)patient["PatientID"];
			var patientName = (string)patient["DisplayName"];

			_paymentNavigationPlugin.UpdateEncounterServicesDataByPatient(patientID);

			if (_detail.SelectedPaymentType == PayerTypeState.Insurance)
				_setFocusTo = FocusedControl.EncountersGrid;
			else
				_setFocusTo = FocusedControl.ServiceLinesExtendedGrid;
		}

		private void PaymentNavigationPlugin_OnServiceLineTabbed(object sender, EventArgs e)
		{
			_paymentEOBPlugin.SetFocusToControl();
		}

		/// <summary>
		/// A transaction edit updates the matching service line and the payment totals; the
		/// plugin's payment amount is then reset from that claim's TotalPayment, which is used only
		/// when exactly one service-line row has the ClaimID, while none or several give 0.
		/// </summary>
		private void PaymentTransactionPlugin_OnClaimTransactionUpdated(object sender, ClaimTransactionUpdateEventArgs args)
		{
			UpdateClaimBalances(args);
			UpdatePaymentBalances();

			DataRow[] rows = _paymentDataSet.Tables[SERVICELINE_TABLE].Select(string.Format("ClaimID = {0}", args.ClaimID));

			if (rows.Length == 1)
				_paymentTransactionPlugin.PaymentAmount = (rows[0]["TotalPayment"] != DBNull.Value) ? Convert.ToDecimal(rows[0]["TotalPayment"]) : new decimal(0.00);
			else
				_paymentTransactionPlugin.PaymentAmount = new decimal(0.00);
		}

		private void PaymentTransactionPlugin_ShowPayment(object sender, EventArgs<int> e)
		{
			var request = Helper.PaymentTransactionTaskRequestCreator.Payment(e.Data);
			OnSwitchTo(request);
		}

		private void PaymentTransactionPlugin_ShowInsurancePlan(object sender, EventArgs<int> e)
		{
			var request = Helper.PaymentTransactionTaskRequestCreator.InsurancePlan(e.Data);
			OnSwitchTo(request);
		}

		private void PaymentTransactionPlugin_ShowInsurancePolicy(object sender, ShowInsurancePolicyEventArgs e)
		{
			// The creator may return null, in which case nothing opens.
			var request = Helper.PaymentTransactionTaskRequestCreator.InsurancePolicyByCase(e.InsurancePolicyID, e.PatientCaseID);
			if (request != null)
				OnSwitchTo(request);
		}

		private void PaymentTransactionPlugin_ShowERA(object sender, EventArgs<int> e)
		{
			var request = Helper.PaymentTransactionTaskRequestCreator.EraReport(e.Data, _practiceID);
			OnSwitchTo(request);
		}

		private void PaymentTransactionPlugin_ShowEncounter(object sender, EventArgs<int> e)
		{
			var request = Helper.PaymentTransactionTaskRequestCreator.Encounter(e.Data);
			OnSwitchTo(request);
		}
		#endregion // end Task Events

		#region Task Methods
		/// <summary>
		/// Copies the unposted totals from the event to the service line for the claim, if there is
		/// one. Included is true when payment plus adjustment is non-zero: 30 and -10 give true, 20
		/// and -20 give false.
		/// </summary>
		private void UpdateClaimBalances(ClaimTransactionUpdateEventArgs args)
		{
			DataRow row = _paymentNavigationPlugin.GetServiceLineByClaimID(args.ClaimID);

			if (row == null)
				return;

			row["UnpostedPayment"] = args.TotalUnpostedPaymentAmount;
			row["UnpostedAdjustment"] = args.TotalUnpostedAdjustmentAmount;
			row["PatRespAmount"] = args.PatientResponsibilityBalanceAmount;
			row["Included"] = (args.TotalUnpostedPaymentAmount + args.TotalUnpostedAdjustmentAmount != 0);

			row.EndEdit();
		}

		/// <summary>
		/// Insurance switches the plugins to the insurance source and encounter search; Patient and
		/// Other both use the "Other" source, patient search and the patient EOB layout.
		/// </summary>
		private void UpdatePayerType()
		{
			var type = _detail.SelectedPaymentType;

			if (type == PayerTypeState.Insurance)
			{
				_paymentNavigationPlugin.SetPaymentSource(PaymentSource.Insurance);
				_paymentNavigationPlugin.SetPatientSearchMode(PatientSearchMode.AddEncounter);
				_paymentTransactionPlugin.SetPaymentSource(PaymentSource.Insurance);
				_paymentEOBPlugin.Type = PaymentEOBType.Insurance;
			}
			else
			{
				_paymentNavigationPlugin.SetPaymentSource(PaymentSource.Other);
				_paymentNavigationPlugin.SetPatientSearchMode(PatientSearchMode.AddPatient);
				_paymentTransactionPlugin.SetPaymentSource(PaymentSource.Other);
				_paymentEOBPlugin.Type = PaymentEOBType.Patient;
			}
		}
		
		/// <summary>
		/// Totals unposted transactions by type code in any case: PAY rows of 50 and 25 and an ADJ
		/// row of 10 store 75 and 10 on the payment row; other codes are skipped. The expression
		/// columns PaymentAppliedToCharges, PaymentRelatedAdjustments and TotalUnappliedAmount
		/// recompute from these values.
		/// </summary>
		private void UpdatePaymentBalances()
		{
			DataRowView row = _paymentDataSet.Tables[PAYMENT_TABLE].DefaultView[0];

			decimal unpostedPaymentAmount = new decimal(0.00);
			decimal _unpostedAdjustmentAmount = new decimal(0.00);
			string type;
			foreach (DataRowView unpostedTransaction in _unpostedTransactionsDataView)
			{
				type = Convert.ToString(unpostedTransaction["ClaimTransactionTypeCode"]).ToUpper();
				switch (type)
				{
					case "PAY":
						unpostedPaymentAmount += Convert.ToDecimal(unpostedTransaction["Amount"]);
						break;
					case "ADJ":
						_unpostedAdjustmentAmount += Convert.ToDecimal(unpostedTransaction["Amount"]);
						break;
				}
			}

			row["UnpostedAppliedPaymentAmount"] = unpostedPaymentAmount;
			row["UnpostedAdjustmentAmount"] = _unpostedAdjustmentAmount;

			row.EndEdit();
		}

		/// <summary>
		/// Valid only when no closing date is set or the date is after it, comparing dates without
		/// time: a closing date of 3/31 rejects 3/31 and accepts 4/1.
		/// </summary>
		private bool IsNewPostingDateValid(DateTime newPosting)
		{
			if (_closingDate.isSet && (_closingDate.Date.Date >= newPosting.Date))
				return false;

			return true;
		}

		/// <summary>
		/// True when the posting date is at least seven days after the given server date: a server
		/// date of 5/10 makes 5/17 and later count as future. ValidatePaymentData then asks for
		/// confirmation.
		/// </summary>
		private bool IsClientPostingDateSetinFuture(DateTime serverDate)
		{
			return GetPaymentPostingDate() >= serverDate.AddDays(7).Date;
		}
		#endregion // end Task Methods

		#region taskmenu events
		/// <summary>
		/// Opens the report viewer as a separate task; the report name is the clicked menu item's
		/// text, so the sender is cast to MenuItem, and PaymentID is passed both as a report
		/// parameter and as the unique identifier.
		/// </summary>
		private void Detail_ShowPaymentApplicationReport(object sender, EventArgs e)
		{
			var parameters = new GeneralParameters();
			var reportOverrideParameters = new System.Collections.Hashtable();
			var request = new TaskRequest();

			request.TaskName = REPORT_VIEWER_TASK;
			request.RequestMode = RequestMode.Physical;
			request.Parameters = parameters;
                
			reportOverrideParameters.Add("PaymentID", PaymentID);

			parameters.Add("ReportName", ((MenuItem)sender).Text, true);
			parameters.Add("ReportOverrideParameters", reportOverrideParameters);
            parameters.Add("UniqueIdentifier", PaymentID, true);

			OnSwitchTo(request);
		}

		/// <summary>
		/// Opens Refund Detail for a new refund from the first payment row and blocks this task
		/// until Detail_RefundsListChanged runs.
		/// </summary>
		private void Detail_RefundUnappliedAmount(object sender, EventArgs e)
		{
			var parameters = new GeneralParameters();
			parameters.Add("PaymentRow", _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0], true);
			parameters.Add("Editing", false);

			var request = new TaskRequest();
			request.TaskName = "Refund Detail";
			request.RequestMode = RequestMode.Details;
			request.Parameters = parameters;
			request.ResultHandler = Detail_RefundsListChanged;

			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please finish Refund Detail task";
				BlockTask = request.RunningTask;
			}
		}

		private void Detail_RefundShowFromPayment(object sender, EventArgs e)
		{
			var request = new TaskRequest();

			request.TaskName = "Refunds From Payment Browser";
			request.RequestMode = RequestMode.Details;
			request.Parameters = new PracticeParameters(PaymentID);
			request.ResultHandler = Detail_RefundsListChanged;

			var success = OnSwitchTo(request); 

			if (success)
			{
				Blocked = true;
				BlockReason = "Please finish Refunds from Payment task";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Same as the application report, but the report also receives PracticeID.
		/// </summary>
		private void Detail_ShowReceiptReport(object sender, EventArgs e)
		{
			var parameters = new GeneralParameters();
			var reportOverrideParameters = new System.Collections.Hashtable();
			var request = new TaskRequest();

			request.TaskName = REPORT_VIEWER_TASK;
			request.RequestMode = RequestMode.Physical;
			request.Parameters = parameters;
            
			reportOverrideParameters.Add("PaymentID", PaymentID);
			reportOverrideParameters.Add("PracticeID", _practiceID);

			parameters.Add("ReportName", ((MenuItem)sender).Text, true);
			parameters.Add("ReportOverrideParameters", reportOverrideParameters);
            parameters.Add("UniqueIdentifier", PaymentID, true);

			OnSwitchTo(request);
		}

		/// <summary>
		/// Result handler for both refund tasks: unblocks, then reloads the refund total and count
		/// from the server into the payment row so TotalUnappliedAmount reflects them. A failed
		/// response is reported and leaves the row unchanged; the cursor is restored in finally.
		/// </summary>
		private void Detail_RefundsListChanged(object sender, ResultEventArgs e)
		{
			Blocked = false;

			DataSet refundData = null;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
				var response = broker.GetPaymentRefundAmount(PaymentID);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}

				refundData = response.Data;

				DataRow paymentRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
				paymentRow["RefundsTotalAmount"] = (decimal)refundData.Tables[PAYMENT_TABLE].Rows[0]["RefundsTotalAmount"];
				paymentRow["RefundsCount"] = (int)refundData.Tables[PAYMENT_TABLE].Rows[0]["RefundsCount"];
				paymentRow.EndEdit();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
		#endregion // End taskmenu events

		#region Payment Table events
		/// <summary>
		/// Runs before a value is stored in the payment row and may replace e.ProposedValue to
		/// reject it; other columns pass through unchanged.
		/// </summary>
		private void PaymentTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			switch (e.Column.ColumnName.ToUpper())
			{
				case "PAYMENTAMOUNT":
					decimal proposedValue, applied;
					try
					{
						// The old amount is kept when the applied amount exceeds the new value: 80
						// applied and 50 proposed shows an error and keeps the old amount. A value
						// that is not a decimal, such as DBNull, makes a cast throw and is
						// reverted without a message.
						proposedValue = (decimal)e.ProposedValue;
						applied = (decimal)e.Row["PaymentAppliedToCharges"];

						if (applied.IsGreaterThan(proposedValue))
						{
							e.ProposedValue = e.Row["PaymentAmount", DataRowVersion.Current];
							MessageBox.Show(_detail, string.Format("Sorry, new payment amount you entered is smaller than the total amount applied, and could not be changed."), (Form.ActiveForm != null) ? Form.ActiveForm.Text : "Receive Payment", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					catch (Exception)
					{
						e.ProposedValue = e.Row["PaymentAmount", DataRowVersion.Current];
					}
					break;
				case "POSTINGDATE":
					// The date passes when the row is Modified and the date equals its original
					// value, or when IsNewPostingDateValid accepts it. Otherwise the error is
					// shown, the current value is kept and the edit is ended.
					if ((e.Row.RowState == DataRowState.Modified) &&
						((DateTime)e.ProposedValue == (DateTime)e.Row[e.Column.ColumnName, DataRowVersion.Original]) ||
						IsNewPostingDateValid((DateTime)e.ProposedValue))
						break;

					MessageBox.Show(_detail, PostingDateErrorString, (Form.ActiveForm != null) ? Form.ActiveForm.Text : "Receive Payment", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.ProposedValue = e.Row[e.Column.ColumnName];
					e.Row.EndEdit();
					break;
				case "PAYMENTNUMBER":
					// Reference numbers are stored trimmed: " 123 " becomes "123".
					e.ProposedValue = e.ProposedValue.ToString().Trim();
					break;
			}
		}

		/// <summary>
		/// Runs after a value is stored: commits the edit, refreshes the title for payer name
		/// columns and updates the transaction plugin. The unapplied amount here subtracts only the
		/// posted AppliedPaymentAmount: 100 with 40 applied gives 60.
		/// </summary>
		private void PaymentTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			DataRow row = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			row.EndEdit();

			if (e.Column.ColumnName.ToUpper() == "INSURANCEPAYERNAME" ||
				e.Column.ColumnName.ToUpper() == "PATIENTPAYERNAME" ||
				e.Column.ColumnName.ToUpper() == "OTHERPAYERNAME")
			{
				UpdateTaskTitle();
			}
			if (e.Column.ColumnName.ToUpper() == "PAYMENTAMOUNT")
			{
				_paymentTransactionPlugin.UnappliedPaymentAmount = Convert.ToDecimal(row["PAYMENTAMOUNT"])
				                                                   - Convert.ToDecimal(row["AppliedPaymentAmount"]);
			}

			if (e.Column.ColumnName.ToUpper() == "POSTINGDATE")
			{
				_paymentTransactionPlugin.PaymentPostingDate = GetPaymentPostingDate();
			}

		}
		#endregion //end Payment Table events

	    #region duplicates
		/// <summary>
		/// Raised by the async duplicate check; HandleDuplicate decides whether a warning is shown.
		/// </summary>
		private void PaymentDuplicateChecker_DuplicatePaymentDetected(object sender, DuplicateEventArgs<PaymentDuplicateChecker.PaymentFields> args)
		{
			HandleDuplicate(args.DuplicateID, args.Fields);
		}

		private PaymentDuplicateChecker _paymentDuplicateChecker;
		/// <summary>
		/// Payment amount, payer type and reference number of the last warning shown; the same
		/// triple is neither warned again nor rechecked asynchronously.
		/// </summary>
		private decimal _lastDupePaymentAmount;
		private string _lastDupeTypeCode;
		private string _lastDupePaymentNumber;
		private const string DUPLICATE_PAYMENT_WARNING = "Warning: You may be entering a duplicate payment.  The prior payment with ID #{0} matches the same payer name, reference #, and amount.";
		private const string POSTING_ERA_NEGATIVE_BALANCE =
			  "The posting of this payment resulted in a negative balance on one or more service lines." 
			+ "\r\n\r\n" 
			+ "You can see the service lines with a negative balance by selecting ‘Negative Balances’ from the ‘Show Only’ filter." 
			+ "\r\n\r\n"
			+ "Would you like to view the service lines with a negative balance now?";

		private const string POSTING_ERA_FUTURE_DATE_WARNING = "Warning: Are you sure you want to post the payment with future date: {0:d}? \r\n If this date is in error, ensure your computer is set to the correct date/time.";
		private const string PAYMENT_AUDIT_TYPE = "15";
		private const string ERROR_POSTING_DATE_GREATER_THAN_TODAY = "Posting date cannot be later than today.";
	    private bool _saving;

		/// <summary>
		/// Reads the current row, with DBNull read as -1 for the amount and "" for type and number.
		/// Returns None when these values were already warned, or when they no longer match the
		/// checked fields because the row changed after the check began. Otherwise it records them
		/// and warns: OK and Cancel during a save, so Cancel can stop it, OK alone at other times.
		/// </summary>
		private DialogResult HandleDuplicate(int paymentID, PaymentDuplicateChecker.PaymentFields fields)
		{
			DataRow paymentRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			decimal paymentAmount = (paymentRow["PAYMENTAMOUNT"] != DBNull.Value)
										? (decimal)paymentRow["PAYMENTAMOUNT"]
										: -1m;
			string typeCode = (paymentRow["PayerTypeCode"] != DBNull.Value)
										? paymentRow["PayerTypeCode"].ToString()
										: string.Empty;
			string paymentNumber = (paymentRow["PAYMENTNUMBER"] != DBNull.Value)
										? paymentRow["PAYMENTNUMBER"].ToString()
										: string.Empty;
			if (paymentAmount == _lastDupePaymentAmount && typeCode == _lastDupeTypeCode && paymentNumber == _lastDupePaymentNumber)
			{
				return DialogResult.None;
			}

			if (fields.Amount == paymentAmount && fields.Number == paymentNumber && fields.TypeCode == typeCode)
			{
				_lastDupePaymentAmount = paymentAmount;
				_lastDupePaymentNumber = paymentNumber;
				_lastDupeTypeCode = typeCode;

				return MessageBoxHelper.ShowInformation(string.Format(DUPLICATE_PAYMENT_WARNING, paymentID), _saving ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK);
			}

			return DialogResult.None;
		}
		#endregion

		#region clear/add buttons
		/// <summary>
		/// Moves to the next service line and puts focus in the EOB plugin for entry.
		/// </summary>
		private void Detail_NextLine(object sender, EventArgs e)
		{
			_paymentNavigationPlugin.NextLine();
			_paymentEOBPlugin.SetFocusToControl();
		}

		private void Detail_AddEncounter(object sender, EventArgs e)
		{
			_paymentNavigationPlugin.SetPatientSearchMode(PatientSearchMode.AddEncounter);
		}

		private void Detail_AddPatient(object sender, EventArgs e)
		{
			_paymentNavigationPlugin.SetPatientSearchMode(PatientSearchMode.AddPatient);
		}

		/// <summary>
		/// ERA payments cannot be cleared; otherwise the clear goes ahead only when the navigation
		/// plugin's ClearData returns true. e.Cancel tells the detail control whether to proceed.
		/// </summary>
		private void Detail_ClearData(object sender, CancelEventArgs e)
		{
			if (_isFromERA)
			{
				MessageBoxHelper.ShowInformation(ERA_PAYMENT_TYPE_MESSAGE);
				e.Cancel = true;
			}
			else
			{
				if (_paymentNavigationPlugin.ClearData())
					e.Cancel = false;
				else
					e.Cancel = true;
			}
		}
		#endregion	// end clear/add buttons
		#region Appointment Ticket
		/// <summary>
		/// Opens the Appointment Selector searching by ticket number with the text in the
		/// appointment field; this task stays blocked until the result handler runs.
		/// </summary>
		private void Detail_ShowAppointmentSelector(object sender, EventArgs e)
		{
			var sc = new SearchCriteria()
			{
				StartRecord = 0,
				MaxRecords = SEARCH_MAX_RECORDS,
				QueryDomain = AppointmentSearchQueryDomain.TicketNumber.ToString(),
				Query = _detail.CurrentAppointment
			};

			var parameters = new GeneralParameters();
			parameters.Add("Practice ID", _practiceID);
			parameters.Add("Search Criteria", sc);
			parameters.Add("AppointmentType", AppointmentType.Patient.ToString());

			var request = new TaskRequest();
			request.TaskName = "Appointment Selector";
			request.RequestMode = RequestMode.Modal;
			request.Parameters = parameters;
			request.ResultHandler = Detail_ShowAppointmentSelectorResult;

			if (OnSwitchTo(request))
			{
				Blocked = true;
				BlockReason = "Please close the Select Appointment window first";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Copies the chosen appointment's ID, start date, recurrence and ticket number onto the
		/// payment and moves focus to the reference number; cancel keeps focus on the appointment
		/// field.
		/// </summary>
		private void Detail_ShowAppointmentSelectorResult(object sender, ResultEventArgs args)
		{
			Blocked = false;

			try
			{
				var data = args.ResultObject as DataRowViewResultObject;

				if (data == null || !data.Success)
				{
					_setFocusTo = FocusedControl.Appointment;
					return;
				}

				DataRow paymentRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
				paymentRow["AppointmentID"] = data.DataRowView["AppointmentID"];
				paymentRow["AppointmentStartDate"] = data.DataRowView["StartDate"];
				paymentRow["Recurrence"] = data.DataRowView["IsRecurring"];
				_detail.CurrentAppointment = data.DataRowView["TicketNumber"].ToString();
				paymentRow.EndEdit();
				_setFocusTo = FocusedControl.ReferenceNumber;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Clearing sets Recurrence to false rather than DBNull, since Detail_ShowAppointmentDetail
		/// casts it to bool.
		/// </summary>
		private void Detail_AppointmentCleared(object sender, EventArgs e)
		{
			DataRow paymentRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			paymentRow["AppointmentID"] = DBNull.Value;
			paymentRow["AppointmentStartDate"] = DBNull.Value;
			paymentRow["Recurrence"] = false;
			_detail.CurrentAppointment = "";
			paymentRow.EndEdit();
		}

		/// <summary>
		/// Does nothing without a linked appointment; the start date is passed as both start and
		/// end, and recurring appointments open with their series.
		/// </summary>
		private void Detail_ShowAppointmentDetail(object sender, EventArgs e)
		{
			DataRow paymentRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			if (paymentRow["AppointmentID"] == DBNull.Value)
				return;

			var parameters = new GeneralParameters();
			parameters.Add("AppointmentID", paymentRow["AppointmentID"]);
			parameters.Add("Editing", true);

			parameters.Add("StartDate", paymentRow["AppointmentStartDate"]);
			parameters.Add("EndDate", paymentRow["AppointmentStartDate"]);
			parameters.Add("Recurring", paymentRow["Recurrence"]);

			if ((bool)paymentRow["Recurrence"])
				parameters.Add("RecurrenceSeriesOpened", true);

			var request = new TaskRequest("Appointment Details");
			request.RequestMode = RequestMode.Details;
			request.Parameters = parameters;

			OnSwitchTo(request);
		}
		#endregion

		#region Select Tab Page
		/// <summary>
		/// Picks the help topic from the visible tab title; Apply depends on the payer type,
		/// General and ERA Errors on edit or new mode. Other titles keep the current topic.
		/// </summary>
		private void Event_SelectTabPage(object sender, EventArgs e)
		{
			string tabtitle = _detail.GetTabPageTitle();

			switch (tabtitle)
			{
				case "General":
					HelpTopicId = _editing
									? _EditHelpTopicID
									: _NewHelpTopicID;
					break;
				case "Apply":
					switch (_detail.SelectedPaymentType)
					{
						case PayerTypeState.Other:
							this.HelpTopicId = _OtherHelpTopicID;
							break;
						case PayerTypeState.Patient:
							this.HelpTopicId = _PatientHelpTopicID;
							break;
						case PayerTypeState.Insurance:
							this.HelpTopicId = _InsuranceHelpTopicID;
							break;
					}
					break;
				case "Documents":
					this.HelpTopicId = _DocumentsHelpTopicID;
					break;
				case "ERA Errors":
					HelpTopicId = _editing
									? _EditHelpTopicID
									: _NewHelpTopicID;
					break;
				default:
					break;
			}
		}
		#endregion

		#region Duplicate Payment Checking
		private void Detail_PaymentAmountValidated(object sender, EventArgs e)
		{
			CheckForDuplicatePaymentAsync();
		}

		private void Detail_ReferenceNumberValidated(object sender, EventArgs e)
		{
			CheckForDuplicatePaymentAsync();
		}

		/// <summary>
		/// Runs after amount or reference validation and after a payer is chosen, only for new
		/// payments, and only when the fields differ from the last warned triple; any result
		/// arrives through DuplicateDetected.
		/// </summary>
		private void CheckForDuplicatePaymentAsync()
		{
			if (_editing)
				return;

			PaymentDuplicateChecker.PaymentFields fields = GetPaymentFieldsForDupeCheck();
			if (fields.Amount != _lastDupePaymentAmount || fields.Number != _lastDupePaymentNumber || fields.TypeCode != _lastDupeTypeCode)
				_paymentDuplicateChecker.CheckForDuplicateAsync(fields);
		}

		private PaymentDuplicateChecker.PaymentFields GetPaymentFieldsForDupeCheck()
		{
			DataRow row = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			return _paymentDuplicateChecker.GetPaymentFieldsFromRow(row);
		}

		/// <summary>
		/// Synchronous check before saving: the event handler is removed and pending async checks
		/// aborted so one duplicate isn't handled twice, then a found ID above 0 goes to
		/// HandleDuplicate, whose Cancel stops the save. The handler is restored in finally. Edited
		/// payments are not checked.
		/// </summary>
		private DialogResult CheckForDuplicatePaymentOnSave()
		{
			if (_editing)
				return DialogResult.None;

			//Don't let the events fire their chedk again.
			_paymentDuplicateChecker.DuplicateDetected -= PaymentDuplicateChecker_DuplicatePaymentDetected;

			try
			{
				var fields = GetPaymentFieldsForDupeCheck();

				//Don't let them fire and handle the duplicate twice.
				_paymentDuplicateChecker.AbortPendingItems();

				_paymentDuplicateChecker.CheckForDuplicate(fields);

				int duplicateID = _paymentDuplicateChecker.CheckForDuplicate(fields);

				if (duplicateID > 0)
				{
					return HandleDuplicate(duplicateID, fields);
				}
			}
			finally
			{
				_paymentDuplicateChecker.DuplicateDetected += PaymentDuplicateChecker_DuplicatePaymentDetected;
			}

			return DialogResult.None;
		}
		#endregion

		#region GetData
		/// <summary>
		/// Locks the posting date of a loaded payment dated on or before the closing date: a
		/// closing date of 3/31 locks 3/31 and earlier and leaves 4/1 editable. An absent table or
		/// empty table leaves the flag as it is.
		/// </summary>
		private void CheckPaymentPostingDateEditable(DataSet data)
		{
			if (!data.Tables.Contains(PAYMENT_TABLE))
				return;

			if (data.Tables[PAYMENT_TABLE].Rows.Count < 1)
				return;

			DateTime paymentPostingDate = (DateTime)data.Tables[PAYMENT_TABLE].Rows[0]["PostingDate"];

			if (_closingDate.isSet && (paymentPostingDate.Date <= _closingDate.Date))
				_paymentPostingDateEditable = false;
			else
				_paymentPostingDateEditable = true;
		}

		/// <summary>
		/// Merges lookup tables into one DataSet without constraint checks; a failed call leaves
		/// its table out, and an exception is reported and returns what was gathered so far.
		/// Categories for record type 1 get a nullable key and a "None" row with ListOrder 0, so
		/// sorting by ListOrder puts None ahead of the server rows, which default to 1.
		/// </summary>
		private DataSet GetGeneralData()
		{
			DataSet retVal = new DataSet();
			retVal.EnforceConstraints = false;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();

				// retrieve the payment method codes
				var response = broker.GetPaymentMethodCodes();
				if (response.Success)
					retVal.Merge(response.Data);

				// retrieve the Payer Type codes
				response = broker.GetPayerTypeCodes();
				if (response.Success)
					retVal.Merge(response.Data);

				// retrieve the Adjustment Reason Codes
				response = broker.GetAdjustmentReasons();
				if (response.Success)
					retVal.Merge(response.Data.Tables["ADJUSTMENTREASONS"]);

				// Payments CategoryID
				response = broker.GetCategoriesByRecordTypeID(_practiceID, 1);
				if (response.Success)
				{
					DataSet ds = response.Data.Copy();
					retVal.Merge(ds.Tables[CATEGORY_TABLE]);

					DataTable tbl = retVal.Tables[CATEGORY_TABLE];

					// Make the 'Key' nullable, so the 'None' option can be used.
					tbl.Columns["CategoryID"].AllowDBNull = true;
					tbl.Columns["CategoryID"].ReadOnly = false;

					// Add the 'ListOrder' column
					DataColumn col = new DataColumn("ListOrder", typeof(int));
					col.DefaultValue = 1;
					tbl.Columns.Add(col);

					// Add the 'None' option to the data
					DataRow row = tbl.NewRow();
					row["CategoryID"] = DBNull.Value;
					row["Name"] = "None";
					row["Description"] = "None";
					row["ListOrder"] = 0;
					tbl.Rows.InsertAt(row, 0);

					// Sort the data based on 'ListOrder'
					tbl.DefaultView.Sort = "ListOrder ASC";
				}

				ISharedGeneralBroker sharedGeneralBroker;
				sharedGeneralBroker = BrokerFactory.GetSharedGeneralBroker();

				// retrieve the clearinghouse codes
				response = sharedGeneralBroker.GetClearinghouses(EncountersArea.WorkersCompFeatureEnabled);
				if (response.Success)
					retVal.Merge(response.Data.Tables[CLEARINGHOUSES_TABLE]);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

			return retVal;
		}

		/// <summary>
		/// False without the PaymentsViewECheck permission; otherwise the practice's
		/// MerchantAccountEnabled value from the first row of the first returned table.
		/// </summary>
		private bool MerchantAccountEnabled()
		{
			if (!SystemSettingsController.HasPermission(SecurityPermission.PaymentsViewECheck))
				return false;

			IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
			var response = broker.GetMerchantAccountEnabled(_practiceID);

			return response.Success 
				&& response.Data != null 
				&& response.Data.Tables.Count > 0
				&& (bool)response.Data.Tables[0].Rows[0]["MerchantAccountEnabled"];
		}

		/// <summary>
		/// Builds a blank payment DataSet from the broker with one new row. Returns null when the
		/// broker call fails; an exception is reported and whatever DataSet was built is returned.
		/// </summary>
		private DataSet CreatePaymentData()
		{
			DataSet retVal = null;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
				var response = broker.CreatePaymentDetail();

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}

				retVal = response.BlankData;

				// Allow the controls to set them
				retVal.Tables[PAYMENT_TABLE].Columns["BatchID"].ReadOnly = false;
				retVal.Tables[PAYMENT_TABLE].Columns["RefundsTotalAmount"].ReadOnly = false;
				retVal.Tables[PAYMENT_TABLE].Columns["RefundsCount"].ReadOnly = false;
				retVal.Tables[PAYMENT_TABLE].Columns["CapitatedTotalAmount"].ReadOnly = false;
				retVal.Tables[PAYMENT_TABLE].Columns["CapitatedCount"].ReadOnly = false;

				DataHelper.SetNotNullableDefaults(retVal.Tables[PAYMENT_TABLE]);

				DataRow row = retVal.Tables[PAYMENT_TABLE].NewRow();
				// The new row's PaymentID comes from the blank table's column defaults; the
				// PaymentID setter also passes it on to the transaction plugin once that exists.
				PaymentID = (int)row["PaymentID"];
				row["PracticeID"] = _practiceID;
				row["PayerTypeCode"] = "I"; // Insurance
				row["PaymentMethodCode"] = "K"; // Check
				row["AppliedPaymentAmount"] = 0m;
				row["CapitatedTotalAmount"] = 0m;
				row["RefundsTotalAmount"] = 0m;
				row["EOBEditable"] = true;
				row.EndEdit();

				retVal.Tables[PAYMENT_TABLE].Rows.Add(row);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

			return retVal;
		}

		/// <summary>
		/// Starts from a blank payment and, if the appointment summary finds the appointment by
		/// ticket number on its day, makes it a patient payment for that patient; the appointment
		/// ID is used as the ticket-number query. The posting date is the appointment's day, moved
		/// to the closing date when the closing date is on or after the start: a closing date of
		/// 3/31 and an appointment on 3/15 give 3/31. A failed or empty lookup leaves the blank
		/// payment.
		/// </summary>
		private DataSet CreatePaymentDataFromAppointment(int appointmentID, DateTime appointmentStartDT)
		{
			DataSet retVal = CreatePaymentData();
			Cursor origCursor = System.Windows.Forms.Cursor.Current;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				DataRow paymentRow = retVal.Tables[PAYMENT_TABLE].Rows[0];

				IAppointmentBroker broker = BrokerFactory.GetAppointmentBroker();
				SearchCriteria sc = new SearchCriteria();
				sc.Query = appointmentID.ToString();
				sc.QueryDomain = AppointmentSearchQueryDomain.TicketNumber.ToString();
				sc.StartRecord = 0;
				sc.MaxRecords = 1;

				// The search window runs from midnight of the start date to 23 hours after the
				// given start time.
				var response = broker.GetAppointmentSummary(
											  _practiceID
											, appointmentStartDT.Date
											, appointmentStartDT.AddHours(23)
											, sc
											, "Patient");

				DataTable tblApp = null;

				if (response.Success)
					tblApp = response.Data.Tables["APPOINTMENT"];

				if ((tblApp != null) && (tblApp.Rows.Count > 0))
				{
					DataRow appRow = tblApp.Rows[0];
					// FullName is an expression column, so it is available on the row fetched just
					// before it was added.
					DataHelper.AddExpressionColumn(tblApp, "FullName", typeof(string), DataHelper.PrefixedNameExpression("Patient"));
					paymentRow["PayerTypeCode"] = "P";
					paymentRow["PaymentTypeID"] = Convert.ToInt32(PaymentType.Patient);
					paymentRow["PatientPayerID"] = appRow["PatientID"];
					paymentRow["PatientPayerName"] = appRow["FullName"];
					paymentRow["TicketNumber"] = _detail.CurrentAppointment = appRow["TicketNumber"].ToString();
					paymentRow["AppointmentID"] = appRow["appointmentID"];
					paymentRow["AppointmentStartDate"] = appRow["StartDate"];
					paymentRow["Recurrence"] = appRow["IsRecurring"];

					paymentRow["PostingDate"] = ((DateTime)appRow["StartDate"]).Date;
					if (_closingDate.isSet && (_closingDate.Date >= (DateTime)appRow["StartDate"]))
						paymentRow["PostingDate"] = _closingDate.Date.Date;

					paymentRow.EndEdit();
				}
			}
			finally
			{
				// The cursor found on entry is restored, not the default one.
				Cursor.Current = origCursor;
			}

			return retVal;
		}

		/// <summary>
		/// Loads an existing payment, then shows any ERA errors and decides whether its posting
		/// date stays editable. Returns null on a failed response.
		/// </summary>
		private DataSet GetPaymentDataByPaymentID(int paymentID)
		{
			DataSet retVal = null;

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
				var response = broker.GetPaymentDetail(paymentID);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}

				retVal = response.Data;
				ProcessERAErrors(response.Data);
				CheckPaymentPostingDateEditable(retVal);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			
			return retVal;
		}
		
		/// <summary>
		/// Starts from a blank payment, so PaymentID is set, then lets ERAParserPaymentHelper fill
		/// it from the clearinghouse response using the adjustment reasons of the general data,
		/// which LoadData loads first. Returns null on a failed response.
		/// </summary>
		private DataSet GetPaymentDataByERA(int clearinghouseResponseID)
		{
			DataSet retVal = CreatePaymentData();

			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
				var response = broker.GetPaymentDetailFromERA(clearinghouseResponseID);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}

                ERAParserPaymentHelper helper = new ERAParserPaymentHelper(
						_practiceID, PaymentID, 
						_generalDataSet.Tables["ADJUSTMENTREASONS"]);

				helper.ProcessERAData(response.Data, retVal);
				ProcessERAErrors(response.Data);
				CheckPaymentPostingDateEditable(retVal);
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

			return retVal;
		}

		/// <summary>
		/// Loads the ERAErrors XML of the first payment row into the detail control and shows the
		/// errors view; XmlResolver is null so no external resources are resolved while parsing.
		/// DBNull shows nothing.
		/// </summary>
		private void ProcessERAErrors(DataSet data)
		{
			if (DBNull.Value != data.Tables["Payment"].Rows[0]["ERAErrors"])
			{
				var XML = new XmlDocument();
				XML.XmlResolver = null;

				XML.LoadXml(Convert.ToString(data.Tables["Payment"].Rows[0]["ERAErrors"]));
				_detail.ErrorData = XML;
				_detail.ShowErrors = true;
			}
		}

		/// <summary>
		/// Reinitializes the rule log, clears the broker's cached adjustments when it is a caching
		/// proxy, fetches the "InsurancePaymentProcessing" rule set and schema, and compiles them.
		/// Only a successful compile sets the EOB plugin's RuleSet; an exception is reported and
		/// leaves it unset.
		/// </summary>
		private void LoadBusinessRules()
		{
			try
			{
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();

				// reinitialize logs instance, because could be showing outdated stuff to the user
				RuleLog.ReinitializeInstance();

				// allow showing rules log
				if (DisplayBusinessRulesLog)
					RuleLog.ToggleWindow();

				if (broker is ICacheProxy)
					((ICacheProxy)broker).ClearCache("GetAdjustments");

				var response = broker.GetClientBusinessRuleSet("InsurancePaymentProcessing");

				string ruleSet = response.Data.Tables[0].Rows[0]["RuleSet"].ToString();
				string validatingSchema = response.Data.Tables[0].Rows[0]["ValidatingSchema"].ToString();

				RuleCompiler compiler = new RuleCompiler(ruleSet, validatingSchema);
				compiler.RegisterDataLoaderProvider(new DatabaseSchemeDataProvider());
                
				if (compiler.Compile())
				{
					_paymentEOBPlugin.RuleSet = new RuleCompilationResults(compiler.CompiledAssembly, compiler.RuleDocument);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Loads lookup data and the merchant-account flag, then the payment: by ID when editing,
		/// otherwise from an ERA, an appointment or blank. New payments can take PostingDate,
		/// PaymentTypeID and BatchID from the parameters, which RelaunchPaymentTask passes on. Then
		/// computed columns are added, the unposted view is built and the payment view is bound.
		/// </summary>
		private void LoadData()
		{
			_generalDataSet = GetGeneralData();
			_detail.MerchantAccountEnabled = _merchantAccountEnabled = MerchantAccountEnabled();
			if (_editing)
			{
				_paymentDataSet = GetPaymentDataByPaymentID(PaymentID);
			}
			else
			{
				if (_isFromERA)
				{
					_paymentDataSet = GetPaymentDataByERA(_clearinghouseResponseID);
				}
				else if (_isFromAppointment)
				{
					_paymentDataSet = CreatePaymentDataFromAppointment(_appointmentID, _appointmentStartDT);
				}
				else
					_paymentDataSet = CreatePaymentData();
				if (_taskParameters.ContainsKey("PostingDate"))
				{
					_paymentDataSet.Tables[PAYMENT_TABLE].Rows[0]["PostingDate"] = _taskParameters["PostingDate"];
			}
                if (_taskParameters.ContainsKey("PaymentTypeID"))
                {
                    _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0]["PaymentTypeID"] = _taskParameters["PaymentTypeID"];
                }
                if (_taskParameters.ContainsKey("BatchID"))
                {
                    _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0]["BatchID"] = _taskParameters["BatchID"];
                }
            }

			// Needs the payment DataSet to hold PAYMENT, CLAIMTRANSACTIONS and SERVICELINES
			// tables.
			AppendPaymentDetailDataColumns(_paymentDataSet);
			_unpostedTransactionsDataView = new DataView(_paymentDataSet.Tables[CLAIMTRANSACTION_TABLE], "IsPosted = false", "", DataViewRowState.CurrentRows);
			_paymentBindingSource.DataSource = _paymentDataSet.Tables[PAYMENT_TABLE].DefaultView;

			_payerTypeCodeDataView = _generalDataSet.Tables[PAYER_TYPE_CODE_TABLE].DefaultView;
		}
		
		/// <summary>
		/// Adds total columns not kept on the server. Example: amount 100, applied 40, unposted 10,
		/// refunds 5 and capitated 0 give PaymentAppliedToCharges 50 and TotalUnappliedAmount 100 -
		/// (50 + 5 + 0) = 45.
		/// </summary>
		private void AppendPaymentDetailDataColumns(DataSet paymentDetail)
		{
			DataTable paymentTable = paymentDetail.Tables[PAYMENT_TABLE];

			DataHelper.AddColumn(paymentTable, "UnpostedAppliedPaymentAmount", typeof(decimal));
			DataHelper.AddColumn(paymentTable, "UnpostedAdjustmentAmount", typeof(decimal));
			DataHelper.AddColumn(paymentTable, "PaymentAppliedToCharges", typeof(decimal));
			DataHelper.AddColumn(paymentTable, "PaymentRelatedAdjustments", typeof(decimal));
			DataHelper.AddColumn(paymentTable, "TotalUnappliedAmount", typeof(decimal));

			paymentTable.Columns["PaymentAppliedToCharges"].Expression = "AppliedPaymentAmount + UnpostedAppliedPaymentAmount";
			paymentTable.Columns["PaymentRelatedAdjustments"].Expression = "AdjustmentsTotalAmount + UnpostedAdjustmentAmount";
			paymentTable.Columns["TotalUnappliedAmount"].Expression = "PaymentAmount - (PaymentAppliedToCharges + RefundsTotalAmount + CapitatedTotalAmount)";

			if (paymentTable.Rows.Count > 0)
			{
				DataRow row = paymentTable.Rows[0];
				row["UnpostedAppliedPaymentAmount"] = new decimal(0.00);
				row["UnpostedAdjustmentAmount"] = new decimal(0.00);
				row.EndEdit();
			}

			// Accepting changes keeps the zero starting values from marking the payment row as
			// changed.
			paymentTable.AcceptChanges();

			DataTable paymentSvcLines = paymentDetail.Tables[SERVICELINE_TABLE];
			DataHelper.AddColumn(paymentSvcLines, "PartOfERA", typeof(bool));

			// Every service line loaded at this point is flagged PartOfERA, whatever its source.
			foreach (DataRow row in paymentSvcLines.Rows)
			{
				row["PartOfERA"] = true;
			}
			paymentSvcLines.AcceptChanges();

		}

		/// <summary>
		/// Builds a GENERALDATA table in the payment DataSet with Code, Description and FieldType
		/// (the source table name) rows from payment methods, categories and the EOB plugin's
		/// contract adjustment reasons; SavePaymentData sends it with the save. Returns when either
		/// DataSet is null.
		/// </summary>
		private void GetPaymentGeneralData(DataSet generalData)
		{
			try
			{
				if (generalData == null || _paymentDataSet == null)
					return;

				_paymentDataSet.Tables.Add(GENERALDATA_TABLE);
				_paymentDataSet.Tables[GENERALDATA_TABLE].Columns.Add("Code");
				_paymentDataSet.Tables[GENERALDATA_TABLE].Columns.Add("Description");
				_paymentDataSet.Tables[GENERALDATA_TABLE].Columns.Add("FieldType");

				if (generalData.Tables[PAYMENT_METHOD_CODES_TABLE] != null)
				{
					foreach (DataRow methodRow in generalData.Tables[PAYMENT_METHOD_CODES_TABLE].Rows)
					{
						DataRow row = _paymentDataSet.Tables[GENERALDATA_TABLE].NewRow();
						row["Code"] = methodRow["Code"];
						row["Description"] = methodRow["Description"];
						row["FieldType"] = PAYMENT_METHOD_CODES_TABLE;
						_paymentDataSet.Tables[GENERALDATA_TABLE].Rows.Add(row);
					}
				}

				if (generalData.Tables[CATEGORY_TABLE] != null)
				{
					foreach (DataRow categoryRow in generalData.Tables[CATEGORY_TABLE].Rows)
					{
						DataRow row = _paymentDataSet.Tables[GENERALDATA_TABLE].NewRow();
						row["Code"] = categoryRow["CategoryID"];
						row["Description"] = categoryRow["Name"];
						row["FieldType"] = CATEGORY_TABLE;
						_paymentDataSet.Tables[GENERALDATA_TABLE].Rows.Add(row);
					}
				}

				if (_paymentEOBPlugin != null && _paymentEOBPlugin._contractAdjustmentReasons != null)
				{
					foreach (DataRow reasonRow in _paymentEOBPlugin._contractAdjustmentReasons.Table.Rows)
					{
						DataRow row = _paymentDataSet.Tables[GENERALDATA_TABLE].NewRow();
						row["Code"] = reasonRow["Code"];
						row["Description"] = reasonRow["Description"];
						row["FieldType"] = ADJUSTMENTCODE_TABLE;
						_paymentDataSet.Tables[GENERALDATA_TABLE].Rows.Add(row);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}
		#endregion

		#region Audit Log
		/// <summary>
		/// Builds the audit page path from customer, practice, audit type 15, PaymentID and the
		/// local standard time zone name, wraps it in an authenticated login URL, and attaches the
		/// plugin only with the AuditView permission. GetAuthUrl is also handed over so the plugin
		/// can get a fresh URL; popups open in the default browser.
		/// </summary>
		private void CreatePaymentLogHTMLPlugin()
		{
			string auditPageUrl = string.Format("/audit/page/{0}/{1}/{2}/{3}?TimeZone={4}",
				SystemSettingsController.CustomerId,
				_practiceID.ToString(),
				PAYMENT_AUDIT_TYPE,
				PaymentID,
				TimeZone.CurrentTimeZone.StandardName);

			_auditPaymentLog = new LegacyHtml5Plugin(GetAuthUrl(auditPageUrl), GetAuthUrl);
			_auditPaymentLog.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;

			if (SystemSettingsController.HasPermission(SecurityPermission.AuditView))
				AttachPluginControl(_detail.LogPanel, _auditPaymentLog);
		}

		private string GetAuthUrl()
		{
			return GetAuthUrl(null);
		}

		/// <summary>
		/// Looks up the audit service address by name, gets a token from the first cell of the
		/// authentication broker's data and formats it with the redirect into the login URL. A
		/// failed token request is reported and returns null.
		/// </summary>
		private string GetAuthUrl(string redirect)
		{
			string serviceAddress;
			new PublicDirectoryServiceRepository().TryGetServiceAddressByName("K3.Web.Audit", out serviceAddress);
			string loginUrl = serviceAddress + "/login/index?Token={0}&Redirect={1}";

			IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
			var response = broker.GetAuthenticationToken();

			if (!response.Success)
			{
				ExceptionHandler.HandleServiceResponseError(response);
				return null;
			}

			string token = response.Data.Tables[0].Rows[0][0].ToString();
			return string.Format(loginUrl, token, redirect);
		}
		#endregion

		#region Save Methods
		/// <summary>
		/// Merges the tables to save into a new DataSet, so pruning rows and columns leaves the
		/// task's own data intact.
		/// </summary>
		private DataSet GetChangedPaymentData(DataSet originalPaymentData)
		{
			DataSet retVal = new DataSet("PAYMENTDETAIL");
			retVal.EnforceConstraints = false;

			retVal.Merge(originalPaymentData.Tables[PAYMENT_TABLE]);
			retVal.Merge(originalPaymentData.Tables[PATIENT_TABLE]);
			retVal.Merge(originalPaymentData.Tables[ENCOUNTER_TABLE]);
			retVal.Merge(originalPaymentData.Tables[PAYMENTCLAIM_TABLE]);
			retVal.Merge(originalPaymentData.Tables[CLAIMTRANSACTION_TABLE]);
			retVal.Merge(originalPaymentData.Tables["LASTCLAIMTRANSACTIONIDS"]);
			RemoveUnchangedPaymentData(retVal);

			return retVal;
		}

		/// <summary>
		/// Strips what the server need not receive; rows are walked from the end so removals don't
		/// shift indexes still to visit.
		/// </summary>
		private void RemoveUnchangedPaymentData(DataSet data)
		{
			// save payment
			DataTable tblPayment = data.Tables[PAYMENT_TABLE];
			// ERAErrors is dropped only for saved payments, whose PaymentID is above 0.
			if (tblPayment.Rows.Count > 0 && Convert.ToInt32(tblPayment.Rows[0]["PaymentID"]) > 0)
				tblPayment.Columns.Remove("ERAErrors");

			// save payment claim table
			DataTable tblPaymentClaim = data.Tables[PAYMENTCLAIM_TABLE];

			// save claim transaction table
			DataTable tblClaimTransaction = data.Tables[CLAIMTRANSACTION_TABLE];

			DataView dvPaymentClaim = tblPaymentClaim.DefaultView;
			DataView dvClaimTransaction = tblClaimTransaction.DefaultView;

			// remove unchanged claim transaction rows
			for (int i = tblClaimTransaction.Rows.Count - 1; i > -1; i--)
			{
				// A claim transaction is kept when it is in Deleted state or any of IsModified,
				// IsNew and IsDeleted is true; DBNull flags count as false.
				DataRow row = tblClaimTransaction.Rows[i];
				if (row.RowState != DataRowState.Deleted)
					if (row["IsModified"] == DBNull.Value || !Convert.ToBoolean(row["IsModified"]))
						if (row["IsNew"] == DBNull.Value || !Convert.ToBoolean(row["IsNew"]))
							if (row["IsDeleted"] == DBNull.Value || !Convert.ToBoolean(row["IsDeleted"]))
								tblClaimTransaction.Rows.Remove(row);
			}

			//remove transaction type display name
			tblClaimTransaction.Columns.Remove("TransactionTypeDisplayName");

			tblClaimTransaction.Columns.Remove("TransactionDescription");

			// update the isNew values
			foreach (DataRowView drv in dvPaymentClaim)
			{
				// A payment claim not yet saved (negative PaymentClaimID) and not flagged new
				// becomes IsNew when transactions remain for its claim after pruning.
				dvClaimTransaction.RowFilter = string.Format("[ClaimID] = {0}", Convert.ToString(drv["ClaimID"]));
				if (Convert.ToInt32(drv["PaymentClaimID"]) < 0 && !Convert.ToBoolean(drv["IsNew"]))
				{
					drv["IsNew"] = dvClaimTransaction.Count > 0;
					drv.EndEdit();
				}
			}

			// remove unchanged payment claim rows
			tblPaymentClaim.AcceptChanges();
			// Unflagged payment claims are removed; kept ones lose their EOB XML on patient
			// payments.
			for (int i = tblPaymentClaim.Rows.Count - 1; i > -1; i--)
			{
				DataRow row = tblPaymentClaim.Rows[i];
				if (row["IsModified"] == DBNull.Value || !Convert.ToBoolean(row["IsModified"]))
					if (row["IsNew"] == DBNull.Value || !Convert.ToBoolean(row["IsNew"]))
						if (row["IsDeleted"] == DBNull.Value || !Convert.ToBoolean(row["IsDeleted"]))
						{
							tblPaymentClaim.Rows.Remove(row);
							continue;
						}

				if (_detail.SelectedPaymentType == PayerTypeState.Patient)
					row["EOBXml"] = DBNull.Value;
			}

			// remove unchanged added/deleted encounter rows
			DataTable tblEncounter = data.Tables[ENCOUNTER_TABLE];
			DataView dvPatientClaim = new DataView(tblPaymentClaim);
			for (int i = tblEncounter.Rows.Count - 1; i > -1; i--)
			{
				// An encounter both added and deleted in this session is not sent.
				DataRow row = tblEncounter.Rows[i];
				if (Convert.ToBoolean(row["IsNew"]) && Convert.ToBoolean(row["IsDeleted"]))
					tblEncounter.Rows.Remove(row);
			}

			// find the associated patients
			DataTable tblPatient = data.Tables[PATIENT_TABLE];
			// Patients with no flag set are removed, as are those both added and deleted;
			// display-only columns are dropped afterwards.
			for (int i = tblPatient.Rows.Count - 1; i > -1; i--)
			{
				DataRow row = tblPatient.Rows[i];
				if (row["IsModified"] == DBNull.Value || !Convert.ToBoolean(row["IsModified"]))
					if (row["IsNew"] == DBNull.Value || !Convert.ToBoolean(row["IsNew"]))
						if (row["IsDeleted"] == DBNull.Value || !Convert.ToBoolean(row["IsDeleted"]))
						{
							tblPatient.Rows.Remove(row);
							continue;
						}

				// remove unchanged added/deleted patients
				if (Convert.ToBoolean(row["IsNew"]) && Convert.ToBoolean(row["IsDeleted"]))
					tblPatient.Rows.Remove(row);
			}
			tblPatient.Columns.Remove("PatientFullName");
			tblPatient.Columns.Remove("PatientAlertMessage");
		}

		/// <summary>
		/// Saves through the broker and returns false when the duplicate warning is cancelled, the
		/// broker fails or an exception occurs. _saving makes HandleDuplicate offer Cancel. The
		/// changed data is compressed and sent with the compression key XML, the rule log, and
		/// general data plus a reduced service-line table; on success draftModePaymentID gets the
		/// generated ID and paymentID the generated PaymentID.
		/// </summary>
		private bool SavePaymentData(DataSet paymentData, ref int draftModePaymentID, ref int paymentID, byte[] businessRuleLog)
		{
			try
			{
				_saving = true;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				if (CheckForDuplicatePaymentOnSave() == DialogResult.Cancel)
					return false;

				DataSet changedData = GetChangedPaymentData(paymentData);

				// With the Debug.SavePaymentXml setting, the data before and after compression and
				// the key are written to files.
				if (ConfigurationManager.AppSettings["Debug.SavePaymentXml"].ToUpper() == "TRUE")
					changedData.WriteXml("c:\\temp\\paymentdetail.xml");

				DataSetCompressor compressor = new DataSetCompressor();
				compressor.Compress(changedData);
				XmlDocument nodeList = compressor.Key;

				if (ConfigurationManager.AppSettings["Debug.SavePaymentXml"].ToUpper() == "TRUE")
				{
					changedData.WriteXml("c:\\temp\\newpaymentdetail.xml");
					nodeList.Save("c:\\temp\\nodelistdoc.xml");
				}

				using (DataSet generalData = new DataSet())
				{
					if (paymentData.Tables[GENERALDATA_TABLE] != null)
						generalData.Merge(paymentData.Tables[GENERALDATA_TABLE]);

					generalData.Merge(AddServiceLines(paymentData));

					IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
					var response = broker.UpdatePaymentDetailWithLog(changedData, nodeList.OuterXml, businessRuleLog, generalData);

					if (!response.Success)
					{
						ExceptionHandler.HandleServiceResponseError(response);
						return false;
					}

					draftModePaymentID = response.GeneratedID;
					paymentID = response.GeneratedIDs["PaymentID"];
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return false;
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				_saving = false;
			}

			return true;
		}

		/// <summary>
		/// Builds one row of patient, procedure code, encounter and date for each service line;
		/// columns added by name alone are string-typed.
		/// </summary>
		private DataTable AddServiceLines(DataSet originalPaymentData)
		{
			DataTable serviceLines = new DataTable(SERVICELINE_TABLE);
			serviceLines.Columns.Add("PatientId");
			serviceLines.Columns.Add("ProcedureCode");
			serviceLines.Columns.Add("EncounterID");
			serviceLines.Columns.Add("DateOfService");

			if (originalPaymentData.Tables[SERVICELINE_TABLE] != null)
			{
				foreach (DataRow serviceLine in originalPaymentData.Tables[SERVICELINE_TABLE].Rows)
				{
					DataRow row = serviceLines.NewRow();
					row["PatientId"] = serviceLine["PatientId"];
					// Only the part of the procedure code before the first hyphen is sent. A code
					// without a hyphen is sent whole.
					string procedureCode = serviceLine["ProcedureCode"].ToString();
					int hyphenIndex = procedureCode.IndexOf("-");
					// E.g. "ABC-1" is sent as "ABC".
					row["ProcedureCode"] = hyphenIndex >= 0 ? procedureCode.Substring(0, hyphenIndex) : procedureCode;
					row["EncounterID"] = serviceLine["EncounterID"];
					row["DateOfService"] = serviceLine["DateOfService"];
					serviceLines.Rows.Add(row);
				}
			}

			return serviceLines;
		}

		/// <summary>
		/// Saves first with the amount checks skipped, then turns this task into edit mode for the
		/// saved ID and opens Payment Authorization modally with the payment ID, patient payer,
		/// amount and a MODE taken from the payment state, eCheck or card present; any other state
		/// adds no MODE. The task stays blocked until PaymentAuthorizationExit runs.
		/// </summary>
		private void Detail_AuthorizePayment(object sender, EventArgs e)
		{
			//save payment
			if (!Save(ref _pa_draftmodepaymentID, ref _pa_paymentID, true))
				return;

			// "reopen" for editing
			_editing = _detail.Editing = true;
			PaymentID = _pa_paymentID;
			UpdateTaskTitle();

			var request = new TaskRequest();
			request.TaskName = "Payment Authorization";
			request.RequestMode = RequestMode.Modal;

			var parameters = new GeneralParameters();
			parameters.Add("PAYMENTID", PaymentID);

			// PatientPayerID is passed as stored, which can be DBNull.
			DataRowView row = _paymentDataSet.Tables[PAYMENT_TABLE].DefaultView[0];
			parameters.Add("PATIENTID", row["PatientPayerID"]);

			if (_detail.PaymentState == PaymentStates.ReadyForECheck)
				parameters.Add("MODE", ChargeModes.ECheck);

			if (_detail.PaymentState == PaymentStates.ReadyForCredit)
				parameters.Add("MODE", ChargeModes.CreditCardPresent);

			decimal amount = Convert.ToDecimal(_paymentDataSet.Tables[PAYMENT_TABLE].Rows[0]["PaymentAmount"]);
			parameters.Add("AMOUNT", amount);

			request.Parameters = parameters;
			request.ResultHandler = PaymentAuthorizationExit;

			if (OnSwitchTo(request))
			{
				Blocked = true;
				BlockReason = "Please close the payment authorization window first";
				BlockTask = request.RunningTask;
			}
		}

	    /// <summary>
	    /// Reopens this task for the saved payment and closes this instance without the closing
	    /// prompt. A Denied result deletes the saved payment and reopens as a new payment with ID
	    /// -1; any other outcome reopens it for editing. The time parameter gives each request
	    /// different parameters.
	    /// </summary>
	    private void PaymentAuthorizationExit(object sender, ResultEventArgs e)
		{
			Blocked = false;

			bool isEditing = true;
			if (null != e.ResultObject && e.ResultObject.Success)
			{
				var result = e.ResultObject as GenericResultObject<PaymentAuthorizationTaskResult>;
				
				if (result.Data.Status == PaymentAuthViewResult.Denied)
				{
					IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
					broker.DeletePayment(_pa_paymentID);
					_pa_paymentID = PaymentID = -1;
					isEditing = false;
				}
			}
			var request = new TaskRequest();

			request.TaskName = TaskName;
			request.RequestMode = RequestMode.Physical;

			var parameters = new GeneralParameters();
			parameters.Add("PaymentID", _pa_paymentID, true);
			parameters.Add("Editing", isEditing);
			parameters.Add("some_hash_mixer", DateTime.Now, true);

			request.Parameters = parameters;

			OnSwitchTo(request);
			ClosingMessage.ShowMessage = false;			
			Close();
		}

		/// <summary>
		/// Collects messages and returns false when any exist. Empty strings stand for
		/// confirmations the user declined: they fail validation but are removed before display, so
		/// a declined prompt alone hides the error panel. skipAmountValidation skips the amount
		/// checks for the authorization flow.
		/// </summary>
		private bool ValidatePaymentData(DataSet data, bool skipAmountValidation)
		{
			var errorMessagesList = new List<string>();

			if (data == null || !data.Tables.Contains(PAYMENT_TABLE) || 1 > data.Tables[PAYMENT_TABLE].Rows.Count)
			{
				ExceptionHandler.HandleNoDataError();
				return false;
			}

			DataRow paymentRow = data.Tables[PAYMENT_TABLE].Rows[0];

			// make sure we have a post date specified
			object paymentPostingDate = paymentRow["PostingDate"];
			// DBNull is not a DateTime, so an unset date gives this message.
			if (paymentPostingDate == null || paymentPostingDate.GetType() != typeof(DateTime))
				errorMessagesList.Add("Please provide a valid post date.");
			else
			{
				// make sure the posting date is not prior to the closing date
				if (_paymentPostingDateEditable && !IsNewPostingDateValid((DateTime)paymentPostingDate))
					errorMessagesList.Add(PostingDateErrorString);

				// Dates after the client's today fail; the next check compares with the server
				// date in SERVERDATE, when the data has that table.
				if (((DateTime)paymentPostingDate).Date > DateTime.Today)
				{
					errorMessagesList.Add(ERROR_POSTING_DATE_GREATER_THAN_TODAY);

				}

				// confirm a posting date that lies in the future compared to the server date
				if (data.Tables.Contains("SERVERDATE")
					&& IsClientPostingDateSetinFuture((DateTime)data.Tables["SERVERDATE"].Rows[0]["CURRENTSERVERDATE"])
					&& MessageBoxHelper.ShowMessage(
						string.Format(POSTING_ERA_FUTURE_DATE_WARNING, Convert.ToDateTime(paymentRow["PostingDate"]).Date)
						, MessageBoxIcon.Warning
						, MessageBoxButtons.YesNo) == DialogResult.No)
					errorMessagesList.Add(string.Empty);
			}

			// make sure we have a payment source type specified
			object payerTypeCode = paymentRow["PayerTypeCode"];
			// Payer checks depend on the code found in the payer type lookup, so a code absent
			// from it checks no payer. Insurance and patient need a positive int ID, Other a
			// non-empty name.
			if (payerTypeCode == null || 0 == Convert.ToString(payerTypeCode).Length)
				errorMessagesList.Add("Please select a payment type.");
			else
			{
				// make sure we have an Insurance or Patient Name
				string code = "";

				DataView dv = new DataView(_generalDataSet.Tables[PAYER_TYPE_CODE_TABLE]);
				dv.RowFilter = string.Format("Code = '{0}'", Convert.ToString(payerTypeCode));

				if (dv.Count > 0)
					code = Convert.ToString(dv[0]["Code"]);

				switch (code)
				{
					case "I":
						object insuranceID = paymentRow["INSURANCEPAYERID"];
						if (null == insuranceID || typeof(int) != insuranceID.GetType() || 0 >= (int)insuranceID)
							errorMessagesList.Add("Please select the insurance plan that sent the payment.");
						break;
					case "P":
						object patientID = paymentRow["PATIENTPAYERID"];
						if (null == patientID || typeof(int) != patientID.GetType() || 0 >= (int)patientID)
							errorMessagesList.Add("Please select a patient who provided the payment.");
						break;
					case "O":
						object otherPayerName = paymentRow["OTHERPAYERNAME"];
						if (otherPayerName == null || typeof (string) != otherPayerName.GetType() ||
						    1 > ((string) otherPayerName).Length)
							errorMessagesList.Add("Please enter a name for the other payer.");
						break;
				}
			}

			//make sure we have a payment method
			object paymentMethodCode = paymentRow["PaymentMethodCode"];
			// Must be a non-empty string; DBNull fails.
			if (paymentMethodCode == null || paymentMethodCode.GetType() != typeof(string) ||
			    1 > ((string) paymentMethodCode).Length)
				errorMessagesList.Add("Please select a payment method.");

			// A zero or unset amount asks for confirmation, a negative one fails and focuses the
			// amount, and a new payment with nothing applied to charges asks whether to save it
			// unapplied.
			if (!skipAmountValidation)
			{
				// make sure we have a non-zero payment amount
				object pa = paymentRow["PaymentAmount"];
				if (pa == null || typeof (decimal) != pa.GetType() || new decimal(0.00) == (decimal) pa)
				{
					if (MessageBoxHelper.ShowMessage("Are you sure you want to post a payment with a $0.00 amount?", MessageBoxIcon.Question, MessageBoxButtons.YesNo) !=
					    DialogResult.Yes)
						errorMessagesList.Add(string.Empty);
				}
				else if ((decimal)pa < 0)
				{
					errorMessagesList.Add("Sorry, payment amount cannot be less than $0.00.");
					_detail.SetFocusToControl(FocusedControl.PaymentAmount);
				}
				// checks for zero applied payment  only on payments created in New Payment Mode
				else if (!_editing)
				{
					object appliedAmount = paymentRow["PaymentAppliedToCharges"];
					if (appliedAmount == null || appliedAmount.GetType() != typeof(decimal) ||
					    new decimal(0.00) == (decimal) appliedAmount)
					{
						if (MessageBoxHelper.ShowMessage(PROMP_SAVE_NO_SERVICE_LINES, MessageBoxIcon.Warning,
						                                 MessageBoxButtons.YesNo) == DialogResult.No)
							errorMessagesList.Add(string.Empty);
					}
				}
            }

			if (errorMessagesList.Count > 0)
			{
				errorMessagesList.RemoveAll(s => string.IsNullOrEmpty(s));
				DisplayErrors(errorMessagesList);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Feeds the transaction plugin with the claim chosen in the EOB plugin. Unapplied here
		/// also subtracts unposted applied amounts: 100 paid, 40 posted and 10 unposted give 50.
		/// The payment amount is the claim's TotalPayment only when exactly one service line has
		/// the ClaimID.
		/// </summary>
		private void PaymentEOBPlugin_ClaimTransactionsUpdated(object sender, ClaimTransactionsUpdatedEventArgs e)
		{
			var row = _paymentBindingSource.Current as DataRowView;

			_paymentTransactionPlugin.ClosingDate = _closingDate;
            
			// Calculate the unposted amount while calculating balance information
			_paymentTransactionPlugin.UnappliedPaymentAmount = Convert.ToDecimal(row["PAYMENTAMOUNT"]) - Convert.ToDecimal(row["AppliedPaymentAmount"]) - Convert.ToDecimal(row["UnpostedAppliedPaymentAmount"]);
			_paymentTransactionPlugin.ClaimID = e.ClaimID;
			_paymentTransactionPlugin.EncounterID = e.EncounterID;
			_paymentTransactionPlugin.ClaimTransactionsDataSource = e.ClaimTransactions;
			_paymentTransactionPlugin.ClaimPayers = e.Payers;
			_paymentTransactionPlugin.ClaimMessage = e.ErrorMessage;

			DataRow[] rows = _paymentDataSet.Tables[SERVICELINE_TABLE].Select(string.Format("ClaimID = {0}", e.ClaimID));

			if (rows.Length == 1)
				_paymentTransactionPlugin.PaymentAmount = (rows[0]["TotalPayment"] != DBNull.Value) ? Convert.ToDecimal(rows[0]["TotalPayment"]) : new decimal(0.00);
			else
				_paymentTransactionPlugin.PaymentAmount = new decimal(0.00);
            
			_paymentTransactionPlugin.Refresh();
		}
		#endregion

		#region Supporting Methods
		/// <summary>
		/// Date part of the current payment row's PostingDate, time dropped.
		/// </summary>
		private DateTime GetPaymentPostingDate()
		{
			var row = _paymentBindingSource.Current as DataRowView;
			return Convert.ToDateTime(row["PostingDate"]).Date;
		}

		#region Search Methods
		/// <summary>
		/// Finds encounters in PaymentEOB status with GetEncounterSearchCriteria; since at most 2
		/// rows come back, a count of exactly one means a unique match. isPayable is set only when
		/// found; exceptions are reported and -1 is returned.
		/// </summary>
		private int SearchEncounters(ref bool encounterFound, ref bool isPayable)
		{
			int encounterID = -1;
			encounterFound = false;

			try
			{
				IEncounterBroker broker = BrokerFactory.GetEncounterBroker();

				var response = broker.GetEncounterSummary(_practiceID, EncounterStatus.PaymentEOB, GetEncounterSearchCriteria(_paymentNavigationPlugin.SearchText), EncounterSearchQueryDomain.EncounterID.ToString(), "ASC");

				if (response.Success)
				{
					DataView dv = response.Data.Tables[ENCOUNTER_TABLE].DefaultView;

					if (dv.Count == 1)
					{
						encounterFound = true;
						encounterID = Convert.ToInt32(dv[0]["EncounterID"]);
						isPayable = Convert.ToString(dv[0]["Status"]).ToUpper() != "UNPAYABLE";
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}

			return encounterID;
		}

		/// <summary>
		/// Same rule for patients, returning -1 unless exactly one matches.
		/// </summary>
		private int SearchPatients(ref bool patientFound)
		{
			int patientID = -1;
			patientFound = false;

			try
			{
				IPatientBroker broker = BrokerFactory.GetPatientBroker();

				var response = broker.GetPatientSummary(_practiceID, GetPatientSearchCriteria(_paymentNavigationPlugin.SearchText));

				if (response.Success)
				{
					DataView dv = response.Data.Tables[PATIENT_TABLE].DefaultView;

					if (dv.Count == 1)
					{
						patientFound = true;
						patientID = Convert.ToInt32(dv[0]["PatientID"]);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}

			return patientID;
		}

		/// <summary>
		/// Numeric text searches an exact encounter ID, other text a patient name: "1042" looks for
		/// encounter 1042. MaxRecords 2 is enough to tell one match from several; callers that open
		/// a selector raise it.
		/// </summary>
		private SearchCriteria GetEncounterSearchCriteria(string searchText)
		{
			var sc = new SearchCriteria();
			sc.MaxRecords = 2;
			sc.Query = searchText;

			if (ConversionUtil.IsValidInteger(sc.Query))
			{
				sc.QueryDomain = EncounterSearchQueryDomain.EncounterID.ToString();
				sc.ExactMatch = true;
			}
			else
				sc.QueryDomain = EncounterSearchQueryDomain.PatientName.ToString();

			sc.StartRecord = 0;

			return sc;
		}

		/// <summary>
		/// Numeric text searches the patient ID exactly, other text the patient name.
		/// </summary>
		private SearchCriteria GetPatientSearchCriteria(string searchText)
		{
			var sc = new SearchCriteria();
			sc.MaxRecords = 2;
			sc.Query = searchText;

			if (ConversionUtil.IsValidInteger(sc.Query))
			{
				sc.QueryDomain = PatientSearchQueryDomain.PatientID.ToString();
				sc.ExactMatch = true;
			}
			else
				sc.QueryDomain = PatientSearchQueryDomain.PatientName.ToString();

			sc.StartRecord = 0;
			return sc;
		}
		#endregion

		#region Set Result methods
		/// <summary>
		/// A positive draft-mode ID from the server reopens that payment for editing before this
		/// window closes; the closing prompt is turned off because the data is saved.
		/// </summary>
		private void Detail_Save(object sender, EventArgs e)
		{
			var draftModePaymentId = -1;
			var paymentId = -1;

			if (!Save(ref draftModePaymentId, ref paymentId, false))
			{
				return;
			}

			if (draftModePaymentId > 0)
			{
				RelaunchPaymentTask(draftModePaymentId);
			}

			ClosingMessage.ShowMessage = false;
			Close();
		}

		/// <summary>
		/// Commits pending edits in the binding source and the EOB plugin first, taking the
		/// business rule log from the EOB plugin. A locked closed-period payment with changes asks
		/// for confirmation. After validation and save, _result is set and a usage event with the
		/// payer type description is recorded.
		/// </summary>
		private bool Save(ref int draftModePaymentId, ref int paymentId, bool skipAmountValidation)
		{
			// Save any pending unsaved edits in the EOB
			byte[] businessRuleLogArray = null;
			_paymentBindingSource.EndEdit();
			businessRuleLogArray = _paymentEOBPlugin.AcceptChanges();

			// VALIDATION SECTION BEGIN
			// make sure we want to modify this data
			if (!_paymentPostingDateEditable
				&& ClosingMessage.IsDirty
				&& (MessageBoxHelper.ShowInformation(PROMPT_UPDATE_CLOSED_DATA, MessageBoxButtons.YesNo) == DialogResult.No))
			{
				return false;
			}

			// validate payment portion
			if (!ValidatePaymentData(_paymentDataSet, skipAmountValidation))
				return false;

			// VALIDATION SECTION END

			// SAVE SECTION BEGIN
			if (!SavePaymentData(_paymentDataSet, ref draftModePaymentId, ref paymentId, businessRuleLogArray))
				return false;

			// SAVE SECTION END

			// Signal the opener that the changes were saved.
			_result = true;

			//Track amplitude event
			Dictionary<string, object> eventProperties = new Dictionary<string, object>();
			string paymentType = "";

			// get payment type from payer type code
			DataRow row = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];

			// The description comes from the payer type lookup; a code not found sends an empty
			// string.
			DataView dv = new DataView(_generalDataSet.Tables[PAYER_TYPE_CODE_TABLE]);
			dv.RowFilter = string.Format("Code = '{0}'", Convert.ToString(row["PayerTypeCode"]));

			if (dv.Count > 0)
				paymentType = Convert.ToString(dv[0]["Description"]);
			// add payment type to amplitude event
			eventProperties.Add("PayerType", paymentType);

			AmplitudeClient.Track(_practiceID, new AmplitudeEvent{ EventType = "Billing:Post Payment", EventProperties = eventProperties });

			return true;
		}

		/// <summary>
		/// Always relaunches: in edit mode for a draft-mode payment, otherwise as a fresh payment
		/// carrying over posting date, payment type and batch.
		/// </summary>
		private void Detail_SaveAndNew(object sender, EventArgs e)
		{
			var draftModePaymentId = -1;
			var paymentId = -1;
			if (!Save(ref draftModePaymentId, ref paymentId, false))
			{
				return;
			}

			RelaunchPaymentTask(draftModePaymentId);
			ClosingMessage.ShowMessage = false;
			Close();
		}

		/// <summary>
		/// A draft-mode result is reopened instead of printed; otherwise the receipt for the saved
		/// payment ID prints directly.
		/// </summary>
		private void Detail_SaveAndPrintReceipt(object sender, EventArgs e)
		{
			var draftModePaymentId = -1;
			var paymentId = -1;
			if (!Save(ref draftModePaymentId, ref paymentId, false))
			{
				return;
			}

			if (draftModePaymentId > 0)
			{
				RelaunchPaymentTask(draftModePaymentId);
			}
			else
			{
				var directPrint = new PaymentReceiptDirectPrint(_practiceID, paymentId, "Payment Receipt", 56);
				directPrint.Print();
			}

			ClosingMessage.ShowMessage = false;
			Close();
		}

		/// <summary>
		/// A draft ID above 0 reopens that payment for editing, with the current time making the
		/// parameters differ from earlier requests. Otherwise a new payment opens with the next
		/// negative _uniqueID and whichever of posting date, payment type and batch are not null.
		/// </summary>
		private void RelaunchPaymentTask(int draftModePaymentID)
		{
			var request = new TaskRequest();

			request.TaskName = TaskName;
			request.RequestMode = RequestMode.Physical;

			var parameters = new GeneralParameters();
			if (draftModePaymentID > 0)
			{
				parameters.Add("PaymentID", draftModePaymentID, true);
				parameters.Add("Editing", true);
				parameters.Add("some_hash_mixer", DateTime.Now, true);
			}
			else
			{
				parameters.Add("PaymentID", _uniqueID, true);
				parameters.Add("Editing", false);

				if (!_paymentDataSet.Tables[PAYMENT_TABLE].Rows[0].IsNull("PostingDate"))
				{
					parameters.Add("PostingDate",
					               _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0]["PostingDate"]);
				}
				if (!_paymentDataSet.Tables[PAYMENT_TABLE].Rows[0].IsNull("PaymentTypeID"))
				{
					parameters.Add("PaymentTypeID",
					               _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0]["PaymentTypeID"]);
				}
				if (!_paymentDataSet.Tables[PAYMENT_TABLE].Rows[0].IsNull("BatchID"))
				{
					parameters.Add("BatchID",
					               _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0]["BatchID"]);
				}

				_uniqueID--;
			}

			request.Parameters = parameters;

			OnSwitchTo(request);    
		}

		/// <summary>
		/// ClosingMessage.ShowMessage stays true here, unlike the save paths.
		/// </summary>
		private void Detail_Cancel(object sender, EventArgs e)
		{
			_result = false;
			Close();
		}
		#endregion

		#region Select Payer Methods
		/// <summary>
		/// Text typed in the payer box searches plan names; empty text opens the selector with this
		/// task's name and PaymentID. This task is blocked until the result handler runs.
		/// </summary>
		private void Detail_ShowInsurancePlanSelector(object sender, EventArgs<string> e)
		{
			var request = new TaskRequest("Insurance Plan Selector");
			request.RequestMode = RequestMode.Details;
			request.ResultHandler = Detail_ShowInsurancePlanSelector_Result;

			if (!(string.IsNullOrEmpty(e.Data)))
			{
				var sc = new SearchCriteria()
					{
						Query = e.Data,
						QueryDomain = InsurancePlanSearchQueryDomain.PlanName.ToString()
					};

				request.Parameters = (new GeneralParameters("SearchCriteria", sc, false));
			}
			else
				request.Parameters = new SelectorParameters(TaskName, PaymentID);

			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please finish selecting an Insurance Plan";
				BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Cancel sends focus back to the payer button; a chosen plan is loaded through
		/// LoadInsurancePlanDetails.
		/// </summary>
		private void Detail_ShowInsurancePlanSelector_Result(object sender, ResultEventArgs args)
		{
			Blocked = false;

			var result = args.ResultObject as DataRowViewResultObject;

			if (result == null || !result.Success)
			{
				_setFocusTo = FocusedControl.SelectPayerButton;
				return;
			}

			DataRowView row = result.DataRowView;
			LoadInsurancePlanDetails(row);
		}

		/// <summary>
		/// Typed text searches all patient fields; empty text opens the plain selector.
		/// </summary>
		private void Detail_ShowPatientSelector(object sender, EventArgs<string> e)
		{
			var request = new TaskRequest("Patient Selector");
			request.ResultHandler = Detail_ShowPatientSelector_Result;
			request.RequestMode = RequestMode.Details;

			if (!(string.IsNullOrEmpty(e.Data))){
				var sc = new SearchCriteria()
				{
					Query = e.Data,
					QueryDomain = PatientSearchQueryDomain.All.ToString()
				};

				request.Parameters = (new GeneralParameters("SearchCriteria", sc, false));
			}
			else
				request.Parameters = new SelectorParameters(TaskName, PaymentID);

			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please finish selecting a Patient";
				BlockTask = request.RunningTask;
			}
		}

		private void Detail_ShowPatientSelector_Result(object sender, ResultEventArgs args)
		{
			Blocked = false;

			var result = args.ResultObject as DataRowViewResultObject;

			if (result == null || !result.Success)
			{
				_setFocusTo = FocusedControl.SelectPayerButton;
				return;
			}

			DataRowView row = result.DataRowView;

			LoadPatientDetails(row);
		}

		/// <summary>
		/// The ID becomes DBNull and the name "", which validation reports as no patient for
		/// patient payments.
		/// </summary>
		private void Detail_UnselectPatient(object sender, EventArgs e)
		{
			DataRow row = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			row["PatientPayerID"] = DBNull.Value;
			row["PatientPayerName"] = "";
			row.EndEdit();
		}

		private void Detail_UnselectInsurance(object sender, EventArgs e)
		{
			DataRow row = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			row["InsurancePayerID"] = DBNull.Value;
			row["InsurancePayerName"] = "";
			row.EndEdit();
		}

		/// <summary>
		/// Without a selected plan, opens the selector instead; otherwise edits the plan modally
		/// and copies back its ID and possibly changed name.
		/// </summary>
		private void Detail_ShowInsuranceDetails(object sender, EventArgs<string> e)
		{
			DataRow row = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			if (row["InsurancePayerID"] == DBNull.Value)
			{
				Detail_ShowInsurancePlanSelector(this, e);
				return;
			}

			var request = new TaskRequest();
			request.TaskName = "Insurance Plan Detail";
			request.RequestMode = RequestMode.Modal;
			request.Parameters = new SimpleDetailParameters(Convert.ToInt32(row["InsurancePayerID"]), true);
			request.ResultHandler = Detail_ShowInsuranceDetails_Result;
			if (OnSwitchTo(request))
			{
				Blocked = true;
				BlockReason = "Please close the Edit Insurance Plan window before returning to the Receive Payment window";
				BlockTask = request.RunningTask;
			}
		}

		private void Detail_ShowInsuranceDetails_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			var result = e.ResultObject as DataRowViewResultObject;
			if (result == null || !result.Success)
				return;

			DataRow outerRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			DataRowView row = result.DataRowView;

			outerRow["InsurancePayerID"] = (int)row["InsuranceCompanyPlanID"];
			outerRow["InsurancePayerName"] = (string)row["PlanName"];

			outerRow.EndEdit();
		}

		/// <summary>
		/// Without a patient, opens the selector; otherwise opens the patient detail without
		/// blocking this task and queues focus on the reference number.
		/// </summary>
		private void Detail_ShowPatientDetails(object sender, EventArgs<string> e)
		{
			DataRow row = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			if (row["PatientPayerID"] == DBNull.Value)
			{
				Detail_ShowPatientSelector(this, e);
				return;
			}

			var request = new TaskRequest();
			request.TaskName = "Patient Detail";
			request.RequestMode = RequestMode.Details;
			request.Parameters = new SimpleDetailParameters((int)row["PATIENTPAYERID"], true);
			request.ResultHandler = Detail_ShowPatientDetails_Result;

			OnSwitchTo(request);
			_setFocusTo = FocusedControl.ReferenceNumber;
		}

		/// <summary>
		/// Takes ID and Name from the edited patient after EnsureNameAvailable on its view.
		/// </summary>
		private void Detail_ShowPatientDetails_Result(object sender, ResultEventArgs e)
		{
			Blocked = false;
			var result = e.ResultObject as DataRowViewResultObject;
			if (result == null || !result.Success)
				return;

			int patientID;
			string patientName;
			DataHelper.EnsureNameAvailable(result.DataRowView.DataView);
			var row = result.DataRowView;
			patientID = (int)row["PatientID"];
			patientName = (string)row["Name"];

			DataRow outerRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			outerRow["PatientPayerID"] = patientID;
			outerRow["PatientPayerName"] = patientName;
			outerRow.EndEdit();
		}

		/// <summary>
		/// Reconfigures the plugins for the new payer type and focuses the payer selector.
		/// </summary>
		private void Detail_PayerTypeChanged(object sender, EventArgs e)
		{
			UpdatePayerType();
			_detail.SetFocusToControl(FocusedControl.PayerSelector);
		}
		#endregion

		private void Detail_ApplyPayment(object sender, EventArgs e)
		{
			_detail.SelectTabPage(ReceivePaymentControlNew.TabPage.Apply);
			SetInputFocus(FocusedControl.SearchTextbox);
		}

		#region Lookup Events
		/// <summary>
		/// The lookup fills e; only a Success response loads the first matching plan.
		/// </summary>
		private void Detail_InsuranceValidate(object sender, LookupEventArgs e)
		{
			InsuranceLookup.LookupPlan(e, _practiceID);
			if (e.Response == ValidateResponses.Success)
				LoadInsurancePlanDetails(e.DataTable.DefaultView[0]);
		}

		private void Detail_PatientValidate(object sender, LookupEventArgs e)
		{
			PatientLookup.Lookup(e, _practiceID);
			if (e.Response == ValidateResponses.Success)
				LoadPatientDetails(e.DataTable.DefaultView[0]);
		}
		#endregion

		#region Payment Authorization
		/// <summary>
		/// Opens the authorization view only when the payment has a PaymentAuthorizationID.
		/// </summary>
		private void Detail_ShowPaymentAuthorization(object sender, EventArgs e)
		{
			int paymentAuthorizationID;
			DataRow paymentRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			var authId = paymentRow["PaymentAuthorizationID"];

			if (null != authId && authId != DBNull.Value)
			{
				paymentAuthorizationID = Convert.ToInt32(authId);
			}
			else
			{
				return;
			}

			var request = new TaskRequest
				{
					TaskName = "Payment Authorization View",
					RequestMode = RequestMode.Modal,
					Parameters = new SimpleDetailParameters(paymentAuthorizationID, true)
				};

			bool success = OnSwitchTo(request);

			if (success)
			{
				Blocked = true;
				BlockReason = "Please close the View Payment Authorization Screen first";
				BlockTask = request.RunningTask;
			}
		}
		#endregion

		#region Automated message BoxText
		/// <summary>
		/// Joins messages with newlines into the error panel, visible only when the list has items.
		/// </summary>
		private void DisplayErrors(List<string> errorMessagesList)
		{
			string errorList = string.Empty;

			foreach (string msg in errorMessagesList)
			{
				errorList = errorList + msg + "\n";
			}
			_detail.ErrorMessagePanel.Message = errorList;
			_detail.ErrorMessagePanel.Visible = errorMessagesList.Count > 0;
		}
		#endregion

		#endregion

		#region LoadData
		/// <summary>
		/// Sets the patient payer, loads that patient's encounters into the navigation plugin,
		/// queues focus on the appointment field and reruns the duplicate check since the payer
		/// changed.
		/// </summary>
		private void LoadPatientDetails(DataRowView resultRow)
		{
			DataHelper.EnsureNameAvailable(resultRow.DataView);

			var outerRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			outerRow["PatientPayerID"] = (int)resultRow["PatientID"];
			outerRow["PatientPayerName"] = (string)resultRow["DisplayName"];
			outerRow.EndEdit();
            
			_paymentNavigationPlugin.UpdateEncounterServicesDataByPatient((int)resultRow["PatientID"]);
			_setFocusTo = FocusedControl.Appointment;
			CheckForDuplicatePaymentAsync();
		}

		/// <summary>
		/// Also copies the plan's DefaultAdjustmentCode; focus goes to the adjudication date, and
		/// the duplicate check reruns.
		/// </summary>
		private void LoadInsurancePlanDetails(DataRowView resultRow)
		{
			var insuranceID = (int) resultRow["InsuranceCompanyPlanID"];
			var insuranceName = (string) resultRow["PlanName"];

			var paymentRow = _paymentDataSet.Tables[PAYMENT_TABLE].Rows[0];
			paymentRow["InsurancePayerID"] = insuranceID;
			paymentRow["InsurancePayerName"] = insuranceName;
			paymentRow["DefaultAdjustmentCode"] = resultRow["DefaultAdjustmentCode"];
			paymentRow.EndEdit();

			_setFocusTo = FocusedControl.AdjudicationDate;
			CheckForDuplicatePaymentAsync();
		}

		#endregion
	}
}
