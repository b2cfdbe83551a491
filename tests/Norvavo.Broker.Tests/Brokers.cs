using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Configuration;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.BrokerServer.Host;
using Norvavo.Superbill.BrokerServer.Implementation;
using Xunit;

// BrokerFactory, SecurityChecker and the remoting registrations are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The seeded user of the broker server stand-in (stubs/BrokerServer/Implementation/BrokerData.txt).
/// </summary>
static class Seed
{
    public const string User = "demo@lakeside.example", Password = "lakeside";

    public static QueryServiceResponse SignIn(string password = Password)
        => BrokerFactory.GetAuthenticationBroker().LoginWithClientOptions(User, AuthenticationBroker.Hash(password), true, password, new[] { "MFA" });
}

/// <summary>
/// The stand-in's brokers in this process, through LocalBrokerFactory, signed in.
/// </summary>
static class LocalBrokers
{
    public static void Use()
    {
        BrokerFactory.SetInstance(new LocalBrokerFactory());
        Assert.True(Seed.SignIn().Success);
    }
}

/// <summary>
/// The stand-in's host, started once in this process on loopback at the port of the "RemoteHost"
/// setting (port 0: a free one), and one RemoteBrokerFactory for it (remoting registrations are
/// process-wide).
/// </summary>
static class RemoteBrokers
{
    static RemoteBrokerFactory _factory;

    public static RemoteBrokerFactory Factory
    {
        get
        {
            if (_factory == null)
            {
                var host = new UriBuilder(ConfigurationManager.AppSettings["RemoteHost"] ?? "gtcp://127.0.0.1:0/");
                if (host.Port <= 0)
                    host.Port = FreePort();
                BrokerHost.Start(host.Uri.ToString(), null);
                _factory = Connect(host.Uri.ToString());
            }
            return _factory;
        }
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// A RemoteBrokerFactory for the address, with the gtcp channel declared as the client's
    /// configuration file declares it.
    /// </summary>
    public static RemoteBrokerFactory Connect(string host)
    {
        string path = Path.Combine(Path.GetTempPath(), "norvavo-gtcp-" + Guid.NewGuid() + ".config");
        File.WriteAllText(path, "<configuration><system.runtime.remoting><application><channels>" +
            "<channel type=\"Belikov.GenuineChannels.GenuineTcp.GTcpClientChannel, GenuineChannels\" />" +
            "</channels></application></system.runtime.remoting></configuration>");
        try { return new RemoteBrokerFactory(host, path); }
        finally { File.Delete(path); }
    }
}
