// Stands in for the broker server's MedicalCodeBroker (serves IMedicalCodeBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class MedicalCodeBroker : BrokerBase, IMedicalCodeBroker
    {
        public QueryServiceResponse GetEncounterTemplateSummary(int practiceID) => throw NotYet();
        public QueryServiceResponse GetEncounterTemplateSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetEncounterTemplateDetail(int templateID) => throw NotYet();
        public CreateServiceResponse CreateEncounterTemplateDetail() => throw NotYet();
        public UpdateServiceResponse UpdateEncounterTemplateDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteEncounterTemplate(int templateID) => throw NotYet();
        public QueryServiceResponse GetProcedureCategorySummary(int templateID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureCategoryDetail(int categoryID) => throw Uncalled();
        public CreateServiceResponse CreateProcedureCategoryDetail() => throw Uncalled();
        public UpdateServiceResponse UpdateProcedureCategoryDetail(DataSet data) => throw Uncalled();
        public UpdateServiceResponse DeleteProcedureCategory(int categoryID) => throw Uncalled();
        public QueryServiceResponse GetAdjustmentSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetAdjustmentDetail(string code) => throw NotYet();
        public CreateServiceResponse CreateAdjustmentDetail() => throw NotYet();
        public UpdateServiceResponse UpdateAdjustmentDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteAdjustment(string code) => throw NotYet();
        public QueryServiceResponse GetProcedureModifierSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureModifierDetail(string code) => throw NotYet();
        public CreateServiceResponse CreateProcedureModifierDetail() => throw NotYet();
        public UpdateServiceResponse UpdateProcedureModifierDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteProcedureModifier(string code) => throw NotYet();
    }
}
