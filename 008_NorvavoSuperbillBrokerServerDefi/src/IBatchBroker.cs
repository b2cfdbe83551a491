using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// IBatchBroker defines the service methods that will allow processing a batch of
    /// requests all from one request.
    /// </summary>
    public interface IBatchBroker
    {
        /// <summary>
        /// Process a batch of Requests with their respected Method and Method Parameters.
        /// </summary>
        /// <param name="requests">Collection of requests.</param>
        /// <returns>Responses from the Method that was called.</returns>
        BatchRequestServiceResponse ProcessBatch(IList<BatchRequest> requests);
    }
}
