/*
 * Tests how claim rejection text is split into a description and its error messages, and how known
 * rejection codes in those messages are tied to help URLs. ParseErrorMessages chooses a parser by
 * source, either transaction messages or clearinghouse reports. GetClaimRejectionMessages runs
 * that parser and then matches codes from the URL table against the error text.
 */
using System;
using System.Linq;
using ClaimRejectionCodeSupport;
using ClaimRejectionCodeSupport.Models;
using Xunit;

public class ClaimRejectionTests
{
    /// <summary>
    /// The code-to-URL table shared by the tests. A1 is a prefix of A12, so matching between
    /// overlapping codes is exercised, and C9 never appears in any text.
    /// </summary>
    static readonly ClaimRejectionCodeSupportURL[] Urls =
    {
        new ClaimRejectionCodeSupportURL { Code = "A1", URL = "u/a1" },
        new ClaimRejectionCodeSupportURL { Code = "A12", URL = "u/a12" },
        new ClaimRejectionCodeSupportURL { Code = "B2", URL = "u/b2" },
        new ClaimRejectionCodeSupportURL { Code = "C9", URL = "u/c9" },
    };

    [Fact]
    public void TransactionMessageYieldsCodesInTextOrder()
    {
        // The description is everything before the "Error Message:" marker, and the error text is
        // everything after it, with its leading space kept.
        var r = ClaimRejectionHelper.GetClaimRejectionMessages("Claim 9 Error Message: b2 missing; A12 invalid", Urls, ClaimRejectionSource.ClaimTransaction).Single();

        Assert.Equal("Claim 9 ", r.Description);
        Assert.Equal(" b2 missing; A12 invalid", r.ErrorMessages);
        // first match per code, case ignored; A1 keeps the slot it shares with A12
        Assert.Equal(new[] { "B2:u/b2", "A1:u/a1" }, r.ClaimRejectionMessages.Select(m => m.Message + ":" + m.URL));
    }

    /// <summary>
    /// The transaction parsers are tried in turn. The marker form takes the text after "Error
    /// Message:", and the parenthesized form takes the outermost parenthesized text. Text with two
    /// markers, or with neither form, gives no result.
    /// </summary>
    [Theory]
    [InlineData("Claim 9 Error Message: E1 bad", " E1 bad")]
    [InlineData("Claim 9 (E1 bad (x))", "E1 bad (x)")]
    [InlineData("Claim Error Message: E1 Error Message: E2", null)]
    [InlineData("Claim 9 accepted", null)]
    public void TransactionParsersTriedInOrder(string text, string errors)
    {
        var r = ClaimRejectionHelper.ParseErrorMessages(text, ClaimRejectionSource.ClaimTransaction).SingleOrDefault();
        Assert.Equal(errors, r?.ErrorMessages);
    }

    [Theory]
    [InlineData(133, "Claim A Gateway-REJ E1 bad", "Claim A Gateway-REJ", " E1 bad")]
    [InlineData(133, "Claim A <span style=\"color: red; font-weight: bold;\">R</span> E1", "Claim A <span style=\"color: red; font-weight: bold;\">R</span>", " E1")]
    [InlineData(77, "Claim A  <span style=\"color: red;\">E1</span>: bad", "Claim A", "  <span style=\"color: red;\">E1</span>: bad")]
    [InlineData(124, "Claim A  REJ 05\r\nE1 bad", "Claim A  REJ 05\r\n", "E1 bad")]
    public void ClearinghouseReportKeepsOnlyRejectedClaims(int dashes, string rejected, string description, string errors)
    {
        // The separator is built from each case's dash count. Only the rejected claim line should
        // come back, and the accepted claim below it must be dropped.
        string sep = new string('-', dashes);
        string text = "Report" + sep + "\r\n" + rejected + "\r\n\r\nClaim B accepted\r\n" + sep + "End";

        var r = ClaimRejectionHelper.ParseErrorMessages(text, ClaimRejectionSource.ClearinghouseReport).Single();

        // The parsed description keeps the line break before the claim line. Trailing line breaks
        // are trimmed from the errors before comparing.
        Assert.Equal("\r\n" + description, r.Description);
        Assert.Equal(errors, r.ErrorMessages.TrimEnd('\r', '\n'));
    }

    [Fact]
    public void UnsupportedSourceThrows()
    {
        // An undefined source value throws a plain Exception. ToList forces any deferred
        // enumeration, so the throw happens inside the lambda.
        Assert.Throws<Exception>(() => ClaimRejectionHelper.ParseErrorMessages("x", (ClaimRejectionSource)7).ToList());
    }

    [Theory]
    [InlineData("", false)]
    [InlineData(null, false)]
    [InlineData("Error Message: A1", true)]
    public void NothingToParseGivesNoResults(string text, bool noUrls)
    {
        // Empty or null text gives no results even with a URL table. A message whose code would
        // match also gives none when the table is null.
        Assert.Empty(ClaimRejectionHelper.GetClaimRejectionMessages(text, noUrls ? null : Urls, ClaimRejectionSource.ClaimTransaction));
    }
}
