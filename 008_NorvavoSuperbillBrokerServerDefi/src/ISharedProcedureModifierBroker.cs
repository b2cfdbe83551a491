/*
 * Declares procedure modifier maintenance keyed by string code, with the same five signatures as
 * the procedure modifier members of IMedicalCodeBroker.
 */
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ISharedProcedureModifierBroker
    {
        QueryServiceResponse GetProcedureModifierSummary(SearchCriteria sc);

        QueryServiceResponse GetProcedureModifierDetail(string code);
        CreateServiceResponse CreateProcedureModifierDetail();
        UpdateServiceResponse UpdateProcedureModifierDetail(DataSet data);
        UpdateServiceResponse DeleteProcedureModifier(string code);
   }
}
