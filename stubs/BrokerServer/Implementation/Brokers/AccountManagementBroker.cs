// Stands in for the broker server's AccountManagementBroker (serves IAccountManagementBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class AccountManagementBroker : BrokerBase, IAccountManagementBroker
    {
        public UpdateServiceResponse DeactivateDoctor(DeactivationResponse response) => throw NotYet();
        public UpdateServiceResponse DeactivatePractice(DeactivationResponse response) => throw NotYet();
        public UpdateServiceResponse CancelCustomer(DeactivationResponse response) => throw NotYet();
        public UpdateServiceResponse ActivatePractice(int practiceID) => throw NotYet();
        public UpdateServiceResponse ReactivateDoctor(int practiceID, int doctorID) => throw NotYet();
        public UpdateServiceResponse ReactivatePractice(int practiceID, int doctorID) => throw NotYet();
        public UpdateServiceResponse ActivateDoctor(int practiceID, int doctorID) => throw NotYet();
        public GenericResponse<int> GetActiveDoctorsForPractice(int practiceID) => throw NotYet();
        public GenericResponse<int> GetInactiveDoctorsForPractice(int practiceID) => throw Uncalled();
        public GenericResponse<int> GetActivePracticesForCustomer() => throw NotYet();
        public GenericResponse IsDoctorReactivationAllowed(int doctorID) => throw NotYet();
        public GenericResponse IsPracticeReactivationAllowed(int practiceID) => throw NotYet();
        public GenericResponse IsPotentialBillingLead(int responseID) => throw NotYet();
        public UpdateServiceResponse UpdateBillingLead(int responseID) => throw NotYet();
        public GenericResponse<NpiLookupResponse> VerifyMidlevelDiscount(string NPI) => throw NotYet();
        public UpdateServiceResponse UpdateMidlevelDoctor(int doctorID) => throw NotYet();
    }
}
