/*
 * Runs the paper-claim printing wizard. The constructor sets up step 1 from a background-printing
 * feature flag and routes the printing controller's events into step 2's progress text.
 * ProcessClaims asks the bill broker to prepare a printing batch, picks a print status and hands
 * the batch to the controller, which fills _printingErrors and _printStatistics. After that, the
 * batch is confirmed (with statistics and excluded document IDs) only when Finish is clicked with
 * the claims-printed box ticked; a cancel or an unticked Finish denies it. _batchID links these
 * steps, so preparing must come before confirming or denying.
 */
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    /// <summary>
    /// Provides the actions of the Claim Print Wizard.
    /// </summary>
    [TaskName("Claim Printing Wizard"), HelpTopicId("240")]
    public class ClaimPrintingWizardTask : ClaimProcessingWizardBaseTask
    {
        /* Constant Definitions */

        private const string _ClaimCountRTFFormat1 = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fprq2\fcharset0 Microsoft Sans Serif;}{\f1\fswiss\fcharset0 Arial;}}\viewkind4\uc1\pard\f0\fs17 There are ";
        /// <summary>
        /// GetClaimCountMessage puts the claim count between this text and the prefix above; the
        /// prefix opens the RTF group and this text closes it with "\par}", so the two must stay
        /// paired.
        /// </summary>
        private const string _ClaimCountRTFFormat2 = " total claims ready for printing.  Set the printing options below and click \\b Print Claims\\b0  to start printing the claims.\\f1\\fs20\\par}";
        private const string _WizardTitle = "Print Paper Claims";
        private const string _SelectClaims = "Select Claims to Print";

        /// <summary>
        /// Handed to the base constructor along with the action button text, for the overall
        /// progress line.
        /// </summary>
        const string _ProgressFormatPrinting = "Printing Claim {0} of {1} ({2})...";
        /// <summary>
        /// Three placeholders become patient, recipient and document lines, separated by newlines;
        /// also handed to the base constructor.
        /// </summary>
        const string _CurrentFormFormatPrinting = "Patient: {0}\nRecipient: {1}\nDocument: {2}";

        /// <summary>
        /// Prints the prepared batch and raises the events handled at the end of this class;
        /// CancelProcessing sets its Cancelled flag.
        /// </summary>
        protected PrintingFormController _printingController;

        private const string _ActionButtonText = "Print Claims";

        /// <summary>
        /// These three hold the latest FormPrinting values, so the text can be rebuilt after a
        /// scanned-document download ends.
        /// </summary>
        private string _patientName = "";
        private string _recipientName = "";
        private string _formName = "";

        /// <summary>
        /// Appended to step 2's detail text during a scanned-document download; UpdateFormProgress
        /// removes it by rebuilding the whole text.
        /// </summary>
        private const string _DownloadingDocument = " (Downloading)";

        public ClaimPrintingWizardTask(int practiceID)
            : base(practiceID, _ProgressFormatPrinting, _CurrentFormFormatPrinting, _ActionButtonText)
        {
            this.TitleTaskName = _WizardTitle;
            this._step1.FilterLabel = _SelectClaims;
            this._step1.ShowClaimTypeFilter = true;

            // The same flag is read again at the end of the constructor to show the
            // print-with-background option, so the message and the checkbox always agree.
            if (CustomerSettingsController.IsFeatureEnabled(this._practiceID, "dark-feature.background-printing"))
            {
                this._step1.ErrorMessage = "When “Print with background” is checked, you are able to print your claim on a black and white version of the CMS 1500 form. When unchecked, make sure to load your printer with the correct claim form.\r\n\r\nYou can change the default claim type and background printing option in Settings > Options > Encounter Options.";
                this._step1.MessagePanel.Icon = System.Drawing.SystemIcons.Information;
                this._step1.MessagePanel.IconNoAlertMode = true;
            }
            else
            {
                this._step1.ErrorMessage = "New CMS-1500 V02/12 claim form - Effective April 1, 2014, Medicare and Medicaid will only accept professional paper claims on the new CMS-1500 form version 02/12. This mandate includes Medicare and Medicaid replacement plans. Other major payers including Blue Cross/ Blue Shield, Champus, Tricare, United Healthcare, Aetna, Humana and Cigna will also migrate to the new form on this date.\r\n \r\nPlease make sure you select the desired claim form in the *Claim Type* field below. (You can change the default Claim Type in Settings > Options > Encounter Options)";
            }

            this._step1.DisplayMessage = true;

            // The controller receives this task's Control; the document and form events below
            // drive the progress display.
            this._printingController = new PrintingFormController(BusinessRuleFormType.Claim, false, this.Control);
            this._printingController.DocumentPrinting += new DocumentPrintingEventHandler(Event_PrintingController_DocumentPrinting);
            this._printingController.FormPrinting += new FormPrintingEventHandler(Event_PrintingController_FormPrinting);

            // These two events bracket each download of a scanned document, adding the downloading
            // suffix and then clearing it.
            this._printingController.DownloadingScannedDocument += new EventHandler(Event_PrintingController_DownloadingScannedDocument);
            this._printingController.DownloadingScannedDocumentCompleted += new EventHandler(Event_PrintingController_DownloadingScannedDocumentCompleted);

            // ProcessClaims also reads ShowPrintWithBackground; when it is false, the checkbox
            // value is ignored.
            this._step1.ShowPrintWithBackground = CustomerSettingsController.IsFeatureEnabled(this._practiceID, "dark-feature.background-printing");
        }
        /// <summary>
        /// Returns the message containing the count of claims ready for printing.
        /// </summary>
        /// <returns></returns>
        protected override string GetClaimCountMessage()
        {
            // For example, a count of 12 renders "There are 12 total claims ready for printing.";
            // a failed lookup renders 0, because GetClaimPrintCountData returns 0 on error.
            return _ClaimCountRTFFormat1 + this.GetClaimPrintCountData().ToString() + _ClaimCountRTFFormat2;
        }
        /// <summary>
        /// Processes the claims actions for generating claim batch.
        /// </summary>
        protected override void ProcessClaims()
        {
            _batchID = -1;
            // PrepareClaimPrintingBatch returns -1 after a service error or exception, so any id
            // of 0 or less counts as failure below.
            _batchID = PrepareClaimPrintingBatch();
            if (_batchID > 0 && ! _cancelled )
            {
                // A hidden checkbox or the CMS_V0212 claim type forces UseDefault whatever the
                // checkbox says; otherwise the checkbox picks with or without background.
                if (!_step1.ShowPrintWithBackground || _claimType == (int)OCF.Enumerations.ClaimForm.ClaimFormType.CMS_V0212)
                {
                    _printingController.PrintStatus = PrintStatusEnum.UseDefault;
                }
                else if (_step1.PrintWithBackground)
                {
                    _printingController.PrintStatus = PrintStatusEnum.WithBackground;
                }
                else
                {
                    _printingController.PrintStatus = PrintStatusEnum.WithoutBackground;
                }
                // Fills _printingErrors and _printStatistics, which OnFinishClicked later passes
                // on when confirming; document and form events fire while this runs.
                _printingController.PrintDocumentBatch(_batchID, _practiceID, out _printingErrors, out this._printStatistics, _claimType);
            }
            else
            {
                // A failed preparation is treated like a cancel, and the progress is marked
                // finished so the wizard does not wait for printing.
                _cancelled = true;
                UpdateProgressFinished();
            }
        }
        /// <summary>
        /// Stops when cancel button is clicked.
        /// </summary>
        protected override void CancelProcessing()
        {
            // Only raises the controller's flag; stopping is left to the controller.
            this._printingController.Cancelled = true;
        }

        /// <summary>
        /// Cancels the batch of printing.
        /// This is used to be able to reprint the failed claims
        /// </summary>
        protected override void ProcessCancelled()
        {
            // An id of 0 or less means no batch was created, so there is nothing to deny.
            if (_batchID > 0)
            {
                DenyBillPrintingBatch(_batchID);
            }
        }

        /// <summary>
        /// Confirms the batch of printing.
        /// </summary>
        protected override void OnFinishClicked()
        {
            // A confirm needs both the user's tick and a real batch; only this branch sets _result
            // to true.
            if (_step3.ClaimsPrinted.Checked && _batchID > 0)
            {
                ConfirmBillPrintingBatch(_batchID, this._printStatistics);
                _result = true;
            }
            else
            {
                DenyBillPrintingBatch(_batchID);
            }
            base.OnFinishClicked();
        }


        #region SPs

        /// <summary>
        /// Fetches the count of claims ready for printing.
        /// </summary>
        /// <returns></returns>
        private int GetClaimPrintCountData()
        {
            DataTable dtClaimData = null;
            int claimCount = 0;

            try
            {
                // The wait cursor is reset in the finally block on every path.
                Cursor.Current = Cursors.WaitCursor;

                IClaimBroker brokerClaims = BrokerFactory.GetClaimBroker();
                QueryServiceResponse response = brokerClaims.GetClaimPrintCount(this._practiceID);
                if (!response.Success)
                {
                    // On failure the error is reported without throwing, and the count stays 0.
                    ExceptionHandler.HandleServiceResponseError(response, ErrorMessages.PracticePrintingWizardFailed, false);
                }
                else
                {
                    dtClaimData = response.Data.Tables[0];
                    if (dtClaimData.Rows.Count > 0)
                    {
                        // Only the first row is read, at the column index given by
                        // PrintingClaimCountResultSetColumns.cnt, and the value is unboxed as int;
                        // an empty table leaves the count at 0.
                        claimCount = (int)dtClaimData.Rows[0][(int)PrintingClaimCountResultSetColumns.cnt];
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are handled here, so callers always get a number (0 on error).
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return claimCount;
        }

        /// <summary>
        /// Prepares a claim printing batch and returns its id.
        /// </summary>
        private int PrepareClaimPrintingBatch()
        {
            int returnValue = -1;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker brokerBills = BrokerFactory.GetBillBroker();
                // The batch is scoped by the patient, payer scenario and insurance fields, plus
                // step 1's date range and settled-claims option.
                UpdateServiceResponse response = brokerBills.PrepareBillPrintingBatch(this._practiceID, this._patientID, this._payerScenarioID, this._insuranceID, this._step1.StartDate, this._step1.EndDate, this._step1.IncludeSettledClaims);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, ErrorMessages.PracticePrintingWizardClaimAccessFailed, false);
                }
                else
                {
                    // The generated id is the batch id that ProcessClaims, ProcessCancelled and
                    // OnFinishClicked all work on.
                    returnValue = response.GeneratedID;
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

            return returnValue;
        }

        /// <summary>
        /// Denies the claim printing batch.
        /// </summary>
        /// <param name="batchId"></param>
        private void DenyBillPrintingBatch(int batchId)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker brokerBills = BrokerFactory.GetBillBroker();
                UpdateServiceResponse response = brokerBills.DenyBillPrintingBatch(batchId);
                if (!response.Success)
                {
                    // Failures are reported, not thrown, so a cancel or Finish still completes.
                    ExceptionHandler.HandleServiceResponseError(response, ErrorMessages.PracticePrintingWizardStoreFailed, false);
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
        /// Confirms the claim printing batch.
        /// </summary>
        /// <param name="batchId"></param>
        private void ConfirmBillPrintingBatch(int batchId, PrintDocumentBatchStatistics stats)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IBillBroker brokerBills = BrokerFactory.GetBillBroker();
                // The list is created when first needed; the excluded documents from the
                // statistics are appended to any IDs already in it before the list is sent.
                if (this._printingErrorsIDs == null)
                    this._printingErrorsIDs = new List<int>();
                foreach (int claimId in stats.ExcludedDocuments)
                {
                    this._printingErrorsIDs.Add(claimId);
                }
                // Sends the total and printed form counts and the printing start and end times
                // together with the excluded IDs.
                UpdateServiceResponse response = brokerBills.ConfirmBillPrintingBatch(batchId, 
                                                                                      this._printingErrorsIDs,
                                                                                      stats.TotalForms, 
                                                                                      stats.TotalFormsPrinted, 
                                                                                      stats.StartPrinting, 
                                                                                      stats.EndPrinting);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, ErrorMessages.PracticePrintingConfirmFailed, false);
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
        #endregion
        /// <summary>
        /// Updated Progress of printing claims
        /// </summary>
        private void UpdateFormProgress()
        {
            // Rebuilds the whole detail text from the cached fields, which also drops any
            // downloading suffix.
            this._step2.MessageDetail = String.Format(_CurrentFormFormat, this._patientName, this._recipientName, this._formName);
        }

        private void UpdateFormProgressDownloadingDocument()
        {
            // Appends to the current text rather than rebuilding it, so the patient, recipient and
            // document lines stay visible.
            this._step2.MessageDetail += _DownloadingDocument;
        }

        private void Event_PrintingController_DocumentPrinting(object sender, DocumentPrintingEventArgs e)
        {
            // The current and total document numbers feed the base progress through
            // UpdateProgress.
            this._percentageCurrent = e.CurrentDocument;
            this._percentageTotal = e.TotalDocuments;
            UpdateProgress();
        }

        private void Event_PrintingController_FormPrinting(object sender, FormPrintingEventArgs e)
        {
            // The patient comes from the claim-specific details object; the recipient and form
            // come straight from the event args.
            FormPrintingEventClaimDetails cd = e.Details as FormPrintingEventClaimDetails;
            this._patientName = cd.Patient;
            this._recipientName = e.Recipient;
            this._formName = e.Form;
            UpdateFormProgress();
        }

        private void Event_PrintingController_DownloadingScannedDocument(object sender, EventArgs e)
        {
            // Marks the current form as downloading until the completed event rebuilds the text.
            UpdateFormProgressDownloadingDocument();
        }

        private void Event_PrintingController_DownloadingScannedDocumentCompleted(object sender, EventArgs e)
        {
            UpdateFormProgress();
        }
    }
}
