/*
 * Describes one entry of the audit log payment transactions list, with three required string
 * attributes: key, property and mapTo. Each property reads and writes the matching attribute
 * through the base indexer. Leaving any of the three out makes the configuration fail to load.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class TransactionElement : ConfigurationElement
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

        [ConfigurationProperty("property", IsRequired = true)]
        public string Property
        {
            get
            {
                return (string)this["property"];
            }
            set { this["property"] = value; }
        }

        [ConfigurationProperty("mapTo", IsRequired = true)]
        public string MapTo
        {
            get
            {
                return (string)this["mapTo"];
            }
            set { this["mapTo"] = value; }
        }
    }

}
