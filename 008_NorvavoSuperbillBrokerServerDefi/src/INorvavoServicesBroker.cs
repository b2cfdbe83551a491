/*
 * Declares security checks of a username and password against a list of permissions, with an
 * overload that adds a customer key, and customer creation from an AccountSignup.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    using System.Collections.Generic;

    public interface INorvavoServicesBroker
    {
        GenericResponse<CheckSecurityResponse> CheckSecurity(string username, string password, IList<SecurityPermission> permissions);
        GenericResponse<CheckSecurityResponse> CheckSecurity(string username, string password, string customerKey, IList<SecurityPermission> permissions);
        GenericResponse<AccountSignup> CreateCustomer(AccountSignup signup, bool associateCustomerCreatedLoggedInUserWithNewCustomer);
    }
}
