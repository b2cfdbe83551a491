using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IPracticeBroker
    {

        /// <summary>
        /// One overload looks up practices by username, the other by search criteria.
        /// </summary>
        QueryServiceResponse GetPracticeSummary(string username);
        QueryServiceResponse GetPracticeSummary(SearchCriteria sc);
        QueryServiceResponse GetPracticeDetail(int practiceID);
        QueryServiceResponse GetPracticeFeeScheduleDetail(int practiceID);
        /// <summary>
        /// The schedule name picks one named schedule of the practice.
        /// </summary>
        QueryServiceResponse GetPracticeFeeScheduleDetail(int practiceID, string scheduleName);
        QueryServiceResponse GetPracticeFeeScheduleSummary(int practiceID, SearchCriteria sc);
        QueryServiceResponse GetPracticeFeeDetail(int practiceFeeScheduleID);
        QueryServiceResponse GetPracticeGroupNumbers(int practiceID, SearchCriteria sc);
        QueryServiceResponse GetPracticeGroupNumber(int groupNumberID);

        // Intentionally is stripped down to be super lightweight, use for summary screens
        QueryServiceResponse GetPracticeAbridgedDetail(int practiceID);
        CreateServiceResponse CreatePracticeDetail();
        UpdateServiceResponse UpdatePracticeDetail(DataSet data);
        UpdateServiceResponse UpdatePracticeGroupNumbers(DataSet data);
        // Update Fee Schedules means, Standard Schedule and Patient Schedule
        UpdateServiceResponse UpdatePracticeFeeSchedules(DataSet data);
        UpdateServiceResponse UpdatePracticeFeeDetail(DataSet data);
        UpdateServiceResponse DeletePractice(int practiceID); 
        UpdateServiceResponse DeletePracticeGroupNumber(int groupNumberID);       
        UpdateServiceResponse DeletePracticeFeeSchedule(int feeScheduleID);

        // Contracts
        QueryServiceResponse GetContractSummary(int practiceID, SearchCriteria sc);
        /// <summary>
        /// The list is a set of practice IDs, even though the parameter name is singular.
        /// </summary>
        QueryServiceResponse GetContractSummaryForPractices(List<int> practiceID);
        /// <summary>
        /// The contract given by skipContractID is left out of the results.
        /// </summary>
        QueryServiceResponse GetContractSummaryForReplication(SearchCriteria sc, int skipContractID);
        // Get Contract base information (also include the Id of the contract)
        QueryServiceResponse GetContract(int contractID);
        // This will create an initial contract (without any detail)
        CreateServiceResponse CreateContract();
        UpdateServiceResponse DeleteContract(int ContractID);

        QueryServiceResponse GetContractPlans(int contractID);
        QueryServiceResponse GetContractFees(int contractID);
        QueryServiceResponse GetContractLocations(int contractID);
        QueryServiceResponse GetContractDoctors(int contractID);
        UpdateServiceResponse UpdateContractDetail(DataSet data);

        //Used By Rebirth 
        QueryServiceResponse GetContractFessInfo(DateTime ServiceDate, int InsuranceCompanyPlanID, int ServiceLocationID, int ProcedureID, string Modifier, string Gender);

        //Contract information to use for Claims
        //This will return 1 contract
        //this will return contract with plan equal to the case 1 if it exists, else it will return standard contract
        //this will return the fees for all providers and locations for the given procedure 
        QueryServiceResponse GetContractFeesInfoForCase(DateTime ServiceDate, int PatientCaseID, int ServiceLocationID, int ProcedureCodeDictionaryID, string Modifier, int DiagnosisCodeDictionaryID, int DoctorID);

        //find an availible dnis for the given provider, assign it and enable fax DMS
        CreateServiceResponse AllocateDNISForCustomerPractice(int practiceId);

        //remove dnis from given practice, disable fax DMS
        UpdateServiceResponse DeallocateDNISForCustomerPractice(int practiceId);

        // get all modifiers, exclude modifiers for procedure code description
        QueryServiceResponse GetProcedureModifiersSearch (SearchCriteria sc);

        //Link a doctor and all the locations he supports to the standard contract of the practice if no other contract exists for that plan
        UpdateServiceResponse LinkNewDoctorToPracticeStandardContract(int doctorID);
        /// <summary>
        /// Counterpart of LinkNewDoctorToPracticeStandardContract, for a service location.
        /// </summary>
        UpdateServiceResponse LinkNewServiceLocationToPracticeStandardContract(int serviceLocationID);

        // To update the completion of steps for setup wizard
        UpdateServiceResponse UpdatePracticeWizardProgress(int practiceID,  bool complete, string tabLabel, string onStepExit);
        
        QueryServiceResponse GetPracticeWizardProgress(int practiceID);

        // Practice resources
        QueryServiceResponse GetPracticeResourceDetail(int practiceResourceID);
        /// <summary>
        /// Finds a resource by practice, resource type and name, rather than by resource ID.
        /// </summary>
        QueryServiceResponse GetPracticeResourceDetail(int practiceID, int practiceResourceTypeID, string resourceName);
        QueryServiceResponse GetPracticeResourceSummary(int practiceID, SearchCriteria sc);
        UpdateServiceResponse UpdatePracticeResources(DataSet data);
        UpdateServiceResponse DeletePracticeResource(int practiceResourceID);

        // Practice Closing Date
        QueryServiceResponse GetPracticeClosingDate(int practiceID);
        /// <summary>
        /// When enableClosingDate is false, newClosingDate must still be supplied.
        /// </summary>
        UpdateServiceResponse UpdatePracticeClosingDate(int practiceID, bool enableClosingDate, DateTime newClosingDate);

        // Claim1500 ERA
        ResponseGeneric<EraSplit> GetEraSplittingClaims(EraSplit model);
        ResponseGeneric<EraSplit> SaveEraSplittingClaims(EraSplit model);

        // Category
        QueryServiceResponse GetCategorySummary(int practiceID, SearchCriteria sc);
        QueryServiceResponse GetCategoryDetail(int categoryID);
        CreateServiceResponse CreateCategoryDetail();
        UpdateServiceResponse UpdateCategoryDetail(DataSet data);
        UpdateServiceResponse DeleteCategory(int categoryID);

        //Intacct
        QueryServiceResponse GetPracticeSoftwareFeatureUsage(int practiceID);
        
        // Integration
        QueryServiceResponse GetPracticeIntegrationDetail(int practiceID);
        /// <summary>
        /// The result is a dictionary keyed by int, with string values.
        /// </summary>
        GenericResponse<Dictionary<int, string>> UpdatePracticeIntegrationDetail(DataSet info);

        //Practice Fusion
        GenericResponse<string> CreatePracticeFusionAccount(DataSet data);

        // Payment Processing
        QueryServiceResponse GetPracticePaymentGatewayConfig(int customerID, int practiceID);
        /// <summary>
        /// The method name reads "Geteway"; callers must use that exact spelling.
        /// </summary>
        UpdateServiceResponse UpdatePracticeGetewayConfig(int practiceID, DataSet data);
        //Client - MerchantAccountEnabled:- from AppConfig Client-DB
        QueryServiceResponse GetMerchantAccountEnabled(int practiceID);
        QueryServiceResponse GetPatientPaymentOptions();
        QueryServiceResponse GetPatientPaymentOnlineStatus(int practiceID);
        QueryServiceResponse IsEHRPractice(int practiceID);

        #region Features
        List<string> GetEnabledFeatures(int practiceId);
        /// <summary>
        /// Checks a single feature key; GetEnabledFeatures returns the keys of all enabled features
        /// at once.
        /// </summary>
        bool IsPracticeFeatureEnabled(int practiceid, string featureKey);
        DTO.PracticeFeature UpdatePracticeFeature(DTO.PracticeFeature practiceFeature);
        DTO.PracticeFeature GetPracticeFeature(int practiceid, string featureKey);
        /// <summary>
        /// Returns a bool, where UpdatePracticeFeature returns the feature object.
        /// </summary>
        bool AddPracticeFeature(DTO.PracticeFeature practiceFeature);
        #endregion Features

        //Eligibility Record
        QueryServiceResponse GetEligibilitySettings(int practiceID);
    }
}
