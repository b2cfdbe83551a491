using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Common;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IServiceLocationBroker
    {
        QueryServiceResponse GetServiceLocationSummary(int practiceID, SearchCriteria sc);
        CreateServiceResponse CreateServiceLocationDetail();
        /// <summary>
        /// Creation and detail lookup follow the same pattern as the other brokers.
        /// </summary>
        QueryServiceResponse GetServiceLocationDetail(int locationID);

        // Intentionally is stripped down to be super lightweight, use for summary screens
        QueryServiceResponse GetPracticeServiceLocations(int practiceID);

        /// <summary>
        /// Saves location changes from a DataSet.
        /// </summary>
        UpdateServiceResponse UpdateServiceLocationDetail(DataSet data);
        UpdateServiceResponse DeleteServiceLocation(int serviceLocationID);

        /// <summary>
        /// Get a list of all service locations belonging to a practice.  To be used as the backing method to
        /// GetOtherAddressList() in the MedicalServices Facade interface.  This does not mimic the GetServiceLocationSummary b/c
        /// In GetServiceLocationSummary its safe to assume someone who calls it will be using the summary in the UI.  This however
        /// does not mimic the behavior as seen in that method.
        /// </summary>        
        QueryServiceResponse GetServiceLocationSummaryAbridged(int PracticeID);
    }
}
