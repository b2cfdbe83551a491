/*
 * Declares the payment broker contract: payment summaries and details, claim and encounter service
 * lookups used when applying a payment, payment create, update and delete, and card or account
 * authorization and voiding. Most reads return QueryServiceResponse, while the authorization
 * members return GenericResponse<PaymentAuthorization>.
 */
using System;
using System.Collections;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IPaymentBroker
    {
        QueryServiceResponse GetPaymentSummary(int practiceID, PaymentAppliedStatus appliedStatus, SearchCriteria sc);
        /// <summary>
        /// Extends the three-argument overload with string sort column, sort order and online
        /// status filter.
        /// </summary>
        QueryServiceResponse GetPaymentSummary(int practiceID, PaymentAppliedStatus appliedStatus, SearchCriteria sc, string sortColumn, string sortOrder, string onlineStatus);
        QueryServiceResponse GetPaymentDetail(int paymentID);
        QueryServiceResponse GetPaymentDetailFromERA(int clearinghouseResponseID);
        QueryServiceResponse GetClaimDetailForPayment(int claimID, int insurancePlanID);
        QueryServiceResponse GetPaymentRefundAmount(int paymentID);
        QueryServiceResponse GetSelectedClaimsForPatient(int patientID, IList selections);
        QueryServiceResponse GetEncounterServicesForPatient(int patientID, int paymentID);
        QueryServiceResponse GetEncounterServicesForEncounter(int encounterID, int paymentID);
        QueryServiceResponse GetPaymentClaimsForPatient(int patientID, int paymentID);
        QueryServiceResponse GetPaymentClaim(int claimID, int paymentID);
        QueryServiceResponse GetPaymentClaimsForPatientCount(int patientID, int paymentID);
        QueryServiceResponse GetRelatedClaims(int claimID);
        CreateServiceResponse CreatePaymentDetail();
        /// <summary>
        /// Takes the DataSet with a compression key and a business rule log as bytes. The WithLog
        /// variant adds a second DataSet of extension data.
        /// </summary>
        UpdateServiceResponse UpdatePaymentDetail(DataSet compressedData, string compressionKey, byte[] businessRuleLog);
        UpdateServiceResponse UpdatePaymentDetailWithLog(DataSet compressedData, string compressionKey, byte[] businessRuleLog, DataSet extensionData);
        UpdateServiceResponse DeletePayment(int paymentID);
        QueryServiceResponse GetPaymentDetailForAppointment(int appointmentID,DateTime appointmentStartDate, int encounterID);
        /// <summary>
        /// Four int IDs lead the signature, so a swapped customer, practice, payment or patient ID
        /// compiles. Every string after isCreditCard is optional, and C# writes each default into
        /// the caller at compile time.
        /// </summary>
        GenericResponse<PaymentAuthorization> AuthorizePayment(int customerID, int practiceID, int paymentID, int patientID, decimal amount, bool isCreditCard,
            string cardholderName = "", string creditCardNumber = "", string expirationMonth = "", string expirationYear = "", string securityCode = "", string comment = "", string streetAddress = "", string zip = "",
            string track1 = "", string track2 = "", string accountNumber = "", string routingNumber = "", string accountType = "", string accountFirstName = "", string accountLastName = "", string checkNumber = "");
        GenericResponse<PaymentAuthorization> GetPaymentAuthorization(int paymentAuthorizationID);
        /// <summary>
        /// Takes a PaymentAuthorization object rather than its ID, with a flag for whether the card
        /// is present.
        /// </summary>
        GenericResponse<PaymentAuthorization> VoidPayment(int customerID, int practiceID, PaymentAuthorization authorization, bool cardPresent);
        QueryServiceResponse GetTrizettoERARestrictionOptionsForGivenERA(int clearinghouseResponseID);
    }
}
