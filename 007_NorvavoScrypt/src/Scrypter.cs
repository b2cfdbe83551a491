/*
 * Hashes passwords with native scrypt into a string that carries its own parameters. It checks a
 * password by decoding that string, hashing again with the same parameters, and comparing the full
 * strings.
 */
using System;
using System.Text;

namespace Norvavo.Scrypt
{
    public class Scrypter
    {
        public string ScryptPassword(string password, ScryptParams paramz)
        {
            // N holds the exponent, so N=14 gives a cost of 16384.
            var n = (ulong) Math.Pow(2, paramz.N);
            var r = paramz.r;
            var p = paramz.p;

            var passwordBytes = Encoding.UTF8.GetBytes(password);
            var salt = paramz.Salt;
            var hashBytes = new byte[32];

            var result = ScryptFactory.GetScrypt().crypto_scrypt(passwordBytes, new UIntPtr((uint) passwordBytes.Length), salt,
                new UIntPtr((uint) salt.Length), n, r, p, hashBytes,
                new UIntPtr((uint) hashBytes.Length));

            if (result != 0)
                throw new Exception("Scrypt failed with code: " + result);

            // The result is the parameter header plus a fifth field holding the 32-byte key in
            // Base64, the layout Decode expects.
            return paramz.Encode() + "$" + Convert.ToBase64String(hashBytes);
        }

        public bool ValidatePassword(string password, string hash)
        {
            //extract params from hash
            var extractedParams = ScryptParams.Decode(hash);

            //recompute password using given hash
            var recomputedHash = ScryptPassword(password, extractedParams);

            return hash == recomputedHash;
        }
    }
}
