// Stands in for the broker server's SharedProcedureBroker (serves ISharedProcedureBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class SharedProcedureBroker : BrokerBase, ISharedProcedureBroker
    {
        public QueryServiceResponse GetProcedureSummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureDetail(int procedureID) => throw NotYet();
        public CreateServiceResponse CreateProcedureDetail() => throw NotYet();
        public UpdateServiceResponse UpdateProcedureDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteProcedure(int procedureID) => throw NotYet();
        public QueryServiceResponse GetProcedureCodeCategorySummary(SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetProcedureCodeCategoryDetail(int ProcedureCategoryID) => throw NotYet();
        public CreateServiceResponse CreateProcedureCodeCategoryDetail() => throw NotYet();
        public UpdateServiceResponse UpdateProcedureCodeCategoryDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteProcedureCodeCategory(int ProcedureCategoryID) => throw NotYet();
    }
}
