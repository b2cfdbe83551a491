// Stands in for the broker server's NorvavoServicesBroker (serves INorvavoServicesBroker from the in-memory Store).
using System.Collections.Generic;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class NorvavoServicesBroker : BrokerBase, INorvavoServicesBroker
    {
        public GenericResponse<CheckSecurityResponse> CheckSecurity(string username, string password, IList<SecurityPermission> permissions) => throw Uncalled();
        public GenericResponse<CheckSecurityResponse> CheckSecurity(string username, string password, string customerKey, IList<SecurityPermission> permissions) => throw Uncalled();
        public GenericResponse<AccountSignup> CreateCustomer(AccountSignup signup, bool associateCustomerCreatedLoggedInUserWithNewCustomer) => throw Uncalled();
    }
}
