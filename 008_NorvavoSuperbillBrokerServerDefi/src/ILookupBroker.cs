/*
 * Declares lookups for procedures, macros, diagnosis code dictionaries, modifiers, patients and
 * settings, plus address helpers. The dictionary reads each take a long row version, and the
 * ICD-10 reads page by start index and page size.
 */
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Address;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ILookupBroker
    {
        /// <summary>
        /// Both leading parameters are long, so swapping the procedure row version and the macro
        /// value compiles without complaint.
        /// </summary>
        QueryServiceResponse GetProcedureAndMacros(long ProcedureRowVersion, long MacroCodeDictionary, int PracticeID);
        /// <summary>
        /// loadicd10codes is optional. C# writes its default of false into each caller at compile
        /// time, so changing that default needs callers rebuilt.
        /// </summary>
        QueryServiceResponse GetDiagnosisCodeDictionary(long RowVersion, bool loadicd10codes = false);
        QueryServiceResponse GetAllDiagnosisCodeDictionary(long RowVersion, bool loadicd10codes = false);
        QueryServiceResponse GetICD9DiagnosisCodeDictionary(long RowVersion);
        QueryServiceResponse GetAllICD9DiagnosisCodeDictionary(long RowVersion);
        QueryServiceResponse GetICD10DiagnosisCodeDictionary(long RowVersion, int startIndex, int pageSize);
        QueryServiceResponse GetAllICD10DiagnosisCodeDictionary(long RowVersion, int startIndex, int pageSize);
        QueryServiceResponse GetProcedureModifiers(long RowVersion);
        QueryServiceResponse GetPatient(long RowVersion, int PracticeID);
        QueryServiceResponse ResolveProcedureDescription(int ProcedureID);
        QueryServiceResponse ResolveDiagnosisDescription(int DiagnosisID);
        QueryServiceResponse ResolveICD10DiagnosisDescription(int DiagnosisID);
        
        UpdateServiceResponse DeleteSettings(List<PreferenceValue> preferences);
        QueryServiceResponse GetSettings(List<PreferenceValue> preferences);
        QueryServiceResponse SetSettings(List<PreferenceValue> preferences);

        GenericResponse<string> LookupZipCodeExtension(string street1, string street2, string state, string zipcode);

        StreetAddress NormalizeStreetAddress(StreetAddress address);
    }
}
