/*
 * Holds the email entries of the 2FA exclusion section as a basic map. Each entry appears as an
 * "exclusionEmail" child element and is identified by its key attribute. While parsing, the
 * configuration system builds entries with CreateNewElement and indexes them through
 * GetElementKey. The Add overloads edit the list from code.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class ExclusionEmailCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        /// <summary>
        /// This overload takes no element and empties the whole collection through BaseClear.
        /// </summary>
        public void Add()
        {
            this.BaseClear();
        }


        /// <summary>Add Exclusion element</summary>
        public void Add(ExclusionEmailElement element)
        {
            this.BaseAdd(element);
        }

        protected override string ElementName
        {
            get
            {
                return "exclusionEmail";
            }
        }

        /// <summary>Create New Exclusion Element</summary>
        /// <returns>New Exclusion</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ExclusionEmailElement();
        }

        /// <summary>Get Exclusion Element Key</summary>
        /// <returns>Exclusion Element Key</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExclusionEmailElement)element).Key;
        }
    }

}
