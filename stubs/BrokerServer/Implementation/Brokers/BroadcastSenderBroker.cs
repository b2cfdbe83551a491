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
        /// Keeps the client that wants broadcasts (none are sent by the stand-in). No session is
        /// asked for: LoginController attaches right after any sign-in answer, a refusal too, and
        /// would lose the refusal's code if this threw.
        /// </summary>
        public void AttachClient(IBroadcastReceiver iBroadCastClient)
        {
            lock (_clients)
                _clients.Add(iBroadCastClient);
        }

    }
}
