/*
 * Carries a user's security session between remoting calls in named call-context slots as a Base64
 * token, together with an HMAC checksum, the token's character count and, when encryption is
 * configured, a Base64 IV. The constructor reads the algorithm and key settings once and fixes the
 * encryption key, the checksum key and whether encryption is used. StoreSecuritySession serializes
 * the session, deflate-compresses it, optionally encrypts it under a fresh IV, Base64-encodes it
 * and writes the slots. FetchSecuritySession reads the slots back, rejects a token whose checksum
 * does not match before decrypting it, and then reverses each step.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Security.Cryptography;

using Norvavo.Superbill.PerformanceCounters;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Logging;
using Norvavo.Superbill.Exceptions;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Norvavo.Superbill.Security
{
    public class RemotingSessionProvider : ISessionProvider
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RemotingSessionProvider));

        private const string _TOKEN_KEY = "SECURITY_TOKEN";
        private const string _TOKEN_IV_KEY = "SECURITY_TOKEN_IV";
        private const string _CHECKSUM_KEY = "SECURITY_SESSION_CHECKSUM";
        private const string _DATALENGTH_KEY = "SESSION_DATALENGTH";
        private const string _SESSIONKEY_FILE_KEY = "SECURITY_SESSIONKEY_FILE";
        private const string _SESSIONKEY_ALGORITHM_KEY = "SECURITY_SESSIONKEY_ALGORITHM";

        /// <summary>
        /// Session encryption key, read from the key file or generated per instance; stays null
        /// when encryption is off.
        /// </summary>
        private byte[] _key;
        /// <summary>
        /// 32-byte HMAC key for token checksums, set once in SetupCryptography.
        /// </summary>
        private byte[] _checksumKey;

        private string _algorithmName = string.Empty;
        private string _keyfile = string.Empty;
        /// <summary>
        /// Starts true but SetupCryptography always overwrites it, so its real value comes from
        /// configuration.
        /// </summary>
        private bool _useCrypto = true;

        public RemotingSessionProvider()
        {
            // The keys must exist before any store or fetch, since both the checksum and the
            // cipher depend on them.
            SetupCryptography();
        }

        public SecurityChecker.SecuritySession FetchSecuritySession()
        {
            return FetchSecuritySession(
                System.Runtime.Remoting.Messaging.CallContext.GetData(_TOKEN_KEY),
                System.Runtime.Remoting.Messaging.CallContext.GetData(_TOKEN_IV_KEY),
                System.Runtime.Remoting.Messaging.CallContext.GetData(_CHECKSUM_KEY)
                );
        }

        public bool HasSession()
        {
            try
            {
                // Only the token slot is checked, so a session whose checksum or IV slot is empty
                // still counts as present here and fails later in FetchSecuritySession.
                return (System.Runtime.Remoting.Messaging.CallContext.GetData(_TOKEN_KEY) != null);
            }
            catch (ContextNotSetException)
            {
                return false;
            }
        }

        public void StoreSecuritySession(SecurityChecker.SecuritySession securitySession)
        {
            Stream stream;
            var memoryStream = new MemoryStream();
            SymmetricAlgorithm algorithm = null;
            
            if (_useCrypto)
            {
                // The algorithm comes back with the configured key; the IV is regenerated next so
                // each stored token gets its own IV, which travels in the IV slot.
                algorithm = CreateAlgorithm();
                algorithm.GenerateIV();

                // We need to do encryption which is done through a crypto stream
                stream = new CryptoStream(memoryStream, algorithm.CreateEncryptor(), CryptoStreamMode.Write);
            }
            else
            {
                stream = memoryStream;
            }

            // Holds the compressed, not yet encrypted, serialized session.
            var bytes = new byte[0];

            try
            {
                using (var ms = new MemoryStream())
                {
                    using (var ds = new DeflateStream(ms, CompressionMode.Compress))
                    {
                        (new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter()).Serialize(ds, securitySession);
                    }

                    // Read only after the DeflateStream is disposed, because disposal writes the
                    // final compressed block into ms; reading earlier would give truncated data.
                    bytes = ms.ToArray();
                    Log.DebugFormat("SecurityChecker compressed {0} bytes for user {1}", bytes.Length, securitySession.Username);
                }
            }
            catch (Exception ex)
            {
                Log.Fatal("CallContext: Internal problem compressing data", ex);
                throw new Superbill.Exceptions.DebugException(ex.ToString());
            }

            // With encryption, FlushFinalBlock must run before the memory stream is read, or the
            // padded last cipher block is missing and decryption fails.
            stream.Write(bytes, 0, bytes.Length);
            if (_useCrypto)
            {
                ((CryptoStream)stream).FlushFinalBlock();
            }

            stream.Flush();
            stream.Dispose();

            // MemoryStream.ToArray still returns the written bytes after the CryptoStream has
            // closed the memory stream.
            var securityData = new SecurityChecker.EncodedSecurityData(Convert.ToBase64String(memoryStream.ToArray()));
            // Without encryption there is no IV, so the checksum is taken over the token followed
            // by "|" and nothing after it.
            var ivData = (_useCrypto) ? new SecurityChecker.EncodedSecurityData(Convert.ToBase64String(algorithm.IV)) : null;
            StoreEncodedSecuritySession(new SecurityChecker.ContextSecurityData
            {
                TokenKey = securityData,
                ChecksumKey = new SecurityChecker.EncodedSecurityData(CalculateChecksum(securityData.Data, ivData)),
                DataLengthKey = new SecurityChecker.EncodedSecurityData(securityData.Data.Length.ToString()),
                TokenIVKey = ivData
            });
        }

        public void RemoveSecuritySession()
        {
            // Frees every slot StoreEncodedSecuritySession can set, so a later HasSession returns
            // false.
            System.Runtime.Remoting.Messaging.CallContext.FreeNamedDataSlot(_TOKEN_KEY);
            System.Runtime.Remoting.Messaging.CallContext.FreeNamedDataSlot(_CHECKSUM_KEY);
            System.Runtime.Remoting.Messaging.CallContext.FreeNamedDataSlot(_DATALENGTH_KEY);
            System.Runtime.Remoting.Messaging.CallContext.FreeNamedDataSlot(_TOKEN_IV_KEY);
        }

        public SecurityChecker.SecuritySession FetchSecuritySession(object tokenKey, object tokenIvKey, object checksumKey)
        {
            // A missing token is reported as ContextNotSetException, the same exception HasSession
            // treats as no session.
            if (tokenKey == null) throw new ContextNotSetException("Missing security token in call context.  ");

            String dataString;

            try
            {
                var securityData = tokenKey as SecurityChecker.EncodedSecurityData;
                // The checksum is recomputed over the still-encoded token and IV text, so a token
                // or IV altered after storing is rejected before any decryption or deserialization
                // takes place.
                var checksum = CalculateChecksum(securityData.Data, (_useCrypto) ? tokenIvKey as SecurityChecker.EncodedSecurityData : null);
                // A missing or non-matching checksum slot yields a null or different string and
                // fails the comparison.
                if (!SameChecksum(checksum, (checksumKey as SecurityChecker.EncodedSecurityData)?.Data))
                    throw new ContextNotSetException("Invalid security token checksum in call context.  ");
                dataString = securityData.Data;
            }
            catch (InvalidCastException ex)
            {
                Log.Fatal("CallContext: Invalid security token", ex);
                throw new ContextNotSetException("Invalid security token in call context.  ", ex);
            }

            var data = Convert.FromBase64String(dataString);

            var input = new MemoryStream();
            input.Write(data, 0, data.Length);
            input.Position = 0;

            Stream stream;
            if (_useCrypto)
            {
                if (tokenIvKey == null)
                    throw new ContextNotSetException("Missing security token IV in call context.  ");

                String tokenIvDataString;
                try
                {
                    // Unlike the token's "as" cast, this explicit cast raises InvalidCastException
                    // for a wrong type, which is turned into ContextNotSetException.
                    tokenIvDataString = ((SecurityChecker.EncodedSecurityData)tokenIvKey).Data;
                }
                catch (InvalidCastException ex)
                {
                    throw new ContextNotSetException("Invalid security token IV in call context.  ", ex);
                }

                // Uses the configured key with the IV stored beside this token, undoing the
                // encryption done in StoreSecuritySession.
                var algorithm = CreateAlgorithm(Convert.FromBase64String(tokenIvDataString));

                stream = new CryptoStream(input, algorithm.CreateDecryptor(), CryptoStreamMode.Read);
            }
            else
            {
                stream = input;
            }

            try
            {
                BrokerServerPerformanceCounter.IncrementCounter(BrokerCounterType.TotalSecurityDecryptCounter);

                var memoryStream = new MemoryStream();
                var outputBuffer = new byte[1024];
                int bytesRead = 0;
                int currentIndex = 0;

                // Reads in 1024-byte chunks into the buffer's start until Read returns 0, so the
                // whole decrypted stream is gathered in memory before decompression.
                while ((bytesRead = stream.Read(outputBuffer, currentIndex, 1024)) > 0)
                {
                    memoryStream.Write(outputBuffer, 0, bytesRead);
                }

                memoryStream.Flush();
                // Rewinds to the start so the DeflateStream reads the gathered bytes from the
                // beginning.
                memoryStream.Seek(0, SeekOrigin.Begin);

                using (var ds = new DeflateStream(memoryStream, CompressionMode.Decompress))
                {
                    var result = (SecurityChecker.SecuritySession)((new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter()).Deserialize(ds));

                    // A session must have a positive UserId and a non-empty Username; for example
                    // UserId 0 is treated as corrupted.
                    if (result != null && result.UserId > 0 && !string.IsNullOrEmpty(result.Username))
                    {
                        return result;
                    }
                    else
                    {
                        Log.Fatal("CallContext: Corrupted session");
                        throw new ContextNotSetException("Corrupted session.");
                    }
                }
            }
            catch (IOException ex)
            {
                Log.Fatal("Compression: Problem with the decompressing", ex);
                throw new DebugException(ex.ToString());
            }
            catch (ContextNotSetException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Fatal("CallContext: Problem with fetching security session", ex);
                throw new ContextNotSetException("Unable to decrypt, decompress or parse security session token. ", ex);
            }
        }

        /// <summary>
        /// Stores encoded security session into Call
        /// </summary>
        public void StoreEncodedSecuritySession(SecurityChecker.ContextSecurityData contextSecurityData)
        {
            System.Runtime.Remoting.Messaging.CallContext.SetData(_TOKEN_KEY, contextSecurityData.TokenKey);
            System.Runtime.Remoting.Messaging.CallContext.SetData(_CHECKSUM_KEY, contextSecurityData.ChecksumKey);
            System.Runtime.Remoting.Messaging.CallContext.SetData(_DATALENGTH_KEY, contextSecurityData.DataLengthKey);

            // The IV slot is written only with encryption; without it, the slot keeps whatever
            // value it already held.
            if (_useCrypto)
            {
                System.Runtime.Remoting.Messaging.CallContext.SetData(_TOKEN_IV_KEY, contextSecurityData.TokenIVKey);
            }
        }

        /// <summary>
        /// Fetches encoded security seesion from current Call
        /// </summary>
        public SecurityChecker.ContextSecurityData FetchEncodedSecuritySession()
        {
            // Each "as" cast gives null for a missing slot or a value of another type rather than
            // throwing.
            return new SecurityChecker.ContextSecurityData
            {
                TokenKey = System.Runtime.Remoting.Messaging.CallContext.GetData(_TOKEN_KEY) as SecurityChecker.EncodedSecurityData,
                ChecksumKey = System.Runtime.Remoting.Messaging.CallContext.GetData(_CHECKSUM_KEY) as SecurityChecker.EncodedSecurityData,
                DataLengthKey = System.Runtime.Remoting.Messaging.CallContext.GetData(_DATALENGTH_KEY) as SecurityChecker.EncodedSecurityData,
                TokenIVKey = (_useCrypto) ? System.Runtime.Remoting.Messaging.CallContext.GetData(_TOKEN_IV_KEY) as SecurityChecker.EncodedSecurityData : null
            };
        }

        /// <summary>
        /// HMAC of the token and its IV under the checksum key, so that only a token this provider
        /// made is decrypted and deserialized.
        /// </summary>
        private String CalculateChecksum(String data, SecurityChecker.EncodedSecurityData iv)
        {
            // Hashes the ASCII bytes of the token, "|" and the IV text; for token "QUJD" and IV
            // "AAEC" the input is "QUJD|AAEC", and the 32-byte result is returned as a
            // 44-character Base64 string.
            using (var hmac = new HMACSHA256(_checksumKey))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(data + "|" + iv?.Data)));
        }

        private static bool SameChecksum(String expected, String given)
        {
            // A length mismatch returns at once; otherwise every character is compared before the
            // result is known.
            if (given == null || given.Length != expected.Length) return false;
            var difference = 0;
            // Any differing pair leaves nonzero bits; for example 'B' ^ 'C' is 1, so "AB" against
            // "AC" ends with difference 1 and returns false.
            for (var i = 0; i < expected.Length; i++) difference |= expected[i] ^ given[i];
            return difference == 0;
        }

        private SymmetricAlgorithm CreateAlgorithm(byte[] iv)
        {
            if (!_useCrypto)
            {
                Log.Fatal("Cryptography is not configured but attempt is made to create an algorithm!");
                throw new ApplicationException("Cryptography is not configured but attempt is made to create an algorithm!");
            }

            // Create also gives a random key and IV; the key is replaced at once, and the IV is
            // replaced only when one is passed.
            var algorithm = SymmetricAlgorithm.Create(_algorithmName);
            algorithm.Key = _key;
            if (iv != null)
            {
                algorithm.IV = iv;
            }

            return algorithm;
        }

        private SymmetricAlgorithm CreateAlgorithm()
        {
            return CreateAlgorithm(null);
        }

        /// <summary>
        /// Four outcomes: algorithm and key file gives the file's key; algorithm only gives a key
        /// generated per instance; neither turns encryption off; a key file without a valid
        /// algorithm throws ConfigurationErrorsException.
        /// </summary>
        private void SetupCryptography()
        {
            SymmetricAlgorithm algorithm = null;

            _algorithmName = ConfigurationManager.AppSettings[_SESSIONKEY_ALGORITHM_KEY];
            _keyfile = ConfigurationManager.AppSettings[_SESSIONKEY_FILE_KEY];

            if (!String.IsNullOrEmpty(_algorithmName))
            {
                // Create returns null for an unknown algorithm name, which is reported as a
                // configuration error.
                algorithm = SymmetricAlgorithm.Create(_algorithmName);

                if (algorithm == null)
                {
                    throw new ConfigurationErrorsException("Invalid SessionKey Algorithm defined in configuration: [" + _algorithmName + "].");
                }
            }

            if (!String.IsNullOrEmpty(_keyfile))
            {
                if (algorithm == null)
                {
                    throw new ConfigurationErrorsException("Missing SessionKey Algorithm in configuration.  ");
                }

                FileInfo info = new FileInfo(_keyfile);

                if (!info.Exists)
                {
                    throw new ConfigurationErrorsException("Missing SessionKey File defined in configuration. [" + info.FullName + "]  ");
                }

                FileStream stream = new FileStream(_keyfile, FileMode.Open, FileAccess.Read);
                // The whole file is taken as the key, so its byte length must be one the algorithm
                // accepts, or setting Key in CreateAlgorithm throws.
                _key = new byte[info.Length];
                stream.Read(_key, 0, _key.Length);
                stream.Close();

                _useCrypto = true;
            }
            else
            {
                if (algorithm != null)
                {
                    // A generated key lives only in this instance, so tokens it stores fail the
                    // checksum and decryption in any other instance.
                    algorithm.GenerateKey();
                    _key = new byte[algorithm.Key.Length];
                    algorithm.Key.CopyTo(_key, 0);
                    Log.Warn("A cryptographic key file was not found. Generated new runtime key.");

                    _useCrypto = true;
                }
                else
                {
                    _useCrypto = false;
                }
            }

            // The checksum's own key: derived from the session key when there is one, else made at run time.
            _checksumKey = new byte[32];
            if (_useCrypto)
                _checksumKey = new HMACSHA256(_key).ComputeHash(Encoding.ASCII.GetBytes(_CHECKSUM_KEY));
            else
                RandomNumberGenerator.Create().GetBytes(_checksumKey);
        }
    }
}
