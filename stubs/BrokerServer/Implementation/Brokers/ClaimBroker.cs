// Stands in for the broker server's ClaimBroker (serves IClaimBroker from the in-memory Store).
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ClaimBroker : BrokerBase, IClaimBroker
    {
        public QueryServiceResponse GetClaimSummary(int practiceID, string claimStatusQueryFilter, SearchCriteria sc, string sortColumn, string sortOrder) => throw NotYet();
        public UpdateServiceResponse RebillAgedClaimsForPractice(int practiceId, int maxAgedDays) => throw NotYet();
        public QueryServiceResponse GetClaimDetail(int claimID) => throw NotYet();
        public QueryServiceResponse GetClaimDetail(int claimID, int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateClaimDetail(DataSet data, bool reassignClaim) => throw NotYet();
        public QueryServiceResponse ProcessClaimTransactions(List<int> claimIDs, ClaimTransaction[] ct) => throw NotYet();
        public UpdateServiceResponse DeleteTransaction(int transactionID) => throw NotYet();
        public QueryServiceResponse GetPatientStatementDetail(int billID) => throw NotYet();
        public QueryServiceResponse GetClaimPrintCount(int practiceID) => throw NotYet();
        public QueryServiceResponse GetSubmitEclaimsCount(int practiceID) => throw NotYet();
        public QueryServiceResponse GetClaimsAssignmentOptions(List<int> claimIDs) => throw NotYet();
        public GenericResponse<List<ClaimProcedure>> GetClaimsProceduresForEncounter(int encounterId) => throw NotYet();
        public GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance( DateTime? startDate, DateTime? endDate, int? insuranceCompanyId, int? practiceId = null) => throw NotYet();
        public GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance( DateTime? startDate, DateTime? endDate, int? insuranceCompanyId) => throw NotYet();
        public QueryServiceResponse GetClaimTransactions(int claimID) => throw NotYet();
        public GenericResponse<IEnumerable<ClaimRejectionResult>> GetClaimRejectionMessages(string text, ClaimRejectionSource claimRejectionSource) => throw NotYet();
        public GenericResponse<List<ClaimRejectionCodeSupportURL>> GetAllClaimRejectionCodeSupportURLs() => throw NotYet();
    }
}
