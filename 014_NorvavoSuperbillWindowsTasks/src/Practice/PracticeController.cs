/*
 * Takes a desktop session from practice selection to a loaded practice. The constructor registers
 * the task areas that need no practice and reads the user's dashboard type. Most of those areas
 * are registered only for customers that are not locked. StartDefaultTask then fetches the
 * practices the user can see, opens the configured default task and, when exactly one eligible
 * practice exists, calls StartPractice at once. StartPractice runs once per controller: it
 * registers the practice-bound areas, replaces the practice-less clearinghouse and company areas,
 * and publishes static feature flags and SystemSettingsController values that other areas read.
 * OnUpdated reports task changes through PracticeUpdated and raises PracticeStopped once no task
 * is left open.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Messaging;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement;
using Norvavo.Superbill.Windows.Tasks.Admin.Clearinghouse;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes;
using Norvavo.Superbill.Windows.Tasks.Admin.Payers;
using Norvavo.Superbill.Windows.Tasks.Admin.Security;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.Tasks.Practice.Rcm;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings;
using Norvavo.Superbill.Windows.Tasks.Wizards.SetupAndEnrollmentWizard;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using BackgroundWorker = System.ComponentModel.BackgroundWorker;
using DoWorkEventArgs = System.ComponentModel.DoWorkEventArgs;
using RunWorkerCompletedEventArgs = System.ComponentModel.RunWorkerCompletedEventArgs;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task;

namespace Norvavo.Superbill.Windows.Tasks.Practice
{
	/// <summary>
	/// Holds at most one loaded practice; another practice is opened through the new-window
	/// delegate rather than by reloading this controller.
	/// </summary>
	public class PracticeController : GenericSectionController, IStartPractice
	{
		/// <summary>
		/// Raised at the end of StartPractice with the loaded practice ID, after the
		/// SystemSettingsController practice values are set, so handlers can read them.
		/// </summary>
		public event EventHandler<EventArgs<int>> PracticeStarted;
		/// <summary>
		/// Raised from OnUpdated, and can be raised on more than one update.
		/// </summary>
		public event EventHandler PracticeStopped;
		/// <summary>
		/// Raised from OnUpdated on every update.
		/// </summary>
		public event EventHandler<EventArgs<TaskDescription>> PracticeUpdated;

		/// <summary>
		/// Zero until StartPractice sets it; the broker calls that pass it run only after a
		/// practice has been started.
		/// </summary>
		private int _practiceID;
		/// <summary>
		/// Set once in StartPractice and never cleared here; it blocks a second StartPractice and
		/// makes NewPractice open a separate window.
		/// </summary>
		private bool _practiceLoaded;
		private string _username;
		/// <summary>
		/// Set when the summary's first table has exactly one row; nothing here resets it.
		/// </summary>
		private bool _singlePractice;
		/// <summary>
		/// Static, so the home task chosen by the last StartPracticeHomeTask is shared by every
		/// controller in the process; it stays empty until a known dashboard type is seen.
		/// </summary>
		private static string _practiceHomeTaskName = "";
		private ShortcutEntry _practiceOpen;
		private GeneralArea _generalArea;
		/// <summary>
		/// Keeps the practice summary fetched by StartDefaultTask, including the unread-message
		/// column when that feature is on.
		/// </summary>
		private DataSet _practiceSelectionData;
		private PayersArea _payersArea;
		private SecurityArea _securityArea;
		private ReportsV2Area _reportsArea;
		/// <summary>
		/// Read once in the constructor; 0 when the current user could not be fetched.
		/// </summary>
		private int _userDashboardTypeID;
		private SoftwareFeatureController _softwareFeatures;
		private CodesArea _codesArea;
		/// <summary>
		/// Overwritten for each practice in StartDefaultTask, so afterwards it holds the counts of
		/// the last row processed.
		/// </summary>
		private NewMessageCountState _newMessageCountState;
		private string _practiceName;
		private DataView _eligibilitySettings;
		/// <summary>
		/// These static flags are written during StartPractice,
		/// HasLoginUserAccessForPracticeSettings through
		/// LoadEncounterOptionsForEligibilitySettings, and read elsewhere. Most are checked for the
		/// loaded practice, while the referring-taxonomy, orphan DX and automatic claim submission
		/// flags use the customer-wide check with no practice ID.
		/// </summary>
		public static bool isMarketingProductEnabled;
		public static bool AppointmentEncounterPrintOrderFeatureEnabled;
		public static bool ClearinghouseReportsBulkReviewFeatureEnabled;

        /// <summary>
        /// Written only by LoadEncounterOptionsForEligibilitySettings, so it keeps its previous
        /// value when the eligibility-settings feature is off or the settings fetch fails.
        /// </summary>
        public static bool HasLoginUserAccessForPracticeSettings;
	    public static bool EligibilityEnhancementsPracticeSettingsFeatureEnabled;
        public static bool CalendarAppointmentStatusFeatureEnabled;
        public static bool EncounterTimeFormatFeatureEnabled;
        public static bool GuarantorInfoFeatureEnabled;
        public static bool StatementPhoneSettingFeatureEnabled;
        public static bool PlatformUpdateReferringTaxonomyFeatureEnabled;
        public static bool PmOrphanDXCodesFeatureEnabled;
        public static bool PmOrphanDxCodesUIFeatureEnabled;
        public static bool AutomaticClaimSubmissionPracticeUIFeatureEnabled;
        /// <summary>
        /// Called by NewPractice once a practice is loaded, because this controller cannot host a
        /// second practice.
        /// </summary>
        private readonly MethodInvoker _newPracticeWindow;
		

		public SoftwareFeatureController SoftwareFeatures
		{
			get { return _softwareFeatures; }
		}

		public bool PracticeLoaded { get { return _practiceLoaded; } }

		/// <summary>
		/// True only while no practice is loaded and the customer's partner is the one compared
		/// here; the same partner type also skips the checklist lookup in StartPractice.
		/// </summary>
		public bool RelaunchWizardEnabled
		{
			get { return !_practiceLoaded && CustomerSettingsController.PartnerID == (int)PartnerType.RelayHealth; }
		}

		/// <summary>
		/// The two RegisterOrReplaceArea calls place clearinghouse and company areas bound to
		/// NO_PRACTICE_SET, which StartPractice later replaces with versions bound to the chosen
		/// practice.
		/// </summary>
		public PracticeController(XmlElement configuration, string username, ShortcutEntry practiceOpen, MethodInvoker newPracticeWindow) : base(configuration)
		{
			_username = username;
			_practiceOpen = practiceOpen;
			_newPracticeWindow = newPracticeWindow;

			// The general area is registered for every customer, locked or not; StartPractice
			// gives it the practice ID later.
			_generalArea = new GeneralArea(_username, SystemSettingsController.CustomerId, this);
			RegisterTaskArea(_generalArea);

			// Locked customers get only the general area; every other area here is skipped for
			// them.
			if(!CustomerSettingsController.IsLockedCustomer)
			{
				_reportsArea = new ReportsV2Area();
				// false sets up the report shortcuts with no practice; StartPractice calls this
				// again with true after assigning the practice ID.
				_reportsArea.SetupReportShortcuts(false);
				RegisterTaskArea(_reportsArea);

				_payersArea = new PayersArea();
				_payersArea.SetupShortcuts();
				RegisterTaskArea(_payersArea);

				_securityArea = new SecurityArea();
				RegisterTaskArea(_securityArea);

				_codesArea = new CodesArea();
				RegisterTaskArea(_codesArea);

				var companyArea = new CompanyArea(this, BaseTaskController.NO_PRACTICE_SET);
				RegisterOrReplaceArea(companyArea);

				var listsArea = new ListsArea();
				RegisterTaskArea(listsArea);

				var accountManagementArea = new AccountManagementArea();
				RegisterTaskArea(accountManagementArea);

				var setupAndEnrollmentWizardArea = new SetupAndEnrollmentWizardDetailArea(this);
				RegisterTaskArea(setupAndEnrollmentWizardArea);

				var clearinghouseArea = new ClearinghouseArea(BaseTaskController.NO_PRACTICE_SET);
				RegisterOrReplaceArea(clearinghouseArea);
			}

			DataSet currentUserDataSet = GetCurrentUserData();
			// The current user is read from the first row of the first table, so that row must
			// exist. A failed fetch (reported there) returns null and leaves the dashboard type at
			// 0, which names no practice home page.
			DataRow currentUser = currentUserDataSet != null ? currentUserDataSet.Tables[0].Rows[0] : null;
			_userDashboardTypeID = currentUser != null ? Convert.ToInt32(currentUser["DashboardTypeID"]) : 0;
			// The title stays as the selection title until RetrievePracticeDetails replaces it
			// with the practice name.
			SetTitle("Practice Selection");
		}

		public static string PracticeHomeTaskName
		{
			get
			{
				return _practiceHomeTaskName;
			}
		}

		/// <summary>
		/// Returns the broker data on success. An unsuccessful response is turned into an
		/// exception, so it and any broker exception both go through
		/// ExceptionHandler.HandleException, and the caller then gets null.
		/// </summary>
		public static DataSet GetCurrentUserData()
		{
			try
			{
				ISharedGeneralBroker broker = BrokerFactory.GetSharedGeneralBroker();
				QueryServiceResponse result = broker.GetCurrentUser();
				if (result.Success)
					return result.Data;
				throw new ApplicationException("Unable to retrieve information about the current user.");
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			return null;
		}

		public DataSet PracticeSelectionData
		{
			get { return _practiceSelectionData; }
		}

		/// <summary>
		/// Returns early without changing any state when the summary fetch fails; the error has
		/// already been reported by GetPracticeSummaryData.
		/// </summary>
		public void StartDefaultTask(bool newPractice)
		{
			DataSet practiceSummaryData = GetPracticeSummaryData();
			if (practiceSummaryData == null) return;

			// PracticeInfo is filled only while still null, so a later call keeps the first
			// summary's table.
			if (SystemSettingsController.PracticeInfo == null)
			{
				SystemSettingsController.PracticeInfo = practiceSummaryData.Tables[0];
			}

			_practiceSelectionData = practiceSummaryData;
			// With the cross-practice worklist feature on, each practice row gets its unread
			// conversation count, one broker call per practice, before any task is shown.
			if (CustomerSettingsController.IsFeatureEnabled("dark-feature.cross-practice-worklist"))
			{
				_practiceSelectionData.Tables["PRACTICES"].Columns.Add("UNREADMESSAGESCOUNT",typeof(int));
				foreach (DataRow practice in _practiceSelectionData.Tables["PRACTICES"].Rows)
				{
					_newMessageCountState =  BrokerFactory.GetTaskBroker().GetNewMessageCountMetadata((int) practice["PracticeID"]);
					practice["UNREADMESSAGESCOUNT"] = _newMessageCountState.NewConversationCount;
				}
			}

			// Exactly one practice skips the open-practice shortcut. With several, the shortcut is
			// registered unless the payment-method login feature is on and the customer is locked.
			if (practiceSummaryData.Tables[0].Rows.Count == 1)
			{
				_singlePractice = true;
			}
			else if (CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-payment-method-login"))
			{
                if (!CustomerSettingsController.IsLockedCustomer)
				{
					SetupShortcuts();
				}		
			}
			else
			{
				SetupShortcuts();
			}

			// The default task is named by the configuration element's "default" attribute and is
			// shown before any practice starts.
			string defaultComponent = Configuration.GetAttribute("default");
			SwitchTo(new TaskRequest(defaultComponent));
			
			// Automatic start needs all four: not a new-practice request, exactly one practice
			// row, a migration status other than Migrating, and an unlocked customer. The status
			// is parsed from its text, so it must hold an integer. Example: one row with a
			// non-migrating status and newPractice false calls StartPractice with an empty task
			// name.
			if (!newPractice &&
				_practiceSelectionData.Tables["PRACTICES"].Rows.Count == 1 &&
				int.Parse(_practiceSelectionData.Tables["PRACTICES"].Rows[0]["EhrDataMigrationStatus"].ToString()) != (int) EhrMigrationStatus.Migrating && !CustomerSettingsController.IsLockedCustomer) // EHR-11621 skip the automatic start while the practice is migrating
			{
				DataRow practice = _practiceSelectionData.Tables[0].Rows[0];
				int id = (int)practice["PracticeID"];

				// Should go straight to first practice
				StartPractice(id, "", null);				
			}
			else if(newPractice || _practiceSelectionData.Tables["PRACTICES"].Rows.Count == 0)
			{
				if (!CustomerSettingsController.IsLockedCustomer)
				{
					NewPractice();
				}
			}
		}

		public override void StartDefaultTask()
		{
			StartDefaultTask(false);
		}

		/// <summary>
		/// Registers the shortcut passed to the constructor for opening a practice.
		/// </summary>
		private void SetupShortcuts()
		{
			RegisterShortcut(_practiceOpen);
		}

		public bool isSinglePractice()
		{
			return _singlePractice;
		}

		/// <summary>
		/// Always returns true, so closing all tasks is never blocked here.
		/// </summary>
		public override bool OkToCloseAllTasks()
		{
			return true;
		}

		/// <summary>
		/// Failed responses go to HandleServiceResponseError and thrown exceptions to
		/// HandleException; either way the result is null, which StartDefaultTask treats as a stop.
		/// </summary>
		private DataSet GetPracticeSummaryData()
		{
			try
			{
				IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
				QueryServiceResponse result = broker.GetPracticeSummary(_username);
				if (!result.Success)
				{
					ExceptionHandler.HandleServiceResponseError(result, "", false);
					return null;
				}

				return result.Data;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}

			return null;
		}
		
		/// <summary>
		/// Builds the window title from the practice name and a zero-padded customer ID, and stores
		/// the name in _practiceName, which UpdateKMBCustomerTOS and
		/// SystemSettingsController.CurrentPracticeName use afterwards.
		/// </summary>
		private void RetrievePracticeDetails()
		{
			IPracticeBroker broker = BrokerFactory.GetPracticeBroker();

			string customerString = SystemSettingsController.CustomerId.ToString();
			StringBuilder strCustomerIDB = new StringBuilder(5);
			// Pads the customer ID with leading zeros to four digits. Example: 42 gives zeroes = 2
			// and "0042"; 12345 gives zeroes = -1, the loop never runs and the text stays "12345".
			int zeroes = 4 - customerString.Length;
			while (zeroes-- > 0)
			{
				strCustomerIDB.Append('0');
			}
			strCustomerIDB.Append(customerString);
			customerString = strCustomerIDB.ToString();



			// This call sits outside the try block, so a broker exception here propagates to
			// StartPractice rather than being reported.
			QueryServiceResponse customerResponse = BrokerFactory.GetCustomerBroker().GetCustomerDetail(SystemSettingsController.CustomerId);
			bool isDemo = false;


			// A demo customer is one whose first CustomerType value is 'D' in either case. A
			// failed or empty response leaves CustomerInfo unchanged and treats the customer as
			// not a demo.
			if (customerResponse.Success &&
				customerResponse.Data.Tables.Count > 0 &&
				customerResponse.Data.Tables[0].Rows.Count > 0)
			{
				SystemSettingsController.CustomerInfo = customerResponse.Data.Tables[0];
				if (Char.ToUpper(Convert.ToChar(customerResponse.Data.Tables[0].Rows[0]["CustomerType"])) == 'D')
					isDemo = true;
			}

			try
			{
				// If this response fails, nothing is reported and the title and _practiceName stay
				// as they were.
				QueryServiceResponse response = broker.GetPracticeAbridgedDetail(_practiceID);
				if (response.Success)
				{
					DataSet practiceData = response.Data;

					DataRow practice = practiceData.Tables[0].Rows[0];


					// Example: demo customer 42 with practice "North Clinic" gets the title
					// "[Demo] North Clinic ID: 0042".
					StringBuilder practiceTitleText = new StringBuilder();
					if (isDemo)
						practiceTitleText.Append("[Demo] ");
					practiceTitleText.Append(practice["Name"].ToString());
					practiceTitleText.Append(" ID: ");
					practiceTitleText.Append(customerString);
					_practiceName = Convert.ToString(practice["Name"]);
					SetTitle(practiceTitleText.ToString());
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Once a practice is loaded, a new practice opens in a separate window through the
		/// constructor's delegate; before that, the wizard starts with no practice ID.
		/// </summary>
		public void NewPractice()
		{
			if (_practiceLoaded)
				_newPracticeWindow.Invoke();
			else
				StartWizard(null);
		}

		/// <summary>
		/// A null ID starts the wizard for a brand-new practice; a value resumes it for that
		/// practice, as StartPractice does when its wizard is unfinished.
		/// </summary>
		public void StartWizard(int? practiceID)
		{
			TaskRequest request = new TaskRequest("Setup And Enrollment Wizard Detail");
			GeneralParameters parameters = new GeneralParameters();

			if (practiceID.HasValue)
			{
				parameters.Add("PracticeID", practiceID.Value);
			}

			request.Parameters = parameters;
			SwitchTo(request);
		}

		public void StartPractice(int id, string taskName, ParametersObject paramsObj)
		{
			// Ignored once a practice is loaded, so a second call with another ID has no effect.
			if (_practiceLoaded) return;

			// A practice whose setup wizard is incomplete is not loaded at all; the wizard reopens
			// for it and _practiceLoaded stays false.
			if (!SetupAndEnrollmentWizardDetailTask.IsWizardComplete(id))
			{
				StartWizard(id);
				return;
			}

			// _practiceID must be set before LoadFeatureRestrictions and RetrievePracticeDetails,
			// both of which read it.
			_practiceID = id;
			_practiceLoaded = true;
			LoadFeatureRestrictions();

			_generalArea.PracticeId = _practiceID;
			_securityArea.PracticeID = _practiceID;

			_codesArea.PracticeId = _practiceID;

			// Runs before the terms-of-service update because that update sends _practiceName,
			// which this call fills in.
			RetrievePracticeDetails();

			if (CustomerSettingsController.IsFeatureEnabled("dark-feature.kmb-tos-update") &&
				KMBTermsofService.isTermsofServiceDialogEnabled)
			{
				UpdateKMBCustomerTOS();
			}

			// These areas take the practice ID at construction; the two RegisterOrReplaceArea
			// calls below swap out the practice-less clearinghouse and company areas the
			// constructor registered.
			var patientsArea = new PatientsArea(id);
			var encountersArea = new EncountersArea(id);
			var claimsArea = new ClaimsArea(SystemSettingsController.CustomerId, id, _username, true, true);
			var practiceArea = new PracticeArea(SystemSettingsController.CustomerId, id);
            var documentArea=new DocumentManagementArea(id);
			var appointmentsArea = new AppointmentsArea(id);
			var usertaskArea = new UserTaskArea(id);
			var rcmArea = new RcmArea(id);

			var clearinghouseArea = new ClearinghouseArea(id);
			var companyArea = new CompanyArea(this, id);

			RegisterTaskArea(patientsArea);
			RegisterTaskArea(encountersArea);
			RegisterTaskArea(claimsArea);
			RegisterTaskArea(practiceArea);
            RegisterTaskArea(documentArea);
			RegisterTaskArea(usertaskArea);
            RegisterTaskArea(appointmentsArea);
			RegisterTaskArea(rcmArea);
			RegisterOrReplaceArea(clearinghouseArea);
			RegisterOrReplaceArea(companyArea);

			// The payer and report shortcuts are rebuilt now that the areas know the practice;
			// reports pass true where the constructor passed false.
			_payersArea.PracticeID = id;
			_payersArea.SetupShortcuts();

			_reportsArea.PracticeID = id;
			_reportsArea.SetupReportShortcuts(true);

			// The home task is requested before the flags below are published and before any task
			// named by the caller or the checklist is switched to.
			StartPracticeHomeTask(_userDashboardTypeID);
			// With practice-level eligibility settings on, the three eligibility flags come from
			// the stored settings combined with their features; otherwise each flag equals its
			// feature alone. Each static dictionary is keyed by practice ID and ends with one
			// entry for this practice, overwritten if already present.
			EligibilityEnhancementsPracticeSettingsFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.eligibility-practice-settings");
            if (EligibilityEnhancementsPracticeSettingsFeatureEnabled)
                LoadEncounterOptionsForEligibilitySettings();
            else
            {
                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-enhancements"))
                {
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                    else
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
                }
                else
                {
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = false;
                    else
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
                }
                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.auto-eligibility-check"))
                {
                    if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                    else
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
                }
                else
                {
                    if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = false;
                    else
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
                }
                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-tracking"))
                {
                    if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = true;
                    else
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, true);
                }
                else
                {
                    if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = false;
                    else
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, false);
                }
            }
            // Requires CustomerSettingsController.IsKMBCustomer as well as the feature, checked
            // customer-wide rather than for the practice.
            ClaimsArea.KMBUncollectibleFeatureEnabled = CustomerSettingsController.IsKMBCustomer && CustomerSettingsController.IsFeatureEnabled("dark-feature.kmb.uncollectible-claims");

            EncountersArea.PrimaryInsuranceInFindEncountersFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.find-encs-primary-ins");

            EncountersArea.WorkersCompFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.workers-comp-documents");

            EncountersArea.WorkersCompEnhancements = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.workers-comp-enhancements");

            PatientsArea.EnableCardonFileFeature = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.patient-payments-manage-card-on-file");

            // The && short-circuits, so the broker call in IsMarketingProductEnabled is made only
            // when the message-center feature is on.
            isMarketingProductEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.norvavo-office.message-center-v2") &&
                                        IsMarketingProductEnabled();

            AppointmentEncounterPrintOrderFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.appointment-encounter-print-order");

            ClearinghouseReportsBulkReviewFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm.clearinghouse-report-bulk-review");

		    CalendarAppointmentStatusFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-calendar-appointment-status");	

		    EncounterTimeFormatFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-encounter-time-24hour");		

            GuarantorInfoFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-guarantor-info");

		    StatementPhoneSettingFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.statement-phone-settings");
		   
            PlatformUpdateReferringTaxonomyFeatureEnabled =
                CustomerSettingsController.IsFeatureEnabled("dark-feature.platform-update-referring-taxonomy");

            PmOrphanDXCodesFeatureEnabled = CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-orphan-dx-codes");

            PmOrphanDxCodesUIFeatureEnabled = CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-orphan-dx-codes-ui");

        	AutomaticClaimSubmissionPracticeUIFeatureEnabled = CustomerSettingsController.IsFeatureEnabled("dark-feature.auto-claim-submit-practice-ui");
            
            
        	// A whitespace-only name counts as none. A named task is opened with the caller's
        	// parameters, which may be null, and the checklist lookup is skipped.
        	if (!String.IsNullOrEmpty(taskName) && taskName.Trim().Length > 0)
			{
				//attached a task, so go to that instead of the practice start
				var request = new TaskRequest(taskName);
			    request.Parameters = paramsObj;
				SwitchTo(request);
			}
			else
			{
				var onChecklist = false;
				// The checklist lookup is skipped for the partner type that RelaunchWizardEnabled
				// checks.
				if (CustomerSettingsController.PartnerID != (int)PartnerType.RelayHealth)
				{
					var broker = BrokerFactory.GetPracticeBroker();
					var response = broker.GetPracticeDetail(id);

					// The checklist opens only when it is incomplete and the current user created
					// the practice. Example: ChecklistComplete false and CreatedUserID equal to
					// UserId sets onChecklist; a different creator leaves the home task in place.
					if (response.Success && !(bool)response.Data.Tables[0].Rows[0]["ChecklistComplete"] && (int)response.Data.Tables[0].Rows[0]["CreatedUserID"] == SystemSettingsController.UserId)
						onChecklist = true;
				}

				if (onChecklist && GenericHtml5Control.NewInstance() != null)
				{
					// HTML5 Control not required for PM-Core use cases. Practice Checklist will not be available only when users are working in PM-core.
					var request = new TaskRequest("Practice Checklist");
					var parameters = new GeneralParameters();
					parameters.Add("PracticeID", id);
					request.Parameters = parameters;
					SwitchTo(request);
				}
			}

			SetSidebarVisible(true);
			SystemSettingsController.EditionTypeId = -1; // no edition
			SystemSettingsController.CurrentPracticeName = _practiceName;
			SystemSettingsController.CurrentPracticeId = _practiceID;
			// The GUID comes from the first row of PracticeInfo and is empty text when that table
			// has no rows.
			SystemSettingsController.CurrentPracticeGuid = SystemSettingsController.PracticeInfo.Rows.Count > 0 && SystemSettingsController.PracticeInfo.Rows[0]["PracticeGuid"] != null ? SystemSettingsController.PracticeInfo.Rows[0]["PracticeGuid"].ToString() : "";

            // Runs only after the areas are registered, since it is handed the new encounters and
            // practice areas.
            PerformBackgroundLookups(encountersArea, practiceArea);

			if(PracticeStarted != null)
				PracticeStarted(this, new EventArgs<int>(_practiceID));

            // A session is created for the practice and its ID is passed on for IP logging; a
            // broker failure here is not caught in this method.
            var sessionId = BrokerFactory.GetAuthenticationBroker().CreateSession(_practiceID).ToString();
            LoggingIPAddress(sessionId);
		}

        /// <summary>
        /// Forces TLS 1.2 for the audit call unless the client configuration customizes the TLS
        /// version, and restores the earlier process-wide ServicePointManager setting in finally.
        /// Web and not-supported errors are logged silently so login continues; other exceptions
        /// propagate to the caller.
        /// </summary>
        public void LoggingIPAddress(string sessionId)
		{
			var defaultSecurityProtocol = ServicePointManager.SecurityProtocol;
			var auditPMLogin = new AuditPmLogin();
			try
			{
				if (!Norvavo.Superbill.Windows.Tasks.Configuration.PMClientSection.CurrentConfiguration.CustomizeTlsVersion) 
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                auditPMLogin.CreateIpTracking(sessionId, _username);
			}
			catch (System.Net.WebException ex)
			{
				ExceptionHandler.HandleExceptionSilent(ex);
			}
			catch (NotSupportedException ex)
			{
				ExceptionHandler.HandleExceptionSilent(ex);
			}
			finally
			{
				if (!Norvavo.Superbill.Windows.Tasks.Configuration.PMClientSection.CurrentConfiguration.CustomizeTlsVersion)
					ServicePointManager.SecurityProtocol = defaultSecurityProtocol;
			}
		}

		/// <summary>
		/// Reads the Enabled value from the first row of the MarketingProduct table returned for
		/// this customer and practice.
		/// </summary>
		private bool IsMarketingProductEnabled()
		{
			bool enabled = false;
			IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
			QueryServiceResponse serviceResponse = broker.IsMarketingProductEnabledforProvider(SystemSettingsController.CustomerId, _practiceID);
			enabled = Convert.ToBoolean(serviceResponse.Data.Tables["MarketingProduct"].Rows[0]["Enabled"]);
			return enabled;
		}

		/// <summary>
		/// Sends the terms-of-service state held in KMBTermsofService for this user and practice.
		/// The wait cursor is restored in finally even when the call fails, and failures are
		/// reported without stopping StartPractice.
		/// </summary>
		private void UpdateKMBCustomerTOS()
		{

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				UpdateServiceResponse response;

				ICustomerBroker broker = BrokerFactory.GetCustomerBroker();

				response = broker.UpdateToSKMBCustomerUserDetails(SystemSettingsController.CustomerId, SystemSettingsController.UserId, 
					_practiceName, _practiceID, KMBTermsofService.isCustomerAdmin ,KMBTermsofService.isTermsofServiceAccepted);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
				}	
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Both events fire on the same update when the last task closes: PracticeStopped first,
		/// then PracticeUpdated carrying a null task.
		/// </summary>
		protected override void OnUpdated()
		{
			base.OnUpdated();

			if (CurrentTask == null && TaskList.Count == 0 && PracticeStopped != null)
				PracticeStopped(this, EventArgs.Empty);

			if (PracticeUpdated != null)
				PracticeUpdated(this, new EventArgs<TaskDescription>(CurrentTask));
		}

        /// <summary>
        /// Encounter lookup data loads synchronously on the calling thread; only the connection
        /// check for the shortcut runs on a BackgroundWorker.
        /// </summary>
        private void PerformBackgroundLookups(EncountersArea encountersArea, PracticeArea practiceArea)
        {
            encountersArea.LoadLookupData();

            var bw = new BackgroundWorker();
            bool showShortcut = false;
            // Needs both the settings-access and the connection-allow permission; without them, or
            // if the check throws before assigning, showShortcut stays false and the shortcut
            // stays hidden.
            bw.DoWork += (s, doWorkArgs) =>
                             {
                                 if (SystemSettingsController.HasPermission(SecurityPermission.PMSettingsAccess) && SystemSettingsController.HasPermission(SecurityPermission.PracticeFusionAllow))
                                 {
                                     PracticeFusionHelper pfh = new PracticeFusionHelper(_practiceID);
                                     showShortcut = (pfh.CheckPracticeFusionConnected() && (pfh.PracticeFusionLinkFullyDisabled() == false));
                                 }
                             };

            // showShortcut is shared by both lambdas; the completion handler reads it after DoWork
            // ends. Started from the UI thread, BackgroundWorker raises this event back on that
            // thread, so the area property is set there.
            bw.RunWorkerCompleted += (s, completedArgs) =>
                                     {
                                         practiceArea.ShowPracticeFusionShortcut = showShortcut;
                                     };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Only the medical-office and business-office dashboard types set a name. Any other value,
        /// including 0 from a failed user fetch, leaves the previous static name, initially empty,
        /// and that name is still requested.
        /// </summary>
        private void StartPracticeHomeTask(int dashboardTypeID)
        {
            if (dashboardTypeID == (int)DashboardType.MedicalOffice)
            {
                _practiceHomeTaskName = "Medical Office Practice Home";
            }
            else if (dashboardTypeID == (int)DashboardType.BusinessOffice)
            {
                _practiceHomeTaskName = "Business Office Practice Home";
            }

            var request = new TaskRequest(_practiceHomeTaskName);
            SwitchTo(request);
        }

		private void LoadFeatureRestrictions()
		{
			// Built per practice; SoftwareFeatures returns null until StartPractice runs this.
			_softwareFeatures = new SoftwareFeatureController(_practiceID);
		}

        /// <summary>
        /// Called only when practice-level eligibility settings are on. A failed fetch is reported
        /// and returns before any flag or HasLoginUserAccessForPracticeSettings is written, so
        /// earlier values remain.
        /// </summary>
        private void LoadEncounterOptionsForEligibilitySettings()
        {
            var broker = BrokerFactory.GetPracticeBroker();

            var serviceResponse = broker.GetEligibilitySettings(_practiceID);

            if (!serviceResponse.Success)
            {
                ExceptionHandler.HandleServiceResponseError(serviceResponse, "", false);
                return;
            }

            // Settings are read from the first row of the first table's default view.
            _eligibilitySettings = serviceResponse.Data.Tables[0].DefaultView;

            // EnableEligibilityInfoOnEncounter gates both the patient eligibility check and
            // eligibility tracking, while the automatic check has its own column. Example: info on
            // and tracking feature off gives tracking false, and the check true only if its
            // feature is on.
            if ((bool)_eligibilitySettings[0]["EnableEligibilityInfoOnEncounter"] && CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-enhancements"))
            {
                if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                else
                    EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
            }
            else
            {
                if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = false;
                else
                    EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
            }

            if ((bool)_eligibilitySettings[0]["EnableAutoEligibilityCheckOnEncounter"] && CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.auto-eligibility-check"))
            {
                if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                else
                    EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
            }
            else
            {
                if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = false;
                else
                    EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
            }

            if ((bool)_eligibilitySettings[0]["EnableEligibilityInfoOnEncounter"] && CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-tracking"))
            {
                if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                    EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = true;
                else
                    EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, true);
            }
            else
            {
                if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                    EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = false;
                else
                    EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, false);
            }

            // Checked for the current customer and user, not for the practice.
            HasLoginUserAccessForPracticeSettings =
                BrokerFactory.GetAuthenticationBroker()
                   .HasUserAccessForPracticeEligibilitySettings(SystemSettingsController.CustomerId,
                                                                 SystemSettingsController.UserId);
        }
	}
}
