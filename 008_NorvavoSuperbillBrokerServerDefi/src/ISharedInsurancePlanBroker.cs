/*
 * Declares a shared subset of insurance company and plan maintenance, clearinghouse payer create,
 * read, update and delete, and EdiHack reads. Unlike IInsurancePlanBroker it has no practice ID
 * overloads, and its clearinghouse payer summary takes SearchCriteria rather than
 * ParameterizedSearchCriteria.
 */
using System.Collections;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ISharedInsurancePlanBroker
    {
        //Insurance company
        QueryServiceResponse GetInsuranceCompanySummary(SearchCriteria sc);
        QueryServiceResponse GetInsuranceCompanySummary(string reviewCode, string showCode, SearchCriteria sc);
        QueryServiceResponse GetInsurancePlanSummary(SearchCriteria sc);
        QueryServiceResponse GetInsurancePlanSummary(string reviewCode, string showCode, SearchCriteria sc);
        QueryServiceResponse GetInsurancePlanDetail(int planID);

        CreateServiceResponse CreateInsurancePlanDetail();
        UpdateServiceResponse UpdateInsurancePlanDetail(DataSet data);
        UpdateServiceResponse DeleteInsurancePlan(int planID);
     
        /// <summary>
        /// These have the same signatures as in IInsurancePlanBroker, so in a class implementing
        /// both interfaces one public method satisfies both. mergeList is a non-generic IList.
        /// </summary>
        UpdateServiceResponse MergeInsuranceCompanies(int insuranceCompanyID, IList mergeList); 
        UpdateServiceResponse MergeInsurancePlans(int planID, IList mergeList); 
        
        //Clearinghouse
        QueryServiceResponse GetClearinghousePayerSummary(SearchCriteria sc);
        /// <summary>
        /// Adds state and clearinghouse query strings to the one-argument summary.
        /// </summary>
        QueryServiceResponse GetClearinghousePayerSummary(SearchCriteria sc, string stateQuery, string clearinghouseQuery);
        QueryServiceResponse GetClearinghousePayerDetail(int payerID);
        CreateServiceResponse CreateClearinghousePayerDetail();
        UpdateServiceResponse UpdateClearinghousePayerDetail(DataSet data);
        UpdateServiceResponse DeleteClearinghousePayer(int payerID);

        QueryServiceResponse GetInsuranceCompanyDetail(int companyID);
        CreateServiceResponse CreateInsuranceCompanyDetail();
        UpdateServiceResponse UpdateInsuranceCompanyDetail(DataSet data);
        UpdateServiceResponse DeleteInsuranceCompany(int companyID);

        //EdiHackDetail
        QueryServiceResponse GetEdiHackDetail(int ediHackID);
        QueryServiceResponse GetEdiHackSummary(SearchCriteria sc);
 }
}
