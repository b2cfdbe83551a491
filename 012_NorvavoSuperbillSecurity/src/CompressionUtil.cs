/*
 * Wraps raw Deflate compression of byte arrays. The compressed form carries no length, so callers
 * must keep the original size and pass it to Decompress.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Norvavo.Superbill.Security
{
    public class CompressionUtil
    {
        public static byte[] Compress(byte[] bytes)
        {
            var noDataStream = new MemoryStream();
            var compressor = new DeflateStream(noDataStream, CompressionMode.Compress);
            try
            {
                compressor.Write(bytes, 0, bytes.Length);
                compressor.Flush();
                noDataStream.Flush();
            }
            finally
            {
                compressor.Close();
                noDataStream.Close();
            }
            // Read after Close because closing the DeflateStream writes its final block;
            // MemoryStream.ToArray still works once the stream is closed.
            return noDataStream.ToArray();
        }

        public static byte[] Decompress(byte[] compressedBytes, int uncompressedLength)
        {
            var bytes = new byte[uncompressedLength];
            var noDataStream = new MemoryStream(compressedBytes);
            var decompressor = new DeflateStream(noDataStream, CompressionMode.Decompress);
            try
            {
                var totalBytes = 0;
                // Read may return fewer bytes than asked, so this loops until exactly
                // uncompressedLength bytes arrive. A length of 0 returns an empty array without
                // reading, and data shorter than the length throws.
                while (totalBytes != uncompressedLength)
                {
                    var i = decompressor.Read(bytes, totalBytes, bytes.Length - totalBytes);
                    totalBytes += i;

                    if (i == 0)
                        throw new Exception("Unexpected end of stream");
                }
            }
            finally
            {
                decompressor.Close();
                noDataStream.Close();
            }

            return bytes;
        }
    }
}
