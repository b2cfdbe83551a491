using System;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Receives, through the broker, the broadcasts the server sends to signed-in clients. A
    /// reestablish broadcast (the server lost its sessions) refreshes the client's OAuth token.
    /// </summary>
    public class BroadcastController : MarshalByRefObject, IBroadcastReceiver
    {
        public void Reestablish()
        {
            LoginController.OAuthRefresh();
        }

        /// <summary>
        /// Lives as long as the client does, whatever the remoting lease.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
