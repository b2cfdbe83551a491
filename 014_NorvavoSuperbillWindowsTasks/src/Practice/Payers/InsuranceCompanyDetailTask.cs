/*
 * Loads, edits and saves one insurance company record in a tabbed detail control. It works either
 * through practice-scoped brokers or, when the task configuration sets useSharedData, through
 * shared brokers. OnLoadTask builds the control, wires its events and calls PopulateDetail or
 * PopulateSharedDetail, which fetch lookup lists and then either the stored record or a blank row,
 * snapshot it into _originalData and bind it. Every handler reads and writes row 0 of the
 * INSURANCECOMPANY table in _data, directly or through the control's binding manager. Saving runs
 * validation, an optional scope warning, a synchronous duplicate check and the broker update, then
 * closes the task, and OnUnload reports the success flag and current row to the caller.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Styling;
using Infragistics.Win;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
	/// <summary>
	/// HelpTopicId attributes give the starting help topics for editing and adding, and
	/// Event_SelectTabPage replaces HelpTopicId at run time according to the selected tab.
	/// </summary>
	[TaskName("Insurance Company Detail")]
	[HelpTopicId("76", HelpTopicIdType.Edit)]
	[HelpTopicId("15", HelpTopicIdType.Add)]
	public class InsuranceCompanyDetailTask : GenericDetailTaskController
	{
		/// <summary>
		/// Passed to SetReadOnly when the loaded record is linked to a subscribed record, so it is
		/// only used on the practice-scoped editing path.
		/// </summary>
		private readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString("This record is read only as it is a Norvavo Subscribed record");

		/// <summary>
		/// Written to the practices grid message when a response reports zero records.
		/// </summary>
		private string _noItemsInListMessage = "There are no items to show in this view.";
		private const string DEFAULT_NO_ITEMS_IN_LIST_MESSAGE = "There are no items to show in this view.";

		private const string DUPLICATE_INSURANCE_COMPANY_WARNING =
			"Warning: You may be entering a duplicate insurance company.  There is a prior insurance company that matches the same name and address.";

		/// <summary>
		/// Shown by ShowSaveWarning; answering No makes Event_Save return before anything is sent
		/// to the broker.
		/// </summary>
		private const string ACCOUNT_DATA_SAVE_WARNING =
			"IMPORTANT: The Scope of this insurance company record is currently set to 'All Practices'.  This means that any changes you make will also be made globally to ALL practices under your account that are using this insurance company record.  Are you sure you want to make this change?\n\nClick 'Yes' to continue.  Click 'No' to cancel.";

		private InsuranceCompanyDetailControl _detail;

		private BindingContext _bindingContext;
		/// <summary>
		/// Snapshot of _data taken right after the record is loaded or created, and compared
		/// against _data by IsAccountSpecificDataDirty.
		/// </summary>
		private DataSet _originalData;
		/// <summary>
		/// Working data set; row 0 of its INSURANCECOMPANY table is the record being edited and the
		/// one sent to UpdateInsuranceCompanyDetail.
		/// </summary>
		private DataSet _data;
		private DataView _companyDV;
		/// <summary>
		/// Adjustment codes filtered to KMBUncollectibleFlag = 0; the filtered rows are copied into
		/// _dsFilterAdjustmentCodes for the control.
		/// </summary>
		private DataView _dvFilterAdjustmentCodes;
		private DataSet _dsFilterAdjustmentCodes;
		/// <summary>
		/// The control's binding manager, captured after population; its Current row is what the
		/// payer selector writes to and what OnUnload reports.
		/// </summary>
		private CurrencyManager _companyDataBM;
		private string _companyName = "";
		/// <summary>
		/// Starts at -1, becomes 0 when a blank record is created, and is compared with duplicate
		/// IDs so the record is not reported as a duplicate of itself.
		/// </summary>
		private int _companyID = -1;
		private int _practiceID;
		/// <summary>
		/// Set true only after a successful update, and passed to the caller through OnResult when
		/// the task unloads.
		/// </summary>
		private bool _result;

		/// <summary>
		/// Columns skipped by IsAccountSpecificDataDirty, so changing only these settings does not
		/// raise the all-practices save warning.
		/// </summary>
		private string[] _PracticeSettingDataColumns = new string[]
		{"EClaimsEnrollmentStatusID", "EClaimsDisable", "UseSecondaryElectronicBilling",
			"UseCoordinationOfBenefits", "ExcludePatientPayment", "BalanceTransfer", "AcceptAssignment", "ICD10DATE"};

		/// <summary>
		/// Written into both billing form columns of a new practice-scoped row; OnLoadTask then
		/// overwrites both columns with 19 for any new record.
		/// </summary>
		private const int _DefaultBillingFormID = 13;

		/// <summary>
		/// Help topic IDs chosen by Event_SelectTabPage from the title of the selected tab.
		/// </summary>
		private const string _GeneralHelpTopicID = "155";
		private const string _PaperClaimsHelpTopicID = "86";
		private const string _ElectronicClaimsHelpTopicID = "83";
		private const string _PracticeSettingsHelpTopicID = "88";
		private const string _EditHelpTopicID = "76";

		/// <summary>
		/// Raised after the practices grid has been reloaded for the next or previous page.
		/// </summary>
		public event EventHandler GridNextClicked;
		public event EventHandler GridPreviousClicked;
		/// <summary>
		/// Invoked after a successful save or delete, just before the task closes.
		/// </summary>
		public event EventHandler OnEditedSuccesful;

		private const int DEFAULT_PAGE_SIZE = 15;
		private int _pageSize = DEFAULT_PAGE_SIZE;
		/// <summary>
		/// Paging state for the practices grid: MaxRecords is the page size and StartRecord is the
		/// zero-based first row, moved by the Next and Previous handlers.
		/// </summary>
		protected SearchCriteria _currentCriteria = new SearchCriteria();
		private string _resetSearchQuery = "";

		protected BindingManagerBase _bindingManager;
		/// <summary>
		/// Checks the name and address for duplicates; background results arrive through
		/// DuplicateDetected, and the checker is disposed in OnUnload.
		/// </summary>
		private DuplicateChecker<InsuranceFields> _duplicateChecker;
		/// <summary>
		/// Fields of the last duplicate result handled; used to avoid repeating the warning and
		/// repeating a background check for an unchanged name and address.
		/// </summary>
		private InsuranceFields _lastDuplicate;
		/// <summary>
		/// Holds the plan-classification edit permission; it shows the electronic sections and
		/// practices grid and makes a new practice-scoped record default to review code "R".
		/// </summary>
		private bool _showPractices;
		private bool _clearinghouseEClaimsEnabled;
		private bool _practiceEClaimsEnabled;
		private bool _useSharedData;
		/// <summary>
		/// Set at the start of a save so a duplicate prompt shown during the save offers Cancel as
		/// well as OK.
		/// </summary>
		private bool _saving;
		private bool _showSaveWarning;
        /// <summary>
        /// Static, so the value read from the feature flag on each load is shared by every instance
        /// of this task.
        /// </summary>
        public static bool _isPaperPayerAvailbelforJopari = false;
		public InsuranceCompanyDetailTask(int practiceID, int companyID, bool editing, bool showSaveWarning)
			: this(practiceID, companyID, editing, showSaveWarning, null)
		{
		}

		/// <summary>
		/// Only stores the arguments and resets the paging criteria; brokers and the control are
		/// not touched until OnLoadTask.
		/// </summary>
		public InsuranceCompanyDetailTask(int practiceID, int companyID, bool editing, bool showSaveWarning, EventHandler onEditedSuccesful = null)
		{
			_practiceID = practiceID;
			_companyID = companyID;
			_editing = editing;
			_showSaveWarning = showSaveWarning;
			OnEditedSuccesful = onEditedSuccesful;
			ResetSearchCriteria();
		}

		/// <summary>
		/// Creates and wires the control, loads the data, sets the title and new-record defaults,
		/// and calls the base OnLoadTask last, after the control is fully populated.
		/// </summary>
		public override void OnLoadTask()
		{
            _showPractices = SystemSettingsController.HasPermission(SecurityPermission.AllowEditInsurancePlanClassification);
            _isPaperPayerAvailbelforJopari = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.workers-comp-epaper");

			try
			{
				// Boolean.Parse throws on missing or non-boolean text; the empty catch then leaves
				// _useSharedData false, which selects the practice-scoped path.
				_useSharedData = Boolean.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
			}
			catch
			{
			}

			try
			{
				// True for any practice ID of 0 or more; with -1 it is false and the enrollment
				// lookup below is skipped.
				_clearinghouseEClaimsEnabled = _practiceID > -1;
			}
			catch
			{
			}

			// Created before the control so the name and address validation events have a checker
			// to call.
			_duplicateChecker = new InsuranceCompanyDuplicateChecker(_practiceID, _useSharedData);
			_duplicateChecker.DuplicateDetected += DuplicateChecker_DuplicateDetected;

			// The enrollment lookup only applies to the practice-scoped path, since it reads the
			// practice's own data.
			if (_clearinghouseEClaimsEnabled && _useSharedData == false)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					IPracticeBroker pb = BrokerFactory.GetPracticeBroker();
					QueryServiceResponse response = pb.GetPracticeAbridgedDetail(_practiceID);

					if (response.Success == false)
					{
						ExceptionHandler.HandleServiceResponseError(response);
					}
					else
					{
						//Get the EClaims Status from the customer service request
						DataSet practiceDataSet = response.Data;
						DataTable practiceTbl = practiceDataSet.Tables["PRACTICE"];
						// Both casts need non-null values in the first PRACTICE row; a null or
						// missing row throws and is reported by the catch below.
						int eclaimsStatusID = (int) practiceTbl.Rows[0]["EClaimsEnrollmentStatusId"];
						bool eclaimsSendEnabled = (bool) practiceTbl.Rows[0]["EClaimsSendEnabled"];

						// Any enrollment status other than NotEnrolled counts as enabled.
						_practiceEClaimsEnabled = (eclaimsStatusID != (int) EClaimsEnrollmentStatusCode.NotEnrolled);
					}
				}
				catch (Exception err)
				{
					ExceptionHandler.HandleException(err);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}

			// Electronic sections show with the permission alone, or without it when both e-claims
			// flags are true; for example, permission false, clearinghouse true, practice not
			// enrolled gives false.
			bool showElectronics = (_showPractices || (_clearinghouseEClaimsEnabled && _practiceEClaimsEnabled));
			// The same control instance is kept in both _control and _detail.
			_control = _detail = new InsuranceCompanyDetailControl(showElectronics, _practiceID, _showPractices, _showSaveWarning);
            _detail.Save += Event_Save;
            // Ctrl+S is routed to the same handler as the Save button.
            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
			_detail.Cancel += Event_Cancel;
			_detail.Delete += Event_Delete;
			_detail.SelectTabPage += Event_SelectTabPage;
			// The configuration must be assigned before the control's own OnLoadTask runs.
			_detail._configuration = getConfiguration();
			_detail.OnLoadTask();
			_detail.Editing = Editing;
			_detail.UseSharedData = _useSharedData;

			_detail.SelectClearinghousePayer += Detail_SelectClearinghousePayer;
			_detail.UnselectClearinghousePayer += Detail_UnselectClearinghousePayer;

			_detail.InsuranceCompanyNameValidated += Detail_InsuranceCompanyNameValidated;
			_detail.AddressValidated += Detail_AddressValidated;

			if (_useSharedData)
				PopulateSharedDetail();
			else
			{
				PopulateDetail();

				if (_showPractices)
				{
					// Grid paging events are only wired when the grid is populated, which is only
					// on the practice-scoped path with the permission.
					PopulatePayersPracticesGrid();

					_detail.PayersPracticesGrid.NextClicked += Event_GridNextClicked;
					_detail.PayersPracticesGrid.PreviousClicked += Event_GridPreviousClicked;
				}
			}

			// Captured after population so the binding manager reflects the data source that was
			// just bound.
			_bindingContext = _detail.BindingContext;
			_companyDataBM = _detail.BindingManager;

			if (Editing)
			{
				// "&" is doubled so it shows literally instead of as a mnemonic; a company "A&B"
				// with ID 42 gives "Edit Insurance Company - A&&B (42)".
				SetTitle("Edit Insurance Company" + (_companyName.Length > 0
					? " - " + _companyName.Replace("&", "&&") + " (" + _companyID + ")"
					: ""));
			}
			else
			{
				// New records get the fixed ICD10Date written here only when the column is still
				// DBNull.
				if (_companyDV.Table.Rows[0]["ICD10Date"].Equals(DBNull.Value))
				{
					_companyDV.Table.Rows[0]["ICD10Date"] = new DateTime(2015, 10, 1);
				}
                
                // Both billing form columns of a new record are set to 19 here, replacing the
                // default written while the blank row was built.
                _companyDV.Table.Rows[0]["BillingFormID"] = 19;
				_companyDV.Table.Rows[0]["SecondaryPrecedenceBillingFormID"] = 19;
				SetTitle("New Insurance Company");
			}

			try
			{
			   // If the column is missing or holds DBNull the cast throws, and the empty catch
			   // leaves the scope control as it was.
			   bool canChangeScope = (bool)_data.Tables["INSURANCECOMPANY"].Rows[0]["CanChangeScope"];				
			   _detail.ToggleScope(canChangeScope);		
			}
			catch
			{
			}

			base.OnLoadTask();
		}

		/// <summary>Resets the search query to empty string</summary>
		protected virtual void ResetSearchCriteria()
		{
			// Restarts paging at record 0 with the current page size and an empty query.
			_currentCriteria.MaxRecords = _pageSize;
			_currentCriteria.StartRecord = 0;
			_currentCriteria.Query = "";
			_currentCriteria.QueryDomain = _resetSearchQuery;
		}

		protected override void OnUnload()
		{
			// The checker is disposed before the result is reported; the reported row is null when
			// Current is not a DataRowView.
			_duplicateChecker.Dispose();

			DataRowView drv = _companyDataBM.Current as DataRowView;
			base.OnResult(new DataRowViewResultObject(_result, drv));

			base.OnUnload();
		}

		/// <summary>
		/// Fetches each lookup list in turn; any failed response reports the error and returns
		/// early, leaving later data sources unbound and DataBindingFinished unset.
		/// </summary>
		private void PopulateDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				IInsurancePlanBroker ipb = BrokerFactory.GetInsurancePlanBroker();
				IGeneralBroker gb = BrokerFactory.GetGeneralBroker();
				ISharedGeneralBroker sgb = BrokerFactory.GetSharedGeneralBroker();

				QueryServiceResponse response = gb.GetHCFADiagnosisReferenceFormats();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvHCFADiagnosisFormatsDataSource = response.Data.Tables[0].DefaultView;

				response = gb.GetHCFASameAsInsuredFormats();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvHCFAInsuredFormatsDataSource = response.Data.Tables[0].DefaultView;

				response = gb.GetProviderNumberTypes();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvProviderNumberTypesDataSource = response.Data.Tables["PROVIDERNUMBERTYPES"].DefaultView;

				//Added for new printing service changes.
				GenericResponse<List<BillingPrintingForm>> billingFormNameResponse = gb.GetProfessionalBillingForms();

				if (billingFormNameResponse.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(billingFormNameResponse);
					return;
				}

				// The billing form list is copied into a table for binding; columns added by name
				// alone are string columns.
				DataTable billingFormNameTable = new DataTable();
				billingFormNameTable.Columns.Add("BillingFormID");
				billingFormNameTable.Columns.Add("PrintingForm");
				billingFormNameTable.Columns.Add("FormName");

				foreach (BillingPrintingForm form in billingFormNameResponse.Response)
				{
					billingFormNameTable.Rows.Add(new object[] { form.BillingFormId, form.PrintingForm, form.FormName });
				}

				DataView dvBillingFormsDataSource = billingFormNameTable.DefaultView;
				if (!dvBillingFormsDataSource.Table.Columns.Contains("Name"))
				{
					// Expression column combining two fields, so a form with PrintingForm "A" and
					// FormName "B" shows as "A - B".
					dvBillingFormsDataSource.Table.Columns.Add(new DataColumn("Name", typeof (string),
						"PrintingForm + ' - ' + FormName"));
				}

				response = gb.GetGroupNumberTypes();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvGroupNumberTypesDataSource = response.Data.Tables["GROUPNUMBERTYPES"].DefaultView;

				response = gb.GetInsurancePrograms();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}

				_detail.InsurancePrograms = response.Data;

				response = gb.GetAdjustments();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}

				_dvFilterAdjustmentCodes = response.Data.Tables[0].DefaultView;
				// ToTable copies only the rows passing this filter, so the control receives just
				// codes whose KMBUncollectibleFlag is 0.
				_dvFilterAdjustmentCodes.RowFilter = "KMBUncollectibleFlag = 0 ";

				_dsFilterAdjustmentCodes = new DataSet();
				_dsFilterAdjustmentCodes.Tables.Add(_dvFilterAdjustmentCodes.ToTable());

				_detail.AdjustmentCode = _dsFilterAdjustmentCodes;

				response = sgb.GetClearinghouses(EncountersArea.WorkersCompFeatureEnabled);

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				// The control receives only clearinghouses enabled for the customer, plus an empty
				// choice.
				_detail.Clearinghouses = FilterDisabledClearinghouses(response);

				if (_editing)
				{
					response = ipb.GetInsuranceCompanyDetail(_companyID, _practiceID);
					if (response.Success == false)
					{
						ExceptionHandler.HandleServiceResponseError(response);
						return;
					}

					// Loaded record for editing; row 0 of INSURANCECOMPANY is read directly, so
					// the response is expected to hold at least one row.
					_data = response.Data;

					// Records linked to a Norvavo record are shown read-only.
					if (_data.Tables["INSURANCECOMPANY"].Rows[0]["NorvavoInsuranceCompanyID"] !=  System.DBNull.Value)
					{
						_detail.SetReadOnly(_ReadOnlyNorvavoRecord);
					}

					_companyDV = _data.Tables["INSURANCECOMPANY"].DefaultView;
					// String.Concat turns DBNull into an empty string, which makes the title omit
					// the name and ID suffix.
					_companyName = String.Concat(_data.Tables["INSURANCECOMPANY"].Rows[0]["InsuranceCompanyName"]);
				}
				else
				{
					CreateServiceResponse createResponse = ipb.CreateInsuranceCompanyDetail();
					if (createResponse.Success == false)
					{
						ExceptionHandler.HandleServiceResponseError(createResponse);
						return;
					}

					_data = createResponse.BlankData;
					_companyDV = _data.Tables["INSURANCECOMPANY"].DefaultView;

					// A blank row with ID 0 marks an unsaved record; review code "R" makes a new
					// record account-wide only when the user has the permission.
					DataRow row = _companyDV.Table.NewRow();
					row["InsuranceCompanyID"] = 0;
					row["InsuranceCompanyName"] = "";
					row["ReviewCode"] = _showPractices ? "R" : "";
					row["IsGovernment"] = false;
					row["ClearinghousePayerDisplayName"] = "";
					row["EClaimsRequiresEnrollment"] = false;
					row["EClaimsRequiresAuthorization"] = false;
					row["EClaimsPaperOnly"] = false;
					row["EClaimsAccepts"] = false;
					row["EClaimsDisable"] = false;
					row["ApprovalStatus"] = "";
					row["PracticeID"] = _practiceID;
					row["CreatedPracticeID"] = _practiceID;
					row["BillSecondaryInsurance"] = false;
					row["BillingFormID"] = _DefaultBillingFormID;
					row["SecondaryPrecedenceBillingFormID"] = _DefaultBillingFormID;
					row["DefaultAdjustmentCode"] = DBNull.Value;
					row["AcceptAssignment"] = true;
					row["SupportsPatientEligibilityRequests"] = false;
					row["ExcludePatientPayment"] = false;
					row["BalanceTransfer"] = true;
					// Scope can only be changed when the record belongs to a real practice, that
					// is, a practice ID above 0.
					row["CanChangeScope"] = (_practiceID > 0);

					_companyDV.Table.Rows.Add(row);

					_companyID = (int) row["InsuranceCompanyID"];
				}
				// The snapshot is taken before enrollment statuses are merged, so the dirty check
				// compares only the record as loaded.
				_originalData = _data.Copy();

				IGeneralBroker gbroker = BrokerFactory.GetGeneralBroker();

				var combined = gbroker.GetEClaimsEnrollmentStatuses();
				if (combined.Success)
				{
					// A failed enrollment-status fetch is reported but does not stop the rest of
					// the binding.
					_data.Merge(combined.Data.Tables["ECLAIMSENROLLMENTSTATUSES"]);
				}
				else
				{
					ExceptionHandler.HandleServiceResponseError(combined);
				}

				_detail.ReviewCodesDataSource = GetReviewCodeData();
				_detail.PerformComplexBinding(InsuranceCompanyDetailControl.LookupLists.AnesthesiaType,
					GetAnesthesiaTypeData());
				_detail.InsuranceCompanyDataSource = _companyDV;
				_detail.InsuranceCompanyDataSet = _data;

				_detail.HCFADiagnosisFormatsDataSource = dvHCFADiagnosisFormatsDataSource;
				_detail.HCFAInsuredFormatsDataSource = dvHCFAInsuredFormatsDataSource;
				_detail.ProviderNumberTypesDataSource = dvProviderNumberTypesDataSource;
				_detail.GroupNumberTypesDataSource = dvGroupNumberTypesDataSource;
				_detail.BillingFormsDataSource = dvBillingFormsDataSource;

				// Set after every data source is assigned, so the control can tell when binding is
				// complete.
				_detail.DataBindingFinished = true;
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
		/// Deletes every clearinghouse row whose name, compared case-insensitively, is not in the
		/// customer's enabled list, commits the deletions, then returns a view with an empty choice
		/// added. It changes the response's own table.
		/// </summary>
		public static DataView FilterDisabledClearinghouses(QueryServiceResponse clearinghouses)
		{
			foreach (DataRow clearinghouse in clearinghouses.Data.Tables[0].Rows)
			{
				string clearinghouseName = clearinghouse["ClearinghouseName"].ToString().ToLower();
				if (!CustomerSettingsController.Instance.ClearinghousesEnabled.Exists(x => x.ToLower().Equals(clearinghouseName)))
				{
					clearinghouse.Delete();
				}
			}

			clearinghouses.Data.Tables[0].AcceptChanges();

			return DataHelper.AddNoneRecord(clearinghouses.Data.Tables[0], "ClearinghouseName", "ClearinghouseID", "");
		}

		/// <summary>
		/// Shared-data counterpart of PopulateDetail: it fetches no billing forms, adjustments,
		/// clearinghouses or enrollment statuses, hides the default adjustment, and leaves
		/// DataBindingFinished and InsuranceCompanyDataSet unset.
		/// </summary>
		private void PopulateSharedDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				ISharedInsurancePlanBroker ipb = BrokerFactory.GetSharedInsurancePlanBroker();
				ISharedGeneralBroker gb = BrokerFactory.GetSharedGeneralBroker();

				QueryServiceResponse response = gb.GetHCFADiagnosisReferenceFormats();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvHCFADiagnosisFormatsDataSource = response.Data.Tables[0].DefaultView;

				response = gb.GetHCFASameAsInsuredFormats();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvHCFAInsuredFormatsDataSource = response.Data.Tables[0].DefaultView;

				response = gb.GetProviderNumberTypes();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvProviderNumberTypesDataSource = response.Data.Tables["PROVIDERNUMBERTYPES"].DefaultView;

				response = gb.GetGroupNumberTypes();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}
				DataView dvGroupNumberTypesDataSource = response.Data.Tables["GROUPNUMBERTYPES"].DefaultView;

				response = gb.GetInsurancePrograms();

				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}

				_detail.InsurancePrograms = response.Data;

				_detail.HideDefaultAdjustment();

				if (_editing)
				{
					response = ipb.GetInsuranceCompanyDetail(_companyID);
					if (response.Success == false)
					{
						ExceptionHandler.HandleServiceResponseError(response);
						return;
					}

					_data = response.Data;
					_companyDV = _data.Tables["INSURANCECOMPANY"].DefaultView;

					DataRow row = _data.Tables["INSURANCECOMPANY"].Rows[0];
					_companyName = String.Concat(row["InsuranceCompanyName"]);
				}
				else
				{
					CreateServiceResponse createResponse = ipb.CreateInsuranceCompanyDetail();
					if (createResponse.Success == false)
					{
						ExceptionHandler.HandleServiceResponseError(createResponse);
						return;
					}

					_data = createResponse.BlankData;
					_companyDV = _data.Tables["INSURANCECOMPANY"].DefaultView;

					DataRow row = _companyDV.Table.NewRow();
					row["InsuranceCompanyID"] = 0;
					row["InsuranceCompanyName"] = "";
					// In shared data every new record starts with review code "R", regardless of
					// permission.
					row["ReviewCode"] = "R";
					row["IsGovernment"] = false;
					row["ClearinghousePayerDisplayName"] = "";
					row["EClaimsRequiresEnrollment"] = false;
					row["EClaimsRequiresAuthorization"] = false;
					row["EClaimsPaperOnly"] = false;
					row["EClaimsAccepts"] = false;
					row["EClaimsDisable"] = false;
					row["ApprovalStatus"] = "";
					row["CreatorPractice"] = "";
					row["BillSecondaryInsurance"] = false;
					row["ExcludePatientPayment"] = false;
					row["BalanceTransfer"] = true;

					_companyDV.Table.Rows.Add(row);

					_companyID = (int) row["InsuranceCompanyID"];
				}

				// Snapshot for IsAccountSpecificDataDirty; no lookup tables are merged into _data
				// on this path.
				_originalData = _data.Copy();

				_detail.ReviewCodesDataSource = GetReviewCodeData();
				_detail.InsuranceCompanyDataSource = _companyDV;

				_detail.HCFADiagnosisFormatsDataSource = dvHCFADiagnosisFormatsDataSource;
				_detail.HCFAInsuredFormatsDataSource = dvHCFAInsuredFormatsDataSource;
				_detail.ProviderNumberTypesDataSource = dvProviderNumberTypesDataSource;
				_detail.GroupNumberTypesDataSource = dvGroupNumberTypesDataSource;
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
		/// Forwards to the control's tab navigation.
		/// </summary>
		private void Event_TabNext(object sender, EventArgs args)
		{
			_detail.TabNext();
		}

		private void Event_TabPrevious(object sender, EventArgs args)
		{
			_detail.TabPrevious();
		}

		/// <summary>
		/// Order matters: push control edits into _data, validate, optionally warn about
		/// account-wide scope, check duplicates, update, write back the generated ID, notify and
		/// close.
		/// </summary>
		private void Event_Save(object sender, EventArgs args)
		{
			// Copies the control's pending edits into _data so validation and the dirty check see
			// the latest values.
			_detail.SaveInsuranceCompanyDetail();

            ArrayList errors;
			if (ValidateData(out errors) == false)
			{
				DisplayErrors(errors);
				return;
			}

			// Conditions are evaluated left to right, so the dialog is only shown when the warning
			// is enabled, the scope is "R" and a non-practice column has changed.
			if (_showSaveWarning &&
				_data.Tables["INSURANCECOMPANY"].Rows[0]["ReviewCode"] as string == "R" &&
				IsAccountSpecificDataDirty() &&
				ShowSaveWarning() == DialogResult.No)
			{
				return;
			}

			try
			{
				_saving = true;
				Cursor.Current = Cursors.WaitCursor;

				// Returning here still runs the finally block that restores the cursor.
				if (CheckForDuplicateOnSave() == DialogResult.Cancel)
					return;

				UpdateServiceResponse uResponse = null;
				if (_useSharedData)
				{
					ISharedInsurancePlanBroker ipb = BrokerFactory.GetSharedInsurancePlanBroker();
					uResponse = ipb.UpdateInsuranceCompanyDetail(_data);
				}
				else
				{
					IInsurancePlanBroker ipb = BrokerFactory.GetInsurancePlanBroker();

					// When a clearinghouse payer is set, ICD10Date is replaced by the payer list's
					// value if a row comes back; otherwise the record's own date is kept.
					if (_data.Tables["InsuranceCompany"].Rows[0]["ClearinghousePayerID"] != DBNull.Value)
					{
						QueryServiceResponse clearinghousePayerInsuranceCompanyResponsedata = ipb.GetICD10DateFromClearinghousePayersList(Convert.ToInt32(_data.Tables["InsuranceCompany"].Rows[0]["ClearinghousePayerID"]));

                        if (clearinghousePayerInsuranceCompanyResponsedata.Data != null && clearinghousePayerInsuranceCompanyResponsedata.Data.Tables.Count > 0 && clearinghousePayerInsuranceCompanyResponsedata.Data.Tables[0].Rows.Count > 0 )
                        {
                            _data.Tables["InsuranceCompany"].Rows[0]["ICD10Date"] =
                            clearinghousePayerInsuranceCompanyResponsedata.Data.Tables[0].Rows[0]["ICD10Date"];
                        }
						
					}
					uResponse = ipb.UpdateInsuranceCompanyDetail(_data);
				}
				if (uResponse.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(uResponse);
					return;
				}

				DataRowView drv = _companyDataBM.Current as DataRowView;
				// The generated ID is written into the bound row so the row reported in OnUnload
				// carries it.
				drv["InsuranceCompanyID"] = uResponse.GeneratedID;
				_result = true;

				if (OnEditedSuccesful != null)
				{
					OnEditedSuccesful.Invoke(this, args);
				}

				Close();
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

		private void Event_Cancel(object sender, EventArgs args)
		{
			Close();
		}

		private void Event_SelectTabPage(object sender, EventArgs e)
		{
			// Help topic follows the tab title; a title not listed here keeps the previous topic.
			string tabPage = _detail.GetTabPageTitle();
			switch (tabPage)
			{
				case "General":
					HelpTopicId = _editing ? _EditHelpTopicID : _GeneralHelpTopicID;
					break;
				case "Paper Claims":
					HelpTopicId = _PaperClaimsHelpTopicID;
					break;
				case "Electronic Claims":
					HelpTopicId = _ElectronicClaimsHelpTopicID;
					break;
				case "Practice Settings":
					HelpTopicId = _PracticeSettingsHelpTopicID;
					break;
			}
		}

		private void Event_Delete(object sender, EventArgs args)
		{
			UpdateServiceResponse response = _detail.DeleteInsuranceCompany();

			// A null response leaves the task open with no message; only a successful delete
			// notifies and closes.
			if (response != null)
			{
				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return;
				}

				if (OnEditedSuccesful != null)
				{
					OnEditedSuccesful.Invoke(this, args);
				}

				Close();
			}
		}

		/// <summary>
		/// Opens the payer selector submodally and blocks this task until
		/// Detail_SelectClearinghousePayer_Result runs.
		/// </summary>
		private void Detail_SelectClearinghousePayer(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Clearinghouse Payer Selector";
			request.RequestMode = RequestMode.Submodal;
			request.Parameters =
				new SelectorParameters(TaskName, _detail.SelectedClearinghouseID);
			request.ResultHandler = Detail_SelectClearinghousePayer_Result;

			bool run = OnSwitchTo(request);
			if (run)
			{
				Blocked = true;
				BlockReason =
					"Please finish selecting an Electronic Payer Connection";
				BlockTask = request.RunningTask;
			}
		}

		private void Detail_SelectClearinghousePayer_Result(object sender, ResultEventArgs args)
		{
			// Unblocks first, so the task is released even when the selector returns no result or
			// a failure.
			Blocked = false;

			DataRowViewResultObject response = args.ResultObject as DataRowViewResultObject;
			if ((response == null) || (response.Success == false))
			{
				return;
			}

			DataRowView drv = response.DataRowView;

			if (0 > _companyDataBM.Position)
			{
				return;
			}

			DataRowView row = _companyDataBM.Current as DataRowView;
			if (row == null)
			{
				return;
			}

			row["ClearinghousePayerID"] = drv["ClearinghousePayerID"];
			row["EDIPayerNumber"] = drv["PayerNumber"];
			// A payer named "P" with ID 123 displays as "P   (123)"; the flag columns below become
			// true only for exact matches of "yes" and "Government ".
			row["ClearinghousePayerDisplayName"] =
				drv["Name"] + "   (" + drv["ClearinghousePayerID"] + ")";
			row["EClaimsRequiresEnrollment"] = ("yes".Equals(String.Concat(drv["IsEnrollmentRequired"])));
			row["EClaimsRequiresAuthorization"] = ("yes".Equals(String.Concat(drv["IsAuthorizationRequired"])));
			row["EClaimsResponseLevel"] = drv["ResponseLevel"];
			row["StateSpecific"] = drv["StateSpecific"];
			row["IsGovernment"] = ("Government ".Equals(String.Concat(drv["PayerType"])));
			row["SupportsPatientEligibilityRequests"] = drv["SupportsPatientEligibilityRequests"];

			_companyDataBM.Refresh();
		}

		/// <summary>
		/// Clears every payer-derived column and sets the new clearinghouse ID, with
		/// ClearinghouseChanging raised around the edits and refresh and lowered afterwards.
		/// </summary>
		private void Detail_UnselectClearinghousePayer(object sender, DataEventArgs<int> args)
		{
			if ((_companyDataBM == null) || (0 > _companyDataBM.Position))
			{
				return;
			}

			DataRowView row = _companyDataBM.Current as DataRowView;
			if (row == null)
			{
				return;
			}

			_detail.ClearinghouseChanging = true;
			row["ClearinghouseID"] = args.Data;
			row["ClearinghousePayerID"] = DBNull.Value;
			row["ClearinghousePayerDisplayName"] = DBNull.Value;
			row["EDIPayerNumber"] = DBNull.Value;
			row["EClaimsRequiresEnrollment"] = false;
			row["EClaimsRequiresAuthorization"] = false;
			row["EClaimsResponseLevel"] = DBNull.Value;
			row["StateSpecific"] = DBNull.Value;
			row["IsGovernment"] = DBNull.Value;
			_companyDataBM.Refresh();

			_detail.ClearinghouseChanging = false;
		}

		private void Detail_InsuranceCompanyNameValidated(object sender, EventArgs e)
		{
			CheckForDuplicateAsync();
		}

		private void Detail_AddressValidated(object sender, EventArgs e)
		{
			CheckForDuplicateAsync();
		}

		private void DuplicateChecker_DuplicateDetected(
			object sender, DuplicateEventArgs<InsuranceFields> e)
		{
			HandleDuplicate(e.Fields);
		}

		/// <summary>
		/// Returns None unless the result matches the current name and address and belongs to
		/// another record; it also only prompts when the match differs from the previous one,
		/// comparing names case-insensitively. The buttons depend on _saving.
		/// </summary>
		private DialogResult HandleDuplicate(InsuranceFields fields)
		{
			InsuranceFields currentFields = GetInsuranceFields();

			InsuranceFields oldLastDuplicate = _lastDuplicate;
			_lastDuplicate = fields;

			if (!fields.Address.Equals(currentFields.Address) ||
				fields.Name != currentFields.Name)
			{
				return DialogResult.None;
			}

			if (fields.ID == _companyID)
			{
				return DialogResult.None;
			}

			if (oldLastDuplicate == null
				|| !oldLastDuplicate.Address.Equals(fields.Address)
				|| !oldLastDuplicate.Name.Equals(fields.Name, StringComparison.OrdinalIgnoreCase))
			{
				DialogResult result;
				using (new CursorScope(Cursors.Default))
				{
					result = MessageBoxHelper.ShowInformation(DUPLICATE_INSURANCE_COMPANY_WARNING, _saving ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK);
				}
				return result;
			}

			return DialogResult.None;
		}

		/// <summary>
		/// Runs only for new records, and skips the background check when name and address still
		/// match the last duplicate result.
		/// </summary>
		private void CheckForDuplicateAsync()
		{
			if (_editing)
				return;

			InsuranceFields fields = GetInsuranceFields();

			if (_lastDuplicate == null
				|| !_lastDuplicate.Address.Equals(fields.Address)
				|| _lastDuplicate.Name != fields.Name)
			{
				_duplicateChecker.CheckForDuplicateAsync(fields);
			}
		}

		/// <summary>
		/// Checks against duplicate notifying the user.
		/// </summary>
		/// <returns><see cref="DialogResult.Cancel"/> if canceled otherwise <see cref="DialogResult.None"/>.</returns>
		private DialogResult CheckForDuplicateOnSave()
		{
			// Detached so a background result arriving during this synchronous check cannot raise
			// a second prompt; it is reattached in finally even on exceptions.
			_duplicateChecker.DuplicateDetected -= DuplicateChecker_DuplicateDetected;

			try
			{
				_duplicateChecker.AbortPendingItems();
				InsuranceFields fields = GetInsuranceFields();
				int id = _duplicateChecker.CheckForDuplicate(fields);

				// HandleDuplicate receives the current fields, so whether a prompt appears depends
				// on their ID and on _lastDuplicate.
				if (id > 0)
				{
					return HandleDuplicate(fields);
				}
			}
			finally
			{
				_duplicateChecker.DuplicateDetected += DuplicateChecker_DuplicateDetected;
			}

			return DialogResult.None;
		}

		private DialogResult ShowSaveWarning()
		{
			return MessageBox.Show(_detail, ACCOUNT_DATA_SAVE_WARNING, "Confirmation", MessageBoxButtons.YesNo);
		}

		private InsuranceFields GetInsuranceFields()
		{
			// Always reads row 0 of the record table.
			DataRow row = _data.Tables["INSURANCECOMPANY"].Rows[0];
			InsuranceFields fields = new InsuranceFields();
			fields.Name = row["InsuranceCompanyName"].ToString();
			//Null-able address entries are converted into empty strings
			//(e.g. "", instead of System.DBNull.Value).
			//This ensures proper comparison in following duplicate checks.
			AutoAddress addressGenerator = new AutoAddress();
			addressGenerator.AddressLine1 = row["AddressLine1"].ToString();
			addressGenerator.AddressLine2 = row["AddressLine2"].ToString();
			addressGenerator.City = row["City"].ToString();
			addressGenerator.State = row["State"].ToString();
			addressGenerator.ZipCode = row["ZipCode"].ToString();
			fields.Address = addressGenerator;
			return fields;
		}

		/// <summary>
		/// Collects every failure message and returns false when any exist; focus ends on the last
		/// field that failed.
		/// </summary>
		private bool ValidateData(out ArrayList errorMessages)
		{
			ArrayList messages = new ArrayList();

			if (_data == null || !_data.Tables.Contains("INSURANCECOMPANY") || _data.Tables["INSURANCECOMPANY"].Rows.Count < 1)
			{
				messages.Add("Invalid data");
			}
			else
			{
				// Validate Insurance Company name
				DataRow row = _data.Tables["INSURANCECOMPANY"].Rows[0];
                object name = row["InsuranceCompanyName"];
				// A non-string value such as DBNull, or an empty string, counts as no name.
				if (name == null || typeof(string) != name.GetType() || ((string) name).Length < 1)
				{
					messages.Add("Please provide an insurance company name.");
					_detail.SetFocusToInsuranceCompanyName();
				}
                if (SpecialCharactersHelper.HasInvalidCharacters(name.ToString()))
                {
                    messages.Add(SpecialCharactersHelper.ToErrorMessage("Insurance Company Name", false));
                }

				// Validate EDI Clearinghouse POP ID
				name = String.Concat(row["EDIPayerNumber"]);

				object bl = row["EClaimsAccepts"];
				bool b = bl == null || typeof(bool) != bl.GetType();
				// Since && binds tighter than ||, this fails when EClaimsAccepts is not a bool, or
				// is true with an empty payer number; for example true with EDIPayerNumber DBNull
				// gives "" and fails.
				if (b || ((bool)bl) && ((string) name).Length < 1)
				{
					messages.Add("Sorry, you must select an Electronic Payer Connection to if you want to enable electronic claims for this Payer.\nPlease disable electronic claims or select the Electronic Payer Connection to continue.");
					_detail.SetFocusToEDIPayerID();
				}
			}

			errorMessages = messages;
			if (messages.Count > 0)
			{
				return false;
			}
			return true;
		}

		private bool IsAccountSpecificDataDirty()
		{
			// _originalData is copied in PopulateDetail before lookup tables are merged into
			// _data. In the shared-data path it is copied in PopulateSharedDetail.
			DataTable originalTable = _originalData.Tables["INSURANCECOMPANY"];
			DataTable currentTable = _data.Tables["INSURANCECOMPANY"];

			// Rows are compared by position and values by their string form; the first difference
			// outside the practice columns returns true, so changing only AcceptAssignment returns
			// false.
			for (int i = 0; i < originalTable.Rows.Count; i++)
			{
				foreach (DataColumn column in originalTable.Columns)
				{
					if (!Array.Exists(_PracticeSettingDataColumns, c => c == column.ColumnName))
					{
						string originalValue = originalTable.Rows[i][column.ColumnName].ToString();
						string currentValue = currentTable.Rows[i][column.ColumnName].ToString();
						if (originalValue != currentValue)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private void DisplayErrors(ArrayList errorMessages)
		{
			string text = "";
			foreach (string message in errorMessages)
			{
				// Each message is followed by a newline, including the last one.
				text = text + message + "\n";
			}
			_detail.DisplayErrorMessage = text;
		}

		private object GetReviewCodeData()
		{
			// Review codes: the empty code is practice-specific and "R" applies to all practices,
			// matching the "R" tests in save and load.
			return new DataTable
			{
				Columns = {"Code", "Name"},
				Rows = {
					new object[] {"", "Practice Specific"},
					new object[] {"R", "All Practices"}
				}
			};
		}

		private object GetAnesthesiaTypeData()
		{
			return new DataTable
			{
				Columns = {"Code", "Name"},
				Rows =
				{
					new object[] {"U", "Units"},
					new object[] {"M", "Minutes"}
				}
			};
		}

		protected DataSet GetColumnData(string key)
		{
			DataSet dsColumns = new DataSet();
			// Column definitions are XML stored as a named resource under the given key, here the
			// task name.
			string columns = (string) LoadNamedResource(key, "ColumnDefinitions");

			dsColumns.ReadXml(new StringReader(columns));
			return dsColumns;
		}

		/// <summary>
		/// Returns null when an exception is thrown; a failed response is reported here and still
		/// returned to the caller.
		/// </summary>
		private QueryServiceResponse FetchPayerPracticesData()
		{
			QueryServiceResponse response = null;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IInsurancePlanBroker ipb = BrokerFactory.GetInsurancePlanBroker();

				response = ipb.GetInsuranceCompanyPractices(_companyID, _currentCriteria);
				if (response.Success == false)
				{
					ExceptionHandler.HandleServiceResponseError(response);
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

			return response;
		}

		protected virtual void PopulatePayersPracticesGrid()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				QueryServiceResponse response = FetchPayerPracticesData();

				if (response != null)
				{
					if (response.Success == false)
					{
						ExceptionHandler.HandleServiceResponseError(response);
						return;
					}

					// The grid is shown only when more than one practice uses this company; with
					// zero or one, both the practices panel and the grid are hidden.
					if (response.TotalRecords > 1)
					{
						// StartIndex is 1-based: a response with StartRecord 15 and 15 rows shows
						// 16 to 30.
						_detail.PayersPracticesGrid.StartIndex = response.StartRecord + 1;
						_detail.PayersPracticesGrid.EndIndex = response.StartRecord + response.ResponseRecords;
						_detail.PayersPracticesGrid.TotalCount = response.TotalRecords;
						_detail.PayersPracticesGrid.Columns = GetColumnData(TaskName);
						_detail.PayersPracticesGrid.DataSource = response.Data.Tables[0];

						if (response.TotalRecords == 0)
						{
							_detail.PayersPracticesGrid.GridMessage = _noItemsInListMessage;
						}
						else
						{
							_detail.PayersPracticesGrid.GridMessage = string.Empty;
						}

						_bindingManager = _detail.PayersPracticesGrid.BindingContext[_detail.PayersPracticesGrid.DataSource];

						ToggleButtons(response.Data.Tables[0]);
					}
					else
					{
						_detail.PayersPracticesVisible = false;
						_detail.PayersPracticesGrid.Visible = false;
					}
				}
				else
				{
					//If error or no records came back, make sure that we have no next page.
					ToggleButtons(false);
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
		/// This method toggles the buttons to the data in the table passed.
		/// </summary>
		protected void ToggleButtons(DataTable data)
		{
			// The pager is visible only when the page returned rows.
			ToggleButtons(data.Rows.Count > 0);
		}

		/// <summary>
		/// This method toggles the buttons to the boolean passed.
		/// </summary>
		protected void ToggleButtons(bool enable)
		{
			if (_showPractices)
			{
				_detail.PayersPracticesGrid.PagerVisible = enable;
			}
		}

		protected void Event_GridNextClicked(object sender, EventArgs args)
		{
			OnGridNextClicked();
		}

		/// <summary>
		/// Fetches and displays the next page of practices.
		/// </summary>
		protected virtual void OnGridNextClicked()
		{
			// EndIndex equals the zero-based start of the next page: after rows 1 to 15,
			// StartRecord becomes 15.
			_currentCriteria.StartRecord = _detail.PayersPracticesGrid.EndIndex;
			PopulatePayersPracticesGrid();

			if (GridNextClicked != null)
			{
				GridNextClicked(this, new EventArgs());
			}
		}

		protected void Event_GridPreviousClicked(object sender, EventArgs args)
		{
			OnGridPreviousClicked();
		}

		/// <summary>
		/// Fetches and displays the previous page of practices.
		/// </summary>
		protected virtual void OnGridPreviousClicked()
		{
			// With StartIndex 16 and page size 15 this gives 0; smaller results are clamped to 0.
			int newStartPosition = _detail.PayersPracticesGrid.StartIndex - _pageSize - 1;
			if (newStartPosition < 0)
			{
				newStartPosition = 0;
			}
			_currentCriteria.StartRecord = newStartPosition;
			PopulatePayersPracticesGrid();

			if (GridPreviousClicked != null)
			{
				GridPreviousClicked(this, new EventArgs());
			}
		}
	}
}
