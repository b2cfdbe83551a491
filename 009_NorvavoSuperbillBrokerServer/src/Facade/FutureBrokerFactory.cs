/*
 * Wraps each broker from the static BrokerFactory in a Castle DynamicProxy interface proxy, so
 * calls made through the returned broker first go through a BrokerFutureInterceptor. Every getter
 * follows the same pattern. It fetches the target from BrokerFactory, builds a new interceptor
 * labelled with the interface name and holding this factory's batch, and lets the shared generator
 * emit the proxy. Brokers handed out by one factory instance share one FutureBrokerBatch; brokers
 * from different factory instances do not. No getter caches the proxy it returns.
 */
using Castle.DynamicProxy;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade.Interceptors;

namespace Norvavo.Superbill.BrokerServer.Facade
{
    /// <summary>
    /// Implementation of a <see cref="BrokerFactoryBase" /> setup for future broker support
    /// </summary>
    public class FutureBrokerFactory : BrokerFactoryBase
    {
        /// <summary>
        /// Created once per factory instance and passed to every interceptor this instance builds,
        /// so all proxies obtained from the same factory see the same FutureBrokerBatch object. A
        /// second FutureBrokerFactory starts with its own, separate batch.
        /// </summary>
        private readonly FutureBrokerBatch _batch = new FutureBrokerBatch();
        /// <summary>
        /// Static, so every factory instance uses one generator. Castle caches the proxy types a
        /// generator emits, so later requests for an interface already seen reuse the generated
        /// type instead of emitting a new one.
        /// </summary>
        private static ProxyGenerator _generator = new ProxyGenerator();

        #region BrokerFactoryBase Members        
        /// <summary>
        /// Each call fetches a fresh reference from BrokerFactory and builds a new proxy and a new
        /// interceptor. Two calls therefore give two distinct proxy objects that still share
        /// _batch.
        /// </summary>
        public override IBroadcastSenderBroker GetBroadcastSenderBroker()
        {
            // The generic type argument is inferred from the declared return type of
            // BrokerFactory.GetBroadcastSenderBroker, and Castle requires it to be an interface.
            // The proxy implements that interface and hands each call to the interceptor, which
            // may pass it on to the target.
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetBroadcastSenderBroker(),
                new BrokerFutureInterceptor("IBroadcastSenderBroker", _batch));
        }

