// Stands in for the broker server's InsurancePlanBroker (serves IInsurancePlanBroker from the in-memory Store).
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class InsurancePlanBroker : BrokerBase, IInsurancePlanBroker
    {
        public QueryServiceResponse GetInsurancePlanSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsurancePlanSummary(string reviewCode, string showCode, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsurancePlanSummary(int practiceID, string reviewCode, string showCode, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsurancePlanPractices(int planID, SearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetInsurancePlanDetail(int planID) => throw NotYet();
        public QueryServiceResponse GetInsurancePlanDetail(int planID, int practiceID) => throw NotYet();
        public CreateServiceResponse CreateInsurancePlanDetail() => throw NotYet();
        public UpdateServiceResponse UpdateInsurancePlanDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteInsurancePlan(int planID) => throw NotYet();
        public UpdateServiceResponse DeleteInsurancePlan(int planID, int practiceID) => throw NotYet();
        public UpdateServiceResponse MergeInsuranceCompanies(int insuranceCompanyID, IList mergeList) => throw NotYet();
        public UpdateServiceResponse MergeInsurancePlans(int planID, IList mergeList) => throw NotYet();
        public QueryServiceResponse GetClearinghousePayerSummary(ParameterizedSearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanySummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanySummary(string reviewCode, string showCode, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanySummary(int practiceID, string reviewCode, string showCode, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanyPractices(int companyID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetICD10DateFromClearinghousePayersList(int clearingHousePayerID) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanyDetail(int companyID) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanyDetail(int companyID, int practiceID) => throw NotYet();
        public CreateServiceResponse CreateInsuranceCompanyDetail() => throw NotYet();
        public UpdateServiceResponse UpdateInsuranceCompanyDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteInsuranceCompany(int companyID) => throw NotYet();
        public UpdateServiceResponse DeleteInsuranceCompany(int companyID, int practiceID) => throw NotYet();
    }
}
