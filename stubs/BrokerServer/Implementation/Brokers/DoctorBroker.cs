// Stands in for the broker server's DoctorBroker (serves IDoctorBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class DoctorBroker : BrokerBase, IDoctorBroker
    {
        private const string Doctor = "DOCTOR", Department = "DEPARTMENT", ClaimsSettings = "ClaimsSettings";

        /// <summary>
        /// The columns each ProviderSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "DoctorName", new[] { "DisplayName" } },
            { "DoctorWorkPhone", new[] { "WorkPhone" } },
            { "DoctorMobilePhone", new[] { "MobilePhone" } },
            { "DoctorHomePhone", new[] { "HomePhone" } },
            { "DoctorEmail", new[] { "EmailAddress" } },
            { "DoctorNPI", new[] { "NPI" } },
            { "DoctorSSN", new[] { "SSN" } },
        };

        private static readonly Dictionary<string, string[]> DepartmentDomains = new Dictionary<string, string[]>
        {
            { "DepartmentName", new[] { "Name" } },
            { "DepartmentDescription", new[] { "Description" } },
        };

        private static readonly Dictionary<string, string[]> TaxonomyDomains = new Dictionary<string, string[]>
        {
            { "TaxonomyCode", new[] { "TaxonomyCode" } },
            { "TaxonomySpecialtyName", new[] { "TaxonomySpecialtyName" } },
            { "TaxonomyCodeClassification", new[] { "TaxonomyCodeClassification" } },
        };

        private static readonly string[] OwnProviders = { "Internal", "Provider", "Doctor", "InternalProvider", "IndividualOnly", "AllRendering", "OnlyRenderingProviders" };
        private static readonly string[] ReferringProviders = { "External", "ReferringProvider", "Referral", "ReferringPhysician", "Referring", "ReferringOnly" };

        /// <summary>
        /// The practice's providers (DOCTORS) with their display names, of the kind the filters name
        /// (DoctorFilterType: the practice's own providers, e.g. Internal, Doctor or AllRendering,
        /// or referring ones, e.g. External or Referring; ActiveFilterType: Active, Inactive).
        /// </summary>
        internal static DataTable DoctorRows(int practiceID, string doctorFilter, string activeFilter)
        {
            string kind = OwnProviders.Contains(doctorFilter) ? "External = false" : ReferringProviders.Contains(doctorFilter) ? "External = true" : null;
            string active = activeFilter == "Active" || activeFilter == "ActiveOnly" ? "Active = true" : activeFilter == "Inactive" ? "Active = false" : null;
            DataTable doctors = Store.Copy(Doctor, Store.And(Store.Eq("PracticeID", practiceID), kind, active), "LastName, FirstName", "DOCTORS");
            Records.Fill(doctors, "DisplayName", typeof(string), Records.DoctorName);
            Store.Join(doctors, Department, "DepartmentID", "DepartmentName=Name");
            return Store.Loose(Store.Join(doctors, "TAXONOMYCODE", "TaxonomyCode", "SpecialtyName=TaxonomySpecialtyName"));
        }

        public QueryServiceResponse GetDoctorSummary(int practiceID, SearchCriteria sc) => GetDoctorSummary(practiceID, sc, "All", "All");

        public QueryServiceResponse GetDoctorSummary(int practiceID, SearchCriteria sc, string doctorFilterType, string activeFilterType)
        {
            Session();
            return Store.Search(DoctorRows(practiceID, doctorFilterType, activeFilterType), sc, null, "LastName, FirstName", Domains);
        }

        /// <summary>
        /// The practice's own providers, active or not (ActiveDoctor), as the option lists show them.
        /// </summary>
        public QueryServiceResponse GetDoctorSummaryAbridged(int practiceID)
        {
            Session();
            return Query(Records.Fill(DoctorRows(practiceID, "Internal", "All"), "ActiveDoctor", typeof(bool), r => r["Active"]));
        }

        public QueryServiceResponse GetDoctorDetail(int doctorID) => GetDoctorDetail(doctorID, false);

        /// <summary>
        /// The provider (DOCTOR), its claim settings (ClaimsSettings, with payer, location and
        /// specialty names), the customer's users a provider can be linked to (USERS) and the
        /// practice's name and address that an override starts from (PracticeInfo).
        /// </summary>
        public QueryServiceResponse GetDoctorDetail(int doctorID, bool includeUserNameData)
        {
            var session = Session();
            DataTable doctor = Store.Copy(Doctor, Store.Eq("DoctorID", doctorID));
            if (doctor.Rows.Count == 0)
                return QueryRefused("The provider no longer exists.");
            var data = new DataSet();
            data.Tables.Add(Described(doctor));
            data.Tables.Add(Users(session.CustomerId));
            data.Tables.Add(Settings(Store.Copy(ClaimsSettings, Store.Eq("DoctorID", doctorID))));
            PracticeInfo(data, doctor.Rows[0]["PracticeID"]);
            return Query(Store.Editable(data));
        }

        /// <summary>
        /// The provider with the specialty's name as the screen shows it (TaxonomyDescription, as
        /// the taxonomy selector gives it), the linked user's name (UserName) and the practice's NPI
        /// and EIN that its claims bill as a group (GroupNPI, GroupEIN); none is saved.
        /// </summary>
        private static DataTable Described(DataTable doctor)
        {
            doctor.Columns.Add("TaxonomyDescription", typeof(string));
            doctor.Columns.Add("UserName", typeof(string));
            doctor.Columns.Add("GroupNPI", typeof(string));
            doctor.Columns.Add("GroupEIN", typeof(string));
            foreach (DataRow row in doctor.Rows)
            {
                object name = row["TaxonomyCode"] == DBNull.Value ? null : Store.Value("TAXONOMYCODE", row["TaxonomyCode"], "TaxonomySpecialtyName");
                object classification = row["TaxonomyCode"] == DBNull.Value ? null : Store.Value("TAXONOMYCODE", row["TaxonomyCode"], "TaxonomyCodeClassification");
                row["TaxonomyDescription"] = name == null ? DBNull.Value : name + (classification == null ? "" : " -- " + classification);
                row["UserName"] = row["UserID"] == DBNull.Value ? null : Store.Value("USERS", row["UserID"], "UserName");
                row["GroupNPI"] = Store.Value("PRACTICE", row["PracticeID"], "NPI");
                row["GroupEIN"] = Store.Value("PRACTICE", row["PracticeID"], "EIN");
            }
            doctor.AcceptChanges();
            return doctor;
        }

        /// <summary>
        /// The users a provider can be linked to, as the user list shows them: a first entry with
        /// no user (Id null), then the customer's active users (Id, DisplayName "Last, First
        /// (user name)", their email as Email; no password columns).
        /// </summary>
        private static DataTable Users(int customerID)
        {
            DataTable users = new DataTable("USERS");
            users.Columns.Add("Id", typeof(int));
            users.Columns.Add("DisplayName", typeof(string));
            users.Columns.Add("UserName", typeof(string));
            users.Columns.Add("FirstName", typeof(string));
            users.Columns.Add("LastName", typeof(string));
            users.Columns.Add("Email", typeof(string));
            users.Rows.Add(null, "(no user)", null, null, null, null);
            lock (Store.Sync)
                foreach (DataRow link in Store.Table("USERCUSTOMER").Select(Store.Eq("CustomerID", customerID)))
                {
                    DataRow user = Records.Find("USERS", link["UserID"]);
                    if (user != null && true.Equals(user["Active"]))
                        users.Rows.Add(user["UserID"], user["LastName"] + ", " + user["FirstName"] + " (" + user["UserName"] + ")", user["UserName"], user["FirstName"], user["LastName"], user["EmailAddress"]);
                }
            return users;
        }

        /// <summary>
        /// A provider saved with the new-user entry (UserID -1) gets a new user account of the
        /// customer, named by the provider's email, with no role (no permissions), linked to the
        /// practice.
        /// </summary>
        private static void NewUsers(DataTable doctors, int customerID)
        {
            foreach (DataRow doctor in doctors.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && (-1).Equals(r["UserID"])))
            {
                string email = Convert.ToString(doctor["EmailAddress"]);
                int user = Store.Add("USERS", new { UserName = email, EmailAddress = email, FirstName = doctor["FirstName"], LastName = doctor["LastName"], UserGUID = Guid.NewGuid(), Active = true, PasswordExpired = true });
                Store.Add("USERCUSTOMER", new { UserID = user, CustomerID = customerID });
                Store.Add("USERPRACTICE", new { UserID = user, PracticeID = doctor["PracticeID"] });
                doctor["UserID"] = user;
            }
        }

        private static DataTable Settings(DataTable settings)
        {
            // New settings bill with the group and individual NPI and with the EIN (1 in both lists).
            settings.Columns["ClaimSettingsNPITypeID"].DefaultValue = 1;
            settings.Columns["ClaimSettingsTaxIDTypeID"].DefaultValue = 1;
            Store.Join(settings, "INSURANCECOMPANY", "InsuranceCompanyID", "InsuranceCompanyName");
            Store.Join(settings, "TAXONOMYCODE", "TaxonomyCode", "TaxonomySpecialtyName", "TaxonomyCodeClassification");
            // How a setting bills, as the override screen writes it on save (not saved).
            Records.Fill(settings, "TaxIDDisplay", typeof(string), r => true.Equals(r["TaxIDOverrideFlag"]) ? "Other" : 1.Equals(r["ClaimSettingsTaxIDTypeID"]) ? "EIN" : "SSN");
            Records.Fill(settings, "NPIDisplay", typeof(string), r => true.Equals(r["NPIOverrideFlag"]) ? "Other" : 1.Equals(r["ClaimSettingsNPITypeID"]) ? "Group and Individual" : "Individual");
            return Store.Join(settings, "SERVICELOCATIONS", "LocationID", "ServiceLocationName=Name");
        }

        /// <summary>
        /// The practice's name and address (PracticeInfo), which a new claim settings override
        /// starts from; on each claim setting the same as Orig... columns, which an override
        /// unticked goes back to, and NewRec (false), which marks the override being added.
        /// </summary>
        private static void PracticeInfo(DataSet data, object practiceID)
        {
            DataTable info = new DataView(Store.Copy("PRACTICE", Store.Eq("PracticeID", practiceID)))
                .ToTable("PracticeInfo", false, "Name", "AddressLine1", "AddressLine2", "City", "State", "ZipCode", "Country");
            data.Tables.Add(info);
            foreach (DataColumn column in info.Columns)
                Records.Fill(data.Tables[ClaimsSettings], "Orig" + column.ColumnName, typeof(string), r => info.Rows[0][column]);
            Records.Fill(data.Tables[ClaimsSettings], "NewRec", typeof(bool), r => false);
        }

        /// <summary>
        /// A new provider of the practice: the provider, its claim settings, the users and the
        /// practice's name and address (PracticeInfo).
        /// </summary>
        public CreateServiceResponse CreateDoctorDetail(int practiceID)
        {
            var session = Session();
            DataSet data = Store.Blank(Doctor, ClaimsSettings);
            Described(data.Tables[Doctor]);
            Settings(data.Tables[ClaimsSettings]);
            data.Tables[Doctor].Columns["PracticeID"].DefaultValue = practiceID;
            data.Tables.Add(Users(session.CustomerId));
            PracticeInfo(data, practiceID);
            return new CreateServiceResponse(data);
        }

        /// <summary>
        /// Saves a provider and its claim settings; the provider's id comes first. A new referring
        /// provider is active at once; the practice's own providers are activated through the
        /// account (a subscription step).
        /// </summary>
        public UpdateServiceResponse UpdateDoctorDetail(DataSet data)
        {
            var session = Session();
            DataTable doctors = data.Tables[Doctor];
            if (doctors != null)
            {
                if (doctors.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted && (-1).Equals(r["UserID"]) && !Convert.ToString(r["EmailAddress"]).Contains("@")))
                    return new UpdateServiceResponse(null, "Error: User account could not be created at this time: the provider has no email address.");
                NewUsers(doctors, session.CustomerId);
                foreach (DataRow added in doctors.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
                {
                    added["DoctorGuid"] = Guid.NewGuid();
                    if (true.Equals(added["External"]))
                        added["Active"] = true;
                }
            }
            return new UpdateServiceResponse(Store.Save(data, Doctor, ClaimsSettings));
        }

        /// <summary>
        /// Deletes a provider with its claim settings, unless encounters or appointments name it.
        /// </summary>
        public UpdateServiceResponse DeleteDoctor(int doctorID, int practiceID)
        {
            Session();
            lock (Store.Sync)
            {
                if (Store.Table("ENCOUNTER").Select(Store.Eq("RenderingProviderID", doctorID) + " OR " + Store.Eq("SupervisingProviderID", doctorID) + " OR " + Store.Eq("ReferringPhysicianID", doctorID)).Length > 0
                    || Store.Table("AppointmentDetailResource").Select(Store.And("AppointmentResourceTypeID = 1", Store.Eq("ResourceID", doctorID))).Length > 0)
                    return new UpdateServiceResponse(null, "The provider cannot be deleted because encounters or appointments name it.");
                foreach (DataRow setting in Store.Table(ClaimsSettings).Select(Store.Eq("DoctorID", doctorID)))
                    setting.Delete();
                Store.Table(ClaimsSettings).AcceptChanges();
                string refused = Store.Delete(Doctor, doctorID);
                return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
            }
        }

        public QueryServiceResponse GetDepartmentSummary(int practiceID)
        {
            Session();
            return Query(Store.Loose(Store.Copy(Department, Store.Eq("PracticeID", practiceID), "Name", "DEPARTMENTS")));
        }

        public QueryServiceResponse GetDepartmentSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            return Store.Search(Department, sc, Store.Eq("PracticeID", practiceID), "Name", DepartmentDomains);
        }

        public QueryServiceResponse GetDepartmentDetail(int departmentID)
        {
            Session();
            DataSet data = Store.Get(Department, departmentID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The department no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateDepartmentDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Department));
        }

        public UpdateServiceResponse UpdateDepartmentDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Department));
        }

        /// <summary>
        /// Deletes a department; its providers keep none.
        /// </summary>
        public UpdateServiceResponse DeleteDepartment(int departmentID)
        {
            Session();
            lock (Store.Sync)
            {
                Store.Update(Doctor, Store.Eq("DepartmentID", departmentID), new { DepartmentID = (object)null });
                string refused = Store.Delete(Department, departmentID);
                return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
            }
        }

        /// <summary>
        /// The provider taxonomy codes (TAXONOMYCODES) that match the search.
        /// </summary>
        public QueryServiceResponse GetProviderTaxonomyCodeSummary(SearchCriteria sc)
        {
            Session();
            int total;
            DataTable codes = Store.Search("TAXONOMYCODE", sc, null, "TaxonomyCode", TaxonomyDomains, out total, "TAXONOMYCODES");
            var data = new DataSet();
            data.Tables.Add(Store.Loose(codes));
            return sc == null ? new QueryServiceResponse(data) : new QueryServiceResponse(sc, data, total);
        }

        /// <summary>
        /// Whether the provider marketing product is on (a product check: never).
        /// </summary>
        public QueryServiceResponse IsMarketingProductEnabledforProvider(int customerID, int practiceID)
        {
            Session();
            var product = new DataTable("MarketingProduct");
            product.Columns.Add("Enabled", typeof(bool));
            product.Rows.Add(false);
            return Query(product);
        }
    }
}
