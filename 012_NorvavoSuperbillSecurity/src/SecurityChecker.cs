/*
 * Gives the application one entry point for the current user's identity and permissions by
 * wrapping an ISessionProvider that stores and loads a SecuritySession. A process-wide instance is
 * created on first use with a RemotingSessionProvider and can be replaced through Instance or
 * SetInstance. SetUser stores a new session, while every permission check and identity property
 * fetches and decodes the session again, so each read reflects the current call context. The
 * nested types are the serialized session, its principal, and the encoded slot values that the
 * provider keeps in the call context.
 */
using System;
using System.Resources;
using System.Security.Policy;
using System.Text;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Security
{
    public class SecurityChecker : ISessionProvider, ISecurityChecker
    {
        /// <summary>
        /// Null until first use; GetInstance fills it.
        /// </summary>
        private static ISecurityChecker _instance;
        private const String SecurityViolationStringFileName = "Norvavo.Superbill.Security.SecurityViolations";
        private readonly ResourceManager _resource;
        private readonly ISessionProvider _sessionProvider;
        private string _algorithmName = string.Empty;

        public static ISessionProvider SessionProvider
        {
            get { return Instance.GetSessionProvider(); }
        }

        public static ISecurityChecker Instance
        {
            get { return GetInstance(); }
            set { SetInstance(value); }
        }

        public static ISecurityChecker GetInstance()
        {
            // Built on the first call; after SetInstance(null), the next call builds a fresh
            // default again.
            return _instance ?? (_instance = new SecurityChecker(new RemotingSessionProvider()));
        }

        public static void SetInstance(ISecurityChecker instance)
        {
            _instance = instance;
        }

        public SecurityChecker(ISessionProvider sessionProvider)
        {
            _sessionProvider = sessionProvider;
            // Violation messages come from the resource named by SecurityViolationStringFileName,
            // embedded in this assembly.
            _resource = new ResourceManager(SecurityViolationStringFileName, GetType().Assembly);
        }

        public void SetUser(String username, Norvavo.Superbill.BrokerServer.Definition.SecurityPermission[] permissions, int userId, int customerId)
        {
            SetUser(username, permissions, userId, customerId, Guid.Empty);
        }

        public void SetUser(String username, Norvavo.Superbill.BrokerServer.Definition.SecurityPermission[] permissions, int userId, int customerId, Guid userGuid)
        {
            // Replaces any stored session, and the permissions become the principal's roles.
            var session = new SecuritySession(username, permissions, userId, customerId, userGuid);
            _sessionProvider.StoreSecuritySession(session);
        }

        public void UnsetUser()
        {
            _sessionProvider.RemoveSecuritySession();
        }

        public String GetSecurityViolation(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission permission)
        {
            // The permission's enum name is the resource key; a missing or empty entry falls back
            // to a generic message that names the permission.
            var message = _resource.GetString(permission.ToString());
            if (string.IsNullOrEmpty(message))
                message = "Unknown security violation (" + permission + ")";
            return message;
        }

        public bool HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission permission)
        {
            // With RemotingSessionProvider, a missing session throws ContextNotSetException here
            // instead of returning false.
            return _sessionProvider.FetchSecuritySession().HasPermission(permission.ToString());
        }

        public void AssertPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission permission)
        {
            if (!HasPermission(permission)) throw new ConditionalAccessException(permission.ToString());
        }

        public int UserId
        {
            // Each identity property fetches and decodes the whole session again, so reading four
            // of them decodes it four times.
            get { return _sessionProvider.FetchSecuritySession().UserId; }
        }

        public Guid UserGuid
        {
            get { return _sessionProvider.FetchSecuritySession().UserGuid; }
        }

        public int CustomerId
        {
            get { return _sessionProvider.FetchSecuritySession().CustomerId; }
        }

        public String Username
        {
            get { return _sessionProvider.FetchSecuritySession().Username; }
        }

        public bool HasSession
        {
            get { return _sessionProvider.HasSession(); }
        }

        /// <summary>
        /// Implemented explicitly because ISessionProvider's HasSession() method cannot share a
        /// name with the public HasSession property.
        /// </summary>
        bool ISessionProvider.HasSession()
        {
            return HasSession;
        }

        /// <summary>
        /// These members let a SecurityChecker serve as an ISessionProvider itself by forwarding to
        /// the wrapped one.
        /// </summary>
        public void RemoveSecuritySession()
        {
            _sessionProvider.RemoveSecuritySession();
        }

        public void StoreSecuritySession(SecuritySession securitySession)
        {
            _sessionProvider.StoreSecuritySession(securitySession);
        }

        public SecuritySession FetchSecuritySession()
        {
            return _sessionProvider.FetchSecuritySession();
        }

        public ISessionProvider GetSessionProvider()
        {
            return _sessionProvider;
        }

        /// <summary>
        /// ILogicalThreadAffinative makes CallContext carry these values with the logical call
        /// across remoting calls, and Serializable is needed for that transfer.
        /// </summary>
        [Serializable]
        public class EncodedSecurityData : System.Runtime.Remoting.Messaging.ILogicalThreadAffinative
        {
            public String Data;

            public EncodedSecurityData()
            {
            }

            public EncodedSecurityData(String data) { Data = data; }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override string ToString()
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// An IPrincipal whose roles are permission values; IsInRole compares the role string with
        /// each permission's enum name, case-sensitively.
        /// </summary>
        [Serializable]
        public class NorvavoPrincipal : System.Security.Principal.IPrincipal
        {
            private readonly Norvavo.Superbill.BrokerServer.Definition.SecurityPermission[] _roles;

            public NorvavoPrincipal(System.Security.Principal.IIdentity identity, Norvavo.Superbill.BrokerServer.Definition.SecurityPermission[] roles)
            {
                Identity = identity;
                _roles = roles;
            }

            public System.Security.Principal.IIdentity Identity
            {
                get;
                private set;
            }

            public bool IsInRole(String role)
            {
                foreach (var perm in _roles)
                    if (perm.ToString() == role)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Holds the four slot values that RemotingSessionProvider writes: token, checksum, encoded
        /// length and IV.
        /// </summary>
        [Serializable]
        public class ContextSecurityData
        {
            public EncodedSecurityData TokenKey
            {
                get; set;
            }

            public EncodedSecurityData ChecksumKey
            {
                get; set;
            }

            public EncodedSecurityData DataLengthKey
            {
                get; set;
            }

            public EncodedSecurityData TokenIVKey
            {
                get; set;
            }
            public ContextSecurityData()
            {
            }
        }

        /// <summary>
        /// The serialized session; BinaryFormatter stores its fields, so any field added here must
        /// be serializable.
        /// </summary>
        [Serializable]
        public class SecuritySession
        {
            private readonly NorvavoPrincipal _principal;
            private int _customerId;

            public SecuritySession(String username, Norvavo.Superbill.BrokerServer.Definition.SecurityPermission[] roles, int userId, int customerId)
                : this(username, roles, userId, customerId, Guid.Empty)
            {
            }

            public SecuritySession(String username, Norvavo.Superbill.BrokerServer.Definition.SecurityPermission[] roles, int userId, int customerId, Guid userGuid)
            {
                // GenericIdentity rejects a null username with ArgumentNullException, and Username
                // later reads the name back from it.
                var currentIdentity = new System.Security.Principal.GenericIdentity(username);
                _principal = new NorvavoPrincipal(currentIdentity, roles);
                UserId = userId;
                UserGuid = userGuid;
                _customerId = customerId;
            }

            public String Username
            {
                get { return _principal.Identity.Name; }
            }

            public bool HasPermission(String role)
            {
                return _principal.IsInRole(role);
            }

            public int UserId
            {
                get;
                private set;
            }

            public Guid UserGuid
            {
                get;
                private set;
            }

            /// <summary>
            /// Unlike UserId, CustomerId can change after construction; with
            /// RemotingSessionProvider each fetch returns a fresh copy, so a change here persists
            /// only if the session is stored again.
            /// </summary>
            public int CustomerId
            {
                get
                {
                    return _customerId;
                }
                set
                {
                    _customerId = value;
                }
            }
        }
    }
}
