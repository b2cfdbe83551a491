// Stands in for the broker server's GeneralBroker (serves IGeneralBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class GeneralBroker : BrokerBase, IGeneralBroker
    {
        /// <summary>
        /// A list of codes: the stored table of that name, as it is.
        /// </summary>
        private static QueryServiceResponse CodeList(string table)
        {
            Session();
            return Query(Store.Copy(table));
        }

        public QueryServiceResponse GetPracticeDetail(int practiceID) => throw NotYet();
        public QueryServiceResponse GetAdjustmentReasons() => throw NotYet();
        public QueryServiceResponse GetAdjustmentGroups() => throw NotYet();
        public QueryServiceResponse GetChangeStatusReasons() => throw NotYet();
        public QueryServiceResponse GetCountryCodes() => throw NotYet();
        public QueryServiceResponse GetEmploymentStatuses() => throw NotYet();
        public QueryServiceResponse GetGenderCodes() => throw NotYet();
        public QueryServiceResponse GetHCFADiagnosisReferenceFormats() => throw NotYet();
        public QueryServiceResponse GetHCFASameAsInsuredFormats() => throw NotYet();
        public QueryServiceResponse GetInsurancePrograms() => throw NotYet();
        public QueryServiceResponse GetAdjustments() => throw NotYet();
        public QueryServiceResponse GetMaritalStatusCodes() => throw NotYet();
        public QueryServiceResponse GetPatientCaseDateTypes() => throw NotYet();
        public QueryServiceResponse GetPatientConditionTypeCodes() => throw Uncalled();
        public QueryServiceResponse GetRefundStatusCodes() => throw NotYet();
        public QueryServiceResponse GetPayerTypeCodes() => throw NotYet();
        public QueryServiceResponse GetPaymentMethodCodes() => throw NotYet();
        public QueryServiceResponse GetPaymentMethodTypeCodes() => throw Uncalled();
        public QueryServiceResponse GetPaymentTypes() => throw Uncalled();
        public QueryServiceResponse GetPlacesOfService() => throw NotYet();
        public QueryServiceResponse GetProcedureModifiers() => CodeList("PROCEDUREMODIFIERS");
        public QueryServiceResponse GetProviderSpecialties() => throw NotYet();
        public QueryServiceResponse GetRelationshipCodes() => throw NotYet();
        public QueryServiceResponse GetServiceTypeCodes() => throw NotYet();
        public QueryServiceResponse GetStateCodes() => throw NotYet();
        public QueryServiceResponse GetTypesOfService() => CodeList("TYPESOFSERVICE");
        public QueryServiceResponse GetProviderNumberTypes() => throw NotYet();
        public QueryServiceResponse GetGroupNumberTypes() => throw NotYet();
        public QueryServiceResponse GetPracticeResourceTypes() => throw NotYet();
        public QueryServiceResponse GetClaimStatusMenuItems() => throw NotYet();
        public QueryServiceResponse GetClaimTransactionTypeErrors() => throw Uncalled();
        public QueryServiceResponse GetEClaimsEnrollmentStatuses() => throw NotYet();
        public QueryServiceResponse GetPayerScenarios() => throw NotYet();
        public QueryServiceResponse GetPayerScenarioTypes() => throw NotYet();
        public QueryServiceResponse GetPatientReferralSources(int practiceID) => throw NotYet();
        public QueryServiceResponse GetEncounterFormTypes() => throw NotYet();
        public QueryServiceResponse GetEPSDTCodes() => throw NotYet();
        public QueryServiceResponse GetDocumentLabelTypes() => throw NotYet();
        public QueryServiceResponse GetElectronicDocumentTypes() => throw NotYet();
        public QueryServiceResponse GetDocumentStatusTypes() => throw NotYet();
        public QueryServiceResponse GetPageStatusTypes() => throw NotYet();
        public QueryServiceResponse GetDMSRecordTypes() => throw NotYet();
        public QueryServiceResponse GetBusinessRuleProcessingTypes() => throw NotYet();
        public GenericResponse<List<BillingPrintingForm>> GetProfessionalBillingForms() => throw NotYet();
        public GenericResponse<List<BatchPrintingForm>> GetPrintingFormsForBatchPrint() => throw NotYet();
        public QueryServiceResponse GetEDINoteReferenceTypes() => throw NotYet();
        public QueryServiceResponse GetEDIServiceNoteReferenceTypes() => CodeList("EDISERVICENOTEREFERENCETYPES");
        public QueryServiceResponse GetPatientHistorySetup() => throw NotYet();
        public QueryServiceResponse GetClientBusinessRuleSet(string setName) => throw NotYet();
        public QueryServiceResponse GetClientBusinessRules(string queryDefinition) => throw NotYet();
        public QueryServiceResponse GetInsuranceProgramTypes(string insuranceProgramCode) => throw NotYet();
        public QueryServiceResponse GetEditionTypes() => throw NotYet();
        public QueryServiceResponse GetSupportTypes() => throw NotYet();
        public QueryServiceResponse GetCategoriesByRecordTypeID(int practiceID, int categoryRecordTypeID) => throw NotYet();
        public QueryServiceResponse GetCategoryRecordTypes() => throw NotYet();
        public QueryServiceResponse GetCollectionCategorySummary(SearchCriteria sc) => throw NotYet();
        public UpdateServiceResponse DeleteCollectionCategory(int id) => throw NotYet();
        public QueryServiceResponse GetCollectionCategoryDetail(int CollectionCategoryID) => throw NotYet();
        public UpdateServiceResponse UpdateCollectionCategoryDetail(DataSet data) => throw NotYet();
        public CreateServiceResponse CreateCollectionCategoryDetail() => throw NotYet();
        public QueryServiceResponse GetCollectionCategoryList() => throw NotYet();
        public QueryServiceResponse GetProviderTypeCodeSummary() => throw NotYet();
        public QueryServiceResponse GetPracticeAddressTypes() => throw NotYet();
        public QueryServiceResponse GetTimeZones() => throw NotYet();
        public GenericResponse<int> GetClientTimeZoneID(TimeZone timeZone) => throw Uncalled();
        public GenericResponse<int> GetClientTimeZoneID(int standardOffsetHours, int standardOffsetMinutes, int daylightOffsetHours, int daylightOffsetMinutes) => throw Uncalled();
        public GenericResponse<Boolean> GetCollectPatientPaymentEnabled() => throw NotYet();
        public QueryServiceResponse GetBillingForms() => throw Uncalled();
        public QueryServiceResponse GetPracticePhoneNumberTypes(int practiceId) => throw NotYet();
    }
}
