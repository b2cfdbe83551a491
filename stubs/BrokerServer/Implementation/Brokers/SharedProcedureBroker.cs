// Stands in for the broker server's SharedProcedureBroker (serves ISharedProcedureBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// The shared procedure list: the stand-in keeps one list, so these are the records
    /// IProcedureBroker serves.
    /// </summary>
    public class SharedProcedureBroker : BrokerBase, ISharedProcedureBroker
    {
        public QueryServiceResponse GetProcedureSummary(SearchCriteria sc)
        {
            Session();
            return ProcedureBroker.Summary(0, 0, 0, sc);
        }

        public QueryServiceResponse GetProcedureDetail(int procedureID)
        {
            Session();
            return ProcedureBroker.Detail(procedureID);
        }

        public CreateServiceResponse CreateProcedureDetail()
        {
            Session();
            return ProcedureBroker.Blank();
        }

        public UpdateServiceResponse UpdateProcedureDetail(DataSet data)
        {
            Session();
            return ProcedureBroker.Update(data);
        }

        public UpdateServiceResponse DeleteProcedure(int procedureID)
        {
            Session();
            return GeneralBroker.Remove(ProcedureBroker.Dictionary, procedureID);
        }

        public QueryServiceResponse GetProcedureCodeCategorySummary(SearchCriteria sc)
        {
            Session();
            return ProcedureBroker.CategorySummary(sc);
        }

        public QueryServiceResponse GetProcedureCodeCategoryDetail(int ProcedureCategoryID)
        {
            Session();
            return ProcedureBroker.CategoryDetail(ProcedureCategoryID);
        }

        public CreateServiceResponse CreateProcedureCodeCategoryDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(ProcedureBroker.Category));
        }

        public UpdateServiceResponse UpdateProcedureCodeCategoryDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, ProcedureBroker.Category));
        }

        public UpdateServiceResponse DeleteProcedureCodeCategory(int ProcedureCategoryID)
        {
            Session();
            return GeneralBroker.Remove(ProcedureBroker.Category, ProcedureCategoryID);
        }
    }
}
