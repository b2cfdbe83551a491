/*
 * Holds scrypt settings and a salt, and converts them to and from the text header
 * "$s0$<hex>$<base64 salt>". N is kept as a log2 exponent, and r and p are packed with it into one
 * hex number.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;

namespace Norvavo.Scrypt
{
    public class ScryptParams
    {
        public byte[] Salt { get; private set; }
        public byte N { get; private set; }
        public uint r { get; private set; }
        public uint p { get; private set; }

        public ScryptParams(byte N, uint r, uint p) : this(N, r, p, null) { }

        public ScryptParams(byte N, uint r, uint p, byte[] salt)
        {
            this.N = N;
            this.r = r;
            this.p = p;

            // A null or empty salt is replaced by 16 random bytes, so each call without a salt
            // gives a different header.
            if (salt == null || salt.Length == 0)
                Salt = GetRandomSalt(16);
            else
                Salt = salt;
        }

        private static byte[] GetRandomSalt(int numberOfBytes)
        {
            var generator = new RNGCryptoServiceProvider();
            var salt = new byte[numberOfBytes];
            generator.GetBytes(salt);
            return salt;
        }

        public string Encode()
        {
            if (N <= 1 || N > 63) throw new Exception("Invalid N value");
            if (r > 255) throw new Exception("Invalid r value");
            if (p > 255) throw new Exception("Invalid p value");

            // With N=14, r=8 and p=1 this gives 0xE0801, written as "e0801". The range checks
            // above keep r and p within one byte each.
            var combined = ((uint) N) << 16 | r << 8 | p;

            return String.Format("$s0${0}${1}", combined.ToString("x4"), Convert.ToBase64String(Salt));
        }

        public static ScryptParams Decode(string hash)
        {
            var bits = hash.Split(new char[] {'$'});
            // A full hash splits into five parts: an empty part before the first '$', the version,
            // the packed parameters, the salt and the derived key.
            if (bits.Length != 5)
                throw new ArgumentException("Given hash does not contain all fields");

            if (bits[1] != "s0")
                throw new ArgumentException("Given hash version unrecgonized");

            ulong combined = ulong.Parse(bits[2], NumberStyles.HexNumber);
            var n = (byte) (combined>>16);
            var r = (uint) (combined >> 8 & 0xff);
            var p = (uint) (combined & 0xff);
            var salt = bits[3];

            return new ScryptParams(n, r, p, Convert.FromBase64String(salt));
        }
    }
}
