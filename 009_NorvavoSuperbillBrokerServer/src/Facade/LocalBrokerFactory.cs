/*
 * Builds broker objects for the broker server at run time from type names held as strings. Each
 * Get method pairs one constant with one interface. Type.GetType resolves the assembly-qualified
 * name, Activator.CreateInstance runs the class's public parameterless constructor, and the result
 * is cast to the interface that the base class's method returns. No field holds an instance, so
 * every call returns a new broker and callers share no state through this factory. Errors appear
 * only when a method is called: a name that cannot be resolved, a class with no such constructor,
 * or a class that does not implement the interface each throws at that point.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.BrokerServer.Facade
{
    /// <summary>
    /// Overrides BrokerFactoryBase, so callers that hold the base type get brokers built here
    /// without naming any implementation class.
    /// </summary>
    public class LocalBrokerFactory : BrokerFactoryBase
    {

        /// <summary>
        /// Each string has the form "Namespace.Class,Assembly". The part before the comma is the
        /// full type name. The part after it is the simple assembly name, with no version, culture
        /// or public key, so the runtime binds whichever assembly of that name it finds when
        /// probing. If a class or namespace is renamed and its string is not edited, only the
        /// matching Get method breaks, and only when it is called.
        /// </summary>
        private const string
            _BROADCAST_SENDER_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.BroadcastSenderBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _ACCOUNT_MANAGEMENT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.AccountManagementBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _APPOINTMENT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.AppointmentBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _AUTHENTICATION_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.AuthenticationBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _BATCH_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.BatchBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _BILL_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.BillBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _CLAIM_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.ClaimBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _CUSTOMER_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.CustomerBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _DIAGNOSIS_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.DiagnosisBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _DMS_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.DMSBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SHARED_FAX_DMS_BRIDGE_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.FaxDMSBridgeBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _DOCTOR_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.DoctorBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _ENCOUNTER_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.EncounterBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _ENROLLMENT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.EnrollmentBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _GENERAL_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.GeneralBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _INSTRUMENTATION_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.InstrumentationBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _INSURANCE_PLAN_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.InsurancePlanBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _MEDICAL_CODE_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.MedicalCodeBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _PATIENT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.PatientBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _EMPLOYER_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.EmploymentBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _PAYMENT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.PaymentBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _CAPITATED_ACCOUNT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.CapitatedAccountBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _REFUND_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.RefundBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _PRACTICE_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.PracticeBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _PROCEDURE_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.ProcedureBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _PRODUCT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.ProductBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _PROVIDERNUMBER_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.ProviderNumberBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _REPORT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.ReportBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SERVICE_LOCATION_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.ServiceLocationBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SERVICE_REGISTRY_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.ServiceRegistryBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _DASHBOARD_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.DashboardBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _LOOKUP_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.LookupBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _BUSINESS_RULE_ENGINE_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.BusinessRuleEngineBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SHARED_GENERAL_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.SharedGeneralBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SHARED_PROCEDURE_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.SharedProcedureBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SHARED_PROCEDURE_MODIFIER_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.SharedProcedureModifierBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SHARED_DIAGNOSIS_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.SharedDiagnosisBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _SHARED_INSURANCE_PLAN_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.SharedInsurancePlanBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _WORKERS_COMP_CONTACT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.WorkersCompContactBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _NORVAVO_SERVICES_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.NorvavoServicesBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _NORVAVO_TASK_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.TaskBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _NORVAVO_ADVERTISEMENT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.AdvertisementBroker,Norvavo.Superbill.BrokerServer.Implementation",
            _NORVAVO_AUDIT_BROKER_CLASS = @"Norvavo.Superbill.BrokerServer.Implementation.AuditBroker,Norvavo.Superbill.BrokerServer.Implementation";


        #region IBroademCastManager
        public override IBroadcastSenderBroker GetBroadcastSenderBroker()
        {
            // Type.GetType returns null instead of throwing when the type or its assembly cannot
            // be found. A wrong string therefore appears here as an ArgumentNullException from
            // Activator.CreateInstance, not as a type-load error.
            return (IBroadcastSenderBroker)Activator.CreateInstance(System.Type.GetType(_BROADCAST_SENDER_BROKER_CLASS));
        }
        #endregion

        #region IAccountManagementManager Members
        public override IAccountManagementBroker GetAccountManagementBroker()
        {
            // Activator.CreateInstance(Type) needs a public parameterless constructor on
            // AccountManagementBroker. If there is none, it throws MissingMethodException instead
            // of returning a broker.
            return (IAccountManagementBroker)Activator.CreateInstance(System.Type.GetType(_ACCOUNT_MANAGEMENT_BROKER_CLASS));
        }
        #endregion

        #region IAppointmentManager Members
        public override IAppointmentBroker GetAppointmentBroker()
        {
            // The cast is explicit, not "as". A class that stops implementing IAppointmentBroker
            // throws InvalidCastException here rather than handing the caller null.
            return (IAppointmentBroker)Activator.CreateInstance(System.Type.GetType(_APPOINTMENT_BROKER_CLASS));
        }
        #endregion

        #region IAuthenticationManager Members

        public override IAuthenticationBroker GetAuthenticationBroker()
        {
            // Nothing is cached, so two calls return two separate AuthenticationBroker objects,
            // and any state one of them holds is not seen by the other.
            return (IAuthenticationBroker)Activator.CreateInstance(System.Type.GetType(_AUTHENTICATION_BROKER_CLASS));
        }
        #endregion

        #region IBatchManager Members
        public override IBatchBroker GetBatchBroker()
        {
            // The BatchBroker constructor is invoked through reflection, so any exception it
            // throws reaches the caller wrapped in a TargetInvocationException.
            return (IBatchBroker)Activator.CreateInstance(System.Type.GetType(_BATCH_BROKER_CLASS));
        }
        #endregion

        #region IBillManager Members
        public override IBillBroker GetBillBroker()
        {
            // Worked example: the bill string splits into the type
            // "Norvavo.Superbill.BrokerServer.Implementation.BillBroker" and the assembly
            // "Norvavo.Superbill.BrokerServer.Implementation". That assembly is loaded if it is
            // not already, BillBroker is found in it and built, and the object is returned as
            // IBillBroker.
            return (IBillBroker)Activator.CreateInstance(System.Type.GetType(_BILL_BROKER_CLASS));
        }
        #endregion

        #region IClaimManager Members
        public override IClaimBroker GetClaimBroker()
        {
            // Type.GetType runs again on every call, because no resolved Type is stored anywhere
            // in this class.
            return (IClaimBroker)Activator.CreateInstance(System.Type.GetType(_CLAIM_BROKER_CLASS));
        }
        #endregion


        #region ICustomerManager Members
        public override ICustomerBroker GetCustomerBroker()
        {
            // This factory keeps no reference to the broker it returns, so any lifetime or cleanup
            // the CustomerBroker needs falls to the caller.
            return (ICustomerBroker)Activator.CreateInstance(System.Type.GetType(_CUSTOMER_BROKER_CLASS));
        }
        #endregion

        #region IDiagnosisManager Members

        public override IDiagnosisBroker GetDiagnosisBroker()
        {
            // DiagnosisBroker and SharedDiagnosisBroker are separate classes behind separate
            // interfaces. Editing this string does not affect GetSharedDiagnosisBroker.
            return (IDiagnosisBroker)Activator.CreateInstance(System.Type.GetType(_DIAGNOSIS_BROKER_CLASS));
        }

        #endregion

        #region IDMSManager Members

        public override IDMSBroker GetDMSBroker()
        {
            // Type.GetType matches names case-sensitively by default, so the string must keep the
            // capitalised "DMSBroker" exactly; "DmsBroker" would not resolve.
            return (IDMSBroker)Activator.CreateInstance(System.Type.GetType(_DMS_BROKER_CLASS));
        }

        #endregion

        #region ISharedFaxDMSBridgeBroker Members

        public override ISharedFaxDMSBridgeBroker GetSharedFaxDMSBridgeBroker()
        {
            // The constant's name says shared, but its string names FaxDMSBridgeBroker. The cast
            // to ISharedFaxDMSBridgeBroker is the only check that the class and the interface
            // agree.
            return (ISharedFaxDMSBridgeBroker)Activator.CreateInstance(System.Type.GetType(_SHARED_FAX_DMS_BRIDGE_BROKER_CLASS));
        }

        #endregion

        #region IDoctorManager Members
        public override IDoctorBroker GetDoctorBroker()
        {
            // The new DoctorBroker comes from its parameterless constructor alone; nothing is set
            // on it before it is returned.
            return (IDoctorBroker)Activator.CreateInstance(System.Type.GetType(_DOCTOR_BROKER_CLASS));
        }
        #endregion

        #region IEncounterManager Members
        public override IEncounterBroker GetEncounterBroker()
        {
            // Like every method here, this one takes no arguments, so EncounterBroker cannot
            // receive constructor parameters through this factory.
            return (IEncounterBroker)Activator.CreateInstance(System.Type.GetType(_ENCOUNTER_BROKER_CLASS));
        }
        #endregion

        #region IEnrollmentManager Members

        public override IEnrollmentBroker GetEnrollmentBroker()
        {
            // The interface is IEnrollmentBroker, and the class named in the string is
            // EnrollmentBroker.
            return (IEnrollmentBroker)Activator.CreateInstance(System.Type.GetType(_ENROLLMENT_BROKER_CLASS));
        }

        #endregion

        #region IGeneralManager Members
        public override IGeneralBroker GetGeneralBroker()
        {
            // GeneralBroker and SharedGeneralBroker are resolved from different strings, so each
            // of the two methods can fail independently of the other.
            return (IGeneralBroker)Activator.CreateInstance(System.Type.GetType(_GENERAL_BROKER_CLASS));
        }
        #endregion

        #region IInsurancePlanManager Members

        public override IInsurancePlanBroker GetInsurancePlanBroker()
        {
            // InsurancePlanBroker is separate from SharedInsurancePlanBroker; the two methods
            // return different interfaces.
            return (IInsurancePlanBroker)Activator.CreateInstance(System.Type.GetType(_INSURANCE_PLAN_BROKER_CLASS));
        }

        #endregion

        #region IMedicalCodeManager Members

        public override IMedicalCodeBroker GetMedicalCodeBroker()
        {
            // The class MedicalCodeBroker must live in the Implementation assembly named after the
            // comma; a class of that name in another assembly is not found.
            return (IMedicalCodeBroker)Activator.CreateInstance(System.Type.GetType(_MEDICAL_CODE_BROKER_CLASS));
        }
        #endregion


        #region IEmployerManager Members
        public override IEmployerBroker GetEmployerBroker()
        {
            // The string names EmploymentBroker, while the method and the interface say Employer,
            // so a search for a class called EmployerBroker finds nothing.
            return (IEmployerBroker)Activator.CreateInstance(System.Type.GetType(_EMPLOYER_BROKER_CLASS));
        }
        #endregion

        #region IPatientManager Members
        public override IPatientBroker GetPatientBroker()
        {
            // PatientBroker is built on demand; a class that fails to load affects only the
            // callers of this method.
            return (IPatientBroker)Activator.CreateInstance(System.Type.GetType(_PATIENT_BROKER_CLASS));
        }
        #endregion

        #region IPaymentManager Members
        public override IPaymentBroker GetPaymentBroker()
        {
            // The cast to IPaymentBroker succeeds only if PaymentBroker implements that interface,
            // whether directly or through a base class.
            return (IPaymentBroker)Activator.CreateInstance(System.Type.GetType(_PAYMENT_BROKER_CLASS));
        }
        #endregion
        #region ICapitatedAccount
        public override ICapitatedAccountBroker GetCapitatedAccountBroker()
        {
            // A broker is built only when its own method is called, so a CapitatedAccountBroker
            // that fails to resolve leaves the other Get methods working.
            return (ICapitatedAccountBroker)Activator.CreateInstance(System.Type.GetType(_CAPITATED_ACCOUNT_BROKER_CLASS));
        }
        #endregion

        #region IRefundManager Members

        public override IRefundBroker GetRefundBroker()
        {
            // RefundBroker is created the same way as PaymentBroker but from its own string, so
            // the two classes can change separately.
            return (IRefundBroker)Activator.CreateInstance(System.Type.GetType(_REFUND_BROKER_CLASS));
        }

        #endregion

        #region IPracticeManager Members
        public override IPracticeBroker GetPracticeBroker()
        {
            // Each PracticeBroker returned is a new object; comparing two results by reference
            // never finds them equal.
            return (IPracticeBroker)Activator.CreateInstance(System.Type.GetType(_PRACTICE_BROKER_CLASS));
        }
        #endregion

        #region IProcedureManager Members
        public override IProcedureBroker GetProcedureBroker()
        {
            // ProcedureBroker is separate from SharedProcedureBroker and from
            // SharedProcedureModifierBroker; each has its own constant.
            return (IProcedureBroker)Activator.CreateInstance(System.Type.GetType(_PROCEDURE_BROKER_CLASS));
        }
        #endregion
        #region IProductManager
        public override IProductBroker GetProductBroker()
        {
            // The string names ProductBroker, and the cast checks it against IProductBroker.
            return (IProductBroker)Activator.CreateInstance(System.Type.GetType(_PRODUCT_BROKER_CLASS));
        }
        #endregion

        #region IProviderNumberManager Members
        public override IProviderNumberBroker GetProviderNumberBroker()
        {
            // The constant is spelled PROVIDERNUMBER with no underscore between the words, but the
            // class it names is ProviderNumberBroker.
            return (IProviderNumberBroker)Activator.CreateInstance(System.Type.GetType(_PROVIDERNUMBER_BROKER_CLASS));
        }
        #endregion

        #region IReportManager Members
        public override IReportBroker GetReportBroker()
        {
            return (IReportBroker)Activator.CreateInstance(System.Type.GetType(_REPORT_BROKER_CLASS));
        }
        #endregion

        #region IServiceLocationManager
        public override IServiceLocationBroker GetServiceLocationBroker()
        {
            // ServiceLocationBroker and ServiceRegistryBroker differ only in their constants and
            // their interfaces.
            return (IServiceLocationBroker)Activator.CreateInstance(System.Type.GetType(_SERVICE_LOCATION_BROKER_CLASS));
        }
        #endregion

        #region IServiceRegistryManager
        public override IServiceRegistryBroker GetServiceRegistryBroker()
        {
            // An error in the service registry string shows up only when this method runs, not
            // when the factory is constructed.
            return (IServiceRegistryBroker)Activator.CreateInstance(System.Type.GetType(_SERVICE_REGISTRY_BROKER_CLASS));
        }
        #endregion

        #region Dashboard Broker
        public override IDashboardBroker GetDashboardBroker()
        {
            // The DashboardBroker string follows the same "Namespace.Class,Assembly" form as every
            // other constant.
            return (IDashboardBroker)Activator.CreateInstance(System.Type.GetType(_DASHBOARD_BROKER_CLASS));
        }
        #endregion

        #region LookupBroker
        public override ILookupBroker GetLookupBroker()
        {
            // The LookupBroker constructor runs on every call, because no instance is reused.
            return (ILookupBroker)Activator.CreateInstance(System.Type.GetType(_LOOKUP_BROKER_CLASS));
        }
        #endregion LookupBroker

        #region Shared BusinessRuleEngine Broker
        public override IBusinessRuleEngineBroker GetBusinessRuleEngineBroker()
        {
            // The region label says Shared, but the class named is BusinessRuleEngineBroker, with
            // no Shared prefix.
            return (IBusinessRuleEngineBroker)Activator.CreateInstance(System.Type.GetType(_BUSINESS_RULE_ENGINE_BROKER_CLASS));
        }
        #endregion

        #region SharedGeneralBroker
        public override ISharedGeneralBroker GetSharedGeneralBroker()
        {
            // SharedGeneralBroker must provide a public parameterless constructor like every other
            // class named here.
            return (ISharedGeneralBroker)Activator.CreateInstance(System.Type.GetType(_SHARED_GENERAL_BROKER_CLASS));
        }
        #endregion

        #region SharedProcedureBroker
        public override ISharedProcedureBroker GetSharedProcedureBroker()
        {
            // Its interface is ISharedProcedureBroker, not IProcedureBroker, so the two results
            // cannot be used in place of each other.
            return (ISharedProcedureBroker)Activator.CreateInstance(System.Type.GetType(_SHARED_PROCEDURE_BROKER_CLASS));
        }
        #endregion

        #region SharedProcedureModifierBroker
        public override ISharedProcedureModifierBroker GetSharedProcedureModifierBroker()
        {
            // The procedure-modifier broker has its own string; it is not derived from the string
            // of the procedure broker.
            return (ISharedProcedureModifierBroker)Activator.CreateInstance(System.Type.GetType(_SHARED_PROCEDURE_MODIFIER_BROKER_CLASS));
        }
        #endregion

        #region SharedDiagnosisBroker
        public override ISharedDiagnosisBroker GetSharedDiagnosisBroker()
        {
            return (ISharedDiagnosisBroker)Activator.CreateInstance(System.Type.GetType(_SHARED_DIAGNOSIS_BROKER_CLASS));
        }
        #endregion

        #region SharedInsurancePlanBroker
        public override ISharedInsurancePlanBroker GetSharedInsurancePlanBroker()
        {
            // The cast checks SharedInsurancePlanBroker against ISharedInsurancePlanBroker when
            // the method runs.
            return (ISharedInsurancePlanBroker)Activator.CreateInstance(System.Type.GetType(_SHARED_INSURANCE_PLAN_BROKER_CLASS));
        }
        #endregion

        #region IWorkersCompContactBroker

        public override IWorkersCompContactBroker GetWorkersCompContactBroker()
        {
            // The WorkersCompContactBroker class is resolved only when this method is called.
            return (IWorkersCompContactBroker)Activator.CreateInstance(System.Type.GetType(_WORKERS_COMP_CONTACT_BROKER_CLASS));
        }

        #endregion

        #region NorvavoServicesBroker
        public override INorvavoServicesBroker GetNorvavoServicesBroker()
        {
            // The class NorvavoServicesBroker carries the Norvavo prefix in its own name, unlike
            // the task, advertisement and audit classes whose constants share that prefix.
            return (INorvavoServicesBroker)Activator.CreateInstance(System.Type.GetType(_NORVAVO_SERVICES_BROKER_CLASS));
        }
        #endregion

        #region TaskBroker
        /// <summary>
        /// The constant is prefixed NORVAVO but names the class TaskBroker; the interface
        /// ITaskBroker is the contract the cast checks.
        /// </summary>
        public override ITaskBroker GetTaskBroker()
        {
            return (ITaskBroker)Activator.CreateInstance(System.Type.GetType(_NORVAVO_TASK_BROKER_CLASS));
        }
        #endregion

        #region AdvertisementBroker
        /// <summary>
        /// The class named by _NORVAVO_ADVERTISEMENT_BROKER_CLASS is AdvertisementBroker; the cast
        /// fails at run time if it stops implementing IAdvertisementBroker.
        /// </summary>
        public override IAdvertisementBroker GetAdvertisementBroker()
        {
            return (IAdvertisementBroker)Activator.CreateInstance(System.Type.GetType(_NORVAVO_ADVERTISEMENT_BROKER_CLASS));
        }
        #endregion

        #region AuditBroker
        public override IAuditBroker GetAuditBroker()
        {
            // The constant has the Norvavo prefix, but the class it names is AuditBroker; the cast
            // to IAuditBroker fails at run time if that class does not implement the interface.
            return (IAuditBroker)Activator.CreateInstance(System.Type.GetType(_NORVAVO_AUDIT_BROKER_CLASS));
        }
        #endregion
    }
}
