// Stands in for the broker server's console host: publishes the brokers and the HTTP stand-ins until stopped (Ctrl+C).
using System;
using System.Configuration;
using System.Threading;
using Norvavo.Superbill.BrokerServer.Implementation;

namespace Norvavo.Superbill.BrokerServer.Host
{
    public static class Program
    {
        public static void Main()
        {
            string remoteHost = ConfigurationManager.AppSettings["RemoteHost"];
            string httpBase = ConfigurationManager.AppSettings["HttpBase"];
            BrokerHost.Start(remoteHost, httpBase);
            Console.WriteLine("Broker server stand-in: brokers at {0}<Name>.rem, HTTP stand-ins at {1}, records from {2}. Ctrl+C stops it.",
                remoteHost, httpBase, Store.DataFile());
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
