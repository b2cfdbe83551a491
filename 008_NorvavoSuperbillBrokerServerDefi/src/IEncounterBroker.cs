#region Using

using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Contract for encounters and their status changes, mobile encounters, procedure macros,
    /// encounter lookups and cloning. Each status change has a single-ID form and a list form.
    /// </summary>
    public interface IEncounterBroker
    {
        /// <summary>
        /// Get Encounter Statistics to display on the Encouter Console screen
        /// </summary>	
        /// <param name="practiceID">See <see cref="System.Int32">System.Int32</see></param>		
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetEncounterStatistics(int practiceID);

        /// <summary>
        /// Get Summary Information for the Encounter Console screen
        /// </summary>	
        /// <param name="practiceID">See <see cref="System.Int32">System.Int32</see></param>
        /// <param name="status">See <see cref="Norvavo.Superbill.BrokerServer.Definition.DTO.EncounterStatus">EncounterStatus</see></param>
        /// <param name="sc">See <see cref="Norvavo.Superbill.BrokerServer.Definition.SearchCriteria">SearchCriteria</see></param>			
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetEncounterSummary(int practiceID, EncounterStatus status, SearchCriteria sc, string sortColumn, string sortOrder);

        /// <summary>
        /// Get Detail Information on an Encounter
        /// </summary>	
        /// <param name="encounterID">See <see cref="System.Int32">System.Int32</see></param>			
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetEncounterDetail(int encounterID);

        /// <summary>
        /// Create an empty Encounter
        /// </summary>
        /// <returns>
        /// <see cref="CreateServiceResponse">CreateServiceResponse</see>
        ///		<dl>
        /// <dt><b>NewID</b></dt>
        ///     <dd>The identifier of the newly created object.</dd>
        /// </dl>
        /// </returns>
        CreateServiceResponse CreateEncounterDetail();

        /// <summary>
        /// Create an Emcounter from an Appointment
        /// </summary>	
        /// <param name="appointmentID">See <see cref="System.Int32">System.Int32</see></param>	
        /// <param name="startDate">See <see cref="DateTime">DateTime</see></param>
        /// <returns>
        /// <see cref="CreateServiceResponse">CreateServiceResponse</see>
        ///		<dl>       
        /// <dt><b>ExceptionId (ExceptionID Expected Value)</b></dt>
        ///     <dd>ExceptionId.Encounter_AppointmentConvertError.</dd>
        /// <dt><b>NewID</b></dt>
        ///     <dd>The identifier of the newly created object.</dd>
        /// </dl>
        /// </returns>
        CreateServiceResponse CreateEncounterDetailFromAppointment(int appointmentID, DateTime startDate, bool isRecurring);

        /// <summary>
        /// Create an Emcounter from a Patient
        /// </summary>	
        /// <param name="patientID">See <see cref="System.Int32">System.Int32</see></param>	
        /// <returns>
        /// <see cref="CreateServiceResponse">CreateServiceResponse</see>
        ///		<dl>       
        /// <dt><b>ExceptionId (ExceptionID Expected Value)</b></dt>
        ///     <dd>ExceptionId.Encounter_PatientConvertError.</dd>
        /// <dt><b>NewID</b></dt>
        ///     <dd>The identifier of the newly created object.</dd>
        /// </dl>
        /// </returns>
        CreateServiceResponse CreateEncounterDetailFromPatient(int patientID);

        /// <summary>
        /// Creates an encounter for a patient within a given patient case.
        /// </summary>
        CreateServiceResponse CreateEncounterDetailFromPatientCase(int patientID, int patientCaseID);

        /// <summary>
        /// Update a Encounter
        /// </summary>
        ///<param name="data">See <see cref="System.Data.DataSet">System.Data.DataSet</see></param>
        ///<param name="reassignClaims">See <see cref="System.Boolean">System.Boolean</see></param>
        ///<param name="overrideDuplicate">See <see cref="System.Boolean">System.Boolean</see></param>
        ///<returns>
        /// <see cref="UpdateServiceResponse">UpdateServiceResponse</see>
        ///		<dl>       
        /// <dt><b>ExceptionId (ExceptionID Expected Value)</b></dt>
        ///     <dd>ExceptionId.Encounter_FormatErrorForProcedureDate.</dd>
        ///     <dd>ExceptionId.Encounter_FormatErrorForProcedureCreatedDate.</dd>
        ///     <dd>ExceptionId.Procedure_DoctorError.</dd>
        ///     <dd>ExceptionId.Procedure_ServiceLocationError.</dd>
        ///     <dd>ExceptionId.Encounter_ProcedureError.</dd>
        ///     <dd>ExceptionId.Procedure_ChargeAmountError.</dd>
        ///     <dd>ExceptionId.Procedure_NumberOfUnitsError.</dd>
        ///     <dd>ExceptionId.DiagnosisError.</dd>
        ///     <dd>ExceptionId.ProcedureModifierError.</dd>
        ///     <dd>ExceptionId.Encounter_DuplicateEncounterError.</dd>
        ///</dl>
        /// </returns>
        UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate);

        /// <summary>
        /// Overload that sets the encounter status and saves validation errors. It has no
        /// overrideDuplicate flag.
        /// </summary>
        UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, EncounterStatus status, string validationErrors);

        /// <summary>
        /// Overload that also sets the encounter status, without saving validation errors.
        /// </summary>
        UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status);

        /// <summary>
        /// The fullest overload: the reassign and duplicate-override flags, a status and validation
        /// error text.
        /// </summary>
        UpdateServiceResponse UpdateEncounterDetail(
        DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status, string validationErrors);

        /// <summary>
        /// Records that a user went past code check errors.
        /// </summary>
        GenericResponse<bool> TrackBypassingCodeCheckErrors(CodeCheckErrorDiagnosis codeCheckErrorDetails);

        /// <summary>
        /// Update an Encounter Procedure.  Used by Practice Fusion.
        /// </summary>
        /// <param name="data">See <see cref="DataSet">DataSet</see></param>
        /// <returns>
        /// <see cref="UpdateServiceResponse">UpdateServiceResponse</see>
        ///		<dl>
        /// <dt><b>ExceptionID (ExceptionID Expected Value)</b></dt>
        ///     <dd>ExceptionId.Procedure_ChargeAmountError</dd>
        ///     <dd>ExceptionId.AppointmentRequired</dd>
        ///</dl>
        /// </returns> 
        UpdateServiceResponse UpdateEncounterProcedure(DataSet data);

        /// <summary>
        /// Updates where encounter diagnosis mappings come from, using a single table rather than a
        /// full data set.
        /// </summary>
        UpdateServiceResponse UpdateEncounterDiagnosisMapSource(DataTable data);

        /// <summary>
        /// Duplicate check by patient and date of service.
        /// </summary>
        UpdateServiceResponse CheckDuplicateEncounter(int patientID, DateTime dateOfService);

        /// <summary>
        /// Deletes a single encounter. DeleteEncounters below takes a list.
        /// </summary>
        UpdateServiceResponse DeleteEncounter(int encounterID);

        /// <summary>
        /// Update Encounter Status to Submitted
        /// </summary>
        /// <param name="encounterID">See <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse SubmitEncounter(int encounterID);

        /// <summary>
        /// Update Encounter Status to Approved
        /// </summary>
        /// <param name="encounterID">See <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse ApproveEncounter(int encounterID);


        /// <summary>
        /// Update Encounter Status to Submitted
        /// </summary>
        /// <param name="encounterID">See <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse UnapproveEncounter(int encounterID);


        /// <summary>
        /// Update Encounter Status to Rejected
        /// </summary>
        /// <param name="encounterID">See <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse RejectEncounter(int encounterID);


        /// <summary>
        /// Update Encounter Status to Draft
        /// </summary>
        /// <param name="encounterID">See <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse UpdateEncounterToDraft(int encounterID);


        /// <summary>
        /// Update Encounter Status to Submitted
        /// </summary>
        /// <param name="encounterIDs">See <see cref="System.Collections.Generic.IList{T}"/> of <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse SubmitEncounters(IList<int> encounterIDs);


        /// <summary>
        /// Update Encounter Status to Approved
        /// </summary>
        /// <param name="encounterIDs">See <see cref="System.Collections.Generic.IList{T}"/> of <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse ApproveEncounters(IList<int> encounterIDs);


        /// <summary>
        /// Update Encounter Status to Submitted
        /// </summary>
        /// <param name="encounterIDs">See <see cref="System.Collections.Generic.IList{T}"/> of <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse UnapproveEncounters(IList<int> encounterIDs);


        /// <summary>
        /// Update Encounter Status to Rejected
        /// </summary>
        /// <param name="encounterIDs">See <see cref="System.Collections.Generic.IList{T}"/> of <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse RejectEncounters(IList<int> encounterIDs);


        /// <summary>
        /// Update Encounter Status to Draft
        /// </summary>
        /// <param name="encounterIDs">See <see cref="System.Collections.Generic.IList{T}"/> of <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse UpdateEncountersToDraft(IList<int> encounterIDs);


        /// <summary>
        /// List form of DeleteEncounter.
        /// </summary>
        UpdateServiceResponse DeleteEncounters(IList<int> encounterIDs);

        /// <summary>
        /// Returns the encounter's GUID. TranslateEncounterGuidToPmId maps it back to the ID.
        /// </summary>
        QueryServiceResponse GetEncounterGuidFromEncounterID(int encounterID);

        /// <summary>
        /// Returns the encounter procedure ID for an encounter.
        /// </summary>
        QueryServiceResponse GetEncounterProcedureIDFromEncounterID(int encounterID);


        /// <summary>
        /// Method added for MVC migration
        /// </summary>
        UpdateServiceResponse GetIsTafRequiredForEncounter(int encounterID);

        #region Mobile Encounter

        /// <summary>
        /// Get Mobile Encounter Statistics to display on the Mobile Encounter Console screen
        /// </summary>	
        /// <param name="practiceID">See <see cref="System.Int32">System.Int32</see></param>		
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetMobileEncounterStatistics(int practiceID);

        /// <summary>
        /// Get Summary Information for the Mobile Encounter Console screen
        /// </summary>	
        /// <param name="practiceID">See <see cref="System.Int32">System.Int32</see></param>
        /// <param name="status">See <see cref="Norvavo.Superbill.BrokerServer.Definition.DTO.MobileEncounterStatus">EncounterStatus</see></param>
        /// <param name="sc">See <see cref="Norvavo.Superbill.BrokerServer.Definition.SearchCriteria">SearchCriteria</see></param>			
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetMobileEncounterSummary(int practiceID, MobileEncounterStatus status, SearchCriteria sc);

        /// <summary>
        /// Get Detail Information on a Mobile Encounter
        /// </summary>	
        /// <param name="encounterID">See <see cref="System.Int32">System.Int32</see></param>			
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetMobileEncounterDetail(int encounterID);

        /// <summary>
        /// Update a Mobile Encounter
        /// </summary>
        ///<param name="data">See <see cref="System.Data.DataSet">System.Data.DataSet</see></param>
        ///<returns>
        /// <see cref="UpdateServiceResponse">UpdateServiceResponse</see>
        /// </returns>
        UpdateServiceResponse UpdateMobileEncounterDetail(DataSet data);

        /// <summary>
        /// Delete a Mobile Encounter
        /// </summary>
        UpdateServiceResponse DeleteMobileEncounter(int encounterID);

        /// <summary>
        /// Confert a Mobile Encounter to Regular Encounters
        /// </summary>			
        /// <returns>
        /// <see cref="CreateServiceResponse">CreateServiceResponse</see>
        ///		<dl>
        /// <dt><b>NewID</b></dt>
        ///     <dd>The Newly Created Encounter ID</dd>
        /// </dl>
        /// </returns>
        CreateServiceResponse ConvertMobileEncounter(int mobileEncounterID);

        /// <summary>
        /// Mark The Mobile Encounter As Converted
        /// </summary>
        UpdateServiceResponse MarkConvertedMobileEncounter(int mobileEncounterID, int convertedEncounterID);

        #endregion


        #region Procedure Macro
        /// <summary>
        /// Get List of Procedure Macros For a Customer
        /// </summary>
        /// <param name="PracticeID">See <see cref="System.Int32">System.Int32</see></param>
        /// <param name="sc">See <see cref="Norvavo.Superbill.BrokerServer.Definition.SearchCriteria">SearchCriteria</see></param>	
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetProcedureMacrosSummary(int PracticeID, SearchCriteria sc);

        //Get the summary information for a Procedure Macro
        /// <summary>
        /// Get Summary Information for a Procedure Macro
        /// </summary>
        /// <param name="ProcedureMacroID">See <see cref="System.Int32">System.Int32</see></param>
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetProcedureMacro(int ProcedureMacroID);

        /// <summary>
        /// Get Summary Information for an Encounter Procedure.  Used by Practice Fusion.
        /// </summary>	
        /// <param name="EncounterID">See <see cref="System.Int32">System.Int32</see></param>			
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetEncounterProcedure(int EncounterID);

        #endregion


        //Retrieve List of Revenue Codes
        QueryServiceResponse GetRevenueCodes();


        /// <summary>
        /// Get Detail Information on a Procedure Macro
        /// </summary>
        /// <param name="ProcedureMacroID">See <see cref="System.Int32">System.Int32</see></param>
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetProcedureMacroDetail(int ProcedureMacroID);


        /// <summary>
        /// Update a Procedure Macro
        /// </summary>
        ///<param name="procedureMacro">See <see cref="System.Data.DataSet">System.Data.DataSet</see>
        ///     containing Procedure Macro information.
        /// </param>
        ///<returns>
        /// <see cref="UpdateServiceResponse">UpdateServiceResponse</see>
        ///</returns>
        UpdateServiceResponse UpdateProcedureMacro(DataSet procedureMacro);


        /// <summary>
        /// Create an empty Procedure Macro
        /// </summary>
        /// <returns>
        /// <see cref="CreateServiceResponse">CreateServiceResponse</see>
        ///		<dl>
        /// <dt><b>NewID</b></dt>
        ///     <dd>The identifier of the newly created object.</dd>
        /// </dl>
        /// </returns>
        CreateServiceResponse CreateProcedureMacro();


        /// <summary>
        /// Delete a Procedure Macro
        /// </summary>
        /// <param name="macroID">See <see cref="System.Int32">System.Int32</see></param>
        UpdateServiceResponse DeleteProcedureMacro(int macroID);

        /// <summary>Get previous diagnoses.</summary>
        QueryServiceResponse GetPreviousDiagnoses(int PatientID, int PatientCaseID);

        /// <summary>
        /// Get auxiliary encounter data.
        /// </summary>
        /// <param name="PracticeID">Practice ID.</param>
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///     <dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///         <dd>DataSet.</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetEncounterAuxData(int PracticeID);

        /// <summary>
        /// Get encounter validation related info.
        /// </summary>
        /// <param name="practiceID">Practice ID.</param>
        /// <param name="patientID"></param>
        /// <param name="providerID"></param>
        /// <param name="serviceLocationID"></param>
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///     <dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///         <dd>DataSet.</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetEncounterValidationRelatedInfo(int practiceID, int patientID, int providerID, int serviceLocationID);

        /// <summary>
        /// Encounter options for one practice. They are saved with UpdateEncounterOption.
        /// </summary>
        QueryServiceResponse GetEncounterOption(int practiceID);

        UpdateServiceResponse UpdateEncounterOption(DataSet data);

        /// <summary>
        /// Get ClaimTypes for EncounterForm page.
        /// </summary>		
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetClaimTypes();

        /// <summary>
        /// Typed counterpart of GetClaimTypes.
        /// </summary>
        GenericResponse<List<ClaimTypeDto>> GetAllClaimTypes();

        /// <summary>
        /// Get BillTypes for EncounterForm page.
        /// </summary>		
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetBillTypes();

        /// <summary>
        /// Get SubmitReasons for EncounterForm page.
        /// </summary>		
        /// <returns>
        /// <see cref="QueryServiceResponse">QueryServiceResponse</see>
        ///		<dl>
        /// <dt><b>ResultDataSet</b></dt>
        ///     <dd>DataSet</dd>
        /// </dl>
        /// </returns>
        QueryServiceResponse GetSubmitReasons();
        
        /// <summary>
        /// Lookup lists for institutional encounters.
        /// </summary>
        QueryServiceResponse GetInstitutionalEncounterLookups();
        
        /// <summary>
        /// The available encounter layout types.
        /// </summary>
        GenericResponse<List<EncounterLayoutType>> GetEncounterLayoutTypes();

        /// <summary>
        /// Clone a specific encounter.
        /// </summary>
        /// <param name="encounterId">System identifier of a source encounter.</param>
        /// <returns>The identifier of the cloned encounter.</returns>
        GenericResponse<int> CloneEncounter(int encounterId);

        /// <summary>
        /// Clone specified encounters.
        /// </summary>
        /// <param name="encounterIds">System identifiers of source encounters.</param>
        UpdateServiceResponse CloneEncounters(IList<int> encounterIds);

        /// <summary>
        /// Translates encounter Guid into PM encounterId
        /// </summary>
        /// <param name="encounterGuid">Encounter Guid</param>
        /// <returns>Encounter Id</returns>
        GenericResponse<int> TranslateEncounterGuidToPmId(Guid encounterGuid);
    }
}
