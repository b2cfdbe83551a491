// Stands in for the broker server's SharedProcedureModifierBroker (serves ISharedProcedureModifierBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// The shared modifier list: the stand-in keeps one list, so these are the records
    /// IMedicalCodeBroker serves.
    /// </summary>
    public class SharedProcedureModifierBroker : BrokerBase, ISharedProcedureModifierBroker
    {
        public QueryServiceResponse GetProcedureModifierSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(MedicalCodeBroker.Modifiers, sc, null, "ProcedureModifierCode", MedicalCodeBroker.ModifierDomains);
        }

        public QueryServiceResponse GetProcedureModifierDetail(string code)
        {
            Session();
            return MedicalCodeBroker.ModifierDetail(code);
        }

        public CreateServiceResponse CreateProcedureModifierDetail()
        {
            Session();
            return MedicalCodeBroker.ModifierBlank();
        }

        public UpdateServiceResponse UpdateProcedureModifierDetail(DataSet data)
        {
            Session();
            return MedicalCodeBroker.ModifierUpdate(data);
        }

        public UpdateServiceResponse DeleteProcedureModifier(string code)
        {
            Session();
            return GeneralBroker.Remove(MedicalCodeBroker.Modifiers, code ?? "");
        }
    }
}
