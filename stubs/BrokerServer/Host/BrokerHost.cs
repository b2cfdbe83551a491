// Stands in for the broker server's remoting set-up: each broker a well-known singleton on .NET remoting's TCP channel, on loopback.
using System;
using System.Collections;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Norvavo.Superbill.BrokerServer.Implementation;

namespace Norvavo.Superbill.BrokerServer.Host
{
    public static class BrokerHost
    {
        /// <summary>
        /// Loads the records, then publishes every broker class at the port of the RemoteHost address
        /// ("gtcp://127.0.0.1:PORT/"), as "&lt;interface name without the I&gt;.rem" (EmploymentBroker
        /// as EmployerBroker.rem), and starts the HTTP stand-ins at httpBase.
        /// </summary>
        public static void Start(string remoteHost, string httpBase)
        {
            Store.Open();
            int port = new Uri(remoteHost).Port;
            // Clients send MarshalByRefObjects too (AttachClient), hence the full filter level.
            var formatter = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            var properties = new Hashtable { { "name", "broker-server" }, { "port", port }, { "bindTo", IPAddress.Loopback.ToString() } };
            ChannelServices.RegisterChannel(new TcpServerChannel(properties, formatter), false);
            // A client's objects (its broadcast receiver) reach the server as references back to the client.
            ChannelServices.RegisterChannel(new TcpClientChannel(new Hashtable { { "name", "broker-server-callbacks" } }, null), false);
            foreach (Type type in typeof(BrokerBase).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(BrokerBase).IsAssignableFrom(type))
                    continue;
                foreach (Type contract in type.GetInterfaces())
                {
                    if (contract.Namespace == "Norvavo.Superbill.BrokerServer.Definition" && contract.Name.EndsWith("Broker"))
                        RemotingConfiguration.RegisterWellKnownServiceType(type, contract.Name.Substring(1) + ".rem", WellKnownObjectMode.Singleton);
                }
            }
            if (!string.IsNullOrEmpty(httpBase))
                HttpStandIns.Start(httpBase);
        }
    }
}
