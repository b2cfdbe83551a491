// Stands in for the broker server's ProviderNumberBroker (serves IProviderNumberBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ProviderNumberBroker : BrokerBase, IProviderNumberBroker
    {
        private const string Numbers = "PROVIDERNUMBERS";

        /// <summary>
        /// The doctor's provider numbers (none for a new doctor: the table's columns, to add to).
        /// </summary>
        public QueryServiceResponse GetProviderNumbers(int doctorID)
        {
            Session();
            var data = new DataSet();
            data.Tables.Add(Store.Copy(Numbers, Store.Eq("DoctorID", doctorID), "ProviderNumberTypeName"));
            return Query(GeneralBroker.Editable(data));
        }

        public UpdateServiceResponse UpdateProviderNumbers(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Numbers));
        }
    }
}
