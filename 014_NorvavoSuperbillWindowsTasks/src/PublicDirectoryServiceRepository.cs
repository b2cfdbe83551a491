using System;
using System.Collections.Generic;
using System.Configuration;
using Norvavo.Superbill.Windows.Tasks.PublicDirectoryService;

namespace Norvavo.Superbill.Windows.Tasks
{
    /// <summary>
    /// Finds a web service's address by its name: a "PublicDirectory.{name}" setting names it
    /// directly, else the public directory service is asked. Found addresses are kept for the
    /// life of the process; failures are not.
    /// </summary>
    public class PublicDirectoryServiceRepository
    {
        private static readonly Dictionary<string, string> _addresses = new Dictionary<string, string>();

        private readonly PublicDirectoryServiceClient _client;

        public PublicDirectoryServiceRepository() : this(new PublicDirectoryServiceClient())
        {
        }

        public PublicDirectoryServiceRepository(PublicDirectoryServiceClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Addresses given at start (the program's "PublicDirectoryOverride.NAME=ADDRESS"
        /// arguments): they are used for their names in place of the settings and the directory.
        /// </summary>
        public static void SetOverrides(IDictionary<string, string> overrides)
        {
            lock (_addresses)
            {
                foreach (KeyValuePair<string, string> address in overrides)
                {
                    _addresses[address.Key] = address.Value;
                }
            }
        }

        /// <summary>
        /// False, with a null address, when neither the settings nor the directory know the name
        /// or the directory cannot be reached; the failure is logged silently.
        /// </summary>
        public bool TryGetServiceAddressByName(string name, out string address)
        {
            lock (_addresses)
            {
                if (_addresses.TryGetValue(name, out address))
                {
                    return true;
                }
            }

            address = ConfigurationManager.AppSettings["PublicDirectory." + name];
            if (string.IsNullOrEmpty(address) && _client.IsConfigured)
            {
                try
                {
                    address = _client.GetServiceAddress(name);
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleExceptionSilent(new Exception("Problem calling the public directory for " + name, e));
                    address = null;
                }
            }

            if (string.IsNullOrEmpty(address))
            {
                address = null;
                return false;
            }

            lock (_addresses)
            {
                _addresses[name] = address;
            }
            return true;
        }
    }
}
