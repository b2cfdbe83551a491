// Stands in for the broker server's ProcedureBroker (serves IProcedureBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Procedures;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// The procedure code list (PROCEDURECODEDICTIONARY, answered as PROCEDURE) and the procedure
    /// code categories (ProcedureCodeCategory); ISharedProcedureBroker serves the same records.
    /// </summary>
    public class ProcedureBroker : BrokerBase, IProcedureBroker
    {
        internal const string Dictionary = "PROCEDURECODEDICTIONARY", Category = "ProcedureCodeCategory";

        /// <summary>
        /// The columns each ProcedureSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "ProcedureCode", new[] { "ProcedureCode" } },
            { "OfficialName", new[] { "ProcedureName" } },
            { "LocalName", new[] { "Description" } },
            { "TypeOfServiceCode", new[] { "TypeOfServiceCode" } },
        };

        /// <summary>
        /// The columns each ProcedureCodeCategorySearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> CategoryDomains = new Dictionary<string, string[]>
        {
            { "ProcedureCodeCategoryName", new[] { "ProcedureCodeCategoryName" } },
            { "Description", new[] { "Description" } },
            { "Notes", new[] { "Notes" } },
        };

        /// <summary>
        /// The procedures matching the search (active ones only for active 1, those listed on the
        /// encounter form and its category where given), as PROCEDURES.
        /// </summary>
        internal static QueryServiceResponse Summary(int active, int templateID, int categoryID, SearchCriteria sc)
        {
            string filter = active == 1 ? "Active = true" : null;
            if (templateID > 0 || categoryID > 0)
            {
                int[] listed = Store.Copy("TemplateProcedures", Store.And(templateID > 0 ? Store.Eq("EncounterTemplateID", templateID) : null, categoryID > 0 ? Store.Eq("ProcedureCategoryID", categoryID) : null))
                    .Rows.Cast<DataRow>().Select(r => (int)r["ProcedureCodeDictionaryID"]).Distinct().ToArray();
                filter = Store.And(filter, listed.Length == 0 ? "false" : "ProcedureCodeDictionaryID IN (" + string.Join(",", listed) + ")");
            }
            int total;
            DataTable procedures = Store.Search(Dictionary, sc, filter, "ProcedureCode", Domains, out total, "PROCEDURES");
            procedures.Columns.Add("ProcedureDescription", typeof(string), "Description");
            var data = new DataSet();
            data.Tables.Add(procedures);
            return sc == null ? new QueryServiceResponse(data) : new QueryServiceResponse(sc, data, total);
        }

        /// <summary>
        /// The procedure as PROCEDURE, with the name of its category.
        /// </summary>
        internal static QueryServiceResponse Detail(int procedureID)
        {
            DataSet data = GeneralBroker.Editable(Store.Get(Dictionary, procedureID));
            if (data.Tables[0].Rows.Count == 0)
                return QueryRefused("The procedure no longer exists.");
            DataTable procedure = data.Tables[0];
            procedure.TableName = "PROCEDURE";
            procedure.Columns.Add("ProcedureCodeCategoryName", typeof(string));
            object category = procedure.Rows[0]["ProcedureCodeCategoryID"];
            procedure.Rows[0]["ProcedureCodeCategoryName"] = category == System.DBNull.Value ? null : Store.Value(Category, category, "ProcedureCodeCategoryName");
            procedure.AcceptChanges();
            return Query(data);
        }

        internal static CreateServiceResponse Blank()
        {
            DataSet data = Store.Blank(Dictionary);
            data.Tables[0].TableName = "PROCEDURE";
            data.Tables[0].Columns.Add("ProcedureCodeCategoryName", typeof(string));
            return new CreateServiceResponse(data);
        }

        /// <summary>
        /// Saves the PROCEDURE rows; a procedure code already on another procedure is refused.
        /// </summary>
        internal static UpdateServiceResponse Update(DataSet data)
        {
            data.Tables["PROCEDURE"].TableName = Dictionary;
            foreach (DataRow row in data.Tables[Dictionary].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified))
            {
                if (Store.Copy(Dictionary, Store.And(Store.Eq("ProcedureCode", row["ProcedureCode"]), "ProcedureCodeDictionaryID <> " + row["ProcedureCodeDictionaryID"])).Rows.Count > 0)
                    return new UpdateServiceResponse(null, "The procedure code " + row["ProcedureCode"] + " is already in the list.");
            }
            return new UpdateServiceResponse(Store.Save(data, Dictionary));
        }

        internal static QueryServiceResponse CategorySummary(SearchCriteria sc) => Store.Search(Category, sc, null, "ProcedureCodeCategoryName", CategoryDomains);

        internal static QueryServiceResponse CategoryDetail(int id)
        {
            DataSet data = Store.Get(Category, id);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The procedure category no longer exists.") : Query(data);
        }

        public QueryServiceResponse GetProcedureTemplateSummary(int practiceID)
        {
            Session();
            return Query(Store.Copy("EncounterTemplate", Store.And(Store.Eq("PracticeID", practiceID), "Active = true"), "Name", "PROCEDURETEMPLATES"));
        }

        /// <summary>
        /// The procedure categories of the encounter form (of every form for 0).
        /// </summary>
        public QueryServiceResponse GetProcedureCategorySummary(int templateID)
        {
            Session();
            return Query(Store.Copy("TemplateProcedureCategories", templateID > 0 ? Store.Eq("EncounterTemplateID", templateID) : null, "Name", "PROCEDURECATEGORIES"));
        }

        public QueryServiceResponse GetProcedureSummary(int active, SearchCriteria sc)
        {
            Session();
            return Summary(active, 0, 0, sc);
        }

        public QueryServiceResponse GetProcedureSummary(int active, int templateID, int categoryID, SearchCriteria sc)
        {
            Session();
            return Summary(active, templateID, categoryID, sc);
        }

        public QueryServiceResponse GetProcedureSummaryForFeeSchedule(ParameterizedSearchCriteria sc) => throw Uncalled();

        public QueryServiceResponse GetProcedureDetail(int procedureID)
        {
            Session();
            return Detail(procedureID);
        }

        public CreateServiceResponse CreateProcedureDetail()
        {
            Session();
            return Blank();
        }

        public UpdateServiceResponse UpdateProcedureDetail(DataSet data)
        {
            Session();
            return Update(data);
        }

        public UpdateServiceResponse DeleteProcedure(int procedureID)
        {
            Session();
            return GeneralBroker.Remove(Dictionary, procedureID);
        }

        public QueryServiceResponse GetProcedureCodeCategorySummary(SearchCriteria sc)
        {
            Session();
            return CategorySummary(sc);
        }

        public QueryServiceResponse GetProcedureCodeCategoryDetail(int ProcedureCodeCategoryID)
        {
            Session();
            return CategoryDetail(ProcedureCodeCategoryID);
        }

        public CreateServiceResponse CreateProcedureCodeCategoryDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Category));
        }

        public UpdateServiceResponse UpdateProcedureCodeCategoryDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Category));
        }

        public UpdateServiceResponse DeleteProcedureCodeCategory(int ProcedureCodeCategoryID)
        {
            Session();
            return GeneralBroker.Remove(Category, ProcedureCodeCategoryID);
        }

        public QueryServiceResponse GetUnitOfMeasure()
        {
            Session();
            return Query(Store.Copy("UNITOFMEASURE", null, "Code"));
        }

        public SearchResults<UnitOfMeasure> GetUnitOfMeasureList(BaseQuery query) => throw Uncalled();
    }
}
