/*
 * Logs in through the authentication broker when constructed and logs out when disposed, so a
 * using block scopes a broker session to one user.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Security
{
    public class SimpleIdentityScope : IDisposable
    {
        private readonly IBrokerFactory _brokerFactory;

        /// <summary>
        /// Logins the specified username.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public SimpleIdentityScope(IBrokerFactory brokerFactory, string username, string password, int? customerId = null)
        {
            _brokerFactory = brokerFactory;

            var hashedPassword = HashPassword(password);
            // The broker receives the hash, not the password, and a null customerId is sent as 0.
            var authenticationResponse = _brokerFactory.GetAuthenticationBroker().Login(username, hashedPassword, true, customerId ?? 0);

            if (!authenticationResponse.Success)
            {
                // A failed login throws from the constructor, so Dispose and its Logout never run
                // for that scope.
                throw BrokerException.Create(authenticationResponse);
            }
        }

        private static string HashPassword(string value)
        {
            var sha = SHA1.Create();
            // Hashes the UTF-16 bytes with SHA-1 and writes the result as 40 uppercase hex digits,
            // two per hash byte.
            var clearText = Encoding.Unicode.GetBytes(value);
            var hash = sha.ComputeHash(clearText);
            var hashedValue = new StringBuilder(40);
            foreach (var b in hash)
            {
                hashedValue.Append(b.ToString("X2"));
            }
            return hashedValue.ToString();
        }

        public virtual void Dispose()
        {
            _brokerFactory.GetAuthenticationBroker().Logout();
        }
    }
}
