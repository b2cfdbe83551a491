// Stands in for the broker server's EncounterBroker (serves IEncounterBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class EncounterBroker : BrokerBase, IEncounterBroker
    {
        public QueryServiceResponse GetEncounterStatistics(int practiceID) => throw NotYet();
        public QueryServiceResponse GetEncounterSummary(int practiceID, EncounterStatus status, SearchCriteria sc, string sortColumn, string sortOrder) => throw NotYet();
        public QueryServiceResponse GetEncounterDetail(int encounterID) => throw NotYet();
        public CreateServiceResponse CreateEncounterDetail() => throw NotYet();
        public CreateServiceResponse CreateEncounterDetailFromAppointment(int appointmentID, DateTime startDate, bool isRecurring) => throw NotYet();
        public CreateServiceResponse CreateEncounterDetailFromPatient(int patientID) => throw NotYet();
        public CreateServiceResponse CreateEncounterDetailFromPatientCase(int patientID, int patientCaseID) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, EncounterStatus status, string validationErrors) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterDetail( DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status, string validationErrors) => throw NotYet();
        public GenericResponse<bool> TrackBypassingCodeCheckErrors(CodeCheckErrorDiagnosis codeCheckErrorDetails) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterProcedure(DataSet data) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterDiagnosisMapSource(DataTable data) => throw NotYet();
        public UpdateServiceResponse CheckDuplicateEncounter(int patientID, DateTime dateOfService) => throw NotYet();
        public UpdateServiceResponse DeleteEncounter(int encounterID) => throw NotYet();
        public UpdateServiceResponse SubmitEncounter(int encounterID) => throw NotYet();
        public UpdateServiceResponse ApproveEncounter(int encounterID) => throw NotYet();
        public UpdateServiceResponse UnapproveEncounter(int encounterID) => throw NotYet();
        public UpdateServiceResponse RejectEncounter(int encounterID) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterToDraft(int encounterID) => throw NotYet();
        public UpdateServiceResponse SubmitEncounters(IList<int> encounterIDs) => throw NotYet();
        public UpdateServiceResponse ApproveEncounters(IList<int> encounterIDs) => throw NotYet();
        public UpdateServiceResponse UnapproveEncounters(IList<int> encounterIDs) => throw Uncalled();
        public UpdateServiceResponse RejectEncounters(IList<int> encounterIDs) => throw NotYet();
        public UpdateServiceResponse UpdateEncountersToDraft(IList<int> encounterIDs) => throw NotYet();
        public UpdateServiceResponse DeleteEncounters(IList<int> encounterIDs) => throw NotYet();
        public QueryServiceResponse GetEncounterGuidFromEncounterID(int encounterID) => throw NotYet();
        public QueryServiceResponse GetEncounterProcedureIDFromEncounterID(int encounterID) => throw Uncalled();
        public UpdateServiceResponse GetIsTafRequiredForEncounter(int encounterID) => throw Uncalled();
        public QueryServiceResponse GetMobileEncounterStatistics(int practiceID) => throw NotYet();
        public QueryServiceResponse GetMobileEncounterSummary(int practiceID, MobileEncounterStatus status, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetMobileEncounterDetail(int encounterID) => throw NotYet();
        public UpdateServiceResponse UpdateMobileEncounterDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteMobileEncounter(int encounterID) => throw NotYet();
        public CreateServiceResponse ConvertMobileEncounter(int mobileEncounterID) => throw NotYet();
        public UpdateServiceResponse MarkConvertedMobileEncounter(int mobileEncounterID, int convertedEncounterID) => throw NotYet();
        public QueryServiceResponse GetProcedureMacrosSummary(int PracticeID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureMacro(int ProcedureMacroID) => throw NotYet();
        public QueryServiceResponse GetEncounterProcedure(int EncounterID) => throw NotYet();
        public QueryServiceResponse GetRevenueCodes() => throw NotYet();
        public QueryServiceResponse GetProcedureMacroDetail(int ProcedureMacroID) => throw NotYet();
        public UpdateServiceResponse UpdateProcedureMacro(DataSet procedureMacro) => throw NotYet();
        public CreateServiceResponse CreateProcedureMacro() => throw NotYet();
        public UpdateServiceResponse DeleteProcedureMacro(int macroID) => throw NotYet();
        public QueryServiceResponse GetPreviousDiagnoses(int PatientID, int PatientCaseID) => throw NotYet();
        public QueryServiceResponse GetEncounterAuxData(int PracticeID) => throw NotYet();
        public QueryServiceResponse GetEncounterValidationRelatedInfo(int practiceID, int patientID, int providerID, int serviceLocationID) => throw NotYet();
        public QueryServiceResponse GetEncounterOption(int practiceID) => throw NotYet();
        public UpdateServiceResponse UpdateEncounterOption(DataSet data) => throw NotYet();
        public QueryServiceResponse GetClaimTypes() => throw NotYet();
        public GenericResponse<List<ClaimTypeDto>> GetAllClaimTypes() => throw NotYet();
        public QueryServiceResponse GetBillTypes() => throw NotYet();
        public QueryServiceResponse GetSubmitReasons() => throw NotYet();
        public QueryServiceResponse GetInstitutionalEncounterLookups() => throw NotYet();
        public GenericResponse<List<EncounterLayoutType>> GetEncounterLayoutTypes() => throw NotYet();
        public GenericResponse<int> CloneEncounter(int encounterId) => throw NotYet();
        public UpdateServiceResponse CloneEncounters(IList<int> encounterIds) => throw NotYet();
        public GenericResponse<int> TranslateEncounterGuidToPmId(Guid encounterGuid) => throw NotYet();
    }
}
