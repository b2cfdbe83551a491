/*
 * Queues broker calls so they can be sent together: the proxies in BrokerFutureInterceptor add
 * requests here, and the first read of any deferred result runs ExecuteBatch, which sends every
 * queued request through one IBatchBroker call.
 */
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public class FutureBrokerBatch
    {
        private List<BatchRequest> _pendingRequests = new List<BatchRequest>();

        internal void AddRequest(BatchRequest request)
        {
            _pendingRequests.Add(request);
        }

        internal bool Contains(BatchRequest request)
        {
            return _pendingRequests.Find(x => x.InterfaceType == request.InterfaceType && x.MethodName == request.MethodName) != null;
        }

        internal void ExecuteBatch()
        {
            IBatchBroker broker = BrokerFactory.GetBatchBroker();

            try
            {
                foreach (BatchRequest request in _pendingRequests)
                    request.Invoked = true; //set it here that we have invoked to prevent StackOverflowException

                BatchRequestServiceResponse response = broker.ProcessBatch(_pendingRequests);

                // Responses are matched to requests by position, so response.Responses needs at
                // least as many entries as were queued; if it has fewer, this throws, but the
                // finally block still empties the queue.
                for (int i = 0; i < _pendingRequests.Count; i++)
                    _pendingRequests[i].Response = response.Responses[i];
            }
            finally
            {
                // Runs even when ProcessBatch throws, so each new batch starts empty.
                _pendingRequests.Clear();
            }
        }
    }
}
