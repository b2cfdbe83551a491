/*
 * Caches the results of ISharedGeneralBroker queries for the life of a proxy instance, and
 * forwards each call by reflection to the broker that BrokerFactory returns. Each public method
 * passes its own MethodBase to a helper, and the helper invokes the interface member of the same
 * name, so a proxy method's name must match the broker method it stands for. Parameterless queries
 * are stored in _cache by method name. Queries with arguments go to _objectArrayCache, keyed first
 * by method name and then by argument array. The token calls and the string overload of
 * GetCodeCorrectResult skip caching. ClearCache drops all entries or one method's entries, so the
 * next call reaches the broker again.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Norvavo.Superbill.Windows.Tasks.Caching
{
    public class SharedGeneralBrokerCachingProxy : ISharedGeneralBroker, ICacheProxy
    {
        /// <summary>
        /// Registers this proxy type with BrokerFactory against the ISharedGeneralBroker interface.
        /// </summary>
        public static void Initialize()
        {
            BrokerFactory.SetBrokerCache(typeof(ISharedGeneralBroker), typeof(SharedGeneralBrokerCachingProxy));
        }

        /// <summary>
        /// Maps a method name to the response of a parameterless query. A Hashtable keeps null
        /// values, so a null response is cached too and is not fetched again until cleared.
        /// </summary>
        private Hashtable _cache = new Hashtable();

        private Dictionary<int, QueryServiceResponse> _practiceDetailCache = new Dictionary<int, QueryServiceResponse>();
        /// <summary>
        /// Maps a method name to a dictionary from argument array to response. The inner keys are
        /// the array instances passed in, so lookups scan them and compare elements instead of
        /// hashing.
        /// </summary>
        private Dictionary<string, Dictionary<object[], QueryServiceResponse>> _objectArrayCache = new Dictionary<string, Dictionary<object[], QueryServiceResponse>>();

        /// <summary>
        /// Fetched from BrokerFactory again on every forwarded call rather than kept in a field.
        /// </summary>
        private ISharedGeneralBroker GetBroker()
        {
            return BrokerFactory.GetSharedGeneralBroker();
        }

        public void ClearCache()
        {
            this._cache.Clear();
            this._practiceDetailCache.Clear();
            _objectArrayCache.Clear();
        }

        /// <summary>
        /// Removes one method's entries from both name-keyed caches, and unknown names are ignored.
        /// The name must be the exact member name; for example, "GetZipCodeInfo" drops every cached
        /// zip lookup at once.
        /// </summary>
        public void ClearCache(string methodName)
        {
            if (this._cache.ContainsKey(methodName))
            {
                this._cache.Remove(methodName);
            }

            if(_objectArrayCache.ContainsKey(methodName))
            {
                _objectArrayCache.Remove(methodName);
            }
        }

        #region Interface Implementations

        public QueryServiceResponse GetCountryCodes()
        {
            // GetCurrentMethod yields this method's own name, which is the broker member that gets
            // invoked, so renaming this method changes what is called.
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetRemittanceRemarks()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetGroupNumberTypes()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetHCFADiagnosisReferenceFormats()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetHCFASameAsInsuredFormats()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetProviderNumberTypes()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetStateCodes()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetTypesOfService()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetInsurancePrograms()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetZipCodeInfo(string zipCode)
        {
            return GetDataForParametrizedMethod(MethodInfo.GetCurrentMethod(), zipCode);
        }

        public QueryServiceResponse GetZipByCityState(string city, string state)
        {
            return GetDataForParametrizedMethod(MethodInfo.GetCurrentMethod(), city, state);
        }

        public QueryServiceResponse GetCodeCorrectResult(string inputXml)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod(), inputXml);
        }

        public QueryServiceResponse GetCodeCorrectInputDefinition()
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodInfo.GetCurrentMethod());
        }

        /// <summary>
        /// Cached like the other parameterless queries, so later calls return the first result
        /// until ClearCache.
        /// </summary>
        public QueryServiceResponse GetCurrentUser()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetDashboardTypes()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetTaskMessages()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetSoftwareFeatureUsages()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetSoftwareFeatures()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetSupportType()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetSupportCaseTypes()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetPaymentType()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        /// <summary>
        /// Delegates to the bool overload, so both overloads share the "GetClearinghouses" entry,
        /// stored under the argument array [false].
        /// </summary>
        public QueryServiceResponse GetClearinghouses()
        {
            return GetClearinghouses(false);
        }
        public QueryServiceResponse GetClearinghouses(bool WorkersCompFeatureEnabled = false)
        {
            // The bool is boxed into the argument array, so true and false get separate cache
            // entries.
            return GetDataForParametrizedMethod(MethodInfo.GetCurrentMethod(), WorkersCompFeatureEnabled);
        }

        public QueryServiceResponse GetDeactivationTopics(string type)
        {
            return GetDataForParametrizedMethod(MethodInfo.GetCurrentMethod(), type);
        }

        public QueryServiceResponse GetHL7Partners()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetEDIVersions()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        #endregion //Interface Implementations

        /// <summary>
        /// Retrieves the data for the specified method without caching anything
        /// </summary>
        /// <typeparam name="T">Return value type of the query method</typeparam>
        /// <param name="method">Method reference used to extract method type and return type</param>
        /// <param name="parameters">Input parameters that the method received</param>
        /// <returns></returns>
        private T GetUncachedDataForMethod<T>(MethodBase method, params object[] parameters)
        {
            string methodName = method.Name;

            // The direct cast throws InvalidCastException if the broker returns another type,
            // unlike the as casts in the caching helpers, which yield null.
            return (T)typeof(ISharedGeneralBroker).InvokeMember(methodName,
                                        BindingFlags.InvokeMethod,
                                        null,
                                        GetBroker(),
                                        parameters);
        }
        
        /// <summary>
        /// For example, GetZipByCityState("a", "b") first invokes the broker and stores the new
        /// array ["a","b"]. A later call with equal values passes a new array, which the loop below
        /// matches element by element to return the stored response. A call with ("c", "b") finds
        /// no match, so it is fetched and added as another entry.
        /// </summary>
        private QueryServiceResponse GetDataForParametrizedMethod(MethodBase method, params object[] parameters)
        {
            //Get the name of the property using reflection so we guarantee that we share the same cache with GetData for specific methods
            string methodName = method.Name;

            //If we haven't stored the results in this session, go get them and store them
            if (!_objectArrayCache.ContainsKey(methodName))
            {
                // This is the first call for this name, so the inner dictionary is created and the
                // response is stored even when the as cast yields null.
                QueryServiceResponse response = typeof(ISharedGeneralBroker).InvokeMember(methodName,
                                                BindingFlags.InvokeMethod,
                                                null,
                                                GetBroker(),
                                                parameters) as QueryServiceResponse;
                _objectArrayCache[methodName] = new Dictionary<object[], QueryServiceResponse>();
                _objectArrayCache[methodName][parameters] = response;

                return response;
            }

            // A linear scan, so its cost grows with the number of distinct argument sets cached
            // for this method; arrays of a different length never match.
            foreach (object[] lookupInput in _objectArrayCache[methodName].Keys)
            {
                if (lookupInput.Length == parameters.Length)
                {
                    bool foundMismatch = false;

                    for (int parameter = 0; parameter < lookupInput.Length; parameter++)
                    {
                        object cacheLookup = lookupInput[parameter];
                        object methodArg = parameters[parameter];

                        // Arguments match only when both the type and the value are equal, so 1
                        // and 1L are treated as different. Two null arguments match each other.
                        if (!Equals(cacheLookup, methodArg) || (cacheLookup != null && cacheLookup.GetType() != methodArg.GetType()))
                        {
                            foundMismatch = true;
                            break;
                        }
                    }

                    if (!foundMismatch)
                    {
                        return _objectArrayCache[methodName][lookupInput];
                    }
                }
            }

            // No stored argument set matched, so the response is fetched and added, and each
            // distinct combination stays cached until ClearCache.
            QueryServiceResponse theResponse = typeof(ISharedGeneralBroker).InvokeMember(methodName,
                                                BindingFlags.InvokeMethod,
                                                null,
                                                GetBroker(),
                                                parameters) as QueryServiceResponse;
            _objectArrayCache[methodName][parameters] = theResponse;
            return theResponse;
        }

        /// <summary>
        /// For example, the first GetStateCodes call invokes the broker with no arguments and
        /// stores the result under "GetStateCodes". Later calls return that same object until
        /// ClearCache removes it.
        /// </summary>
        private QueryServiceResponse GetDataForVoidMethod(MethodBase method)
        {

            string methodName = method.Name;

            //If we haven't stored the results in this session, go get them and store them
            if (!this._cache.ContainsKey(methodName))
            {
                this._cache[methodName] = typeof(ISharedGeneralBroker).InvokeMember(methodName,
                                                        BindingFlags.InvokeMethod,
                                                        null,
                                                        GetBroker(),
                                                        new object[] { });
            }

            return this._cache[methodName] as QueryServiceResponse;
        }

        #region Medicare fee schedule

        public QueryServiceResponse GetMedicareFeeScheduleSelectorInfo()
        {
            return GetDataForVoidMethod(MethodInfo.GetCurrentMethod());
        }

        public QueryServiceResponse GetMedicareFeeSchedule(string filterXML)
        {
            return GetDataForParametrizedMethod(MethodInfo.GetCurrentMethod(), filterXML);
        }

        #endregion Medicare fee schedule

        #region Code check and JWT tokens

        /// <summary>
        /// This overload shares the "GetCodeCorrectResult" cache name with the uncached string
        /// overload, but only this DataSet overload stores results. A stored DataSet matches a new
        /// argument only when Equals and the runtime type agree.
        /// </summary>
        public QueryServiceResponse GetCodeCorrectResult(DataSet input)
        {
            return GetDataForParametrizedMethod(MethodInfo.GetCurrentMethod(), input);
        }

        /// <summary>
        /// Never cached, so each call reaches the broker. The returned object is turned into a
        /// string with ToString instead of being cast.
        /// </summary>
        public string CreateJWTToken(string username, long customerId, long practiceId, string ipAddress)
        {
            object[] parameters = new object[] { username, customerId, practiceId, ipAddress };
            MethodBase method = MethodInfo.GetCurrentMethod();

            var res = typeof(ISharedGeneralBroker).InvokeMember(
                method.Name,
                BindingFlags.InvokeMethod,
                null,
                GetBroker(),
                parameters);

            return res.ToString();
        }

        /// <summary>
        /// Forwarded uncached in the same way as CreateJWTToken, with only the username as
        /// argument.
        /// </summary>
        public string CreateJWTTokenCommunityPortal(string username)
        {
            object[] parameters = new object[] { username };
            MethodBase method = MethodInfo.GetCurrentMethod();

            var res = typeof(ISharedGeneralBroker).InvokeMember(
                method.Name,
                BindingFlags.InvokeMethod,
                null,
                GetBroker(),
                parameters);

            return res.ToString();
        }

        #endregion Code check and JWT tokens
    }
}
