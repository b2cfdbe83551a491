/*
 * Describes one domain exclusion entry with a single required key attribute, so an entry without a
 * key makes the configuration fail to load.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class ExclusionDomainElement : ConfigurationElement
    {
        [ConfigurationProperty("key", IsRequired = true)]
        public string Key
        {
            get
            {
                return (string)this["key"];
            }
            set { this["key"] = value; }
        }
    }

}
