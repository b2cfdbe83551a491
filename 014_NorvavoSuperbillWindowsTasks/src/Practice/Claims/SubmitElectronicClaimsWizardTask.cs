/*
 * Runs the electronic claim submission wizard on top of the shared claim-processing wizard base.
 * The constructor reconfigures the base's step 1 and step 3 controls. Step 1 shows an RTF message
 * with the count of claims ready for submission, fetched from the claim broker. ProcessClaims asks
 * the bill broker to prepare and submit an EDI batch for the wizard's practice, patient, payer
 * scenario, insurance and date range, then confirms and queues that batch only when the returned
 * table flags possible duplicates. Each broker call shows the wait cursor and restores the default
 * cursor in a finally block, and failures are handed to ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [TaskName("Submit Electronic Claims Wizard"), HelpTopicId("301")]
    public class SubmitElectronicClaimsWizardTask : ClaimProcessingWizardBaseTask
    {
        #region Constants

        private const string Message_InvalidClearinghouseLogin = "Sorry, the system could not login to the clearinghouse. Please check to make sure the username and password are set correctly and try again.";

        #endregion

        #region Constructors

        /// <summary>
        /// Step 3 hides all three printing-result controls and shows only the submission message,
        /// because this wizard submits claims rather than printing them.
        /// </summary>
        public SubmitElectronicClaimsWizardTask(int practiceID)
            : base(practiceID, "", "", _ActionButtonText)
        {
            TitleTaskName = _WizardTitle;

            //set up properties on step 1 specific to this task
            _step1.FilterLabel = _SelectClaims;
            _step1.ShowSettledClaims = false;
            _step1.ShowClaimTypeFilter = false;

            //set up properties on step 3 specific to this task
            _step3.ClaimSubmissionMessage.Text = _ClaimSubmitFinishedMessage;
            _step3.ClaimsPrinted.Visible = false;
            _step3.NoClaimsPrinted.Visible = false;
            _step3.ClaimsPrintedNotSubmitted.Visible = false;
            _step3.ClaimSubmissionMessage.Visible = true;
            _step1.ShowPrintWithBackground = false;
        }

        #endregion

        #region Private variables

        private const string _ClaimCountRTFFormat1 = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset0 Microsoft Sans Serif;}{\\f1\\fswiss\\fcharset0 Arial;}}" +
                                                    "\\viewkind4\\uc1\\pard\\f0\\fs17 There are ";
        private const string _ClaimCountRTFFormat2 = " total claims that are ready for electronic submission.  Set the options below and click \\b Submit Claims\\b0  to submit your electronic claims." +
                                                    "\\f1\\fs20\\par}";

        private const string _ClaimSubmitFinishedMessage = "Your electronic claims have been submitted.  You should receive a claim acknowledgement report within 24 hours.";

        private const string _WizardTitle = "Submit Electronic Claims";
        private const string _SelectClaims = "Select Claims to Submit";
        private const string _ActionButtonText = "Submit Claims";

        #endregion

        #region Methods and overrides

        /// <summary>
        /// Cancel stays disabled while step 2 runs, and both cancel overrides below are empty.
        /// </summary>
        protected override void StateToStep2()
        {
            base.StateToStep2();
            _cancelButton.Enabled = false;
        }

        /// <summary>
        /// Wraps the count between two RTF fragments; a count of 12 renders "There are 12 total
        /// claims that are ready for electronic submission." If the count lookup fails or returns
        /// no rows, the message shows 0.
        /// </summary>
        protected override string GetClaimCountMessage()
        {
            return _ClaimCountRTFFormat1 + GetSubmitEclaimsCountData().ToString() + _ClaimCountRTFFormat2;
        }

        protected override void ProcessClaims()
        {
            int batchID = -1;

            Dictionary<string, object> amplitudeProperties = new Dictionary<string, object>();
            // A _patientID of -1 marks a batch across all patients, tagged "MultiplePatients"; any
            // other value is tagged "SinglePatient".
            amplitudeProperties.Add("BatchType", (_patientID == -1 ? "MultiplePatients" : "SinglePatient"));

            // batchID stays -1 if the broker call throws before setting it.
            DataTable duplicateClaimsTable = PrepareClaimPrintingBatch(out batchID);

            // The tracking event fires whenever no table came back. That includes a successful
            // submission, and also a validation error or an exception handled inside
            // PrepareClaimPrintingBatch.
            if (duplicateClaimsTable == null) //no duplicates in the batch - we can init EDI batch, confirm, and queue bizclaims
            {
                AmplitudeClient.Track(_practiceID, new AmplitudeEvent() { EventType = "Billing: Submit Claim", EventProperties = amplitudeProperties });
            }

            // The dialog opens only when at least one row has IsPossibleDuplicate 'True'. A
            // non-null table with no such rows reaches neither confirm call below.
            if (duplicateClaimsTable != null && duplicateClaimsTable.Rows.Count > 0 && duplicateClaimsTable.Select("IsPossibleDuplicate='True'").Length > 0)  //show the duplicates confirmation screen
            {
                DialogResult dialogResult = DialogResult.No;
                dialogResult = new SubmitElectronicClaimDuplicateWarning(duplicateClaimsTable)
                                   {StartPosition = FormStartPosition.CenterParent}.ShowDialog();
                // Yes confirms with a null duplicate table and tracks the submission. Any other
                // result passes the duplicate table to the broker and records no tracking event.
                if (dialogResult == DialogResult.Yes) //user has confirmed that they want to go ahead with the duplicate (and maybe some other claims)
                {
                    ConfirmAndAuditEDIBatchBizclaimsQueueing(batchID, _practiceID, null);
                    AmplitudeClient.Track(_practiceID, new AmplitudeEvent() { EventType = "Billing: Submit Claim", EventProperties = amplitudeProperties });
                }
                else //user has decided not to proceed with the duplicates (but maybe some other claims in the batch)
                {
                    ConfirmAndAuditEDIBatchBizclaimsQueueing(batchID, _practiceID, duplicateClaimsTable);
                }
            }

            // Clears any printing errors by replacing the dictionary with an empty one each time
            // claims are processed.
            _printingErrors = new Dictionary<int, Exception>();

        }

        protected override void CancelProcessing()
        {
        }

        protected override void ProcessCancelled()
        {
        }

        protected override void OnFinishClicked()
        {
            // Sets the task result to true before the base class handles the finish.
            _result = true;
            base.OnFinishClicked();
        }

        /// <summary>
        /// Reads the count from the first column of the first row of the first table. It returns 0
        /// when the table is empty, the response is unsuccessful, or an exception is handled.
        /// </summary>
        private int GetSubmitEclaimsCountData()
        {
            DataTable table = null;
            int result = 0;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                {
                    IClaimBroker broker = BrokerFactory.GetClaimBroker();
                    QueryServiceResponse response;
                    response = broker.GetSubmitEclaimsCount(_practiceID);
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                    }
                    else
                    {
                        table = response.Data.Tables[0];
                        if (table.Rows.Count > 0)
                            result = (int)table.Rows[0][0];
                    }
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
            return result;
        }

        /// <summary>
        /// Passing null for dups or a duplicates table is the only difference between the
        /// confirm-with-duplicates and decline-duplicates paths in ProcessClaims.
        /// </summary>
        private void ConfirmAndAuditEDIBatchBizclaimsQueueing(int batchID, int practiceID, DataTable dups)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                {
                    IBillBroker broker = BrokerFactory.GetBillBroker();
                    UpdateServiceResponse response;
                    response = broker.ConfirmAndAuditEDIBatchBizclaimsQueueing(batchID, practiceID, dups);
                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                    }
                }
            }
            catch (Exception ex)
            {
                // The broker error text is matched by prefix, so an FTP login failure shows the
                // clearinghouse credential message. Every other exception gets the generic
                // submission error.
                if (ex.Message.StartsWith("Could not login to FTP host:"))
                {
                    ExceptionHandler.HandleException(Message_InvalidClearinghouseLogin);
                }
                else
                {
                    ExceptionHandler.HandleException("There was an error submitting claims to clearinghouse", ex);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns null on success and on handled errors. It returns a table only when the response
        /// is unsuccessful but still carries a table, which ProcessClaims treats as a
        /// possible-duplicate list.
        /// </summary>
        private DataTable PrepareClaimPrintingBatch(out int batchID)
        {
            batchID = -1;
            DataTable table = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                {
                    IBillBroker broker = BrokerFactory.GetBillBroker();
                    GenericResponse<DataTable> response = broker.PrepareAndSubmitBillEDIBatch(_practiceID, _patientID, _payerScenarioID, _insuranceID, _step1.StartDate, _step1.EndDate, out batchID);
                    if (!response.Success)
                    {
                        if (response.Response != null)
                        {
                            table = response.Response;
                        }
                        else
                        {
                            // An unsuccessful response without a table is reported as a validation
                            // error, and the method then returns null.
                            string errorMessage = ExceptionHandler.GetServiceResponseErrorMsg(response);
                            ExceptionHandler.HandleValidationError(errorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.StartsWith("Could not login to FTP host:"))
                {
                    ExceptionHandler.HandleException(Message_InvalidClearinghouseLogin);
                }
                else
                {
                    ExceptionHandler.HandleException("There was an error submitting claims to clearinghouse", ex);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return table;
        }

        #endregion
    }
}
