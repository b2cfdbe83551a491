/*
 * Copies the logical call context from one thread to another. The static constructor looks up
 * non-public Thread methods once by reflection. CopyLogicalCallContext then reads the source
 * context and installs it on the target.
 */
using System.Threading;
using System.Reflection;
using System.Runtime.Remoting.Messaging;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
    public class ThreadHelper
    {
        private const BindingFlags bfNonPublicInstance = BindingFlags.NonPublic | BindingFlags.Instance;
        private static MethodInfo _getLogicalCallContext;
        private static MethodInfo _setLogicalCallContext;

        private ThreadHelper()
        {
        }

        static ThreadHelper()
        {
            _getLogicalCallContext = typeof(Thread).GetMethod("GetLogicalCallContext", bfNonPublicInstance);
            _setLogicalCallContext = typeof(Thread).GetMethod("SetLogicalCallContext", bfNonPublicInstance);
        }

        public static void CopyLogicalCallContext(Thread source, Thread target)
        {
            LogicalCallContext sourceLogicalCallContext =
                _getLogicalCallContext.Invoke(source, null) as LogicalCallContext;
            if (sourceLogicalCallContext != null)
            {
                // The target gets a clone, so the two threads do not share one context object. A
                // null source context leaves the target unchanged.
                _setLogicalCallContext.Invoke(target, new object[] { sourceLogicalCallContext.Clone() });
            }
        }
    }
}
