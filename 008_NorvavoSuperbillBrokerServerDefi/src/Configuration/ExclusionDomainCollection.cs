/*
 * Holds the domain entries of the 2FA exclusion section as a basic map. Each entry is written as
 * an "exclusionDomain" child element and is identified by its key attribute. While parsing, the
 * configuration system builds entries with CreateNewElement and indexes them through
 * GetElementKey. The public Add overloads change the list from code.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class ExclusionDomainCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        /// <summary>
        /// This overload takes no element and adds nothing: it removes every entry through
        /// BaseClear.
        /// </summary>
        public void Add()
        {
            this.BaseClear();
        }


        /// <summary>Add Exclusion element</summary>
        public void Add(ExclusionDomainElement element)
        {
            this.BaseAdd(element);
        }

        protected override string ElementName
        {
            get
            {
                return "exclusionDomain";
            }
        }

        /// <summary>Create New Exclusion Element</summary>
        /// <returns>New Exclusion</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ExclusionDomainElement();
        }

        /// <summary>Get Exclusion Element Key</summary>
        /// <returns>Exclusion Element Key</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExclusionDomainElement)element).Key;
        }
    }

}
