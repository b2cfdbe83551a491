using System;
using System.Data;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.DocumentManagementServer.Client.Enumeration;
using Xunit;

public class DocumentClientTests
{
    [Fact]
    public void DocumentDetailComesFromTheDmsBroker()
    {
        LocalBrokers.Use();
        DataSet detail = new DMSClient().GetDocumentDetail(12);
        Assert.Equal(12, detail.Tables[DocumentDetailRecord.DocumentInfo].Rows[0][DMSDocument.DMSDocumentID]);
    }

    [Fact]
    public void RefusedRequestThrowsWithBothViolations()
    {
        LocalBrokers.Use();
        var e = Assert.Throws<ApplicationException>(() => new DMSClient().GetDocumentDetail(-1));
        Assert.Equal("No access\r\nNo such document", e.Message);
    }
}
