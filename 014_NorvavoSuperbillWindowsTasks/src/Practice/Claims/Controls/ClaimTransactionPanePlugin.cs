/*
 * Drives the claim transaction pane. It builds a ClaimBrowserTransactionPane, wires the pane's
 * events to handlers here, and sends the pane's transactions for the selected claims to the claim
 * broker. The host pushes the current selection in through UpdatedClaimInfo and ClaimIDs, and this
 * class asks the host to refresh through the UpdateClaimInfo callback, so the selection fields
 * hold whatever was pushed last. Lookup lists and assignment options load the first time the pane
 * is shown. Applying runs client-side checks and prompts, then calls the broker in a loop that can
 * re-send after the user confirms a warning. It then reports claims the server skipped, refreshes
 * the claim and payment, and invokes the TransactionApplied callback.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	//************************************************
	public class ClaimTransactionPanePlugin : GenericTaskPluginController
	{
		/// <summary>
		/// Names of the tables read from the DataSets returned by the payment and general brokers.
		/// </summary>
		const string _PaymentDetailTable = "PAYMENT";
		const string _AdjustmentTable = "ADJUSTMENTS";
		const string _AdjustmentReasonTable = "ADJUSTMENTREASONS";
		const string _PaymentMethodTable = "PAYMENTMETHODCODES";

        /// <summary>
        /// Confirmation prompts shown by PreProcessTransactions; the MULTISELECT variants are used
        /// when more than one row is selected.
        /// </summary>
        protected const string _MESSAGE_CONFIRM_REBILL_ALL_MULTISELECT = "Would you like to rebill all claims associated with these Encounters?";
        protected const string _MESSAGE_CONFIRM_REBILL_ALL = "Would you like to rebill all claims associated with this Encounter?";
        protected const string _MESSAGE_CONFIRM_UNCOLLECTIBLE_ALL_MULTISELECT = "Would you like to Uncollectible all claims associated with these Encounters?";
        protected const string _MESSAGE_CONFIRM_UNCOLLECTIBLE_ALL = "Would you like to Uncollectible all claims associated with this Encounter?";
        protected const string _MESSAGE_CONFIRM_COLLECTIBLE_ALL_MULTISELECT = "Would you like to Collectible all claims associated with these Encounters?";
        protected const string _MESSAGE_CONFIRM_COLLECTIBLE_ALL = "Would you like to Collectible all claims associated with this Encounter?";
        protected const string _MESSAGES_CONFIRM_SETTLE_ALL_MULTISELECT = 
            "Are you sure you want to settle the selected items?  Please note this will make an adjustment to bring the balances to $0.00 and move the items to the settled state.";

        /// <summary>
        /// Shown by CanPerformBulkActionOnTransferBalance when the selected rows differ in patient
        /// or assigned-to name.
        /// </summary>
        protected const string _MESSAGE_BULKACTION_TRANSFERBALANCE = "Bulk balance transfers are only available for claims with the same patient and payer. Please change your selection to fit this criteria.";

		//---Controls---------------------------
        public ClaimBrowserTransactionPane TransactionControl;

        private int _practiceID;
        /// <summary>
        /// Set only by UpdatedClaimInfo; used to filter assignment rows and passed as a string to
        /// the payment selector.
        /// </summary>
        private int _currentClaimID;

        /// <summary>
        /// Assignment options for all ClaimIDs; stays null until RefreshAssignmentOptions succeeds
        /// or a caller assigns dvAssignments.
        /// </summary>
        private DataView _dvAssignments = null;

        public DataView dvAssignments
        {
            get
            {
                return _dvAssignments;
            }

            set
            {
                // Assigning here has side effects beyond storing the view: the pane gets the new
                // assignment codes and the host is asked to refresh claim info.
                _dvAssignments = value;

                TransactionControl.UpdateAssignmentCodes(_dvAssignments);
                RefreshClaim();
            }
        }

        //---Data---------------------------
        private DataView _dvPaymentSourceCode;
        private DataView _dvAdjustmentCodes;
        private DataView _dvAdjustmentReasonCodes;
        /// <summary>
        /// Set at the end of GetLookupData. Until then, ClaimIDs changes do not reload assignment
        /// options, and the next ShowTransactionWindow(true) loads everything.
        /// </summary>
        private bool DataRetrieved = false;
		/// <summary>
		/// Claim IDs sent to ProcessClaimTransactions; assigned by UpdatedClaimInfo.
		/// </summary>
		public List<int> SelectedClaims;
        private List<int> _claimIDs;

        //---Events---------------------------
        public delegate void TransactionAppliedEvent();
        public delegate void UpdateClaimInfoEvent();
        
        //---Events---------------------------
        public UpdateClaimInfoEvent UpdateClaimInfo;
		public TransactionAppliedEvent TransactionPanePlugin_TransactionApplied;

        //---Local------------------------
        public List<int> ClaimIDs
        {
            get
            {
                return _claimIDs;
            }

            set
            {
                // Before lookups are loaded the new IDs are only stored; the first
                // ShowTransactionWindow(true) reads them through RefreshAssignmentOptions.
                _claimIDs = value;

                if (DataRetrieved)
                {
                    RefreshAssignmentOptions();
                }
            }
        }
		public int PracticeID
        {
            get
            {
                return _practiceID;
            }
        }

        public int CurrentClaimID
        {
            get
            {
                return _currentClaimID;
            }
        }

        /// <summary>
        /// -1 until UpdatedClaimInfo runs; PreProcessTransactions compares it with 1 to decide
        /// whether a single selected encounter has several claims.
        /// </summary>
        private int _currentClaimCount = -1;
        private List<int> SelectedEncounters;
        /// <summary>
        /// Grid rows of the current selection. Methods here read their ClaimCount,
        /// PatientDisplayName, AssignedToDisplayName, Uncollectible and ClaimID columns.
        /// </summary>
        public List<DataRow> _currentSelectedRows=new List<DataRow>();
         
		//********************************************
		public ClaimTransactionPanePlugin(int practiceId, ClosingTheBooksDate closingDate, bool Browser = true)
        {
			_practiceID = practiceId;
			// The pane's handlers are wired before the pane is handed to the base class through
			// _control.
			TransactionControl = new ClaimBrowserTransactionPane(practiceId, closingDate, Browser);
            InitTransactionsControl();

            _control = TransactionControl;
        }
     
		//---Handlers---------------------
		private void TransactionControl_ShowPaymentDetails(int paymentId)
        {
			// Opens the payment task in editing mode for the payment chosen in the pane, switching
			// away from this task.
			var parameters = new GeneralParameters();
			parameters.Add("PaymentID", paymentId, true);
			parameters.Add("Editing", true);

			var taskRequest = new TaskRequest();
			taskRequest.TaskName = "Receive Payment New";
			taskRequest.RequestMode = RequestMode.Normal;
			taskRequest.Parameters = parameters;

			OnSwitchTo(taskRequest);
        }

        private void TransactionControl_SelectPayment(object sender, EventArgs e)
        {
			// Asks the host to refresh first, so that _currentClaimID matches the current
			// selection before it is passed to the payment selector.
			RefreshClaim();

            var taskRequest = new TaskRequest();
            taskRequest.TaskName = "Payment Selector";
            taskRequest.RequestMode = RequestMode.NormalSelector;
            taskRequest.Parameters = new SelectorParameters(PaymentSearchQueryDomain.ApplyToClaim.ToString(), -1, _currentClaimID.ToString());
			// The selector's answer comes back through TransactionControl_SelectPaymentResult.
			taskRequest.ResultHandler = this.TransactionControl_SelectPaymentResult;

			OnSwitchTo(taskRequest);
        }

        private void TransactionControl_SelectPaymentResult(object sender, ResultEventArgs e)
        {
			try
			{
				// The result must be a DataRowViewResultObject with an int PaymentID. Any other
				// shape throws, and the exception handler reports it.
				var result = (DataRowViewResultObject)e.ResultObject;
				if (result.Success)
				{
					int paymentID;

					var dataRowView = result.DataRowView;
					paymentID = (int)dataRowView["PaymentID"];

					UpdateTransactionPayment(paymentID);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
        }

        private void UpdateTransactionPayment(int paymentID)
        {
            try
            {
                IPaymentBroker paymentBroker = BrokerFactory.GetPaymentBroker();
                QueryServiceResponse response = paymentBroker.GetPaymentDetail(paymentID);

                // Only a successful response with at least one record is read; otherwise the pane
                // keeps the payment it already shows.
                if (response.Success && 0 < response.ResponseRecords)
                {
                    string description;
                    decimal unAppliedamount;
                    DateTime paymentDate = DateTime.MinValue;

                    DataTable dtPayment = response.Data.Tables[_PaymentDetailTable];

                    if (dtPayment != null)
                    {
                        description = dtPayment.Rows[0]["Description"] as string;
                        unAppliedamount = (decimal)dtPayment.Rows[0]["UNAPPLIEDAMOUNT"];
                        paymentDate = (DateTime)dtPayment.Rows[0]["PostingDate"];
                        TransactionControl.UpdatePayment(paymentID, paymentDate, description, unAppliedamount);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

		/// <summary>
		/// Handler for the pane's apply request. Returns true only when the broker accepted the
		/// transactions. Returns false when there is nothing to apply, a check or prompt stops it,
		/// the user declines a warning, the service fails, or an exception is caught.
		/// </summary>
		private bool TransactionControl_ApplyTransaction(object sender)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				var transactions = TransactionControl.GetCurrentTransactions();
				if (transactions.Length < 1)
				{
					return false;
				}

				// May show prompts and may widen rebill, collectible or uncollectible transactions
				// to whole encounters.
				bool canContinue = PreProcessTransactions(transactions);
				if (!canContinue)
					return false;

				IClaimBroker claimBroker = BrokerFactory.GetClaimBroker();

				// Only the first transaction is checked for an assignment, and only that one
				// receives the previous-policy fields.
				ClaimAssignmentTransaction assignmentTran = transactions[0] as ClaimAssignmentTransaction;

				// variable to store the value of the updated precedence
				int updatedDisplayPrecedence = 0;
				// A copy holding just the current claim's assignment rows, so the Select calls
				// below see no other claim.
				DataView claimTransactions = GetCurrentClaimTransaction();
				if (assignmentTran != null && claimTransactions != null && claimTransactions.Count > 0)
				{
					DataRow[] selectedDataRow = claimTransactions.Table.Select(string.Format("InsurancePolicyID = {0}", assignmentTran.AssignedInsurancePolicyID));
					if (selectedDataRow != null && selectedDataRow.Length > 0)
					{
						updatedDisplayPrecedence = (int) selectedDataRow[0]["DisplayPrecedence"];

						// Only precedence 2 or 3 has earlier policies. Example: assigning to the
						// policy at precedence 3 selects the rows with precedence 1 and 2; if
						// their InsurancePolicyID values are 11 and 12, they become "11,12".
						if (updatedDisplayPrecedence > 1 && updatedDisplayPrecedence <= 3)
						{
							// get the list of rows that have lower precedence 
							DataRow[] previousDataRow = claimTransactions.Table.Select(string.Format("DisplayPrecedence < {0} AND DisplayPrecedence > 0", updatedDisplayPrecedence));
							string delimitedPolicyID = "";
							if (previousDataRow != null && previousDataRow.Length > 0)
							{
								//  get the policy ids of the previous rows into a string array
								if (!string.IsNullOrEmpty(delimitedPolicyID = GetDelimitedString(previousDataRow, ",", "InsurancePolicyID")))
								{
									transactions[0].previousInsurancePolicies = delimitedPolicyID;
								}
							}
							// Set even when no earlier rows were found, so every precedence-2 or
							// precedence-3 assignment asks the server to check previous policies.
							transactions[0].checkPreviousPolicy = true;
						}
					}
				}
				QueryServiceResponse response;
				// Repeats the call until it succeeds. A business violation is shown as a Yes/No
				// warning; on Yes the call is re-sent with checkPreviousPolicy off. No, or any
				// other failure, ends with false.
				while (true)
				{
					response = claimBroker.ProcessClaimTransactions(SelectedClaims, transactions);
					// if the casll was success then break the loop
					if (response.Success)
					{
						break;
					}

					// if there is any business validation 
					if (!string.IsNullOrEmpty(response.BusinessViolation))
					{
						// The violation text is used as a format string. GetWarningMessage fills
						// in the insurance levels from the precedence found above, which is 0 when
						// no assignment row matched.
						response.BusinessViolation = response.Text = GetWarningMessage(updatedDisplayPrecedence, response.BusinessViolation);
						// get the message that has to be displayed to user
						string message = ExceptionHandler.GetServiceResponseErrorMsg(response, "");

						DialogResult dialogResult = ExceptionHandler.HandleValidationError(message, MessageBoxButtons.YesNo);

						if (dialogResult != DialogResult.Yes)
						{
							return false;
						}
						// Clearing the flag lets the next pass skip the previous-policy check the
						// user has just accepted.
						transactions[0].checkPreviousPolicy = false;
					}
					else
					{
						ExceptionHandler.HandleServiceResponseError(response, "", false);
						return false;
					}
				}

				// Reports claims the server left unchanged before the host refreshes the claim.
				PostProcessTransactions(response.Data);
				RefreshClaim();

				// set the payment
				foreach (ClaimTransaction transaction in transactions)
				{
					// An exact type match, so a subclass of ClaimPaymentTransaction does not count
					// here. Only the first payment's reference is reloaded, which refreshes its
					// unapplied amount in the pane.
					if (transaction.GetType() == typeof(ClaimPaymentTransaction))
					{
						ClaimPaymentTransaction item = (ClaimPaymentTransaction)transaction;

						UpdateTransactionPayment(item.PaymentReferenceID);
						break;
					}
				}

				// Rebill applies are tracked with Amplitude; BatchType counts transactions in the
				// array, not selected claims.
				if (transactions[0].GetType() == typeof(ClaimRebillTransaction))
				{
					var eventProperties = new Dictionary<string, object>();
					eventProperties.Add("BatchType", transactions.Length > 1 ? "MultipleClaims" : "SingleClaim");
					AmplitudeClient.Track(_practiceID, new AmplitudeEvent
					{
						EventType = "Billing: Resubmit Claim",
						EventProperties = eventProperties,
					});
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return false;
			}
			finally
			{
				// The cursor reset runs on every path, including the early returns inside the try.
				Cursor.Current = Cursors.Default;
			}
			// Reached only when the try block finishes without returning, so listeners are
			// notified after the cursor is reset.
			TransactionApplied();
			return true;
		}

        /// <summary>
        /// Returns the values of a column by concatenating them using the delimiter parameter.
        /// </summary>
        /// <param name="rows">An array of DataRows</param>
        /// <param name="delimiter">the string that will be used to append the column values</param>
        /// <param name="column">the column name that has to be concatenated.</param>
        /// <returns></returns>
        private string GetDelimitedString(DataRow[] rows, string delimiter, string column)
        {
            // Null or empty input gives an empty string.
            if (rows == null || rows.Length == 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(500);
            int appendCounter = 0;

            foreach (DataRow row in rows)
            {
                string value = row[column].ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    sb.Append(value);
                    // The delimiter is chosen by comparing the count of appended values with the
                    // total row count. Example: values 11, 12 and 13 append delimiters after the
                    // first two and give "11,12,13".
                    if (appendCounter + 1 < rows.Length) 
                    {
                        sb.Append(delimiter);
                    }
                    appendCounter++;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds the type of insurance from which the transaction is getting updated.
        /// </summary>
        /// <param name="currentPrecedence">The DisplayPrecedence of the transaction that is being updated.</param>
        /// <param name="warningMessage">The warning message that has to be displayed to user.</param>
        /// <returns></returns>
        private string GetWarningMessage(int currentPrecedence, string warningMessage)
        {
            // Fills {0} with the earlier level or levels and {1} with the level being assigned.
            // Precedence 3 gives "primary or the secondary" and "tertiary"; every other value
            // gives "primary" and "secondary".
            switch (currentPrecedence)
            {
                case 1:
                    return string.Format(warningMessage, "primary", "secondary");
                case 2:
                    return string.Format(warningMessage, "primary", "secondary");
                case 3:
                    return string.Format(warningMessage, "primary or the secondary", "tertiary");
                default:
                    return string.Format(warningMessage, "primary", "secondary");
            }
        }

        /// <summary>
        /// Returns the transactions for the currentClaim.
        /// </summary>
        /// <returns></returns>
        private DataView GetCurrentClaimTransaction()
        {
            // Loads options on demand; RefreshAssignmentOptions leaves the view null when ClaimIDs
            // is null or the broker call fails.
            if (_dvAssignments == null)
            {
                RefreshAssignmentOptions();
            }

            // filtering the datarows for the new table.
            DataRow[] claimArray = _dvAssignments.ToTable().Select(string.Format("ClaimID = {0}", _currentClaimID));
            
            // cloning the table 
            DataTable currentTable = _dvAssignments.ToTable().Clone();

            // inserting the data rows into the table
            foreach (DataRow dataRow in claimArray)
            {
                // Rows are copied by ItemArray into the cloned schema, giving a detached table;
                // edits to it never reach _dvAssignments.
                DataRow newDataRow=  currentTable.NewRow();
                newDataRow.ItemArray = dataRow.ItemArray;
                currentTable.Rows.Add(newDataRow);
            }
            // returning the dataview for the cloned table.
            return currentTable.DefaultView;
        }

        public void TransactionApplied()
        {
            // Notifies the host after a successful apply; nothing happens when no callback is set.
            if (TransactionPanePlugin_TransactionApplied != null)
            {
                TransactionPanePlugin_TransactionApplied();
            }
        }

        /// <summary>
        /// Does any client side validation on the transactions and adds some extra fields
        /// </summary>
        /// <returns></returns>
		private bool PreProcessTransactions(ClaimTransaction[] transactions)
		{
			// Starts as true; only a declined settle prompt or a failed transfer-balance check
			// makes it false.
			bool canContinue = true;

			foreach (ClaimTransaction transaction in transactions)
			{
                // Rebill, uncollectible and collectible run the same test. With one selected row
                // it uses _currentClaimCount; with several rows it looks for any ClaimCount above
                // 1. Example: rows with ClaimCount 1 and 3 trigger the multi-select prompt.
                if (transaction is ClaimRebillTransaction)
                {
                    var cTran = transaction as ClaimRebillTransaction;
                    bool hasMutltipleClaims = false;
                    if (_currentSelectedRows.Count == 1)
                    {
                        hasMutltipleClaims = _currentClaimCount > 1;
                    }
                    else
                    {
                        for (int i = 0; i < _currentSelectedRows.Count; ++i)
                        {
                            if (Convert.ToInt32(_currentSelectedRows[i]["ClaimCount"]) > 1)
                            {
                                hasMutltipleClaims = true;
                                break;
                            }
                        }
                    }
                    
                    if (hasMutltipleClaims)
                    {
                        DialogResult res;
                        if (_currentSelectedRows.Count > 1)
                        {
                            res = MessageBox.Show(_MESSAGE_CONFIRM_REBILL_ALL_MULTISELECT, Form.ActiveForm != null ? Form.ActiveForm.Text : "",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        else
                        {
                            res = MessageBox.Show(_MESSAGE_CONFIRM_REBILL_ALL, Form.ActiveForm != null ? Form.ActiveForm.Text : "",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }

                        // On Yes the transaction covers every claim of the selected encounters. On
                        // No it still proceeds, but only for the selected claims.
                        if (DialogResult.Yes == res)
                        {
                            cTran.EncounterIDs = this.SelectedEncounters;
                            cTran.RebillEncounter = true;
                        }
                    }
                }
                else if (transaction is ClaimUncollectibleTransaction)
                {
                    var cTran = transaction as ClaimUncollectibleTransaction;
                    bool hasMutltipleClaims = false;
                    if (_currentSelectedRows.Count == 1)
                    {
                        hasMutltipleClaims = _currentClaimCount > 1;
                    }
                    else
                    {
                        for (int i = 0; i < _currentSelectedRows.Count; ++i)
                        {
                            if (Convert.ToInt32(_currentSelectedRows[i]["ClaimCount"]) > 1)
                            {
                                hasMutltipleClaims = true;
                                break;
                            }
                        }
                    }
                    
                    if (hasMutltipleClaims)
                    {
                        DialogResult res;
                        if (_currentSelectedRows.Count > 1)
                        {
                            res = MessageBox.Show(_MESSAGE_CONFIRM_UNCOLLECTIBLE_ALL_MULTISELECT, Form.ActiveForm != null ? Form.ActiveForm.Text : "",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        else
                        {
                            res = MessageBox.Show(_MESSAGE_CONFIRM_UNCOLLECTIBLE_ALL, Form.ActiveForm != null ? Form.ActiveForm.Text : "",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }

                        if (DialogResult.Yes == res)
                        {
                            // Same widening as for rebill, marked with the uncollectible flag.
                            cTran.EncounterIDs = this.SelectedEncounters;
                            cTran.UncollectibleEncounter = true;
                        }
                    }
                }
                else if (transaction is ClaimCollectibleTransaction)
                {
                    var cTran = transaction as ClaimCollectibleTransaction;
                    bool hasMutltipleClaims = false;
                    if (_currentSelectedRows.Count == 1)
                    {
                        hasMutltipleClaims = _currentClaimCount > 1;
                    }
                    else
                    {
                        for (int i = 0; i < _currentSelectedRows.Count; ++i)
                        {
                            if (Convert.ToInt32(_currentSelectedRows[i]["ClaimCount"]) > 1)
                            {
                                hasMutltipleClaims = true;
                                break;
                            }
                        }
                    }
                    
                    if (hasMutltipleClaims)
                    {
                        DialogResult res;
                        if (_currentSelectedRows.Count > 1)
                        {
                            res = MessageBox.Show(_MESSAGE_CONFIRM_COLLECTIBLE_ALL_MULTISELECT, Form.ActiveForm != null ? Form.ActiveForm.Text : "",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        else
                        {
                            res = MessageBox.Show(_MESSAGE_CONFIRM_COLLECTIBLE_ALL, Form.ActiveForm != null ? Form.ActiveForm.Text : "",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }

                        if (DialogResult.Yes == res)
                        {
                            // Same widening as for rebill, marked with the collectible flag.
                            cTran.EncounterIDs = this.SelectedEncounters;
                            cTran.CollectibleEncounter = true;
                        }
                    }
                }
                else if (transaction is ClaimSettleTransaction)
                {
                    // Settle asks only when several rows are selected; a single row settles
                    // without a prompt.
                    if (_currentSelectedRows.Count > 1)
                    {
                        DialogResult res = MessageBox.Show(_MESSAGES_CONFIRM_SETTLE_ALL_MULTISELECT, Form.ActiveForm != null ? Form.ActiveForm.Text : "",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (res == DialogResult.No)
                        {
                            canContinue = false;
                        }
                    }
                }

                if (transaction is ClaimAssignmentTransaction)
                {
                    // Assignment transactions require every selected row to share the same patient
                    // and assigned-to names.
                    canContinue = CanPerformBulkActionOnTransferBalance();
                }
			}
            return canContinue;
		}

        /// <summary>
        /// Determines whether the currently selected payers and patients are the same.
        /// </summary>
		public bool CanPerformBulkActionOnTransferBalance()
		{
		    bool canContinue = true;
		    // Compares every other row with the first by display text, not by ID. A single row
		    // always passes; at least one row must be selected because index 0 is read.
		    DataRow currentRow = this._currentSelectedRows[0];
		    for (int rowIndex = 1; rowIndex < this._currentSelectedRows.Count; rowIndex++)
		    {
		        var iteratingRow = this._currentSelectedRows[rowIndex];
		        if (currentRow["PatientDisplayName"].ToString() != iteratingRow["PatientDisplayName"].ToString() 
                    || currentRow["AssignedToDisplayName"].ToString() != iteratingRow["AssignedToDisplayName"].ToString())
		        {
		            // The loop does not stop at the first mismatch; the message is shown once,
		            // after the loop.
		            canContinue = false;
		        }
		    }

		    if (!canContinue)
		    {
		        MessageBox.Show(_MESSAGE_BULKACTION_TRANSFERBALANCE, Form.ActiveForm != null ? Form.ActiveForm.Text : "");
		    }

		    return canContinue;
		}
		public string GetUnCollectibleClaimAdjustmentCode()
		{
			// Returns the adjustment code of the newest UCL transaction, ordered by RID
			// descending. It checks selected rows flagged Uncollectible = 1 in order, makes one
			// broker call per flagged row, and stops at the first claim that has such a
			// transaction. Returns an empty string when none is found.
			string unCollectibleClaimAdjustmentCode = string.Empty;
			List<System.Data.DataRow> kbmUnCollectibleClaims =
				_currentSelectedRows.FindAll(
				x => Convert.ToInt32(x["Uncollectible"]) == 1);
			if (kbmUnCollectibleClaims.Count > 0)
			{
				foreach (System.Data.DataRow dataRow in kbmUnCollectibleClaims)
				{
					int unCollectibleClaimID = Convert.ToInt32(dataRow["ClaimID"]);
					IClaimBroker claimsBroker = BrokerFactory.GetClaimBroker();
					QueryServiceResponse response = claimsBroker.GetClaimTransactions(unCollectibleClaimID);
					if (response != null)
					{
						var table = response.Data.Tables[0];
						// Rows are sorted by RID descending, so index 0 is the most recent UCL
						// entry.
						var unCollectibleClaims = table.Select("ClaimTransactionTypeCode='UCL'", "RID desc");
						if (unCollectibleClaims.Length > 0)
						{
							unCollectibleClaimAdjustmentCode = Convert.ToString(unCollectibleClaims[0]["AdjustmentCode"]);
							break;
						}
					}
				}
			}
			return unCollectibleClaimAdjustmentCode;
		}

		private void PostProcessTransactions(DataSet results)
		{
			// Each results table lists claims with a status column; rows whose status is 0 are
			// claims the server left unchanged, and each table produces its own message.
			if (results.Tables.Count > 0)
			{
                DataView dvRebillable = new DataView(results.Tables["RebillResults"]);
                dvRebillable.RowFilter = "Rebillable = 0";
                if (dvRebillable.Count > 0)
                {
                    string strNonRebillable = "";
                    // Builds an English list: one ID 5 gives "5", 5 and 7 give "5 and 7", and 5, 7
                    // and 9 give "5, 7 and 9".
                    for (int i = 0; i < dvRebillable.Count; i++)
                    {
                        if (i == 0)
                        {
                            strNonRebillable = dvRebillable[i]["ClaimID"].ToString();
                        }
                        else if (i == dvRebillable.Count - 1 && i > 0)
                        {
                            strNonRebillable = strNonRebillable + " and " + dvRebillable[i]["ClaimID"].ToString();
                        }
                        else
                        {
                            strNonRebillable = strNonRebillable + ", " + dvRebillable[i]["ClaimID"].ToString();
                        }
                    }
                    MessageBox.Show(
                        String.Format("Note the following claims have already been settled\nand have not be rebilled: {0}", strNonRebillable), 
                        Form.ActiveForm != null ? Form.ActiveForm.Text : "");
                }

                // Same listing, for claims that were not marked uncollectible.
                DataView dvUncollectible = new DataView(results.Tables["UncollectibleResults"]);
                dvUncollectible.RowFilter = "UncollectibleStatus = 0";
                if (dvUncollectible.Count > 0)
                {
                    string strNonUncollectible = "";
                    for (int i = 0; i < dvUncollectible.Count; i++)
                    {
                        if (i == 0)
                        {
                            strNonUncollectible = dvUncollectible[i]["ClaimID"].ToString();
                        }
                        else if (i == dvUncollectible.Count - 1 && i > 0)
                        {
                            strNonUncollectible = strNonUncollectible + " and " + dvUncollectible[i]["ClaimID"].ToString();
                        }
                        else
                        {
                            strNonUncollectible = strNonUncollectible + ", " + dvUncollectible[i]["ClaimID"].ToString();
                        }
                    }
                    MessageBox.Show(
                        String.Format("Note the following claims have already been settled\nand have not be uncollectible: {0}", strNonUncollectible), 
                        Form.ActiveForm != null ? Form.ActiveForm.Text : "");
                }
                // Same listing, for claims that were not marked collectible.
                DataView dvCollectible = new DataView(results.Tables["CollectibleResults"]);
                dvCollectible.RowFilter = "CollectibleStatus = 0";
                if (dvCollectible.Count > 0)
                {
                    string strNonCollectible = "";
                    for (int i = 0; i < dvCollectible.Count; i++)
                    {
                        if (i == 0)
                        {
                            strNonCollectible = dvCollectible[i]["ClaimID"].ToString();
                        }
                        else if (i == dvCollectible.Count - 1 && i > 0)
                        {
                            strNonCollectible = strNonCollectible + " and " + dvCollectible[i]["ClaimID"].ToString();
                        }
                        else
                        {
                            strNonCollectible = strNonCollectible + ", " + dvCollectible[i]["ClaimID"].ToString();
                        }
                    }
                    MessageBox.Show(
                        String.Format("Note the following claims have already been settled\nand have not be collectible: {0}", strNonCollectible),
                        Form.ActiveForm != null ? Form.ActiveForm.Text : "");
                }
			}
		}

		private void TransactionControl_HideTransactionPane(object sender, EventArgs e)
		{
            // Goes through the property; setting it to false only changes visibility and loads
            // nothing.
            ShowTransactionWindow = false;
		}

        private void RefreshClaim()
        {
			// Does nothing when no callback is set, so the selection fields keep their last pushed
			// values.
			if (UpdateClaimInfo != null) { UpdateClaimInfo(); }
        }

        public void UpdatedClaimInfo(int currentClaimID, DateTime _currentClaimCreationDate, DateTime _currentClaimFirstBillDate, decimal _claimBalance, List<int> _SelectedClaims, List<System.Data.DataRow> currentSelectedRows, List<int> selectedEncounters, int currentClaimCount)
        {
            // The host pushes the current selection here. The lists are kept as the same
            // references the host passed, then the pane receives the claim's dates and balance.
            _currentClaimCount = currentClaimCount;
            _currentClaimID = currentClaimID;
            _currentSelectedRows = currentSelectedRows;
            SelectedEncounters = selectedEncounters;
            SelectedClaims = _SelectedClaims;
            TransactionControl.UpdateCurrentClaimInfo(_currentClaimID, _currentClaimCreationDate, _currentClaimFirstBillDate, _claimBalance);
        }

        public void RefreshClaimInformation()
        {
            RefreshClaim();
        }

        private void RefreshAssignmentOptions()
        {
            // With no claim IDs nothing is queried and any earlier view stays.
            if (ClaimIDs == null)
            {
                return;
            }
            
            IClaimBroker claimBroker = BrokerFactory.GetClaimBroker();
            QueryServiceResponse response = claimBroker.GetClaimsAssignmentOptions(ClaimIDs);
			if (response != null && response.Success)
			{
				// Assigning through the property, not the field, also updates the pane and
				// triggers RefreshClaim. A null or failed response leaves the previous view in
				// place.
				dvAssignments = new DataView(response.Data.Tables["CLAIMASSIGNMENTOPTIONS"]);
			}
        }

        private void RefreshAdjustmentCodes()
        {
            // if KMB feature is disabled, we should not show the "Uncollectible" option on the adjustments dropdown
            if (!ClaimsArea.KMBUncollectibleFeatureEnabled && _dvAdjustmentCodes != null)
                _dvAdjustmentCodes.RowFilter = "KMBUncollectibleFlag = 0";
        }


        public void GetLookupData()
        {
            // Loads payment methods, adjustment codes and adjustment reasons, in that order. Each
            // list reaches the pane only when its call succeeds, and an exception stops the loads
            // that follow.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
    
				IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse response = generalBroker.GetPaymentMethodCodes();
				if (response.Success)
				{
					_dvPaymentSourceCode = new DataView(response.Data.Tables[_PaymentMethodTable]);
					TransactionControl.UpdatePaymentSourceCodes(_dvPaymentSourceCode);
				}

                response = generalBroker.GetAdjustments();
				if (response.Success)
				{
                    // The table is copied before the DisplayName expression column is added.
                    // Example: Code "A1" and Description "Write off" give "A1 - Write off".
                    DataTable respTable = response.Data.Tables[_AdjustmentTable].Copy();
                    DataHelper.AddExpressionColumn(respTable, "DisplayName", typeof(String), "Code + ' - ' + Description");
                    
                    _dvAdjustmentCodes = new DataView(respTable);
					TransactionControl.UpdateAdjustmentCodes(_dvAdjustmentCodes);
				}

                response = generalBroker.GetAdjustmentReasons();
                if (response.Success)
                {
                    DataTable respTable = response.Data.Tables[_AdjustmentReasonTable].Copy();
                    DataHelper.AddExpressionColumn(respTable, "DisplayName", typeof(String), "CODE + ' - ' + DESCRIPTION");
                    
                    _dvAdjustmentReasonCodes = new DataView(respTable);
                    TransactionControl.UpdateAdjustmentReasonCodes(_dvAdjustmentReasonCodes);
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

            // Set after the finally block, so a load that failed with a caught exception also
            // counts as retrieved and is not retried on later shows.
            DataRetrieved = true;
        }

        public void InitTransactionsControl()
        {
            // Called from the constructor; calling it again would subscribe each handler a second
            // time.
            TransactionControl.ShowPaymentDetails += new IntEventHandler(this.TransactionControl_ShowPaymentDetails);
            TransactionControl.SelectPayment += new EventHandler(this.TransactionControl_SelectPayment);
            // Subscribed as a method group, because this handler returns bool instead of matching
            // EventHandler.
            TransactionControl.ApplyTransaction += TransactionControl_ApplyTransaction;
            TransactionControl.HideTransactionPane += new EventHandler(this.TransactionControl_HideTransactionPane);
        }

        public bool ShowTransactionWindow
        {
            get
            {
                return TransactionControl.Visible;
            }
            set
            {
                // Visibility is set before any loading, so the pane is already shown while the
                // first-time lookups run.
                TransactionControl.Visible = value;

                if (value)
                {
                    // Runs on the first show only: lookups first, then the adjustment filter that
                    // depends on them, then assignment options.
                    if(!DataRetrieved)
                    {
                        GetLookupData();
                        RefreshAdjustmentCodes();
                        RefreshAssignmentOptions();
                    }    
                
                    TransactionControl.Focus();
                }
            }
        }
	}
}
