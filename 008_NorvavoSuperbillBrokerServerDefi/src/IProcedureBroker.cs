/*
 * Declares procedure and procedure code category maintenance, template and category lookups, and
 * unit of measure reads.
 */
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Procedures;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IProcedureBroker
    {
        QueryServiceResponse GetProcedureTemplateSummary(int practiceID);
        QueryServiceResponse GetProcedureCategorySummary(int templateID);
        /// <summary>
        /// active is an int, not a bool. The four-argument overload also narrows by template and
        /// category IDs.
        /// </summary>
        QueryServiceResponse GetProcedureSummary(int active, SearchCriteria sc);
        QueryServiceResponse GetProcedureSummary(int active, int templateID, int categoryID, SearchCriteria sc);
        /// <summary>
        /// Takes ParameterizedSearchCriteria rather than the SearchCriteria used by the other
        /// summaries.
        /// </summary>
        QueryServiceResponse GetProcedureSummaryForFeeSchedule(ParameterizedSearchCriteria sc);
        QueryServiceResponse GetProcedureDetail(int procedureID);
        CreateServiceResponse CreateProcedureDetail();
        UpdateServiceResponse UpdateProcedureDetail(DataSet data);
        UpdateServiceResponse DeleteProcedure(int procedureID);

        QueryServiceResponse GetProcedureCodeCategorySummary(SearchCriteria sc);
        QueryServiceResponse GetProcedureCodeCategoryDetail(int ProcedureCodeCategoryID);
        CreateServiceResponse CreateProcedureCodeCategoryDetail();
        UpdateServiceResponse UpdateProcedureCodeCategoryDetail(DataSet data);
        UpdateServiceResponse DeleteProcedureCodeCategory(int ProcedureCodeCategoryID);

        /// <summary>
        /// Returns the untyped QueryServiceResponse, whereas GetUnitOfMeasureList below takes a
        /// BaseQuery and returns typed SearchResults&lt;UnitOfMeasure&gt;.
        /// </summary>
        QueryServiceResponse GetUnitOfMeasure();           
        /// <summary>
        /// Return the data from Unit of measure table
        /// </summary>        
        SearchResults<UnitOfMeasure> GetUnitOfMeasureList(BaseQuery query);
    }
}
