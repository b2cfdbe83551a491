/*
 * Static entry point that forwards every broker request to one BrokerFactoryBase held in a static
 * field. SetInstance must run before any other member; until then _instance is null and each call
 * throws a NullReferenceException. Calling SetInstance again switches every later call to the new
 * factory. Caching proxies registered through SetBrokerCache stay with the factory that was
 * current when they were registered, because the registry tables live in each BrokerFactoryBase.
 * The overloads that take a factory skip the shared instance and ask the given one directly.
 */
using System;
using Norvavo.Superbill.BrokerServer.Facade;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// The process-wide broker factory; every Get*Broker call goes to the factory set by SetInstance.
    /// </summary>
    public static class BrokerFactory
    {
        /// <summary>
        /// The factory all parameterless members use; it stays null until SetInstance assigns it.
        /// </summary>
        private static BrokerFactoryBase _instance;

        /// <summary>
        /// Replaces the factory outright. A null argument is stored as is, and later calls then
        /// throw.
        /// </summary>
        public static void SetInstance(BrokerFactoryBase factory)
        {
            _instance = factory;
        }

        /// <summary>
        /// Registers cacheType as the caching proxy for the broker interface brokerType on the
        /// current factory. It also drops any proxy already made for that interface, so the next
        /// lookup builds a new one. Passing a null cacheType leaves no proxy for that interface.
        /// </summary>
        public static void SetBrokerCache(Type brokerType, Type cacheType)
        {
            _instance.SetBrokerCache(brokerType, cacheType);
        }

        /// <summary>
        /// Drops the proxy already made for brokerType but keeps its registration, so the next
        /// lookup creates a fresh instance with empty caches.
        /// </summary>
        public static void ClearBrokerProxyCache(Type brokerType)
        {
            _instance.ClearBrokerProxyCache(brokerType);
        }

        /// <summary>
        /// Each parameterless Get*Broker below returns exactly what the current factory returns. No
        /// caching or checking happens here, so whether the result is a caching proxy is decided by
        /// that factory.
        /// </summary>
        public static IAccountManagementBroker GetAccountManagementBroker()
        {
            return _instance.GetAccountManagementBroker();
        }

        public static IBroadcastSenderBroker GetBroadcastSenderBroker()
        {
            return _instance.GetBroadcastSenderBroker();
        }

        public static IAppointmentBroker GetAppointmentBroker()
        {
            return _instance.GetAppointmentBroker();
        }

        public static IAuthenticationBroker GetAuthenticationBroker()
        {
            return _instance.GetAuthenticationBroker();
        }

        /// <summary>
        /// Each call makes a fresh request to the factory; this class keeps no reference to the
        /// brokers it hands out.
        /// </summary>
        public static IBatchBroker GetBatchBroker()
        {
            return _instance.GetBatchBroker();
        }

        public static IBillBroker GetBillBroker()
        {
            return _instance.GetBillBroker();
        }

        public static IClaimBroker GetClaimBroker()
        {
            return _instance.GetClaimBroker();
        }

        public static ICustomerBroker GetCustomerBroker()
        {
            return _instance.GetCustomerBroker();
        }

        public static IDiagnosisBroker GetDiagnosisBroker()
        {
            return _instance.GetDiagnosisBroker();
        }

        public static IDMSBroker GetDMSBroker()
        {
            return _instance.GetDMSBroker();
        }

        public static ISharedFaxDMSBridgeBroker GetSharedFaxDMSBridgeBroker()
        {
            return _instance.GetSharedFaxDMSBridgeBroker();
        }

        public static IDoctorBroker GetDoctorBroker()
        {
            return _instance.GetDoctorBroker();
        }

        public static IEncounterBroker GetEncounterBroker()
        {
            return _instance.GetEncounterBroker();
        }

        public static IEnrollmentBroker GetEnrollmentBroker()
        {
            return _instance.GetEnrollmentBroker();
        }

        public static IGeneralBroker GetGeneralBroker()
        {
            return _instance.GetGeneralBroker();
        }

        public static IInsurancePlanBroker GetInsurancePlanBroker()
        {
            return _instance.GetInsurancePlanBroker();
        }

        public static IMedicalCodeBroker GetMedicalCodeBroker()
        {
            return _instance.GetMedicalCodeBroker();
        }

        public static IEmployerBroker GetEmployerBroker()
        {
            return _instance.GetEmployerBroker();
        }

        public static IPatientBroker GetPatientBroker()
        {
            return _instance.GetPatientBroker();
        }

        public static IPaymentBroker GetPaymentBroker()
        {
            return _instance.GetPaymentBroker();
        }

        public static ICapitatedAccountBroker GetCapitatedAccountBroker()
        {
            return _instance.GetCapitatedAccountBroker();
        }

        public static IRefundBroker GetRefundBroker()
        {
            return _instance.GetRefundBroker();
        }

        public static IProcedureBroker GetProcedureBroker()
        {
            return _instance.GetProcedureBroker();
        }

        public static IProductBroker GetProductBroker()
        {
            return _instance.GetProductBroker();
        }

        public static IProviderNumberBroker GetProviderNumberBroker()
        {
            return _instance.GetProviderNumberBroker();
        }

        public static IPracticeBroker GetPracticeBroker()
        {
            return _instance.GetPracticeBroker();
        }

        public static IReportBroker GetReportBroker()
        {
            return _instance.GetReportBroker();
        }

        public static IServiceLocationBroker GetServiceLocationBroker()
        {
            return _instance.GetServiceLocationBroker();
        }

        public static IServiceRegistryBroker GetServiceRegistryBroker()
        {
            return _instance.GetServiceRegistryBroker();
        }

        public static IDashboardBroker GetDashboardBroker()
        {
            return _instance.GetDashboardBroker();
        }

        public static ILookupBroker GetLookupBroker()
        {
            return _instance.GetLookupBroker();
        }

        public static IBusinessRuleEngineBroker GetBusinessRuleEngineBroker()
        {
            return _instance.GetBusinessRuleEngineBroker();
        }

        public static ISharedGeneralBroker GetSharedGeneralBroker()
        {
            return _instance.GetSharedGeneralBroker();
        }

        public static ISharedProcedureBroker GetSharedProcedureBroker()
        {
            return _instance.GetSharedProcedureBroker();
        }

        public static ISharedProcedureModifierBroker GetSharedProcedureModifierBroker()
        {
            return _instance.GetSharedProcedureModifierBroker();
        }

        public static ISharedDiagnosisBroker GetSharedDiagnosisBroker()
        {
            return _instance.GetSharedDiagnosisBroker();
        }

        public static ISharedInsurancePlanBroker GetSharedInsurancePlanBroker()
        {
            return _instance.GetSharedInsurancePlanBroker();
        }

        public static IWorkersCompContactBroker GetWorkersCompContactBroker()
        {
            return _instance.GetWorkersCompContactBroker();
        }

        public static INorvavoServicesBroker GetNorvavoServicesBroker()
        {
            return _instance.GetNorvavoServicesBroker();
        }

        public static ITaskBroker GetTaskBroker()
        {
            return _instance.GetTaskBroker();
        }

        public static IAdvertisementBroker GetAdvertisementBroker()
        {
            return _instance.GetAdvertisementBroker();
        }

        /// <summary>
        /// This is the last forwarding member. A broker added to BrokerFactoryBase needs a matching
        /// member here to be reachable through this class.
        /// </summary>
        public static IAuditBroker GetAuditBroker()
        {
            return _instance.GetAuditBroker();
        }

        /// <summary>
        /// The overloads from here on take the factory as an argument and never read _instance.
        /// They work before SetInstance has run and can target a factory other than the shared one;
        /// a null factory throws.
        /// </summary>
        public static IDoctorBroker GetDoctorBroker(BrokerFactoryBase factory)
        {
            return factory.GetDoctorBroker();
        }

        public static IEncounterBroker GetEncounterBroker(BrokerFactoryBase factory)
        {
            return factory.GetEncounterBroker();
        }

        public static IGeneralBroker GetGeneralBroker(BrokerFactoryBase factory)
        {
            return factory.GetGeneralBroker();
        }

        public static ILookupBroker GetLookupBroker(BrokerFactoryBase factory)
        {
            return factory.GetLookupBroker();
        }

        public static IPatientBroker GetPatientBroker(BrokerFactoryBase factory)
        {
            return factory.GetPatientBroker();
        }

        public static IPracticeBroker GetPracticeBroker(BrokerFactoryBase factory)
        {
            return factory.GetPracticeBroker();
        }

        /// <summary>
        /// Only these seven brokers have a factory-taking overload; any other broker must be
        /// fetched from the factory object itself.
        /// </summary>
        public static IServiceLocationBroker GetServiceLocationBroker(BrokerFactoryBase factory)
        {
            return factory.GetServiceLocationBroker();
        }
    }
}
