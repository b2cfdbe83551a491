/*
 * Declares the broker contract for workers' comp contact records: fetch one by ID, create, save
 * changes passed as a DataSet, search by SearchCriteria, and delete by ID.
 */
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// Interface for Workers Comp Contact Broker
    /// </summary>
    public interface IWorkersCompContactBroker
    {
        QueryServiceResponse GetWorkersCompContactDetail(int workersCompContactInfoID);

        CreateServiceResponse CreateWorkersCompContactDetail();

        UpdateServiceResponse UpdateWorkersCompContactetail(DataSet data);

        QueryServiceResponse GetWorkersCompContactSummary(SearchCriteria sc);

        UpdateServiceResponse DeleteWorkersCompContact(int workersCompContactInfoID);
    }
}
