/*
 * Enumerations whose members are zero-based positions. Some list several parts of one record, such
 * as an encounter, bill, patient case or patient, and the rest hold a single member equal to 0.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    /// <summary>
    /// Values follow declaration order: ENCOUNTER is 0, ENCOUNTERDIAGNOSES 1, ENCOUNTERPROCEDURES
    /// 2, ENCOUNTERPAYERS 3. Inserting or reordering members shifts every later value.
    /// </summary>
    public enum EncounterRecord
    {
        ENCOUNTER = 0,
        ENCOUNTERDIAGNOSES,
        ENCOUNTERPROCEDURES,
        ENCOUNTERPAYERS
    }

    public enum BillDetail
    {
        BILL = 0,
        BILLPROCEDURES
    }

    public enum BillSummary
    {
        BILLS = 0
    }

    public enum ProcedureCategorySummary
    {
        PROCEDURECATEGORIES = 0
    }

    public enum ProcedureSummary
    {
        PROCEDURES = 0
    }

    public enum ProcedureTemplateSummary
    {
        PROCEDURETEMPLATES = 0
    }

    public enum DiagnosisCategorySummary
    {
        DIAGNOSISCATEGORIES = 0
    }

    public enum DiagnosisSummary
    {
        DIAGNOSIS = 0
    }

    public enum DiagnosisTemplateSummary
    {
        DIAGNOSISTEMPLATES = 0
    }

    public enum PaymentMethodCodes
    {
        PAYMENTMETHODCODES = 0
    }

    public enum PaymentMethodTypes
    {
        PAYMENTMETHODTYPES = 0
    }

    public enum PayorTypeCodes
    {
        PAYERTYPECODES = 0
    }

    /// <summary>
    /// Counting from 0, INSURANCEPOLICIES is 2 and WORKERSCOMPDETAILS is 5.
    /// </summary>
    public enum PatientCaseRecord
    {
        ATTORNEYDETAILS = 0,
        CASEDETAILS,
        INSURANCEPOLICIES,
        INSURANCEPOLICYAUTHORIZATIONS,
        PATIENTCASEDATES,
        WORKERSCOMPDETAILS
    }

    public enum PatientRecord
    {
        PATIENT = 0,
        PATIENTALERTS,
        PATIENTGUARANTOR,
        PATIENTREFERRINGPHYSICIAN,
        PREVIOUSNAMEINFO,
        PRIORADDRESSINFO
    }
}
