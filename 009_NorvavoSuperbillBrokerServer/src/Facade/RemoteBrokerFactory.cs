/*
 * Sets up the client side of .NET Remoting for the broker interfaces and hands out remote proxies
 * for them. The constructor installs a remoting-based security checker and resolves the host and
 * configuration file. It then registers each broker interface as a well-known client type at host
 * + name + ".rem", applies the remoting configuration file, and gives the "gtcp" channel a key
 * provider. Last, it snapshots every registered well-known type into _wellKnownTypeCache. Each
 * Get…Broker method goes through GetWellKnownType, which returns a cached object from the base
 * class unless an implementer of the requested interface is already on the call stack. Otherwise
 * it builds a new proxy from the snapshot.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

using Belikov.GenuineChannels;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.TransportContext;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade.Interceptors;
using Norvavo.Superbill.Security;

using Castle.DynamicProxy;

namespace Norvavo.Superbill.BrokerServer.Facade
{
	public class RemoteBrokerFactory : BrokerFactoryBase
    {
        /// <summary>
        /// Maps each interface Type to its WellKnownClientTypeEntry. It is filled once, at the end
        /// of the constructor, so registrations made after construction are not seen here.
        /// </summary>
        readonly Hashtable _wellKnownTypeCache;

        /// <summary>
        /// Passes nulls so that both the host and the configuration file come from AppSettings or
        /// the defaults below.
        /// </summary>
        public RemoteBrokerFactory()
            : this(null, null)
        { }

        public RemoteBrokerFactory(string host = null, string configurationFileName = null)
        {
            // use the remote session provider
            SecurityChecker.SetInstance(new SecurityChecker(new RemotingSessionProvider()));

            // The host is concatenated directly with each object name in RegisterType, so it must
            // already contain the scheme and end with the path separator.
            host        = host          ?? ConfigurationManager.AppSettings["RemoteHost"];

            if (host == null)
                throw new ArgumentNullException("host", "A remote host must be specified either as a parameter to this constructor or as an AppSetting named 'RemoteHost'");

            // Three-step fallback: the explicit argument, then the REMOTE_CONFIGURATION_FILE app
            // setting, then the current AppDomain's own configuration file.
            configurationFileName = configurationFileName
                ?? ConfigurationManager.AppSettings["REMOTE_CONFIGURATION_FILE"]
                ?? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            /*
             * Declare all the interfaces that the server exposes and map them to their well
             * known names when they are remoted.
             */
            RegisterType(typeof(IBroadcastSenderBroker), host, "BroadcastSenderBroker");
            RegisterType(typeof(IAccountManagementBroker), host, "AccountManagementBroker");
            RegisterType(typeof(IAppointmentBroker), host, "AppointmentBroker");
            RegisterType(typeof(IAuthenticationBroker), host, "AuthenticationBroker");
            RegisterType(typeof(IBatchBroker), host, "BatchBroker");
            RegisterType(typeof(IBillBroker), host, "BillBroker");
            RegisterType(typeof(IBusinessRuleEngineBroker), host, "BusinessRuleEngineBroker");
            RegisterType(typeof(ICapitatedAccountBroker), host, "CapitatedAccountBroker");
            RegisterType(typeof(IClaimBroker), host, "ClaimBroker");
            RegisterType(typeof(ICustomerBroker), host, "CustomerBroker");
            RegisterType(typeof(IDashboardBroker), host, "DashboardBroker");
            RegisterType(typeof(IDiagnosisBroker), host, "DiagnosisBroker");
            RegisterType(typeof(IDMSBroker), host, "DMSBroker");
            RegisterType(typeof(IDoctorBroker), host, "DoctorBroker");
            RegisterType(typeof(IEmployerBroker), host, "EmployerBroker");
            RegisterType(typeof(IEncounterBroker), host, "EncounterBroker");
            RegisterType(typeof(IEnrollmentBroker), host, "EnrollmentBroker");
            RegisterType(typeof(IGeneralBroker), host, "GeneralBroker");
            RegisterType(typeof(IInsurancePlanBroker), host, "InsurancePlanBroker");
            RegisterType(typeof(ILookupBroker), host, "LookupBroker");
            RegisterType(typeof(IMedicalCodeBroker), host, "MedicalCodeBroker");
            RegisterType(typeof(IPatientBroker), host, "PatientBroker");
            RegisterType(typeof(IPaymentBroker), host, "PaymentBroker");
            RegisterType(typeof (IPracticeBroker), host, "PracticeBroker");
            RegisterType(typeof(IProcedureBroker), host, "ProcedureBroker");
            RegisterType(typeof(IProductBroker), host, "ProductBroker");
            RegisterType(typeof(IProviderNumberBroker), host, "ProviderNumberBroker");
            RegisterType(typeof(IRefundBroker), host, "RefundBroker");
            RegisterType(typeof(IReportBroker), host, "ReportBroker");
            RegisterType(typeof(IServiceLocationBroker), host, "ServiceLocationBroker");
            RegisterType(typeof(IServiceRegistryBroker), host, "ServiceRegistryBroker");
            RegisterType(typeof(ISharedDiagnosisBroker), host, "SharedDiagnosisBroker");
            RegisterType(typeof(ISharedGeneralBroker), host, "SharedGeneralBroker");
            RegisterType(typeof(ISharedInsurancePlanBroker), host, "SharedInsurancePlanBroker");
            RegisterType(typeof(ISharedProcedureBroker), host, "SharedProcedureBroker");
            RegisterType(typeof(ISharedProcedureModifierBroker), host, "SharedProcedureModifierBroker");
            RegisterType(typeof(ITaskBroker), host, "TaskBroker");
            RegisterType(typeof(IWorkersCompContactBroker), host, "WorkersCompContactBroker");
            RegisterType(typeof(IAdvertisementBroker), host, "AdvertisementBroker");
            RegisterType(typeof(IAuditBroker), host, "AuditBroker");

            /*
             * Tell .Net to configure remoting based on the configuration settings in
             * the file we were given
             */
            RemotingConfiguration.Configure(configurationFileName);

            // Register server public key retriever SelfEstablishingSymmetric.
            // This is needed to receive this key during the key establishment.
            ITransportContextProvider transportProvider =
                (ITransportContextProvider) ChannelServices.GetChannel("gtcp");
            // Needs the configuration applied just above to have registered a channel named
            // "gtcp", because the cast result is used without a null check. The key provider is
            // stored under "/Security/SES".
            transportProvider.ITransportContext.IKeyStore.SetKey("/Security/SES",
                new KeyProvider_SelfEstablishingSymmetric());

            // This is built after RemotingConfiguration.Configure, so types that only the
            // configuration file registers are also included.
            _wellKnownTypeCache = new Hashtable();
            foreach (WellKnownClientTypeEntry typeEntry in RemotingConfiguration.GetRegisteredWellKnownClientTypes())
            {
                // Keyed by ObjectType, which is what CreateObjectForWellKnownType looks up.
                _wellKnownTypeCache.Add(typeEntry.ObjectType, typeEntry);
            }
        }
		
		/// <summary>
		/// Registers a well known type for a given place on the network.
		/// </summary>
		/// <param name="type">Type of object to register.</param>
		/// <param name="remoteHost">Server hosting the specified object.</param>
		/// <param name="remoteObject">Well known object name for the remote side that we are registering.</param>
		private static void RegisterType(Type type, string remoteHost, string remoteObject)
		{
			// Produces the URL by plain string concatenation: a host of "H/" and an object name of
			// "PatientBroker" give "H/PatientBroker.rem".
			RemotingConfiguration.RegisterWellKnownClientType(type, remoteHost + remoteObject + ".rem");
		}

        /// <summary>
        /// Each getter follows the same pattern: it passes its interface to GetWellKnownType and
        /// casts the result back, so lookup and caching behave the same for every broker.
        /// </summary>
        public override IAccountManagementBroker GetAccountManagementBroker()
        {
            return (IAccountManagementBroker)GetWellKnownType(typeof(IAccountManagementBroker));
        }

        public override IBroadcastSenderBroker GetBroadcastSenderBroker()
        {
            return (IBroadcastSenderBroker)GetWellKnownType(typeof(IBroadcastSenderBroker));
        }
		
        public override IAppointmentBroker GetAppointmentBroker()
        {
            return (IAppointmentBroker)GetWellKnownType(typeof(IAppointmentBroker));
        }

        public override IAuthenticationBroker GetAuthenticationBroker()
        {
            return (IAuthenticationBroker) GetWellKnownType(typeof(IAuthenticationBroker));
        }

        /// <summary>
        /// IBatchBroker is what FutureBrokerBatch.ExecuteBatch uses to send queued requests.
        /// </summary>
        public override IBatchBroker GetBatchBroker()
        {
            return (IBatchBroker)GetWellKnownType(typeof(IBatchBroker));
        }

        public override IBillBroker GetBillBroker()
        {
            return (IBillBroker) GetWellKnownType(typeof(IBillBroker));
        }

        public override IClaimBroker GetClaimBroker()
        {
            return (IClaimBroker) GetWellKnownType(typeof(IClaimBroker));
        }
		
        public override ICustomerBroker GetCustomerBroker()
        {
            return (ICustomerBroker) GetWellKnownType(typeof(ICustomerBroker));
        }

        public override IDiagnosisBroker GetDiagnosisBroker()
        {
            return (IDiagnosisBroker) GetWellKnownType(typeof(IDiagnosisBroker));
        }

        public override IDMSBroker GetDMSBroker()
        {
            return (IDMSBroker) GetWellKnownType(typeof(IDMSBroker));
        }

        /// <summary>
        /// ISharedFaxDMSBridgeBroker is not among the RegisterType calls in the constructor. This
        /// succeeds only if the configuration file registers it; otherwise
        /// CreateObjectForWellKnownType throws RemotingException.
        /// </summary>
        public override ISharedFaxDMSBridgeBroker GetSharedFaxDMSBridgeBroker()
        {
            return (ISharedFaxDMSBridgeBroker)GetWellKnownType(typeof(ISharedFaxDMSBridgeBroker));
        }

        public override IDoctorBroker GetDoctorBroker()
        {
            return (IDoctorBroker) GetWellKnownType(typeof(IDoctorBroker));
        }

        public override IEncounterBroker GetEncounterBroker()
        {
            return (IEncounterBroker) GetWellKnownType(typeof(IEncounterBroker));
        }

        public override IEnrollmentBroker GetEnrollmentBroker()
        {
            return (IEnrollmentBroker) GetWellKnownType(typeof(IEnrollmentBroker));
        }

        public override IGeneralBroker GetGeneralBroker()
        {
            return (IGeneralBroker) GetWellKnownType(typeof(IGeneralBroker));
        }

        public override IInsurancePlanBroker GetInsurancePlanBroker()
        {
            return (IInsurancePlanBroker) GetWellKnownType(typeof(IInsurancePlanBroker));
        }

        public override IMedicalCodeBroker GetMedicalCodeBroker()
        {
            return (IMedicalCodeBroker) GetWellKnownType(typeof(IMedicalCodeBroker));
        }

        public override IEmployerBroker GetEmployerBroker()
        {
            return (IEmployerBroker) GetWellKnownType(typeof(IEmployerBroker));
        }

        public override IPatientBroker GetPatientBroker()
        {
            return (IPatientBroker) GetWellKnownType(typeof(IPatientBroker));
        }

        public override IPaymentBroker GetPaymentBroker()
        {
            return (IPaymentBroker) GetWellKnownType(typeof(IPaymentBroker));
        }
		
        public override ICapitatedAccountBroker GetCapitatedAccountBroker()
        {
            return (ICapitatedAccountBroker) GetWellKnownType(typeof(ICapitatedAccountBroker));
        }

        public override IRefundBroker GetRefundBroker()
        {
            return (IRefundBroker) GetWellKnownType(typeof(IRefundBroker));
        }

        public override IProcedureBroker GetProcedureBroker()
        {
            return (IProcedureBroker) GetWellKnownType(typeof(IProcedureBroker));
        }

        public override IProductBroker GetProductBroker()
        {
            return (IProductBroker) GetWellKnownType(typeof(IProductBroker));
        }

        public override IProviderNumberBroker GetProviderNumberBroker()
        {
            return (IProviderNumberBroker) GetWellKnownType(typeof(IProviderNumberBroker));
        }
		
        public override IPracticeBroker GetPracticeBroker()
        {
            return (IPracticeBroker) GetWellKnownType(typeof(IPracticeBroker));
        }

        public override IReportBroker GetReportBroker()
        {
            return (IReportBroker) GetWellKnownType(typeof(IReportBroker));
        }

        public override IServiceLocationBroker GetServiceLocationBroker()
        {
            return (IServiceLocationBroker) GetWellKnownType(typeof(IServiceLocationBroker));
        }
		
        public override IServiceRegistryBroker GetServiceRegistryBroker()
        {
            return (IServiceRegistryBroker) GetWellKnownType(typeof(IServiceRegistryBroker));
        }

        public override IDashboardBroker GetDashboardBroker()
        {
            return (IDashboardBroker)GetWellKnownType(typeof(IDashboardBroker));
        }

        public override ILookupBroker GetLookupBroker()
        {
            return (ILookupBroker) GetWellKnownType(typeof(ILookupBroker));
        }

        public override IBusinessRuleEngineBroker GetBusinessRuleEngineBroker()
        {
            return (IBusinessRuleEngineBroker)GetWellKnownType(typeof(IBusinessRuleEngineBroker));
        }

        public override ISharedGeneralBroker GetSharedGeneralBroker()
        {
            return (ISharedGeneralBroker) GetWellKnownType(typeof(ISharedGeneralBroker));
        }

        public override ISharedProcedureBroker GetSharedProcedureBroker()
        {
            return (ISharedProcedureBroker) GetWellKnownType(typeof(ISharedProcedureBroker));
        }

        public override ISharedProcedureModifierBroker GetSharedProcedureModifierBroker()
        {
            return (ISharedProcedureModifierBroker) GetWellKnownType(typeof(ISharedProcedureModifierBroker));
        }

        public override ISharedDiagnosisBroker GetSharedDiagnosisBroker()
        {
            return (ISharedDiagnosisBroker) GetWellKnownType(typeof(ISharedDiagnosisBroker));
        }

        public override ISharedInsurancePlanBroker GetSharedInsurancePlanBroker()
        {
            return (ISharedInsurancePlanBroker) GetWellKnownType(typeof(ISharedInsurancePlanBroker));
        }

        public override IWorkersCompContactBroker GetWorkersCompContactBroker()
        {
            return (IWorkersCompContactBroker) GetWellKnownType(typeof(IWorkersCompContactBroker));
        }

        /// <summary>
        /// INorvavoServicesBroker is not among the RegisterType calls above. This succeeds only if
        /// the configuration file registers it. Otherwise CreateObjectForWellKnownType throws
        /// RemotingException.
        /// </summary>
        public override INorvavoServicesBroker GetNorvavoServicesBroker()
        {
            return (INorvavoServicesBroker) GetWellKnownType(typeof(INorvavoServicesBroker));
        }

        public override ITaskBroker GetTaskBroker()
        {
            return (ITaskBroker)GetWellKnownType(typeof(ITaskBroker));
        }

        public override IAdvertisementBroker GetAdvertisementBroker()
        {
            return (IAdvertisementBroker)GetWellKnownType(typeof(IAdvertisementBroker));
        }

        /// <summary>
        /// IAuditBroker is registered last in the constructor, but lookup is by type, so
        /// registration order does not affect this getter.
        /// </summary>
        public override IAuditBroker GetAuditBroker()
        {
            return (IAuditBroker)GetWellKnownType(typeof(IAuditBroker));
        }

        /// <summary>
        /// Returns a cached object unless the current call chain already runs inside an
        /// implementation of the requested interface; in that case it always creates a new remote
        /// proxy.
        /// </summary>
        private object GetWellKnownType(Type type)
        {
            // Skip the cache when a type implementing the requested broker
            // interface is already on the call stack.
            StackTrace trace = new StackTrace();
            StackFrame frame = null;
            MethodBase method;
            bool skipCache = false;
            // Scans every frame, from this method outward, and stops at the first match. A full
            // stack trace is captured on every call, so each broker lookup costs a stack walk.
            for (int i = 0; i < trace.FrameCount; i++)
            {
                frame = trace.GetFrame(i);
                method = frame.GetMethod();
                Type reflectedType = method.ReflectedType;
                if (reflectedType != null)
                {
                    // Matches by simple interface name, ignoring case and namespace. For example,
                    // if a method of a class implementing IPatientBroker calls GetPatientBroker,
                    // that frame matches "IPatientBroker" and the cache is skipped.
                    if (reflectedType.GetInterface(type.Name, true) != null)
                    {
                        skipCache = true;
                        break;
                    }
                }
            }

            if (!skipCache)
            {
                // GetCacheObject belongs to the base class. A null result falls through to
                // creating a new proxy instead of being returned.
                object obj = GetCacheObject(type);
                if (obj != null)
                    return obj;
            }

            return CreateObjectForWellKnownType(type);
        }

        private object CreateObjectForWellKnownType(Type type)
        {
            // The Hashtable indexer returns null for a missing key, which is turned into a
            // RemotingException naming the type.
            WellKnownClientTypeEntry typeEntry = (WellKnownClientTypeEntry)_wellKnownTypeCache[type];
            if (typeEntry == null)
            {
                throw new RemotingException("Type not found: " + type.ToString());
            }
            
            // Activator.GetObject builds a proxy for the registered URL; the server is not
            // contacted until a member of the proxy is called.
            return Activator.GetObject(typeEntry.ObjectType, typeEntry.ObjectUrl);
        }
    }
}
