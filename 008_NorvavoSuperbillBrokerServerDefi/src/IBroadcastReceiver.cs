/*
 * Receivers implement one parameterless callback, Reestablish, which returns nothing.
 */
#region Using

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition {
    public interface IBroadcastReceiver {
        void Reestablish();
    }
}
