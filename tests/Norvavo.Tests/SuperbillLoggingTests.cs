/*
 * Tests the logging and metrics helpers: a trace listener that forwards System.Diagnostics trace
 * output to log4net, a statsd client that sends counters, gauges and timings as UDP lines, and a
 * rolling queue that counts events inside a time window. The statsd tests bind a loopback UDP
 * socket on a free port and read back exactly what the client sent.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Norvavo.Superbill.Logging;
using Norvavo.Superbill.PerformanceCounters;
using Xunit;

public class SuperbillLoggingTests
{
    [Fact]
    public void TraceOutputGoesToLog4NetAtInfo()
    {
        var memory = new MemoryAppender();
        // The memory appender is attached to the log4net repository of the listener's assembly,
        // where the forwarded messages are logged.
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(Log4NetTraceListener).Assembly), memory);
        var listener = new Log4NetTraceListener();
        // Trace.Listeners is process-wide, so the listener is removed in finally to keep it from
        // forwarding trace output in later tests.
        Trace.Listeners.Add(listener);
        try
        {
            Trace.Write("part");
            Trace.WriteLine("line");
        }
        finally { Trace.Listeners.Remove(listener); }

        var events = memory.GetEvents();
        // Write and WriteLine each give one event, and the line break from WriteLine is not part
        // of the message.
        Assert.Equal(new[] { "part", "line" }, events.Select(e => e.RenderedMessage));
        Assert.All(events, e => Assert.Equal(Level.Info, e.Level));
    }

    [Fact]
    public void StatsdClientSendsPrefixedLines()
    {
        // Port 0 lets the system pick a free port, which the client's udp URL then names.
        using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        using (var client = new StatsdClient("udp://127.0.0.1:" + ((IPEndPoint)server.Client.LocalEndPoint).Port, "prod"))
        {
            // The timeout makes Receive fail rather than hang if a packet never arrives.
            server.Client.ReceiveTimeout = 5000;
            Assert.True(client.Increment("logins"));
            client.Gauge("users", 7);
            client.Timing("call", 12);
            client.Decrement("queue", 3);

            IPEndPoint from = null;
            var lines = Enumerable.Range(0, 4).Select(i => Encoding.UTF8.GetString(server.Receive(ref from))).ToArray();
            // Each stat is prefixed with "prod." and ends with its type code and a newline.
            // Decrement sends a negative counter.
            Assert.Equal(new[] { "prod.logins:1|c\n", "prod.users:7|g\n", "prod.call:12|ms\n", "prod.queue:-3|c\n" }, lines);
        }
    }

    [Fact]
    public void SampledStatIsPrefixedOnceAndTaggedWithItsRate()
    {
        using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        using (var client = new StatsdClient("udp://127.0.0.1:" + ((IPEndPoint)server.Client.LocalEndPoint).Port, "prod"))
        {
            server.Client.ReceiveTimeout = 5000;
            // A rate this close to 1 makes the random sampling all but certain to send. The rate
            // is written rounded to two decimals, as @1.00.
            Assert.True(client.Gauge("users", 7, 0.9999999));

            IPEndPoint from = null;
            Assert.Equal("prod.users:7|g|@1.00\n", Encoding.UTF8.GetString(server.Receive(ref from)));
        }
    }

    [Fact]
    public void StatsdClientWithoutEndpointSendsNothing()
    {
        // A target that does not parse as a URL leaves the client with no endpoint, and sending
        // then returns false.
        Assert.False(new StatsdClient("not an endpoint", "prod").Increment("logins"));
    }

    [Fact]
    public void RollingQueueCountsOnlyTheWindow()
    {
        // Each call returns how many entries fall inside the 300 ms window. After the 500 ms pause
        // the earlier entries have aged out, and a new enqueue counts only itself.
        var queue = new RollingQueue(TimeSpan.FromMilliseconds(300));
        queue.GetRollingCount(RollingQueueActionType.Enqueue);
        Assert.Equal(2, queue.GetRollingCount(RollingQueueActionType.Enqueue));
        Assert.Equal(2, queue.GetRollingCount(RollingQueueActionType.Dequeue));

        Thread.Sleep(500);
        Assert.Equal(1, queue.GetRollingCount(RollingQueueActionType.Enqueue));
    }
}
