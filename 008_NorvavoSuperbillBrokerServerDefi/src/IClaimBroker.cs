#region Using

using System;
using System.Collections.Generic;
using System.Data;
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Contract for claim lists, claim details, claim transactions and claim rejection lookups.
    /// </summary>
    public interface IClaimBroker
    {
        /// <summary>
        /// The status filter, search criteria, sort column and sort order are passed as separate
        /// strings and objects.
        /// </summary>
        QueryServiceResponse GetClaimSummary(int practiceID, string claimStatusQueryFilter, SearchCriteria sc, string sortColumn, string sortOrder);

        /// <summary>
        /// Marks aged claims (with no active issues) for rebill
        /// </summary>
        /// <param name="practiceId">The ID of the practice</param>
        /// <param name="maxAgedDays">How long the claims must be open before being marked for rebill</param>
        /// <returns>Response object containing the number of docs that have been marked for rebill</returns>
        UpdateServiceResponse RebillAgedClaimsForPractice(int practiceId, int maxAgedDays);

        QueryServiceResponse GetClaimDetail(int claimID);

        /// <summary>
        /// Overload that also takes the practice ID.
        /// </summary>
        QueryServiceResponse GetClaimDetail(int claimID, int practiceID);

        /// <summary>
        /// reassignClaim is passed together with the update data.
        /// </summary>
        UpdateServiceResponse UpdateClaimDetail(DataSet data, bool reassignClaim);

        /// <summary>
        /// Applies the given claim transactions to the listed claims.
        /// </summary>
        QueryServiceResponse ProcessClaimTransactions(List<int> claimIDs, ClaimTransaction[] ct);

        UpdateServiceResponse DeleteTransaction(int transactionID); // Mark a transaction as deleted

        QueryServiceResponse GetPatientStatementDetail(int billID);

        // Claim printing methods
        QueryServiceResponse GetClaimPrintCount(int practiceID);

        QueryServiceResponse GetSubmitEclaimsCount(int practiceID); // Count the claims waiting to be batched

        QueryServiceResponse GetClaimsAssignmentOptions(List<int> claimIDs); // Get data for Claim Assignment from Encounter screen

        GenericResponse<List<ClaimProcedure>> GetClaimsProceduresForEncounter(int encounterId);

        /// <summary>
        /// practiceId defaults to null. A call with only three arguments binds to the overload
        /// below instead, because it needs no optional parameter.
        /// </summary>
        GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance(
            DateTime? startDate, DateTime? endDate, int? insuranceCompanyId, int? practiceId = null);

        GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance(
            DateTime? startDate, DateTime? endDate, int? insuranceCompanyId);

        QueryServiceResponse GetClaimTransactions(int claimID);

        /// <summary>
        /// Looks up rejection messages in the given text, according to the source the text came
        /// from.
        /// </summary>
        GenericResponse<IEnumerable<ClaimRejectionResult>> GetClaimRejectionMessages(string text, ClaimRejectionSource claimRejectionSource);
        /// <summary>
        /// Get all the ClaimRejectionCodeSupportURL objects supported by the SB
        /// </summary>
        /// <returns>A list of all ClaimRejectionCodeSupportURL instances</returns>
        GenericResponse<List<ClaimRejectionCodeSupportURL>> GetAllClaimRejectionCodeSupportURLs();
    }
}
