/*
 * Describes one email exclusion entry whose only attribute, key, is required, so an entry without
 * it stops the configuration from loading.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class ExclusionEmailElement : ConfigurationElement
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
