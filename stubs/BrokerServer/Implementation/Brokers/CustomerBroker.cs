// Stands in for the broker server's CustomerBroker (serves ICustomerBroker from the in-memory Store).
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class CustomerBroker : BrokerBase, ICustomerBroker
    {
        private const string Customer = "CustomerTable";

        public CreateServiceResponse CreateCustomerOrder() => throw Uncalled();
        public UpdateServiceResponse UpdateCustomerOrder(DataSet data) => throw Uncalled();
        public QueryServiceResponse GetCustomerSummary(SearchCriteria sc) => throw NotYet();
        
        public QueryServiceResponse GetCustomerDetail(int customerID)
        {
            Session();
            return Query(Store.Get(Customer, customerID));
        }

        /// <summary>
        /// Whether the terms of service must be shown to the user (never: the stand-in has no
        /// contract kinds).
        /// </summary>
        public QueryServiceResponse GetKMBToSCustomerDetail(int customerID, int UserID)
        {
            Session();
            var details = new DataTable("KMBToSDetails");
            details.Columns.Add("showToS", typeof(bool));
            details.Columns.Add("ContractType", typeof(bool));
            details.Columns.Add("isCustomerAdmin", typeof(bool));
            details.Rows.Add(false, false, false);
            details.AcceptChanges();
            return Query(details);
        }

        public UpdateServiceResponse UpdateToSKMBCustomerUserDetails(int customerID, int userID, string practiceName, int practiceID, bool userIsCustomerAdmin, bool tosAcceptanceState) => throw NotYet();
        public QueryServiceResponse GetCustomerDetailAbridged(int customerID) => throw Uncalled();
        public UpdateServiceResponse DeleteCustomer(int customerID) => throw NotYet();
        public CreateServiceResponse CreateCustomerDetail() => throw Uncalled();
        public UpdateServiceResponse UpdateCustomerDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse CreateCustomerDatabase( int customerID, string contactPasswordHash) => throw Uncalled();
        public UpdateServiceResponse CreateCustomerDatabase( int customerID, string contactPasswordHash, bool allowExistingEmail) => throw Uncalled();
        public GenericResponse<int> GetNextCustomerID(bool prepopulate) => throw NotYet();
        public UpdateServiceResponse InitializeCustomerDatabase(int customerID, string contactPasswordHash) => throw NotYet();
        public QueryServiceResponse GetUserByEmailAddress(string emailAddress) => throw Uncalled();
        public CreateServiceResponse CreateCustomerKey(int customerID, string customerKey) => throw Uncalled();
        public QueryServiceResponse GetSignupSettings() => throw NotYet();
        public GenericResponse UpdateSignupSettings(DataSet data) => throw NotYet();
        
        /// <summary>
        /// The signed-in customer's claim and account settings (ClaimSettings, its CustomerTable
        /// row) and the clearinghouses it uses (ClearinghouseSettings).
        /// </summary>
        public QueryServiceResponse GetClaimSettings()
        {
            int customerId = Session().CustomerId;
            return Query(Store.Copy(Customer, Store.Eq("CustomerID", customerId), null, "ClaimSettings"),
                Store.Copy("CLEARINGHOUSESETTING", Store.Eq("CustomerID", customerId), null, "ClearinghouseSettings"));
        }

        public UpdateServiceResponse UpdateClaimSettings(int claimSettingEdition)
        {
            DataSet data = Store.Get(Customer, Session().CustomerId);
            data.Tables[0].Rows[0]["ClaimSettingEdition"] = claimSettingEdition;
            return new UpdateServiceResponse(Store.Save(data, Customer));
        }

        
        /// <summary>
        /// Whether the signed-in customer wants its users on a United States time zone.
        /// </summary>
        public QueryServiceResponse GetTimeZoneEnforceFlag()
        {
            return Query(Store.Copy(Customer, Store.Eq("CustomerID", Session().CustomerId), null, "TimeZoneEnforce"));
        }

        public GenericResponse OptUserOutOfPracticeFusionByEmail(string emailAddress) => throw Uncalled();
        public QueryServiceResponse GetCustomerReferral(string referralCode) => throw Uncalled();
        public CreateServiceResponse CreateCustomerReferrals(DataSet data) => throw Uncalled();
        public QueryServiceResponse GetNewsletterSubscription(string emailAddress) => throw Uncalled();
        public GenericResponse<bool> CreateNewsletterSubscription(string emailAddress, System.DateTime datetime, bool physicianPractice, bool billingService) => throw Uncalled();
        public GenericResponse<int> GetPromoCodeID(string PromoCode) => throw Uncalled();
        public GenericResponse<int> GetGrantPricingID(string grantCode) => throw Uncalled();
        public QueryServiceResponse GetPartners() => throw NotYet();
        
        /// <summary>
        /// The feature switches on for the customer (CUSTOMERFEATURE).
        /// </summary>
        public GenericResponse<List<string>> GetFeatures(int customerId)
        {
            Session();
            return Store.Copy("CUSTOMERFEATURE", Store.Eq("CustomerID", customerId)).Rows.Cast<DataRow>().Select(r => (string)r["FeatureName"]).ToList();
        }

        public QueryServiceResponse GetClearinghouseConnectionSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetClearinghouseConnectionDetail(int clearinghouseConnectionID) => throw NotYet();
        public CreateServiceResponse CreateClearinghouseConnectionDetail() => throw NotYet();
        public UpdateServiceResponse UpdateClearingConnectionDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteClearinghouseConnection(int clearinghouseConnectionID) => throw NotYet();

        /// <summary>
        /// The schema of the machine inventory the client reports after sign-in.
        /// </summary>
        public QueryServiceResponse GetEmptyInventory()
        {
            Session();
            return Query(Store.Blank("INVENTORY"));
        }

        public UpdateServiceResponse UpdateInventory(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, "INVENTORY"));
        }

        public GenericResponse<bool> IsTieredPricing(int customerId, int editionSetId) => throw Uncalled();
    }
}
