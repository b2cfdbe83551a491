/*
 * ClearCache has two overloads: one takes no arguments, the other takes a method name string.
 */
#region Using

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ICacheProxy
    {
        void ClearCache();

        void ClearCache(string methodName);
    }
}
