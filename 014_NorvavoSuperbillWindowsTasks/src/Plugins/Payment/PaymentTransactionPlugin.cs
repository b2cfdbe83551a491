/*
 * Runs the claim-transaction panel of a payment screen. It owns a PaymentTransactionPluginControl,
 * loads lookup tables from broker services, and turns the bound claim-transaction rows into
 * display text. Callers set IDs, payers and clearinghouses and then ClaimTransactionsDataSource,
 * whose setter adds four display columns, sorts by RID and formats every row. Later posting-date
 * changes and posted transactions reformat the same rows in place. Refresh works out which
 * transaction types may be entered from the claim's state, and both Refresh and
 * RefreshTransactions do nothing while PostingERA is true. Control events and grid double-clicks
 * are passed on as this class's events, so the host can open payments, ERAs, encounters, policies
 * or plans, or update claim totals.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Data.Records;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    /// <summary>
    /// Tasks plugin for PaymentTransaction control.
    /// </summary>
    public class PaymentTransactionPlugin : GenericTaskPluginController
    {
        /// <summary>
        /// Name of the embedded XML resource that holds the transactions grid's column layout;
        /// InitControls loads it with this class's type, so the resource must live beside this
        /// class.
        /// </summary>
        const string TRANSACTIONS_GRID_COLUMN_DEF = "TransactionsGridColumnDef.xml";

        /// <summary>
        /// The panel control built in InitControls. Nearly every property setter writes through to
        /// it, so it must exist before any property is set, which the constructor ensures.
        /// </summary>
        internal PaymentTransactionPluginControl _detail;
        /// <summary>
        /// Lookup of every transaction type code built by GetPaymentClaimTransactionTypes.
        /// FilterClaimTransactionTypes rewrites its Visible column in place, and the control's type
        /// data source is a view over this same table.
        /// </summary>
        private DataTable _claimTransactionTypes;
        private DataTable _adjustmentCodes;
        private DataTable _clearinghouses;
        /// <summary>
        /// The claim's transaction rows as bound to the grid. Formatting writes display text into
        /// these rows and may replace ASN amounts with null, so the view holds both source data and
        /// derived columns.
        /// </summary>
        private DataView _claimTransactions;
        /// <summary>
        /// Payers for the claim; each row must have Name, Precedence, InsurancePolicyID and
        /// PlanName columns for GetTransferOptions, and its Count feeds the Auto-Crossover
        /// visibility rule.
        /// </summary>
        private DataView _claimPayers;
        private DataView _changeStatusReasons;
        private int _claimID;
        private int _encounterID;
        /// <summary>
        /// Backing field for PostingERA; while true, Refresh and RefreshTransactions return at once
        /// and posted transactions are not reformatted.
        /// </summary>
        private bool _postingERA;
        /// <summary>
        /// When false, FilterUnassociatedERAs leaves the view's row filter untouched.
        /// </summary>
        private bool _removeUnassociatedERAs;
        private bool _claimDetail;
        private DataTable _remittanceRemarks;
        private DataTable _adjustmentDescription;
        /// <summary>
        /// Original ASN amounts keyed by ClaimTransactionID. They are kept here because formatting
        /// blanks the Amount cell of ASN rows, and GetTransactionAmount reads this first, so later
        /// formatting passes still see the real amount.
        /// </summary>
        private IDictionary<int, decimal> _claimTransactionASNAmount;

        /// <summary>
        /// Data must be loaded before the control is created, because InitControls binds the type,
        /// adjustment-code and status-reason tables that LoadData fills. The remittance remarks
        /// passed in are kept as a cache that GetRemittanceRemarks reuses while it has rows.
        /// </summary>
        public PaymentTransactionPlugin(DataTable remittanceRemarks, DataTable adjustmentDescription, bool claimDetail = false)
        {
            _claimDetail = claimDetail;
            _claimTransactionASNAmount = new Dictionary<int, decimal>();
            _remittanceRemarks = remittanceRemarks;
            _adjustmentDescription = adjustmentDescription;
            LoadData();
            InitControls();
        }

        #region Properties

        public bool ClaimDetailMode
        {
            get { return _detail.ClaimDetailMode; }
            set { _detail.ClaimDetailMode = value; }
        }

        public BindingSource ClaimTransactionBindingSource
        {
            get { return _detail.ClaimTransactionBindingSource; }
        }

        public int PaymentID
        {
            set { _detail.PaymentID = value; }
        }

        public decimal PaymentAmount
        {
            set { _detail.PaymentAmount = value; }
        }

        public ClosingTheBooksDate ClosingDate
        {
            set
            {
                _detail.ClosingDate = value;
            }
        }

        /// <summary>
        /// Write-only. The new date goes to the control first, then every bound row is reformatted
        /// if transactions are already bound. Formatting does not check PostingERA, so this runs
        /// even during ERA posting.
        /// </summary>
        public DateTime PaymentPostingDate
        {
            set
            {
                _detail.PaymentPostingDate = value;
                if (_claimTransactions != null)
                {
                    FormatClaimTransactionDescription(_claimTransactions);
                }
            }
        }

        public decimal UnappliedPaymentAmount
        {
            set { _detail.UnappliedPaymentAmount = value; }
        }

        /// <summary>
        /// Switching ERA posting off calls Refresh at once, because Refresh and RefreshTransactions
        /// skipped their work while the flag was on.
        /// </summary>
        public bool PostingERA
        {
            set
            {
                _postingERA = value;
                _detail.PostingERA = value;
                if (!value) this.Refresh();

            }
            get { return _postingERA; }
        }

        /// <summary>
        /// A negative claim ID disables the control; zero and above enable it. The remittance
        /// remarks are reloaded as well, but a failed load returns null and the current table is
        /// kept.
        /// </summary>
        public int ClaimID
        {
            get { return _claimID; }
            set
            {
                _claimID = value;
                _detail.ClaimID = _claimID;
                _detail.Enabled = _claimID >= 0;
                _remittanceRemarks = GetRemittanceRemarks() ?? _remittanceRemarks;  //If it is a new claim, it will retrieve a datatable with NO rows set for Remittance Remarks
            }
        }

        public int EncounterID
        {
            get { return _encounterID; }
            set
            {
                _encounterID = value;
                _detail.EncounterID = _encounterID;
            }
        }


        /// <summary>
        /// Setting payers rebuilds two lists for the control: transfer options with a leading
        /// Patient entry, and an insurance-only payer list.
        /// </summary>
        public DataView ClaimPayers
        {
            set
            {
                _claimPayers = value;
                _detail.TransferOptionDataSource = GetTransferOptions(true);
                _detail.InsurancePayersDataSource = GetTransferOptions(false);
            }
            get { return _claimPayers; }
        }

        /// <summary>
        /// Table of clearinghouses that GetFriendlyClearinghouseName searches by RoutingName. If it
        /// is never set, routing names are shown as they are, except for one fixed fallback.
        /// </summary>
        public DataTable ClearinghouseDataSource
        {
            set { _clearinghouses = value; }
        }

        /// <summary>
        /// Adds the four display columns only if they are missing, so binding the same table again
        /// is harmless. It then binds the view and formats it, which needs those columns to exist.
        /// Sorting by RID ascending keeps the grid rows in the same order as the view, and the
        /// double-click and bolding code depend on that.
        /// </summary>
        public DataView ClaimTransactionsDataSource
        {
            set
            {
                _claimTransactions = value;
                _claimTransactions.Sort = "RID ASC";

                if (!_claimTransactions.Table.Columns.Contains("TransactionTypeDisplayName"))
                {
                    _claimTransactions.Table.Columns.Add("TransactionTypeDisplayName", typeof(string));
                }

                if (!_claimTransactions.Table.Columns.Contains("TransactionDescription"))
                {
                    _claimTransactions.Table.Columns.Add("TransactionDescription", typeof(string));
                }

                if (!_claimTransactions.Table.Columns.Contains("DetailDescriptionTitle"))
                {
                    _claimTransactions.Table.Columns.Add("DetailDescriptionTitle", typeof(string));
                }

                if (!_claimTransactions.Table.Columns.Contains("DetailDescription"))
                {
                    _claimTransactions.Table.Columns.Add("DetailDescription", typeof(string));
                }

                _detail.ClaimTransactionDataSource = _claimTransactions;
                RefreshTransactions();
            }
        }

        public string ClaimMessage
        {
            set { _detail.SetClaimMessage(value); }
        }

        public bool RemoveUnassociatedERAs
        {
            set { _removeUnassociatedERAs = value; }
            get { return _removeUnassociatedERAs; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the plugin.
        /// </summary>
        public void Refresh()
        {
            if (PostingERA) return;

            this.FilterClaimTransactionTypes();
            _detail.RefreshTransactionGrid();
            _detail.UpdateTransactionTypeVisibility(false);
            _detail.UpdateTransferOptions();
            _detail.UpdateInsurancePayerOptions();
            _detail.ClearClaimTransactionFields();
        }

        /// <summary>
        /// The filter is applied before formatting, so hidden ERA rows are not formatted in this
        /// pass.
        /// </summary>
        public void RefreshTransactions()
        {
            if (PostingERA) return;

            this.FilterUnassociatedERAs(_claimTransactions);
            FormatClaimTransactionDescription(_claimTransactions);
            FormatClaimTransactionAppearance(_claimTransactions);
        }

        /// <summary>
        /// Bill to Patient, if bill is from Insurance, please pass in PaymentSource.Insurance enum.
        /// </summary>
        /// <param name="source"></param>
        public void SetPaymentSource(PaymentSource source)
        {
            _detail.PaymentSource = source;
        }

        #endregion

        #region Private Methods

        private DataView GetTransferOptions(bool includePatient)
        {
            int sortOrder = 1;

            DataTable transferOptions = new DataTable("TransferOptions");
            transferOptions.Columns.Add("TransferOptionName", typeof(string));
            transferOptions.Columns.Add("Type", typeof(string));
            transferOptions.Columns.Add("Precedence", typeof(int));
            transferOptions.Columns.Add("InsPolicyID", typeof(int));
            transferOptions.Columns.Add("PlanName", typeof(string));
            transferOptions.Columns.Add("SortOrder", typeof(int));
            

            if (includePatient)
            {
                DataRow transferOption = transferOptions.NewRow();
                transferOption["TransferOptionName"] = "Patient";
                transferOption["Type"] = "P";
                transferOption["InsPolicyID"] = -1;
                transferOption["SortOrder"] = sortOrder++;
                transferOptions.Rows.Add(transferOption);
            }

            foreach (DataRowView row in _claimPayers)
            {
                DataRow transferOption = transferOptions.NewRow();
                transferOption["TransferOptionName"] = Convert.ToString(row["Name"]);
                transferOption["Type"] = "I";
                transferOption["Precedence"] = row["Precedence"];
                transferOption["InsPolicyID"] = row["InsurancePolicyID"];
                transferOption["PlanName"] = row["PlanName"];
                transferOption["SortOrder"] = sortOrder++;

                transferOptions.Rows.Add(transferOption);
            }

            return transferOptions.DefaultView;
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        private void LoadData()
        {
            _claimTransactionTypes = GetPaymentClaimTransactionTypes();
            _adjustmentCodes = GetAdjustmentCodes();
            _changeStatusReasons = GetChangeStatusReasons();
        }

        /// <summary>
        /// Returns the cached table when it already has rows and calls the broker only otherwise.
        /// Any failure or unsuccessful response yields null after the exception handler runs, and
        /// the wait cursor is always reset.
        /// </summary>
        private DataTable GetRemittanceRemarks()
        {
            if (_remittanceRemarks != null && _remittanceRemarks.Rows.Count > 0)
            {
                return _remittanceRemarks;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var brokerHere = BrokerFactory.GetSharedGeneralBroker();    
                QueryServiceResponse response = brokerHere.GetRemittanceRemarks();

                if (response.Success)
                {
                    return response.Data.Tables["RemittanceRemark"];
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

            return null;

        }

        /// <summary>
        /// Fetches the PAYMENTCLAIMS table for one claim and payment and returns null on failure.
        /// GetTransactionDescription calls it once for every denial row each time rows are
        /// formatted.
        /// </summary>
        private DataTable GetPaymentClaim(int claimId, int paymentId)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var brokerHere = BrokerFactory.GetPaymentBroker();
                QueryServiceResponse response = brokerHere.GetPaymentClaim(claimId, paymentId);

                if (response.Success)
                {
                    return response.Data.Tables["PAYMENTCLAIMS"];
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

            return null;

        }

        /// <summary>
        /// Initializes the controls.
        /// </summary>
        private void InitControls()
        {
            // The new control is stored both in the inherited _control field and in _detail. The
            // claim-detail flag passed to the constructor decides how it is built.
            _control = _detail  = new PaymentTransactionPluginControl(_claimDetail);
            _detail.TransactionsColumnDef = ResourceLoader.LoadDocumentFromResource(GetType(), TRANSACTIONS_GRID_COLUMN_DEF);
            _detail.ClaimTransactionPosted += Detail_ClaimTransactionPosted;
            _detail.ClaimTransactionRemoved += Detail_ClaimTransactionRemoved;
            _detail.ClearPaidAmount += OnClearPaidAmount;

            _detail.TransactionsGrid.DoubleClick += Detail_TransactionsGrid_DoubleClick;
            
            // Each data source is a new DataView over the shared table, so later Visible changes
            // made by FilterClaimTransactionTypes reach the control through the same rows.
            _detail.TransactionTypeDataSource = new DataView(_claimTransactionTypes);
            _detail.AdjustmentCodeDataSource = new DataView(_adjustmentCodes);
            _detail.ChangeStatusReasonsDataSource = _changeStatusReasons;
        }

        /// <summary>
        /// A removed transaction changes which types apply and the claim totals, so visibility is
        /// refreshed before the totals event is raised.
        /// </summary>
        private void Detail_ClaimTransactionRemoved(object sender, EventArgs e)
        {
            Refresh();
            UpdateClaimInfo();
        }

        /// <summary>
        /// During ERA posting the rows are neither reformatted nor refreshed, but the claim totals
        /// event is still raised so the host's amounts stay current.
        /// </summary>
        private void Detail_ClaimTransactionPosted(object sender, EventArgs e)
        {           
            if (!this.PostingERA)
            {
                FormatClaimTransactionDescription(_claimTransactions);
                FormatClaimTransactionAppearance(_claimTransactions);
                this.Refresh();
            }

            UpdateClaimInfo();
        }

        /// <summary>
        /// Only cell double-clicks carry DoubleClickCellEventArgs; other double-clicks return here.
        /// The grid row index is used directly as an index into the view, which relies on the grid
        /// and the view sharing the same order.
        /// </summary>
        private void Detail_TransactionsGrid_DoubleClick(object sender, EventArgs e)
        {          
            DoubleClickCellEventArgs args = e as DoubleClickCellEventArgs;

            if (args == null)
                return;

            int index  = args.Cell.Row.Index;
            DataRowView row = _claimTransactions[index];

            HandleClickedTransaction(row);
        }

      

        /// <summary>
        /// Dispatches on the transaction type code to the matching show event. Codes not listed
        /// here do nothing. ADJ checks PaymentID for null before reading it, while DEN and PAY read
        /// it directly; all three raise ShowPayment only for a positive ID.
        /// </summary>
        private void HandleClickedTransaction(DataRowView transactionDetail)
        {
            string type = Convert.ToString(transactionDetail["ClaimTransactionTypeCode"]).ToUpper();

            int paymentId = 0;

            switch (type)
            {
                case "ADJ":
                    if (transactionDetail["PaymentID"] != DBNull.Value)
                    {
                        paymentId = (int)transactionDetail["PaymentID"];
                        if (paymentId > 0)
                            OnShowPayment(new Norvavo.Windows.Tasks.EventArgs<int>(paymentId));
                    }
                    break;
                // Transfers open a policy or plan only when the target was insurance; transfers to
                // the patient do nothing.
                case "ASN":
                    string assignType = Convert.ToString(transactionDetail["Type"]).ToUpper();
                    if (assignType == "I") //insurance
                    {
                        HandleClickedInsurance(transactionDetail);
                    }
                    break;
                // Only paper (P) and electronic (E) billings point at an insurer; statement rows
                // (S) are ignored.
                case "BLL":
                    if (Convert.ToString(transactionDetail["BatchType"]).ToUpper() == "P" || Convert.ToString(transactionDetail["BatchType"]).ToUpper() == "E")
                    {
                        HandleClickedInsurance(transactionDetail);
                    }
                    break;
                case "DEN":
                    paymentId = (int)transactionDetail["PaymentID"];
                    if(paymentId > 0)
                        OnShowPayment(new Norvavo.Windows.Tasks.EventArgs<int>(paymentId));
                    break;
                // A processed-EDI row opens an ERA only if its notes parse as an ERA and a
                // clearinghouse response ID is stored.
                case "EDI":
                    string notes = transactionDetail["Notes"].ToString();
                    EDINoteParser nrp = new EDINoteParser(notes);
                    if (nrp.IsERA && transactionDetail["ClearinghouseResponseID"] != DBNull.Value)
                    {
                        int id = (int)transactionDetail["ClearinghouseResponseID"];
                        OnShowERA(new Norvavo.Windows.Tasks.EventArgs<int>(id));
                    }
                    break;
                case "CST":
                    int encounterID = (int)transactionDetail["EncounterID"];
                    OnShowEncounter(new Norvavo.Windows.Tasks.EventArgs<int>(encounterID));
                    break;
                case "PAY":
                    paymentId = (int)transactionDetail["PaymentID"];
                    if (paymentId > 0)
                    {
                        OnShowPayment(new Norvavo.Windows.Tasks.EventArgs<int>(paymentId));
                    }
                    break;
            }
        }

        /// <summary>
        /// Prefers the policy view, which needs both a policy ID and a patient case ID. If either
        /// is missing it falls back to the plan ID, and with neither present nothing is raised.
        /// </summary>
        private void HandleClickedInsurance(DataRowView transactionDetail)
        {
            int insPolicyID;
            int patientCaseID;

            if (transactionDetail["InsPolicyID"] != DBNull.Value && transactionDetail["PatientCaseID"] != DBNull.Value)
            {
                insPolicyID = (int)transactionDetail["InsPolicyID"];
                patientCaseID = (int)transactionDetail["PatientCaseID"];
                OnShowInsurancePolicy(new ShowInsurancePolicyEventArgs(insPolicyID, patientCaseID));
            }
            else if (transactionDetail["InsuranceCompanyPlanID"] != DBNull.Value)
            {
                int insPlanID = (int)transactionDetail["InsuranceCompanyPlanID"];
                OnShowInsurancePlan(new Norvavo.Windows.Tasks.EventArgs<int>(insPlanID));
            }
        }

        /// <summary>
        /// Update claim level information
        /// </summary>
        private void UpdateClaimInfo()
        {
            ClaimTransactionInfo claimTransactionInfo = new ClaimTransactionInfo();
            claimTransactionInfo.ClaimTransactions = _claimTransactions;

            if (OnClaimTransactionUpdated != null)
            {
                OnClaimTransactionUpdated(this, new ClaimTransactionUpdateEventArgs(_claimID, claimTransactionInfo.UnpostedAppliedPaymentAmount, claimTransactionInfo.UnpostedAdjustmentAmount, claimTransactionInfo.PatientResponsibilityAmount));
            }
        }

        /// <summary>
        /// Filters the claim transaction types.
        /// </summary>
        private void FilterClaimTransactionTypes()
        {
            ClaimTransactionInfo claimTransactionInfo = new ClaimTransactionInfo();
            claimTransactionInfo.ClaimTransactions = _claimTransactions;

            var assignedPayerType = claimTransactionInfo.CurrentAssignedPayerType;
            var currentAssingedPayerName = claimTransactionInfo.CurrentAssignedPayerName;
            var currentAssignPayerPrecedence = claimTransactionInfo.CurrentAssignedPayerPrecedence;

            foreach (DataRow row in _claimTransactionTypes.Rows)
            {
                string transactionType = Convert.ToString(row["TypeCode"]).ToUpper();

                switch (transactionType)
                {
                    case "REO":
                        row["Visible"] = claimTransactionInfo.IsOpen == false && claimTransactionInfo.IsVoided == false;
                        break;
                    case "PAY":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided;
                        break;
                    case "ADJ":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided;
                        break;
                    case "PRC":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided;
                        break;
                    case "ASN":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided;
                        break;
                    case "ACR":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided &&
                                         claimTransactionInfo.IsAssigned && _claimPayers != null &&
                                         _claimPayers.Count > 1 && assignedPayerType.ToUpper() == "I";
                        break;
                    case "RAS":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided &&
                                         claimTransactionInfo.IsAssigned;
                        break;
                    case "XXX":
                        row["Visible"] = !claimTransactionInfo.IsVoided && claimTransactionInfo.IsVoidable;
                        break;
                    case "END":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided &&
                                         claimTransactionInfo.TotalBalance == 0;
                        break;
                    case "MEM":
                        row["Visible"] = claimTransactionInfo.IsVoided == false;
                        break;
                    case "FUP":
                        row["Visible"] = claimTransactionInfo.IsOpen && !claimTransactionInfo.IsVoided && claimTransactionInfo.IsAssigned;
                        break;
                    // System-generated types take the continue branch, so their rows are never
                    // edited here and keep the Visible value of true set when the table was built.
                    default:
                        continue;
                }

                row.EndEdit();
            }
        }

        /// <summary>
        /// The parameter has the same name as the field, so inside this method it refers to the
        /// argument. Rows are collected during enumeration and the filter is set only afterwards,
        /// because changing RowFilter while enumerating the view would change the rows being
        /// walked.
        /// </summary>
        private void FilterUnassociatedERAs(DataView _claimTransactions)
        {
            if (!_removeUnassociatedERAs) return;

            IList<DataRowView> claimTransactionIdsToRemove = new List<DataRowView>();
            foreach (DataRowView row in _claimTransactions)
            {
                string claimTransactionTypeCode = Convert.ToString(row["ClaimTransactionTypeCode"]).ToUpper();
                if (claimTransactionTypeCode == "EDI")
                {
                    string notes = row["Notes"].ToString();
                    EDINoteParser nrp = new EDINoteParser(notes);
                    // An ERA row is hidden when the claim ID parsed from its notes differs from
                    // this plugin's claim ID.
                    if (nrp.IsERA && nrp.ClaimID != _claimID)
                    {
                        claimTransactionIdsToRemove.Add(row);
                    }
                }
            }

            StringBuilder paymentTransactionFilter;
            // An existing row filter is kept and the ID exclusion is joined to it with AND. For
            // example, an existing filter F and excluded IDs 12 and 15 give "F AND
            // ClaimtransactionID NOT IN (12,15)". With no existing filter, the result is the
            // exclusion alone, which may be empty.
            if (!string.IsNullOrEmpty(_claimTransactions.RowFilter) && !string.IsNullOrEmpty(GetClaimTransactionIDFilter(claimTransactionIdsToRemove)))
                paymentTransactionFilter = new StringBuilder(_claimTransactions.RowFilter + " AND " + GetClaimTransactionIDFilter(claimTransactionIdsToRemove));
            else if (!string.IsNullOrEmpty(_claimTransactions.RowFilter))
                paymentTransactionFilter = new StringBuilder(_claimTransactions.RowFilter);
            else
                paymentTransactionFilter = new StringBuilder(GetClaimTransactionIDFilter(claimTransactionIdsToRemove));

            _claimTransactions.RowFilter = paymentTransactionFilter.ToString();
        }

        /// <summary>
        /// Returns an empty string for an empty list, which the caller treats as no exclusion. Each
        /// ID is written with a leading comma and the first comma is removed, so IDs 12 and 15 give
        /// "ClaimtransactionID NOT IN (12,15)".
        /// </summary>
        private string GetClaimTransactionIDFilter(IList<DataRowView> claimTransactionIdsToRemove)
        {
            if (claimTransactionIdsToRemove.Count <= 0) return string.Empty;

            var ids = new StringBuilder();
            foreach (DataRowView row in claimTransactionIdsToRemove)
            {
                ids.Append(",");
                ids.Append(row["ClaimTransactionID"]);
            }

            ids.Remove(0, 1);

            var idFilter = new StringBuilder("ClaimtransactionID NOT IN (" + ids.ToString() + ")");

            return idFilter.ToString();
        }

        /// <summary>
        /// Gets the payment claim transaction types.
        /// </summary>
        /// <returns>DataTable.</returns>
        private DataTable GetPaymentClaimTransactionTypes()
        {
            DataTable transactionTypes = new DataTable("TransactionTypes");
            transactionTypes.Columns.Add("DisplayName", typeof(string));
            transactionTypes.Columns.Add("EditName", typeof(string));
            transactionTypes.Columns.Add("TypeCode", typeof(string));
            transactionTypes.Columns.Add("ClaimTransactionTypeCode", typeof(string));
            transactionTypes.Columns.Add("AllowEdit", typeof(bool));
            transactionTypes.Columns.Add("Visible", typeof(bool));
            transactionTypes.Columns.Add("SortOrder", typeof(int));

            AddTransactionType(transactionTypes, "Payment", "1 - Payment", "PAY", true, 1);
            AddTransactionType(transactionTypes, "Adjustment", "2 - Adjustment", "ADJ", true, 2);
            AddTransactionType(transactionTypes, "Transfer", "3 - Transfer Partial Balance to Patient Responsibility", "PRC", true, 3);
            AddTransactionType(transactionTypes, "Transfer", "4 - Transfer Balance", "ASN", true, 4);
            AddTransactionType(transactionTypes, "Re-Billed", "5 - Rebill", "RAS", true, 5);
            AddTransactionType(transactionTypes, "Auto-Crossover", "6 - Auto-Crossover", "ACR", true, 6);
            AddTransactionType(transactionTypes, "Note", "7 - Note", "MEM", true, 7);
            AddTransactionType(transactionTypes, "Settled", "8 - Settle", "END", true, 8);
            AddTransactionType(transactionTypes, "Void", "9 - Void", "XXX", true, 9);
            AddTransactionType(transactionTypes, "Reopen", "10 - Reopen", "REO", true, 10);
            AddTransactionType(transactionTypes, "Follow-Up", "12 - Follow-Up", "FUP", true, 12);

            AddTransactionType(transactionTypes, "Billed", "", "BLL", false, 13);
            AddTransactionType(transactionTypes, "Created", "", "CST", false, 14);
            AddTransactionType(transactionTypes, "Claim Processed", "", "EDI", false, 15);
            AddTransactionType(transactionTypes, "Clearinghouse Rejection", "", "RJT", false, 16);
            AddTransactionType(transactionTypes, "Settled", "", "CLS", false, 17);
            AddTransactionType(transactionTypes, "Response", "", "RES", false, 18);
            AddTransactionType(transactionTypes, "Denial", "", "DEN", false, 19);
            AddTransactionType(transactionTypes, "Uncollectible", "", "UCL", false, 20);
            AddTransactionType(transactionTypes, "Collectible", "", "CLL", false, 21);

            return transactionTypes;
        }

        /// <summary>
        /// TypeCode and ClaimTransactionTypeCode always get the same value; lookups in this class
        /// filter on ClaimTransactionTypeCode. Every row starts visible.
        /// </summary>
        private void AddTransactionType(DataTable transactionTypes, string displayName, string editName, string typeCode, bool allowEdit, int sortOrder)
        {
            DataRow row = transactionTypes.NewRow();
            row["DisplayName"] = displayName;
            row["EditName"] = editName;
            row["TypeCode"] = typeCode;
            row["ClaimTransactionTypeCode"] = typeCode;
            row["AllowEdit"] = allowEdit;
            row["Visible"] = true;
            row["SortOrder"] = sortOrder;

            transactionTypes.Rows.Add(row);
        }

        /// <summary>
        /// The first table of the response is copied before columns are added, so the response's
        /// own table is not changed. DisplayName joins code and description, for example code A1
        /// with description Contractual gives "A1 - Contractual". DisplayFormat keeps a {0}
        /// placeholder that GetTransactionDescription fills with the amount. It returns null if the
        /// call fails.
        /// </summary>
        private DataTable GetAdjustmentCodes()
        {
            DataTable dt = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker brokerHere = BrokerFactory.GetGeneralBroker();

                QueryServiceResponse response = brokerHere.GetAdjustments();

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
                else
                {
                    dt = response.Data.Tables[0].Copy();

                    dt.Columns.Add("DisplayName", typeof(string));
                    dt.Columns["DisplayName"].Expression = "Code + ' - ' + Description";
                    dt.Columns.Add("DisplayFormat", typeof(string));
                    dt.Columns["DisplayFormat"].Expression = "'Adjusted {0} with code ' + Code + ' - ' + Description + '.'";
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
            return dt;
        }

        /// <summary>
        /// Returns the default view of the CHANGESTATUSREASONS table, or null when the call fails;
        /// the control receives that value as it is.
        /// </summary>
        private DataView GetChangeStatusReasons()
        {
            DataView dv = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IGeneralBroker responsebroker = BrokerFactory.GetGeneralBroker();

                QueryServiceResponse response = responsebroker.GetChangeStatusReasons();

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                }
                else
                {
                    dv = response.Data.Tables["CHANGESTATUSREASONS"].DefaultView;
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
            return dv;
        }

        /// <summary>
        /// Per row, the order matters. The title comes first, then the clearinghouse name
        /// replacement in Notes and DetailDescription, then the EDI detail rewrite, which also
        /// replaces Notes and so must run before the description is built from those notes. The
        /// description is built while the ASN amount is still in the row. The amount is then moved
        /// into the dictionary and blanked, so later passes find the cell null and read the stored
        /// value instead.
        /// </summary>
        private void FormatClaimTransactionDescription(DataView claimTransactions)
        {
            foreach (DataRowView transactionDetail in claimTransactions)
            {
                transactionDetail["DetailDescriptionTitle"] = GetTransactionDetailDescriptionTitle(transactionDetail);
                UpdateTransactionNotes(transactionDetail);
                UpdateTransactionDetailDescription(transactionDetail);

                // The display name is the posting date as MM/dd/yy, two spaces, then the name
                // chosen by GetTransactionNameByCode.
                transactionDetail["TransactionTypeDisplayName"] = Convert.ToDateTime(transactionDetail["PostingDate"]).ToString("MM/dd/yy") + "  " + GetTransactionNameByCode(transactionDetail);

                transactionDetail["TransactionDescription"] = GetTransactionDescription(transactionDetail);
                // Hide ASN amounts so only the ending balance is displayed,
                // the amount is still used in calculations.
                if (Convert.ToString(transactionDetail["ClaimTransactionTypeCode"]).ToUpper() == "ASN" && transactionDetail["Amount"] != DBNull.Value)
                {  
                    int claimTransactionId = (int)transactionDetail["ClaimTransactionID"];
                    decimal transactionAmount = (decimal)transactionDetail["Amount"];
                    _claimTransactionASNAmount[claimTransactionId] = transactionAmount;  // Save ASN Amount off to the side to use in the dictionary for later...
                    transactionDetail["Amount"] = DBNull.Value;
                }

                transactionDetail.EndEdit();
            }
        }

        /// <summary>
        /// Rows not yet posted are shown in bold. The grid row at view index i is assumed to be the
        /// same row, so the view and grid must be in the same order and of the same length.
        /// </summary>
        private void FormatClaimTransactionAppearance(DataView claimTransactions)
        {
            for ( int i = 0; i < claimTransactions.Count; i++)
            {
                if (!(bool)claimTransactions[i]["IsPosted"])
                {
                    UltraGridRow row = _detail.TransactionsGrid.Rows[i];
                    row.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
                }
            }
        }

        /// <summary>
        /// Looks up the type by its upper-cased code. EDI, RAS, UCL and CLL get names based on the
        /// row's content; other known codes use the catalog DisplayName; unknown codes give an
        /// empty string.
        /// </summary>
        private string GetTransactionNameByCode(DataRowView transactionDetail)
        {
            string typeCode = transactionDetail["ClaimTransactionTypeCode"].ToString();
            DataView defaultTransactionDesc = new DataView(_claimTransactionTypes);
            defaultTransactionDesc.RowFilter = string.Format("ClaimTransactionTypeCode = '{0}'", typeCode.ToUpper());

            if (defaultTransactionDesc.Count > 0)
            {
                if (typeCode == "EDI")
                {
                    return GetEDITransactionName(transactionDetail, defaultTransactionDesc);
                }

                if (typeCode == "RAS")
                {
                    return GetRASTransactionName(transactionDetail, defaultTransactionDesc);
                }

                if (typeCode == "UCL")
                {
                    return GetUCLTransactionName(transactionDetail, defaultTransactionDesc);
                }

                if (typeCode == "CLL")
                {
                    return GetCLLTransactionName(transactionDetail, defaultTransactionDesc);
                }

                return Convert.ToString(defaultTransactionDesc[0]["DisplayName"]);
            }
            return string.Empty;
        }

        private string GetUCLTransactionName(DataRowView transactionDetail, DataView defaultTransactionDesc)
        {
            return "Uncollectible Claim";
        }
        private string GetCLLTransactionName(DataRowView transactionDetail, DataView defaultTransactionDesc)
        {
            return "Collectible Claim";
        }
        

        /// <summary>
        /// The ERA check comes before the error check, so notes that parse as both are named "ERA
        /// Received". Notes that are neither get the catalog name "Claim Processed".
        /// </summary>
        private string GetEDITransactionName(DataRowView transactionDetail, DataView defaultTransactionDesc)
        {
            string notes = transactionDetail["Notes"].ToString();
            EDINoteParser nrp = new EDINoteParser(notes);
            if (nrp.IsERA)
            {
                return "ERA Received";
            }
            if (nrp.IsError)
            {
                return "Rejection";
            }

            return Convert.ToString(defaultTransactionDesc[0]["DisplayName"]);
        }

        /// <summary>
        /// A rebill of type P is shown as "Billed"; any other type uses the catalog name
        /// "Re-Billed".
        /// </summary>
        private string GetRASTransactionName(DataRowView transactionDetail, DataView defaultTransactionDesc)
        {
            return transactionDetail["Type"].ToString().ToUpper() == "P" ? "Billed" : defaultTransactionDesc[0]["DisplayName"].ToString();
        }

        /// <summary>
        /// Builds a readable sentence for one transaction row from its type code and columns.
        /// Amounts come from GetTransactionAmount, so blanked ASN amounts are still found. Payer
        /// order words come from GetPayerPrecedenceDescriptionWithTrailingSpace, which returns an
        /// empty string when precedence is missing. Codes with no case here give an empty
        /// description.
        /// </summary>
        private string GetTransactionDescription(DataRowView transactionDetail)
        {
            string description = string.Empty;
            string payerPrecedenceDescription = string.Empty;
            string notes = string.Empty;
            int assignPrecedence = -1;
            decimal assignAmount = 0;
            int paymentId = 0;
            string icd10String = string.Empty;

            string typeCode = Convert.ToString(transactionDetail["ClaimTransactionTypeCode"]).ToUpper();
            var claimTransactionTypeDisplayName = string.Empty;
            DataTable paymentClaim;
            DataView defaultTransactionDesc;

            switch (typeCode)
            {
                case "ADJ":
                    defaultTransactionDesc = new DataView(_adjustmentCodes);
                    // Single quotes in the code are doubled so the value can sit inside a quoted
                    // DataView filter literal.
                    defaultTransactionDesc.RowFilter = string.Format("Code = '{0}'", Convert.ToString(transactionDetail["AdjustmentCode"]).Replace("'", "''"));
                    if (defaultTransactionDesc.Count > 0)
                    {   
                        // Adjustment now hides ASN amounts, but these functions sense that and remember...
                        assignAmount = GetTransactionAmount(transactionDetail);  
                        string format = defaultTransactionDesc[0]["DisplayFormat"].ToString();

                        // Escape curly braces in the description so they are not read as format items.
                        string[] ss = format.Split('-');
                        // DisplayFormat always contains " - " from its column expression, so the
                        // split gives at least two parts. When the text after the first hyphen
                        // starts with a brace, the braces are doubled so string.Format treats them
                        // as literal text. For example, "Adjusted {0} with code A1 - {X}." becomes
                        // "Adjusted {0} with code A1 - {{X}}." and then shows {X} unchanged.
                        if (ss[1].Trim().StartsWith("{"))
                            format = ss[0].ToString() + "-" + ss[1].Replace("{", "{{").Replace("}", "}}");

                        // The amount uses the current culture's currency format, so 25 becomes
                        // "$25.00" under a US culture and the result reads "Adjusted $25.00 with
                        // code A1 - Contractual."
                        description = string.Format(format, assignAmount.ToString("C"));

                        if (transactionDetail["PaymentID"] != DBNull.Value && (int)transactionDetail["PaymentID"] > 0)
                        {
                            description = string.Format("{0} Related to payment ID #{1}", description, transactionDetail["PaymentID"]);
                        }
                    }
                    break;
                
                case "UCL":   
                    defaultTransactionDesc = new DataView(_adjustmentCodes);
                    defaultTransactionDesc.RowFilter = string.Format("Code = '{0}'", Convert.ToString(transactionDetail["AdjustmentCode"]).Replace("'", "''"));
                    if (defaultTransactionDesc.Count > 0)
                    {
                        description = string.Format("Marked as Uncollectible with code {0} ", defaultTransactionDesc[0]["DisplayName"].ToString());
                    }
                    break;
                case "CLL":
                    description = "Marked as Collectible";
                    break;

                case "ASN":
                    string assignType = Convert.ToString(transactionDetail["Type"]).ToUpper();
                    assignAmount = GetTransactionAmount(transactionDetail);
                    if (assignType == "P")
                    {
                        if (assignAmount == 0)
                        {
                            description = "Transferred to patient responsibility.";
                        }
                        else
                        {
                            description = string.Format("Transferred {0:C} to patient responsibility.", assignAmount);
                        }
                    }
                    else if (assignType == "I")
                    {
                        if (transactionDetail["Precedence"] != DBNull.Value)
                        {
                            assignPrecedence = Convert.ToInt32(transactionDetail["Precedence"]);
                        }

                        if (assignAmount == 0)
                        {
                            description = string.Format("Transferred to {0}insurance: {1}",
                                                        GetPayerPrecedenceDescriptionWithTrailingSpace(assignPrecedence).ToLower(),
                                                        Convert.ToString(transactionDetail["InsuranceCompanyName"]));
                        }
                        else
                        {
                            description = string.Format("Transferred {0:C} to {1}insurance: {2}", assignAmount,
                                                        GetPayerPrecedenceDescriptionWithTrailingSpace(assignPrecedence).ToLower(),
                                                        Convert.ToString(transactionDetail["InsuranceCompanyName"]));
                        }
                    }
                    break;
                case "BLL":
                    // A row is labelled ICD-10 only if the IsICD10 column exists and is true; a
                    // missing column, false or null all give ICD-9.
                    if(transactionDetail.DataView.Table.Columns.Contains("IsICD10") && transactionDetail["IsICD10"].Equals(true))
                    {
                        icd10String = " with ICD-10";
                    }
                    else
                    {
                        icd10String = " with ICD-9";
                    }

                    string batchType = Convert.ToString(transactionDetail["BatchType"]).ToUpper();
                    if (batchType == "P")
                    {
                        if (transactionDetail["Precedence"] != DBNull.Value)
                        {
                            assignPrecedence = Convert.ToInt32(transactionDetail["Precedence"]);
                        }

                        payerPrecedenceDescription = GetPayerPrecedenceDescriptionWithTrailingSpace(assignPrecedence);
                        description = string.Format("Sent paper claim to {0}insurance: {1}{2}", payerPrecedenceDescription, Convert.ToString(transactionDetail["InsuranceCompanyName"]), icd10String);

                    }
                    else if (batchType == "E")
                    {
                        if (transactionDetail["Precedence"] != DBNull.Value)
                        {
                            assignPrecedence = Convert.ToInt32(transactionDetail["Precedence"]);
                        }

                        payerPrecedenceDescription = GetPayerPrecedenceDescriptionWithTrailingSpace(assignPrecedence);
                        description = string.Format("Submitted electronic claim to {0}insurance: {1}{2}", payerPrecedenceDescription.ToLower(), Convert.ToString(transactionDetail["InsuranceCompanyName"]), icd10String);

                    }
                    else if (batchType == "S")
                    {
                        // Statement rows reuse the notes with only the first letter in upper case,
                        // so "SENT STATEMENT" becomes "Sent statement". Empty notes stay empty,
                        // and no period is added later.
                        notes = Convert.ToString(transactionDetail["Notes"]).ToLower();
                        description = notes.Length > 0 ? string.Concat(char.ToUpper(notes[0]), notes.Substring(1, notes.Length - 1)) : notes;
                    }
                    break;
                case "CST":
                    description = "Service line created from encounter #" + transactionDetail["EncounterID"];
                    // The dual-coded phrase is checked first because it also contains "ICD-10".
                    // Without a Notes column no ICD marker is added at all.
                    if (transactionDetail.DataView.Table.Columns.Contains("Notes"))
                    {
                        string notes2 = transactionDetail["Notes"].ToString();
                        if (notes2.Contains(" with ICD-9/ICD-10 dual coded"))
                        {
                            icd10String = " with ICD-9/ICD-10 dual coded";
                        }
                        else if(notes2.Contains("with ICD-10"))
                        {
                            icd10String = " with ICD-10";
                        }
                        else
                        {
                            icd10String = " with ICD-9";
                        }
                    }
                    description += icd10String;
                    break;
                case "DEN":
                    notes = Convert.ToString(transactionDetail["Notes"]);
                    // The payment ID is read without a null check. The wording has three forms: no
                    // notes, notes with a positive payment ID, and notes without a payment.
                    paymentId = (int)transactionDetail["PaymentID"];
                    if (string.IsNullOrEmpty(notes))
                    {
                        description = "Denial from payment";
                        if (paymentId > 0)
                        {
                            description += " #" + paymentId;
                        }
                    }
                    else if (paymentId > 0)
                    {
                        description = string.Format("Denial from payment #{0} with reason: {1}", paymentId, notes);
                    }
                    else
                    {
                        description = string.Format("Denial with reason: {0}", notes);
                    }

                    // Add denial remarks
                    var claimId = (int)transactionDetail["ClaimID"];
                    // Remark and reason codes come from the EOB XML of the first payment-claim
                    // row. The code lists and their descriptions are added only if at least one
                    // code exists, with a line break before the descriptions.
                    paymentClaim = GetPaymentClaim(claimId, paymentId);
                    if(paymentClaim != null && paymentClaim.Rows.Count > 0)
                    {
                        var clp = EOBSimpleAdvancedHelper.DeserializeEOB(Convert.ToString(paymentClaim.Rows[0]["EOBXml"]));
                        var remarkCodes = EOBSimpleAdvancedHelper.GetRemarkCodesFromEob(clp);
                        var remarkDescriptions = EOBSimpleAdvancedHelper.GetRemarkDescriptions(remarkCodes, _remittanceRemarks.DefaultView);
                        var reasonCodes = EOBSimpleAdvancedHelper.GetReasonCodesFromEob(clp);
                        var reasonDescriptions = EOBSimpleAdvancedHelper.GetReasonDescriptions(reasonCodes, _adjustmentDescription);
                        if (remarkCodes.Count > 0 || reasonCodes.Count > 0)
                        {
                            description += " Remarks: " + string.Join(", ", remarkCodes.ToArray()) 
                                + " Reasons: " + string.Join(", ", reasonCodes.ToArray()) 
                                + "\n"
                                + remarkDescriptions
                                + reasonDescriptions;
                        }
                    }
                    break;
                case "EDI":
                    notes = Convert.ToString(transactionDetail["Notes"]);

                    EDINoteParser nrp = new EDINoteParser(notes);
                    // ERA wording depends on whether a clearinghouse response ID is stored. The
                    // insurer's name is added only in the branch that has that ID.
                    if (nrp.IsERA)
                    {
                        if (transactionDetail["ClearinghouseResponseID"] == DBNull.Value)
                        {
                            description = string.Format("ERA reports payment of {0}", nrp.ClaimPaid);
                        }
                        else
                        {
                            description = string.Format("ERA #{0} reports payment of {1}", transactionDetail["ClearinghouseResponseID"], nrp.ClaimPaid);
                            if (transactionDetail["InsuranceCompanyName"] != DBNull.Value)
                            {
                                description = string.Format("{0} from {1}", description, transactionDetail["InsuranceCompanyName"]);
                            }
                        }
                    }
                    else if (nrp.IsError)
                    {
                        description = "Rejected with message: " + notes;
                    }
                    else
                    {
                        description = "Received message: " + notes;
                    }
                    break;
                case "END":
                    description = "Settled service line";
                    break;
                case "FUP":
                    // The follow-up date is cast directly and shown as MM/dd/yyyy; an empty note
                    // adds nothing.
                    DateTime followUpDate = (DateTime)transactionDetail["FollowUpDate"];
                    description = "Set follow-up date for " + followUpDate.ToString("MM/dd/yyyy");
                    var followUpNote = transactionDetail["Notes"].ToString();
                    if (!string.IsNullOrEmpty(followUpNote))
                    {
                        description += " with note: " + followUpNote;
                    }
                    break;
                case "MEM":
                case "XXX":
                    description = Convert.ToString(transactionDetail["Notes"]);
                    break;
                case "PAY":
                    assignAmount = GetTransactionAmount(transactionDetail);
                    paymentId = (int)transactionDetail["PaymentID"];
                    // An insurance payment with ID 0 gives a short sentence. A positive ID gives
                    // the payment number, the payer order and the company name. Patient payments
                    // add the payment number only when it is positive.
                    if (Convert.ToString(transactionDetail["Type"]).ToUpper() == "I")
                    {
                        if (transactionDetail["Precedence"] != DBNull.Value)
                        {
                            assignPrecedence = Convert.ToInt32(transactionDetail["Precedence"]);
                        }
                        payerPrecedenceDescription = GetPayerPrecedenceDescriptionWithTrailingSpace(assignPrecedence);

                        if (paymentId == 0)
                        {
                            description = string.Format("Applied {0:C} from insurance", assignAmount);
                        }
                        else
                        {
                            description = string.Format("Applied {0} from payment #{1} from {2}insurance: {3}",
                                assignAmount.ToString("C"),
                                transactionDetail["PaymentID"],
                                payerPrecedenceDescription,
                                transactionDetail["InsuranceCompanyName"]);
                        }
                    }
                    else if (Convert.ToString(transactionDetail["Type"]).ToUpper() == "P")
                    {
                        description = string.Format("Applied {0:C} from patient", assignAmount);
                        if (paymentId > 0)
                        {
                            description += " payment #" + paymentId;
                        }
                    }
                    break;
                case "RAS":
                    if (transactionDetail["Precedence"] != DBNull.Value)
                    {
                        assignPrecedence = Convert.ToInt32(transactionDetail["Precedence"]);
                    }

                    if (Convert.ToString(transactionDetail["Type"]).ToUpper() == "I")
                    {
                        description = string.Format("Ready to bill {0}insurance: {1}", GetPayerPrecedenceDescriptionWithTrailingSpace(assignPrecedence),
                                                    Convert.ToString(transactionDetail["InsuranceCompanyName"]));
                    }
                    else if (Convert.ToString(transactionDetail["Type"]).ToUpper() == "P")
                    {
                        description = "Ready to bill patient";
                    }
                    break;
                case "PRC":
                    assignAmount = GetTransactionAmount(transactionDetail);
                    if (assignAmount == 0)
                    {
                        description = "Transferred to patient responsibility.";
                    }
                    else
                    {
                        description = string.Format("Transferred {0:C} to patient responsibility.", assignAmount);
                    }
                    break;
                case "REO":
                    description = Convert.ToString(transactionDetail["Notes"]);
                    if (string.IsNullOrEmpty(description))
                    {
                        description = "Reopened.";
                    }
                    break;
               
            }

            // Add some punctuation if needed
            if (description.Length > 0 && !description.EndsWith("."))
            {
                description = description.Trim() + ".";
            }

            return description;
        }

        /// <summary>
        /// Maps precedence 1 to 4 to an order word; any other value, including the -1 used when
        /// precedence is null, gives an empty string.
        /// </summary>
        private string GetPayerPrecedenceDescription(int precedence)
        {
            string payerDescription = "";
            if (precedence == 1)
            {
                payerDescription = "Primary";
            }
            else if (precedence == 2)
            {
                payerDescription = "Secondary";
            }
            else if (precedence == 3)
            {
                payerDescription = "Tertiary";
            }
            else if (precedence == 4)
            {
                payerDescription = "Quaternary";
            }

            return payerDescription;
        }

        /// <summary>
        /// Returns the word in lower case with one trailing space, or nothing. Format strings such
        /// as "to {0}insurance" therefore read "to secondary insurance" or just "to insurance".
        /// </summary>
        private string GetPayerPrecedenceDescriptionWithTrailingSpace(int precedence)
        {
            string payerDescription = GetPayerPrecedenceDescription(precedence).ToLower();

            payerDescription = payerDescription.Length > 0 ? payerDescription + " " : "";
            return payerDescription;
        }

        /// <summary>
        /// Returns the catalog DisplayName for the row's code, which expects every code to be in
        /// the type catalog.
        /// </summary>
        private string GetTransactionDetailDescriptionTitle(DataRowView transactionDetail)
        {
            string typeCode = Convert.ToString(transactionDetail["ClaimTransactionTypeCode"]).ToUpper();

            // Get the name associated with the code
            DataRow[] foundRows = _claimTransactionTypes.Select(string.Format("ClaimTransactionTypeCode = '{0}'", typeCode));

            return foundRows[0]["DisplayName"].ToString();
        }

        private void UpdateTransactionDetailDescription(DataRowView transactionDetail)
        {
            string typeCode = Convert.ToString(transactionDetail["ClaimTransactionTypeCode"]).ToUpper();

            switch (typeCode)
            {
                // The notes must match "(SNT) sent to Gateway", then digits, a routing name in
                // brackets, and Batch= and BatchTransactionId= values. Group 2 is turned into a
                // friendly clearinghouse name, and groups 3 and 4 give the batch numbers. Notes is
                // rewritten as well, so later formatting passes no longer match and the
                // DetailDescription from the first pass stays.
                case "EDI":
                    string description = transactionDetail["Notes"].ToString().Trim();
                    var match = System.Text.RegularExpressions.Regex.Match(description, @"\(SNT\) sent to Gateway (\d+) \((.*)\) Batch=(\d+) BatchTransactionId=(\d+)");
                    if (match.Success)
                    {
                        DateTime postingDate = (DateTime)transactionDetail["PostingDate"];
                        var clearinghouseName = match.Groups[2].Value;
                        clearinghouseName = GetFriendlyClearinghouseName(clearinghouseName);
                        var notes = string.Format("Sent to {0} with Batch # \"{1}\" and Batch Transaction ID # \"{2}\"", clearinghouseName, match.Groups[3].Value, match.Groups[4].Value);
                        transactionDetail["DetailDescription"] = notes + "\r\nPosting Date " + postingDate.ToShortDateString();
                        transactionDetail["Notes"] = notes;
                    }
                    break;
            }
        }

        /// <summary>
        /// The same name replacement is applied to both text columns; DetailDescription must
        /// already exist, which the ClaimTransactionsDataSource setter ensures.
        /// </summary>
        private void UpdateTransactionNotes(DataRowView transactionDetail)
        {
            ReplaceMedavantWithLatestClearinghouseName(transactionDetail, "Notes");
            ReplaceMedavantWithLatestClearinghouseName(transactionDetail, "DetailDescription");
        }

        /// <summary>
        /// Matching ignores case, both for the check and the replacement. The replacement name is
        /// looked up with a different fixed routing name. When the token is found, the whole value
        /// is also trimmed.
        /// </summary>
        private void ReplaceMedavantWithLatestClearinghouseName(DataRowView transactionDetail, string column)
        {
            string notes = transactionDetail[column].ToString().Trim();
            if (notes.IndexOf("MEDAVANT", StringComparison.OrdinalIgnoreCase) > -1)
            {
                string moduleName = GetFriendlyClearinghouseName("PROXYMED");
                transactionDetail[column] = System.Text.RegularExpressions.Regex.Replace(notes, "MEDAVANT", moduleName, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
        }

        /// <summary>
        /// Looks up the routing name in the clearinghouse table when one is set. Failing that, one
        /// fixed routing name maps to a fixed display name, and any other name is returned
        /// unchanged.
        /// </summary>
        private string GetFriendlyClearinghouseName(string routingName)
        {
            if (_clearinghouses != null)
            {
                DataRow[] clearinghouseRow = _clearinghouses.Select(string.Format("RoutingName = '{0}'", routingName));
                if (clearinghouseRow.Length > 0)
                {
                    return clearinghouseRow[0]["ClearinghouseName"].ToString();
                }
            }

            if (string.Equals("PROXYMED", routingName, StringComparison.OrdinalIgnoreCase))
            {
                return "Capario";
            }
            return routingName;
        }

        /// <summary>
        /// The saved ASN amount wins over the cell, because the cell is blank after the first
        /// formatting pass. For example, an ASN row with ID 7 and amount 150 keeps returning 150
        /// after its Amount is set to null. Rows with neither a saved amount nor an Amount give 0.
        /// </summary>
        private decimal GetTransactionAmount(DataRowView transactionDetail)
        {
            var claimTransactionId = (int)transactionDetail["ClaimTransactionID"];

            if (_claimTransactionASNAmount.ContainsKey(claimTransactionId))
            {
                return _claimTransactionASNAmount[claimTransactionId];
            }

            if (transactionDetail["Amount"] != DBNull.Value)
                return (decimal)transactionDetail["Amount"];
            
            return 0;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised by UpdateClaimInfo with the claim ID and the recomputed unposted payment,
        /// unposted adjustment and patient responsibility amounts.
        /// </summary>
        public event ClaimTransactionUpdateHandler OnClaimTransactionUpdated;

        public event EventHandler<ShowInsurancePolicyEventArgs> ShowInsurancePolicy;

        public event EventHandler<Norvavo.Windows.Tasks.EventArgs<int>> ShowInsurancePlan;

        public event EventHandler<Norvavo.Windows.Tasks.EventArgs<int>> ShowERA;

        public event EventHandler<Norvavo.Windows.Tasks.EventArgs<int>> ShowPayment;

        public event EventHandler<Norvavo.Windows.Tasks.EventArgs<int>> ShowEncounter;

        public event EventHandler ClearPaidAmount;

        /// <summary>
        /// Relays the control's clear-paid-amount event with the original sender, not this plugin.
        /// </summary>
        private void OnClearPaidAmount(object sender, EventArgs e)
        {
            if(this.ClearPaidAmount != null)
            {
                this.ClearPaidAmount(sender, e);
            }
        }

        /// <summary>
        /// Hands the business-rule results straight to the control to add as transactions.
        /// Formatting and claim totals follow only if the control then raises
        /// ClaimTransactionPosted.
        /// </summary>
        public void PaymentBusinessRulesResultsUpdatedHandler(object sender, PaymentBusinessRulesResultsUpdatedEventArgs args)
        {
            _detail.AddClaimTransactions(args.ClaimID, args.EOB, args.ClaimTransactions, args.NextPayerAction, args.NextPayerActionReason
                , args.Precedence, args.InsurancePolicyID, args.InsurancePlanName, args.Reversing, args.Crossover
                , args.Denial, args.PaymentClaims);            
        }

        /// <summary>
        /// Removes the encounter's rows through the control, then recomputes type visibility and
        /// raises the totals event, the same sequence as a removed transaction.
        /// </summary>
        public void EncounterRemovedHandler(object sender, EncounterRemovedEventArgs args)
        {
            _detail.RemoveEncounterTransactions(args.EncounterID);

            Refresh();
            UpdateClaimInfo();
        }

       
        /// <summary>
        /// Each OnShow method raises its event with this plugin as sender and does nothing when no
        /// handler is attached; HandleClickedTransaction and HandleClickedInsurance call them.
        /// </summary>
        public void OnShowInsurancePlan(Norvavo.Windows.Tasks.EventArgs<int> e)
        {
            if(ShowInsurancePlan != null)
            {
                ShowInsurancePlan(this, e);
            }
        }

        public void OnShowInsurancePolicy(ShowInsurancePolicyEventArgs e)
        {
            if (ShowInsurancePolicy != null)
            {
                ShowInsurancePolicy(this, e);
            }
        }

        public void OnShowERA(Norvavo.Windows.Tasks.EventArgs<int> e)
        {
            if (ShowERA != null)
            {
                ShowERA(this, e);
            }
        }

        public void OnShowPayment(Norvavo.Windows.Tasks.EventArgs<int> e)
        {
            if (ShowPayment != null)
            {
                ShowPayment(this, e);
            }
        }

        public void OnShowEncounter(Norvavo.Windows.Tasks.EventArgs<int> e)
        {
            if (ShowEncounter != null)
            {
                ShowEncounter(this, e);
            }
        }

        #endregion

    }
}
