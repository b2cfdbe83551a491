/*
 * Tests password hashing with scrypt. A hash string carries its parameters, salt and derived key
 * after a "$s0$" prefix, and validation re-derives the key from that string. Malformed strings and
 * out-of-range parameters are refused.
 */
using System;
using System.Linq;
using System.Text;
using Norvavo.Scrypt;
using Xunit;

public class ScryptTests
{
    [Fact]
    public void HashedPasswordValidatesOnlyItself()
    {
        var scrypter = new Scrypter();
        // The parameters are written in hex after the prefix: exponent 10 as "a", r 8 as "08" and
        // p 1 as "01". The next test's p of 16 accordingly appears as "10".
        string hash = scrypter.ScryptPassword("s3cret", new ScryptParams(10, 8, 1));

        Assert.StartsWith("$s0$a0801$", hash);
        Assert.True(scrypter.ValidatePassword("s3cret", hash));
        // Validation is case-sensitive in the password.
        Assert.False(scrypter.ValidatePassword("S3cret", hash));
    }

    [Fact]
    public void HashMatchesScryptTestVector()
    {
        // RFC 7914: scrypt("password", "NaCl", N=1024, r=8, p=16), first 32 bytes
        string hex = "fdbabe1c9d3472007856e7190d01e9fe7c6ad7cbc8237830e77376634b373162";
        byte[] expected = Enumerable.Range(0, 32).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();

        // A fixed salt makes the output deterministic. The salt appears base64-encoded as the
        // third field and the derived key as the fourth.
        string hash = new Scrypter().ScryptPassword("password", new ScryptParams(10, 8, 16, Encoding.ASCII.GetBytes("NaCl")));

        Assert.Equal("$s0$a0810$TmFDbA==$" + Convert.ToBase64String(expected), hash);
    }

    /// <summary>
    /// The cases are a missing key field, an unknown version prefix, a parameter field that is not
    /// hex, and a salt that is not base64.
    /// </summary>
    [Theory]
    [InlineData("$s0$a0801$c2FsdA==", typeof(ArgumentException))]
    [InlineData("$s1$a0801$c2FsdA==$aGFzaA==", typeof(ArgumentException))]
    [InlineData("$s0$zz$c2FsdA==$aGFzaA==", typeof(FormatException))]
    [InlineData("$s0$a0801$not base64$aGFzaA==", typeof(FormatException))]
    public void MalformedHashIsRejected(string hash, Type error)
    {
        Assert.Throws(error, () => new Scrypter().ValidatePassword("s3cret", hash));
    }

    /// <summary>
    /// Each case puts one value out of range: exponent 1 or 64, r 256, or p 256. Encode throws a
    /// plain Exception.
    /// </summary>
    [Theory]
    [InlineData(1, 8, 1)]
    [InlineData(64, 8, 1)]
    [InlineData(10, 256, 1)]
    [InlineData(10, 8, 256)]
    public void OutOfRangeParamsAreNotEncoded(byte n, uint r, uint p)
    {
        Assert.Throws<Exception>(() => new ScryptParams(n, r, p).Encode());
    }
}
