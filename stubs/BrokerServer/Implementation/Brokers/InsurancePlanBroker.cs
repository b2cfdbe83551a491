// Stands in for the broker server's InsurancePlanBroker (serves IInsurancePlanBroker from the in-memory Store).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class InsurancePlanBroker : BrokerBase, IInsurancePlanBroker
    {
        internal const string Company = "INSURANCECOMPANY", Plan = "INSURANCEPLAN", Payer = "CLEARINGHOUSEPAYER";

        private static readonly string[] Address = { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" };

        /// <summary>
        /// The columns each InsuranceCompanySearchQueryDomain searches.
        /// </summary>
        internal static readonly Dictionary<string, string[]> CompanyDomains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "InsuranceCompanyName" } },
            { "Address", Address },
            { "Phone", new[] { "Phone" } },
            { "EDIPayerNumber", new[] { "EDIPayerNumber" } },
            { "Clearinghouse", new[] { "ClearinghousePayerDisplayName" } },
        };

        /// <summary>
        /// The columns each InsurancePlanSearchQueryDomain searches (PayerPlanName: the lookup's
        /// company or plan name).
        /// </summary>
        internal static readonly Dictionary<string, string[]> PlanDomains = new Dictionary<string, string[]>
        {
            { "InsuranceCompany", new[] { "InsuranceCompanyName" } },
            { "PlanName", new[] { "PlanName" } },
            { "PayerPlanName", new[] { "InsuranceCompanyName", "PlanName" } },
            { "Address", Address },
            { "Phone", new[] { "Phone" } },
            { "EDIPayerNumber", new[] { "EDIPayerNumber" } },
            { "Clearinghouse", new[] { "ClearinghousePayerDisplayName" } },
        };

        /// <summary>
        /// The columns each Clearinghouse payer query domain searches.
        /// </summary>
        internal static readonly Dictionary<string, string[]> PayerDomains = new Dictionary<string, string[]>
        {
            { "ClearinghousePayerID", new[] { "ClearinghousePayerID" } },
            { "PayerNumber", new[] { "PayerNumber" } },
            { "Name", new[] { "Name" } },
            { "Clearinghouse", new[] { "ClearinghouseName" } },
            { "StateSpecific", new[] { "StateSpecific" } },
        };

        /// <summary>
        /// The company columns a plan's answers carry.
        /// </summary>
        private static readonly string[] PlanCompanyColumns = { "InsuranceCompanyName", "EDIPayerNumber", "ClearinghousePayerID", "ClearinghousePayerDisplayName", "EClaimsRequiresEnrollment", "EClaimsEnrollmentStatusID", "InsuranceProgramCode", "DefaultAdjustmentCode" };

        /// <summary>
        /// The rows a browser's review code ("R" all practices, "" practice specific, null any)
        /// and show code (electronic payer connection "1"/"S" or not "0"/"NS"; enrollment
        /// required "RE", pending "PE", live "LE", test "TE"; "D" disabled) keep; with a
        /// practice, its own records and those of all practices.
        /// </summary>
        internal static string Scope(int? practiceID, string reviewCode, string showCode)
        {
            string show;
            switch (showCode)
            {
                case "1": case "S": show = "ClearinghousePayerID IS NOT NULL"; break;
                case "0": case "NS": show = "ClearinghousePayerID IS NULL"; break;
                case "RE": show = "EClaimsRequiresEnrollment = true"; break;
                case "PE": show = Store.Eq("EClaimsEnrollmentStatusID", 1); break;
                case "LE": show = Store.Eq("EClaimsEnrollmentStatusID", 2); break;
                case "TE": show = Store.Eq("EClaimsEnrollmentStatusID", 3); break;
                case "D": show = "EClaimsDisable = true"; break;
                default: show = null; break;
            }
            return Store.And(practiceID == null ? null : "ReviewCode = 'R' OR " + Store.Eq("PracticeID", practiceID.Value),
                reviewCode == null ? null : Store.Eq("ReviewCode", reviewCode), show);
        }

        internal static QueryServiceResponse CompanySummary(SearchCriteria sc, int? practiceID, string reviewCode, string showCode)
        {
            Session();
            DataTable companies = Store.Join(Store.Copy(Company, null, null, "INSURANCECOMPANIES"), "PRACTICE", "CreatedPracticeID", "CreatorPractice=Name");
            return Store.Search(Store.Deletable(companies, Company), sc, Scope(practiceID, reviewCode, showCode), "InsuranceCompanyName", CompanyDomains);
        }

        internal static QueryServiceResponse PlanSummary(SearchCriteria sc, int? practiceID, string reviewCode, string showCode)
        {
            Session();
            DataTable plans = Store.Join(Store.Join(Store.Copy(Plan, null, null, "INSURANCEPLANS"), Company, "InsuranceCompanyID", PlanCompanyColumns), "PRACTICE", "CreatedPracticeID", "CreatorPractice=Name");
            return Store.Search(Store.Deletable(plans, Plan), sc, Scope(practiceID, reviewCode, showCode), "InsuranceCompanyName, PlanName", PlanDomains);
        }

        /// <summary>
        /// A company or plan record with what its detail screen reads beside the stored columns:
        /// whether it may be deleted, whether its scope may change (created in a practice), the
        /// creating practice's name.
        /// </summary>
        private static DataTable Detail(string table, int id)
        {
            DataTable record = Store.Deletable(Store.Copy(table, Store.Eq(Store.Key(table), id)), table);
            record.Columns.Add("CanChangeScope", typeof(bool), "ISNULL(CreatedPracticeID, 0) > 0");
            return Store.Join(record, "PRACTICE", "CreatedPracticeID", "CreatorPractice=Name");
        }

        internal static QueryServiceResponse CompanyDetail(int companyID)
        {
            Session();
            DataTable company = Detail(Company, companyID);
            if (company.Rows.Count == 0)
                return QueryRefused("The insurance company no longer exists.");
            return Query(company, Practices(company.Rows[0], "InsuranceCompanyPractices"));
        }

        /// <summary>
        /// The practices that see a company or plan: all of the customer's for "R", else the one
        /// it belongs to (none for a new one, not saved yet: null); with its preferred electronic
        /// payer source (none).
        /// </summary>
        private static DataTable Practices(DataRow record, string name)
        {
            string filter = record == null ? "1 = 0" : Convert.ToString(record["ReviewCode"]) == "R" ? null : Store.Eq("PracticeID", record["PracticeID"]);
            DataTable practices = Store.Copy("PRACTICE", filter, "Name", name);
            foreach (DataColumn column in practices.Columns.Cast<DataColumn>().ToArray())
                if (column.ColumnName != "PracticeID" && column.ColumnName != "Name")
                    practices.Columns.Remove(column);
            practices.Columns.Add("PreferredPayerSourceID", typeof(int));
            return practices;
        }

        internal static QueryServiceResponse PlanDetail(int planID)
        {
            Session();
            DataTable plan = Store.Join(Detail(Plan, planID), Company, "InsuranceCompanyID", PlanCompanyColumns);
            return plan.Rows.Count == 0 ? QueryRefused("The insurance plan no longer exists.") : Query(plan);
        }

        internal static CreateServiceResponse Create(string table)
        {
            Session();
            DataSet blank = Store.Blank(table);
            blank.Tables[0].Columns.Add("Deletable", typeof(bool)).DefaultValue = true;
            blank.Tables[0].Columns.Add("CanChangeScope", typeof(bool));
            blank.Tables[0].Columns.Add("CreatorPractice", typeof(string));
            if (table == Plan)
                blank.Tables[0].Columns.Add("InsuranceCompanyName", typeof(string));
            else
                blank.Tables.Add(Practices(null, "InsuranceCompanyPractices"));
            return new CreateServiceResponse(blank);
        }

        internal static UpdateServiceResponse Update(DataSet data, string table)
        {
            Session();
            return Saved(data, table);
        }

        internal static UpdateServiceResponse Delete(string table, int id)
        {
            Session();
            return Deleted(table, id);
        }

        /// <summary>
        /// Folds the listed records (ids, the target's own among them) into the target.
        /// </summary>
        internal static UpdateServiceResponse Merge(string table, int id, IList mergeList)
        {
            Session();
            if (Store.Value(table, id, Store.Key(table)) == null)
                return new UpdateServiceResponse(null, "The record to merge into no longer exists.");
            Store.Merge(table, id, mergeList.Cast<object>().Select(Convert.ToInt32));
            return new UpdateServiceResponse(id);
        }

        /// <summary>
        /// The clearinghouse payer list with the flags the payer selector reads as "yes"/"no".
        /// </summary>
        internal static QueryServiceResponse PayerSummary(SearchCriteria sc, string filter)
        {
            Session();
            DataTable payers = Store.Copy(Payer, null, null, "CLEARINGHOUSEPAYERS");
            foreach (string flag in new[] { "IsEnrollmentRequired", "IsAuthorizationRequired" })
            {
                payers.Columns[flag].ColumnName = flag + "Flag";
                payers.Columns.Add(flag, typeof(string), "IIF(" + flag + "Flag, 'yes', 'no')");
            }
            return Store.Search(payers, sc, filter, "Name", PayerDomains);
        }

        public QueryServiceResponse GetInsurancePlanSummary(SearchCriteria sc) => PlanSummary(sc, null, null, null);
        public QueryServiceResponse GetInsurancePlanSummary(string reviewCode, string showCode, SearchCriteria sc) => PlanSummary(sc, null, reviewCode, showCode);
        public QueryServiceResponse GetInsurancePlanSummary(int practiceID, string reviewCode, string showCode, SearchCriteria sc) => PlanSummary(sc, practiceID, reviewCode, showCode);
        public QueryServiceResponse GetInsurancePlanPractices(int planID, SearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetInsurancePlanDetail(int planID) => PlanDetail(planID);
        public QueryServiceResponse GetInsurancePlanDetail(int planID, int practiceID) => PlanDetail(planID);
        public CreateServiceResponse CreateInsurancePlanDetail() => Create(Plan);
        public UpdateServiceResponse UpdateInsurancePlanDetail(DataSet data) => Update(data, Plan);
        public UpdateServiceResponse DeleteInsurancePlan(int planID) => Delete(Plan, planID);
        public UpdateServiceResponse DeleteInsurancePlan(int planID, int practiceID) => Delete(Plan, planID);
        public UpdateServiceResponse MergeInsuranceCompanies(int insuranceCompanyID, IList mergeList) => Merge(Company, insuranceCompanyID, mergeList);
        public UpdateServiceResponse MergeInsurancePlans(int planID, IList mergeList) => Merge(Plan, planID, mergeList);

        /// <summary>
        /// QueryDomain and Query ride in the parameters; ClearinghouseID keeps one clearinghouse's
        /// payers.
        /// </summary>
        public QueryServiceResponse GetClearinghousePayerSummary(ParameterizedSearchCriteria sc)
        {
            var criteria = new SearchCriteria { StartRecord = sc.StartRecord, MaxRecords = sc.MaxRecords, Query = sc.QueryParameters["Query"] as string, QueryDomain = sc.QueryParameters["QueryDomain"] as string };
            object clearinghouse = sc.QueryParameters["ClearinghouseID"];
            QueryServiceResponse page = PayerSummary(criteria, clearinghouse == null ? null : Store.Eq("ClearinghouseID", Convert.ToInt32(clearinghouse)));
            return new QueryServiceResponse(sc, page.Data, page.TotalRecords);
        }

        public QueryServiceResponse GetInsuranceCompanySummary(SearchCriteria sc) => CompanySummary(sc, null, null, null);
        public QueryServiceResponse GetInsuranceCompanySummary(string reviewCode, string showCode, SearchCriteria sc) => CompanySummary(sc, null, reviewCode, showCode);
        public QueryServiceResponse GetInsuranceCompanySummary(int practiceID, string reviewCode, string showCode, SearchCriteria sc) => CompanySummary(sc, practiceID, reviewCode, showCode);

        public QueryServiceResponse GetInsuranceCompanyPractices(int companyID, SearchCriteria sc)
        {
            Session();
            DataTable company = Store.Copy(Company, Store.Eq("InsuranceCompanyID", companyID));
            if (company.Rows.Count == 0 && companyID > 0)
                return QueryRefused("The insurance company no longer exists.");
            return Store.Search(Practices(company.Rows.Count == 0 ? null : company.Rows[0], "PRACTICES"), sc, null, "Name", new Dictionary<string, string[]> { { "Name", new[] { "Name" } } });
        }

        public QueryServiceResponse GetICD10DateFromClearinghousePayersList(int clearingHousePayerID)
        {
            Session();
            return Query(Store.Copy(Payer, Store.Eq("ClearinghousePayerID", clearingHousePayerID)));
        }

        public QueryServiceResponse GetInsuranceCompanyDetail(int companyID) => CompanyDetail(companyID);
        public QueryServiceResponse GetInsuranceCompanyDetail(int companyID, int practiceID) => CompanyDetail(companyID);
        public CreateServiceResponse CreateInsuranceCompanyDetail() => Create(Company);
        public UpdateServiceResponse UpdateInsuranceCompanyDetail(DataSet data) => Update(data, Company);
        public UpdateServiceResponse DeleteInsuranceCompany(int companyID) => Delete(Company, companyID);
        public UpdateServiceResponse DeleteInsuranceCompany(int companyID, int practiceID) => Delete(Company, companyID);
    }
}
