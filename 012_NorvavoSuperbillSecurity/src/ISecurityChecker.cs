/*
 * Declares the contract for a user security context: read-only identity properties, permission
 * queries keyed by SecurityPermission, and SetUser/UnsetUser methods that take or drop a username,
 * permission array and ids. Session storage is reached through GetSessionProvider.
 */
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Security
{
    public interface ISecurityChecker
    {
        int CustomerId { get; }
        int UserId { get; }
        System.Guid UserGuid { get; }
        string Username { get; }
        bool HasPermission(SecurityPermission securityPermission);
        string GetSecurityViolation(SecurityPermission securityPermission);
        ISessionProvider GetSessionProvider();
        bool HasSession { get; }

        void SetUser(string username, SecurityPermission[] permissions, int userId, int customerId);
        /// <summary>
        /// This overload also takes a Guid for the user, alongside the integer user id.
        /// </summary>
        void SetUser(string username, SecurityPermission[] permissions, int userId, int customerId, System.Guid userGuid);
        void UnsetUser();
    }
}
