/*
 * Exercises the broker factory in three ways: a FutureBrokerFactory whose calls are held back, the
 * remote factory whose brokers are remoting proxies or a registered caching proxy, and a remote
 * connection with no server behind it. BrokerFactory keeps static state. The remote tests
 * therefore install RemoteBrokers.Factory and sign in before any call, and the caching test
 * unregisters its cache in finally.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Xunit;

public class FutureBrokerTests
{
    /// <summary>
    /// After both future calls, the direct search still finds 0 records, so neither call has
    /// reached the store yet. Once the results are read, the search returns the update's generated
    /// id. That holds only if the held calls ran in the order they were made. The Guid suffix keeps
    /// the name unique across runs.
    /// </summary>
    [Fact]
    public void FutureCallsWaitAndThenGoInOneBatch()
    {
        LocalBrokers.Use();
        string name = "Future Foods " + Guid.NewGuid().ToString("N");
        DataSet employer = BrokerFactory.GetEmployerBroker().CreateEmployerDetail().BlankData;
        DataRow row = employer.Tables["EMPLOYER"].NewRow();
        row["EmployerName"] = name;
        employer.Tables["EMPLOYER"].Rows.Add(row);
        var criteria = new SearchCriteria { QueryDomain = "EmployerName", Query = name };

        var factory = new FutureBrokerFactory();
        UpdateServiceResponse saved = factory.GetEmployerBroker().UpdateEmployerDetail(employer);
        QueryServiceResponse found = factory.GetEmployerBroker().GetEmployerSummary(criteria);
        Assert.Equal(0, BrokerFactory.GetEmployerBroker().GetEmployerSummary(criteria).TotalRecords);

        Assert.True(saved.Success);
        Assert.Equal(saved.GeneratedID, found.Data.Tables[0].Rows[0]["EmployerID"]);
    }
}

public class RemoteBrokerTests
{
    [Fact]
    public void BrokerCallIsAnsweredByTheServer()
    {
        BrokerFactory.SetInstance(RemoteBrokers.Factory);
        Assert.True(Seed.SignIn().Success);
        IEmployerBroker broker = BrokerFactory.GetEmployerBroker();
        // The factory hands out a transparent proxy, so the employer detail comes from the server
        // rather than from a local object.
        Assert.True(RemotingServices.IsTransparentProxy(broker));
        Assert.Equal("Prairie State Bank", broker.GetEmployerDetail(2).Data.Tables["EMPLOYER"].Rows[0]["EmployerName"]);
    }

    /// <summary>
    /// The registered cache comes back as the same instance until ClearBrokerProxyCache drops it.
    /// The cache asks the factory for its own broker, so the detail check passes only if that inner
    /// call gets the remote broker. If it got the cache back, it would recurse without end.
    /// </summary>
    [Fact]
    public void CachingProxyIsKeptUntilClearedAndReachesTheServerItself()
    {
        BrokerFactory.SetInstance(RemoteBrokers.Factory);
        Assert.True(Seed.SignIn().Success);
        BrokerFactory.SetBrokerCache(typeof(IEmployerBroker), typeof(EmployerCache));
        try
        {
            IEmployerBroker cache = BrokerFactory.GetEmployerBroker();
            Assert.IsType<EmployerCache>(cache);
            Assert.Same(cache, BrokerFactory.GetEmployerBroker());
            Assert.Equal(2, cache.GetEmployerDetail(2).Data.Tables["EMPLOYER"].Rows[0]["EmployerID"]);

            BrokerFactory.ClearBrokerProxyCache(typeof(IEmployerBroker));
            Assert.NotSame(cache, BrokerFactory.GetEmployerBroker());
        }
        finally { BrokerFactory.SetBrokerCache(typeof(IEmployerBroker), null); }
    }

    /// <summary>
    /// Runs the call in a new AppDomain, so binding a factory to an unused port there leaves this
    /// domain's static factory untouched. The port goes in and the exception's type name comes out
    /// as domain data. If nothing throws, "error" stays null and the check fails.
    /// </summary>
    [Fact]
    public void CallWithoutServerFailsWithOperationException()
    {
        AppDomain domain = AppDomain.CreateDomain("no-server", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData("port", RemoteBrokers.FreePort());
            domain.DoCallBack(CallWithoutServer);
            Assert.Equal(typeof(OperationException).FullName, domain.GetData("error"));
        }
        finally { AppDomain.Unload(domain); }
    }

    /// <summary>
    /// Static, so the callback delegate carries no test-class instance across domains.
    /// </summary>
    static void CallWithoutServer()
    {
        AppDomain domain = AppDomain.CurrentDomain;
        BrokerFactory.SetInstance(RemoteBrokers.Connect("gtcp://127.0.0.1:" + domain.GetData("port") + "/"));
        try { BrokerFactory.GetEmployerBroker().GetEmployerDetail(1); }
        catch (Exception e) { domain.SetData("error", e.GetType().FullName); }
    }

    /// <summary>
    /// A caching proxy as the program's own: it asks the factory for the broker it stands in for.
    /// </summary>
    public class EmployerCache : IEmployerBroker
    {
        public QueryServiceResponse GetEmployerDetail(int employerID)
            => BrokerFactory.GetEmployerBroker().GetEmployerDetail(employerID);

        public QueryServiceResponse GetEmployerSummary(SearchCriteria sc) => throw new NotImplementedException();
        public QueryServiceResponse GetEmployerNames(IList selections) => throw new NotImplementedException();
        public CreateServiceResponse CreateEmployerDetail() => throw new NotImplementedException();
        public UpdateServiceResponse UpdateEmployerDetail(DataSet data) => throw new NotImplementedException();
        public UpdateServiceResponse DeleteEmployer(int employerID) => throw new NotImplementedException();
    }
}
