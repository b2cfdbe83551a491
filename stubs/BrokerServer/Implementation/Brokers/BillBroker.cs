// Stands in for the broker server's BillBroker (serves IBillBroker from the in-memory Store).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class BillBroker : BrokerBase, IBillBroker
    {
        public UpdateServiceResponse PrepareBillPrintingBatch( int practiceID, int patientID, int payerScenarioID, int insuranceCompanyID, DateTime? startDate, DateTime? endDate, bool includeSettledClaims ) => throw NotYet();
        public UpdateServiceResponse PrepareBillPrintingBatch(int practiceID, List<int> claimIDs) => throw NotYet();
        public UpdateServiceResponse ConfirmBillPrintingBatch(int batchID) => throw NotYet();
        public UpdateServiceResponse ConfirmBillPrintingBatch( int batchID, List<int> documentIDs, int totalForms, int totalFormsPrinted, DateTime startPrintDate, DateTime endPrintDate) => throw NotYet();
        public UpdateServiceResponse DenyBillPrintingBatch(int batchID) => throw NotYet();
        public GenericResponse<DataTable> PrepareAndSubmitBillEDIBatch( int practiceID, int patientID, int payerScenarioID, int insuranceCompanyID, DateTime? startDate, DateTime? endDate, out int batchID ) => throw NotYet();
        public UpdateServiceResponse ConfirmAndAuditEDIBatchBizclaimsQueueing(int batchID, int practiceID, DataTable removeBillClaim) => throw NotYet();
        public QueryServiceResponse GetEDIBillXML(int billID) => throw Uncalled();
        public QueryServiceResponse GetStatementFormat(int formatID) => throw Uncalled();
        public QueryServiceResponse GetStatementFormats(int practiceID, bool forElectronic) => throw NotYet();
        public QueryServiceResponse PrepareStatementBatch(int practiceID, int formatID, int days, decimal minBalance, int maxStatements) => throw NotYet();
        public QueryServiceResponse PrepareStatementBatch(int practiceID, int formatID, int days, decimal minBalance, int maxStatements, int billingSequenceId) => throw NotYet();
        public QueryServiceResponse PrepareStatementBatch(int practiceID, int days, decimal minBalance, int maxStatements, bool email, bool paper, bool text) => throw NotYet();
        public QueryServiceResponse GetStatementBatchSummary(int batchID, int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateStatementDetail(DataSet data) => throw NotYet();
        public QueryServiceResponse GetStatementBatchPrintData(int batchID, int formatID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetStatementBatchPrintData(int batchID, int formatID) => throw NotYet();
        public UpdateServiceResponse SubmitStatementBatch(int practiceID, int batchID, int formatID, DateTime? dateToDrop, XmlDocument dropToPrint) => throw NotYet();
        public UpdateServiceResponse ConfirmStatementBatch(int batchID) => throw Uncalled();
        public QueryServiceResponse GetPatientStatementBillsAndClaims(int batchID) => throw NotYet();
        public UpdateServiceResponse CreatePatientStatementTransaction(int batchID, int claimID, int billID, string statementType) => throw NotYet();
        public UpdateServiceResponse ConfirmBillBatch(int batchID) => throw NotYet();
        public UpdateServiceResponse ConfirmBillBatchLocallyPrinted(int batchId, int practiceID) => throw NotYet();
        public UpdateServiceResponse BulkReviewClearinghouseResponses(IList<int> responseIDs) => throw NotYet();
        public UpdateServiceResponse ReviewClearinghouseResponse(int responseID) => throw NotYet();
        public UpdateServiceResponse PayClearinghouseResponse(int responseID, int paymentID) => throw Uncalled();
        public QueryServiceResponse GetClearinghouseResponseSummary(int practiceID, ClearinghouseResponseReviewedStatus status, ParameterizedSearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetClearinghouseResponseDetail(int responseID) => throw NotYet();
        public QueryServiceResponse GetClearinghouseResponse835Text(int responseID) => throw NotYet();
        public QueryServiceResponse GetReadyClaimsList() => throw Uncalled();
        public void SetClaimState(string state, int billId) => throw Uncalled();
        public QueryServiceResponse GetPrintingFormDetails(IList selections) => throw NotYet();
        public QueryServiceResponse GetDistinctPrintingFormsByBatch(int documentBatchID) => throw NotYet();
        public QueryServiceResponse GetDistinctPrintingForms() => throw NotYet();
        public QueryServiceResponse GetDocumentsByBatch(int documentBatchID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetDocumentData(int documentID) => throw NotYet();
        public QueryServiceResponse GetDocumentReprintData(int documentID) => throw NotYet();
        public QueryServiceResponse GetDocumentPrintingDetails(int documentBatchID, List<int> failedDocuments) => throw NotYet();
        public QueryServiceResponse GetStatementConfigData() => throw NotYet();
        public QueryServiceResponse GetBillingSequences(int practiceID) => throw NotYet();
        public UpdateServiceResponse MoveERAToPractice(int documentID, int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateCommentsForClearinghouseResponse(int responseID, string comments) => throw NotYet();
        public UpdateServiceResponse CopyERAToPractice(int documentID, int practiceID) => throw NotYet();
        public GenericResponse<bool> ClearinghouseResponseExists(int documentID, int practiceID) => throw NotYet();
        public GenericResponse DropToPaper(int previousBillBatchID, string snapshot) => throw Uncalled();
        public GenericResponse<bool> GetPortalPaymentsOn(int practiceId) => throw NotYet();
        public GenericResponse<string> Get837Ansi(int billId, bool fromCurrent) => throw NotYet();
        public GenericResponse<string> Get837AnsiFromClaim(int claimId, int encounterId) => throw NotYet();
        public GenericResponse<Norvavo.Superbill.BrokerServer.Definition.DTO.PatientStatementsService.StatementsFilterSettings> GetPracticeStatementsDefaultFilters(int practiceId) => throw NotYet();
    }
}
