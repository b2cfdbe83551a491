/*
 * Encrypts and decrypts a byte payload with Rijndael, using a key and IV that are both derived by
 * MD5 from raw key bytes, which are either passed in or read from a file. Each constructor first
 * obtains the key bytes, then derives the IV, then builds the algorithm, which reads _iv. Setting
 * PlaintextData encrypts at once and setting CryptedData decrypts at once, so the two properties
 * always mirror the last value set.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Norvavo.Superbill.Security
{
    public class AuthenticationToken
    {
        private byte[] _key;
        private byte[] _iv;

        private byte[] _cryptedData;
        private byte[] _plaintextData;
        private SymmetricAlgorithm _algorithm;

        private const int BufferSize = 32768;

        public byte[] CryptedData
        {
            get { return _cryptedData; }
            // Decrypts immediately, so a null value throws here rather than later.
            set { _cryptedData = value; Decrypt(); }
        }

        public byte[] PlaintextData
        {
            get { return _plaintextData; }
            set { _plaintextData = value; Encrypt(); }
        }

        public AuthenticationToken(byte[] key)
        {
            _key = key;
            InitializeIV();
            InitializeAlgorithm();
        }

        public AuthenticationToken(String keyFilename)
        {
            LoadKey(keyFilename);
            InitializeIV();
            InitializeAlgorithm();
        }

        private void LoadKey(String filename)
        {
            var info = new FileInfo(filename);
            if (!info.Exists)
            {
                throw new ApplicationException("Missing encryption key for the Authentication Token. [" + info.FullName + "]  ");
            }

            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The whole file is the key and may be any length, since MD5 later reduces it to
                // 16 bytes.
                _key = new byte[info.Length];
                stream.Read(_key, 0, _key.Length);
            }
        }

        private void InitializeIV()
        {
            var md5 = new MD5CryptoServiceProvider();
            // MD5 gives 16 bytes, which matches Rijndael's default 128-bit block, so the same key
            // bytes always yield the same IV.
            _iv = md5.ComputeHash(_key);
        }

        private void InitializeAlgorithm()
        {
            // Key is also the 16-byte MD5 of _key, which makes it a 128-bit key; the default CBC
            // mode and PKCS7 padding apply.
            _algorithm = new RijndaelManaged
            {
                Key = new MD5CryptoServiceProvider().ComputeHash(_key),
                IV = _iv
            };
        }

        private void Encrypt()
        {
            using (var stream = new MemoryStream())
            {
                using (var s = new CryptoStream(stream, _algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    s.Write(_plaintextData, 0, _plaintextData.Length);
                    // Writes the final padded block before the buffer is read; with PKCS7, 5
                    // plaintext bytes give 16 ciphertext bytes and 16 give 32.
                    s.FlushFinalBlock();
                    _cryptedData = stream.ToArray();
                }
            }
        }

        private void Decrypt()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(_cryptedData, 0, _cryptedData.Length);
                stream.Position = 0;

                using (var decryptStream = new CryptoStream(stream, _algorithm.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    using (var s = new MemoryStream())
                    {
                        CopyStream(decryptStream, s);
                        _plaintextData = s.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Uses UTF-16 little-endian with two bytes per character, so "AB" maps to 4 bytes.
        /// </summary>
        public static String GetStringForData(byte[] data)
        {
            return Encoding.Unicode.GetString(data);
        }

        public static Byte[] GetDataForString(String data)
        {
            return Encoding.Unicode.GetBytes(data);
        }

        private void CopyStream(Stream input, Stream output)
        {
            var buffer = new byte[BufferSize];
            int bytesRead;

            while ((bytesRead = input.Read(buffer, 0, BufferSize)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
            output.Flush();
        }
    }
}
