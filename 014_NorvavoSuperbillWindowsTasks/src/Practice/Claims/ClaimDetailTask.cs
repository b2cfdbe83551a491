/*
 * Drives the edit screen for one claim. It loads lookup lists and the claim's data set through
 * broker calls and binds them to a ClaimDetailControl, which also hosts a payment transaction
 * plugin, a transaction pane with an actions menu, and an optional audit log browser. The
 * constructor must run in order: controls and plugins first, then general lookup data, then claim
 * data, because binding the claim searches the doctor list and hands tables to the payment plugin.
 * Results from child selector tasks funnel into UpdateUIWithData, while encounter edits, applied
 * transactions and deletions refetch the whole claim through BindClaimData. Saving validates the
 * bound rows, commits pending edits and sends the data set back, and OnUnload reports the _result
 * flag and a memo-transaction flag to the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Norvavo.IO.OpenPackaging;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Properties;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    /// <summary>
    /// Provides the editing interface for the Claim information and links to view in connected tasks.
    /// </summary>
    /// 
    [TaskName("Claim Detail")]
    [HelpTopicId("139", HelpTopicIdType.Sales)]
    public class ClaimDetailTask
        : GenericDetailTaskController, IDisposable
    {
        #region Constants

        /// <summary>
        /// TitleFormatShort is the fallback used when the data set, claim row, patient name or
        /// patient ID is missing; TitleFormat takes claim ID, patient name, pronoun part, birth
        /// date and patient ID in that order, as filled by GenerateTitle.
        /// </summary>
        private const string TitleFormatShort = "Edit Claims ({0})";
        private const string TitleFormat = "Edit Claim ({0}) - {1}{2}{3} ({4})";

        /// <summary>
        /// Table names as they appear in the broker data sets; FetchClaimData and FetchGeneralData
        /// merge the doctor and clearinghouse tables under these same names, so one set of keys
        /// serves both data sets.
        /// </summary>
        private const string _ClaimTable = "CLAIM";
        private const string _ClaimTransactionsTable = "CLAIMTRANSACTIONS";
        private const string _EncounterTable = "ENCOUNTER";
        private const string _EncounterProcedureTable = "ENCOUNTERPROCEDURE";
        private const string _DoctorsTable = "DOCTORS";
        private const string _ServiceLocationsTable = "SERVICELOCATIONS";
        private const string _ProcedureModifierTable = "PROCEDUREMODIFIERS";
        private const string _EDIServiceNoteReferenceTypesTable = "EDISERVICENOTEREFERENCETYPES";
        private const string _TypeOfServiceTable = "TYPESOFSERVICE";
        private const string _ClearinghousesTable = "CLEARINGHOUSES";

        private const string _PatientSelectConfirmPrompt =
            "Selecting a different patient will reset the case and reassign ALL claims\nrelating to the encounter associated with this claim; continue?";

        private const string _PatientCaseSelectConfirmPrompt =
            "Selecting a case will reassign ALL claims relating to\nthe encounter associated with this claim; continue?";

        private const string _ClaimTransactionConfirmPrompt = "Are you sure you want to delete the latest transaction?";

        private const string _ErrorUnableToIdentifyLatestTransaction = "Unable to identify the latest transaction!";

        /// <summary>
        /// Type code of the claim-created transaction; GetLatestTransactionId refuses to return the
        /// latest transaction when its upper-cased code equals this value.
        /// </summary>
        private const string _ClaimCreatedTransaction = "CST";
        private const string _ClaimCreatedUndeletable = "Sorry, you can't delete a 'Claim created' transaction.";

        private const string _ClaimDeletedError = "This claim was deleted please click cancel";

        private const string _ValidationErrorInvalidData = "Invalid Data.";
        private const string _ValidationErrorPatient = "You must select a valid patient.";
        private const string _ValidationErrorPatientCase = "You must select a valid case.";
        private const string _ValidationErrorProvider = "You must select a valid provider.";
        private const string _ValidationErrorDateOfService = "You must select a valid service date.";
        private const string _ValidationErrorPlaceOfService = "You must select a valid place of service.";
        private const string _ValidationErrorProcedure = "You must select a valid procedure.";
        private const string _ValidationErrorUnit = "You must enter a valid unit amount.";
        private const string _ValidationErrorCharge = "You must enter a valid charge amount.";
        private const string _ValidationErrorPostingDate = "Changes were not saved due to the Closing Books Date being more recent than this claim's Posting Date";
        private const string _ValidationErrorEDIServiceNote = "You must enter a line note text or select None as a note reference code";
        private const string ValidationNdcFormat = "You must enter a valid 11 digits format for NDC. (Get more information about format <a href=\"https://help.example/codes/ndc/converting-ndcs-from-10-to-11-digits\"> here)</a>.";
        private const string ValidationNdcUnitCountFormat = "You must enter a valid unit count (UC).";
        private const string ValidationNdcUnitMeasureFormat = "You must enter a valid unit of measure (UM).";

        /// <summary>
        /// Used by Event_DeleteLastTransaction when the latest transaction was posted on or before
        /// the closing-the-books date.
        /// </summary>
        private const string MSG_TRANSACTION_IS_CLOSED = "Sorry, you cannot delete a transaction that belongs to a closed period.";
        private const string MSG_CONFIRM_DELETE_CLOSED_TRANSACTION = "The latest transaction belongs to a closed period. Are you sure you want to delete the latest transaction?";

        private const string _TimelyFilingReportMenuItemText = "Proof of Timely Filing";

        #endregion Constants

        /// <summary>
        /// True only when the single encounter row has been modified and its current PatientCaseID
        /// differs from the loaded one; SaveClaimData passes this to UpdateClaimDetail. An
        /// unmodified row, or a modified row whose case is unchanged, gives false. Reads Rows[0],
        /// so the encounter table must hold a row.
        /// </summary>
        private bool ReassignClaims
        {
            get
            {
                DataRow dr = _claimData.Tables[_EncounterTable].Rows[0];
                if (dr.RowState == DataRowState.Modified)
                {
                    if (((int)dr["PatientCaseID", DataRowVersion.Original]) != ((int)dr["PatientCaseID", DataRowVersion.Current]))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Patient of the currently bound encounter, or -1 when the encounter manager does not
        /// exist yet, has no current row, or PatientID is DBNull; callers test for a value above
        /// zero before opening patient tasks or alerts.
        /// </summary>
        private int PatientID
        {
            get
            {
                DataRowView current = _encounterBM != null ? _encounterBM.Current as DataRowView : null;

                return (current != null && DBNull.Value != current["PatientID"]) ? (int)current["PatientID"] : -1;
            }
        }

        /// <summary>
        /// True when the current claim row's status code is "C"; BindClaimData uses it to force the
        /// detail control read-only. With no current row it returns false.
        /// </summary>
        private bool ClaimCompleted
        {
            get
            {
                DataRowView current = _claimBM.Current as DataRowView;
                if (current != null)
                {
                    if ("C" == Convert.ToString(current["ClaimStatusCode"]))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when the current claim row has payer status "R00" or clearinghouse status "R";
        /// BindClaimData combines it with a feature flag and a rejected transaction to decide
        /// whether the rejection-reason button stays.
        /// </summary>
        private bool ClaimRejected
        {
            get
            {
                DataRowView current = _claimBM.Current as DataRowView;
                return current != null
                       && (Convert.ToString(current["CurrentPayerProcessingStatusTypeCode"]) == "R00" ||
                            Convert.ToString(current["ClearinghouseProcessingStatus"]) == "R");
            }
        }

        #region Private Data Members

        /// <summary>
        /// -1 marks an unset ID. GenerateTitle fills _patientDOB and _patientID, and
        /// Event_Detail_ShowCaseDetail later passes them to the Case Detail task.
        /// </summary>
        private int _practiceID = -1;
        private int _claimID = -1;
        private string _patientDOB = string.Empty;
        private int _patientID = -1;
        /// <summary>
        /// Stays null until a save succeeds, then records whether any MEM transaction rows exist;
        /// OnUnload hands it to the caller as ContainsMemoTransactions.
        /// </summary>
        private bool? _claimContainsMemoTransactions = null;

        private Controls.ClaimDetailControl _detail = null;
        private Plugins.Payment.PaymentTransactionPlugin _paymentTransactionPlugin = null;
        private Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.ClaimBrowserTransactionPane _transactionControl = null;
        private Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls.ClaimTransactionPanePlugin _transactionPanePlugin = null;
        private ClaimTransactionsMenuHelper _transactionsMenuHelper;

        private ClaimType _claimType;
        /// <summary>
        /// Set by RefreshTransactionPane from the summary row's assignee name and passed by
        /// RefreshTransactionMenu to the actions menu helper.
        /// </summary>
        private bool assignedToPatient = false;
        private int _customerID;
        private string _customerName;

        /// <summary>
        /// _claimData is replaced on each BindClaimData call, _generalData holds lookup tables
        /// loaded once in the constructor, and _extraData is the claim summary view whose first row
        /// drives the transaction menu.
        /// </summary>
        private DataSet _claimData = null;
        private DataSet _generalData = null;
        private DataView _extraData = null;
        private DataTable _claimTransactionsData = null;
        private BindingContext _bindingContext = null;

        /// <summary>
        /// Currency managers over the default views of the claim, encounter and encounter-procedure
        /// tables, taken from a new BindingContext on each reload; validation and saving read their
        /// Current rows and call EndCurrentEdit.
        /// </summary>
        private CurrencyManager _claimBM = null;
        private CurrencyManager _encounterBM = null;
        private CurrencyManager _encounterProcedureBM = null;

        /// <summary>
        /// Set whenever the claim or its transactions change (save, applied or deleted transaction,
        /// encounter edit) and reported to the caller from OnUnload.
        /// </summary>
        private bool _result = false;
        private ClosingTheBooksDate _ClosingDT = null;
        #endregion Private Data Members

        /// <summary>
        /// Created only for users with the MngDeepAudit permission; _auditType is the fixed third
        /// path segment of the audit page URL.
        /// </summary>
        private GenericHtml5Plugin _auditClaimLog;
        private string _auditType = "6";

        /// <summary>
        /// InitializeControls creates _detail and the payment plugin, InitTransactionPane needs
        /// _detail, and BindGeneralData must precede BindClaimData because the latter searches the
        /// general doctor table. The title is built last from the loaded claim data.
        /// </summary>
        public ClaimDetailTask(int practiceID, int claimID, ClosingTheBooksDate ClosingDT, int customerID, string customerName)
        {
            _practiceID = practiceID;
            _claimID = claimID;
            _ClosingDT = ClosingDT;
            _customerID = customerID;
            _customerName = customerName;

            InitializeControls();
            InitTransactionPane();

            BindGeneralData();
            BindClaimData();

            SetTitle(GenerateTitle(_claimData));
        }

        /// <summary>
        /// Creates the detail control, which also becomes the base _control, and wires its buttons
        /// and selector links to the handlers below; Ctrl+S runs the same Event_Save as the save
        /// button. The payment plugin is created here so it exists before BindClaimData assigns its
        /// data sources.
        /// </summary>
        private void InitializeControls()
        {
            _control = _detail = new Controls.ClaimDetailControl(_practiceID, _ClosingDT);

            _detail.BindingContext = _bindingContext;
            _detail.Dock = DockStyle.Fill;

            _detail.Cancel += Event_Cancel;
            _detail.Save += Event_Save;

            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));

            InitPaymentTransactionPlugin();

            _detail.DeleteLastTransaction += Event_DeleteLastTransaction;

            _detail.ShowPatientSelect += Event_Detail_ShowPatientSelect;
            _detail.ShowPatientDetail += Event_Detail_ShowPatientDetail;
            _detail.ShowCaseSelect += Event_Detail_ShowCaseSelect;
            _detail.ShowCaseDetail += Event_Detail_ShowCaseDetail;
            _detail.ShowProcedureSelect += Event_Detail_ShowProcedureSelect;
            _detail.ShowDiagnosis1Select += Event_Detail_ShowDiagnosisSelect;
            _detail.ShowDiagnosis2Select += Event_Detail_ShowDiagnosisSelect;
            _detail.ShowDiagnosis3Select += Event_Detail_ShowDiagnosisSelect;
            _detail.ShowDiagnosis4Select += Event_Detail_ShowDiagnosisSelect;
            _detail.ShowEncounterDetail += Event_Detail_ShowEncounterDetail;
            _detail.ViewRejectionReason += Event_Detail_ViewRejectionReason;
        }

        private void InitTransactionPane()
        {
            // The pane plugin calls back through UpdateClaimInfo to refresh menu and pane, and
            // through TransactionPanePlugin_TransactionApplied to refetch the claim.
            _transactionPanePlugin = new Controls.ClaimTransactionPanePlugin(_practiceID, _ClosingDT, Browser: true);
            _transactionPanePlugin.UpdateClaimInfo = TransactionPaneTask_UpdateClaimInfo;
            _transactionPanePlugin.TransactionPanePlugin_TransactionApplied = TransactionPaneTask_TransactionApplied;

            _transactionControl = _transactionPanePlugin.TransactionControl;
            _detail.SetMenuControl(_transactionControl);
            AttachPluginControl((Panel)_transactionControl.Parent, _transactionPanePlugin);

            // The helper owns the actions context menu. The timely filing item is made visible
            // here, and only IsTfFeatureAvailableForClearinghouseCallback enables it later.
            _transactionsMenuHelper = new ClaimTransactionsMenuHelper(_transactionPanePlugin, _practiceID, this);
            _transactionsMenuHelper.UpdateContextMenuItem(_TimelyFilingReportMenuItemText, item => { item.Visible = true; });
            _control.ContextMenuStrip = _transactionsMenuHelper.ActionsContextMenu;

            _detail.TransactionsMenuButton.Click += Event_Action_Click;
            _detail.MenuControl.SizeChanged += Menu_SizeChanged;
        }

        /// <summary>
        /// The summary is fetched first because both the menu and the pane read _extraData.
        /// </summary>
        private void UpdateUI()
        {
            RefreshExtraData();
            RefreshTransactionMenu();
            RefreshTransactionPane();
        }

        /// <summary>
        /// Maps the summary row's Status and Uncollectible values to mode flags for the transaction
        /// pane and the actions menu. Example: status "Pending Patient" on a collectible claim sets
        /// showPrintClaim, showClaimPending and showCollectible, so the pane gets
        /// noResponseOrPendingMode and unCollectibleMode. Status "Completed" instead gives
        /// settledClaimMode and turns on the payment entries. Expects _extraData to hold at least
        /// one row.
        /// </summary>
        private void RefreshTransactionMenu()
        {
            var showPrintClaim = false;
            var showPayment = false;
            var showClaimNoResponse = false;
            var showClaimPending = false;
            var showClaimDenied = false;
            var showCollectible = false;
            var showModifyCollections = false;

            // Without clearinghouse management permission the pane is disabled and no mode is set;
            // the actions menu is still updated below, with hasRecordPayment as its print
            // permission.
            bool hasAccessSettingsClearingHouseManagement = SystemSettingsController.HasPermission(SecurityPermission.AccessSettingsClearingHouseManagement);
            bool hasRecordPayment = SystemSettingsController.HasPermission(SecurityPermission.RecordPayments);

            // The comparison with "Completed" is case-sensitive, while the status checks below
            // ignore case.
            string currentTransactionStatus = _extraData[0]["Status"].ToString();

            if (!(currentTransactionStatus == "Completed"))
                showPrintClaim = true;
            else
            {
                showPayment = true;
            }

            if (currentTransactionStatus.Equals("no response", StringComparison.OrdinalIgnoreCase))
            {
                showClaimNoResponse = true;
            }
            else if (currentTransactionStatus.Equals("pending insurance", StringComparison.OrdinalIgnoreCase)
                || currentTransactionStatus.Equals("pending patient", StringComparison.OrdinalIgnoreCase))
            {
                showClaimPending = true;
            }
            else if (currentTransactionStatus.Equals("Denied", StringComparison.OrdinalIgnoreCase))
            {
                showClaimDenied = true;
            }
            else
            {
                showClaimDenied = false;
            }

            // Uncollectible is parsed from its text, so it must read as a Boolean such as "True"
            // or "False"; other text throws. A true value offers the modify-collections entries, a
            // false one the uncollectible entries.
            var claimUncollectible = Convert.ToBoolean(_extraData[0]["Uncollectible"].ToString());
            if (claimUncollectible)
            {
                showModifyCollections = true;
            }
            else
            {
                showCollectible = true;
            }

            if (!hasAccessSettingsClearingHouseManagement)
            {
                _transactionControl.Enabled = false;
            }
            else
            {
                _transactionControl.SetMode(
                    bulkMode: false,
                    settledClaimMode: !showPrintClaim,
                    noResponseOrPendingMode: showClaimNoResponse || showClaimPending,
                    denialMode: showClaimDenied,
                    unCollectibleMode: showCollectible,
                    collectibleMode: showModifyCollections);
            }

            _transactionsMenuHelper.UpdateActionsContextMenu(
                numRows: 1,
                _completedSelected: showPayment,
                _noResponseSelected: showClaimNoResponse,
                _pendingSelected: showClaimPending,
                assignedToPatient: assignedToPatient,
                _printPermission: hasRecordPayment,
                _deniedSelected: showClaimDenied,
                _unCollectibleSelected: showCollectible,
                _collectibleSelected: showModifyCollections);
        }

        /// <summary>
        /// Pushes the single summary row to the pane plugin as one-element claim, encounter and row
        /// lists; with zero or several summary rows nothing is sent. It also sets assignedToPatient
        /// when the row's assignee name is "patient" in any case.
        /// </summary>
        private void RefreshTransactionPane()
        {
            if (_extraData.Table.Rows.Count == 1)
            {
                DataRow dataRow = _extraData.Table.Rows[0];
                decimal balance = 0m;
                int claimID = 1;
                int claimCount = -1;
                DateTime claimCreatedDate = DateTime.MinValue;
                DateTime firstClaimBillDate = DateTime.MinValue;

                // TryParse writes 0 or DateTime.MinValue to its out variable on failure, so the
                // initial values above are replaced either way; for example, an unparsable ClaimID
                // becomes 0.
                int.TryParse(dataRow["ClaimID"].ToString(), out claimID);
                int.TryParse(dataRow["ClaimCount"].ToString(), out claimCount);
                DateTime.TryParse(dataRow["CreatedDate"].ToString(), out claimCreatedDate);
                DateTime.TryParse(dataRow["FirstBillDate"].ToString(), out firstClaimBillDate);
                assignedToPatient = dataRow["AssignedToDisplayName"].ToString().ToLower() == "patient";
                // A DBNull balance is sent as 0.
                balance = dataRow["Balance"] != DBNull.Value ? Convert.ToDecimal(dataRow["Balance"]) : 0m;

                var claimIDs = new System.Collections.Generic.List<int>(new int[1]  { claimID });
                var encounterIDs = new System.Collections.Generic.List<int>();
                int encounterId = Convert.ToInt32(dataRow["EncounterID"]);
                encounterIDs.Add(encounterId);
                var dataRowList = new System.Collections.Generic.List<System.Data.DataRow>();
                dataRowList.Add(dataRow);

                _transactionPanePlugin.UpdatedClaimInfo(claimID, claimCreatedDate, firstClaimBillDate, balance, claimIDs, dataRowList, encounterIDs, claimCount);
            }
        }

        /// <summary>
        /// Called by the pane plugin after claim information changes; re-derives menu modes and
        /// pane data from the current _extraData without fetching a new summary.
        /// </summary>
        private void TransactionPaneTask_UpdateClaimInfo()
        {
            RefreshTransactionMenu();
            RefreshTransactionPane();
        }

        /// <summary>
        /// Called after the pane applies a transaction; refetches the claim, which also refreshes
        /// the summary through UpdateUI, and marks the result as changed.
        /// </summary>
        private void TransactionPaneTask_TransactionApplied()
        {
            BindClaimData();
            _result = true;
        }

        /// <summary>
        /// Requests the claim summary with an exact match on ClaimID and the "All" filter. If the
        /// call fails or returns null, _extraData keeps its previous view.
        /// </summary>
        private void RefreshExtraData()
        {
            IClaimBroker claimBroker = BrokerFactory.GetClaimBroker();
            SearchCriteria criteria = new SearchCriteria
            {
                ExactMatch = true,
                Query = _claimID.ToString(),
                QueryDomain = "ClaimID"
            };

            QueryServiceResponse response = claimBroker.GetClaimSummary(_practiceID, "All", criteria, "", "");

            if ((response != null) && response.Success)
            {
                _extraData = new DataView(response.Data.Tables["CLAIMS"]);
            }
        }

        /// <summary>
        /// Loads remittance remarks and adjustment reasons for the plugin; an unsuccessful call
        /// leaves an empty DataTable in its place. The plugin runs in claim-detail mode for this
        /// claim, and its navigation events open other tasks.
        /// </summary>
        private void InitPaymentTransactionPlugin()
        {
            DataTable remarksData = new DataTable();
            QueryServiceResponse remarksResponse = BrokerFactory.GetSharedGeneralBroker().GetRemittanceRemarks();
            if (remarksResponse.Success)
            {
                remarksData = remarksResponse.Data.Tables["RemittanceRemark"];
            }

            DataTable reasonData = new DataTable();
            QueryServiceResponse reasonResponse = BrokerFactory.GetGeneralBroker().GetAdjustmentReasons();
            if (reasonResponse.Success)
            {
                reasonData = reasonResponse.Data.Tables[0];
            }

            _paymentTransactionPlugin = new Plugins.Payment.PaymentTransactionPlugin(remarksData, reasonData, claimDetail: true);
            _paymentTransactionPlugin.ClaimDetailMode = true;
            _paymentTransactionPlugin.ClaimID = _claimID;
            _paymentTransactionPlugin.RemoveUnassociatedERAs = true;

            _paymentTransactionPlugin.ShowEncounter += PaymentTransactionPlugin_ShowEncounter;
            _paymentTransactionPlugin.ShowERA += PaymentTransactionPlugin_ShowERA;
            _paymentTransactionPlugin.ShowInsurancePlan += PaymentTransactionPlugin_ShowInsurancePlan;
            _paymentTransactionPlugin.ShowInsurancePolicy += PaymentTransactionPlugin_ShowInsurancePolicy;
            _paymentTransactionPlugin.ShowPayment += PaymentTransactionPlugin_ShowPayment;

            AttachPluginControl(_detail.ClaimTransactionsPluginPanel,
                                _paymentTransactionPlugin);
        }

        /// <summary>
        /// Fetches the claim again and rebinds everything: currency managers, plugin data sources,
        /// read-only state, the rejection button, the doctor list and the control's data. It runs
        /// at construction and after encounter edits, transaction deletions and applied
        /// transactions. A failed fetch returns early and keeps the old bindings; an empty claim
        /// table shows the deleted overlay instead of binding the control.
        /// </summary>
        private void BindClaimData()
        {
            // initial fetch or reload
            _claimData = FetchClaimData(_claimID);

            if (_claimData == null)
            {
                return;
            }

            // Each reload builds a new BindingContext and takes the currency managers for the new
            // tables' default views from it.
            _bindingContext = new BindingContext();

            _claimBM = (CurrencyManager)_bindingContext[_claimData.Tables[_ClaimTable].DefaultView];
            _encounterBM = (CurrencyManager)_bindingContext[_claimData.Tables[_EncounterTable].DefaultView];
            _encounterProcedureBM = (CurrencyManager)_bindingContext[_claimData.Tables[_EncounterProcedureTable].DefaultView];

            // The transaction and clearinghouse tables reach the payment plugin only when the
            // broker returned a transactions table; otherwise _claimTransactionsData keeps its
            // earlier value.
            if (_claimData.Tables.Contains(_ClaimTransactionsTable))
            {
                _claimTransactionsData = _claimData.Tables[_ClaimTransactionsTable];
                _paymentTransactionPlugin.ClearinghouseDataSource = _claimData.Tables[_ClearinghousesTable];
                _paymentTransactionPlugin.ClaimTransactionsDataSource = _claimTransactionsData.DefaultView;
            }

            // An empty claim table means the claim was deleted; ShowRecordNoLongerExists covers
            // the editor and the rest of the binding is skipped.
            if (_claimData.Tables[_ClaimTable].Rows.Count == 0)
            {
                ShowRecordNoLongerExists();
                return;
            }

            _detail.ClaimType = _claimType;
            _detail.ForceReadOnly = ClaimCompleted;
            _detail.Editing = true;

            // The rejection reason button is removed unless the practice has the rejection-support
            // feature on, the claim is flagged rejected, and a transaction described as rejected
            // exists.
            var enabledRejectionSupport = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-claim-rejection-support");
            var showRejectionSupport = enabledRejectionSupport && ClaimRejected && GetLatestRejectTransaction() != null;

            if (!showRejectionSupport)
            {
                _detail.RemoveButton(_detail.ViewRejectionReasonButton);
            }

            _detail.ClaimTransactionBindingSource = _paymentTransactionPlugin.ClaimTransactionBindingSource;

            // The general doctor table holds only active providers. When the encounter's doctor is
            // not among them, its detail is fetched and added so that the doctors view given to
            // the control contains it.
            bool doctorIncluded = false;
            int doctorID = (int)(_claimData.Tables[_EncounterTable].Rows[0]["DoctorID"]);
            foreach (DataRow doctorRow in _generalData.Tables[_DoctorsTable].Rows)
            {
                if ((int)(doctorRow["DoctorID"]) == doctorID)
                {
                    doctorIncluded = true;
                    break;
                }
            }

            if (!doctorIncluded)
            {
                IDoctorBroker broker = BrokerFactory.GetDoctorBroker();
                QueryServiceResponse response = broker.GetDoctorDetail(doctorID);
                if ((response.Success) &&
                    response.Data.Tables["Doctor"] != null &&
                    response.Data.Tables["Doctor"].Rows.Count > 0)
                {
                    DataRow doctorDataRow = response.Data.Tables["Doctor"].Rows[0];

                    //NOTE
                    //since this datatable is an intersection we need to fudge the requrired columns
                    DataRow newDataRow = _generalData.Tables[_DoctorsTable].NewRow();
                    newDataRow["FirstName"] = doctorDataRow["FirstName"];
                    newDataRow["LastName"] = doctorDataRow["LastName"];
                    newDataRow["MiddleName"] = doctorDataRow["MiddleName"];
                    newDataRow["Degree"] = doctorDataRow["Degree"];
                    newDataRow["DoctorID"] = doctorDataRow["DoctorID"];

                    _generalData.Tables[_DoctorsTable].Rows.Add(newDataRow);
                    // AcceptChanges leaves the added row Unchanged, so it does not count as a
                    // pending insert in the general data.
                    newDataRow.AcceptChanges();
                }
            }

            _detail.Data = _claimData;
            _detail.ClosingDT = _ClosingDT;
            // The pane plugin gets the single claim ID before UpdateUI pushes the summary row.
            _transactionPanePlugin.ClaimIDs = new System.Collections.Generic.List<int>(new int[1] { _claimID });
            UpdateUI();

            // Timely filing values are worked out only when the claim row has a clearinghouse
            // tracking number.
            if (_claimData.Tables[_ClaimTable].Rows[0]["ClearinghouseTrackingNumber"] != System.DBNull.Value)
            {
                DetermineTimelyFilingValues(_claimTransactionsData, _claimData.Tables[_ClearinghousesTable]);
            }
        }

        /// <summary>
        /// Hands the lookup tables to the detail control and skips any table whose broker call
        /// failed. For EDI service note references and types of service it works on copies. Each
        /// copy gets a "None" row with a null Code and SortOrder 1, while other rows default to 0.
        /// The view sorts by SortOrder descending, so "None" is listed first.
        /// </summary>
        private void BindGeneralData()
        {
            _generalData = FetchGeneralData();

            // set both data views
            if (_generalData.Tables.Contains(_DoctorsTable))
            {
                _detail.Doctors = _generalData.Tables[_DoctorsTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_ServiceLocationsTable))
            {
                _detail.ServiceLocations = _generalData.Tables[_ServiceLocationsTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_ProcedureModifierTable))
            {
                _detail.ProcedureModifiers = _generalData.Tables[_ProcedureModifierTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_EDIServiceNoteReferenceTypesTable))
            {
                // Copying keeps the extra column and row out of _generalData; Code must allow null
                // so the None row can carry DBNull.
                DataTable tempTable = _generalData.Tables[_EDIServiceNoteReferenceTypesTable].Copy();
                DataHelper.AddColumn(tempTable, "SortOrder", typeof(int));
                tempTable.Columns["SortOrder"].DefaultValue = 0;
                tempTable.Columns["Code"].AllowDBNull = true;

                DataRow noRow = tempTable.NewRow();
                noRow["Code"] = DBNull.Value;
                noRow["Definition"] = "None";
                noRow["SortOrder"] = 1;
                tempTable.Rows.Add(noRow);

                DataView tempView = new DataView(tempTable);
                tempView.Sort = "SortOrder DESC";
                _detail.EDIServiceNoteReferenceTypes = tempView;
            }

            if (_generalData.Tables.Contains(_TypeOfServiceTable))
            {
                DataTable tempTable = _generalData.Tables[_TypeOfServiceTable].Copy();
                DataHelper.AddColumn(tempTable, "SortOrder", typeof(int));
                tempTable.Columns["SortOrder"].DefaultValue = 0;
                tempTable.Columns["Code"].AllowDBNull = true;

                DataRow noRow = tempTable.NewRow();
                noRow["Code"] = DBNull.Value;
                noRow["Description"] = "None";
                noRow["SortOrder"] = 1;
                tempTable.Rows.Add(noRow);

                DataView tempView = new DataView(tempTable);
                tempView.Sort = "SortOrder DESC";
                _detail.TypesOfService = tempView;
            }

            if (_generalData.Tables.Contains("UnitOfMeasure"))
            {
                _detail.NdcUnitOfMeasure = _generalData.Tables["UnitOfMeasure"].DefaultView;
            }
        }

        /// <summary>
        /// Patient alerts are shown only when the bound encounter has a patient, and the audit log
        /// is built only for users with MngDeepAudit.
        /// </summary>
        public override void OnLoadTask()
        {
            if (PatientID > 0) DisplayPatientAlerts(PatientID);

            if (SystemSettingsController.HasPermission(SecurityPermission.MngDeepAudit))
            {
                CreateEncounterLogHTMLPlugin();
            }

            base.OnLoadTask();
        }

        /// <summary>
        /// Builds the audit page path from the customer ID, practice ID, audit type, claim ID and
        /// the local time zone's standard name. The path is loaded through a login URL carrying a
        /// fresh token, with the path as redirect. Any exception while building the plugin clears
        /// CanAddHTMLPlugin on the detail control instead of failing the task load.
        /// </summary>
        private void CreateEncounterLogHTMLPlugin()
        {
            try
            {
                var url = string.Format("/audit/page/{0}/{1}/{2}/{3}?TimeZone={4}", 
                    SystemSettingsController.CustomerId, _practiceID.ToString(), _auditType, _claimID, System.TimeZone.CurrentTimeZone.StandardName);
                _auditClaimLog = new LegacyHtml5Plugin(GetAuthUrl(url), GetAuthUrl);
                _auditClaimLog.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
                _auditClaimLog.Browser.OnResourceRequested += Browser_OnResourceRequested;
                AttachPluginControl(_detail.LogControlPluginPanel, _auditClaimLog);
            }
            catch (System.Exception) 
            {
                _detail.CanAddHTMLPlugin = false;
            }
        }

        private void Browser_OnResourceRequested(object sender, DataEventArgs<IHtml5RequestResponse> args)
        {
            /**
            * Purpose: Browser_OnResourceRequested was firing from previously closed sessions
            * causing a 302 to be returned to a task that was not rendering.  The 302 would then
            * load the URL into Html5LoginPopup and Html5LoginBrowser, causing a previously closed
            * session to be reopened.
            * 
            * Workaround:  Only attempt to load the URL when the browser is actually going through its 
            * login handshake with the host (i.e. /login/reauthenticate).
            * 
            */
            IHtml5RequestResponse data = args.Data;
            IHtml5Request request = data.Request;
            // Only requests in the reauthentication handshake to a norvavo or localhost address
            // trigger a new token. Other requests, including those from sessions that were closed
            // earlier, are ignored.
            if (request.Url.Contains("/login/reauthenticate"))
            {
                if (request.Url.Contains("norvavo")
                    || request.Url.Contains("localhost"))
                {
                    //we want to kill the 302 request sent to the host and replace it with a new url: auth token GET
                    GetAuthUrl();
                }
            }
        }

        /// <summary>
        /// Passed to the audit plugin as its way to get a new login URL; it supplies no redirect.
        /// </summary>
        private string GetAuthUrl()
        {
            return GetAuthUrl(null);
        }

        /// <summary>
        /// Looks up the audit web service address by name, asks the authentication broker for a
        /// token, and formats the login URL. Example: token T and redirect
        /// "/audit/page/1/2/6/3?TimeZone=X" give the service address followed by
        /// "/login/index?Token=T&amp;Redirect=/audit/page/1/2/6/3?TimeZone=X". A null redirect
        /// leaves Redirect empty. If the token call fails, the error is reported and null is
        /// returned.
        /// </summary>
        private string GetAuthUrl(string redirect)
        {
            var publicDirectoryServiceRepository = new PublicDirectoryServiceRepository();
            string serviceUri;
            publicDirectoryServiceRepository.TryGetServiceAddressByName("K3.Web.Audit", out serviceUri);

            string authUrl = serviceUri + "/login/index?Token={0}&Redirect={1}";

            var authorizationBroker = BrokerFactory.GetAuthenticationBroker();
            var serviceResponse = authorizationBroker.GetAuthenticationToken();
            if (!serviceResponse.Success)
            {
                ExceptionHandler.HandleServiceResponseError(serviceResponse);
                return null;
            }

            // The token is the first column of the first row of the first result table.
            var authToken = serviceResponse.Data.Tables[0].Rows[0][0].ToString();

            return string.Format(authUrl, authToken, redirect);
        }

        /// <summary>
        /// Each activation puts keyboard focus on the payment plugin's transactions grid.
        /// </summary>
        public override void OnTaskActivated()
        {
            base.OnTaskActivated();

            _paymentTransactionPlugin._detail._general.TransactionsGrid.Focus();
        }

        /// <summary>
        /// The result and memo flag are reported after the payment plugin is detached and before
        /// the pane and menu are torn down. The memo flag is null when nothing was saved. The audit
        /// browser handler is removed, and Dispose runs last, after the base unload.
        /// </summary>
        protected override void OnUnload()
        {
            DetachPluginControl(_paymentTransactionPlugin);

            var objectResult = new Hashtable();
            objectResult.Add("ContainsMemoTransactions", _claimContainsMemoTransactions);
            OnResult(new HashtableResultObject(_result, objectResult));

            DetachPluginControl(_transactionPanePlugin);

            _transactionsMenuHelper.Dispose();
            _detail.TransactionsMenuButton.Dispose();
            _detail.MenuControl.Dispose();

            if (_auditClaimLog != null)
                _auditClaimLog.Browser.OnResourceRequested -= Browser_OnResourceRequested;

            base.OnUnload();

            Dispose();
        }

        private void Menu_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the transaction pane 10 pixels wider than the menu control.
            _transactionControl.Width = _detail.MenuControl.Width + 10;
        }

        private void Event_TabNext(object sender, EventArgs args)
        {
            _detail.TabNext();
        }

        private void Event_TabPrevious(object sender, EventArgs args)
        {
            _detail.TabPrevious();
        }

        /// <summary>
        /// Closes without saving the form, but server-side changes already made, such as deleted or
        /// applied transactions and encounter edits, are still reported through _result.
        /// </summary>
        private void Event_Cancel(object sender, EventArgs args)
        {
            Close();
        }

        /// <summary>
        /// SaveClaimDetail runs before validation so the control's pending values reach the bound
        /// rows first. When validation fails, every collected message is shown and the task stays
        /// open.
        /// </summary>
        private void Event_Save(object sender, EventArgs args)
        {
            _detail.SaveClaimDetail();
            System.Collections.ArrayList alErrorMessages;
            if (!ValidateData(out alErrorMessages))
            {
                DisplayErrors(alErrorMessages);
                return;
            }

            #region Reconcile Edits

            // EndCurrentEdit commits in-progress edits of the three bound rows before they are
            // inspected and sent.
            _claimBM.EndCurrentEdit();
            _encounterBM.EndCurrentEdit();
            _encounterProcedureBM.EndCurrentEdit();

            var dataRow = _claimData.Tables[_EncounterProcedureTable].Rows[0];
            if (dataRow != null)
            {
                // A missing or blank note reference code clears both the code and the note text.
                // Otherwise ConversionUtil.ParseEDINote normalizes the note text.
                if (dataRow["EDIServiceNoteReferenceCode"] == null ||
                    dataRow["EDIServiceNoteReferenceCode"].GetType() == typeof(DBNull) ||
                    (dataRow["EDIServiceNoteReferenceCode"].GetType() == typeof(string) && ((string)dataRow["EDIServiceNoteReferenceCode"]).Trim().Length < 1))
                {
                    dataRow["EDIServiceNoteReferenceCode"] = DBNull.Value;
                    dataRow["EDIServiceNote"] = DBNull.Value;
                }
                else
                {
                    dataRow["EDIServiceNote"] = ConversionUtil.ParseEDINote((string)dataRow["EDIServiceNote"]);
                }
            }

            dataRow.EndEdit();

            #endregion Reconcile Edits

            // If the save fails, the broker error has already been shown and the task stays open
            // with the edits intact.
            if (!SaveClaimData(_claimData)) return;

            //check to see if any memos are in the transaction table.
            var memoRowList = _claimData.Tables[_ClaimTransactionsTable].Select("ClaimTransactionTypeCode = 'MEM'");
            // The memo check runs on the local transactions table after the save; OnUnload passes
            // the flag back.
            _claimContainsMemoTransactions = memoRowList != null && memoRowList.Length > 0;

            _result = true;
            Close();
        }

        /// <summary>
        /// Deletes the most recent transaction after confirmation. A transaction posted on or
        /// before the closing-the-books date needs the AccessGeneralSettings permission and its own
        /// warning prompt. Without that permission, a message is shown and nothing is deleted.
        /// </summary>
        private void Event_DeleteLastTransaction(object sender, EventArgs e)
        {
            int latestTransactionId = GetLatestTransactionId();

            // GetLatestTransactionId has already told the user why when it returns -1.
            if (latestTransactionId < 1) return;

            if (IsClaimTransactionClosed(latestTransactionId))
            {
                var hasAccessSettingsClearingHouseManagement = SystemSettingsController.HasPermission(SecurityPermission.AccessGeneralSettings);
                if (!hasAccessSettingsClearingHouseManagement)
                {
                    MessageBox.Show(Control, MSG_TRANSACTION_IS_CLOSED, (Form.ActiveForm != null) ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
                    return;
                }

                if (!Confirm(MSG_CONFIRM_DELETE_CLOSED_TRANSACTION)) return;

                DeleteClaimTransaction(latestTransactionId);
                return;
            }

            if (!Confirm(_ClaimTransactionConfirmPrompt)) return;

            DeleteClaimTransaction(latestTransactionId);
        }

        /// <summary>
        /// A successful delete flags the result and refetches the claim so the grid and summary
        /// show the removal; a failed delete changes nothing locally.
        /// </summary>
        private void DeleteClaimTransaction(int transactionId)
        {
            if (DeleteTransaction(transactionId) == false) return;

            _result = true;
            BindClaimData();
        }

        private void Event_Action_Click(object sender, EventArgs args)
        {
            _transactionsMenuHelper.Event_Action_Click(_detail.TransactionsMenuButton);
        }

        /// <summary>
        /// Compares date parts only. With a closing date on the 31st, a transaction posted at 23:59
        /// on the 31st counts as closed, while one posted on the 1st of the next month does not.
        /// With no closing date set it returns false. Expects the ID to exist in the transactions
        /// table.
        /// </summary>
        private bool IsClaimTransactionClosed(int claimTransactionID)
        {
            bool hasClosedClaimTransaction = false;

            var selectQuery = string.Format("ClaimTransactionID = {0}", Convert.ToString(claimTransactionID));
            DataRow[] row = _claimTransactionsData.Select(selectQuery);

            if (_ClosingDT.isSet)
            {
                hasClosedClaimTransaction = (Convert.ToDateTime(row[0]["PostingDate"]).Date <= _ClosingDT.Date.Date);
            }

            return hasClosedClaimTransaction;
        }

        /// <summary>
        /// Selects the rows whose PostingDate equals the maximum and sorts them by
        /// ClaimTransactionID descending, so among transactions posted at the same moment the
        /// highest ID counts as latest. Shows a message and returns -1 when the table yields no row
        /// or when the latest is the claim-created transaction.
        /// </summary>
        private int GetLatestTransactionId()
        {
            int latestTransactionId = -1;

            // find the latest one
            DataRow[] row = _claimTransactionsData.Select("PostingDate = max(PostingDate)", "ClaimTransactionID DESC");
            if (row.Length < 1)
            {
                MessageBox.Show(_ErrorUnableToIdentifyLatestTransaction, (Form.ActiveForm != null) ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
            }
            else if (Convert.ToString(row[0]["ClaimTransactionTypeCode"]).ToUpper() == _ClaimCreatedTransaction)
            {
                MessageBox.Show(_ClaimCreatedUndeletable, (Form.ActiveForm != null) ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
            }
            else
            {
                latestTransactionId = (int)row[0]["ClaimTransactionID"];
            }

            return latestTransactionId;
        }

        /// <summary>
        /// Yes/No box captioned with the active form's title, or the application name when no form
        /// is active; only Yes returns true.
        /// </summary>
        private bool Confirm(string prompt)
        {
            DialogResult confirm = MessageBox.Show(prompt, (Form.ActiveForm != null) ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo);
            if (DialogResult.Yes == confirm)
            {
                return true;
            }
            return false;
        }

        #region GenerateTitle specific constants

        /// <summary>
        /// Returns the short title until the claim row, patient name and patient ID are all
        /// present. Example: claim 42, name "Test Patient", pronoun "they" and patient 7 give "Edit
        /// Claim (42) - Test Patient (they) " followed by the MM/dd/yyyy birth date and " (7)". The
        /// birth date appears only when the feature flag is on. The stored _patientDOB and
        /// _patientID are reused by the Case Detail request, and a null DOB keeps whatever
        /// _patientDOB held before.
        /// </summary>
        private string GenerateTitle(DataSet data)
        {
            string strTitle = string.Format(TitleFormatShort, _claimID);
            string patientDisplayName = string.Empty;
            string pronoun = " ";

            if (data == null) return strTitle;
            if (!data.Tables.Contains(_ClaimTable) || data.Tables[_ClaimTable].Rows.Count == 0) return strTitle;

            DataRow currentEncounter = data.Tables[_EncounterTable].Rows[0];
            if (DBNull.Value != currentEncounter["PatientDisplayName"])
            {
                patientDisplayName = (string)currentEncounter["PatientDisplayName"];
            }

            if (DBNull.Value != currentEncounter["PatientDOB"]
                && CustomerSettingsController.IsFeatureEnabled("dark-feature.patient-dob-pm-header"))
            {
                _patientDOB = Convert.ToDateTime(currentEncounter["PatientDOB"]).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            if (DBNull.Value != currentEncounter["PatientID"])
            {
                _patientID = (int)currentEncounter["PatientID"];
            }

            // Without a name or patient the short form, for example "Edit Claims (42)", is
            // returned.
            if (0 == patientDisplayName.Length || -1 == _patientID) return strTitle;

            // The Pronoun column may be absent. When it is present and not null, it is wrapped as
            // " (they) "; otherwise a single space separates the name from the birth date.
            if (data.Tables[_EncounterTable].Columns.Contains("Pronoun") && ! Convert.IsDBNull(currentEncounter["Pronoun"]))
            {
                pronoun = " (" + Convert.ToString(currentEncounter["Pronoun"]) +") ";
            }

            return string.Format(TitleFormat, _claimID, patientDisplayName, pronoun, _patientDOB, _patientID);
        }

        #endregion GenerateTitle specific constants

        /// <summary>
        /// Covers the detail control with a centered label saying the claim was deleted, and
        /// disables saving so only cancel remains.
        /// </summary>
        private void ShowRecordNoLongerExists()
        {
            Label deletedLabel = new Label();
            deletedLabel.Dock = DockStyle.Fill;
            deletedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            deletedLabel.Text = _ClaimDeletedError;
            _detail.Controls.Add(deletedLabel);
            deletedLabel.BringToFront();
            _detail.SaveEnabled = false;
        }

        #region Clearinghouse Tracking Number bit

        /// <summary>
        /// Filled by DetermineTimelyFilingValues and used when opening the Timely Filing task;
        /// _clearinghouseID stays 0 when no note names a clearinghouse.
        /// </summary>
        private System.Collections.Generic.List<string> _clearinghouseTrackingNumbers;
        private int _clearinghouseID;

        /// <summary>
        /// Scans every transaction note for "Tracking #:" followed by word characters; a note "...
        /// Tracking #: AB123 accepted" yields AB123. Each distinct number is kept once, in order of
        /// appearance. A note with nothing after the colon yields an empty string, which is also
        /// kept. The background availability check starts only with at least one number and a
        /// clearinghouse found.
        /// </summary>
        private void DetermineTimelyFilingValues(DataTable transactionLog, DataTable clearingHouses)
        {
            _clearinghouseTrackingNumbers = new System.Collections.Generic.List<string>();
            _clearinghouseID = 0;

            foreach (DataRow row in transactionLog.Rows)
            {
                var regEx = new Regex(@"Tracking #:\s*(?<tracking>\w*)", RegexOptions.IgnoreCase);
                var match = regEx.Match(row["Notes"].ToString());

                if (match.Success && match.Groups.Count > 0 && match.Groups["tracking"].Success)
                {
                    var trackingNumber = match.Groups["tracking"].Value;
                    if (!_clearinghouseTrackingNumbers.Contains(trackingNumber))
                    {
                        _clearinghouseTrackingNumbers.Add(trackingNumber);
                    }
                }

                // The clearinghouse is the first one whose name appears in a note, scanning notes
                // in row order; after a match, later notes are not compared with clearinghouse
                // names.
                if (_clearinghouseID == 0)
                {
                    foreach (DataRow ch in clearingHouses.Rows)
                    {
                        if (row["Notes"].ToString().Contains(ch["ClearinghouseName"].ToString()))
                        {
                            _clearinghouseID = (int)(ch["ClearinghouseID"]);
                            break;
                        }
                    }
                }
            }

            // The worker receives the clearinghouse ID as its argument, and its completed handler
            // updates the menu.
            if (_clearinghouseTrackingNumbers != null && _clearinghouseTrackingNumbers.Count > 0 && _clearinghouseID > 0)
            {
                _tfBackgroundWorker = new BackgroundWorker();
                _tfBackgroundWorker.DoWork += new DoWorkEventHandler(IsTfFeatureAvailableForClearinghouse);
                _tfBackgroundWorker.RunWorkerAsync(_clearinghouseID);
                _tfBackgroundWorker.RunWorkerCompleted += IsTfFeatureAvailableForClearinghouseCallback;
            }
        }

        /// <summary>
        /// Runs on a worker thread. The result starts false and stays false if the timely filing
        /// service call throws, so a failing service leaves the menu item as it was.
        /// </summary>
        private void IsTfFeatureAvailableForClearinghouse(object sender, DoWorkEventArgs e)
        {
            e.Result = false;

            try
            {
                var client = new TimelyFilingServiceClient();
                var response = client.GetClearinghouseStatus(new ClearinghouseStatus { ClearinghouseID = (int)e.Argument });
                e.Result = response.IsEnabled;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Holds the worker started by DetermineTimelyFilingValues; the field is static, so all
        /// instances of this task share it.
        /// </summary>
        private static BackgroundWorker _tfBackgroundWorker;
        /// <summary>
        /// Enables the timely filing menu item when the service reports the clearinghouse as
        /// enabled. With more than one tracking number, the helper also receives the list to build
        /// a drop-down entry for each.
        /// </summary>
        private void IsTfFeatureAvailableForClearinghouseCallback(object sender, RunWorkerCompletedEventArgs e)
        {
            var isTfAvailable = (bool)e.Result;

            if (isTfAvailable)
            {
                _transactionsMenuHelper.UpdateContextMenuItem(_TimelyFilingReportMenuItemText, item => { item.Enabled = true; });

                if (_clearinghouseTrackingNumbers != null && _clearinghouseTrackingNumbers.Count > 1)
                {
                    _transactionsMenuHelper.AddDropdownEntryToTimelyFilingMenuAction(_clearinghouseTrackingNumbers);
                }
            }
        }

        /// <summary>
        /// Opens the Timely Filing task with the practice, claim, clearinghouse, chosen tracking
        /// number and both data sets. When called off the UI thread, it runs the switch through
        /// Control.Invoke with execution-context flow suppressed for the call.
        /// </summary>
        public void ShowTimelyFilingTask(string trackingNumber)
        {
            var tfGeneralParams = new GeneralParameters();
            tfGeneralParams.Add("PracticeID", _practiceID);
            tfGeneralParams.Add("ClaimID", _claimID);
            tfGeneralParams.Add("ClearinghouseID", _clearinghouseID);
            tfGeneralParams.Add("ClearinghouseTrackingNumber", trackingNumber);
            tfGeneralParams.Add("GeneralData", _generalData);
            tfGeneralParams.Add("ClaimData", _claimData);

            MethodInvoker action = () =>
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = "Timely Filing";
                request.Parameters = tfGeneralParams;

                Section.SwitchTo(request);
            };

            if (Control.InvokeRequired)
            {
                ExecutionContext.SuppressFlow();
                Control.Invoke(action);
                ExecutionContext.RestoreFlow();
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Uses the first tracking number found; does nothing when none were found or the scan
        /// never ran.
        /// </summary>
        public void ShowTimelyFilingTask()
        {
            if (_clearinghouseTrackingNumbers != null)
            {
                if (_clearinghouseTrackingNumbers.Count > 0)
                {
                    ShowTimelyFilingTask(_clearinghouseTrackingNumbers[0]);
                }
            }
        }
        #endregion Clearinghouse Tracking Number bit

        #region Data Adapter Methods

        /// <summary>
        /// Reads a DataSet from the XML text stored under "ColumnDefinitions" in the named resource
        /// for the given key.
        /// </summary>
        private DataSet FetchColumnData(string key)
        {
            DataSet columnData = new DataSet();
            string xmlColumnDefinitions = (string)LoadNamedResource(key, "ColumnDefinitions");
            System.IO.StringReader stringReader = new System.IO.StringReader(xmlColumnDefinitions);
            columnData.ReadXml(stringReader);
            return columnData;
        }

        /// <summary>
        /// Loads the claim detail and extends it for binding with computed charge and balance
        /// columns and insurance and patient balance display columns. It also makes the name and
        /// diagnosis 5–8 columns writable, reads the claim type, and merges in active providers and
        /// clearinghouses. Returns null when the claim call reports failure. An exception is
        /// reported, and the data set is returned as far as it was built, or null if the claim call
        /// itself threw.
        /// </summary>
        private DataSet FetchClaimData(int claimID)
        {
            DataSet queryData = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response;

                #region Claim Broker

                IClaimBroker broker = BrokerFactory.GetClaimBroker();

                response = broker.GetClaimDetail(claimID, _practiceID);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                queryData = response.Data;

                // Chained expression columns: 2 units at 50.00 give TotalCharges 100.00; 10.00 in
                // adjustments gives AdjustedCharges 90.00; 30.00 in receipts gives Balance 60.00.
                DataHelper.AddExpressionColumn(queryData.Tables[_EncounterProcedureTable], "TotalCharges", typeof(decimal), "ServiceUnitCount * ServiceChargeAmount");
                DataHelper.AddExpressionColumn(queryData.Tables[_EncounterProcedureTable], "AdjustedCharges", typeof(decimal), "TotalCharges - Adjustments");
                DataHelper.AddExpressionColumn(queryData.Tables[_EncounterProcedureTable], "Balance", typeof(decimal), "AdjustedCharges - Receipts");

                if (queryData.Tables.Contains(_ClaimTransactionsTable) && (queryData.Tables[_EncounterProcedureTable].Rows.Count > 0))
                {
                    // PatResp comes from the last claim transaction row and latestBalance from the
                    // last procedure row's Balance; unparsable values stay 0.
                    decimal patientBalance = 0m;
                    decimal.TryParse(queryData.Tables[_ClaimTransactionsTable].Rows[(queryData.Tables[_ClaimTransactionsTable].Rows.Count - 1)]["PatResp"].ToString(), out patientBalance);

                    decimal latestBalance = 0m;
                    decimal.TryParse(queryData.Tables[_EncounterProcedureTable].Rows[(queryData.Tables[_EncounterProcedureTable].Rows.Count - 1)]["Balance"].ToString(), out latestBalance);

                    // These string columns show the currency-formatted split only on procedure
                    // rows whose Balance is within half a cent of latestBalance, and show N/A on
                    // any other row. Example: latestBalance 60.00 with PatResp 20.00 gives
                    // InsuranceBalance 40.00 and PatientBalance 20.00 on that row.
                    queryData.Tables[_EncounterProcedureTable].Columns.Add("InsuranceBalance", typeof(string), string.Format("IIF(Balance >= {0} - .005 and Balance <= {0} + .005,'{1:C2}','N/A')", latestBalance, (latestBalance - patientBalance)));
                    queryData.Tables[_EncounterProcedureTable].Columns.Add("PatientBalance", typeof(string), string.Format("IIF(Balance >= {0} - .005 and Balance <= {0} + .005,'{1:C2}','N/A')", latestBalance, (patientBalance)));
                }
                else
                {
                    // Without a transactions table or procedure rows, both balances are constant
                    // zero decimal columns.
                    queryData.Tables[_EncounterProcedureTable].Columns.Add("InsuranceBalance", typeof(decimal), "0");
                    queryData.Tables[_EncounterProcedureTable].Columns.Add("PatientBalance", typeof(decimal), "0");
                }

                // Clearing ReadOnly lets these columns be written after loading; diagnosis slots
                // 5–8 are the targets when DiagnosisMapSource is true, as chosen in
                // UpdateUIWithData.
                queryData.Tables[_EncounterTable].Columns["PatientDisplayName"].ReadOnly = false;
                queryData.Tables[_EncounterProcedureTable].Columns["DiagnosisCode5"].ReadOnly = false;
                queryData.Tables[_EncounterProcedureTable].Columns["DiagnosisCode6"].ReadOnly = false;
                queryData.Tables[_EncounterProcedureTable].Columns["DiagnosisCode7"].ReadOnly = false;
                queryData.Tables[_EncounterProcedureTable].Columns["DiagnosisCode8"].ReadOnly = false;

                // odd case adding claims from an encounter with zero claims... determined to be a bug with AddClaims
                // proc develops a null value in the dataset, direct DB insert of null claims fixes the problem.
                queryData.Tables[_EncounterProcedureTable].Columns["ProcedureDateOfService"].AllowDBNull = true;

                // ClaimType comes from the first encounter row and BindClaimData applies it to the
                // control.
                if (queryData.Tables[_EncounterTable].Rows.Count > 0)
                    _claimType = ConversionUtil.ParseEnum<ClaimType>(queryData.Tables[_EncounterTable].Rows[0]["ClaimTypeID"]);

                // Same active-provider query as FetchGeneralData, merged into the claim set with a
                // computed Name column.
                IDoctorBroker dbroker = BrokerFactory.GetDoctorBroker();
                response = dbroker.GetDoctorSummary(_practiceID, new SearchCriteria(), Enum.GetName(typeof(DoctorFilterType), DoctorFilterType.Provider), Enum.GetName(typeof(ActiveFilterType), ActiveFilterType.Active));
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables[_DoctorsTable]);
                    DataHelper.AddExpressionColumn(queryData.Tables[_DoctorsTable], "Name", typeof(string), DataHelper.DoctorNameExpression);
                }

                // Clearinghouses, filtered by the workers' comp feature setting, are merged so the
                // payment plugin and the timely filing scan can match them.
                ISharedGeneralBroker sharedGeneralBroker = BrokerFactory.GetSharedGeneralBroker();
                response = sharedGeneralBroker.GetClearinghouses(Practice.Encounters.EncountersArea.WorkersCompFeatureEnabled);
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables[_ClearinghousesTable]);
                }

                #endregion
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return queryData;
        }

        /// <summary>
        /// Collects the lookup tables from four brokers into one DataSet. Each failed call simply
        /// leaves its table out. An exception stops the remaining calls but keeps the tables
        /// already merged.
        /// </summary>
        private DataSet FetchGeneralData()
        {
            DataSet queryData = new DataSet();
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                #region General Brokers

                IDoctorBroker dbroker = BrokerFactory.GetDoctorBroker();
                IGeneralBroker gbroker = BrokerFactory.GetGeneralBroker();
                IServiceLocationBroker slbroker = BrokerFactory.GetServiceLocationBroker();
                IProcedureBroker procBroker = BrokerFactory.GetProcedureBroker();
                QueryServiceResponse response;

                response = dbroker.GetDoctorSummary(_practiceID, new SearchCriteria(), Enum.GetName(typeof(DoctorFilterType), DoctorFilterType.Provider), Enum.GetName(typeof(ActiveFilterType), ActiveFilterType.Active));
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables[_DoctorsTable]);
                    DataHelper.AddExpressionColumn(queryData.Tables[_DoctorsTable], "Name", typeof(string), DataHelper.DoctorNameExpression);
                }

                response = slbroker.GetServiceLocationSummaryAbridged(_practiceID);
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables[_ServiceLocationsTable]);
                }

                response = gbroker.GetProcedureModifiers();
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables[_ProcedureModifierTable]);
                }

                response = gbroker.GetEDIServiceNoteReferenceTypes();
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables[_EDIServiceNoteReferenceTypesTable]);
                }

                response = gbroker.GetTypesOfService();
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables[_TypeOfServiceTable]);
                }

                response = procBroker.GetUnitOfMeasure();
                if (response.Success)
                {
                    queryData.Merge(response.Data.Tables["UnitOfMeasure"]);
                }

                #endregion General Brokers
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return queryData;
        }

        /// <summary>
        /// Sends the whole claim data set together with the case-change flag. A failed response or
        /// exception is reported and gives false, and the cursor is restored in every case.
        /// </summary>
        private bool SaveClaimData(DataSet data)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                #region Claim Broker

                UpdateServiceResponse response;
                IClaimBroker broker = BrokerFactory.GetClaimBroker();
                response = broker.UpdateClaimDetail(data, ReassignClaims);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }

                #endregion
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        /// <summary>
        /// Deletes one transaction on the server by ID, reporting failures the same way as
        /// SaveClaimData.
        /// </summary>
        private bool DeleteTransaction(int transactionID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                #region Claim Broker

                UpdateServiceResponse response;
                IClaimBroker broker = BrokerFactory.GetClaimBroker();
                response = broker.DeleteTransaction(transactionID);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }

                #endregion
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return true;
        }

        #endregion Data Adapter Methods

        #region Validation and UI Updating

        /// <summary>
        /// Identifies which child task produced a result so UpdateUIWithData knows which part of
        /// the claim to update.
        /// </summary>
        private enum SenderTask { PatientSelector, PatientDetail, PatientCase, Diagnosis1, Diagnosis2, Diagnosis3, Diagnosis4, Procedure };

        /// <summary>
        /// Unblocks the task first, since diagnosis and procedure selectors block it while they are
        /// open. Cancelled results are ignored. A null result, row or procedure view throws inside
        /// the try, and ExceptionHandler reports it. Diagnosis results go to slots 1–4, or to 5–8
        /// when DiagnosisMapSource is true; Diagnosis2 with mapping lands in slot 6.
        /// </summary>
        private void UpdateUIWithData(ResultEventArgs e, SenderTask sender)
        {
            this.Blocked = false;

            try
            {
                // ignore otherwise
                if (e.DialogResult == DialogResult.Cancel)
                {
                    return;
                }

                DataRowViewResultObject item = (DataRowViewResultObject)e.ResultObject;

                ValidateDataResultObjects(item, sender.ToString());

                if ((_detail != null))
                {
                    VerifyNullValues(_detail.EncounterProcedureData, sender.ToString());
                    if (item.Success)
                    {
                        bool mapDx = _detail.EncounterProcedureData.Table.Rows[0]["DiagnosisMapSource"].Equals(true);

                        switch (sender)
                        {
                            case SenderTask.PatientSelector:
                                _detail.UpdatePatient(item.DataRowView, true);
                                break;
                            case SenderTask.PatientDetail:
                                _detail.UpdatePatient(item.DataRowView, false);
                                break;
                            case SenderTask.PatientCase:
                                _detail.UpdateCase(item.DataRowView);
                                break;
                            case SenderTask.Diagnosis1:
                                _detail.UpdateDiagnosis(item.DataRowView, mapDx ? 5 : 1);
                                break;
                            case SenderTask.Diagnosis2:
                                _detail.UpdateDiagnosis(item.DataRowView, mapDx ? 6 : 2);
                                break;
                            case SenderTask.Diagnosis3:
                                _detail.UpdateDiagnosis(item.DataRowView, mapDx ? 7 : 3);
                                break;
                            case SenderTask.Diagnosis4:
                                _detail.UpdateDiagnosis(item.DataRowView, mapDx ? 8 : 4);
                                break;
                            case SenderTask.Procedure:
                                _detail.UpdateProcedure(item.DataRowView);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex); }
        }

        /// <summary>
        /// Throws a plain Exception naming the sender; UpdateUIWithData's catch reports it.
        /// </summary>
        private void VerifyNullValues(object item, string sender)
        {
            if (item == null)
            {
                throw new Exception("result or _detail object is null. Sent from: " + sender);
            }
        }

        private void ValidateDataResultObjects(DataRowViewResultObject item, string sender)
        {
            VerifyNullValues(item, sender.ToString());
            VerifyNullValues(item.DataRowView, sender.ToString());
        }

        /// <summary>
        /// Collects every failure instead of stopping at the first, so all problems show at once.
        /// Type checks reject DBNull as well as wrong types. The patient is checked on both the
        /// claim and encounter rows, so the patient message can appear twice. The posting-date
        /// check runs even when the data set itself is invalid.
        /// </summary>
        private bool ValidateData(out System.Collections.ArrayList errorMessages)
        {
            System.Collections.ArrayList alErrorMessages = new System.Collections.ArrayList(5);

            if (_claimData == null ||
                !_claimData.Tables.Contains(_ClaimTable) ||
                !_claimData.Tables.Contains(_EncounterTable) ||
                !_claimData.Tables.Contains(_EncounterProcedureTable))
            {
                alErrorMessages.Add(_ValidationErrorInvalidData);
            }
            else
            {
                DataRowView drvClaim = _claimBM.Current as DataRowView;
                DataRowView drvEncounter = _encounterBM.Current as DataRowView;
                DataRowView drvEncounterProcedure = _encounterProcedureBM.Current as DataRowView;

                object target = drvClaim["PatientID"];
                if (target == null || typeof(int) != target.GetType() || 0 >= (int)target)
                {
                    alErrorMessages.Add(_ValidationErrorPatient);
                }

                target = drvEncounter["PatientID"];
                if (target == null || typeof(int) != target.GetType() || 0 >= (int)target)
                {
                    alErrorMessages.Add(_ValidationErrorPatient);
                }

                target = drvEncounter["PatientCaseID"];
                if (target == null || typeof(int) != target.GetType() || 0 >= (int)target)
                {
                    alErrorMessages.Add(_ValidationErrorPatientCase);
                }

                target = drvEncounter["DoctorID"];
                if (target == null || typeof(int) != target.GetType() || 0 >= (int)target)
                {
                    alErrorMessages.Add(_ValidationErrorProvider);
                }

                target = drvEncounterProcedure["ProcedureDateOfService"];
                if (target == null || typeof(DateTime) != target.GetType())
                {
                    alErrorMessages.Add(_ValidationErrorDateOfService);
                }

                target = drvEncounter["PlaceOfServiceCode"];
                if (target == null || typeof(string) != target.GetType() || "" == (string)target)
                {
                    alErrorMessages.Add(_ValidationErrorPlaceOfService);
                }

                // Units must be above zero, whereas a zero charge passes and only a negative
                // charge fails.
                target = drvEncounterProcedure["ServiceUnitCount"];
                if (target == null || typeof(decimal) != target.GetType() || decimal.Zero >= (decimal)target)
                {
                    alErrorMessages.Add(_ValidationErrorUnit);
                }

                target = drvEncounterProcedure["ServiceChargeAmount"];
                if (target == null || typeof(decimal) != target.GetType() || decimal.Zero > (decimal)target)
                {
                    alErrorMessages.Add(_ValidationErrorCharge);
                }

                target = drvEncounterProcedure["ProcedureCodeDictionaryID"];
                if (target == null || typeof(int) != target.GetType() || 0 >= (int)target)
                {
                    alErrorMessages.Add(_ValidationErrorProcedure);
                }

                //---------------------------NDC VALIDATION---------------------------
                object currentNdc = drvEncounterProcedure["NDC"];
                object currentUnitCount = drvEncounterProcedure["NdcUnitCount"];
                object currentUnitOfmeasure = drvEncounterProcedure["CodeNdcUnitOfMeasure"];

                // The unit count is rounded to three decimals in the row itself before checking,
                // so 2.12345 becomes 2.123.
                if(currentUnitCount is decimal)
                {
                    drvEncounterProcedure["NdcUnitCount"] = decimal.Round((decimal)currentUnitCount, 3);
                    currentUnitCount = drvEncounterProcedure["NdcUnitCount"];
                }

                // NDC checks apply only when at least one of NDC, unit count or unit of measure is
                // filled, and then all three are required.
                if ((currentNdc != null && typeof(string) == currentNdc.GetType() && "" != (string)currentNdc) ||
                    ((currentUnitCount != null && typeof(decimal) == currentUnitCount.GetType()) ||
                    (currentUnitOfmeasure != null && typeof(string) == currentUnitOfmeasure.GetType() && "" != (string)currentUnitOfmeasure)))
                {
                    // NDC must be exactly 11 digits: "12345678901" passes, while a dashed form
                    // such as "1234-5678-90" fails.
                    Regex regex = new Regex("^[0-9]{11}$");

                    if (currentNdc == null || typeof(string) != currentNdc.GetType() || "" == (string)currentNdc || !regex.IsMatch((string)currentNdc))
                    {
                        alErrorMessages.Add(ValidationNdcFormat);
                    }

                    // The unit count must lie between 0 and 100,000,000 with at most three
                    // decimals. For 1.2345, the fraction 0.2345 times 1000 is 234.5, which leaves
                    // 0.5 and fails; for 1.234 the remainder is 0.
                    if (currentUnitCount == null || typeof(decimal) != currentUnitCount.GetType() ||
                        decimal.Zero > (decimal)currentUnitCount ||
                        100000000m < (decimal)currentUnitCount ||
                        decimal.Zero != (((decimal)currentUnitCount % decimal.One) * 1000) % 1m)
                    {
                        alErrorMessages.Add(ValidationNdcUnitCountFormat);
                    }

                    if (currentUnitOfmeasure == null || typeof(string) != currentUnitOfmeasure.GetType() || "" == (string)currentUnitOfmeasure)
                    {
                        alErrorMessages.Add(ValidationNdcUnitMeasureFormat);
                    }
                }

                //---------------------------NDC VALIDATION---------------------------

                target = drvEncounterProcedure["EDIServiceNoteReferenceCode"];
                // A note is required only when a non-empty reference code is chosen; the "None"
                // entry has a null code, so it needs no note.
                if (target != null && typeof(string) == target.GetType() && string.Empty != (string)target)
                {
                    target = drvEncounterProcedure["EDIServiceNote"];
                    if (target == null || typeof(string) != target.GetType() || string.Empty == ((string)target).Trim())
                    {
                        alErrorMessages.Add(_ValidationErrorEDIServiceNote);
                    }
                }
            }

            // The detail control's OverrideClaimModification decides whether the claim may be
            // saved given the closing-the-books date; a false result adds the closing-books
            // message.
            if (!_detail.OverrideClaimModification())
            {
                alErrorMessages.Add(_ValidationErrorPostingDate);
            }

            errorMessages = alErrorMessages;

            return (alErrorMessages.Count == 0);
        }

        /// <summary>
        /// Joins the messages with a newline after each one and shows them in the detail control's
        /// message area.
        /// </summary>
        private void DisplayErrors(System.Collections.ArrayList errorMessages)
        {
            string error = "";
            foreach (string message in errorMessages)
            {
                error += message + "\n";
            }
            _detail.ErrorMessage = error;
            _detail.DisplayMessage = true;
        }

        #endregion Validation and UI Updating

        #region ClaimRejectionHelpers
        /// <summary>
        /// Finds transactions whose description contains "Rejected" and returns the one with the
        /// latest posting date, or null when there is none.
        /// </summary>
        private DataRow GetLatestRejectTransaction()
        {
            var selectQuery = "TransactionDescription LIKE '%Rejected%'";
            var rows = _claimTransactionsData.Select(selectQuery, "PostingDate DESC");

            return rows.Length != 0
                ? rows[0]
                : null;
        }

        /// <summary>
        /// Fills the ClaimRejectionPopup resource template with the base64 help icon, the rejection
        /// messages as HTML, the claim's payer tracking number and the rejected transaction's
        /// posting date as MM/dd/yyyy.
        /// </summary>
        private string GetClaimRejectionHtml(ClaimRejectionCodeSupport.Models.ClaimRejectionResult claimRejectionResult, DataRow transaction)
        {
            var blueIconSrc = ClaimRejectionHelper.BlueHelpIconAsBase64String;
            var messages = ClaimRejectionHelper.ClaimRejectionErrorMessagesToHtml(claimRejectionResult);
            var clearingHouseTracking = Convert.ToString(_claimData.Tables[_ClaimTable].Rows[0]["PayerTrackingNumber"]);
            var submitDateString = Convert.ToDateTime(transaction["PostingDate"]).ToString("MM/dd/yyyy");

            return string.Format(Resources.ClaimRejectionPopup, blueIconSrc, messages, clearingHouseTracking, submitDateString);
        }
        #endregion ClaimRejectionHelpers

        #region Child Event Handlers
        /// <summary>
        /// Changing the patient resets the case and reassigns claims, so confirmation is asked only
        /// when a patient is already set; with no patient the selector opens directly.
        /// </summary>
        private void Event_Detail_ShowPatientSelect(object sender, EventArgs e)
        {
            if ((PatientID > 0) && (!Confirm(_PatientSelectConfirmPrompt))) return;

            TaskRequest request = new TaskRequest();

            request.TaskName = "Patient Selector";
            request.RequestMode = RequestMode.ModalModeless;
            request.Parameters = new SelectorParameters(this.TaskName, -1);

            request.ResultHandler = Event_Detail_PatientSelectResult;

            OnSwitchTo(request);
        }

        /// <summary>
        /// After the selected patient is applied, alerts are shown and the title is rebuilt with
        /// the new name and ID.
        /// </summary>
        private void Event_Detail_PatientSelectResult(object sender, ResultEventArgs e)
        {
            if (e.DialogResult == DialogResult.Cancel) return;
            UpdateUIWithData(e, SenderTask.PatientSelector);
            DisplayPatientAlerts(PatientID);
            SetTitle(GenerateTitle(_claimData));
        }

        /// <summary>
        /// Opens the patient's detail only when a patient is set; its result goes to UpdatePatient
        /// with false, where the selector result passes true.
        /// </summary>
        private void Event_Detail_ShowPatientDetail(object sender, EventArgs e)
        {
            if (PatientID > 0)
            {
                TaskRequest request = new TaskRequest();

                request.TaskName = "Patient Detail";
                request.RequestMode = RequestMode.ModalModeless;

                request.Parameters = new SimpleDetailParameters(PatientID, true);

                request.ResultHandler = Event_Detail_PatientDetailResult;

                OnSwitchTo(request);
            }
        }

        private void Event_Detail_PatientDetailResult(object sender, ResultEventArgs e)
        {
            UpdateUIWithData(e, SenderTask.PatientDetail);
        }

        /// <summary>
        /// Navigation handlers for the payment plugin: each turns the plugin's IDs into a task
        /// request from PaymentTransactionTaskRequestCreator and switches to it.
        /// </summary>
        private void PaymentTransactionPlugin_ShowPayment(object sender, EventArgs<int> e)
        {
            TaskRequest request;

            request = PaymentTransactionTaskRequestCreator.Payment(e.Data);
            OnSwitchTo(request);
        }

        private void PaymentTransactionPlugin_ShowInsurancePlan(object sender, EventArgs<int> e)
        {
            TaskRequest request;

            request = PaymentTransactionTaskRequestCreator.InsurancePlan(e.Data);
            OnSwitchTo(request);
        }

        private void PaymentTransactionPlugin_ShowInsurancePolicy(object sender, Plugins.Payment.ShowInsurancePolicyEventArgs e)
        {
            TaskRequest request;

            request = PaymentTransactionTaskRequestCreator.InsurancePolicyByCase(e.InsurancePolicyID, e.PatientCaseID);
            OnSwitchTo(request);
        }

        private void PaymentTransactionPlugin_ShowERA(object sender, EventArgs<int> e)
        {
            TaskRequest request;

            request = PaymentTransactionTaskRequestCreator.EraReport(e.Data, _practiceID);
            OnSwitchTo(request);
        }

        private void PaymentTransactionPlugin_ShowEncounter(object sender, EventArgs<int> e)
        {
            TaskRequest request;

            request = PaymentTransactionTaskRequestCreator.Encounter(e.Data);
            OnSwitchTo(request);
        }

        /// <summary>
        /// Confirmation is asked only when a case is already assigned. The selector then opens only
        /// if the encounter has a patient, so a confirmed prompt without a patient does nothing
        /// more.
        /// </summary>
        private void Event_Detail_ShowCaseSelect(object sender, EventArgs e)
        {
            DataRowView current = _encounterBM.Current as DataRowView;
            if (null != current["PatientCaseID"] && DBNull.Value != current["PatientCaseID"])
            {
                if (!Confirm(_PatientCaseSelectConfirmPrompt)) return;
            }

            if (PatientID > 0)
            {
                TaskRequest request = new TaskRequest();

                request.TaskName = "Case Selector";
                request.RequestMode = RequestMode.ModalModeless;

                request.Parameters = new SelectorParameters(this.TaskName, PatientID);

                request.ResultHandler = Event_Detail_CaseResult;

                OnSwitchTo(request);
            }
        }

        /// <summary>
        /// A DBNull case ID or patient name makes a cast throw, and the empty catch turns that into
        /// a silent return. The patient ID and birth date passed along are the ones stored by
        /// GenerateTitle.
        /// </summary>
        private void Event_Detail_ShowCaseDetail(object sender, EventArgs e)
        {
            DataRowView current = _encounterBM.Current as DataRowView;

            if (current != null)
            {
                int patientCaseID = -1;
                string patientDisplayName = "";

                try
                {
                    patientCaseID = (int)current["PatientCaseID"];
                    patientDisplayName = (string)current["PatientDisplayName"];
                }
                catch { return; }

                if (patientCaseID == -1) return;

                GeneralParameters gp = new GeneralParameters();

                gp.Add("PatientCaseID", patientCaseID, true);
                gp.Add("LoadData", true);
                gp.Add("Editing", true);
                gp.Add("PatientName", patientDisplayName);
                gp.Add("PatientID", _patientID);
                gp.Add("PatientDOB", _patientDOB);

                TaskRequest request = new TaskRequest();
                request.TaskName = "Case Detail";
                request.RequestMode = RequestMode.ModalModeless;

                request.Parameters = gp;

                request.ResultHandler = Event_Detail_CaseResult;

                OnSwitchTo(request);
            }
        }

        /// <summary>
        /// Both the case selector and case detail report here, updating the encounter's case.
        /// </summary>
        private void Event_Detail_CaseResult(object sender, ResultEventArgs e)
        {
            UpdateUIWithData(e, SenderTask.PatientCase);
        }

        private void Event_Detail_ShowEncounterDetail(object sender, EventArgs e)
        {
            DataRowView current = _encounterBM.Current as DataRowView;

            if (current != null)
            {
                GeneralParameters gp = new GeneralParameters();

                gp.Add("EncounterCommand", EncounterCommand.Edit, true);
                gp.Add("EncounterID", (int)current["EncounterID"], true);

                TaskRequest request = new TaskRequest();
                request.TaskName = "Encounter Detail";
                request.RequestMode = RequestMode.ModalModeless;

                request.Parameters = gp;

                request.ResultHandler = Event_Detail_EncounterResult;

                OnSwitchTo(request);
            }
        }

        /// <summary>
        /// A successful encounter edit flags the result and refetches the claim; an unsuccessful
        /// result is ignored, and exceptions are reported.
        /// </summary>
        private void Event_Detail_EncounterResult(object sender, ResultEventArgs e)
        {
            try
            {
                if (e.ResultObject.Success)
                {
                    _result = true;
                    BindClaimData();
                }
            }
            catch (Exception ex) { ExceptionHandler.HandleException(ex); }
        }

        /// <summary>
        /// The clicked button's Tag, 1 to 4, picks which diagnosis slot the result fills, and a
        /// button without a Tag does nothing. When DiagnosisMapSource is true, the " ICD10" variant
        /// of the selector task is requested. If the switch succeeds, this task blocks itself until
        /// the selector closes, and UpdateUIWithData lifts the block.
        /// </summary>
        private void Event_Detail_ShowDiagnosisSelect(object sender, EventArgs e)
        {
            DataRowView current = _encounterBM.Current as DataRowView;
            if (current != null)
            {
                if (((Button)sender).Tag == null)
                {

                    return;
                }
                TaskRequest request = new TaskRequest();
                request.RequestMode = RequestMode.Modal;
                request.Parameters = new InitialStringSelectorParameters(
                    _practiceID,
                    "",
                    this.TaskName,
                    (int)current["EncounterID"]);

                string debugTask = _detail.EncounterProcedureData.Table.Rows[0]["DiagnosisMapSource"].Equals(true)
                    ? " ICD10"
                    : string.Empty;

                request.TaskName = "Diagnosis Selector" + debugTask;
                switch (Convert.ToInt32(((Button)sender).Tag))
                {
                    case 1:
                        request.ResultHandler = Event_Detail_Diagnosis1Result;
                        break;
                    case 2:
                        request.ResultHandler = Event_Detail_Diagnosis2Result;
                        break;
                    case 3:
                        request.ResultHandler = Event_Detail_Diagnosis3Result;
                        break;
                    case 4:
                        request.ResultHandler = Event_Detail_Diagnosis4Result;
                        break;
                }

                if (OnSwitchTo(request))
                {
                    this.Blocked = true;
                    this.BlockReason = "Please close the Select Diagnosis window first";
                    this.BlockTask = request.RunningTask;
                }
            }
        }

        private void Event_Detail_Diagnosis1Result(object sender, ResultEventArgs e)
        {
            UpdateUIWithData(e, SenderTask.Diagnosis1);
        }

        private void Event_Detail_Diagnosis2Result(object sender, ResultEventArgs e)
        {
            UpdateUIWithData(e, SenderTask.Diagnosis2);
        }

        private void Event_Detail_Diagnosis3Result(object sender, ResultEventArgs e)
        {
            UpdateUIWithData(e, SenderTask.Diagnosis3);
        }

        private void Event_Detail_Diagnosis4Result(object sender, ResultEventArgs e)
        {
            UpdateUIWithData(e, SenderTask.Diagnosis4);
        }

        /// <summary>
        /// Opens the procedure selector modally for the current encounter and blocks this task
        /// while it is open, as the diagnosis selector does.
        /// </summary>
        private void Event_Detail_ShowProcedureSelect(object sender, EventArgs e)
        {
            DataRowView current = _encounterBM.Current as DataRowView;
            if (current != null)
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = "Procedure Selector";
                request.RequestMode = RequestMode.Modal;
                request.Parameters = new InitialStringSelectorParameters(
                    _practiceID,
                    "",
                    this.TaskName,
                    (int)current["EncounterID"]);

                request.ResultHandler = Event_Detail_ProcedureResult;

                if (OnSwitchTo(request))
                {
                    this.Blocked = true;
                    this.BlockReason = "Please close the Select Procedure window first";
                    this.BlockTask = request.RunningTask;
                }
            }
        }

        private void Event_Detail_ProcedureResult(object sender, ResultEventArgs e)
        {
            UpdateUIWithData(e, SenderTask.Procedure);
        }

        /// <summary>
        /// Looks up rejection messages for the latest rejected transaction's description, using the
        /// server-side algorithm when its feature flag is on. Only the first message is shown, in a
        /// 600-pixel-wide popup titled with the customer name and ID. Nothing is shown when there
        /// is no rejected transaction or no message.
        /// </summary>
        private void Event_Detail_ViewRejectionReason(object sender, EventArgs e)
        {
            var lastestRejectTransaction = GetLatestRejectTransaction();

            if (lastestRejectTransaction == null)
            {
                return;
            }

            var transactionDescription = Convert.ToString(lastestRejectTransaction["TransactionDescription"]);


            var claimBroker = BrokerFactory.GetClaimBroker();
            var enabledClaimRejectionSever = CustomerSettingsController.IsFeatureEnabled("eng.claims-rejection-server-side-algorithm");
            var claimRejections = ClaimRejectionHelper.GetClaimRejectionMessages(claimBroker, enabledClaimRejectionSever, transactionDescription).GetEnumerator();
            if (!claimRejections.MoveNext())
            {
                return;
            }

            var firstRejection = claimRejections.Current;

            var contentHtmlString = string.Format("<div style='width: 600px;'>{0}</div>",
                GetClaimRejectionHtml(firstRejection, lastestRejectTransaction));


            new HtmlContentPopup(string.Format("{0}, ID: {1}", _customerName, _customerID), contentHtmlString);
        }
        #endregion Child Event Handlers

        #region Cleanup

        /// <summary>
        /// Disposes the child controls and plugins, then clears every reference so the data sets
        /// and bindings are released; OnUnload calls it as its last step. The null checks mean a
        /// second call only reassigns null.
        /// </summary>
        public void Dispose()
        {
            if (_detail != null)
            {
                _detail.Dispose();
            }
            if (_paymentTransactionPlugin != null)
            {
                _paymentTransactionPlugin.Dispose();
            }
            if (_transactionControl != null)
            {
                _transactionControl.Dispose();
            }
            if (_transactionPanePlugin != null)
            {
                _transactionPanePlugin.Dispose();
            }
            if (_transactionsMenuHelper != null)
            {
                _transactionsMenuHelper.Dispose();
            }

            // local specific disposes:

            // winforms
            _detail = null;
            _control = null;

            // local privates
            _paymentTransactionPlugin = null;
            _transactionControl = null;
            _transactionPanePlugin = null;
            _transactionsMenuHelper = null;

            _claimData = null;
            _generalData = null;
            _extraData = null;
            _claimTransactionsData = null;
            _bindingContext = null;
            _claimBM = null;
            _encounterBM = null;
            _encounterProcedureBM = null;
        }

        #endregion Cleanup

        #region Patient Alert Methods

        /// <summary>
        /// Uses <see cref="Controllers.PatientAlertHelper"/> class to retrieve and display patient alerts
        /// </summary>
        /// <param name="patientID"></param>
        private void DisplayPatientAlerts(int patientID)
        {
            PatientAlertHelper.DisplayPatientAlerts(patientID, _detail, PatientAlertSource.Claim);
        }
        #endregion
    }
}
