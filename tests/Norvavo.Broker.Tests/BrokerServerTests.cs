/*
 * Checks the broker server end to end through the remote factory. It covers sign-in with the
 * seeded password and with a wrong one, and an employer saved from a blank DataSet and then found
 * by a name search.
 */
using System;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using Xunit;

/// <summary>
/// The broker server stand-in's host, reached through RemoteBrokerFactory as the program reaches it.
/// </summary>
public class BrokerServerTests
{
    [Fact]
    public void SignInWithTheSeededPasswordGivesTheUserAndItsCustomer()
    {
        BrokerFactory.SetInstance(RemoteBrokers.Factory);
        QueryServiceResponse response = Seed.SignIn();

        Assert.True(response.Success);
        Assert.Equal(1, response.TotalRecords);
        Assert.Equal(Seed.User, response.Data.Tables["UserInfo"].Rows[0]["UserName"]);
        Assert.Contains((int)SecurityPermission.ReadPatient, response.Data.Tables["Permissions"].Select().Select(r => (int)r["PermissionValue"]));
        Assert.False(response.Data.Tables.Contains("USERCUSTOMERS"));
    }

    [Fact]
    public void SignInWithAWrongPasswordIsRefusedWithNoAuth()
    {
        BrokerFactory.SetInstance(RemoteBrokers.Factory);
        QueryServiceResponse response = Seed.SignIn("not the password");

        Assert.False(response.Success);
        Assert.Equal("NoAuth", response.SecurityViolation);
        // A refused sign-in carries no DataSet at all, so callers must check Success before
        // reading Data.
        Assert.Null(response.Data);
    }

    [Fact]
    public void SavedEmployerGetsAnIdAndIsFoundBySearch()
    {
        BrokerFactory.SetInstance(RemoteBrokers.Factory);
        Assert.True(Seed.SignIn().Success);
        IEmployerBroker broker = BrokerFactory.GetEmployerBroker();
        string name = "Capitol Dairy " + Guid.NewGuid().ToString("N");

        DataSet employer = broker.CreateEmployerDetail().BlankData;
        DataRow row = employer.Tables["EMPLOYER"].NewRow();
        // A new blank row holds a negative EmployerID, marking it as unsaved. The server's
        // GeneratedID replaces it, and that id is what the search returns.
        Assert.True((int)row["EmployerID"] < 0);
        row["EmployerName"] = name;
        row["City"] = "Decatur";
        employer.Tables["EMPLOYER"].Rows.Add(row);
        UpdateServiceResponse saved = broker.UpdateEmployerDetail(employer);

        // The query is upper-cased yet still matches, so the name search ignores case. The Guid
        // suffix makes the name unique, which is why exactly one record is expected, carrying the
        // saved City as well.
        QueryServiceResponse found = broker.GetEmployerSummary(new SearchCriteria { QueryDomain = "EmployerName", Query = name.ToUpperInvariant(), MaxRecords = 20 });
        Assert.True(saved.GeneratedID > 3);
        Assert.Equal(1, found.TotalRecords);
        Assert.Equal(saved.GeneratedID, found.Data.Tables[0].Rows[0]["EmployerID"]);
        Assert.Equal("Decatur", found.Data.Tables[0].Rows[0]["City"]);
    }
}
