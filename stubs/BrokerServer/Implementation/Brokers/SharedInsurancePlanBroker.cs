// Stands in for the broker server's SharedInsurancePlanBroker (serves ISharedInsurancePlanBroker from the in-memory Store).
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class SharedInsurancePlanBroker : BrokerBase, ISharedInsurancePlanBroker
    {
        public QueryServiceResponse GetInsuranceCompanySummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanySummary(string reviewCode, string showCode, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsurancePlanSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsurancePlanSummary(string reviewCode, string showCode, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetInsurancePlanDetail(int planID) => throw NotYet();
        public CreateServiceResponse CreateInsurancePlanDetail() => throw NotYet();
        public UpdateServiceResponse UpdateInsurancePlanDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteInsurancePlan(int planID) => throw NotYet();
        public UpdateServiceResponse MergeInsuranceCompanies(int insuranceCompanyID, IList mergeList) => throw NotYet();
        public UpdateServiceResponse MergeInsurancePlans(int planID, IList mergeList) => throw NotYet();
        public QueryServiceResponse GetClearinghousePayerSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetClearinghousePayerSummary(SearchCriteria sc, string stateQuery, string clearinghouseQuery) => throw NotYet();
        public QueryServiceResponse GetClearinghousePayerDetail(int payerID) => throw NotYet();
        public CreateServiceResponse CreateClearinghousePayerDetail() => throw NotYet();
        public UpdateServiceResponse UpdateClearinghousePayerDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteClearinghousePayer(int payerID) => throw NotYet();
        public QueryServiceResponse GetInsuranceCompanyDetail(int companyID) => throw NotYet();
        public CreateServiceResponse CreateInsuranceCompanyDetail() => throw NotYet();
        public UpdateServiceResponse UpdateInsuranceCompanyDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteInsuranceCompany(int companyID) => throw NotYet();
        public QueryServiceResponse GetEdiHackDetail(int ediHackID) => throw Uncalled();
        public QueryServiceResponse GetEdiHackSummary(SearchCriteria sc) => throw Uncalled();
    }
}
