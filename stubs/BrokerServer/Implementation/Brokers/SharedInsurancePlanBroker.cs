// Stands in for the broker server's SharedInsurancePlanBroker (serves ISharedInsurancePlanBroker from the in-memory Store).
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;
using Payers = Norvavo.Superbill.BrokerServer.Implementation.InsurancePlanBroker;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// The shared (all customers') payer lists: the same records as InsurancePlanBroker's, with no
    /// practice scope.
    /// </summary>
    public class SharedInsurancePlanBroker : BrokerBase, ISharedInsurancePlanBroker
    {
        public QueryServiceResponse GetInsuranceCompanySummary(SearchCriteria sc) => Payers.CompanySummary(sc, null, null, null);
        public QueryServiceResponse GetInsuranceCompanySummary(string reviewCode, string showCode, SearchCriteria sc) => Payers.CompanySummary(sc, null, reviewCode, showCode);
        public QueryServiceResponse GetInsurancePlanSummary(SearchCriteria sc) => Payers.PlanSummary(sc, null, null, null);
        public QueryServiceResponse GetInsurancePlanSummary(string reviewCode, string showCode, SearchCriteria sc) => Payers.PlanSummary(sc, null, reviewCode, showCode);
        public QueryServiceResponse GetInsurancePlanDetail(int planID) => Payers.PlanDetail(planID);
        public CreateServiceResponse CreateInsurancePlanDetail() => Payers.Create(Payers.Plan);
        public UpdateServiceResponse UpdateInsurancePlanDetail(DataSet data) => Payers.Update(data, Payers.Plan);
        public UpdateServiceResponse DeleteInsurancePlan(int planID) => Payers.Delete(Payers.Plan, planID);
        public UpdateServiceResponse MergeInsuranceCompanies(int insuranceCompanyID, IList mergeList) => Payers.Merge(Payers.Company, insuranceCompanyID, mergeList);
        public UpdateServiceResponse MergeInsurancePlans(int planID, IList mergeList) => Payers.Merge(Payers.Plan, planID, mergeList);
        public QueryServiceResponse GetClearinghousePayerSummary(SearchCriteria sc) => Payers.PayerSummary(sc, null);

        /// <summary>
        /// stateQuery keeps the payers whose state scope holds it, clearinghouseQuery those of the
        /// clearinghouse of that name.
        /// </summary>
        public QueryServiceResponse GetClearinghousePayerSummary(SearchCriteria sc, string stateQuery, string clearinghouseQuery) =>
            Payers.PayerSummary(sc, Store.And(string.IsNullOrEmpty(stateQuery) ? null : Store.Like("StateSpecific", stateQuery),
                string.IsNullOrEmpty(clearinghouseQuery) ? null : Store.Eq("ClearinghouseName", clearinghouseQuery)));

        public QueryServiceResponse GetClearinghousePayerDetail(int payerID)
        {
            Session();
            DataSet data = Store.Get(Payers.Payer, payerID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The electronic payer connection no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateClearinghousePayerDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Payers.Payer));
        }

        public UpdateServiceResponse UpdateClearinghousePayerDetail(DataSet data) => Payers.Update(data, Payers.Payer);
        public UpdateServiceResponse DeleteClearinghousePayer(int payerID) => Payers.Delete(Payers.Payer, payerID);
        public QueryServiceResponse GetInsuranceCompanyDetail(int companyID) => Payers.CompanyDetail(companyID);
        public CreateServiceResponse CreateInsuranceCompanyDetail() => Payers.Create(Payers.Company);
        public UpdateServiceResponse UpdateInsuranceCompanyDetail(DataSet data) => Payers.Update(data, Payers.Company);
        public UpdateServiceResponse DeleteInsuranceCompany(int companyID) => Payers.Delete(Payers.Company, companyID);
        public QueryServiceResponse GetEdiHackDetail(int ediHackID) => throw Uncalled();
        public QueryServiceResponse GetEdiHackSummary(SearchCriteria sc) => throw Uncalled();
    }
}
