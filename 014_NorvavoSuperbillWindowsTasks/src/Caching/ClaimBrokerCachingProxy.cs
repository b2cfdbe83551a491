/*
 * Stands between callers and the real claim broker. Every call fetches the current broker from
 * BrokerFactory and passes its arguments through unchanged. Only
 * GetAllClaimRejectionCodeSupportURLs keeps a successful answer in a field, which ClearCache
 * empties. Initialize must run after BrokerFactory.SetInstance, because the registration goes to
 * the current factory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.Windows.Tasks.Caching
{
    /// <summary>
    /// Implements IClaimBroker by handing each call to the broker from BrokerFactory. Only the
    /// list of claim rejection code support pages, which does not change while the program runs,
    /// is kept after its first call.
    /// </summary>
    public class ClaimBrokerCachingProxy : IClaimBroker, ICacheProxy
    {
        /// <summary>
        /// Registers this type with BrokerFactory as the cache type for IClaimBroker; it runs
        /// before the factory is first asked for that broker.
        /// </summary>
        public static void Initialize()
        {
            // Also drops any proxy already built for IClaimBroker, so the factory builds a fresh
            // one, with an empty cache, on the next request.
            BrokerFactory.SetBrokerCache(typeof(IClaimBroker), typeof(ClaimBrokerCachingProxy));
        }

        /// <summary>
        /// Null until the first successful call, and null again after ClearCache.
        /// </summary>
        private GenericResponse<List<ClaimRejectionCodeSupportURL>> _claimRejectionCodeSupportUrls;

        private IClaimBroker GetBroker()
        {
            // Looked up on every call, so a factory switched by SetInstance is used at once.
            return BrokerFactory.GetClaimBroker();
        }

        public void ClearCache()
        {
            _claimRejectionCodeSupportUrls = null;
        }

        public void ClearCache(string methodName)
        {
            // Only this exact, case-sensitive method name clears anything; other names leave the
            // cache as it is.
            if (methodName == "GetAllClaimRejectionCodeSupportURLs")
            {
                _claimRejectionCodeSupportUrls = null;
            }
        }

        public GenericResponse<List<ClaimRejectionCodeSupportURL>> GetAllClaimRejectionCodeSupportURLs()
        {
            // A failed answer is not kept, so the next call asks again.
            GenericResponse<List<ClaimRejectionCodeSupportURL>> response = _claimRejectionCodeSupportUrls;
            // The field is read once into a local, so a ClearCache on another thread between the
            // check and the return cannot make this call return null.
            if (response == null)
            {
                response = GetBroker().GetAllClaimRejectionCodeSupportURLs();
                // A null response is passed back too but is never stored.
                if (response != null && response.Success)
                {
                    _claimRejectionCodeSupportUrls = response;
                }
            }
            return response;
        }

        /// <summary>
        /// Every method from here on passes straight through with no caching.
        /// </summary>
        public QueryServiceResponse GetClaimSummary(int practiceID, string claimStatusQueryFilter, SearchCriteria sc, string sortColumn, string sortOrder)
        {
            return GetBroker().GetClaimSummary(practiceID, claimStatusQueryFilter, sc, sortColumn, sortOrder);
        }

        public UpdateServiceResponse RebillAgedClaimsForPractice(int practiceId, int maxAgedDays)
        {
            return GetBroker().RebillAgedClaimsForPractice(practiceId, maxAgedDays);
        }

        public QueryServiceResponse GetClaimDetail(int claimID)
        {
            return GetBroker().GetClaimDetail(claimID);
        }

        public QueryServiceResponse GetClaimDetail(int claimID, int practiceID)
        {
            return GetBroker().GetClaimDetail(claimID, practiceID);
        }

        public UpdateServiceResponse UpdateClaimDetail(DataSet data, bool reassignClaim)
        {
            return GetBroker().UpdateClaimDetail(data, reassignClaim);
        }

        public QueryServiceResponse ProcessClaimTransactions(List<int> claimIDs, ClaimTransaction[] ct)
        {
            return GetBroker().ProcessClaimTransactions(claimIDs, ct);
        }

        public UpdateServiceResponse DeleteTransaction(int transactionID)
        {
            return GetBroker().DeleteTransaction(transactionID);
        }

        public QueryServiceResponse GetPatientStatementDetail(int billID)
        {
            return GetBroker().GetPatientStatementDetail(billID);
        }

        public QueryServiceResponse GetClaimPrintCount(int practiceID)
        {
            return GetBroker().GetClaimPrintCount(practiceID);
        }

        public QueryServiceResponse GetSubmitEclaimsCount(int practiceID)
        {
            return GetBroker().GetSubmitEclaimsCount(practiceID);
        }

        public QueryServiceResponse GetClaimsAssignmentOptions(List<int> claimIDs)
        {
            return GetBroker().GetClaimsAssignmentOptions(claimIDs);
        }

        public GenericResponse<List<ClaimProcedure>> GetClaimsProceduresForEncounter(int encounterId)
        {
            return GetBroker().GetClaimsProceduresForEncounter(encounterId);
        }

        /// <summary>
        /// A call with three arguments, GetClaimsInDateRangeForInsurance(a, b, c), binds to the
        /// three-parameter overload below. C# prefers a candidate that needs no default for an
        /// optional parameter, so this one runs only when practiceId is passed.
        /// </summary>
        public GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance(DateTime? startDate, DateTime? endDate, int? insuranceCompanyId, int? practiceId = null)
        {
            return GetBroker().GetClaimsInDateRangeForInsurance(startDate, endDate, insuranceCompanyId, practiceId);
        }

        public GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance(DateTime? startDate, DateTime? endDate, int? insuranceCompanyId)
        {
            return GetBroker().GetClaimsInDateRangeForInsurance(startDate, endDate, insuranceCompanyId);
        }

        public QueryServiceResponse GetClaimTransactions(int claimID)
        {
            return GetBroker().GetClaimTransactions(claimID);
        }

        /// <summary>
        /// The rejection message lookup also goes to the broker on every call, whatever text is
        /// passed.
        /// </summary>
        public GenericResponse<IEnumerable<ClaimRejectionResult>> GetClaimRejectionMessages(string text, ClaimRejectionSource claimRejectionSource)
        {
            return GetBroker().GetClaimRejectionMessages(text, claimRejectionSource);
        }
    }
}
