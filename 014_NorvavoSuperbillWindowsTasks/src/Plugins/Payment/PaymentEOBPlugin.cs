using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks;
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    /// <summary>
    /// The main task plugin. Displays the claim navigation panel on the left, and the EOB amounts on the right.
    /// </summary>
    internal class PaymentEOBPlugin : GenericTaskPluginController
    {
        private const string _PatientPaymentErrorMessage = "The payment for this service line was reduced in " +
            "order to fit into the unapplied amount left on the payment.";

        /// <summary>
        /// Error message to display on a post payment when any claim on the payment is in draft mode
        /// </summary>
        private const string _DraftModeErrorMessage = "Draft: The state of this claim was modified before you saved this payment.";

        /// <summary>
        /// The name of the embedded XML document that describes the columns for the advanced grid.
        /// </summary>
        private const string _AdvancedGrid = "AdvancedERAGridColumnDef.xml";

        private const string _SecondaryPaymentAdjOverridden = "The Secondary Adj from {0} was skipped as it would have resulted in a credit balance.";

        public event EventHandler<ClaimTransactionsUpdatedEventArgs> ClaimTransactionsUpdated;

        public event EventHandler<PaymentBusinessRulesResultsUpdatedEventArgs> PaymentBusinessRulesResultsUpdated;

        /// <summary>
        /// Sets and returns the type of payment being posted.
        /// </summary>
        public PaymentEOBType Type
        {
            get
            {
                return _detail.PaymentType;
            }
            set
            {
                // clear loaded claims when moving between payment types
                if (_detail.PaymentType == PaymentEOBType.Patient && value == PaymentEOBType.Insurance ||
                    _detail.PaymentType == PaymentEOBType.Insurance && value == PaymentEOBType.Patient)
                {
                    this.ClearLoadedClaims();
                }

                _detail.PaymentType = value;
            }
        }
        
        /// <summary>
        /// Sets the rule set to run on validation
        /// </summary>
        public RuleCompilationResults RuleSet
        {
            get
            {
                return _businessRuleHelper.RuleSet;
            }

            set
            {
                _businessRuleHelper.RuleSet = value;
                // Rules stay disabled until a rule set has been assigned.
                _allowExecuteBusinessRulesOnDataModified = true;
            }
        }

        /// <summary>
        /// Sets whether the plugin is posting ERAs or not.
        /// ERA service lines must be posted in one call, this
        /// plugin will only post the current service line unless
        /// this is set to true. 
        /// </summary>
        public bool PostingEra
        {
            get;
            set;
        }

        /// <summary>
        /// Get the remaining unapplied amount (total unapplied - amount paid to loaded claims)
        /// </summary>
        private decimal UnappliedAmount
        {
            get
            {
                decimal unappliedAmount = 0;

                if (_paymentDetailData.Rows.Count > 0)
                {
                    // A missing row or an unparsable value gives 0, which caps patient payments at
                    // the unposted amounts.
                    decimal.TryParse(Convert.ToString(_paymentDetailData.Rows[0]["TotalUnappliedAmount"]), out unappliedAmount);
                }

                return unappliedAmount;
            }
        }

       /// <summary>
       /// Gets the Insurance Company Plan conatined in the payment.
       /// </summary>
       private int InsuranceCompanyPlanID
       {
           get
           {
               int returnValue = 0;

               if (_paymentDetailData.Rows.Count > 0)
               {
                   int.TryParse(Convert.ToString(_paymentDetailData.Rows[0]["InsurancePayerID"]), out returnValue);
               }

               return returnValue;
           }
       }

        /// <summary>
        /// Get the Current patient responsibility for the current service line
        /// </summary>
        private decimal CurrentPatientResponsibility
        {
            get
            {
                decimal currentPatientResponsibility = 0;

                if (_serviceLineData != null && _serviceLineData.Count > 0)
                {
                    // Reads the first row of the view, which FilterData limits to the current
                    // claim.
                    decimal.TryParse(Convert.ToString(_serviceLineData[0]["PatRespAmount"]), out currentPatientResponsibility);
                }

                return currentPatientResponsibility;
            }
        }

        /// <summary>
        /// Get the maximum amount we want to pay to the current claim using the unapplied amount and patient responsibility
        /// </summary>
        private decimal MaxCurrentClaimPatientPaymentAmount
        {
            get
            {
                decimal maxCurrentClaimPatientPayment = 0;

                // The smaller of the unapplied amount and the patient responsibility. For example,
                // 50 unapplied against 80 responsibility gives 50.
                if (UnappliedAmount < this.CurrentPatientResponsibility)
                {
                    maxCurrentClaimPatientPayment = UnappliedAmount;
                }
                else
                {
                    maxCurrentClaimPatientPayment = CurrentPatientResponsibility;
                }

                return maxCurrentClaimPatientPayment;
            }
        }

        /// <summary>
        /// Initializes the plugin without payment claim, claim transaction, or last claim transaction IDs data
        /// </summary>
        /// <param name="practiceID">Practice ID of the user logged in</param>
        /// <param name="isFromERA">Whether the automated remittance plugin is running or not</param>
        /// <param name="paymentDetailData">Data containing the payment source ID and other general payment information</param>
        /// <param name="serviceLineData">Data for the service lines being run</param>
        /// <param name="paymentClaimDetails">Default paymentclaim data to bind to</param>
        /// <param name="claimTransactions">Default claim transaction data to bind to</param>
        /// <param name="lastClaimTransactionIDs">Default last claim transaction IDs data to bind to</param>
        public PaymentEOBPlugin(int practiceID, bool isFromERA, DataTable paymentDetailData, DataTable serviceLineData, DataTable paymentClaimDetails, DataTable claimTransactions, DataTable lastClaimTransactionIDs, DataTable remittanceRemarks)
            : this(practiceID, isFromERA, paymentDetailData, serviceLineData, paymentClaimDetails, claimTransactions, lastClaimTransactionIDs, null, null, null, remittanceRemarks)
        {            
        }

        private int _practiceID = -1;
        private int _patientID = -1;
        private int _encounterID = -1;
        private int _claimID = -1;
        private int _paymentID;
        private bool _dataBound = false;
        private bool _allowExecuteBusinessRulesOnDataModified = false;
        private List<int> _loadedClaims = new List<int>();
        private Dictionary<int, int> _claimToEncounter = new Dictionary<int, int>();
        private bool _eobEditable = true;
        private bool _isFromERA;
        private Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper.EOBBusinessRuleHelper _businessRuleHelper;
        private Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper.EOBInfo _eob;

        private PaymentEOBPluginControl _detail;

        public DataView _contractAdjustmentReasons;
        private DataView _secondAdjustmentReasons;
        private DataView _statusReasons;
        private DataView _adjustmentCodes;

        private DataTable _payersCompleteData;
        private DataTable _claimDetailsCompleteData;
        private DataTable _paymentClaimDetailsCompleteData;
        private DataTable _claimAssignmentOptionsCompleteData;
        private DataTable _claimTransactionsCompleteData;
        private DataTable _lastClaimTransactionIDsCompleteData;
        private DataTable _payersForCombobox;
        private DataView _claimDetails;
        private DataView _paymentClaimDetails;
        private DataView _claimAssignmentOptions;
        private DataView _claimTransactions;
        private List<IAdvancedERATypeObject> _types;
        private DataView _categories;
        private DataView _adjustmentDescriptionReasons;
        private DataView _adjustmentReasonCodes;
        private DataTable _remittanceRemarkCodes;
        private DataTable _paymentDetailData;
        private DataView _serviceLineData;

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        /// <param name="practiceID">Practice ID of the user logged in</param>
        /// <param name="isFromERA">Whether the automated remittance plugin is running or not</param>
        /// <param name="paymentDetailData">Data containing the payment source ID and other general payment information</param>
        /// <param name="serviceLineData">Data for the service lines being run</param>
        /// <param name="paymentClaimDetails">Default paymentclaim data to bind to</param>
        /// <param name="claimTransactions">Default claim transaction data to bind to</param>
        /// <param name="lastClaimTransactionIDs">Default last claim transaction IDs data to bind to</param>
        /// <param name="payersData">Default payers data to bind to</param>
        /// <param name="claimDetailsData">Default claim detail data</param>
        /// <param name="claimAssignmentOptions">Default claim assignment options data to bind to</param>
        public PaymentEOBPlugin(int practiceID, bool isFromERA, DataTable paymentDetailData, DataTable serviceLineData, DataTable paymentClaimDetails, DataTable claimTransactions, DataTable lastClaimTransactionIDs, DataTable payersData, DataTable claimDetailsData, DataTable claimAssignmentOptions, DataTable remittanceRemarks)
        {
            _practiceID = practiceID;
            _isFromERA = isFromERA;
            _paymentDetailData = paymentDetailData;
            _paymentClaimDetailsCompleteData = paymentClaimDetails;
            _claimTransactionsCompleteData = claimTransactions;
            _lastClaimTransactionIDsCompleteData = lastClaimTransactionIDs;
            _remittanceRemarkCodes = remittanceRemarks;
            _serviceLineData = new DataView(serviceLineData);

            // Missing tables are replaced with empty named tables so that ReadData can merge
            // broker results into them later.
            _payersCompleteData = payersData ?? new DataTable("PAYERS");
            _claimDetailsCompleteData = claimDetailsData ?? new DataTable("CLAIM");
            _claimAssignmentOptionsCompleteData = claimAssignmentOptions ?? new DataTable("CLAIMASSIGNMENTOPTIONS");
            bool eobEditable = true;

            // When there are no detail rows the EOB stays editable. An unparsable value sets it to
            // false, because TryParse writes false on failure.
            if (_paymentDetailData.Rows.Count>0)
            { 
                Boolean.TryParse(Convert.ToString(_paymentDetailData.Rows[0]["EOBEditable"]), out eobEditable);
            }
            _eobEditable = eobEditable;
            

            Initialize();
        }

        /// <summary>
        /// Add claim to loaded claim collection
        /// </summary>
        /// <param name="claimID">Claim ID to add</param>
        private void AddLoadedClaim(int claimID, int encounterID)
        {
            _loadedClaims.Add(claimID);
            _claimToEncounter.Add(claimID, encounterID);
        }

        /// <summary>
        /// Clear loaded claims collection
        /// </summary>
        private void ClearLoadedClaims()
        {
            _loadedClaims.Clear();
            _claimToEncounter.Clear();
        }

        /// <summary>
        /// Executes business rules for all loaded claims
        /// </summary>
        public void ExecuteBusinessRulesForLoadedClaims()
        {
            if (_loadedClaims.Count > 0)
            {
                // Filtering and serializing raise DataModified. Turning the flag off stops those
                // events from running the rules again in the middle of the batch.
                _allowExecuteBusinessRulesOnDataModified = false;

                // store value of current claim
                int currentClaim = _claimID;


                // The current claim is skipped in the loop and run once more after it, so its
                // results are computed last and from freshly filtered data.
                foreach (int claimID in _loadedClaims)
                {
                    if (currentClaim != claimID)
                    {
                        // FilterData, SerializeEOBData and the rules all read _claimID and
                        // _encounterID, so both must point at the claim in hand before each call.
                        _claimID = claimID;
                        // Throws KeyNotFoundException if a loaded claim has no encounter entry.
                        // AddLoadedClaim always adds both together, which keeps this lookup valid.
                        _encounterID = _claimToEncounter[_claimID];

                        this.FilterData(_claimID);

                        this.SerializeEOBData();

                        this.ExecuteBusinessRules(false);
                    }
                }

                // need to have run business rules for current claim one more time,
                // or the data for the current claim will be left out of the serialized data.
                // also make sure we do this after reloading the claim, in case that
                // had any impact on the calculation of the EOB.
                _claimID = currentClaim;
                // This assumes the current claim is one of the loaded claims. If it is not, the
                // dictionary lookup throws.
                _encounterID = _claimToEncounter[_claimID];
                this.FilterData(_claimID);
                this.SerializeEOBData();
                this.ExecuteBusinessRules(false);

                _allowExecuteBusinessRulesOnDataModified = true;
            }
        }

        /// <summary>
        /// Executes the business rules for claims in draft mode
        /// </summary>
        /// <returns>True if any claim in the payment is in draft mode, else false</returns>
        public bool ExecuteBusinessRulesForDraftClaims()
        {
            bool hasDraftClaim = false;

            // A fresh view over the whole table ignores the per-claim RowFilter set on
            // _serviceLineData, so draft rows from every claim are seen.
            DataView draftClaims = new DataView(_serviceLineData.Table);
            draftClaims.RowFilter = "IsDraft = true";

            if (draftClaims.Count > 0)
            {
                hasDraftClaim = true;
                _allowExecuteBusinessRulesOnDataModified = false;
                bool currentClaimIsDraft = false;

                // store value of current claim
                int currentClaim = _claimID;
                int currentEncounter = _encounterID;

                foreach (DataRowView row in draftClaims)
                {
                    // TryParse writes straight into _claimID, so on a failed parse _claimID
                    // becomes 0 and the row is skipped. After the loop the field holds the last
                    // draft claim unless the current claim is restored below.
                    if (int.TryParse(Convert.ToString(row["ClaimID"]), out _claimID))
                    {
                        if (_claimID != currentClaim)
                        {
                            // Claims that are not loaded yet are read from the broker.
                            // UpdateClaimData(false) then also adds them to the loaded list.
                            if (!_loadedClaims.Contains(_claimID))
                            {
                                // load data for current claim
                                this.UpdateClaimData(false);
                            }
                            else
                            {
                                // Claims already loaded are refiltered so the rules run on their own rows.
                                _encounterID = _claimToEncounter[_claimID];
                                this.FilterData(_claimID);
                            }
                            this.ExecuteBusinessRules(true);
                        }
                        else
                        {
                            currentClaimIsDraft = true;
                        }
                    }
                }

                // The current claim is handled last so the views are left filtered on it when the
                // method returns.
                _claimID = currentClaim;
                _encounterID = currentEncounter;
                if (currentClaimIsDraft)
                {
                    FilterData(_claimID);
                    this.ExecuteBusinessRules(true);
                }
                else if (_loadedClaims.Contains(_claimID))
                {
                    FilterData(_claimID);
                }

                _allowExecuteBusinessRulesOnDataModified = true;
            }

            return hasDraftClaim;
        }

        /// <summary>
        /// Sets the focus to the status combobox
        /// </summary>
        public void SetFocusToControl()
        {
            _detail.SetFocusToControl();
        }

        /// <summary>
        /// Called from CompleteTask, sets the current data and the return data.
        /// </summary>
        /// <returns>Compressed (ZIP) binary byte array that was generated from this task.</returns>
        public byte[] AcceptChanges()
        {
            _allowExecuteBusinessRulesOnDataModified = false;
            byte[] claimProcessingLogFileData = null;

            this.SerializeEOBData();

            _paymentClaimDetailsCompleteData.AcceptChanges();

            if (this.Type == PaymentEOBType.Insurance)
            {
                claimProcessingLogFileData = _businessRuleHelper.CompressedBinaryLog;

            }

            _allowExecuteBusinessRulesOnDataModified = true;

            return claimProcessingLogFileData;
        }

        private void Initialize()
        {
            // The control must exist before the general data is bound and before the rule helper
            // is built with its selected values.
            this._control = _detail = new PaymentEOBPluginControl();
            _detail.DataModified += new EventHandler(Event_DataModified);

            this._claimDetails = new DataView(_claimDetailsCompleteData);

            this._paymentClaimDetails = new DataView(_paymentClaimDetailsCompleteData);

            this._claimAssignmentOptions = new DataView(_claimAssignmentOptionsCompleteData);


            this._claimTransactions = new DataView(_claimTransactionsCompleteData);


            this.GetGeneralData();
            GetTypes();
            this.BindGeneralData();

            // For ERA runs every claim passed in is loaded up front and the first one becomes
            // current.
            if (_isFromERA == true && _claimDetails.Count > 0)
            {
                _detail.PaymentType = PaymentEOBType.Insurance;
                foreach (DataRowView row in _claimDetails)
                {
                    AddLoadedClaim(Convert.ToInt32(row["ClaimID"]), Convert.ToInt32(row["EncounterID"]));
                }
                int.TryParse(Convert.ToString(_claimDetails[0]["ClaimID"]), out _claimID);
                this.ReadData(_claimDetails.Table.DataSet);
            }
            // The helper keeps the complete tables, not the filtered views, so later merges into
            // those tables reach it.
            _businessRuleHelper = new EOBBusinessRuleHelper(_paymentDetailData, _claimDetailsCompleteData, _claimTransactionsCompleteData, _payersCompleteData, _paymentClaimDetailsCompleteData, _serviceLineData.Table, _detail.PaymentEOBSelectedValues);
        }

        private void ExecuteBusinessRules()
        {
            this.ExecuteBusinessRules(false);
        }

        private void ExecuteBusinessRules(bool draftMode)
        {
            List<PaymentClaimTransactionValues> claimTransactionValues = new List<PaymentClaimTransactionValues>();
            string nextPayerAction = _detail.ChangeStatus;
            string nextPayerActionReason = _detail.ChangeStatusReason;
            bool reversePayment = false;
            bool crossover = false;
            bool claimDenied = false;
            
            if (_detail.PaymentType == PaymentEOBType.Insurance)
            {
                decimal chargesTotal = new decimal(0);
                // Sum of unposted PAY transactions on this claim. For example, two unposted PAYs
                // of 40 and 25 give a chargesTotal of 65 for the rule inputs.
                DataRow[] chargeRows = _claimTransactionsCompleteData.Select("ClaimID = " + _claimID.ToString());
                foreach (DataRow drCharge in chargeRows)
                {
                    // IsPosted must be a non-null boolean and Amount must be convertible, or
                    // Convert throws. The type code is compared without regard to case here.
                    if (Convert.ToBoolean(drCharge["IsPosted"]) == false && drCharge["ClaimTransactionTypeCode"].ToString().ToUpper() == "PAY")
                    {
                        chargesTotal += Convert.ToDecimal(drCharge["Amount"]);
                    }
                }

                _businessRuleHelper.GetBusinessRuleInputs(_claimID, _encounterID, _paymentID, _eob, chargesTotal, draftMode, _isFromERA);

                Helper.RuleResults ruleResults = _businessRuleHelper.RunRuleSet();
                // Service line flags are updated even when no payment claim row exists.
                this.UpdateClaimFilters(ruleResults);

                if (_paymentClaimDetails.Count > 0)
                {
                    // signal error in data if rules returned error state
                    _paymentClaimDetails[0]["HasError"] = ruleResults.ClaimInError;
                    _paymentClaimDetails[0]["ErrorMsg"] = ruleResults.ClaimErrorMessage;
                    
                    // signal that the claim should be reversed if rules returned expected value
                    reversePayment = ruleResults.ReversePayment;

                    crossover = ruleResults.Crossover;
                    claimDenied = ruleResults.ClaimDenied;

                    if (ruleResults.Transactions != null)
                    {
                        claimTransactionValues = ruleResults.Transactions;
                    }
                }

            }
            else if (_detail.PaymentType == PaymentEOBType.Patient)
            {
                bool HasPatientError = false;
                string patientErrorMessage = "";
                decimal unpostedPaymentTotal = 0;
                decimal maxPatientPayment = 0;
                decimal patientPayment = 0;
                
                // Unlike the insurance branch, this filter matches the type code 'PAY' exactly,
                // including case.
                DataRow[] charges = _claimTransactionsCompleteData.Select("ClaimID = " + _claimID.ToString() + " AND IsPosted = 'False' AND ClaimTransactionTypeCode = 'PAY'");
                foreach( DataRow charge in charges )
                {
                    unpostedPaymentTotal += Convert.ToDecimal(charge["Amount"]);
                }
                
                // calculate the maximum allowable payment amount on the claim
                maxPatientPayment = this.UnappliedAmount + unpostedPaymentTotal;
                
                // make sure maximum payment amount is not exceeded
                if (_detail.PatientAccountPaid > maxPatientPayment)
                {
                    patientPayment = maxPatientPayment;
                    HasPatientError = true;
                    patientErrorMessage = _PatientPaymentErrorMessage;
                }
                else
                {
                    patientPayment = _detail.PatientAccountPaid;
                }
                
                if (_paymentClaimDetails.Count > 0)
                {
                    _paymentClaimDetails[0]["HasError"] = HasPatientError;
                    _paymentClaimDetails[0]["ErrorMsg"] = patientErrorMessage;
                }

                // if we won't be paying more than $0 just go ahead and say next payer is none, and skip creating the final notes and any other transactions.
                if ((patientPayment > 0) || nextPayerAction != "D" && nextPayerAction != "N")
                {
                    // if there is an END claim transaction on this claim, add a REO to remove that transaction
                    DataRow[] posted = _claimTransactionsCompleteData.Select("ClaimID = " + _claimID.ToString() + " AND IsPosted = 'True'");
                    if (posted.Length > 0)
                    {
                        string type = Convert.ToString(posted[posted.Length - 1]["ClaimTransactionTypeCode"]);
                        if (type == "END")
                        {
                            PaymentClaimTransactionValues transactionReo = new PaymentClaimTransactionValues();
                            transactionReo.ClaimTransactionTypeCode = "REO";
                            claimTransactionValues.Add(transactionReo);
                        }
                    }

                    PaymentClaimTransactionValues transaction = new PaymentClaimTransactionValues();
                    transaction.ClaimTransactionTypeCode = "PAY";
                    transaction.Amount = patientPayment;
                    claimTransactionValues.Add(transaction);
                }
                else
                {
                    nextPayerAction = "N";
                }
            }

            OnClaimTransactionsUpdated(_claimTransactions, _payersForCombobox, _claimID, _encounterID);
            OnPaymentBusinessRulesResultsUpdated(claimTransactionValues, nextPayerAction, nextPayerActionReason, reversePayment, crossover, claimDenied);
        }

        /// <summary>
        /// Update the IsReversed and HasErrors flags on the service line data to properly filter the NPN with errors and reversals
        /// </summary>
        /// <param name="results">Results from the business rules</param>
        private void UpdateClaimFilters(RuleResults results)
        {
            if (_serviceLineData.Count > 0)
            {
                bool hasErrorsPreviously = false;
                Boolean.TryParse(Convert.ToString(_serviceLineData[0]["HasErrors"]), out hasErrorsPreviously);

                // IsReversed and HasDenials follow the latest results, while HasErrors can only go
                // from false to true here.
                _serviceLineData[0]["IsReversed"] = results.ReversePayment;
                _serviceLineData[0]["HasDenials"] = results.ClaimDenied;

                // check OR between hasErrorsPreviously and results.ClaimInError to prevent
                // flag from being reset to false. This can happen if a previous payment is entered
                // but not saved which allowed the service line to be reset on reload
                _serviceLineData[0]["HasErrors"] = results.ClaimInError ? true : hasErrorsPreviously;
            }
        }

        /// <summary>
        /// Binds data that does not need to be rebound for different claims
        /// </summary>
        private void BindGeneralData()
        {
            _detail.ContractAdjustmentReasonsData = _contractAdjustmentReasons;
            _detail.SecondAdjustmentReasonsData = _secondAdjustmentReasons;
            _detail.StatusReasonsData = _statusReasons;
            _detail.TypesData = _types;
            _detail.CategoriesData = _categories;
            _detail.AdjustmentDescriptionReasonsData = _adjustmentDescriptionReasons;
            _detail.AdjustmentCodes=_adjustmentCodes;
            _detail.AdjustmentReasonCodes = _adjustmentReasonCodes;
            _detail.RemittanceRemarkCodes = _remittanceRemarkCodes.DefaultView;

        }

        /// <summary>
        /// Binds data that needs to be updated when viewing a new claim
        /// </summary>
        /// <param name="overrideAdjustments"></param>
        private void BindData(bool overrideAdjustments)
        {
            _detail.ClaimAssignmentOptionsData = _claimAssignmentOptions;
            _detail.PaymentClaims = _paymentClaimDetails;
            _detail.ClaimDetails = this._claimDetails;
            _detail.BindEOBPostingPanels(overrideAdjustments);
        }

        /// <summary>
        /// Update data based on the current claim ID
        /// </summary>
        private void UpdateClaimData()
        {
            this.UpdateClaimData(true);
        }

        private void UpdateClaimData(bool refreshData)
        {
            if (_loadedClaims.Contains(_claimID))
            {
                this.FilterData(_claimID);
                if (refreshData)
                {
                    _detail.RefreshData();
                }
            }
            else
            {
                DataSet claimData = this.GetClaimDetailForPayment(_claimID);
                if (claimData != null)
                {
                    ReadData(claimData);
                    this.AddLoadedClaim(_claimID, _encounterID);
                }
            }
        }

        /// <summary>
        /// Filter payers combobox data to given claim id
        /// </summary>
        /// <param name="claimID"></param>
        private void FilterPayerComboboxData(int claimID)
        {
            _payersForCombobox = _payersCompleteData.Clone();
            DataRow[] payers = _payersCompleteData.Select("ClaimID = " + claimID);

            foreach ( DataRow payer in payers )
            {
                _payersForCombobox.ImportRow(payer);
            }
            _payersForCombobox.AcceptChanges();

            _detail.PayersData = _payersForCombobox;
        }

        /// <summary>
        /// Filtes all data views to only have rows for the given claim id.
        /// </summary>
        /// <param name="claimID">Claim ID to show in filter</param>
        private void FilterData(int claimID)
        {
            // The rules stay off while the views are refiltered, because changing the filters and
            // bindings raises DataModified.
            _allowExecuteBusinessRulesOnDataModified = false;
            _detail.SuspendHandleChangeStatus = true;
            _detail.AllowedLostFocus = false;
            int stage = 0;
            string defaultAdjustmentCode = "";

            // filter payers combobox data
            this.FilterPayerComboboxData(claimID);

            _claimAssignmentOptions.RowFilter = "PAYMENTOPTION = true AND ClaimID = " + claimID.ToString();

            _claimDetails.RowFilter = "ClaimID = " + claimID.ToString();

            // _paymentID must be set before this filter, or the payment claim row for the claim
            // will not be found.
            _paymentClaimDetails.RowFilter = "ClaimID = " + claimID.ToString() + " AND PaymentID = " + _paymentID.ToString();
            
            _claimTransactions.RowFilter = "ClaimID = " + claimID.ToString();

            _serviceLineData.RowFilter = "ClaimID = " + claimID.ToString();
            
            // This creates a payment claim row when none exists, so SerializeEOBData has a row to
            // write to afterwards.
            this.DeserializeEOBData();
            
            // A new EOB with no policy takes the claim's selected policy, and its stage and
            // default adjustment code come from the payer rows.
            if (_eob.InsurancePolicyID <= 0 && _claimDetails.Count > 0)
            {
                int insurancePolicy = 0;
                int.TryParse(Convert.ToString(_claimDetails[0]["SelectedInsPolicyID"]), out insurancePolicy);
                GetStageAndDefaultAdjustmentCodeFromPayers(insurancePolicy, ref stage, ref defaultAdjustmentCode);

                _eob.InsurancePolicyID = insurancePolicy;
                _eob.Stage = stage;
                SetPaymentEOBSelectedValues(stage, defaultAdjustmentCode);
                this.UpdateDefaultAdjustmentCodeFromInsurancePolicy(_eob, defaultAdjustmentCode);
            }
            else if (_eob.InsurancePolicyID > 0 && _detail.PaymentEOBSelectedValues.DefaultAdjustmentCode.Trim().Length == 0)
            {
                GetStageAndDefaultAdjustmentCodeFromPayers(_eob.InsurancePolicyID, ref stage, ref defaultAdjustmentCode);
                SetPaymentEOBSelectedValues(_eob.Stage, defaultAdjustmentCode);
                this.UpdateDefaultAdjustmentCodeFromInsurancePolicy(_eob, defaultAdjustmentCode);
            }

            _detail.AdvancedGridColumns = ResourceLoader.LoadDocumentFromResource(this.GetType(), _AdvancedGrid);
            _detail.AdvancedGridData = _eob;

            bool overrideAdjustments = _detail.CheckForSecondaryPaymentOverrideAdjustments();

            if (overrideAdjustments)
            {
                ShowOverrideAdjustmentNote(claimID);
            }
            
            _detail.SetOriginalAmountFlags();
            _allowExecuteBusinessRulesOnDataModified = true;
            _detail.SuspendHandleChangeStatus = false;
            
            // The panels are bound only once, so the override flag only affects that first bind.
            if (!_dataBound)
            {
                _dataBound = true;
                this.BindData(overrideAdjustments);
            }
        }

        /// <summary>
        /// Sets the note that an adjustment was overridden, unless a note has already been written.
        /// </summary>
        /// <param name="claimID"></param>
        private void ShowOverrideAdjustmentNote(int claimID)
        {
            if (_paymentClaimDetails.Count > 0)
            {
                // Get the secondary payer, if any payer data for this claim
                var secondaryPlanRow = from payerRow in _payersForCombobox.Rows.OfType<DataRow>()
                                       where Convert.ToInt32(payerRow["ClaimID"]) == claimID && Convert.ToInt32(payerRow["Precedence"]) == 2
                                       select payerRow;

                // The query result is never null, so the real test is on FirstOrDefault below.
                if (secondaryPlanRow != null)
                {
                    DataRow secondRow = secondaryPlanRow.FirstOrDefault();
                    // An existing note is kept rather than overwritten.
                    if (secondRow != null && string.IsNullOrEmpty(_paymentClaimDetails[0]["Notes"].ToString()))
                    {
                        _paymentClaimDetails[0]["Notes"] = string.Format(_SecondaryPaymentAdjOverridden, secondRow["PlanName"]);
                    }
                }
            }
        }

        /// <summary>
        /// Updates Code value on the Default Adjustment item if insurance was changed
        /// </summary>
        /// <param name="eob">EOB</param>
        /// <param name="defaultAdjustmentCode">Default adjustment code</param>
        private void UpdateDefaultAdjustmentCodeFromInsurancePolicy(EOBInfo eob, string defaultAdjustmentCode)
        {
            foreach (EOBInfoItem item in eob.Items)
            {
                // Only CO reason items still holding the placeholder code "0" get the default
                // code.
                if (item.Type == "Reason" && item.DescriptionCode.Equals("0") && item.Category.Equals("CO"))
                {
                    item.SetDescriptionCode(defaultAdjustmentCode);
                }
            }
        }

        /// <summary>
        /// Set stage and default adjustment code based on claim's insurance policy
        /// </summary>
        /// <param name="insurancePolicy">Insurance policy ID to get values from</param>
        /// <param name="stage">Stage that maps to insurance</param>
        /// <param name="defaultAdjustmentCode">Default adjustment code mapped to insurance</param>
        private void GetStageAndDefaultAdjustmentCodeFromPayers(int insurancePolicy, ref int stage, ref string defaultAdjustmentCode)
        {
            DataView payer = new DataView(_payersForCombobox);
            payer.RowFilter = "InsurancePolicyID = " + insurancePolicy;

            if (payer.Count > 0)
            {
                stage = Convert.ToInt32(payer[0]["Precedence"]);
                defaultAdjustmentCode = Convert.ToString(payer[0]["DefaultAdjustmentCode"]);
            }
        }

        /// <summary>
        /// Set Stage and DefaultAdjustmentCode on eob control
        /// </summary>
        /// <param name="stage">Stage to set</param>
        /// <param name="defaultAdjustmentCode">Default adjustment code to set</param>
        private void SetPaymentEOBSelectedValues(int stage, string defaultAdjustmentCode)
        {
            _detail.PaymentEOBSelectedValues.Stage = stage;
            _detail.PaymentEOBSelectedValues.DefaultAdjustmentCode = defaultAdjustmentCode;
        }

        /// <summary>
        /// Update paymentclaim new/modified flags if it is different than the original value
        /// </summary>
        /// <param name="row"></param>
        private void UpdatePaymentClaimModificationFlags(DataRow row)
        {
            bool isPaymentClaimDifferentThanOriginal = this.IsPaymentClaimDifferentThanOriginal(row);

            // Rows that are still Added, or that carry a negative PaymentClaimID, set IsNew. Rows
            // already saved set IsModified.
            if (row.RowState == DataRowState.Added || Convert.ToInt32(row["PaymentClaimID"]) < 0)
            {
                row["IsNew"] = isPaymentClaimDifferentThanOriginal;
            }
            else
            {
                row["IsModified"] = isPaymentClaimDifferentThanOriginal;
            }
        }

        /// <summary>
        /// Returns whether to represent paymentclaim row as modified if the notes or eob xml are different than the original
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private bool IsPaymentClaimDifferentThanOriginal(DataRow row)
        {
            bool isPaymentClaimDifferentThanOriginal = false;
            if (Type == PaymentEOBType.Insurance)
            {
                // check if eob object is different than stored xml data
                bool setOriginalDefaults = false;
                EOBInfo originalEob;		// this is our original EOB and we always want to compare user against this one				
                // An unsaved row is compared against a default denial EOB, plus a crossover when
                // the default status caused one, so an untouched new line does not count as
                // changed.
                if(row.RowState == DataRowState.Added)
                {
                    // when the line has not been posted, default will be set to a denial and original will be a denial
                    originalEob = new EOBInfo();
                    if (_eob.CrossoverDueToDefaultChangeStatus)
                    {
                        originalEob.SetCrossover(true, true);
                    }
                    originalEob.SetDenial(true);

                    // no original, if we run into a problem with the defaults, make sure it's not flagged as modified.
                    setOriginalDefaults = true;
                }
                else
                {
                    // check if the line has been modified by comparing against the orginal EOB
                    originalEob = Helper.EOBSimpleAdvancedHelper.DeserializeEOB(Convert.ToString(row["EOBXml", DataRowVersion.Original]));
                }
                isPaymentClaimDifferentThanOriginal = !EOBInfo.CheckValueEquality(originalEob, _eob, setOriginalDefaults);
            }

            // Notes are compared only when the EOB matches, and for patient payments they are the
            // only thing compared.
            if (!isPaymentClaimDifferentThanOriginal)
            {
                // check if notes were changed since the task was loaded
                string originalNotes;
                if (row.RowState == DataRowState.Added)
                {
                    originalNotes = ""; // no original, notes are empty string
                }
                else
                {
                    originalNotes = Convert.ToString(row["Notes", DataRowVersion.Original]);
                }

                if (originalNotes != Convert.ToString(row["Notes"]))
                {
                    isPaymentClaimDifferentThanOriginal = true;
                }

             }

            return isPaymentClaimDifferentThanOriginal;
        }

        /// <summary>
        /// Store the current eob object into the payment claim data
        /// </summary>
        private void SerializeEOBData()
        {
            if (_paymentClaimDetails.Count > 0)
            {
                _paymentClaimDetails[0]["EOBXml"] = EOBSimpleAdvancedHelper.SerializeEOB(_eob);
                this.UpdatePaymentClaimModificationFlags(_paymentClaimDetails[0].Row);
            }
        }

        /// <summary>
        /// Sets the eob instance variable to the stored eob object, if null set to new eob object. Sets the claimTransactionXML data.
        /// </summary>
        private void DeserializeEOBData()
        {
            if (_paymentClaimDetails.Count > 0)
            {
                
                // A null or empty EOBXml starts a new EOB.
                if (_paymentClaimDetails[0]["EOBXml"] != DBNull.Value && _paymentClaimDetails[0]["EOBXml"].ToString() != "")
                {
                    _eob = Helper.EOBSimpleAdvancedHelper.DeserializeEOB(Convert.ToString(_paymentClaimDetails[0]["EOBXml"]));
                }
                else
                {
                    _eob = new EOBInfo();
                }

                // don't check _eob != null because we never serialize a null object - if the eob object is null, it will always serialize to an empty string
                if (_eob == null)
                {
                    _eob = new EOBInfo();
                }

            }
            else
            {
                _eob = new EOBInfo();
                // need to make sure that we insert the claim payment if there is none
                this.AddPaymentClaim();
            }
        }

        /// <summary>
        /// adds a single payment claim for the current claim
        /// </summary>
        private void AddPaymentClaim()
        {
            DataView view = new DataView(_paymentClaimDetailsCompleteData);
            // The row is added only when no row exists for this claim, payment, encounter and
            // patient, so the same key is never inserted twice.
            view.RowFilter = "ClaimID = " + _claimID.ToString() + " AND PaymentID = " + _paymentID.ToString() + " AND EncounterID = " + _encounterID.ToString() + " AND PatientID = " + _patientID.ToString();
            if (view.Count <= 0)
            {
                DataRow row = _paymentClaimDetailsCompleteData.NewRow();
                row["PracticeID"] = _practiceID;
                row["PatientID"] = _patientID;
                row["PaymentID"] = _paymentID;
                row["EncounterID"] = _encounterID;
                row["ClaimID"] = _claimID;
                // New payment claims start as deferred "D" with the adjustment calculated.
                row["AssignmentCode"] = "D"; //assign the default paymentclaim status to "D" defer. 
                row["CalculateAdjustment"] = true;
                _paymentClaimDetailsCompleteData.Rows.Add(row);
            }
        }

        /// <summary>
        /// Gets general data needed for service lines.
        /// </summary>
        private void GetGeneralData()
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                QueryServiceResponse responseAdjustmentCodes;

                IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
                
                responseAdjustmentCodes = generalBroker.GetAdjustments();
                if (responseAdjustmentCodes.Success)
                {
                    DataTable adjustmentcodes = responseAdjustmentCodes.Data.Tables["ADJUSTMENTS"].Copy();
                    // This expression column gives display text such as "CO45 - description",
                    // built from the CODE and DESCRIPTION columns.
                    adjustmentcodes.Columns.Add("Name", typeof(string), "CODE + ' - ' + DESCRIPTION");
                    
                    _adjustmentCodes = adjustmentcodes.Copy().DefaultView;
                    _adjustmentCodes.RowFilter = "KMBUncollectibleFlag = 0";

                    _contractAdjustmentReasons = adjustmentcodes.Copy().DefaultView;
                    _contractAdjustmentReasons.RowFilter = "KMBUncollectibleFlag = 0";

                    // This view uses the table's own DefaultView, while the two views above each
                    // work on their own copy, so filters set on one do not change the others.
                    _secondAdjustmentReasons = adjustmentcodes.DefaultView;
                    _secondAdjustmentReasons.RowFilter = "KMBUncollectibleFlag = 0";
                }

                responseAdjustmentCodes = generalBroker.GetChangeStatusReasons();
                if (responseAdjustmentCodes.Success)
                {
                    _statusReasons = responseAdjustmentCodes.Data.Tables["CHANGESTATUSREASONS"].DefaultView;
                }

                // get Category codes
                responseAdjustmentCodes = generalBroker.GetAdjustmentGroups();
                if (responseAdjustmentCodes.Success)
                {
                    DataTable adjustmentGroups = responseAdjustmentCodes.Data.Tables["ADJUSTMENTGROUPS"].Copy();
                    adjustmentGroups.Columns.Add("Name", typeof(string), "AdjustmentGroupCode + ' - ' + AdjustmentGroupDescription");

                    _categories = adjustmentGroups.DefaultView;
                }

                // get Adjustment Reason codes
                responseAdjustmentCodes = generalBroker.GetAdjustmentReasons();
                if (responseAdjustmentCodes.Success)
                {
                    DataTable adjustmentReasons = responseAdjustmentCodes.Data.Tables["ADJUSTMENTREASONS"].Copy();
                    adjustmentReasons.Columns.Add("Name", typeof(string), "CODE + ' - ' + DESCRIPTION");
                    _adjustmentReasonCodes = adjustmentReasons.Copy().DefaultView;

                    _adjustmentDescriptionReasons = adjustmentReasons.DefaultView;
                }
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

        /// <summary>
        /// Create types to bind to the default element editor
        /// </summary>
        private void GetTypes()
        {
            _types = new List<IAdvancedERATypeObject>();
            _types.Add(new AllowedType());
            _types.Add(new ReasonType());
            _types.Add(new PaidType());
            _types.Add(new ReversalType());
            _types.Add(new CrossoverType());
            _types.Add(new DenialType());
            _types.Add(new OriginalChargeType());

        }

        /// <summary>
        /// Append given dataset information to the EOB data sources.
        /// </summary>
        /// <param name="data"></param>
        private void ReadData(DataSet data)
        {
            _allowExecuteBusinessRulesOnDataModified = false;

            if (data.Tables.Contains("CLAIMASSIGNMENTOPTIONS"))
            {
                _claimAssignmentOptionsCompleteData.Merge(data.Tables["CLAIMASSIGNMENTOPTIONS"]);
            }

            if (data.Tables.Contains("PAYERS"))
            {
                DataTable payers = data.Tables["PAYERS"];
                // Precedences 1 to 4 are given ordinal names and any other value shows its number,
                // for example "Secondary - PlanName".
                payers.Columns.Add("Name", typeof(string), "IIF(Precedence = 1, 'Primary', IIF(Precedence = 2, 'Secondary', IIF(Precedence = 3, 'Tertiary', IIF(Precedence = 4, 'Quaternary', Precedence)))) + ' - ' + PlanName");

                _payersCompleteData.Merge(payers);
            }

            if (data.Tables.Contains("CLAIM"))
            {
                DataTable claimData = data.Tables["CLAIM"];

                // add name expression columns
                claimData.Columns.Add("PatientName", typeof(string), DataHelper.PrefixedNameExpression("Patient"));
                claimData.Columns.Add("ProviderName", typeof(string), DataHelper.PrefixedDoctorNameExpression("Provider"));
                claimData.Columns.Add("ReferringName", typeof(string), DataHelper.PrefixedDoctorNameExpression("Referring"));

                _claimDetailsCompleteData.Merge(claimData);
            }

            if (data.Tables.Contains("PAYMENTCLAIMS"))
            {
                // Each claim's PAYMENTCLAIMS rows are merged and accepted so they count as the
                // baseline for the modification checks.
                if (data.Tables["PAYMENTCLAIMS"].Rows.Count > 0)
                {
                    _paymentClaimDetailsCompleteData.Merge(data.Tables["PAYMENTCLAIMS"]);
                    
                    //since we merged payment claims, and we won't save it until the user completes the task.
                    //accept the changes so we don't have to keep track of this new payment claim unless
                    //they really do wish to save their changes.
                    _paymentClaimDetailsCompleteData.AcceptChanges();
                }
            }

            if (data.Tables.Contains("CLAIMTRANSACTIONS"))
            {
                _claimTransactionsCompleteData.Merge(data.Tables["CLAIMTRANSACTIONS"]);
            }

            if (data.Tables.Contains("LASTCLAIMTRANSACTIONIDS"))
            {
                _lastClaimTransactionIDsCompleteData.Merge(data.Tables["LASTCLAIMTRANSACTIONIDS"]);
            }

            // Status handling stays suspended while filtering and is then run once explicitly.
            _detail.SuspendHandleChangeStatus = true;
            this.FilterData(_claimID);
            _detail.SuspendHandleChangeStatus = false;

            //make sure the status combobox is setup properly after loading this item
            //since changing it can potentially change the paymentControlPanels
            _detail.HandleChangeStatus(false);

            //final refresh to reflect the change of status
            _detail.RefreshData();
            _allowExecuteBusinessRulesOnDataModified = true;
        }

        /// <summary>
        /// Gets claim details for a specific claim, in preparation of payment.
        /// </summary>
        /// <param name="claimID">Claim ID</param>
        /// <returns>Claim Detail data</returns>
        private DataSet GetClaimDetailForPayment(int claimID)
        {
            DataSet returnValue = null;
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
                QueryServiceResponse response = broker.GetClaimDetailForPayment(claimID, this.InsuranceCompanyPlanID);
                // On failure this returns null, and ReadData would then throw on data.Tables.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
                else
                {
                    returnValue = response.Data;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            return returnValue;
        }


        /// <summary>
        /// Fires when the claim selection is changed
        /// </summary>
        protected virtual void OnClaimTransactionsUpdated(DataView data, DataTable payers, int claimID, int encounterID)
        {
            bool isDraft = false;
            bool hasError = false;
            string errorMessage = "";

            if (_paymentClaimDetails.Count > 0)
            {
                Boolean.TryParse(Convert.ToString(_paymentClaimDetails[0]["Draft"]), out isDraft);

                // The draft state takes precedence over any error stored by the rules.
                if (isDraft)
                {
                    hasError = true;
                    errorMessage = _DraftModeErrorMessage;
                }
                else
                {
                    Boolean.TryParse(Convert.ToString(_paymentClaimDetails[0]["HasError"]), out hasError);

                    if (hasError)
                    {
                        hasError = true;
                        errorMessage = Convert.ToString(_paymentClaimDetails[0]["ErrorMsg"]);
                    }
                }
            }

            if (this.ClaimTransactionsUpdated != null)
            {
                this.ClaimTransactionsUpdated(this, new ClaimTransactionsUpdatedEventArgs(data, new DataView(payers), claimID, encounterID, hasError, errorMessage));
            }
        }

        /// <summary>
        /// Clears the amount paid
        /// </summary>
        public void ClearAmountPaid(object sender, EventArgs args)
        {
            this._detail.ClearPaidAmount(sender, args);
        }

        /// <summary>
        /// Fires when the selection of the the Insurance Payment Panel and/or Secondary/Tertiary changes for a claim
        /// </summary>
        protected virtual void OnPaymentBusinessRulesResultsUpdated(List<PaymentClaimTransactionValues> claimTransactions, string nextPayerAction, string nextPayerActionReason, bool reversing, bool crossover, bool denial)
        {
            if (this.PaymentBusinessRulesResultsUpdated != null)
            {
                int stage = -1;

                int policyID = -1;

                string plan = "";

                // A value that parses as an integer is taken as the next payer's insurance policy
                // ID and skips the assignment option search below. Non-numeric codes such as "D",
                // "N" or "P" fall through to it.
                if (!Int32.TryParse(nextPayerAction, out policyID))
                {

                    // if we got here, that means that the next action was not an actual payer - only
                    // then do we needd to run a "mini" rule set
                    // next payer is calculated as:
                    //      first try to get the next payer assigned from the rule set - indicates there is
                    //          still balance outstanding on the claim
                    //      if there is no balance left, next payer is set to either Complete or Deny
                    //
                    // replacement to have the rule set calculate the next payer - this change was made to
                    // support the ERA remittance plugin.

                    // if the remittance plugin is running, it can call ExecuteBusinessRulesForLoadedClaims
                    // or ExecuteBusinessRulesForDraftClaims, which will result in a call to to ExecuteBusinessRules.
                    // within that method, which runs the full rule set, we will now set the next payer.
                    //          

                    if (nextPayerAction.StartsWith("A") && Int32.TryParse(nextPayerAction.Substring(1), out policyID))
                    {
                        // use the policyid if it's a system message
                    }
                    else
                    {
                        // no match on a system message, get the next payer from the assignment options
                        for (int i = 0; i < this._claimAssignmentOptions.Count; i++)
                        {
                            if (Convert.ToString(this._claimAssignmentOptions[i]["AssignmentCode"]) == "R")
                            {
                                int currentStage = 0;
                                int.TryParse(Convert.ToString(this._claimAssignmentOptions[i]["DisplayPrecedence"]), out currentStage);
                                // if current stage isn't equal to the curretn payment stage, don't assign the next payer, so that
                                // the rule set will pick up that there is still balance left to bill on this claim
                                if (this.Type != PaymentEOBType.Insurance || currentStage != _eob.Stage)
                                {
                                    break;
                                }
                                else
                                {
                                    // found a stage match, but we don't want to make the next payer the patient, we want to leave it as an open
                                    // balance only if there is balance remaining on this claim
                                    if (i + 1 < this._claimAssignmentOptions.Count)
                                    {
                                        int.TryParse(Convert.ToString(this._claimAssignmentOptions[i + 1]["AssignmentCode"]), out policyID);
                                    }

                                    if (this.Type != PaymentEOBType.Insurance || policyID != 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // nextpayer is indeed the patient - keep nextPayerAction == "P"
                                        policyID = -1;
                                        break;
                                    }
                                }
                            }
                        }
                    }            
                }

                // Stage and plan stay -1 and "" unless the policy ID matches a payer row loaded
                // for the current claim.
                if (policyID > 0)
                {
                    DataView insurance = new DataView(_payersForCombobox);
                    insurance.RowFilter = "InsurancePolicyID = " + policyID;

                    if (insurance.Count > 0)
                    {
                        stage = Convert.ToInt32(insurance[0]["Precedence"]);
                        plan = Convert.ToString(insurance[0]["PlanName"]);
                    }
                }

                this.PaymentBusinessRulesResultsUpdated(this, new PaymentBusinessRulesResultsUpdatedEventArgs(_claimID, _eob, claimTransactions, nextPayerAction, nextPayerActionReason, stage, policyID, plan, reversing, crossover, denial, _paymentClaimDetailsCompleteData));
            }
        }
        
        #region Event Methods

        public void Event_NavigationPlugin_SelectedServiceLineChanged(object sender, ServiceLineSelectionEventArgs args)
        {
            switch (args.EventType)
            {
                case ServiceLineSelectionEventArgs.EventTypeEnum.Remove:
                    this._eob = new EOBInfo();
                    break;

            }
            
            _paymentID = args.PaymentID;
            // A negative claim ID means nothing is selected. The panel is disabled and the
            // previous claim's EOB is not serialized.
            if (args.ClaimID >= 0)//changes to Manual and Auto-Remittance Preselected Claims
            {
                _detail.Enabled = _eobEditable;
                // The outgoing claim's panel values are saved into its row before the IDs change.
                if (_claimID >= 0)
                {
                    _detail.RefreshData(false, false);
                    this.SerializeEOBData();
                }
                _patientID = args.PatientID;
                _encounterID = args.EncounterID;
                _claimID = args.ClaimID;
                
                this.UpdateClaimData();
            }
            else
            {
                //Disable to support Manual Remittance with No Selection
                _detail.Enabled = false;

                //clear the data, but only if we haven't done it during an ERA (loadedClaims.Count > 0 means we are doing an ERA).
                if (_eob != null && _loadedClaims.Count == 0)
                {
                    this._eob = new EOBInfo();
                }
            }

            OnClaimTransactionsUpdated(_claimTransactions,_payersForCombobox, args.ClaimID, args.EncounterID);
        }

        public void Event_NavigationPlugin_ClearCurrentServiceLine(object sender, EventArgs args)
        {
            // clear current service line claim
            DataRow[] drpaymentrows = _paymentClaimDetailsCompleteData.Select("PaymentClaimID = -1");
            _allowExecuteBusinessRulesOnDataModified = false;
            foreach (DataRow drpaymentrow in drpaymentrows)
            {
                drpaymentrow.Delete();
            }
            _allowExecuteBusinessRulesOnDataModified = true;
            _paymentClaimDetailsCompleteData.AcceptChanges();
        }

        public void Event_NavigationPlugin_AutoApplyPayment(object sender, EventArgs e)
        {
            _detail.PatientAccountPaid = this.MaxCurrentClaimPatientPaymentAmount;
        }

        public void Event_NavigationPlugin_UnapplyPaymentsAndAdjustments(object sender, EventArgs e)
        {
            _detail.PatientAccountPaid = 0;
        }

        /// <summary>
        /// Fires when something changed in the data modification panel.
        /// </summary>
        private void Event_DataModified(object sender, EventArgs e)
        {
            // DataModified runs the rules only when the flag allows it, which keeps loading and
            // batch runs from setting them off again and again.
            if (_allowExecuteBusinessRulesOnDataModified)
            {
                this.SerializeEOBData();
                this.ExecuteBusinessRules();
            }
        }

        #endregion
    }



}
