/*
 * Picks the 32-bit or 64-bit native scrypt binding from the runtime pointer size.
 */
using System;
using Norvavo.Scrypt;

namespace Norvavo.Scrypt
{
    internal class ScryptFactory
    {
        public static IScrypt GetScrypt()
        {
            if (IntPtr.Size == 4)
                return new Scrypt_x86();
            return new Scrypt_x64();
        }
    }
}
