// Stands in for the broker server's ProcedureBroker (serves IProcedureBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Procedures;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ProcedureBroker : BrokerBase, IProcedureBroker
    {
        public QueryServiceResponse GetProcedureTemplateSummary(int practiceID) => throw NotYet();
        public QueryServiceResponse GetProcedureCategorySummary(int templateID) => throw NotYet();
        public QueryServiceResponse GetProcedureSummary(int active, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureSummary(int active, int templateID, int categoryID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureSummaryForFeeSchedule(ParameterizedSearchCriteria sc) => throw Uncalled();
        public QueryServiceResponse GetProcedureDetail(int procedureID) => throw NotYet();
        public CreateServiceResponse CreateProcedureDetail() => throw NotYet();
        public UpdateServiceResponse UpdateProcedureDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteProcedure(int procedureID) => throw NotYet();
        public QueryServiceResponse GetProcedureCodeCategorySummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureCodeCategoryDetail(int ProcedureCodeCategoryID) => throw NotYet();
        public CreateServiceResponse CreateProcedureCodeCategoryDetail() => throw NotYet();
        public UpdateServiceResponse UpdateProcedureCodeCategoryDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteProcedureCodeCategory(int ProcedureCodeCategoryID) => throw NotYet();
        public QueryServiceResponse GetUnitOfMeasure() => throw NotYet();
        public SearchResults<UnitOfMeasure> GetUnitOfMeasureList(BaseQuery query) => throw Uncalled();
    }
}
