/*
 * Prepares a statement batch for one patient through the bill broker, then submits it to the
 * clearinghouse and reports the outcome in a message box. GenerateBatchForPatient must run first.
 * It resets the delivery flags, asks the broker to prepare a batch for the practice and keeps the
 * returned statement detail table. It then marks only the chosen patient active and saves the
 * table back, which sets _isBatchReady for SendToClearingHouse to check. The delivery flags set
 * while marking the patient decide whether a submission happens and which text
 * getCurrentBatchSummary builds, and ConfirmStatementBatch then records a transaction per bill
 * claim and confirms the batch.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class BatchStatements
    {
        /// <summary>
        /// Shown instead of the general error when the submit exception's message starts with the
        /// FTP login prefix.
        /// </summary>
        private const string MessageInvalidClearinghouseLogin = "Sorry, the system could not login to the clearinghouse. Please check to make sure the username and password are set correctly and try again.";

        /// <summary>
        /// Batch preparation arguments passed unchanged to PrepareStatementBatch: minimum balance,
        /// days and maximum statement count.
        /// </summary>
        private const decimal _minBalance = 0;
        private const int _days = 0;
        private const int _maxStatements = -1;
        /// <summary>
        /// Format id sent with both SubmitStatementBatch calls.
        /// </summary>
        private const int _eFormatId = 13;
        /// <summary>
        /// Filled by FillPreviousBatchSummary, which first resets them to 0 and DateTime.MinValue,
        /// so a failed or empty response leaves those values.
        /// </summary>
        private int _patientCount;
        private DateTime _dateLastStatement;
        private readonly int _practiceID;
        /// <summary>
        /// Holds -1 while the previous summary is read, then the id returned by
        /// PrepareStatementBatch; a BatchID that does not parse becomes 0 through int.TryParse. The
        /// submit, summary and confirm calls all use it.
        /// </summary>
        private int _batchId;
        private DateTime _dateToDrop;
        /// <summary>
        /// Statement detail rows from the second result set of PrepareStatementBatch;
        /// UpdateStatementDetail saves the DataSet that owns this table.
        /// </summary>
        private DataTable _StatementsData;
        /// <summary>
        /// True only after UpdateStatementDetail succeeds for the current batch;
        /// GenerateBatchForPatient resets it to false at its start.
        /// </summary>
        private bool _isBatchReady;
        /// <summary>
        /// Both start true and only SetPatientActiveInDataTable clears them, so
        /// GenerateBatchForPatient resets them on each run; a patient missing from the table leaves
        /// both true.
        /// </summary>
        private bool _isEmailSetup = true;
        private bool _isTextSetup = true;

        

        public BatchStatements(int practiceId)
        {
            _practiceID = practiceId;
            

        }

        /// <summary>
        /// Reads the summary with batch id -1 for this practice. A DBNull DateLastStatement
        /// converts to an empty string and maps to DateTime.MinValue. Any exception, including one
        /// from an empty table, is caught and leaves the reset values in place, and a null response
        /// returns at once.
        /// </summary>
        private void FillPreviousBatchSummary()
        {
            _patientCount = 0;
            _dateLastStatement = DateTime.MinValue;

            try
            {
                IBillBroker broker = BrokerFactory.GetBillBroker();

                _batchId = -1;

                QueryServiceResponse response = broker.GetStatementBatchSummary(_batchId, _practiceID);

                if (response == null)
                    return;

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }

                DataTable table = response.Data.Tables[0];
                DataRow row = table.Rows[0];

                _patientCount = (int)row["PatientCount"];

                if (row["DateLastStatement"].ToString().Trim().Equals(""))
                    _dateLastStatement = DateTime.MinValue;
                else
                    _dateLastStatement = ((DateTime)row["DateLastStatement"]);

                
            }
            catch (Exception)
            {
            }
        }

        
        /// <summary>
        /// Asks the broker to prepare a batch for the chosen channels with the fixed limits. The
        /// response must carry two result sets: the first row of table 0 gives BatchID and
        /// DaysBeforeDrop, and table 1 holds the statement rows returned to the caller. A failed
        /// response is reported and yields null, while a wrong table count throws
        /// ApplicationException.
        /// </summary>
        private DataTable GenerateBatch(bool email, bool paper, bool text)
        {
               
            IBillBroker broker = BrokerFactory.GetBillBroker();
            
            QueryServiceResponse response = null;
           
            response = broker.PrepareStatementBatch(_practiceID, _days, _minBalance, _maxStatements, email, paper, text);

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return null;
            }

            if (response.Data.Tables.Count != 2)
            {
                throw new ApplicationException("BillDataProvider_CreateStatementBatch should have 2 result sets");
            }

            // update batch information locally
            int.TryParse(Convert.ToString(response.Data.Tables[0].Rows[0]["BatchID"]), out _batchId);
            int days = 4;
            if (int.TryParse(Convert.ToString(response.Data.Tables[0].Rows[0]["DaysBeforeDrop"]), out days))
            {
                // Example: a DaysBeforeDrop of 4 sets the drop date four days from now; a value
                // that does not parse leaves _dateToDrop unchanged.
                _dateToDrop = DateTime.Now.AddDays(days);
            }

            return response.Data.Tables[1];
                        
        }

        /// <summary>
        /// Marks only patientId active, then saves the whole DataSet through UpdateStatementDetail.
        /// The success flag becomes _isBatchReady, so a failed save blocks SendToClearingHouse.
        /// </summary>
        private  void UpdateStatementsBatch(int patientId)
        {    
            

            IBillBroker broker = BrokerFactory.GetBillBroker();

            //Update statements table so that only selected patient is Active
            SetAllPatientsInactiveInDataTable();
            // Must run after every row is cleared so no other patient stays active; it is not
            // reached when GenerateBatch returns null.
            SetPatientActiveInDataTable(patientId);

            UpdateServiceResponse response = broker.UpdateStatementDetail(_StatementsData.DataSet);
            _isBatchReady = response.Success;
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
            }

        }

        /// <summary>
        /// Sets all patients in datatable statementdetail as Inactive
        /// </summary>
        private void SetAllPatientsInactiveInDataTable()
        {
            foreach (DataRow row in _StatementsData.Rows)
                row["Active"] = false;
        }

        /// <summary>
        /// Sets Active = true for selected patient in datatable statementdetail
        /// Also checks for email and text settings for patient
        /// </summary>
        private void SetPatientActiveInDataTable(int patientId)
        {
            string statementDelivery;
            // Every row with a matching PatientID is marked active, and its StatementDelivery
            // clears flags: None, Mail and Text clear the email flag, and anything but Text clears
            // the text flag. Example: Email keeps email and clears text, Text clears email and
            // keeps text, and Mail clears both.
            foreach (DataRow row in _StatementsData.Rows)
                if (Convert.ToInt32(row["PatientID"]) == patientId)
                {
                    row["Active"] = true;
                    statementDelivery = row["StatementDelivery"].ToString();
                    if (statementDelivery.Equals("None") || statementDelivery.Equals("Mail") || statementDelivery.Equals("Text"))
                    {
                        _isEmailSetup = false;
                    }
                    if (!statementDelivery.Equals("Text"))
                    {
                        _isTextSetup = false;
                    }
                        
                }
        }

        
        
        #region Public Interface
        
        /// <summary>
        /// Order matters: flags are reset before the rows are read, the previous summary is loaded,
        /// and then the batch is prepared. A null table stops here with _isBatchReady still false.
        /// </summary>
        public void GenerateBatchForPatient(int patientId, bool email, bool paper, bool text)
        {
            _isTextSetup = true;
            _isEmailSetup = true;
            _isBatchReady = false;
            FillPreviousBatchSummary();
            //This gets DataTable with all patients who have balances
            this._StatementsData = this.GenerateBatch(email,paper,text);
            if (this._StatementsData == null)
                return;
            this.UpdateStatementsBatch(patientId);
        }

        public bool SendToClearingHouse(bool email, bool paper, bool text)
        {
            bool letsContinue = true;
            // Nothing is submitted unless the last GenerateBatchForPatient saved its statement
            // rows.
            if (!_isBatchReady)
                return false;
            try
            {
                IBillBroker broker = BrokerFactory.GetBillBroker();

                // Email without paper submits only when the patient's delivery allows email.
                // Otherwise only the not-sent summary is shown, nothing reaches the clearinghouse,
                // and the method still returns true.
                if (email && !paper)
                {
                    if (_isEmailSetup)
                    {
                        UpdateServiceResponse response;
                        response = broker.SubmitStatementBatch(_practiceID, _batchId, _eFormatId, null, null);
                        if (!response.Success)
                        {
                            ExceptionHandler.HandleServiceResponseError(response);
                            return false;
                        }
                        MessageBoxHelper.ShowInformation(getCurrentBatchSummary(email, paper, text));
                        // Bills and claims become transactions and the batch is confirmed only
                        // after a successful submit; the result of this step does not change the
                        // return value.
                        ConfirmStatementBatch();
                    }
                    else
                    {
                        
                        MessageBoxHelper.ShowInformation(getCurrentBatchSummary(email, paper, text));
                    }
                }
                else if (text && !paper && !_isTextSetup)
                {
                    MessageBoxHelper.ShowInformation(getCurrentBatchSummary(email, paper, text));
                }
                else
                {
                    UpdateServiceResponse response;
                    response = broker.SubmitStatementBatch(_practiceID, _batchId, _eFormatId, null, null);
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return false;
                    }
                    MessageBoxHelper.ShowInformation(getCurrentBatchSummary(email, paper, text));

                    ConfirmStatementBatch();
                }
            }
            catch (Exception ex)
            {

                // Matches on the message prefix only, so a login failure at the FTP host gets the
                // credentials hint. Any other exception gets the general message, and either way
                // the method returns false.
                if (ex.Message.StartsWith("Could not login to FTP host:"))
                    ExceptionHandler.HandleException(MessageInvalidClearinghouseLogin);
                else
                    ExceptionHandler.HandleException("There was an error submitting patient statements to clearinghouse electronically", ex);
                letsContinue = false;
            }
            return letsContinue;
        }


        /// <summary>
        /// Reads the summary for _batchId with practice -1 and picks one message, checking in this
        /// order: email with paper, paper, email, text. Paper messages use the paper balance, and
        /// email and text messages use their own balances. Example: email and paper with email not
        /// set up gives the mailing-only message with the paper balance. No channel chosen, a null
        /// or failed response, or any exception all give the error text.
        /// </summary>
        private string getCurrentBatchSummary(bool email, bool paper, bool text)
        {
            try
            {
                IBillBroker broker = BrokerFactory.GetBillBroker();

                QueryServiceResponse response = broker.GetStatementBatchSummary(_batchId, -1);

                if (response != null)
                {
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return "Error getting Batch Summary";
                    }

                    DataTable table = response.Data.Tables[0];
                    DataRow row = table.Rows[0];

                    decimal paperBalance = (decimal)row["PatientPaperBalance"];
                    decimal emailBalance = (decimal)row["PatientEmailBalance"];
                    decimal textBalance = (decimal)row["PatientTextBalance"];


                    if (email)
                    {
                        if (paper)
                        {
                            return (_isEmailSetup) ?
                                string.Format("Patient statement with a total billed amount of {0:C} was successfully sent to the clearinghouse for mailing and electronically via email.", paperBalance) :
                                string.Format("Patient statement with a total billed amount of {0:C} was successfully sent to the clearinghouse for mailing.", paperBalance);
                        }
                    }

                    if (paper)
                    {
                        return string.Format("Patient statement with a total billed amount of {0:C} was successfully sent to the clearinghouse for mailing.", paperBalance);
                    }

                    if (email)
                    {
                        return (_isEmailSetup) ?
                            string.Format("Patient statement with a total billed amount of {0:C} was successfully sent electronically via email.", emailBalance) :
                            "Patient statement was not sent via email because either the email is not setup or you have opted out of email notifications.";
                    }

                    if (text)
                    {
                        return (_isTextSetup) ?
                           string.Format("Patient statement with a total billed amount of {0:C} was successfully sent electronically via text.", textBalance) :
                            "Patient statement was not sent via text because mobile phone is not setup.";
                    }
                }
                return "Error getting Batch Summary";
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return "Error getting Batch Summary";
            }
        }

        /// <summary>
        /// Fetches the BillClaim table for the batch and creates one patient statement transaction
        /// per row from its ClaimID, BillID and StatementType, then confirms the batch. It returns
        /// false only when the fetch fails, and true once the confirm call is made.
        /// </summary>
        private bool ConfirmStatementBatch()
        {
            IBillBroker broker = BrokerFactory.GetBillBroker();
            QueryServiceResponse response = broker.GetPatientStatementBillsAndClaims(_batchId);
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return false;
            }

            DataTable claims = response.Data.Tables["BillClaim"];
            foreach (DataRow claim in claims.Rows)
            {
                broker.CreatePatientStatementTransaction(_batchId, (int)claim["ClaimID"], (int)claim["BillID"],
                    claim["StatementType"].ToString());
            }

            broker.ConfirmBillBatch(_batchId);
            return true;
        }

        #endregion Public Interface

        #region Private Interface

        #endregion Private Interface
    }
}
