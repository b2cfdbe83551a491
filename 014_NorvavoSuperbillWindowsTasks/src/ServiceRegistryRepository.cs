/*
 * Resolves public service endpoints by name through one shared instance that caches successful
 * lookups in memory. On a cache miss it asks the service registry broker, and a failed broker
 * response becomes an exception. That exception carries the security violation, the business
 * violation or a generic message, in that order of preference. TryGetCachedServiceEndpoint catches
 * the failure, reports it silently and falls back to the public directory lookup.
 */
using System;
using System.Collections.Generic;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks
{
    public sealed class ServiceRegistryRepository
    {
        private static readonly ServiceRegistryRepository instance = new ServiceRegistryRepository();
        
        /// <summary>
        /// Keyed by service name; only successful lookups are stored, since a failure throws before
        /// the write.
        /// </summary>
        private readonly Dictionary<string, string> serviceEndpointCache;

        private ServiceRegistryRepository()
        {
            this.serviceEndpointCache = new Dictionary<string, string>();
        }
        
        private string GetServiceEndpoint(string serviceName)
        {
            IServiceRegistryBroker serviceRegistryBroker = BrokerFactory.GetServiceRegistryBroker();
            GenericResponse<string> response = serviceRegistryBroker.GetPublicServiceEndpoint(serviceName);

            if (!response.Success)
            {
                string errorMessage;
                if (!string.IsNullOrWhiteSpace(response.SecurityViolation))
                {
                    errorMessage = response.SecurityViolation;
                }
                else  if (!string.IsNullOrWhiteSpace(response.BusinessViolation))
                {
                    errorMessage = response.BusinessViolation;
                }
                else 
                {
                    errorMessage = "Unknown error retrieving address for " + serviceName;
                }

                throw new Exception(errorMessage);
            }
            
            return response.Response;
        }

        private string GetCachedServiceEndpoint(string serviceName)
        {
            // The lock covers only the cache reads and writes, not the broker call, so two threads
            // that miss at once may both call the broker; the later write replaces the earlier
            // one.
            lock(this.serviceEndpointCache)
            {
                if (this.serviceEndpointCache.ContainsKey(serviceName))
                {
                    return this.serviceEndpointCache[serviceName];
                }
            }

            string serviceEndpoint = GetServiceEndpoint(serviceName);
            lock(this.serviceEndpointCache)
            {
                this.serviceEndpointCache[serviceName] = serviceEndpoint;
            }

            return serviceEndpoint;
        }

        public bool TryGetCachedServiceEndpoint(string serviceName, out string serviceEndpoint)
        {
            try
            {
                serviceEndpoint = GetCachedServiceEndpoint(serviceName);
                return true;
            }
            catch (Exception ex)
            {
                // The original failure is kept as the inner exception so the silent report keeps
                // its detail.
                Exception userException = new Exception(
                    "Problem calling ServiceRegistryBroker to obtain service endpoint for " + serviceName, ex);

                ExceptionHandler.HandleExceptionSilent(userException);

                // if the new way does not work fallback to the old way
                PublicDirectoryServiceRepository repository = new PublicDirectoryServiceRepository();
                // The result and the out value here come from PublicDirectoryServiceRepository,
                // and nothing it returns is cached.
                return repository.TryGetServiceAddressByName(serviceName, out serviceEndpoint);
            }
        }

        /// <summary>
        /// Returns the single instance held in the static readonly field; the private constructor
        /// keeps any other instance from being created.
        /// </summary>
        public static ServiceRegistryRepository GetInstance()
        {
            return ServiceRegistryRepository.instance;
        }
    }
}
