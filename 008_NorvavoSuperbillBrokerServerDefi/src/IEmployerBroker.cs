/*
 * Lists, reads, creates, updates and deletes employers, and resolves names for a set of
 * selections.
 */
#region Using

using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IEmployerBroker
    {
        QueryServiceResponse GetEmployerSummary(SearchCriteria sc);

        QueryServiceResponse GetEmployerDetail(int employerID);

        /// <summary>
        /// selections is a non-generic IList, so the element type is not enforced by the compiler.
        /// </summary>
        QueryServiceResponse GetEmployerNames(IList selections);

        CreateServiceResponse CreateEmployerDetail();

        UpdateServiceResponse UpdateEmployerDetail(DataSet data);

        UpdateServiceResponse DeleteEmployer(int employerID);
    }
}
