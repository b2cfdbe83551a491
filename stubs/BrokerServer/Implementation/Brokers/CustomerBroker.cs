// Stands in for the broker server's CustomerBroker (serves ICustomerBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class CustomerBroker : BrokerBase, ICustomerBroker
    {
        private const string Customer = "CustomerTable", Connection = "CLEARINGHOUSECONNECTION";

        /// <summary>
        /// The columns each CustomerSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "ID", new[] { "CustomerID" } },
            { "CompanyName", new[] { "CompanyName" } },
            { "Address", new[] { "AddressLine1", "AddressLine2", "City", "State", "Zip" } },
            { "ContactName", new[] { "ContactFirstName", "ContactLastName" } },
            { "ContactPhone", new[] { "ContactPhone" } },
            { "Type", new[] { "CustomerType" } },
            { "ContactEmail", new[] { "ContactEmail" } },
        };

        /// <summary>
        /// The columns each ClearinghouseConnectionSearchQueryDomain searches (its own name).
        /// </summary>
        private static readonly Dictionary<string, string[]> ConnectionDomains = new[] { "ClearinghouseConnectionID", "SubmitterEtin", "SubmitterName", "SubmitterContactName", "SubmitterContactPhone",
            "SubmitterContactEmail", "SubmitterContactFax", "ReceiverName", "ClearinghouseConnectionName", "ReceiverEtin", "ClaimLogin", "ClaimPassword", "Notes" }.ToDictionary(c => c, c => new[] { c });

        public CreateServiceResponse CreateCustomerOrder() => throw Uncalled();
        public UpdateServiceResponse UpdateCustomerOrder(DataSet data) => throw Uncalled();
        /// <summary>
        /// The customers (service manager), with the zip code also as ZipCode.
        /// </summary>
        public QueryServiceResponse GetCustomerSummary(SearchCriteria sc)
        {
            Session();
            QueryServiceResponse found = Store.Search(Customer, sc, null, "CompanyName", Domains);
            found.Data.Tables[0].Columns.Add("ZipCode", typeof(string), "Zip");
            return found;
        }

        /// <summary>
        /// The customer (CustomerTable) with the lists its screen offers, its clearinghouse
        /// connection (ClearinghouseConnectionTable, its name also on the customer) and its
        /// cancellation answers; for a new customer (no record) the never-null columns of the empty
        /// table have their defaults. The customer database's password is not kept (empty).
        /// </summary>
        public QueryServiceResponse GetCustomerDetail(int customerID)
        {
            Session();
            DataSet data = Store.Get(Customer, customerID);
            Store.Join(data.Tables[0], Connection, "ClearinghouseConnectionID", "ClearinghouseConnectionName");
            data.Tables[0].Columns.Add("DatabasePassword", typeof(string));
            Tables.SetNotNullableDefaults(data.Tables[0]);
            foreach (string list in new[] { "DemographicMarketingSourceTable", "DemographicNumOfEmployeesTable", "DemographicNumOfUsersTable", "DemographicNumOfPhysiciansTable", "DemographicAnnualCompanyRevenueTable" })
                data.Tables.Add(Store.Copy(list));
            object connection = Store.Value(Customer, customerID, "ClearinghouseConnectionID");
            data.Tables.Add(Store.Copy(Connection, Store.Eq("ClearinghouseConnectionID", connection ?? -1), null, "ClearinghouseConnectionTable"));
            data.Tables.Add(Store.Copy("DEACTIVATIONRESPONSE", Store.And(Store.Eq("CustomerID", customerID), "ProviderID IS NULL AND PracticeID IS NULL"), "CreatedDate", "CustomerCancellationReasons"));
            return Query(data);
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

        /// <summary>
        /// Records the user's answer to the terms of service (TOSACCEPTANCE).
        /// </summary>
        public UpdateServiceResponse UpdateToSKMBCustomerUserDetails(int customerID, int userID, string practiceName, int practiceID, bool userIsCustomerAdmin, bool tosAcceptanceState)
        {
            Session();
            DataSet data = Store.Blank("TOSACCEPTANCE");
            data.Tables[0].Rows.Add(null, customerID, userID, practiceID, practiceName, userIsCustomerAdmin, tosAcceptanceState, DateTime.Now);
            return new UpdateServiceResponse(Store.Save(data, "TOSACCEPTANCE"));
        }
        public QueryServiceResponse GetCustomerDetailAbridged(int customerID) => throw Uncalled();
        public UpdateServiceResponse DeleteCustomer(int customerID)
        {
            Session();
            return GeneralBroker.Remove(Customer, customerID);
        }
        public CreateServiceResponse CreateCustomerDetail() => throw Uncalled();
        public UpdateServiceResponse UpdateCustomerDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Customer));
        }
        public UpdateServiceResponse CreateCustomerDatabase( int customerID, string contactPasswordHash) => throw Uncalled();
        public UpdateServiceResponse CreateCustomerDatabase( int customerID, string contactPasswordHash, bool allowExistingEmail) => throw Uncalled();
        /// <summary>
        /// Opens a new customer record (filled in by UpdateCustomerDetail) and answers its id.
        /// </summary>
        public GenericResponse<int> GetNextCustomerID(bool prepopulate)
        {
            Session();
            DataSet data = Store.Blank(Customer);
            DataRow row = data.Tables[0].NewRow();
            row["CompanyName"] = "";
            row["CreatedDate"] = DateTime.Now;
            row["Prepopulated"] = prepopulate;
            row["Cancelled"] = false;
            row["PastDue"] = true;
            row["LockedForPastDuePayment"] = false;
            data.Tables[0].Rows.Add(row);
            return Store.Save(data, Customer)["CustomerID"];
        }

        /// <summary>
        /// Sets up a new customer: its security settings and its contact user (the contact email
        /// as user name, with the password hash), or, when a user of that name exists, links that
        /// user. GeneratedID is the new user's id, 0 when an existing user was linked.
        /// </summary>
        public UpdateServiceResponse InitializeCustomerDatabase(int customerID, string contactPasswordHash)
        {
            Session();
            string email = Convert.ToString(Store.Value(Customer, customerID, "ContactEmail"));
            if (email.Length == 0)
                return new UpdateServiceResponse(null, "The customer has no contact email address.");
            var data = new DataSet();
            if (Store.Copy("SECURITYSETTING", Store.Eq("CustomerID", customerID)).Rows.Count == 0)
            {
                data.Merge(Store.Blank("SECURITYSETTING"));
                data.Tables["SECURITYSETTING"].Rows.Add(null, customerID, 8, true, false, false, false, 0, false, 90, 5, 30, 30, 30, email, Store.Value(Customer, customerID, "ContactPhone"));
            }
            DataTable existing = Store.Copy("USERS", Store.Eq("UserName", email));
            int userId = 0;
            if (existing.Rows.Count == 0)
            {
                data.Merge(Store.Blank("USERS"));
                DataRow user = data.Tables["USERS"].NewRow();
                user["UserName"] = user["EmailAddress"] = email;
                user["PasswordHash"] = contactPasswordHash;
                user["FirstName"] = Store.Value(Customer, customerID, "ContactFirstName");
                user["LastName"] = Store.Value(Customer, customerID, "ContactLastName");
                user["UserGUID"] = Guid.NewGuid();
                user["Active"] = true;
                user["LockedOut"] = false;
                user["FailedAttempts"] = 0;
                data.Tables["USERS"].Rows.Add(user);
            }
            IDictionary<string, int> ids = Store.Save(data, "SECURITYSETTING", "USERS");
            userId = ids.ContainsKey("UserID") ? ids["UserID"] : (int)existing.Rows[0]["UserID"];
            var links = new DataSet();
            links.Merge(Store.Blank("USERCUSTOMER", "USERPERMISSION"));
            links.Tables["USERCUSTOMER"].Rows.Add(userId, customerID);
            if (ids.ContainsKey("UserID"))
                links.Tables["USERPERMISSION"].Rows.Add(userId, "*", true);
            Store.Save(links, "USERCUSTOMER", "USERPERMISSION");
            return ids.ContainsKey("UserID") ? new UpdateServiceResponse(userId) : new UpdateServiceResponse();
        }
        public QueryServiceResponse GetUserByEmailAddress(string emailAddress) => throw Uncalled();
        public CreateServiceResponse CreateCustomerKey(int customerID, string customerKey) => throw Uncalled();
        /// <summary>
        /// The signed-in customer's sign-up settings (its CustomerTable row as SignupSettings).
        /// </summary>
        public QueryServiceResponse GetSignupSettings()
        {
            return Query(Store.Copy(Customer, Store.Eq("CustomerID", Session().CustomerId), null, "SignupSettings"));
        }

        public GenericResponse UpdateSignupSettings(DataSet data)
        {
            Session();
            data.Tables[0].TableName = Customer;
            Store.Save(data, Customer);
            return new GenericResponse(true);
        }
        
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
        public QueryServiceResponse GetPartners()
        {
            Session();
            return Query(Store.Copy("PARTNER", null, "PartnerName"));
        }
        
        /// <summary>
        /// The feature switches on for the customer (CUSTOMERFEATURE).
        /// </summary>
        public GenericResponse<List<string>> GetFeatures(int customerId)
        {
            Session();
            return Store.Copy("CUSTOMERFEATURE", Store.Eq("CustomerID", customerId)).Rows.Cast<DataRow>().Select(r => (string)r["FeatureName"]).ToList();
        }

        public QueryServiceResponse GetClearinghouseConnectionSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(Connection, sc, null, "ClearinghouseConnectionName", ConnectionDomains);
        }

        public QueryServiceResponse GetClearinghouseConnectionDetail(int clearinghouseConnectionID)
        {
            Session();
            DataSet data = Store.Get(Connection, clearinghouseConnectionID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The clearinghouse connection no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateClearinghouseConnectionDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Connection));
        }

        public UpdateServiceResponse UpdateClearingConnectionDetail(DataSet data)
        {
            Session();
            foreach (DataRow row in data.Tables[Connection].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified))
                row["ModifiedDate"] = DateTime.Now;
            return new UpdateServiceResponse(Store.Save(data, Connection));
        }

        public UpdateServiceResponse DeleteClearinghouseConnection(int clearinghouseConnectionID)
        {
            Session();
            return GeneralBroker.Remove(Connection, clearinghouseConnectionID);
        }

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
