/*
 * Declares reading a doctor's provider numbers by doctor ID and saving them back as a DataSet.
 */
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IProviderNumberBroker
    {
        QueryServiceResponse GetProviderNumbers(int doctorID);
        UpdateServiceResponse UpdateProviderNumbers(DataSet data);
    }
}
