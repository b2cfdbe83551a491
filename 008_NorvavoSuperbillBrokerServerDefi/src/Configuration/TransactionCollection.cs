/*
 * Configuration collection of TransactionElement entries, each read from a child element named
 * "transaction" and keyed by that element's Key. As a BasicMap, entries appear directly under that
 * name, without add, remove or clear tags. While parsing, the configuration system gets each empty
 * entry from CreateNewElement and fills it.
 */
using System.Configuration;

namespace Norvavo.Superbill.BrokerServer.Definition.Configuration
{
    public class TransactionCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        public void Add()
        {
            BaseClear();
        }

        public void Add(TransactionElement element)
        {
            BaseAdd(element);
        }

        protected override string ElementName
        {
            get { return "transaction"; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new TransactionElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((TransactionElement)element).Key;
        }
    }
}
