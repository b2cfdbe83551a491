/*
 * Provides one parameterless getter for each broker interface, so a caller reaches every broker
 * area through a single factory object. Whether a getter builds a new broker or hands back a
 * shared one is left to the implementation.
 */
#region Using

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IBrokerFactory
    {
        IAppointmentBroker GetAppointmentBroker();

        IAccountManagementBroker GetAccountManagementBroker();

        IAuthenticationBroker GetAuthenticationBroker();

        IBatchBroker GetBatchBroker();

        /// <summary>
        /// The IBillBroker returned here groups bill print batches, EDI batches, statements,
        /// clearinghouse responses and reprint queries behind one contract.
        /// </summary>
        IBillBroker GetBillBroker();

        IClaimBroker GetClaimBroker();

        ICustomerBroker GetCustomerBroker();

        IDiagnosisBroker GetDiagnosisBroker();

        IDMSBroker GetDMSBroker();

        /// <summary>
        /// The shared fax bridge has its own interface and getter, separate from GetDMSBroker, even
        /// though both deal with documents.
        /// </summary>
        ISharedFaxDMSBridgeBroker GetSharedFaxDMSBridgeBroker();

        IDoctorBroker GetDoctorBroker();

        IEncounterBroker GetEncounterBroker();

        IEnrollmentBroker GetEnrollmentBroker();

        IGeneralBroker GetGeneralBroker();

        IInsurancePlanBroker GetInsurancePlanBroker();

        IMedicalCodeBroker GetMedicalCodeBroker();

        IEmployerBroker GetEmployerBroker();

        IWorkersCompContactBroker GetWorkersCompContactBroker();

        IPatientBroker GetPatientBroker();

        IPaymentBroker GetPaymentBroker();

        ICapitatedAccountBroker GetCapitatedAccountBroker();

        IRefundBroker GetRefundBroker();

        IPracticeBroker GetPracticeBroker();

        IProcedureBroker GetProcedureBroker();

        IProductBroker GetProductBroker();

        IProviderNumberBroker GetProviderNumberBroker();

        IReportBroker GetReportBroker();

        IServiceLocationBroker GetServiceLocationBroker();

        IServiceRegistryBroker GetServiceRegistryBroker();

        IDashboardBroker GetDashboardBroker();

        ILookupBroker GetLookupBroker();

        /// <summary>
        /// The IBusinessRuleEngineBroker returned here is the rule summary, detail, create, update
        /// and delete contract declared in this document.
        /// </summary>
        IBusinessRuleEngineBroker GetBusinessRuleEngineBroker();

        /// <summary>
        /// Each Shared-prefixed getter returns an interface distinct from its plain counterpart,
        /// for example ISharedDiagnosisBroker rather than IDiagnosisBroker, so the two cannot be
        /// swapped without a cast.
        /// </summary>
        ISharedGeneralBroker GetSharedGeneralBroker();

        ISharedProcedureBroker GetSharedProcedureBroker();

        ISharedProcedureModifierBroker GetSharedProcedureModifierBroker();

        ISharedDiagnosisBroker GetSharedDiagnosisBroker();

        ISharedInsurancePlanBroker GetSharedInsurancePlanBroker();

        INorvavoServicesBroker GetNorvavoServicesBroker();

        ITaskBroker GetTaskBroker();

        IAdvertisementBroker GetAdvertisementBroker();

        IAuditBroker GetAuditBroker();
    }
}
