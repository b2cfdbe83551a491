/*
 * Contract to fetch, store, remove and test for a SecurityChecker.SecuritySession object, taking
 * no key or user argument.
 */
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Security
{
    public interface ISessionProvider
    {
        SecurityChecker.SecuritySession FetchSecuritySession();
        void StoreSecuritySession(SecurityChecker.SecuritySession session);
        void RemoveSecuritySession();
        bool HasSession();
    }
}
