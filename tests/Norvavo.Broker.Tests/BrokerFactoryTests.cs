using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Belikov.GenuineChannels;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.BrokerServer.Implementation;
using Xunit;

public class FutureBrokerTests
{
    [Fact]
    public void FutureCallsWaitAndThenGoInOneBatch()
    {
        LocalBrokers.Use();
        BatchBroker.Calls = 0;
        var factory = new FutureBrokerFactory();

        QueryServiceResponse byName = factory.GetAdvertisementBroker().GetAdvertisementByName("spring");
        QueryServiceResponse byId = factory.GetAdvertisementBroker().GetAdvertisementByID(7);
        Assert.Equal(0, BatchBroker.Calls);

        Assert.Equal("ad spring", byName.Text);
        Assert.Equal("ad #7", byId.Text);
        Assert.Equal(1, BatchBroker.Calls);
    }
}

/// <summary>
/// The remoting registrations RemoteBrokerFactory makes are process-wide, so one server and one
/// factory serve every test of the class; a factory without a server lives in its own AppDomain.
/// </summary>
public class RemoteBrokerTests
{
    static RemoteBrokerFactory _factory;

    static RemoteBrokerFactory Factory
    {
        get
        {
            if (_factory == null)
            {
                int port = FreePort();
                var properties = new Hashtable { { "name", "test-server" }, { "port", port }, { "bindTo", "127.0.0.1" } };
                ChannelServices.RegisterChannel(new TcpServerChannel(properties, null), false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(AdvertisementBroker), "AdvertisementBroker.rem", WellKnownObjectMode.SingleCall);
                _factory = Connect(port);
            }
            return _factory;
        }
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static RemoteBrokerFactory Connect(object port)
    {
        string path = Path.Combine(Path.GetTempPath(), "norvavo-gtcp-" + Guid.NewGuid() + ".config");
        File.WriteAllText(path, "<configuration><system.runtime.remoting><application><channels>" +
            "<channel type=\"Belikov.GenuineChannels.GenuineTcp.GTcpClientChannel, GenuineChannels\" />" +
            "</channels></application></system.runtime.remoting></configuration>");
        try { return new RemoteBrokerFactory("gtcp://127.0.0.1:" + port + "/", path); }
        finally { File.Delete(path); }
    }

    [Fact]
    public void BrokerCallIsAnsweredByTheServer()
    {
        BrokerFactory.SetInstance(Factory);
        IAdvertisementBroker broker = BrokerFactory.GetAdvertisementBroker();
        Assert.True(RemotingServices.IsTransparentProxy(broker));
        Assert.Equal("ad spring", broker.GetAdvertisementByName("spring").Text);
    }

    [Fact]
    public void CachingProxyIsKeptUntilClearedAndReachesTheServerItself()
    {
        BrokerFactory.SetInstance(Factory);
        BrokerFactory.SetBrokerCache(typeof(IAdvertisementBroker), typeof(AdvertisementCache));
        try
        {
            IAdvertisementBroker cache = BrokerFactory.GetAdvertisementBroker();
            Assert.IsType<AdvertisementCache>(cache);
            Assert.Same(cache, BrokerFactory.GetAdvertisementBroker());
            Assert.Equal("ad spring", cache.GetAdvertisementByName("spring").Text);

            BrokerFactory.ClearBrokerProxyCache(typeof(IAdvertisementBroker));
            Assert.NotSame(cache, BrokerFactory.GetAdvertisementBroker());
        }
        finally { BrokerFactory.SetBrokerCache(typeof(IAdvertisementBroker), null); }
    }

    [Fact]
    public void CallWithoutServerFailsWithOperationException()
    {
        AppDomain domain = AppDomain.CreateDomain("no-server", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData("port", FreePort());
            domain.DoCallBack(CallWithoutServer);
            Assert.Equal(typeof(OperationException).FullName, domain.GetData("error"));
        }
        finally { AppDomain.Unload(domain); }
    }

    static void CallWithoutServer()
    {
        AppDomain domain = AppDomain.CurrentDomain;
        BrokerFactory.SetInstance(Connect(domain.GetData("port")));
        try { BrokerFactory.GetAdvertisementBroker().GetAdvertisementByID(1); }
        catch (Exception e) { domain.SetData("error", e.GetType().FullName); }
    }

    /// <summary>
    /// A caching proxy as the program's own: it asks the factory for the broker it stands in for.
    /// </summary>
    public class AdvertisementCache : IAdvertisementBroker
    {
        public QueryServiceResponse GetAdvertisementByName(string advertisementName)
            => BrokerFactory.GetAdvertisementBroker().GetAdvertisementByName(advertisementName);

        public QueryServiceResponse GetAllAdvertisements() => throw new NotImplementedException();
        public QueryServiceResponse GetAdvertisementByID(int advertisementID) => throw new NotImplementedException();
        public CreateServiceResponse CreateAdvertisementOptOut(int advertisementID, int userID) => throw new NotImplementedException();
        public GenericResponse IsAdvertisementVisibleToUser(int advertisementID, int customerID, int userID) => throw new NotImplementedException();
    }
}
