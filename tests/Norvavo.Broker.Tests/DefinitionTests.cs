/*
 * Checks the broker server's definition types alone, with no broker or host running: enum labels,
 * the paging arithmetic, how a preference is copied and when it counts as edited, and that a
 * practice user's date and a batch request survive JSON and binary serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Norvavo.Superbill.BrokerServer.Definition;
using Xunit;

public class DefinitionTests
{
    /// <summary>
    /// A described value should give its screen label, while a value with no description, here from
    /// another enum, and a number outside the enum, 99, should both give null.
    /// </summary>
    [Theory]
    [InlineData(PatientSearchQueryDomain.MedicalRecordNumber, "Medical Record #")]
    [InlineData(PatientSearchQueryDomain.PatientPhone, "Home Phone")]
    [InlineData(DMSRecordType.Encounter, null)]
    [InlineData((PatientSearchQueryDomain)99, null)]
    public void EnumDescriptionIsTheScreenLabelOrNull(Enum value, string label)
    {
        Assert.Equal(label, EnumDescription.GetDescription(value));
    }

    /// <summary>
    /// Each query area should share its description with the tab it opens, so renaming either label
    /// alone fails this test.
    /// </summary>
    [Theory]
    [InlineData(ClearinghouseResponseTypeSearchQueryDomain.Claim, ClearinghouseResponseTypeSearchQueryDomain.Claims)]
    [InlineData(ClearinghouseResponseTypeSearchQueryDomain.Total, ClearinghouseResponseTypeSearchQueryDomain.All)]
    public void QueryAreaNamesTheTitleOfTheTabItOpens(ClearinghouseResponseTypeSearchQueryDomain area, ClearinghouseResponseTypeSearchQueryDomain tab)
    {
        Assert.Equal(EnumDescriptionHelper.GetDescription(tab), EnumDescriptionHelper.GetDescription(area));
    }

    /// <summary>
    /// StartRecord is zero based: page 3 of size 20 skips two pages, (3 - 1) * 20 = 40, and page 1
    /// starts at 0.
    /// </summary>
    [Theory]
    [InlineData(1, 100, 0)]
    [InlineData(3, 20, 40)]
    public void PagedCriteriaStartAtTheFirstRecordOfTheOneBasedPage(int page, int size, int startRecord)
    {
        var criteria = new PagedSearchCriteria(page, size);
        Assert.Equal(startRecord, criteria.StartRecord);
        Assert.Equal(size, criteria.MaxRecords);
    }

    [Fact]
    public void LoadedPreferenceIsUnchangedUntilEditedAndItsCopyCanLeaveTheValueOut()
    {
        var preference = new PreferenceValue("Dashboard", "Home", PreferenceType.HTML, PreferenceStorageType.Local) { UserId = 4 };
        // SetValue loads a stored value, which should not count as an edit; only assigning Value
        // sets ValueUpdated.
        preference.SetValue("stored");
        Assert.False(preference.ValueUpdated);

        // The second argument decides whether the copy takes the value; the key and user id are
        // copied either way.
        var copy = new PreferenceValue(preference, false);
        Assert.Null(copy.Value);
        Assert.Equal("Home", copy.Key);
        Assert.Equal(4, copy.UserId);
        Assert.Equal("stored", new PreferenceValue(preference, true).Value);

        preference.Value = "edited";
        Assert.True(preference.ValueUpdated);
    }

    [Fact]
    public void PracticeUsersDateReadsBackAsWritten()
    {
        // The date has hours and minutes, so a round trip that dropped the time of day would fail.
        var user = new Norvavo.Superbill.BrokerServer.Definition.DTO.Provider.PracticeUser { createdAt = new DateTime(2024, 3, 9, 14, 30, 0) };
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(user);
        Assert.Equal(user.createdAt, Newtonsoft.Json.JsonConvert.DeserializeObject<Norvavo.Superbill.BrokerServer.Definition.DTO.Provider.PracticeUser>(json).createdAt);
    }

    [Fact]
    public void BatchRequestCrossesTheWireWithItsArgumentsAndResponse()
    {
        var request = new BatchRequest("PatientBroker", "GetPatient", new List<object> { 7, "x" })
        {
            Invoked = true,
            Response = new QueryServiceResponse { Success = true, Text = "found" }
        };
        // BinaryFormatter needs every object in the graph, including the response and the
        // arguments, to be serializable.
        var formatter = new BinaryFormatter();
        var stream = new MemoryStream();
        formatter.Serialize(stream, request);
        stream.Position = 0;

        var back = (BatchRequest)formatter.Deserialize(stream);
        Assert.Equal("PatientBroker", back.InterfaceType);
        Assert.Equal("GetPatient", back.MethodName);
        // Items are compared in order, so 7 must come back as an int rather than another numeric
        // type.
        Assert.Equal(new object[] { 7, "x" }, back.Arguments);
        Assert.True(back.Invoked);
        Assert.Equal("found", ((QueryServiceResponse)back.Response).Text);
    }
}
