/*
 * Declares the broker contract for insurance plans, insurance companies and clearinghouse payer
 * lookups. Reads return QueryServiceResponse, creation returns CreateServiceResponse, and updates,
 * deletes and merges return UpdateServiceResponse. Updates pass their changes as a DataSet.
 * Several reads and deletes come in overloads that add review and show codes or a practice ID, and
 * an implementation must supply every one.
 */
using System.Data;
using System.Collections;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IInsurancePlanBroker
    {
        QueryServiceResponse GetInsurancePlanSummary(SearchCriteria sc);
        QueryServiceResponse GetInsurancePlanSummary(string reviewCode, string showCode, SearchCriteria sc);
        QueryServiceResponse GetInsurancePlanSummary(int practiceID, string reviewCode, string showCode, SearchCriteria sc);
        QueryServiceResponse GetInsurancePlanPractices(int planID, SearchCriteria sc);
        QueryServiceResponse GetInsurancePlanDetail(int planID);
        /// <summary>
        /// Both arguments are int, so passing plan and practice IDs in the wrong order compiles
        /// without warning. The same holds for the two-int DeleteInsurancePlan and the company
        /// methods below.
        /// </summary>
        QueryServiceResponse GetInsurancePlanDetail(int planID, int practiceID);
        CreateServiceResponse CreateInsurancePlanDetail();
        UpdateServiceResponse UpdateInsurancePlanDetail(DataSet data);
        UpdateServiceResponse DeleteInsurancePlan(int planID);
        UpdateServiceResponse DeleteInsurancePlan(int planID, int practiceID);

        /// <summary>
        /// mergeList is a non-generic IList, so the compiler does not check the type of the entries
        /// being merged into the target ID.
        /// </summary>
        UpdateServiceResponse MergeInsuranceCompanies(int insuranceCompanyID, IList mergeList); 
        UpdateServiceResponse MergeInsurancePlans(int planID, IList mergeList); 
        
        //Clearinghouse
        QueryServiceResponse GetClearinghousePayerSummary(ParameterizedSearchCriteria sc);

        QueryServiceResponse GetInsuranceCompanySummary(SearchCriteria sc);
        QueryServiceResponse GetInsuranceCompanySummary(string reviewCode, string showCode, SearchCriteria sc);

        QueryServiceResponse GetInsuranceCompanySummary(int practiceID, string reviewCode, string showCode, SearchCriteria sc);

        QueryServiceResponse GetInsuranceCompanyPractices(int companyID, SearchCriteria sc);
        
        QueryServiceResponse GetICD10DateFromClearinghousePayersList(int clearingHousePayerID);

        QueryServiceResponse GetInsuranceCompanyDetail(int companyID);
        QueryServiceResponse GetInsuranceCompanyDetail(int companyID, int practiceID);
        CreateServiceResponse CreateInsuranceCompanyDetail();
        UpdateServiceResponse UpdateInsuranceCompanyDetail(DataSet data);
        UpdateServiceResponse DeleteInsuranceCompany(int companyID);
        UpdateServiceResponse DeleteInsuranceCompany(int companyID, int practiceID);
    }
}
