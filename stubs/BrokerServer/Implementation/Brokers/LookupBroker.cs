// Stands in for the broker server's LookupBroker (serves ILookupBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Address;
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class LookupBroker : BrokerBase, ILookupBroker
    {
        private const string Preference = "PREFERENCE";

        
        /// <summary>
        /// The procedure codes (PROCEDURECODEDICTIONARY) for the encounter lookups, loose: the
        /// client puts the practice's procedure macros among them as rows of their own.
        /// </summary>
        public QueryServiceResponse GetProcedureAndMacros(long ProcedureRowVersion, long MacroCodeDictionary, int PracticeID)
        {
            Session();
            return Query(Store.Loose(Store.Copy("PROCEDURECODEDICTIONARY", null, "ProcedureCode")));
        }

        public QueryServiceResponse GetDiagnosisCodeDictionary(long RowVersion, bool loadicd10codes = false) => throw Uncalled();
        public QueryServiceResponse GetAllDiagnosisCodeDictionary(long RowVersion, bool loadicd10codes = false) => throw Uncalled();
        public QueryServiceResponse GetICD9DiagnosisCodeDictionary(long RowVersion) => throw Uncalled();
        
        /// <summary>
        /// Every ICD-9 code, active or not.
        /// </summary>
        public QueryServiceResponse GetAllICD9DiagnosisCodeDictionary(long RowVersion)
        {
            Session();
            return new QueryServiceResponse(Codes(Store.Copy("DIAGNOSISCODEDICTIONARY", null, "DiagnosisCodeDictionaryID"), "DiagnosisCodeDictionaryID"), 0);
        }

        public QueryServiceResponse GetICD10DiagnosisCodeDictionary(long RowVersion, int startIndex, int pageSize) => throw Uncalled();
        
        /// <summary>
        /// One page of the ICD-10 codes, active or not: up to pageSize of those with ids above
        /// startIndex, in id order (the client asks again from the last id while pages are full).
        /// </summary>
        public QueryServiceResponse GetAllICD10DiagnosisCodeDictionary(long RowVersion, int startIndex, int pageSize)
        {
            Session();
            DataTable codes = Store.Copy("ICD10DIAGNOSISCODEDICTIONARY", "ICD10DiagnosisCodeDictionaryID > " + startIndex, "ICD10DiagnosisCodeDictionaryID");
            return new QueryServiceResponse(Codes(codes, "ICD10DiagnosisCodeDictionaryID").Take(pageSize).ToList(), startIndex);
        }

        private static List<DiagnosisCode> Codes(DataTable codes, string idColumn)
        {
            return codes.Rows.Cast<DataRow>().Select(r => new DiagnosisCode { DiagnosisDictionaryID = (int)r[idColumn], Code = (string)r["DiagnosisCode"], Active = (bool)r["Active"] }).ToList();
        }

        public QueryServiceResponse GetProcedureModifiers(long RowVersion)
        {
            Session();
            return Query(Store.Copy("PROCEDUREMODIFIERS"));
        }

        public QueryServiceResponse GetPatient(long RowVersion, int PracticeID) => throw Uncalled();
        /// <summary>
        /// A code's description as its one value: the practice's own (Description), else the
        /// official name; a refusal for an id the list does not hold.
        /// </summary>
        private static QueryServiceResponse Description(string table, int id, string name)
        {
            Session();
            if (Store.Value(table, id, Store.Key(table)) == null)
                return QueryRefused("The code no longer exists.");
            var description = new DataTable("Description");
            description.Columns.Add("Description", typeof(string));
            string own = Convert.ToString(Store.Value(table, id, "Description"));
            description.Rows.Add(own.Length > 0 ? own : Convert.ToString(Store.Value(table, id, name)));
            return Query(description);
        }

        public QueryServiceResponse ResolveProcedureDescription(int ProcedureID) => Description("PROCEDURECODEDICTIONARY", ProcedureID, "ProcedureName");
        public QueryServiceResponse ResolveDiagnosisDescription(int DiagnosisID) => Description("DIAGNOSISCODEDICTIONARY", DiagnosisID, "DiagnosisName");
        public QueryServiceResponse ResolveICD10DiagnosisDescription(int DiagnosisID) => Description("ICD10DIAGNOSISCODEDICTIONARY", DiagnosisID, "DiagnosisName");

        /// <summary>
        /// The stored preference (PREFERENCE) of the signed-in customer with the preference's type,
        /// section and key, and its user and practice as its type has them.
        /// </summary>
        private static string Filter(PreferenceValue preference, int customerId)
        {
            bool user = preference.Type != PreferenceType.Customer && preference.Type != PreferenceType.Practice;
            bool practice = preference.Type == PreferenceType.Practice || preference.Type == PreferenceType.UserOnPractice;
            return Store.And(Store.Eq("CustomerID", customerId), Store.Eq("PreferenceType", preference.Type.ToString()), Store.Eq("Section", preference.Section),
                Store.Eq("KeyName", preference.Key), Store.Eq("UserId", user ? (object)preference.UserId : null), Store.Eq("PracticeId", practice ? (object)preference.PracticeId : null));
        }

        /// <summary>
        /// The stored rows of the preferences, as table "Preference".
        /// </summary>
        private static QueryServiceResponse Rows(List<PreferenceValue> preferences, int customerId)
        {
            DataTable rows = Store.Copy(Preference, "false", null, "Preference");
            foreach (PreferenceValue preference in preferences)
                rows.Merge(Store.Copy(Preference, Filter(preference, customerId), null, "Preference"));
            return Query(rows);
        }

        public UpdateServiceResponse DeleteSettings(List<PreferenceValue> preferences)
        {
            int customerId = Session().CustomerId;
            lock (Store.Sync)
            {
                DataTable stored = Store.Table(Preference);
                foreach (PreferenceValue preference in preferences)
                    foreach (DataRow row in stored.Select(Filter(preference, customerId)))
                        row.Delete();
                stored.AcceptChanges();
            }
            return new UpdateServiceResponse();
        }

        public QueryServiceResponse GetSettings(List<PreferenceValue> preferences) => Rows(preferences, Session().CustomerId);

        /// <summary>
        /// Writes each preference's value; every write gets a new CacheGuid.
        /// </summary>
        public QueryServiceResponse SetSettings(List<PreferenceValue> preferences)
        {
            int customerId = Session().CustomerId;
            lock (Store.Sync)
            {
                DataSet data = Store.Blank(Preference);
                DataTable stored = Store.Table(Preference);
                foreach (PreferenceValue preference in preferences)
                {
                    foreach (DataRow row in stored.Select(Filter(preference, customerId)))
                        row.Delete();
                    bool user = preference.Type != PreferenceType.Customer && preference.Type != PreferenceType.Practice;
                    bool practice = preference.Type == PreferenceType.Practice || preference.Type == PreferenceType.UserOnPractice;
                    data.Tables[0].Rows.Add(null, customerId, preference.Type.ToString(), preference.Section, preference.Key,
                        user ? (object)preference.UserId : null, practice ? (object)preference.PracticeId : null, preference.Value, Guid.NewGuid().ToString());
                }
                stored.AcceptChanges();
                Store.Save(data, Preference);
            }
            return Rows(preferences, customerId);
        }

        public GenericResponse<string> LookupZipCodeExtension(string street1, string street2, string state, string zipcode) => throw Uncalled();
        public StreetAddress NormalizeStreetAddress(StreetAddress address) => throw Uncalled();
    }
}
