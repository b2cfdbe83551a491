using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ISharedProcedureBroker
    {
        /// <summary>
        /// Returns procedures matching the search criteria.
        /// </summary>
        QueryServiceResponse GetProcedureSummary(SearchCriteria sc);
        // This will use the procedure id to retrieve
        // the procdure detail includes modifiers and contract settings in sub tabs
        QueryServiceResponse GetProcedureDetail(int procedureID);

        CreateServiceResponse CreateProcedureDetail();
        UpdateServiceResponse UpdateProcedureDetail(DataSet data);

        /// <summary>
        /// Deletes by procedure ID.
        /// </summary>
        UpdateServiceResponse DeleteProcedure(int procedureID);

        QueryServiceResponse GetProcedureCodeCategorySummary(SearchCriteria sc);
        /// <summary>
        /// The parameter is a procedure category ID.
        /// </summary>
        QueryServiceResponse GetProcedureCodeCategoryDetail(int ProcedureCategoryID);
        CreateServiceResponse CreateProcedureCodeCategoryDetail();
        UpdateServiceResponse UpdateProcedureCodeCategoryDetail(DataSet data);
        UpdateServiceResponse DeleteProcedureCodeCategory(int ProcedureCategoryID);
   }
}
