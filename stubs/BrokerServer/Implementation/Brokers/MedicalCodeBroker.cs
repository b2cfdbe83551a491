// Stands in for the broker server's MedicalCodeBroker (serves IMedicalCodeBroker from the in-memory Store).
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Encounter forms (EncounterTemplate with its categories and codes), adjustment codes
    /// (ADJUSTMENT) and procedure modifiers (PROCEDUREMODIFIERS, answered as PROCEDUREMODIFIER).
    /// </summary>
    public class MedicalCodeBroker : BrokerBase, IMedicalCodeBroker
    {
        private const string Template = "EncounterTemplate", Adjustment = "ADJUSTMENT";
        internal const string Modifiers = "PROCEDUREMODIFIERS";

        /// <summary>
        /// An encounter form's child tables: its codes, then its categories.
        /// </summary>
        private static readonly string[] TemplateParts = { "TEMPLATEDIAGNOSES", "TemplateProcedures", "TemplateProcedureCategories", "TemplateDiagnosisCategories" };

        private static readonly Dictionary<string, string[]> TemplateDomains = new Dictionary<string, string[]>
        {
            { "TemplateName", new[] { "Name" } },
            { "Description", new[] { "Description" } },
        };

        private static readonly Dictionary<string, string[]> AdjustmentDomains = new Dictionary<string, string[]>
        {
            { "AdjustmentCode", new[] { "AdjustmentCode" } },
            { "Description", new[] { "Description" } },
        };

        /// <summary>
        /// The columns each ProcedureModifierSearchQueryDomain and ModifierSearchQueryDomain
        /// searches.
        /// </summary>
        internal static readonly Dictionary<string, string[]> ModifierDomains = new Dictionary<string, string[]>
        {
            { "ProcedureModifierCode", new[] { "ProcedureModifierCode" } },
            { "ProcedureModifierName", new[] { "ModifierName" } },
            { "ModifierName", new[] { "ModifierName" } },
            { "ModifierDescription", new[] { "ModifierDescription" } },
        };

        internal static QueryServiceResponse ModifierDetail(string code)
        {
            DataSet data = GeneralBroker.Record(Modifiers, code ?? "");
            data.Tables[0].TableName = "PROCEDUREMODIFIER";
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The modifier no longer exists.") : Query(data);
        }

        internal static CreateServiceResponse ModifierBlank()
        {
            DataSet data = Store.Blank(Modifiers);
            data.Tables[0].TableName = "PROCEDUREMODIFIER";
            return new CreateServiceResponse(data);
        }

        /// <summary>
        /// Saves the PROCEDUREMODIFIER rows; a new modifier with a code already listed is refused.
        /// </summary>
        internal static UpdateServiceResponse ModifierUpdate(DataSet data)
        {
            data.Tables["PROCEDUREMODIFIER"].TableName = Modifiers;
            return SaveByCode(data, Modifiers, "modifier");
        }

        /// <summary>
        /// Saves rows of a table keyed by a code the user types: a new row with a code already
        /// stored is refused.
        /// </summary>
        private static UpdateServiceResponse SaveByCode(DataSet data, string table, string what)
        {
            string key = Store.Key(table);
            foreach (DataRow row in data.Tables[table].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
            {
                if (Store.Value(table, row[key], key) != null)
                    return new UpdateServiceResponse(null, "The " + what + " " + row[key] + " is already in the list.");
            }
            return new UpdateServiceResponse(Store.Save(data, table));
        }

        public QueryServiceResponse GetEncounterTemplateSummary(int practiceID)
        {
            Session();
            return Query(Store.Loose(Store.Copy(Template, Store.Eq("PracticeID", practiceID), "Name", "EncounterTemplates")));
        }

        public QueryServiceResponse GetEncounterTemplateSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            return Store.Search(Template, sc, Store.Eq("PracticeID", practiceID), "Name", TemplateDomains);
        }

        /// <summary>
        /// The form numbers the categories it adds itself (past the ids it holds, as
        /// UpdateEncounterTemplateDetail reads them), so its category tables carry no key.
        /// </summary>
        private static DataSet WithFreeCategoryIds(DataSet data)
        {
            foreach (string categories in new[] { "TemplateProcedureCategories", "TemplateDiagnosisCategories" })
            {
                data.Tables[categories].PrimaryKey = null;
                data.Tables[categories].Constraints.Clear();
            }
            return data;
        }

        public QueryServiceResponse GetEncounterTemplateDetail(int templateID)
        {
            Session();
            DataSet data = WithFreeCategoryIds(GeneralBroker.Editable(Store.Get(Template, templateID, TemplateParts)));
            return data.Tables[Template].Rows.Count == 0 ? QueryRefused("The encounter form no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateEncounterTemplateDetail()
        {
            Session();
            return new CreateServiceResponse(WithFreeCategoryIds(Store.Blank(new[] { Template }.Concat(TemplateParts).ToArray())));
        }

        /// <summary>
        /// Saves the form with its categories and codes. The form numbers the categories it adds
        /// itself, so each new category gets a negative id first, and the codes of the form that
        /// name that category by name follow it to its new id.
        /// </summary>
        public UpdateServiceResponse UpdateEncounterTemplateDetail(DataSet data)
        {
            Session();
            int next = -1000000;
            foreach (string kind in new[] { "Procedure", "Diagnosis" })
            {
                DataTable categories = data.Tables["Template" + kind + "Categories"], codes = data.Tables[kind == "Procedure" ? "TemplateProcedures" : "TEMPLATEDIAGNOSES"];
                string id = kind + "CategoryID";
                if (categories == null || codes == null)
                    continue;
                categories.Columns[id].ReadOnly = codes.Columns[id].ReadOnly = false;
                foreach (DataRow category in categories.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added).ToList())
                {
                    int newId = next--;
                    foreach (DataRow code in codes.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && Equals(r[kind + "CategoryName"], category["Name"])))
                        code[id] = newId;
                    category[id] = newId;
                }
            }
            IDictionary<string, int> ids = Store.Save(data, new[] { Template }.Concat(TemplateParts).ToArray());
            return new UpdateServiceResponse(ids.ContainsKey("EncounterTemplateID") ? new Dictionary<string, int> { { "EncounterTemplateID", ids["EncounterTemplateID"] } } : ids);
        }

        public UpdateServiceResponse DeleteEncounterTemplate(int templateID)
        {
            Session();
            return GeneralBroker.Remove(Template, templateID, TemplateParts);
        }

        public QueryServiceResponse GetProcedureCategorySummary(int templateID, SearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetProcedureCategoryDetail(int categoryID) => throw Uncalled();
        public CreateServiceResponse CreateProcedureCategoryDetail() => throw Uncalled();
        public UpdateServiceResponse UpdateProcedureCategoryDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse DeleteProcedureCategory(int categoryID) => throw Uncalled();

        public QueryServiceResponse GetAdjustmentSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(Adjustment, sc, null, "AdjustmentCode", AdjustmentDomains);
        }

        public QueryServiceResponse GetAdjustmentDetail(string code)
        {
            Session();
            DataSet data = GeneralBroker.Record(Adjustment, code ?? "");
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The adjustment code no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateAdjustmentDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Adjustment));
        }

        public UpdateServiceResponse UpdateAdjustmentDetail(DataSet data)
        {
            Session();
            return SaveByCode(data, Adjustment, "adjustment code");
        }

        public UpdateServiceResponse DeleteAdjustment(string code)
        {
            Session();
            return GeneralBroker.Remove(Adjustment, code ?? "");
        }

        public QueryServiceResponse GetProcedureModifierSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(Modifiers, sc, null, "ProcedureModifierCode", ModifierDomains);
        }

        public QueryServiceResponse GetProcedureModifierDetail(string code)
        {
            Session();
            return ModifierDetail(code);
        }

        public CreateServiceResponse CreateProcedureModifierDetail()
        {
            Session();
            return ModifierBlank();
        }

        public UpdateServiceResponse UpdateProcedureModifierDetail(DataSet data)
        {
            Session();
            return ModifierUpdate(data);
        }

        public UpdateServiceResponse DeleteProcedureModifier(string code)
        {
            Session();
            return GeneralBroker.Remove(Modifiers, code ?? "");
        }
    }
}
