/*
 * Gives each level of the settings tree a type name, serialized as the type attribute, and a child
 * list that is searched by comparing each child's Type with ordinal, case-sensitive string
 * equality.
 */
namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    using Norvavo.Superbill.BrokerServer.Definition;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    public abstract class SettingsBase<T> where T : ISettingsList
    {
        protected string _type;
        [XmlAttribute("type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        protected List<T> _items = new List<T>();

        /// <summary>
        /// Scans the list in order and returns the first match, or null for these class item types
        /// when none matches.
        /// </summary>
        public T GetItemByType(string type)
        {
            foreach (T item in _items)
            {
                if (item.Type == type)
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Returns every match in list order in a new list, which is empty when none match.
        /// </summary>
        protected List<T> GetItemsByType(string type)
        {
            List<T> items = new List<T>();

            foreach (T item in _items)
            {
                if (item.Type == type)
                {
                    items.Add(item);
                }
            }

            return items;
        }
    }
}
