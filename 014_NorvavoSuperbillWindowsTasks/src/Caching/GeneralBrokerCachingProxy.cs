namespace Norvavo.Superbill.Windows.Tasks.Caching
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;

    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.BrokerServer.Definition.DTO;

    /// <summary>
    /// Caching proxy for GeneralBroker
    /// </summary>
    public class GeneralBrokerCachingProxy : IGeneralBroker, ICacheProxy
    {
        /// <summary>
        /// Key for ClearCache(string); it must equal the method name exactly, because both cache
        /// stores are keyed by the calling method's name.
        /// </summary>
        public const string GetPatientReferralSourcesMethod = "GetPatientReferralSources";
        /// <summary>
        /// Registers this proxy with BrokerFactory as the cache for IGeneralBroker, so it must run
        /// before callers ask the factory for a cached general broker.
        /// </summary>
        public static void Initialize()
        {
            BrokerFactory.SetBrokerCache(typeof(IGeneralBroker), typeof(GeneralBrokerCachingProxy));
        }

        /// <summary>
        /// Results of parameterless lookups, keyed by method name. A stored null counts as cached
        /// and is returned until that entry is cleared.
        /// </summary>
        private Hashtable _cache = new Hashtable();
        /// <summary>
        /// Results of parameterized lookups: method name maps to a dictionary whose keys are the
        /// argument arrays themselves, searched by the element-wise scan in
        /// GetDataForParametrizedMethod.
        /// </summary>
        private Dictionary<string, Dictionary<object[], QueryServiceResponse>> _objectArrayCache =
            new Dictionary<string, Dictionary<object[], QueryServiceResponse>>();

        public GeneralBrokerCachingProxy()
        {

        }

        /// <summary>
        /// Asks the factory for a broker on every server call, and the proxy keeps no reference to
        /// it.
        /// </summary>
        private IGeneralBroker GetBroker()
        {
            return BrokerFactory.GetGeneralBroker();
        }

        #region Cache Management Methods

        /// <summary>
        /// Drops every cached result, so the next call to any cached method goes back to the
        /// server.
        /// </summary>
        public void ClearCache()
        {
            _cache.Clear();
            _objectArrayCache.Clear();
        }

        /// <summary>
        /// Removes one method's entries from both stores, covering every argument set of a
        /// parameterized method. Unknown names are ignored.
        /// </summary>
        public void ClearCache(string methodName)
        {
            if (_cache.ContainsKey(methodName))
            {
                _cache.Remove(methodName);
            }
            if (_objectArrayCache.ContainsKey(methodName))
            {
                _objectArrayCache.Remove(methodName);
            }
        }

        #endregion

        #region Alphabetical Methods
        /// <summary>
        /// Each cached method passes its own MethodBase, and that name is used both to invoke
        /// IGeneralBroker and as the cache key. Renaming a method here without the same name on
        /// IGeneralBroker makes the reflected call fail.
        /// </summary>
        public QueryServiceResponse GetProviderTypeCodeSummary()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetEditionTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetSupportTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Cached per practiceID, so each practice is fetched once until ClearCache.
        /// </summary>
        public QueryServiceResponse GetPracticeDetail(int practiceID)
        {
            return this.GetDataForParametrizedMethod(MethodBase.GetCurrentMethod(), practiceID);
        }
        public QueryServiceResponse GetRefundStatusCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetHCFASameAsInsuredFormats()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }
        public QueryServiceResponse GetInsurancePrograms()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }
        public QueryServiceResponse GetRelationshipCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPaymentMethodCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPracticeResourceTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPlacesOfService()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetProviderSpecialties()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetGroupNumberTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetGenderCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPatientCaseDateTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPatientConditionTypeCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetServiceTypeCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetStateCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPayerScenarios()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPatientReferralSource()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Cached per practiceID. Clear with GetPatientReferralSourcesMethod after referral sources
        /// change.
        /// </summary>
        public QueryServiceResponse GetPatientReferralSources(int practiceID)
        {
            return this.GetDataForParametrizedMethod(MethodBase.GetCurrentMethod(), practiceID);
        }

        public QueryServiceResponse GetMaritalStatusCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetAdjustments()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetProviderNumberTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPayerTypeCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetTypesOfService()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetClaimStatusMenuItems()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetEClaimsEnrollmentStatuses()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetAdjustmentReasons()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetAdjustmentGroups()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a list of possible change status reasons.
        /// </summary>
        /// <returns>A query service response.</returns>
        public QueryServiceResponse GetChangeStatusReasons()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a list of possible country codes.
        /// </summary>
        /// <returns>A query service response.</returns>
        public QueryServiceResponse GetCountryCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a list of possible payment method type codes.
        /// </summary>
        /// <returns>A query service response.</returns>
        public QueryServiceResponse GetPaymentMethodTypeCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetProcedureModifiers()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetHCFADiagnosisReferenceFormats()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetActivityTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetEmploymentStatuses()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a list of encounter form types.
        /// </summary>
        /// <returns>A query service response.</returns>
        public QueryServiceResponse GetEncounterFormTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetDMSRecordTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetDocumentLabelTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetElectronicDocumentTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetDocumentStatusTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPageStatusTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPaymentTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetBusinessRuleProcessingTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetEDINoteReferenceTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetEDIServiceNoteReferenceTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetEPSDTCodes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns the patient history setup information.
        ///   The data set returned will contain a single
        ///   table:
        ///   
        ///   CombindedRecordTypeList -parent table
        ///   CombinedRecordTypeListID -int
        ///   PracticeID -int
        ///   PatientHistoryItemName -string
        ///   CategoryRecordTypeID -int
        ///   CheckListID -int
        ///   CheckListName -string
        ///   CheckListPages -int
        ///   CheckListFontSize -double
        ///   CheckListDeltaWidth -float
        /// </summary>
        /// <returns>A query service response.</returns>
        public QueryServiceResponse GetPatientHistorySetup()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPayerScenarioTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a summary of collection categories.
        /// </summary>
        /// <param name="sc">The search criteria.</param>
        /// <returns>A DataSet.</returns>
        public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetCollectionCategorySummary(Norvavo.Superbill.BrokerServer.Definition.SearchCriteria sc)
        {
            // Search results depend on the criteria and may change, so this always goes to the
            // server.
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodBase.GetCurrentMethod(), sc);
        }

        /// <summary>
        /// Deletes a collection category.  
        /// </summary>
        /// <param name="collectionCategoryID">The ID of the collection category to be deleted.</param>
        /// <returns></returns>
        public Norvavo.Superbill.BrokerServer.Definition.UpdateServiceResponse DeleteCollectionCategory(int collectionCategoryID)
        {
            // Changes data on the server, so it is never cached and cached lists stay as they
            // were.
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodBase.GetCurrentMethod(), collectionCategoryID);
        }

        /// <summary>
        /// Returns the detailed information about a collection category.
        /// </summary>
        /// <param name="collectionCategoryID">The collection category identifier of the CollectionCategory to retrieve.</param>
        /// <returns>
        /// A DataSet containing the requested CollectionCategory.
        /// </returns>
        public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetCollectionCategoryDetail(int collectionCategoryID)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodBase.GetCurrentMethod(), collectionCategoryID);
        }

        /// <summary>
        /// Updates collection category information.
        /// </summary>
        /// <param name="dataSet">Collection category information to update.</param>
        /// <returns>The result of operation (successful/unsuccessful).</returns>
        /// <remarks>If the collection category was passed to the 
        /// <see cref="GetCollectionCategoryDetail" /> method, 
        /// do not change the original values in the primary key fields 
        /// (CollectionCategoryID) in the DataSet.</remarks>
        public Norvavo.Superbill.BrokerServer.Definition.UpdateServiceResponse UpdateCollectionCategoryDetail(DataSet dataSet)
        {
            return GetUncachedDataForMethod<UpdateServiceResponse>(MethodBase.GetCurrentMethod(), dataSet);
        }

        /// <summary>
        /// Creates empty collection category and returns it in QueryServiceResponse.
        /// </summary>
        /// <returns>
        /// A DataSet to create the new CollectionCategory in
        /// </returns>
        public Norvavo.Superbill.BrokerServer.Definition.CreateServiceResponse CreateCollectionCategoryDetail()
        {
            return GetUncachedDataForMethod<CreateServiceResponse>(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a list of collection categories.
        /// </summary>
        /// <returns>
        /// A DataSet containing a list of CollectionCategories.
        /// </returns>
        public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetCollectionCategoryList()
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns the business rule set with the specified name.
        /// </summary>
        /// <param name="setName">Name of the set.</param>
        /// <returns></returns>
        public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetClientBusinessRuleSet(string setName)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodBase.GetCurrentMethod(), setName);
        }

        /// <summary>
        /// Returns the business rules for the specified query definition.
        /// </summary>
        /// <param name="queryDefinition">Query definition.</param>
        /// <returns></returns>
        public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetClientBusinessRules(string queryDefinition)
        {
            return GetUncachedDataForMethod<QueryServiceResponse>(MethodBase.GetCurrentMethod(), queryDefinition);
        }


        /// <summary>
        /// Returns all the possible insurance program types for the specified insurance program.
        /// </summary>
        /// <param name="insuranceProgramCode">The insurance program type.</param>
        /// <returns></returns>
        public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetInsuranceProgramTypes(string insuranceProgramCode)
        {
            // Cached per insurance program code string, compared by value.
            return GetDataForParametrizedMethod(MethodBase.GetCurrentMethod(), insuranceProgramCode);
        }
        #endregion

        /// <summary>
        /// Cached per (practiceID, categoryRecordTypeID) pair. Both values must match by type and
        /// value to reuse a result.
        /// </summary>
        public QueryServiceResponse GetCategoriesByRecordTypeID(int practiceID, int categoryRecordTypeID)
        {
            return this.GetDataForParametrizedMethod(MethodBase.GetCurrentMethod(), practiceID, categoryRecordTypeID);
        }

        public QueryServiceResponse GetCategoryRecordTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetPracticeAddressTypes()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a list of practice phone number types.
        /// </summary>
        /// <param name="practiceID">The practice identifier.</param>
        /// <returns>A QueryServiceResponse object with dataset code response.</returns>
        public QueryServiceResponse GetPracticePhoneNumberTypes(int practiceID)
        {
            // Takes a parameter but is deliberately sent to the server on every call instead of
            // being cached per practice.
            return this.GetUncachedDataForMethod<QueryServiceResponse>(MethodBase.GetCurrentMethod(), practiceID);
        }

        public QueryServiceResponse GetClaimTransactionTypeErrors()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Returns a list of time zone lookup codes.
        /// </summary>
        /// <returns>A query service response.</returns>
        public QueryServiceResponse GetTimeZones()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// InvokeMember chooses between the two GetClientTimeZoneID overloads by the runtime types
        /// of the arguments passed.
        /// </summary>
        public GenericResponse<int> GetClientTimeZoneID(System.TimeZone timeZone)
        {
            return GetUncachedDataForMethod<GenericResponse<int>>(MethodBase.GetCurrentMethod(), timeZone);
        }

        /// <summary>
        /// Gets the client's lookup ID for time zone with the offset information passed.
        /// </summary>
        /// <param name="standardOffsetHours">The standard offset hours.</param>
        /// <param name="standardOffsetMinutes">The standard offset minutes.</param>
        /// <param name="daylightOffsetHours">The daylight offset hours.</param>
        /// <param name="daylightOffsetMinutes">The daylight offset minutes.</param>
        /// <returns></returns>
        public GenericResponse<int> GetClientTimeZoneID(int standardOffsetHours, int standardOffsetMinutes, int daylightOffsetHours, int daylightOffsetMinutes)
        {
            return GetUncachedDataForMethod<GenericResponse<int>>(MethodBase.GetCurrentMethod(), standardOffsetHours, standardOffsetMinutes, daylightOffsetHours, daylightOffsetMinutes);
        }        
        public Norvavo.Superbill.BrokerServer.Definition.GenericResponse<bool> GetCollectPatientPaymentEnabled()
        {
            return GetUncachedDataForMethod<GenericResponse<bool>>(MethodBase.GetCurrentMethod());
        }

        public Norvavo.Superbill.BrokerServer.Definition.GenericResponse<List<BatchPrintingForm>> GetPrintingFormsForBatchPrint()
        {
            return GetUncachedDataForMethod<GenericResponse<List<BatchPrintingForm>>>(MethodBase.GetCurrentMethod());
        }

        public Norvavo.Superbill.BrokerServer.Definition.GenericResponse<List<BillingPrintingForm>> GetProfessionalBillingForms()
        {
            return GetUncachedDataForMethod<GenericResponse<List<Norvavo.Superbill.BrokerServer.Definition.DTO.BillingPrintingForm>>>(MethodBase.GetCurrentMethod());
        }

        public QueryServiceResponse GetBillingForms()
        {
            return this.GetDataForVoidMethod(MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Method to invoke on the broker class that cannot be cached.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private T GetUncachedDataForMethod<T>(MethodBase method, params object[] parameters)
        {
            // The broker member is found by name and argument types at run time, so the interface
            // must expose a method with this name and a matching signature. The cast throws if the
            // result is not a T.
            string memberName = method.Name;
            //invoke the method 
            return (T)typeof(IGeneralBroker).InvokeMember(memberName, BindingFlags.InvokeMethod, null, GetBroker(), parameters);
        }

        /// <summary>
        /// Returns the cached response for the same method name and equal arguments, otherwise
        /// calls the server and stores the result under this argument array.
        /// </summary>
        private QueryServiceResponse GetDataForParametrizedMethod(MethodBase method, params object[] parameters)
        {
            string memberName = method.Name;

            //check first if the method already exists in the cache
            if (!_objectArrayCache.ContainsKey(memberName))
            {
                //invoke the method first time
                QueryServiceResponse response = typeof(IGeneralBroker).InvokeMember(
                    memberName, BindingFlags.InvokeMethod, null, GetBroker(), parameters) as QueryServiceResponse;

                //create entry in cache
                _objectArrayCache[memberName] = new Dictionary<object[], QueryServiceResponse>();
                // The params array itself becomes the key, so later lookups cannot use dictionary
                // hashing and rely on the scan below.
                _objectArrayCache[memberName][parameters] = response;
                return response;                
            }            
            else
            {
                //method already exist within cache, check thru all keys associated with method
                //for matching parameters, send back result if match found
                foreach (object[] keys in _objectArrayCache[memberName].Keys)
                {
                    //if the number of parameters are the same, check the data for equality 
                    if (keys.Length == parameters.Length)
                    {
                        // Arguments match only when every position has the same runtime type and
                        // Equals is true. For example, int 5 and long 5 do not match, so a second
                        // server call is made. A null argument cannot be compared here.
                        bool match=true;
                        for (int i = 0; i < keys.Length; i++)
                        {
                            object o = keys[i];
                            object p = parameters[i];
                            if (o.GetType() != p.GetType() || !o.Equals(p))
                            {
                                match = false;
                                break;
                            }
                        }
                        //match found, return the data
                        if (match)
                        {
                            // The first stored key that matches wins.
                            return _objectArrayCache[memberName][keys];
                        }
                    }
                }
                //no match found,execute method once again and return same
                //response object. 
                QueryServiceResponse response = typeof(IGeneralBroker).InvokeMember(
                    memberName, BindingFlags.InvokeMethod, null, GetBroker(), parameters) as QueryServiceResponse;            

                // Stores a new entry alongside the existing ones, so one method can hold many
                // argument sets.
                _objectArrayCache[memberName][parameters] = response;
                return response;
            }            
        }

        /// <summary>
        /// Queries the cached response for the member name.  If the member name is not yet cached
        /// this method then queries the server and caches the response for future queries.
        /// </summary>
        /// <param name="method">The method in the IGeneralBroker for which the response is desired.</param>
        /// <returns></returns>
        private QueryServiceResponse GetDataForVoidMethod(MethodBase method)
        {
            // Fetches from the server only on the first call for this name. The result is then
            // returned as QueryServiceResponse, and any other type becomes null.
            string memberName = method.Name;

            if (!_cache.ContainsKey(memberName))
            {
                _cache[memberName] = typeof(IGeneralBroker).InvokeMember(
                    memberName, BindingFlags.InvokeMethod, null, GetBroker(), new object[] { });
            }
            return _cache[memberName] as QueryServiceResponse; 
        }
    }
}