        /// <summary>
        /// The label string matches the returned interface's name exactly. This holds for every
        /// getter here, so a new getter should keep to it.
        /// </summary>
        public override IAccountManagementBroker GetAccountManagementBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetAccountManagementBroker(),
                new BrokerFutureInterceptor("IAccountManagementBroker", _batch));
        }

        /// <summary>
        /// Same wrapping as the other getters. The interceptor is the only component that receives
        /// _batch; the target broker from BrokerFactory is never given it.
        /// </summary>
        public override IAppointmentBroker GetAppointmentBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetAppointmentBroker(),
                new BrokerFutureInterceptor("IAppointmentBroker", _batch));
        }

        /// <summary>
        /// Authentication calls go through the same interceptor type and the same shared batch as
        /// every other broker from this factory. No broker is exempt from interception.
        /// </summary>
        public override IAuthenticationBroker GetAuthenticationBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetAuthenticationBroker(),
                new BrokerFutureInterceptor("IAuthenticationBroker", _batch));
        }

        /// <summary>
        /// The IBatchBroker target is unrelated to _batch. Only the interceptor holds the
        /// FutureBrokerBatch, and the batch broker is wrapped exactly like the rest.
        /// </summary>
        public override IBatchBroker GetBatchBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetBatchBroker(),
                new BrokerFutureInterceptor("IBatchBroker", _batch));
        }

        /// <summary>
        /// Interceptors are passed as a params array, target first. Any extra interceptors appended
        /// after this one would run in the order listed.
        /// </summary>
        public override IBillBroker GetBillBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetBillBroker(),
                new BrokerFutureInterceptor("IBillBroker", _batch));
        }


        /// <summary>
        /// A new BrokerFutureInterceptor is created here, so no per-interceptor state carries over
        /// between two claim broker proxies. Only _batch is shared.
        /// </summary>
        public override IClaimBroker GetClaimBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetClaimBroker(),
                new BrokerFutureInterceptor("IClaimBroker", _batch));
        }

        public override ICustomerBroker GetCustomerBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetCustomerBroker(),
                new BrokerFutureInterceptor("ICustomerBroker", _batch));
        }

        public override IDiagnosisBroker GetDiagnosisBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetDiagnosisBroker(),
                new BrokerFutureInterceptor("IDiagnosisBroker", _batch));
        }

        /// <summary>
        /// The DMS broker and the shared fax DMS bridge broker below get distinct labels and
        /// distinct targets, although both share this factory's batch.
        /// </summary>
        public override IDMSBroker GetDMSBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetDMSBroker(),
                new BrokerFutureInterceptor("IDMSBroker", _batch));
        }

        /// <summary>
        /// Label and target come from the bridge interface, not from IDMSBroker, so the two proxies
        /// stay separate.
        /// </summary>
        public override ISharedFaxDMSBridgeBroker GetSharedFaxDMSBridgeBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetSharedFaxDMSBridgeBroker(),
                new BrokerFutureInterceptor("ISharedFaxDMSBridgeBroker", _batch));
        }

        public override IDoctorBroker GetDoctorBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetDoctorBroker(),
                new BrokerFutureInterceptor("IDoctorBroker", _batch));
        }

        public override IEnrollmentBroker GetEnrollmentBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetEnrollmentBroker(),
                new BrokerFutureInterceptor("IEnrollmentBroker", _batch));
        }

        public override IEncounterBroker GetEncounterBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetEncounterBroker(),
                new BrokerFutureInterceptor("IEncounterBroker", _batch));
        }

        /// <summary>
        /// IGeneralBroker and ISharedGeneralBroker are wrapped separately, each with its own label.
        /// </summary>
        public override IGeneralBroker GetGeneralBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetGeneralBroker(),
                new BrokerFutureInterceptor("IGeneralBroker", _batch));
        }

        public override IInsurancePlanBroker GetInsurancePlanBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetInsurancePlanBroker(),
                new BrokerFutureInterceptor("IInsurancePlanBroker", _batch));
        }

        public override IMedicalCodeBroker GetMedicalCodeBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetMedicalCodeBroker(),
                new BrokerFutureInterceptor("IMedicalCodeBroker", _batch));
        }

        public override IEmployerBroker GetEmployerBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetEmployerBroker(),
                new BrokerFutureInterceptor("IEmployerBroker", _batch));
        }

        public override IWorkersCompContactBroker GetWorkersCompContactBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetWorkersCompContactBroker(),
                new BrokerFutureInterceptor("IWorkersCompContactBroker", _batch));
        }

        /// <summary>
        /// The returned proxy is a different object from the broker BrokerFactory produced. A
        /// reference comparison between the two is false.
        /// </summary>
        public override IPatientBroker GetPatientBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetPatientBroker(),
                new BrokerFutureInterceptor("IPatientBroker", _batch));
        }

        public override IPaymentBroker GetPaymentBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetPaymentBroker(),
                new BrokerFutureInterceptor("IPaymentBroker", _batch));
        }

        public override ICapitatedAccountBroker GetCapitatedAccountBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetCapitatedAccountBroker(),
                new BrokerFutureInterceptor("ICapitatedAccountBroker", _batch));
        }

        /// <summary>
        /// The proxy type implements only the interface and Castle's own proxy interfaces. Casting
        /// the result to the concrete refund broker class fails.
        /// </summary>
        public override IRefundBroker GetRefundBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetRefundBroker(),
                new BrokerFutureInterceptor("IRefundBroker", _batch));
        }


        /// <summary>
        /// If BrokerFactory.GetPracticeBroker throws, the exception propagates before any proxy or
        /// interceptor is created.
        /// </summary>
        public override IPracticeBroker GetPracticeBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetPracticeBroker(),
                new BrokerFutureInterceptor("IPracticeBroker", _batch));
        }

        public override IProcedureBroker GetProcedureBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetProcedureBroker(),
                new BrokerFutureInterceptor("IProcedureBroker", _batch));
        }

        public override IProductBroker GetProductBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetProductBroker(),
                new BrokerFutureInterceptor("IProductBroker", _batch));
        }

        public override IProviderNumberBroker GetProviderNumberBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetProviderNumberBroker(),
                new BrokerFutureInterceptor("IProviderNumberBroker", _batch));
        }

        /// <summary>
        /// Report calls are intercepted like all others; nothing here separates read-only brokers
        /// from brokers that change data.
        /// </summary>
        public override IReportBroker GetReportBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetReportBroker(),
                new BrokerFutureInterceptor("IReportBroker", _batch));
        }

        public override IServiceLocationBroker GetServiceLocationBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetServiceLocationBroker(),
                new BrokerFutureInterceptor("IServiceLocationBroker", _batch));
        }


        /// <summary>
        /// A proxy with target interface lets an interceptor switch the invocation to another
        /// object implementing the same interface. This is why this overload is used instead of a
        /// plain class proxy.
        /// </summary>
        public override IServiceRegistryBroker GetServiceRegistryBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetServiceRegistryBroker(),
                new BrokerFutureInterceptor("IServiceRegistryBroker", _batch));
        }

        public override IDashboardBroker GetDashboardBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetDashboardBroker(),
                new BrokerFutureInterceptor("IDashboardBroker", _batch));
        }

        public override ILookupBroker GetLookupBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetLookupBroker(),
                new BrokerFutureInterceptor("ILookupBroker", _batch));
        }

        public override IBusinessRuleEngineBroker GetBusinessRuleEngineBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetBusinessRuleEngineBroker(),
                new BrokerFutureInterceptor("IBusinessRuleEngineBroker", _batch));
        }

        /// <summary>
        /// Each shared-data broker from here down is wrapped independently with its own interface
        /// label.
        /// </summary>
        public override ISharedGeneralBroker GetSharedGeneralBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetSharedGeneralBroker(),
                new BrokerFutureInterceptor("ISharedGeneralBroker", _batch));
        }

        public override ISharedProcedureBroker GetSharedProcedureBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetSharedProcedureBroker(),
                new BrokerFutureInterceptor("ISharedProcedureBroker", _batch));
        }

        public override ISharedProcedureModifierBroker GetSharedProcedureModifierBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetSharedProcedureModifierBroker(),
                new BrokerFutureInterceptor("ISharedProcedureModifierBroker", _batch));
        }

        public override ISharedDiagnosisBroker GetSharedDiagnosisBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetSharedDiagnosisBroker(),
                new BrokerFutureInterceptor("ISharedDiagnosisBroker", _batch));
        }

        /// <summary>
        /// Last of the shared brokers; same pattern and same batch.
        /// </summary>
        public override ISharedInsurancePlanBroker GetSharedInsurancePlanBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetSharedInsurancePlanBroker(),
                new BrokerFutureInterceptor("ISharedInsurancePlanBroker", _batch));
        }
        

        /// <summary>
        /// The name given to the interceptor is the interface name exactly as declared, here
        /// INorvavoServicesBroker.
        /// </summary>
        public override INorvavoServicesBroker GetNorvavoServicesBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetNorvavoServicesBroker(),
                new BrokerFutureInterceptor("INorvavoServicesBroker", _batch));
        }

        /// <summary>
        /// The proxy holds references to the target and the interceptor, so the target stays alive
        /// as long as the proxy does.
        /// </summary>
        public override ITaskBroker GetTaskBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetTaskBroker(),
                new BrokerFutureInterceptor("ITaskBroker", _batch));
        }

        public override IAdvertisementBroker GetAdvertisementBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetAdvertisementBroker(),
                new BrokerFutureInterceptor("IAdvertisementBroker", _batch));
        }

        /// <summary>
        /// Adding a broker to BrokerFactoryBase means adding an override like this one. It needs
        /// the matching BrokerFactory call, a label equal to the interface name, and _batch.
        /// </summary>
        public override IAuditBroker GetAuditBroker()
        {
            return _generator.CreateInterfaceProxyWithTargetInterface(
                BrokerFactory.GetAuditBroker(),
                new BrokerFutureInterceptor("IAuditBroker", _batch));
        }
        #endregion
    }
}
