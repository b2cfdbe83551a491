/*
 * Accepts IBroadcastReceiver instances through AttachClient and exposes a parameterless
 * BroadcastReestablishEvent.
 */
#region Using

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition {
    public interface IBroadcastSenderBroker {
        void BroadcastReestablishEvent();

        void AttachClient(IBroadcastReceiver iBroadCastClient);
    }
}
