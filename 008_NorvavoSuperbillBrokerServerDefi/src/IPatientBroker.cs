/*
 * Declares the patient broker contract: patients and their cases, insurance policies, eligibility
 * checks, attorneys, payer scenarios, referral sources, collection categories, and translation
 * between patient identifiers. Reads return QueryServiceResponse, creation returns
 * CreateServiceResponse and changes return UpdateServiceResponse, and most changes take a DataSet.
 * The ID translations return GenericResponse<int>, and journal note creation returns nothing. Many
 * members take only int IDs, so the compiler does not check their argument order.
 */
using System;
using System.Collections;
using System.Data;
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.AuditLog;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IPatientBroker
    {
        /// <summary>
        /// Returns void, so unlike the other members it gives the caller no response object to
        /// inspect.
        /// </summary>
        void CreatePatientJournalNote(int patientID, string noteMessage, int noteTypeCode);
        QueryServiceResponse GetSupportEligibilityCheckForInsurancePlan(int insurancePlanID);
        QueryServiceResponse GetEligibilityCheckHistoryForInsurancePolicy(int insurancePolicyID);
        QueryServiceResponse GetEligibilityRequestDataForPatient(int patientID);
        QueryServiceResponse GetEligibilityCheckRecord(int requestID);
        /// <summary>
        /// Takes eligibility data as a DataSet. The other Create members take no data or only an
        /// owning ID.
        /// </summary>
        CreateServiceResponse CreateEligibilityCheckRecord(DataSet eligibilityData);
        /// <summary>
        /// The three overloads build on each other: the second adds a sort column and sort order as
        /// strings, and the third adds showInactive.
        /// </summary>
        QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc);
        QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc, string sortColumn, string sortOrder);
        QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc, string sortColumn, string sortOrder, bool showInactive);
        QueryServiceResponse GetPatientCaseSummary(int patientID, SearchCriteria sc);
        QueryServiceResponse GetPatientDetail(int patientID, int practiceID);
        /// <summary>
        /// This two-int overload takes a patient ID and a practice ID, while the one-int overload
        /// below takes a patient case ID. A call with one int binds there, not here.
        /// </summary>
        QueryServiceResponse GetPatientCaseDetail(int patientID, int practiceID);
        QueryServiceResponse GetPatientHistoryDetail(int patientID, bool includeCaseInfo);
        /// <summary>
        /// Takes a non-generic IList of claim IDs, so the element type is not checked at compile
        /// time.
        /// </summary>
        QueryServiceResponse GetPatientNames(IList claimIds);
        QueryServiceResponse GetPatientsById(IList patientIds);
        QueryServiceResponse GetInsurancePoliciesByPatientCase(int patientCaseID);
        QueryServiceResponse GetPatientCaseDetail(int patientCaseID);
        /// <summary>
        /// Takes three int IDs in a row (case, doctor and user), and the compiler cannot catch them
        /// passed in the wrong order.
        /// </summary>
        QueryServiceResponse GetEligibilitySummaryInputs(int patientCaseID, int doctorID, int userID);
        CreateServiceResponse CreatePatientDetail(int practiceID);
        CreateServiceResponse CreatePatientCaseDetail(int patientID);
        UpdateServiceResponse UpdateNewPatientDetail(DataSet data);
        /// <summary>
        /// includeCase is a bool flag passed alongside the DataSet; UpdateNewPatientDetail takes
        /// the DataSet alone.
        /// </summary>
        UpdateServiceResponse UpdatePatientDetail(DataSet data, bool includeCase);
        UpdateServiceResponse UpdatePatientCaseDetail(DataSet data);
        UpdateServiceResponse UpdatePatients(DataSet data);
        UpdateServiceResponse DeletePatient(int patientID);
        UpdateServiceResponse DeletePatientCase(int patientCaseID);

        /// <summary>
        /// Takes a stored procedure name and its parameters as string name and value pairs.
        /// </summary>
        QueryServiceResponse GetPatientHistoryData(string storedProcedure, Dictionary<string, string> parameters);

        QueryServiceResponse GetPatientTotalBalance(int patientID);
        QueryServiceResponse GetDefaultPatientCase(int patientID);
        QueryServiceResponse GetPatientAlert(int patientID);

        QueryServiceResponse GetAttorneySummary(SearchCriteria sc);
        QueryServiceResponse GetAttorney(int AttorneyID);
        UpdateServiceResponse UpdateAttorney(DataSet data);
        CreateServiceResponse CreateAttorney();
        UpdateServiceResponse DeleteAttorney(int AttorneyID);

        /// <summary>
        /// Payer scenario
        /// </summary>
        QueryServiceResponse GetPayerScenarioSummary(SearchCriteria sc);
        QueryServiceResponse GetPayerScenarioDetail(int payerScenarioID);
        CreateServiceResponse CreatePayerScenarioDetail();
        UpdateServiceResponse UpdatePayerScenarioDetail(DataSet data);
        UpdateServiceResponse DeletePayerScenario(int payerScenarioID);

        /// <summary>
        /// Patient Collection Category
        /// </summary>
        UpdateServiceResponse SavePatientCollectionCategory(int patientID, int collectionCategoryID);

        /// <summary>
        /// Insurance Policy Update
        /// </summary>
        UpdateServiceResponse UpdateInsurancePolicyAuthorizations(DataSet data);
        /// <summary>
        /// Sets a policy's status from a bool, by policy ID, without a DataSet.
        /// </summary>
        UpdateServiceResponse UpdateInsurancePolicyStatus(int insurancePolicyID, bool status);

        /// <summary>
        /// Patient Referral Source
        /// </summary>
        CreateServiceResponse CreatePatientReferralSource();
        QueryServiceResponse GetPatientReferralSource(int patientReferralSourceID);
        UpdateServiceResponse UpdatePatientReferralSource(DataSet data);
        UpdateServiceResponse DeletePatientReferralSource(int patientReferralSourceID);
        QueryServiceResponse GetPatientReferralSourceSummary(int practiceID, SearchCriteria sc);

        /// <summary>
        /// Get the EHR-PatientID by the PM-patient guid.
        /// </summary>
        /// <param name="patientGuid">Patients guid from PM</param>
        /// <returns>GenericReponse with IsSuccess flag set in case of successfull response.</returns>
        GenericResponse<int> TranslatePatientGuidToPmId(Guid patientGuid);

        /// <summary>
        /// This api will return PM-Patientid and other patient details using EHR-patinetid
        /// </summary>
        /// <param name="patientId">Patient ID from EHR</param>
        /// <returns>GenericReponse with IsSuccess flag set in case of successfull response.</returns>
        GenericResponse<int> TranslatePmPatientidToEhrId(int patientId);

        /// <summary>
        /// Get the pronoun value for EHR api. The value is fetched from ref_Pronoun_el.
        /// </summary>
        /// <returns>QueryServiceResponse containing the result</returns>
        QueryServiceResponse GetPronounList();
    }
}
