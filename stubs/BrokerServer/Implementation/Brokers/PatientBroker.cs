// Stands in for the broker server's PatientBroker (serves IPatientBroker from the in-memory Store).
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.AuditLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class PatientBroker : BrokerBase, IPatientBroker
    {
        public void CreatePatientJournalNote(int patientID, string noteMessage, int noteTypeCode) => throw NotYet();
        public QueryServiceResponse GetSupportEligibilityCheckForInsurancePlan(int insurancePlanID) => throw NotYet();
        public QueryServiceResponse GetEligibilityCheckHistoryForInsurancePolicy(int insurancePolicyID) => throw NotYet();
        public QueryServiceResponse GetEligibilityRequestDataForPatient(int patientID) => throw NotYet();
        public QueryServiceResponse GetEligibilityCheckRecord(int requestID) => throw NotYet();
        public CreateServiceResponse CreateEligibilityCheckRecord(DataSet eligibilityData) => throw NotYet();
        public QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc, string sortColumn, string sortOrder) => throw NotYet();
        public QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc, string sortColumn, string sortOrder, bool showInactive) => throw NotYet();
        public QueryServiceResponse GetPatientCaseSummary(int patientID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetPatientDetail(int patientID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetPatientCaseDetail(int patientID, int practiceID) => throw NotYet();
        public QueryServiceResponse GetPatientHistoryDetail(int patientID, bool includeCaseInfo) => throw NotYet();
        public QueryServiceResponse GetPatientNames(IList claimIds) => throw Uncalled();
        public QueryServiceResponse GetPatientsById(IList patientIds) => throw NotYet();
        public QueryServiceResponse GetInsurancePoliciesByPatientCase(int patientCaseID) => throw NotYet();
        public QueryServiceResponse GetPatientCaseDetail(int patientCaseID) => throw NotYet();
        public QueryServiceResponse GetEligibilitySummaryInputs(int patientCaseID, int doctorID, int userID) => throw NotYet();
        public CreateServiceResponse CreatePatientDetail(int practiceID) => throw NotYet();
        public CreateServiceResponse CreatePatientCaseDetail(int patientID) => throw NotYet();
        public UpdateServiceResponse UpdateNewPatientDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse UpdatePatientDetail(DataSet data, bool includeCase) => throw NotYet();
        public UpdateServiceResponse UpdatePatientCaseDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse UpdatePatients(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeletePatient(int patientID) => throw Uncalled();
        public UpdateServiceResponse DeletePatientCase(int patientCaseID) => throw NotYet();
        public QueryServiceResponse GetPatientHistoryData(string storedProcedure, Dictionary<string, string> parameters) => throw NotYet();
        public QueryServiceResponse GetPatientTotalBalance(int patientID) => throw NotYet();
        public QueryServiceResponse GetDefaultPatientCase(int patientID) => throw NotYet();
        public QueryServiceResponse GetPatientAlert(int patientID) => throw Uncalled();
        public QueryServiceResponse GetAttorneySummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetAttorney(int AttorneyID) => throw NotYet();
        public UpdateServiceResponse UpdateAttorney(DataSet data) => throw NotYet();
        public CreateServiceResponse CreateAttorney() => throw NotYet();
        public UpdateServiceResponse DeleteAttorney(int AttorneyID) => throw NotYet();
        public QueryServiceResponse GetPayerScenarioSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetPayerScenarioDetail(int payerScenarioID) => throw NotYet();
        public CreateServiceResponse CreatePayerScenarioDetail() => throw NotYet();
        public UpdateServiceResponse UpdatePayerScenarioDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeletePayerScenario(int payerScenarioID) => throw NotYet();
        public UpdateServiceResponse SavePatientCollectionCategory(int patientID, int collectionCategoryID) => throw NotYet();
        public UpdateServiceResponse UpdateInsurancePolicyAuthorizations(DataSet data) => throw NotYet();
        public UpdateServiceResponse UpdateInsurancePolicyStatus(int insurancePolicyID, bool status) => throw NotYet();
        public CreateServiceResponse CreatePatientReferralSource() => throw NotYet();
        public QueryServiceResponse GetPatientReferralSource(int patientReferralSourceID) => throw NotYet();
        public UpdateServiceResponse UpdatePatientReferralSource(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeletePatientReferralSource(int patientReferralSourceID) => throw NotYet();
        public QueryServiceResponse GetPatientReferralSourceSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public GenericResponse<int> TranslatePatientGuidToPmId(Guid patientGuid) => throw Uncalled();
        public GenericResponse<int> TranslatePmPatientidToEhrId(int patientId) => throw NotYet();
        public QueryServiceResponse GetPronounList() => throw NotYet();
    }
}
