// Stands in for the broker server's DiagnosisBroker (serves IDiagnosisBroker from the in-memory Store).
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// The ICD-9 (DIAGNOSISCODEDICTIONARY) and ICD-10 (ICD10DIAGNOSISCODEDICTIONARY) code lists,
    /// answered as DIAGNOSIS; ISharedDiagnosisBroker serves the same records.
    /// </summary>
    public class DiagnosisBroker : BrokerBase, IDiagnosisBroker
    {
        internal const string Icd9 = "DIAGNOSISCODEDICTIONARY", Icd10 = "ICD10DIAGNOSISCODEDICTIONARY";

        /// <summary>
        /// The columns each DiagnosisSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "DiagnosisCode", new[] { "DiagnosisCode" } },
            { "OfficialName", new[] { "DiagnosisName" } },
            { "LocalName", new[] { "Description" } },
        };

        /// <summary>
        /// The codes of one list matching the search, all of them (paging is left to the caller),
        /// as DIAGNOSIS rows: the id also as DiagnosisCodeDictionaryID, DiagnosisDescription and
        /// DiagnosisMapSource (0 ICD-9, 1 ICD-10).
        /// </summary>
        private static DataTable Codes(bool icd10, string filter, SearchCriteria sc)
        {
            SearchCriteria all = sc == null ? null : new SearchCriteria { Query = sc.Query, QueryDomain = sc.QueryDomain, ExactMatch = sc.ExactMatch };
            int total;
            DataTable codes = Store.Search(icd10 ? Icd10 : Icd9, all, filter, "DiagnosisCode", Domains, out total, "DIAGNOSIS");
            if (icd10)
                codes.Columns.Add("DiagnosisCodeDictionaryID", typeof(int), "ICD10DiagnosisCodeDictionaryID");
            codes.Columns.Add("DiagnosisDescription", typeof(string), "Description");
            codes.Columns.Add("DiagnosisMapSource", typeof(int), icd10 ? "1" : "0");
            return codes;
        }

        /// <summary>
        /// The codes matching the search (active ones only for active 1; those listed on the
        /// encounter form and its category where given; ICD-10 codes too with all), one page of
        /// them.
        /// </summary>
        internal static QueryServiceResponse Summary(int active, int templateID, int categoryID, SearchCriteria sc, bool all, bool icd10Only)
        {
            string filter = active == 1 ? "Active = true" : null;
            var lists = new List<DataTable>();
            foreach (bool icd10 in icd10Only ? new[] { true } : all ? new[] { false, true } : new[] { false })
            {
                string listFilter = filter;
                if (templateID > 0 || categoryID > 0)
                {
                    int[] listed = Store.Copy("TEMPLATEDIAGNOSES", Store.And(Store.Eq("DiagnosisMapSource", icd10 ? 1 : 0), templateID > 0 ? Store.Eq("EncounterTemplateID", templateID) : null, categoryID > 0 ? Store.Eq("DiagnosisCategoryID", categoryID) : null))
                        .Rows.Cast<DataRow>().Select(r => (int)r["DiagnosisCodeDictionaryID"]).Distinct().ToArray();
                    listFilter = Store.And(filter, listed.Length == 0 ? "false" : (icd10 ? "ICD10" : "") + "DiagnosisCodeDictionaryID IN (" + string.Join(",", listed) + ")");
                }
                lists.Add(Codes(icd10, listFilter, sc));
            }
            DataTable page = lists[0].Clone();
            page.PrimaryKey = null;
            IEnumerable<DataRow> rows = lists.SelectMany(t => t.Rows.Cast<DataRow>()).ToList();
            int total = rows.Count();
            rows = rows.Skip(sc == null ? 0 : System.Math.Max(sc.StartRecord, 0));
            if (sc != null && sc.MaxRecords > 0)
                rows = rows.Take(sc.MaxRecords);
            foreach (DataRow row in rows)
            {
                DataRow copy = page.NewRow();
                foreach (DataColumn column in page.Columns.Cast<DataColumn>().Where(c => c.Expression.Length == 0 && row.Table.Columns.Contains(c.ColumnName)))
                    copy[column] = row[column.ColumnName];
                page.Rows.Add(copy);
            }
            page.AcceptChanges();
            var data = new DataSet();
            data.Tables.Add(page);
            return sc == null ? new QueryServiceResponse(data) : new QueryServiceResponse(sc, data, total);
        }

        /// <summary>
        /// The code as DIAGNOSIS.
        /// </summary>
        internal static QueryServiceResponse Detail(string list, int id)
        {
            DataSet data = Store.Get(list, id);
            data.Tables[0].TableName = "DIAGNOSIS";
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The diagnosis no longer exists.") : Query(data);
        }

        internal static CreateServiceResponse Blank(string list)
        {
            DataSet data = Store.Blank(list);
            data.Tables[0].TableName = "DIAGNOSIS";
            return new CreateServiceResponse(data);
        }

        /// <summary>
        /// Saves the DIAGNOSIS rows into the list; a code already on another entry is refused.
        /// </summary>
        internal static UpdateServiceResponse Update(string list, DataSet data)
        {
            data.Tables["DIAGNOSIS"].TableName = list;
            string key = Store.Key(list);
            foreach (DataRow row in data.Tables[list].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified))
            {
                if (Store.Copy(list, Store.And(Store.Eq("DiagnosisCode", row["DiagnosisCode"]), key + " <> " + row[key])).Rows.Count > 0)
                    return new UpdateServiceResponse(null, "The diagnosis code " + row["DiagnosisCode"] + " is already in the list.");
            }
            return new UpdateServiceResponse(Store.Save(data, list));
        }

        public QueryServiceResponse GetDiagnosisTemplateSummary(int practiceID)
        {
            Session();
            return Query(Store.Copy("EncounterTemplate", Store.And(Store.Eq("PracticeID", practiceID), "Active = true"), "Name", "DIAGNOSISTEMPLATES"));
        }

        /// <summary>
        /// The diagnosis categories of the encounter form (of every form for 0).
        /// </summary>
        public QueryServiceResponse GetDiagnosisCategorySummary(int templateID)
        {
            Session();
            return Query(Store.Copy("TemplateDiagnosisCategories", templateID > 0 ? Store.Eq("EncounterTemplateID", templateID) : null, "Name", "DIAGNOSISCATEGORIES"));
        }

        public QueryServiceResponse GetDiagnosisSummary(int active, SearchCriteria sc, bool getalldiagcodes = false)
        {
            Session();
            return Summary(active, 0, 0, sc, getalldiagcodes, false);
        }

        public QueryServiceResponse GetDiagnosisSummary(int active, int templateID, int categoryID, SearchCriteria sc, bool getalldiagcodes = false)
        {
            Session();
            return Summary(active, templateID, categoryID, sc, getalldiagcodes, false);
        }

        public QueryServiceResponse GetICD10DiagnosisSummary(int active, SearchCriteria sc)
        {
            Session();
            return Summary(active, 0, 0, sc, false, true);
        }

        public QueryServiceResponse GetDiagnosisSummaryForFeeSchedule(ParameterizedSearchCriteria sc) => throw Uncalled();

        public QueryServiceResponse GetDiagnosisDetail(int DiagnosisID)
        {
            Session();
            return Detail(Icd9, DiagnosisID);
        }

        public QueryServiceResponse GetICD10DiagnosisDetail(int DiagnosisID)
        {
            Session();
            return Detail(Icd10, DiagnosisID);
        }

        public CreateServiceResponse CreateDiagnosisDetail()
        {
            Session();
            return Blank(Icd9);
        }

        public CreateServiceResponse CreateICD10DiagnosisDetail()
        {
            Session();
            return Blank(Icd10);
        }

        public UpdateServiceResponse UpdateDiagnosisDetail(DataSet data)
        {
            Session();
            return Update(Icd9, data);
        }

        public UpdateServiceResponse UpdateICD10DiagnosisDetail(DataSet data)
        {
            Session();
            return Update(Icd10, data);
        }

        /// <summary>
        /// Deletes an ICD-9 code (the browser deletes ICD-10 codes through the same call; an id
        /// of neither list is refused).
        /// </summary>
        public UpdateServiceResponse DeleteDiagnosis(int DiagnosisID)
        {
            Session();
            return GeneralBroker.Remove(Icd9, DiagnosisID);
        }
    }
}
