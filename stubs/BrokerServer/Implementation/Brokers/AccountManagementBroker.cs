// Stands in for the broker server's AccountManagementBroker (serves IAccountManagementBroker from the in-memory Store).
using System;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Security;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Deactivating and activating practices, providers (DOCTOR) and the account. A deactivation
    /// records its answers (DEACTIVATIONRESPONSE); an activation starts a subscription, which is
    /// billed, so it is refused while the account's payment is past due (as it is here).
    /// </summary>
    public class AccountManagementBroker : BrokerBase, IAccountManagementBroker
    {
        private const string Responses = "DEACTIVATIONRESPONSE";

        /// <summary>
        /// Days after a deactivation before the practice or provider may be activated again.
        /// </summary>
        private const int ReactivationWaitDays = 30;

        /// <summary>
        /// Records the answers and, unless the retention offer was taken, sets the record's Active
        /// column as given; answers the response's id.
        /// </summary>
        private static UpdateServiceResponse Deactivate(DeactivationResponse response, string table, object id, string column, object value)
        {
            SecurityChecker.SecuritySession session = Session();
            DataSet data = Store.Blank(Responses);
            data.Tables[0].Rows.Add(null, response.TopicID, response.QuestionResponse, response.ReasonOption, response.RetentionOfferResponse, response.Active, session.CustomerId,
                response.PracticeID > 0 ? (object)response.PracticeID : null, response.ProviderID > 0 ? (object)response.ProviderID : null, session.UserId, false, DateTime.Now);
            int responseId = Store.Save(data, Responses)["DeactivationResponseID"];
            if (!response.RetentionOfferResponse && Set(table, id, column, value) == 0)
                return new UpdateServiceResponse(null, "The record no longer exists.");
            return new UpdateServiceResponse(responseId);
        }

        private static int Set(string table, object id, string column, object value)
        {
            lock (Store.Sync)
            {
                DataRow row = Store.Table(table).Rows.Find(id);
                if (row == null)
                    return 0;
                row[column] = value;
                row.Table.AcceptChanges();
                return 1;
            }
        }

        /// <summary>
        /// Activates the record, unless the account's payment is past due.
        /// </summary>
        private static UpdateServiceResponse Activate(string table, int id)
        {
            int customerId = Session().CustomerId;
            if (!false.Equals(Store.Value("CustomerTable", customerId, "PastDue")))
                return new UpdateServiceResponse(null, "Payment for this account is past due. Please update the payment method before activating.");
            return Set(table, id, "Active", true) == 0 ? new UpdateServiceResponse(null, "The record no longer exists.") : new UpdateServiceResponse(id);
        }

        /// <summary>
        /// Allowed unless the record was deactivated (not kept by a retention offer) within the
        /// waiting days.
        /// </summary>
        private static GenericResponse ReactivationAllowed(string column, int id)
        {
            Session();
            DateTime since = DateTime.Now.AddDays(-ReactivationWaitDays);
            bool recent = Store.Copy(Responses, Store.And(Store.Eq(column, id), "RetentionOfferResponse = false")).Rows.Cast<DataRow>().Any(r => (DateTime)r["CreatedDate"] > since);
            return new GenericResponse(!recent);
        }

        public UpdateServiceResponse DeactivateDoctor(DeactivationResponse response) => Deactivate(response, "DOCTOR", response.ProviderID, "Active", false);
        public UpdateServiceResponse DeactivatePractice(DeactivationResponse response) => Deactivate(response, "PRACTICE", response.PracticeID, "Active", false);
        public UpdateServiceResponse CancelCustomer(DeactivationResponse response) => Deactivate(response, "CustomerTable", Session().CustomerId, "Cancelled", true);
        public UpdateServiceResponse ActivatePractice(int practiceID) => Activate("PRACTICE", practiceID);
        public UpdateServiceResponse ReactivateDoctor(int practiceID, int doctorID) => Activate("DOCTOR", doctorID);

        /// <summary>
        /// Activates the practice again (and the provider named with it, if any).
        /// </summary>
        public UpdateServiceResponse ReactivatePractice(int practiceID, int doctorID)
        {
            UpdateServiceResponse practice = Activate("PRACTICE", practiceID);
            return practice.Success && doctorID > 0 ? Activate("DOCTOR", doctorID) : practice;
        }

        public UpdateServiceResponse ActivateDoctor(int practiceID, int doctorID) => Activate("DOCTOR", doctorID);

        /// <summary>
        /// The practice's active providers (not referring ones).
        /// </summary>
        public GenericResponse<int> GetActiveDoctorsForPractice(int practiceID)
        {
            Session();
            return Store.Copy("DOCTOR", Store.And(Store.Eq("PracticeID", practiceID), "Active = true AND External = false")).Rows.Count;
        }

        public GenericResponse<int> GetInactiveDoctorsForPractice(int practiceID) => throw Uncalled();

        public GenericResponse<int> GetActivePracticesForCustomer()
        {
            return Store.Copy("PRACTICE", Store.And(Store.Eq("CustomerID", Session().CustomerId), "Active = true")).Rows.Count;
        }

        public GenericResponse IsDoctorReactivationAllowed(int doctorID) => ReactivationAllowed("ProviderID", doctorID);
        public GenericResponse IsPracticeReactivationAllowed(int practiceID) => ReactivationAllowed("PracticeID", practiceID);

        /// <summary>
        /// Whether the reason given (its DEACTIVATIONTOPIC) marks a lead for the billing service.
        /// </summary>
        public GenericResponse IsPotentialBillingLead(int responseID)
        {
            Session();
            object topic = Store.Value(Responses, responseID, "TopicID");
            return new GenericResponse(topic != null && true.Equals(Store.Value("DEACTIVATIONTOPIC", topic, "BillingLead")));
        }

        public UpdateServiceResponse UpdateBillingLead(int responseID)
        {
            Session();
            return Set(Responses, responseID, "BillingLead", true) == 0 ? new UpdateServiceResponse(null, "The deactivation answer no longer exists.") : new UpdateServiceResponse(responseID);
        }

        /// <summary>
        /// The national NPI registry is an outside service the stand-in cannot reach: the answer
        /// says so (Error), so no discount is verified.
        /// </summary>
        public GenericResponse<NpiLookupResponse> VerifyMidlevelDiscount(string NPI)
        {
            Session();
            return new NpiLookupResponse { Error = "The NPI registry is not available." };
        }

        public UpdateServiceResponse UpdateMidlevelDoctor(int doctorID)
        {
            Session();
            return new UpdateServiceResponse(null, "The NPI registry is not available, so the provider cannot be verified as a mid-level provider.");
        }
    }
}
