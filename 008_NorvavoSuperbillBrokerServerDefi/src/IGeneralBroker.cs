#region Using

using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Contract for practice details and the many code and lookup lists used across the
    /// application.
    /// </summary>
    public interface IGeneralBroker
    {
        /// <summary>
        /// Returns the details of one practice.
        /// </summary>
        QueryServiceResponse GetPracticeDetail(int practiceID);

        QueryServiceResponse GetAdjustmentReasons();

        QueryServiceResponse GetAdjustmentGroups();

        QueryServiceResponse GetChangeStatusReasons();

        ///<summary>Get Country Codes (alpha-3).</summary>
        QueryServiceResponse GetCountryCodes();

        /// <summary>
        /// From here on, every parameterless Get*Codes or Get*Types method returns one fixed lookup
        /// list.
        /// </summary>
        QueryServiceResponse GetEmploymentStatuses();

        QueryServiceResponse GetGenderCodes();

        QueryServiceResponse GetHCFADiagnosisReferenceFormats();

        QueryServiceResponse GetHCFASameAsInsuredFormats();

        QueryServiceResponse GetInsurancePrograms();

        QueryServiceResponse GetAdjustments();

        QueryServiceResponse GetMaritalStatusCodes();

        QueryServiceResponse GetPatientCaseDateTypes();

        QueryServiceResponse GetPatientConditionTypeCodes();

        QueryServiceResponse GetRefundStatusCodes();

        QueryServiceResponse GetPayerTypeCodes();

        QueryServiceResponse GetPaymentMethodCodes();

        QueryServiceResponse GetPaymentMethodTypeCodes();

        QueryServiceResponse GetPaymentTypes();

        QueryServiceResponse GetPlacesOfService();

        QueryServiceResponse GetProcedureModifiers();

        QueryServiceResponse GetProviderSpecialties();

        QueryServiceResponse GetRelationshipCodes();

        QueryServiceResponse GetServiceTypeCodes();

        QueryServiceResponse GetStateCodes();

        QueryServiceResponse GetTypesOfService();

        QueryServiceResponse GetProviderNumberTypes();

        QueryServiceResponse GetGroupNumberTypes();

        QueryServiceResponse GetPracticeResourceTypes();

        QueryServiceResponse GetClaimStatusMenuItems();

        QueryServiceResponse GetClaimTransactionTypeErrors();

        QueryServiceResponse GetEClaimsEnrollmentStatuses();

        QueryServiceResponse GetPayerScenarios();

        QueryServiceResponse GetPayerScenarioTypes();

        #region Date Range & Referral Sources
        // Date Ranges are defined in LookupBroker.GetDateRangeTypes()

        /// <summary>
        /// Retrieve the practice's patient referral sources.
        /// </summary>
        /// <param name="practiceID">The customer's practice ID.</param>
        QueryServiceResponse GetPatientReferralSources(int practiceID);
        #endregion

        /// <summary>
        /// Lookup lists for forms, EPSDT codes, documents, DMS record types and business rules.
        /// </summary>
        QueryServiceResponse GetEncounterFormTypes(); // Get EncounterFormTypes list

        QueryServiceResponse GetEPSDTCodes(); // Get EPSDT Codes list

        QueryServiceResponse GetDocumentLabelTypes(); // Get DocumentLabelTypes list

        QueryServiceResponse GetElectronicDocumentTypes(); // Get ElectronicDocumentType list

        QueryServiceResponse GetDocumentStatusTypes(); // Get DocumentStatusTypes list

        QueryServiceResponse GetPageStatusTypes(); // Get PageStatusTypes list

        QueryServiceResponse GetDMSRecordTypes(); // Get DMSRecordTypes list

        QueryServiceResponse GetBusinessRuleProcessingTypes(); // Get BusinessRuleProcessingTypes list

        // Printing Forms
        GenericResponse<List<BillingPrintingForm>> GetProfessionalBillingForms();

        /// <summary>
        /// Typed list of the printing forms available for batch printing.
        /// </summary>
        GenericResponse<List<BatchPrintingForm>> GetPrintingFormsForBatchPrint();

        // EDI Note Types
        QueryServiceResponse GetEDINoteReferenceTypes();

        /// <summary>
        /// Service-level EDI note reference types, as opposed to the claim-level list above.
        /// </summary>
        QueryServiceResponse GetEDIServiceNoteReferenceTypes();

        QueryServiceResponse GetPatientHistorySetup();

        /// <summary>
        /// Business rule set, looked up by name.
        /// </summary>
        QueryServiceResponse GetClientBusinessRuleSet(string setName);

        /// <summary>
        /// queryDefinition is passed as a raw string.
        /// </summary>
        QueryServiceResponse GetClientBusinessRules(string queryDefinition);

        /// <summary>
        /// Insurance program types for one insurance program code.
        /// </summary>
        QueryServiceResponse GetInsuranceProgramTypes(string insuranceProgramCode);

        QueryServiceResponse GetEditionTypes();

        QueryServiceResponse GetSupportTypes(); //Get the list of Support Plans

        #region CollectionCategory

        /// <summary>
        /// Get customer Collection category List
        /// </summary>
        QueryServiceResponse GetCategoriesByRecordTypeID(int practiceID, int categoryRecordTypeID);

        ///<summary>Get category record types</summary>
        QueryServiceResponse GetCategoryRecordTypes();

        ///<summary>Get CollectionCategory List</summary>
        QueryServiceResponse GetCollectionCategorySummary(SearchCriteria sc);

        ///<summary>Delete CollectionCategory</summary>
        UpdateServiceResponse DeleteCollectionCategory(int id);

        ///<summary>Get CollectionCategory detail</summary>
        QueryServiceResponse GetCollectionCategoryDetail(int CollectionCategoryID);

        ///<summary>Update CollectionCategory</summary>
        UpdateServiceResponse UpdateCollectionCategoryDetail(DataSet data);

        ///<summary>Create Empty CollectionCategory and return the new ID</summary>
        CreateServiceResponse CreateCollectionCategoryDetail();

        ///<summary>Get customer Collection category List</summary>
        QueryServiceResponse GetCollectionCategoryList();
        #endregion



        /// <summary>
        /// Summary of provider type codes.
        /// </summary>
        QueryServiceResponse GetProviderTypeCodeSummary();

        /// <summary>
        /// Returns a list of Practice Address Types
        /// </summary>
        QueryServiceResponse GetPracticeAddressTypes();

        /// <summary>
        /// Returns a list of Time Zones
        /// </summary>
        QueryServiceResponse GetTimeZones();

        /// <summary>
        /// Method returns client timezone ID corresponded passed timezone code.
        /// </summary>
        GenericResponse<int> GetClientTimeZoneID(TimeZone timeZone);

        /// <summary>
        /// Method returns client timezone ID corresponded passed timezone.
        /// </summary>
        GenericResponse<int> GetClientTimeZoneID(int standardOffsetHours, int standardOffsetMinutes, int daylightOffsetHours, int daylightOffsetMinutes);        
               
        /// <summary>
        /// Method returns value of AllowCollectPatientPayment setting for Norvavo Editions customers
        /// </summary>
        /// <returns> If have right - true / else - false</returns>
        GenericResponse<Boolean> GetCollectPatientPaymentEnabled();
        
        /// <summary>
        /// Get BillingForms
        /// </summary>
        QueryServiceResponse GetBillingForms();

        /// <summary>
        /// Get Phone Number Types
        /// </summary>
        /// <param name="practiceId"></param>
        QueryServiceResponse GetPracticePhoneNumberTypes(int practiceId);
    }
}
