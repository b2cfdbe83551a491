// Stands in for the broker server's BroadcastSenderBroker (serves IBroadcastSenderBroker from the in-memory Store).
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class BroadcastSenderBroker : BrokerBase, IBroadcastSenderBroker
    {
        public void BroadcastReestablishEvent() => throw Uncalled();
        
        private static readonly List<IBroadcastReceiver> _clients = new List<IBroadcastReceiver>();

        /// <summary>
        /// Keeps the signed-in client that wants broadcasts (none are sent by the stand-in).
        /// </summary>
        public void AttachClient(IBroadcastReceiver iBroadCastClient)
        {
            Session();
            lock (_clients)
                _clients.Add(iBroadCastClient);
        }

    }
}
