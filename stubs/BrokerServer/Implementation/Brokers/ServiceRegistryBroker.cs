// Stands in for the broker server's ServiceRegistryBroker (serves IServiceRegistryBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class ServiceRegistryBroker : BrokerBase, IServiceRegistryBroker
    {
        
        /// <summary>
        /// The address of a service by name (SERVICEADDRESS; the HTTP stand-ins of the host).
        /// </summary>
        public GenericResponse<string> GetPublicServiceEndpoint(string serviceName)
        {
            Session();
            string address = Store.ServiceAddress(serviceName);
            return address == null ? new GenericResponse<string>(null, "No address for the service " + serviceName + ".") : new GenericResponse<string>(address);
        }

    }
}
