/*
 * Maps every broker interface the client uses to a remote object URL, so that calls on those types
 * go to the broker server through .NET Remoting. Configure reads one base address from app
 * settings and passes it with each object name to RegisterType, which makes the registration. Run
 * Configure once, before any broker is used, because a type that is already registered cannot be
 * registered again.
 */
using System;
using System.Configuration;
using System.Runtime.Remoting;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.EvroZo
{
    internal static class RemotingConfig
    {
        internal static void Configure()
        {
            // The same base address is shared by all brokers. If the RemoteHost key is missing,
            // the value is null, which concatenates as empty, so each URL becomes just the bare
            // object name with ".rem".
            string remoteHost = ConfigurationManager.AppSettings["RemoteHost"];

            RegisterType(typeof(IAppointmentBroker),remoteHost,"AppointmentBroker");
            RegisterType(typeof(IAuthenticationBroker), remoteHost, "AuthenticationBroker");
            RegisterType(typeof(IBillBroker), remoteHost, "BillBroker");
            RegisterType(typeof(IBusinessRuleEngineBroker), remoteHost, "BusinessRuleEngineBroker");
            RegisterType(typeof(IClaimBroker), remoteHost, "ClaimBroker");
            RegisterType(typeof(IDashboardBroker), remoteHost, "DashboardBroker");
            RegisterType(typeof(IDiagnosisBroker), remoteHost, "DiagnosisBroker");
            RegisterType(typeof(IDMSBroker), remoteHost, "DMSBroker");
            RegisterType(typeof(IDoctorBroker), remoteHost, "DoctorBroker");
            RegisterType(typeof(IEmployerBroker), remoteHost, "EmployerBroker");
            RegisterType(typeof(IEncounterBroker), remoteHost, "EncounterBroker");
            RegisterType(typeof(IGeneralBroker), remoteHost, "GeneralBroker");
            RegisterType(typeof(IInsurancePlanBroker), remoteHost, "InsurancePlanBroker");
            RegisterType(typeof(ILookupBroker), remoteHost, "LookupBroker");
            RegisterType(typeof(IMedicalCodeBroker), remoteHost, "MedicalCodeBroker");
            RegisterType(typeof(IPatientBroker), remoteHost, "PatientBroker");
            RegisterType(typeof(IPaymentBroker), remoteHost, "PaymentBroker");
            RegisterType(typeof(IPracticeBroker), remoteHost, "PracticeBroker");
            RegisterType(typeof(IProcedureBroker), remoteHost, "ProcedureBroker");
            RegisterType(typeof(IProviderNumberBroker), remoteHost, "ProviderNumberBroker");
            RegisterType(typeof(IRefundBroker), remoteHost, "RefundBroker");
            RegisterType(typeof(ICapitatedAccountBroker), remoteHost, "CapitatedAccountBroker");
            RegisterType(typeof(IReportBroker), remoteHost, "ReportBroker");
            RegisterType(typeof(IServiceLocationBroker), remoteHost, "ServiceLocationBroker");
            RegisterType(typeof(IWorkersCompContactBroker), remoteHost, "WorkersCompContactBroker");
            RegisterType(typeof(ISharedGeneralBroker), remoteHost, "SharedGeneralBroker");
        }

        /// <summary>
        /// The URL is base + name + ".rem" with no separator added, so RemoteHost must already end
        /// with a slash. For example, a base ending in "/" with "BillBroker" gives
        /// ".../BillBroker.rem".
        /// </summary>
        private static void RegisterType(Type type, string remoteHost, string remoteObject)
        {
            RemotingConfiguration.RegisterWellKnownClientType(type, remoteHost + remoteObject + ".rem");
        }
    }
}
