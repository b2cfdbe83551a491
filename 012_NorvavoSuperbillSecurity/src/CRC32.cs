/*
 * Computes the standard reflected CRC-32 of a stream using a 256-entry lookup table that the
 * constructor builds once per instance.
 */
using System.IO;

namespace Norvavo.Superbill.Security
{
    public class CRC32
    {
        private readonly uint[] crc32Table;
        private const int BUFFER_SIZE = 1024;
        
        public uint GetCrc32(Stream stream)
        {
            var crc32 = uint.MaxValue;
            var bytes = new byte[BUFFER_SIZE];

            // Reads from the stream's current position to its end in 1 KB chunks; the stream is
            // neither rewound nor closed.
            var bytesRead = stream.Read(bytes, 0, BUFFER_SIZE);

            while (bytesRead > 0)
            {
                for (var i = 0; i < bytesRead; i++)
                {
                    crc32 = (crc32 >> 8) ^ crc32Table[(bytes[i] ^ (crc32 & 0xff))];
                }

                bytesRead = stream.Read(bytes, 0, BUFFER_SIZE);
            }

            // Because the value starts at all ones and the result is complemented, an empty stream
            // yields 0.
            return ~crc32;
        }

        public CRC32()
        {
            // This is the official polynomial used by CRC32 in PKZip.
            // Often the polynomial is shown reversed (04C11DB7).
            const uint dwPolynomial = 0xEDB88320;

            crc32Table = new uint[256];

            for (var i = 0u; i < 256; i++)
            {
                // Each entry is byte i run through eight shift-and-xor steps, so the main loop can
                // process a whole byte with one lookup.
                var dwCrc = i;
                for (var j = 8; j > 0; j--)
                {
                    if ((dwCrc & 1) == 1)
                    {
                        dwCrc = (dwCrc >> 1) ^ dwPolynomial;
                    }
                    else
                    {
                        dwCrc >>= 1;
                    }
                }

                crc32Table[i] = dwCrc;
            }
        }
    }
}
