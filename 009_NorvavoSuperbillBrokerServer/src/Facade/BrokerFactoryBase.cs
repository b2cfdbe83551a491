/*
 * Keeps, per factory, a registry from broker interface types to caching proxy types, plus the
 * proxy objects built from them. SetBrokerCache and ClearBrokerProxyCache change the registry.
 * GetCacheObject, which concrete factories can call, builds a proxy lazily on first request and
 * then returns the same object until it is dropped. Subclasses must implement every abstract
 * Get*Broker.
 */
using System;
using System.Collections;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.BrokerServer.Facade
{
    /// <summary>
    /// Base of the broker factories. Also keeps the caching proxies registered through
    /// SetBrokerCache: one instance per broker interface, made on first use.
    /// </summary>
    public abstract class BrokerFactoryBase : IBrokerFactory
    {
        /// <summary>
        /// Maps a broker interface type to its proxy type; a null value means no proxy.
        /// </summary>
        private readonly Hashtable _cacheTypes = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Maps a broker interface type to the proxy already built; an absent key means the proxy
        /// is built on the next request.
        /// </summary>
        private readonly Hashtable _cacheObjects = Hashtable.Synchronized(new Hashtable());

        public void SetBrokerCache(Type brokerType, Type cacheType)
        {
            _cacheTypes[brokerType] = cacheType;
            // Removed so that a proxy of the old type is not returned after the type changes.
            _cacheObjects.Remove(brokerType);
        }

        public void ClearBrokerProxyCache(Type brokerType)
        {
            _cacheObjects.Remove(brokerType);
        }

        /// <summary>
        /// The caching proxy registered for the broker interface, or null if none is.
        /// </summary>
        protected object GetCacheObject(Type brokerType)
        {
            // Locking the SyncRoot makes the read, the null check, the creation and the store one
            // step. Two threads asking at once therefore get the same proxy rather than each
            // building one. The synchronized table's writes, such as the Remove calls above, take
            // the same lock.
            lock (_cacheObjects.SyncRoot)
            {
                object obj = _cacheObjects[brokerType];
                Type cacheType = (Type)_cacheTypes[brokerType];
                if (obj == null && cacheType != null)
                {
                    // The proxy type needs a public parameterless constructor; otherwise Activator
                    // throws and nothing is stored. Example: after
                    // SetBrokerCache(typeof(IClaimBroker), typeof(ClaimBrokerCachingProxy)), the
                    // first call builds one proxy. Every later call returns it until
                    // ClearBrokerProxyCache(typeof(IClaimBroker)).
                    obj = Activator.CreateInstance(cacheType);
                    _cacheObjects[brokerType] = obj;
                }
                // Null when the interface has no proxy type registered.
                return obj;
            }
        }

        public abstract IAccountManagementBroker GetAccountManagementBroker();

        public abstract IBroadcastSenderBroker GetBroadcastSenderBroker();

        public abstract IAppointmentBroker GetAppointmentBroker();

        public abstract IAuthenticationBroker GetAuthenticationBroker();

        public abstract IBatchBroker GetBatchBroker();

        public abstract IBillBroker GetBillBroker();

        public abstract IClaimBroker GetClaimBroker();

        public abstract ICustomerBroker GetCustomerBroker();

        public abstract IDiagnosisBroker GetDiagnosisBroker();

        public abstract IDMSBroker GetDMSBroker();

        public abstract ISharedFaxDMSBridgeBroker GetSharedFaxDMSBridgeBroker();

        public abstract IDoctorBroker GetDoctorBroker();

        public abstract IEncounterBroker GetEncounterBroker();

        public abstract IEnrollmentBroker GetEnrollmentBroker();

        public abstract IGeneralBroker GetGeneralBroker();

        public abstract IInsurancePlanBroker GetInsurancePlanBroker();

        public abstract IMedicalCodeBroker GetMedicalCodeBroker();

        public abstract IEmployerBroker GetEmployerBroker();

        public abstract IPatientBroker GetPatientBroker();

        public abstract IPaymentBroker GetPaymentBroker();

        public abstract ICapitatedAccountBroker GetCapitatedAccountBroker();

        public abstract IRefundBroker GetRefundBroker();

        public abstract IProcedureBroker GetProcedureBroker();

        public abstract IProductBroker GetProductBroker();

        public abstract IProviderNumberBroker GetProviderNumberBroker();

        public abstract IPracticeBroker GetPracticeBroker();

        public abstract IReportBroker GetReportBroker();

        public abstract IServiceLocationBroker GetServiceLocationBroker();

        public abstract IServiceRegistryBroker GetServiceRegistryBroker();

        public abstract IDashboardBroker GetDashboardBroker();

        public abstract ILookupBroker GetLookupBroker();

        public abstract IBusinessRuleEngineBroker GetBusinessRuleEngineBroker();

        public abstract ISharedGeneralBroker GetSharedGeneralBroker();

        public abstract ISharedProcedureBroker GetSharedProcedureBroker();

        public abstract ISharedProcedureModifierBroker GetSharedProcedureModifierBroker();

        public abstract ISharedDiagnosisBroker GetSharedDiagnosisBroker();

        public abstract ISharedInsurancePlanBroker GetSharedInsurancePlanBroker();

        public abstract IWorkersCompContactBroker GetWorkersCompContactBroker();

        public abstract INorvavoServicesBroker GetNorvavoServicesBroker();

        public abstract ITaskBroker GetTaskBroker();

        public abstract IAdvertisementBroker GetAdvertisementBroker();

        public abstract IAuditBroker GetAuditBroker();
    }
}
