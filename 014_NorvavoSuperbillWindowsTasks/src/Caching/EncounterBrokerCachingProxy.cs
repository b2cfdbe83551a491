/*
 * Wraps the encounter broker so that two lookups are answered from an in-memory dictionary with
 * per-entry expiry, while every other member forwards its call by name through reflection.
 * Initialize hands BrokerFactory the pairing of IEncounterBroker with this proxy type. Each
 * interface member passes MethodInfo.GetCurrentMethod() and its own arguments to one of two
 * private helpers. The helper uses only the method's name to invoke the same-named member on
 * whatever GetBroker returns at that moment. Cached entries live per proxy instance under
 * "MethodName:hash" keys, and the ICacheProxy members drop them all at once or by method name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.Windows.Tasks.Caching
{
    public class EncounterBrokerCachingProxy : IEncounterBroker, ICacheProxy
    {
        /// <summary>
        /// Passes BrokerFactory the interface type and this proxy's type; the proxy keeps no state
        /// of its own here, so the call does not depend on any instance existing.
        /// </summary>
        public static void Initialize()
        {
            BrokerFactory.SetBrokerCache(typeof(IEncounterBroker), typeof(EncounterBrokerCachingProxy));
        }

        /// <summary>
        /// Keys have the form "MethodName:parameterHash", and only QueryServiceResponse results are
        /// stored. Expired entries are never removed on their own; they stay until the next access
        /// to the same key overwrites them, or until ClearCache drops them.
        /// </summary>
        private Dictionary<string, CacheObject<QueryServiceResponse>> _cache = new Dictionary<string, CacheObject<QueryServiceResponse>>();

        public EncounterBrokerCachingProxy()
        {
        }

        /// <summary>
        /// The broker is looked up on every call rather than stored in a field, so each forwarded
        /// call goes to whatever the factory returns at that time.
        /// </summary>
        private IEncounterBroker GetBroker()
        {
            return BrokerFactory.GetEncounterBroker();
        }

        /// <summary>
        /// Drops every entry, so the next call to either cached lookup goes to the broker whatever
        /// its expiry was.
        /// </summary>
        public void ClearCache()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Removes every entry cached for methodName, whatever its parameter hash. A name with no
        /// entries is ignored rather than raising an error.
        /// </summary>
        public void ClearCache(string methodName)
        {
            // Matching keys are gathered first and removed in a second loop, because removing from
            // a Dictionary while enumerating its Keys throws InvalidOperationException.
            List<string> keys = new List<string>();
            foreach (string key in _cache.Keys)
            {
                // The trailing colon stops prefix matches between method names: clearing
                // "GetEncounter" would not remove "GetEncounterAuxData:12". The ordinal comparison
                // is case-sensitive, so methodName must match method.Name exactly.
                if (key.StartsWith(methodName + ":", StringComparison.Ordinal))
                {
                    keys.Add(key);
                }
            }
            foreach (string key in keys)
            {
                _cache.Remove(key);
            }
        }

        #region IEncounterBroker Members

        /// <summary>
        /// GetCurrentMethod returns this proxy method, but the helper reads only its Name. The
        /// broker member with that name is invoked with the arguments in the same order, so the two
        /// signatures must stay in step.
        /// </summary>
        public UpdateServiceResponse ApproveEncounter(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public CreateServiceResponse ConvertMobileEncounter(int mobileEncounterID)
        {
            return GetUncachedDataForMethod<CreateServiceResponse>(MethodInfo.GetCurrentMethod(), mobileEncounterID);
        }

        public CreateServiceResponse CreateEncounterDetail()
        {
            // With no arguments, params supplies an empty array, which matches only a
            // parameterless broker member of this name.
            return GetUncachedDataForMethod<CreateServiceResponse>(MethodInfo.GetCurrentMethod());
        }

        public CreateServiceResponse CreateEncounterDetailFromAppointment(int appointmentID, DateTime startDate, bool isRecurring)
        {
            return GetUncachedDataForMethod<CreateServiceResponse>(MethodInfo.GetCurrentMethod(), appointmentID, startDate, isRecurring);
        }

        public CreateServiceResponse CreateEncounterDetailFromPatient(int patientID)
        {
            return GetUncachedDataForMethod<CreateServiceResponse>(MethodInfo.GetCurrentMethod(), patientID);
        }

        public CreateServiceResponse CreateEncounterDetailFromPatientCase(int patientID, int patientCaseID)
        {
            return GetUncachedDataForMethod<CreateServiceResponse>(MethodInfo.GetCurrentMethod(), patientID, patientCaseID);
        }

        public CreateServiceResponse CreateProcedureMacro()
        {
            return GetUncachedDataForMethod<CreateServiceResponse>(MethodInfo.GetCurrentMethod());
        }

        public UpdateServiceResponse DeleteEncounter(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public UpdateServiceResponse DeleteMobileEncounter(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public UpdateServiceResponse DeleteProcedureMacro(int macroID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), macroID);
        }

        public QueryServiceResponse GetEncounterAuxData(int PracticeID)
        {
            // The practice ID string is the hash, so each practice gets its own entry. For
            // example, practice 12 is stored as "GetEncounterAuxData:12". The 30-minute expiry is
            // computed on every call but is stored only when the broker is called again, so cache
            // hits do not extend an entry's lifetime.
            return(GetCachedDataForMethod(MethodInfo.GetCurrentMethod(), PracticeID.ToString(), DateTime.Now.AddMinutes(30), PracticeID));
        }

        public QueryServiceResponse GetEncounterDetail(int encounterID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public QueryServiceResponse GetEncounterStatistics(int practiceID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), practiceID);
        }

        public QueryServiceResponse GetEncounterSummary(int practiceID, EncounterStatus status, SearchCriteria sc, string sortColumn, string sortOrder)
        {
            // Enum and SearchCriteria arguments are boxed into the params array and passed to the
            // broker as they are. Results are never stored, however often the same criteria are
            // used.
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), practiceID, status, sc, sortColumn, sortOrder);
        }

        public QueryServiceResponse GetEncounterValidationRelatedInfo(int practiceID, int patientID, int providerID, int serviceLocationID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), practiceID, patientID, providerID, serviceLocationID);
        }

        public QueryServiceResponse GetMobileEncounterDetail(int encounterID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public QueryServiceResponse GetEncounterGuidFromEncounterID(int encounterID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public QueryServiceResponse GetEncounterProcedureIDFromEncounterID(int encounterID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public QueryServiceResponse GetMobileEncounterStatistics(int practiceID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), practiceID);
        }

        public QueryServiceResponse GetMobileEncounterSummary(int practiceID, MobileEncounterStatus status, SearchCriteria sc)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), practiceID, status, sc);
        }

        public QueryServiceResponse GetPreviousDiagnoses(int PatientID, int PatientCaseID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), PatientID, PatientCaseID);
        }

        public QueryServiceResponse GetProcedureMacro(int ProcedureMacroID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), ProcedureMacroID);
        }

        public QueryServiceResponse GetEncounterProcedure(int EncounterID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), EncounterID);
        }

        public QueryServiceResponse GetProcedureMacroDetail(int ProcedureMacroID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), ProcedureMacroID);
        }

        public QueryServiceResponse GetProcedureMacrosSummary(int PracticeID, SearchCriteria sc)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), PracticeID, sc);
        }

        public UpdateServiceResponse MarkConvertedMobileEncounter(int mobileEncounterID, int convertedEncounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), mobileEncounterID, convertedEncounterID);
        }

        public UpdateServiceResponse RejectEncounter(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public UpdateServiceResponse UpdateEncounterToDraft(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public UpdateServiceResponse SubmitEncounter(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        public UpdateServiceResponse UnapproveEncounter(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }

        /// <summary>
        /// An IList&lt;int&gt; cannot convert to object[], so the compiler wraps it as the single
        /// element of the params array, and the broker receives one list argument.
        /// </summary>
        public UpdateServiceResponse SubmitEncounters(IList<int> encounterIDs)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterIDs);
        }

        public UpdateServiceResponse ApproveEncounters(IList<int> encounterIDs)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterIDs);
        }

        public UpdateServiceResponse UnapproveEncounters(IList<int> encounterIDs)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterIDs);
        }

        public UpdateServiceResponse RejectEncounters(IList<int> encounterIDs)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterIDs);
        }

        public UpdateServiceResponse UpdateEncountersToDraft(IList<int> encounterIDs)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterIDs);
        }

        public UpdateServiceResponse DeleteEncounters(IList<int> encounterIDs)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterIDs);
        }

        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate)
        {
            // All four UpdateEncounterDetail overloads forward the same name. The default
            // reflection binder picks the broker overload from the argument count and the runtime
            // types, and a null argument matches any reference-type parameter.
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data, reassignClaims, overrideDuplicate);
        }

        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data, reassignClaims, overrideDuplicate, status);
        }

        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status, string validationErrors)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data, reassignClaims, overrideDuplicate, status, validationErrors);
        }

        /// <summary>
        /// This overload also has four arguments, as at 243, but the third is an EncounterStatus
        /// rather than a bool. The binder can therefore tell the two apart even when
        /// validationErrors is null.
        /// </summary>
        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, EncounterStatus status, string validationErrors)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data, reassignClaims, status, validationErrors);
        }

        public GenericResponse<bool> TrackBypassingCodeCheckErrors(CodeCheckErrorDiagnosis codeCheckErrorDetails)
        {
            return GetUncachedDataForMethod<GenericResponse<bool>>(MethodInfo.GetCurrentMethod(), codeCheckErrorDetails);
        }

        public UpdateServiceResponse UpdateEncounterProcedure(DataSet data)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data);
        }

        public UpdateServiceResponse UpdateEncounterDiagnosisMapSource(DataTable data)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data);
        }

        public UpdateServiceResponse UpdateMobileEncounterDetail(DataSet data)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data);
        }

        public UpdateServiceResponse UpdateProcedureMacro(DataSet procedureMacro)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), procedureMacro);
        }

        public UpdateServiceResponse CheckDuplicateEncounter(int patientID, DateTime dateOfService)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), patientID, dateOfService);
        }

        public QueryServiceResponse GetEncounterOption(int practiceID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), practiceID);
        }

        public UpdateServiceResponse UpdateEncounterOption(DataSet data)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), data);
        }

        public QueryServiceResponse GetInstitutionalEncounterLookups()
        {
            // The method takes no arguments, so an empty hash gives the single key
            // "GetInstitutionalEncounterLookups:". That entry is refetched only once a day has
            // passed since it was stored, or after ClearCache.
            return GetCachedDataForMethod(
                    MethodInfo.GetCurrentMethod(),
                    "",
                    DateTime.Now.AddDays(1)
                );
        }

        public QueryServiceResponse GetClaimTypes()
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod());
        }

        public GenericResponse<List<ClaimTypeDto>> GetAllClaimTypes()
        {
            return GetUncachedDataForMethod<GenericResponse<List<ClaimTypeDto>>>(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetBillTypes()
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetRevenueCodes()
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetSubmitReasons()
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod());
        }

        public GenericResponse<List<EncounterLayoutType>> GetEncounterLayoutTypes()
        {
            return GetUncachedDataForMethod<GenericResponse<List<EncounterLayoutType>>>(MethodInfo.GetCurrentMethod());
        }

        /// <summary>
        /// The boxed Int32 returned by the broker is cast back to GenericResponse&lt;Int32&gt; in
        /// the generic helper, which needs the broker's return type to match exactly.
        /// </summary>
        public GenericResponse<Int32> CloneEncounter(int encounterId)
        {
            return GetUncachedDataForMethod<GenericResponse<Int32>>(MethodInfo.GetCurrentMethod(), encounterId);
        }

        public UpdateServiceResponse CloneEncounters(IList<int> encounterIds)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterIds);
        }

        public GenericResponse<int> TranslateEncounterGuidToPmId(Guid encounterGuid)
        {
            return GetUncachedDataForMethod<GenericResponse<int>>(MethodInfo.GetCurrentMethod(), encounterGuid);
        }

        public UpdateServiceResponse GetIsTafRequiredForEncounter(int encounterID)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodInfo.GetCurrentMethod(), encounterID);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The parameterHash comes from the caller and is not derived from parameters. A caller
        /// must therefore fold in every argument that changes the result, because two calls with
        /// the same hash share one entry even when their parameters differ.
        /// </summary>
        private QueryServiceResponse GetCachedDataForMethod(MethodBase method, string parameterHash, DateTime expiration,
            params object[] parameters)
        {
            string methodName = method.Name;
            string cacheKey = string.Format("{0}:{1}", methodName, parameterHash);
            bool needsToCache = false;

            // A key that is missing and a key whose entry has expired both lead to a broker call.
            // A present, unexpired entry is returned without touching the broker.
            if (_cache.ContainsKey(cacheKey))
            {
                CacheObject<QueryServiceResponse> obj = _cache[cacheKey];

                // The comparison is strictly later-than against local DateTime.Now, so an entry is
                // still a hit at the exact instant it expires.
                if (DateTime.Now > obj.Expiration)
                {
                    needsToCache = true;
                }
            }
            else
            {
                needsToCache = true;
            }

            if (needsToCache)
            {
                // Type.InvokeMember wraps any exception thrown by the broker method in a
                // TargetInvocationException. When it throws, the assignment below never runs, so
                // any older expired entry for the key is left in place.
                object response = typeof(IEncounterBroker).InvokeMember(methodName, BindingFlags.InvokeMethod, null, GetBroker(), parameters);
                // The "as" cast means a result that is not a QueryServiceResponse is stored as
                // null and returned as null until the new expiration passes. The indexer
                // assignment overwrites any older entry with the new data and expiration.
                _cache[cacheKey] = new CacheObject<QueryServiceResponse>(response as QueryServiceResponse, expiration);

            }

            // The value is read back through the dictionary, so a hit and a fresh fetch return
            // through the same path.
            return _cache[cacheKey].Data;
        }

        /// <summary>
        /// The method is found on IEncounterBroker by name alone, and the direct cast to T throws
        /// InvalidCastException if the broker returns an object of another type. A null result
        /// passes through as null for reference-type T.
        /// </summary>
        private T GetUncachedDataForMethod<T>(MethodBase method, params object[] parameters)
        {
            string methodName = method.Name;

            return (T)typeof(IEncounterBroker).InvokeMember(methodName, BindingFlags.InvokeMethod, null, GetBroker(), parameters);
        }


        #endregion
    }
}
