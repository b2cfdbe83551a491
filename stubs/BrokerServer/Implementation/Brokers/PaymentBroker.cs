// Stands in for the broker server's PaymentBroker (serves IPaymentBroker from the in-memory Store).
using System;
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class PaymentBroker : BrokerBase, IPaymentBroker
    {
        public QueryServiceResponse GetPaymentSummary(int practiceID, PaymentAppliedStatus appliedStatus, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetPaymentSummary(int practiceID, PaymentAppliedStatus appliedStatus, SearchCriteria sc, string sortColumn, string sortOrder, string onlineStatus) => throw NotYet();
        public QueryServiceResponse GetPaymentDetail(int paymentID) => throw NotYet();
        public QueryServiceResponse GetPaymentDetailFromERA(int clearinghouseResponseID) => throw NotYet();
        public QueryServiceResponse GetClaimDetailForPayment(int claimID, int insurancePlanID) => throw NotYet();
        public QueryServiceResponse GetPaymentRefundAmount(int paymentID) => throw NotYet();
        public QueryServiceResponse GetSelectedClaimsForPatient(int patientID, IList selections) => throw Uncalled();
        public QueryServiceResponse GetEncounterServicesForPatient(int patientID, int paymentID) => throw NotYet();
        public QueryServiceResponse GetEncounterServicesForEncounter(int encounterID, int paymentID) => throw NotYet();
        public QueryServiceResponse GetPaymentClaimsForPatient(int patientID, int paymentID) => throw Uncalled();
        public QueryServiceResponse GetPaymentClaim(int claimID, int paymentID) => throw NotYet();
        public QueryServiceResponse GetPaymentClaimsForPatientCount(int patientID, int paymentID) => throw Uncalled();
        public QueryServiceResponse GetRelatedClaims(int claimID) => throw Uncalled();
        public CreateServiceResponse CreatePaymentDetail() => throw NotYet();
        public UpdateServiceResponse UpdatePaymentDetail(DataSet compressedData, string compressionKey, byte[] businessRuleLog) => throw Uncalled();
        public UpdateServiceResponse UpdatePaymentDetailWithLog(DataSet compressedData, string compressionKey, byte[] businessRuleLog, DataSet extensionData) => throw NotYet();
        public UpdateServiceResponse DeletePayment(int paymentID) => throw NotYet();
        public QueryServiceResponse GetPaymentDetailForAppointment(int appointmentID,DateTime appointmentStartDate, int encounterID) => throw NotYet();
        public GenericResponse<PaymentAuthorization> AuthorizePayment(int customerID, int practiceID, int paymentID, int patientID, decimal amount, bool isCreditCard, string cardholderName = "", string creditCardNumber = "", string expirationMonth = "", string expirationYear = "", string securityCode = "", string comment = "", string streetAddress = "", string zip = "", string track1 = "", string track2 = "", string accountNumber = "", string routingNumber = "", string accountType = "", string accountFirstName = "", string accountLastName = "", string checkNumber = "") => throw NotYet();
        public GenericResponse<PaymentAuthorization> GetPaymentAuthorization(int paymentAuthorizationID) => throw NotYet();
        public GenericResponse<PaymentAuthorization> VoidPayment(int customerID, int practiceID, PaymentAuthorization authorization, bool cardPresent) => throw NotYet();
        public QueryServiceResponse GetTrizettoERARestrictionOptionsForGivenERA(int clearinghouseResponseID) => throw NotYet();
    }
}
