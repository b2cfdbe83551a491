#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Service contract for bill printing batches, EDI batches, patient statements, clearinghouse
    /// responses and document reprints. Callers get an instance from IBrokerFactory.GetBillBroker.
    /// </summary>
    public interface IBillBroker
    {
        // Bill Print Batch Methods
        UpdateServiceResponse PrepareBillPrintingBatch(
            int practiceID,
            int patientID,
            int payerScenarioID,
            int insuranceCompanyID,
            DateTime? startDate,
            DateTime? endDate,
            bool includeSettledClaims
            );

        /// <summary>
        /// Overload that builds the print batch from an explicit list of claim IDs instead of from
        /// the patient, payer and date filters.
        /// </summary>
        UpdateServiceResponse PrepareBillPrintingBatch(int practiceID, List<int> claimIDs);

        UpdateServiceResponse ConfirmBillPrintingBatch(int batchID);

        /// <summary>
        /// Overload that records print results with the batch: the documents involved, how many
        /// forms there were, how many were printed, and when printing started and ended.
        /// </summary>
        UpdateServiceResponse ConfirmBillPrintingBatch(
            int batchID,
            List<int> documentIDs,
            int totalForms,
            int totalFormsPrinted,
            DateTime startPrintDate,
            DateTime endPrintDate);

        /// <summary>
        /// Counterpart of ConfirmBillPrintingBatch for a print batch that is not accepted.
        /// </summary>
        UpdateServiceResponse DenyBillPrintingBatch(int batchID);

        // Bill EDI Batch Methods
        GenericResponse<DataTable> PrepareAndSubmitBillEDIBatch(
            int practiceID,
            int patientID,
            int payerScenarioID,
            int insuranceCompanyID,
            DateTime? startDate,
            DateTime? endDate,
            out int batchID
            );

        /// <summary>
        /// The removeBillClaim table is passed together with the batch and practice IDs when
        /// confirming the queued EDI batch.
        /// </summary>
        UpdateServiceResponse ConfirmAndAuditEDIBatchBizclaimsQueueing(int batchID, int practiceID, DataTable removeBillClaim);

        /// <summary>
        /// Returns the EDI XML stored for a single bill.
        /// </summary>
        QueryServiceResponse GetEDIBillXML(int billID);

        // Statement Methods
        QueryServiceResponse GetStatementFormat(int formatID);

        /// <summary>
        /// forElectronic chooses whether the electronic or the paper statement formats are
        /// returned.
        /// </summary>
        QueryServiceResponse GetStatementFormats(int practiceID, bool forElectronic);

        /// <summary>
        /// Statement batch selection works on age in days, a minimum balance and a cap on how many
        /// statements are produced.
        /// </summary>
        QueryServiceResponse PrepareStatementBatch(int practiceID, int formatID, int days, decimal minBalance, int maxStatements);

        /// <summary>
        /// Same as the overload above, but also limited to one billing sequence.
        /// GetBillingSequences lists the IDs that can be used here.
        /// </summary>
        QueryServiceResponse PrepareStatementBatch(int practiceID, int formatID, int days, decimal minBalance, int maxStatements, int billingSequenceId);

        /// <summary>
        /// Overload that takes no format ID and instead selects statements by delivery channel
        /// using the email, paper and text flags.
        /// </summary>
        QueryServiceResponse PrepareStatementBatch(int practiceID, int days, decimal minBalance, int maxStatements, bool email, bool paper, bool text);

        QueryServiceResponse GetStatementBatchSummary(int batchID, int practiceID);

        UpdateServiceResponse UpdateStatementDetail(DataSet data);

        /// <summary>
        /// Overload that also takes the practice ID alongside the batch and format.
        /// </summary>
        QueryServiceResponse GetStatementBatchPrintData(int batchID, int formatID, int practiceID);

        QueryServiceResponse GetStatementBatchPrintData(int batchID, int formatID);

        /// <summary>
        /// dateToDrop is nullable, so a batch can be submitted without a drop date.
        /// </summary>
        UpdateServiceResponse SubmitStatementBatch(int practiceID, int batchID, int formatID,
                                                    DateTime? dateToDrop, XmlDocument dropToPrint);

        UpdateServiceResponse ConfirmStatementBatch(int batchID);

        QueryServiceResponse GetPatientStatementBillsAndClaims(int batchID);

        /// <summary>
        /// Records a statement transaction for one claim and bill within a batch. statementType is
        /// a plain string here.
        /// </summary>
        UpdateServiceResponse CreatePatientStatementTransaction(int batchID, int claimID, int billID, string statementType);

        // Bill Batch Methods
        /// <summary>
        /// Confirm that a bill batch has been printed
        /// </summary>
        /// <param name="batchID">The ID of the batch</param>
        /// <returns>A response object</returns>
        UpdateServiceResponse ConfirmBillBatch(int batchID);

        /// <summary>
        /// Separate from ConfirmBillBatch, and takes the practice ID as well as the batch.
        /// </summary>
        UpdateServiceResponse ConfirmBillBatchLocallyPrinted(int batchId, int practiceID);

        // Clearinghouse Response Methods
        /// <summary>
        /// Marks the specified clearinghouse responses as reviewed.
        /// </summary>
        /// <param name="responseIDs">The list of ClearinghouseResponse IDs to mark as reviewed.</param>
        /// <returns>An <see cref="UpdateServiceResponse"/> instance.</returns>
        UpdateServiceResponse BulkReviewClearinghouseResponses(IList<int> responseIDs);
        
        /// <summary>
        /// Single-response form of BulkReviewClearinghouseResponses.
        /// </summary>
        UpdateServiceResponse ReviewClearinghouseResponse(int responseID);

        /// <summary>
        /// Links a clearinghouse response to a payment by the payment's ID.
        /// </summary>
        UpdateServiceResponse PayClearinghouseResponse(int responseID, int paymentID);

        /// <summary>
        /// The reviewed status filter and the parameterized search criteria are applied together,
        /// within one practice.
        /// </summary>
        QueryServiceResponse GetClearinghouseResponseSummary(int practiceID, ClearinghouseResponseReviewedStatus status, ParameterizedSearchCriteria sc);

        QueryServiceResponse GetClearinghouseResponseDetail(int responseID);

        /// <summary>
        /// Returns the 835 remittance text for a clearinghouse response.
        /// </summary>
        QueryServiceResponse GetClearinghouseResponse835Text(int responseID);

        //Used for mapping padding checkings purposes
        QueryServiceResponse GetReadyClaimsList();

        /// <summary>
        /// The claim state is passed as a free-form string and the method returns nothing, so
        /// callers get no result back from it.
        /// </summary>
        void SetClaimState(string state, int billId);

        // Printing / Reprint Methods
        QueryServiceResponse GetPrintingFormDetails(IList selections);
        
        /// <summary>
        /// Printing forms used within one document batch. GetDistinctPrintingForms takes no batch
        /// argument.
        /// </summary>
        QueryServiceResponse GetDistinctPrintingFormsByBatch(int documentBatchID);

        QueryServiceResponse GetDistinctPrintingForms();

        QueryServiceResponse GetDocumentsByBatch(int documentBatchID, int practiceID);

        QueryServiceResponse GetDocumentData(int documentID);

        QueryServiceResponse GetDocumentReprintData(int documentID);

        /// <summary>
        /// failedDocuments names the documents whose printing details are requested again within
        /// the batch.
        /// </summary>
        QueryServiceResponse GetDocumentPrintingDetails(int documentBatchID, List<int> failedDocuments);

        // Clearinghouse Response Involving DMS
        QueryServiceResponse GetStatementConfigData();

        QueryServiceResponse GetBillingSequences(int practiceID);

        /// <summary>
        /// Moves an ERA document to another practice. CopyERAToPractice is the copying counterpart.
        /// </summary>
        UpdateServiceResponse MoveERAToPractice(int documentID, int practiceID);

        UpdateServiceResponse UpdateCommentsForClearinghouseResponse(int responseID, string comments);      
        
        UpdateServiceResponse CopyERAToPractice(int documentID, int practiceID);
        
        /// <summary>
        /// Reports whether the document already has a clearinghouse response in the given practice.
        /// </summary>
        GenericResponse<bool> ClearinghouseResponseExists(int documentID, int practiceID);

        /// <summary>
        /// Takes a previous bill batch ID together with a snapshot string.
        /// </summary>
        GenericResponse DropToPaper(int previousBillBatchID, string snapshot);

        GenericResponse<bool> GetPortalPaymentsOn(int practiceId);
        
        /// <summary>
        /// Generate the 837D Ansi XML for a bill
        /// </summary>
        /// <param name="billId">The ID of the bill</param>
        /// <param name="fromCurrent">
        /// True if we want to use the latest version of the bill details
        /// False if we want to use the bill XML from the snapshot
        /// </param>
        /// <returns>A response object</returns>
        GenericResponse<string> Get837Ansi(int billId, bool fromCurrent);

        /// <summary>
        /// Generate the 837D Ansi XML for claim and encounter.
        /// </summary>
        /// <param name="claimId">The unique identifier of business claim.</param>
        /// <param name="encounterId">The unique identifier of encounter.</param>
        /// <returns>A response object</returns>
        GenericResponse<string> Get837AnsiFromClaim(int claimId, int encounterId);

        /// <summary>
        /// Default statement filter settings for one practice.
        /// </summary>
        GenericResponse<Norvavo.Superbill.BrokerServer.Definition.DTO.PatientStatementsService.StatementsFilterSettings>
        GetPracticeStatementsDefaultFilters(int practiceId);
    }
}
