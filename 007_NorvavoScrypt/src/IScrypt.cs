using System;
using System.Runtime.InteropServices;

namespace Norvavo.Scrypt
{
    /// <summary>
    /// The native scrypt key derivation: returns 0 on success and fills buf with buflen bytes.
    /// </summary>
    internal interface IScrypt
    {
        int crypto_scrypt(byte[] passwd, UIntPtr passwdlen, byte[] salt, UIntPtr saltlen, ulong N, uint r, uint p,
            byte[] buf, UIntPtr buflen);
    }

    /// <summary>
    /// Binds to the machine's native scrypt library (Debian's libscrypt0), built for the process's own word size.
    /// </summary>
    internal class Scrypt_x64 : IScrypt
    {
        [DllImport("libscrypt.so.0", EntryPoint = "libscrypt_scrypt")]
        private static extern int libscrypt_scrypt(byte[] passwd, UIntPtr passwdlen, byte[] salt, UIntPtr saltlen,
            ulong N, uint r, uint p, byte[] buf, UIntPtr buflen);

        public int crypto_scrypt(byte[] passwd, UIntPtr passwdlen, byte[] salt, UIntPtr saltlen, ulong N, uint r, uint p,
            byte[] buf, UIntPtr buflen)
        {
            return libscrypt_scrypt(passwd, passwdlen, salt, saltlen, N, r, p, buf, buflen);
        }
    }

    internal class Scrypt_x86 : Scrypt_x64
    {
    }
}
