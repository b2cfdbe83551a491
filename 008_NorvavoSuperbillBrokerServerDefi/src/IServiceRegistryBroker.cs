/*
 * Declares a lookup that returns a public endpoint string for a service name.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IServiceRegistryBroker
    {
        GenericResponse<string> GetPublicServiceEndpoint(string serviceName);
    }
}
