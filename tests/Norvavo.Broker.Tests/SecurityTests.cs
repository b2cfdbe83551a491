/*
 * Checks the security library on its own: which passwords a policy accepts under each rule flag,
 * the numbered text the policy shows, a security checker's session and permission checks, and the
 * CRC-32 checksum of a stream. Each checker test sets a user and unsets it in a finally block, so
 * a failed assertion still ends the session.
 */
using System.Linq;
using System.IO;
using System.Text;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Security;
using Xunit;

public class SecurityTests
{
    /// <summary>
    /// Each case turns on one more rule. With no rule set, four characters are refused and five
    /// accepted. The letters-and-digits rule refuses all-letter and all-digit text but takes
    /// "abc123". Mixed case then needs "aBc123", and a symbol then needs "aBc12!".
    /// </summary>
    [Theory]
    [InlineData("abcd", false, false, false, false)]
    [InlineData("abcde", false, false, false, true)]
    [InlineData("abcdef", true, false, false, false)]
    [InlineData("123456", true, false, false, false)]
    [InlineData("abc123", true, false, false, true)]
    [InlineData("abc123", true, true, false, false)]
    [InlineData("aBc123", true, true, false, true)]
    [InlineData("aBc123", true, true, true, false)]
    [InlineData("aBc12!", true, true, true, true)]
    public void PasswordPolicyEnforcesEachRule(string password, bool alphaNumeric, bool mixedCase, bool symbol, bool accepted)
    {
        var policy = new PasswordPolicy { IncludeAlphaNumeric = alphaNumeric, IncludeMixedCase = mixedCase, IncludeNonAlphaNumeric = symbol };
        PasswordPolicyValidationResult result = policy.ValidatePassword(password);
        Assert.Equal(accepted, result.Success);
        // A refusal is expected to carry the policy's one default message whichever rule failed,
        // and an acceptance an empty string.
        Assert.Equal(accepted ? "" : policy.DefaultValidationError, result.ValidationError);
    }

    [Fact]
    public void PolicyTextNumbersOnlyTheRulesInForce()
    {
        var policy = new PasswordPolicy { MinLength = 8, IncludeMixedCase = true, RequireDifferent = true, DifferentPasswordNumber = 1 };
        string text = policy.Text;
        // The text's first line is skipped. Numbering counts only enabled rules, so with
        // letters-and-digits off, mixed case is rule 2 and the last-passwords rule is rule 3.
        Assert.Equal(new[] { "", "1. Minimum 8 characters in length",
            "2. Upper and lower case alphabetic characters (a,b,.. and A,B,..)",
            "3. Must be different than the last 1 password", "" }, text.Split('\n').Skip(1));
        Assert.Equal(text, policy.Text);
    }

    [Fact]
    public void SignedInUserHasOnlyTheGrantedPermissions()
    {
        var checker = new SecurityChecker(new RemotingSessionProvider());
        checker.SetUser("ann", new[] { SecurityPermission.ReadPatient }, 5, 9);
        try
        {
            Assert.True(checker.HasSession);
            Assert.Equal(5, checker.UserId);
            Assert.Equal("ann", checker.Username);
            Assert.Equal(9, checker.CustomerId);
            Assert.True(checker.HasPermission(SecurityPermission.ReadPatient));
            Assert.False(checker.HasPermission(SecurityPermission.EditPatient));
            checker.AssertPermission(SecurityPermission.ReadPatient);
            Assert.Throws<ConditionalAccessException>(() => checker.AssertPermission(SecurityPermission.EditPatient));
        }
        finally { checker.UnsetUser(); }
        Assert.False(checker.HasSession);
    }

    /// <summary>
    /// A user id of zero counts as no session, just like setting no user at all: both make UserId
    /// throw.
    /// </summary>
    [Theory]
    [InlineData(null, 0)]
    [InlineData("ann", 0)]
    public void WithoutAValidSessionTheUserIsUnknown(string username, int userId)
    {
        var checker = new SecurityChecker(new RemotingSessionProvider());
        if (username != null)
            checker.SetUser(username, new SecurityPermission[0], userId, 1);
        try { Assert.Throws<ContextNotSetException>(() => checker.UserId); }
        finally { checker.UnsetUser(); }
    }

    [Fact]
    public void ASessionAnotherServerMadeIsRefused()
    {
        var checker = new SecurityChecker(new RemotingSessionProvider());
        checker.SetUser("ann", new[] { SecurityPermission.ReadPatient }, 5, 9);
        try { Assert.Throws<ContextNotSetException>(() => new SecurityChecker(new RemotingSessionProvider()).UserId); }
        finally { checker.UnsetUser(); }
    }

    [Theory]
    [InlineData("123456789", 1, 0xCBF43926u)]
    [InlineData("a", 3000, 0x5EDC3CC8u)]
    public void Crc32IsTheStandardOne(string text, int repeat, uint crc)
    {
        // Insert with a count repeats the text, so the second case hashes 3000 'a' bytes. The new
        // stream is read from its start.
        var bytes = Encoding.ASCII.GetBytes(new StringBuilder().Insert(0, text, repeat).ToString());
        Assert.Equal(crc, new CRC32().GetCrc32(new MemoryStream(bytes)));
    }
}
