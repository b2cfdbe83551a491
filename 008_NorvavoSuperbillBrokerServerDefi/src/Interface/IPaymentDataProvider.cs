/*
 * Declares the data-access contract for payments, covering reads of payments and their linked
 * encounters, patients, claims, services and transactions, and writes of payments and payment
 * authorizations. Reads return untyped ADO.NET DataSets, so callers depend on whatever tables and
 * columns the implementation fills. Payment writes all carry an overrideClosingDate flag, and all
 * but DeletePayment also take the acting user's ID.
 */
using System.Collections.Generic;

using System.Data;

using System.Xml;
using System.Collections;

namespace Norvavo.Superbill.BrokerServer.Definition.Interface
{
    public interface IPaymentDataProvider
    {
        #region Payments
        /// <summary>
        /// Paged, sorted search: startRecord and maxRecords pick the window, sortColumn and
        /// sortOrder its order, and totalRecords comes back through an out parameter alongside the
        /// page.
        /// </summary>
        DataSet GetPayments(int practiceID, string appliedStatus, string queryDomain, string query, int startRecord, int maxRecords, string sortColumn, string sortOrder, string onlineStatus, out int totalRecords);
        DataSet GetCurrentResponsibilityForClaim(int claimId);
        DataSet GetPayment(int paymentID);
        DataSet GetClaimDetailsForPayment(int claimID, int insurancePlanID);
        DataSet GetPaymentDetailsFromERA(int clearinghouseResponseID);
        DataSet GetPaymentRefundAmount(int paymentID);
        /// <summary>
        /// Saves a whole DataSet in one call rather than row by row, returning string keys mapped
        /// to integers.
        /// </summary>
        IDictionary<string, int> SavePayment(DataSet data, XmlDocument compressionKey, byte[] businessRuleLog, int userID, bool overrideClosingDate);
        /// <summary>
        /// Returns an int, unlike UpdatePayment and DeletePayment, which return nothing.
        /// </summary>
        int CreatePayment(DataRow row, int userID, bool overrideClosingDate);
        void UpdatePayment(DataRow row, int userID, bool overrideClosingDate);
        void DeletePayment(int paymentID, bool overrideClosingDate);
        #endregion Payments

        #region PaymentEncounters
        DataSet GetPaymentEncountersForPayment(int paymentID);
        #endregion PaymentEncounters

        #region PaymentPatients
        DataSet GetPatientsForPayment(int paymentID);
        void AddPatientForPayment(int paymentID, int patientID);
        void RemovePatientFromPayment(int paymentID, int patientID);
        #endregion PaymentPatients

        #region PaymentClaims
        /// <summary>
        /// The IDs are typed as object here, unlike the int IDs elsewhere, so any value type
        /// compiles.
        /// </summary>
        DataSet GetClaimsForPayment(object paymentID, object patientID);
        /// <summary>
        /// selections is a non-generic IList, so its element type is not checked at compile time.
        /// </summary>
        DataSet GetSelectedClaimsForPatient(object patientID, IList selections);
        #endregion PaymentClaims

        #region PaymentEncounterServices
        DataSet GetEncounterServicesForPayment(int paymentID);
        /// <summary>
        /// paymentID narrows the encounter's services to those considered for this payment.
        /// </summary>
        DataSet GetEncounterServicesForEncounter(int encounterID, int paymentID);
        DataSet GetEncounterServicesForPatient(int patientID, int paymentID);
        #endregion PaymentEncounterServices

        #region PaymentClaimsForPatient
        DataSet GetPaymentClaimsForPatient(object paymentID, object patientID);
        /// <summary>
        /// Returns a DataSet rather than an int, so the count arrives inside a table.
        /// </summary>
        DataSet GetPaymentClaimsForPatientCount(object paymentID, object patientID);
        DataSet GetPaymentClaim(int claimID, int paymentID);
        DataSet GetPaymentClaimsForPayment(int paymentID);
        DataSet GetRelatedClaims(int claimID);
        #endregion PaymentClaimsForPatient

        #region Deprecated
        DataSet GetSettledClaims(IList selections);
        DataSet GetClaimBalances(IList selections);
        #endregion Deprecated

        /// <summary>
        /// Looks up by appointment, its start date and an encounter together.
        /// </summary>
        DataSet GetPaymentDetailForAppointment(int appointmentID, System.DateTime appointmentStartDate, int encounterID);

        #region ClaimTransactions
        /// <summary>
        /// The flag is passed per call, so each caller chooses the behavior.
        /// </summary>
        DataSet GetClaimTransactionsForClaim(int claimID, bool isTransferBalancePayerFixEnabled);
        #endregion ClaimTransactions

        #region Payment Authorization
        DataSet GetPaymentAuthorization(int paymentAuthorizationID);
        int CreatePaymentAuthorization(PaymentAuthorization authorization, string comment, bool isCheck, int createdUserID, int paymentID);
        bool VoidPaymentAuthorization(int paymentAuthorizationID);
        #endregion Payment Authorization

        /// <summary>
        /// Returns a decimal for one claim and insurance plan pair.
        /// </summary>
        decimal GetExpectedAllowed(int claimId, int insurancePlanId);
        DataSet GetTrizettoERARestrictionOptionsForGivenERA(int clearinghouseResponseID);
    }
}
