// Stands in for the broker server's PracticeBroker (serves IPracticeBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class PracticeBroker : BrokerBase, IPracticeBroker
    {
        private const string Practice = "PRACTICE";

        /// <summary>
        /// The columns each PracticeSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "Name" } },
            { "PracticeName", new[] { "Name" } },
            { "PracticeAddress", new[] { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" } },
            { "PracticePhone", new[] { "Phone" } },
            { "PracticeEdition", new[] { "EditionTypeName" } },
            { "PracticeActive", new[] { "Active" } },
        };

        /// <summary>
        /// The practice's PRACTICE row as one table of the given name (its settings are columns of
        /// that row); a refusal when the practice is not the signed-in customer's.
        /// </summary>
        private static QueryServiceResponse PracticeRow(int practiceID, string name)
        {
            DataTable practice = Store.Copy(Practice, Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("CustomerID", Session().CustomerId)), null, name);
            return practice.Rows.Count == 0 ? QueryRefused("The practice no longer exists.") : Query(practice);
        }

        
        /// <summary>
        /// The signed-in customer's active practices (PRACTICES) and what each edition includes
        /// (EditionTypeSoftwareFeature).
        /// </summary>
        public QueryServiceResponse GetPracticeSummary(string username)
        {
            int customerId = Session().CustomerId;
            return Query(Store.Copy(Practice, Store.And(Store.Eq("CustomerID", customerId), "Active = true"), "Name", "PRACTICES"),
                Store.Copy("EditionTypeSoftwareFeature"));
        }

        public QueryServiceResponse GetPracticeSummary(SearchCriteria sc)
        {
            return Store.Search(Practice, sc, Store.Eq("CustomerID", Session().CustomerId), "Name", Domains);
        }

        public QueryServiceResponse GetPracticeDetail(int practiceID) => PracticeRow(practiceID, Practice);
        public QueryServiceResponse GetPracticeFeeScheduleDetail(int practiceID) => throw Uncalled();
        public QueryServiceResponse GetPracticeFeeScheduleDetail(int practiceID, string scheduleName) => throw Uncalled();
        public QueryServiceResponse GetPracticeFeeScheduleSummary(int practiceID, SearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetPracticeFeeDetail(int practiceFeeScheduleID) => throw Uncalled();
        public QueryServiceResponse GetPracticeGroupNumbers(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetPracticeGroupNumber(int groupNumberID) => throw NotYet();
        public QueryServiceResponse GetPracticeAbridgedDetail(int practiceID) => PracticeRow(practiceID, Practice);
        public CreateServiceResponse CreatePracticeDetail() => throw NotYet();
        public UpdateServiceResponse UpdatePracticeDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse UpdatePracticeGroupNumbers(DataSet data) => throw NotYet();
        public UpdateServiceResponse UpdatePracticeFeeSchedules(DataSet data) => throw Uncalled();
        public UpdateServiceResponse UpdatePracticeFeeDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse DeletePractice(int practiceID) => throw NotYet();
        public UpdateServiceResponse DeletePracticeGroupNumber(int groupNumberID) => throw NotYet();
        public UpdateServiceResponse DeletePracticeFeeSchedule(int feeScheduleID) => throw Uncalled();
        public QueryServiceResponse GetContractSummary(int practiceID, SearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetContractSummaryForPractices(List<int> practiceID) => throw Uncalled();
        public QueryServiceResponse GetContractSummaryForReplication(SearchCriteria sc, int skipContractID) => throw Uncalled();
        public QueryServiceResponse GetContract(int contractID) => throw Uncalled();
        public CreateServiceResponse CreateContract() => throw Uncalled();
        public UpdateServiceResponse DeleteContract(int ContractID) => throw Uncalled();
        public QueryServiceResponse GetContractPlans(int contractID) => throw Uncalled();
        public QueryServiceResponse GetContractFees(int contractID) => throw Uncalled();
        public QueryServiceResponse GetContractLocations(int contractID) => throw Uncalled();
        public QueryServiceResponse GetContractDoctors(int contractID) => throw Uncalled();
        public UpdateServiceResponse UpdateContractDetail(DataSet data) => throw Uncalled();
        public QueryServiceResponse GetContractFessInfo(DateTime ServiceDate, int InsuranceCompanyPlanID, int ServiceLocationID, int ProcedureID, string Modifier, string Gender) => throw Uncalled();
        public QueryServiceResponse GetContractFeesInfoForCase(DateTime ServiceDate, int PatientCaseID, int ServiceLocationID, int ProcedureCodeDictionaryID, string Modifier, int DiagnosisCodeDictionaryID, int DoctorID) => throw NotYet();
        public CreateServiceResponse AllocateDNISForCustomerPractice(int practiceId) => throw NotYet();
        public UpdateServiceResponse DeallocateDNISForCustomerPractice(int practiceId) => throw NotYet();
        public QueryServiceResponse GetProcedureModifiersSearch(SearchCriteria sc) => throw NotYet();
        public UpdateServiceResponse LinkNewDoctorToPracticeStandardContract(int doctorID) => throw Uncalled();
        public UpdateServiceResponse LinkNewServiceLocationToPracticeStandardContract(int serviceLocationID) => throw Uncalled();
        public UpdateServiceResponse UpdatePracticeWizardProgress(int practiceID, bool complete, string tabLabel, string onStepExit) => throw Uncalled();
        public QueryServiceResponse GetPracticeWizardProgress(int practiceID) => PracticeRow(practiceID, "PRACTICEWIZARDPROGRESS");
        public QueryServiceResponse GetPracticeResourceDetail(int practiceResourceID) => throw NotYet();
        public QueryServiceResponse GetPracticeResourceDetail(int practiceID, int practiceResourceTypeID, string resourceName) => throw NotYet();
        public QueryServiceResponse GetPracticeResourceSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public UpdateServiceResponse UpdatePracticeResources(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeletePracticeResource(int practiceResourceID) => throw NotYet();
        public QueryServiceResponse GetPracticeClosingDate(int practiceID) => PracticeRow(practiceID, "PRACTICECLOSINGDATE");
        public UpdateServiceResponse UpdatePracticeClosingDate(int practiceID, bool enableClosingDate, DateTime newClosingDate) => throw NotYet();
        public ResponseGeneric<EraSplit> GetEraSplittingClaims(EraSplit model) => throw NotYet();
        public ResponseGeneric<EraSplit> SaveEraSplittingClaims(EraSplit model) => throw NotYet();
        public QueryServiceResponse GetCategorySummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetCategoryDetail(int categoryID) => throw NotYet();
        public CreateServiceResponse CreateCategoryDetail() => throw NotYet();
        public UpdateServiceResponse UpdateCategoryDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteCategory(int categoryID) => throw NotYet();
        
        /// <summary>
        /// What the practice's edition includes (a subscription answer: PRACTICESOFTWAREFEATURE).
        /// </summary>
        public QueryServiceResponse GetPracticeSoftwareFeatureUsage(int practiceID)
        {
            Session();
            return Query(Store.Copy("PRACTICESOFTWAREFEATURE", Store.Eq("PracticeID", practiceID)));
        }

        public QueryServiceResponse GetPracticeIntegrationDetail(int practiceID) => PracticeRow(practiceID, "PRACTICEINTEGRATION");
        public GenericResponse<Dictionary<int, string>> UpdatePracticeIntegrationDetail(DataSet info) => throw NotYet();
        public GenericResponse<string> CreatePracticeFusionAccount(DataSet data) => throw Uncalled();
        public QueryServiceResponse GetPracticePaymentGatewayConfig(int customerID, int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdatePracticeGetewayConfig(int practiceID, DataSet data) => throw NotYet();
        public QueryServiceResponse GetMerchantAccountEnabled(int practiceID) => throw NotYet();
        public QueryServiceResponse GetPatientPaymentOptions() => throw NotYet();
        public QueryServiceResponse GetPatientPaymentOnlineStatus(int practiceID) => throw NotYet();
        
        /// <summary>
        /// Text "EHREnabled" for a practice with EHREnabled set.
        /// </summary>
        public QueryServiceResponse IsEHRPractice(int practiceID)
        {
            Session();
            return new QueryServiceResponse { Text = true.Equals(Store.Value(Practice, practiceID, "EHREnabled")) ? "EHREnabled" : "" };
        }

        
        /// <summary>
        /// The feature switches on for the practice (PRACTICEFEATURE).
        /// </summary>
        public List<string> GetEnabledFeatures(int practiceId)
        {
            Session();
            return Store.Copy("PRACTICEFEATURE", Store.Eq("PracticeID", practiceId)).Rows.Cast<DataRow>().Select(r => (string)r["FeatureName"]).ToList();
        }

        public bool IsPracticeFeatureEnabled(int practiceid, string featureKey) => throw Uncalled();
        public DTO.PracticeFeature UpdatePracticeFeature(DTO.PracticeFeature practiceFeature) => throw Uncalled();
        public DTO.PracticeFeature GetPracticeFeature(int practiceid, string featureKey) => throw Uncalled();
        public bool AddPracticeFeature(DTO.PracticeFeature practiceFeature) => throw Uncalled();
        public QueryServiceResponse GetEligibilitySettings(int practiceID) => PracticeRow(practiceID, "ELIGIBILITYSETTINGS");
    }
}
