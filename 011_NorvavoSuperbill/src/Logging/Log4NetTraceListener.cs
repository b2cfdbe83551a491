/*
 * Routes System.Diagnostics trace output into log4net: Write and WriteLine both forward the
 * message unchanged at Info level under this class's logger.
 */
using System.Diagnostics;
using log4net;

namespace Norvavo.Superbill.Logging
{
    public class Log4NetTraceListener : TraceListener
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (Log4NetTraceListener));

        public Log4NetTraceListener()
        {
        }

        public override void Write(string message)
        {
            Log.Info(message);
        }

        public override void WriteLine(string message)
        {
            Log.Info(message);
        }
    }
}
