/*
 * Checks DMSClient against the local brokers. A document's detail DataSet comes from the DMS
 * broker, and a refused request surfaces as an ApplicationException whose message is the broker's
 * violation text.
 */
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
        DataSet detail = new DMSClient().GetDocumentDetail(1);
        Assert.Equal("Referral letter", detail.Tables[DocumentDetailRecord.DocumentInfo].Rows[0][DMSDocument.DocumentName]);
    }

    [Fact]
    public void RefusedRequestThrowsWithTheViolation()
    {
        LocalBrokers.Use();
        var e = Assert.Throws<ApplicationException>(() => new DMSClient().GetDocumentDetail(999));
        Assert.Equal("The document no longer exists.", e.Message);
    }
}
