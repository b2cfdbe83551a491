/*
 * Holds the preference store as an XML-serializable tree: the norvavoSettings root keeps a list of
 * scopes, each scope keeps sections, and each section keeps key/value settings with an optional
 * cache id and storage type. A preference is located by walking that tree: its Type and ids pick a
 * scope, its Section names the section and its Key names the setting. Lookups can create missing
 * scope, section and setting nodes on the way down, and deleting a setting prunes a section, then
 * a scope, once they are empty. All matching by name goes through SettingsBase.GetItemByType or
 * GetItemsByType.
 */
namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    using Norvavo.Superbill.BrokerServer.Definition;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    #region Settings

    [XmlRoot("norvavoSettings")]
    public class Settings : SettingsBase<Scope>, ISettingsList
    {
        /// <summary>
        /// Serialized as a scopes element holding scope elements; the getter and setter expose the
        /// base list, so the deserialized scopes are the same list the lookups search.
        /// </summary>
        [XmlArray("scopes"), XmlArrayItem("scope")]
        public List<Scope> Scopes
        {
            get { return _items; }
            set { _items = value; }
        }

        public Setting GetSetting(PreferenceValue preference)
        {
            return this.GetSetting(preference, false);
        }

        /// <summary>
        /// With createIfNotExist false this returns null when the scope, section or key is missing
        /// and changes nothing. With true it builds any missing nodes and returns a setting already
        /// attached to the tree, so the caller can assign to it in place. A new setting starts with
        /// the preference's key, value and cache id and a null storage type.
        /// </summary>
        public Setting GetSetting(PreferenceValue preference, bool createIfNotExist)
        {
            Setting stg = null;

            Section sec = this.FindSection(preference, createIfNotExist);

            if (sec != null)
            {
                stg = sec.GetItemByType(preference.Key);

                if (stg == null)
                {
                    if (createIfNotExist)
                    {
                        stg = new Setting(preference.Key, preference.Value, preference.CacheId);
                        sec.Settings.Add(stg);
                    }
                }
            }   
              
            return stg;
        }

        public void DeleteSetting(PreferenceValue preference)
        {
            Section sec = this.FindSection(preference, false);
            if (sec != null)
            {
                Setting stg = sec.GetItemByType(preference.Key);

                if (stg != null)
                {
                    sec.Settings.Remove(stg);
                }

                // Runs even when the key was not found, so a section that was already empty is
                // removed as well.
                if (sec.Settings.Count == 0)
                {
                    // Cannot be null here: the same lookup just found this section's scope.
                    Scope sc = this.FindScope(preference, false);
                    sc.Sections.Remove(sec);

                    if (sc.Sections.Count == 0)
                    {
                        _items.Remove(sc);
                    }
                }
            }
        }

        private Scope FindScope(PreferenceValue preference, bool createIfNotExist)
        {
            Scope sc = null;

            // Default scopes carry no ids, so the first scope of that type is used.
            if (preference.Type == PreferenceType.Default)
            {
                sc = this.GetItemByType(preference.Type.ToString());
            }
            else
            {
                List<Scope> scopes = this.GetItemsByType(preference.Type.ToString());

                foreach (Scope scope in scopes)
                {
                    // First match wins. User scopes match on UserId alone, while Customer,
                    // Practice and UserOnPractice scopes also need the CustomerId that
                    // PreferencesHelper validation stamps.
                    if ((preference.Type == PreferenceType.Customer && scope.CustomerId == preference.CustomerId) 
                     || (preference.Type == PreferenceType.Practice && scope.PracticeId == preference.PracticeId && scope.CustomerId == preference.CustomerId) 
                     || (preference.Type == PreferenceType.User && scope.UserId == preference.UserId) 
                     || (preference.Type == PreferenceType.UserOnPractice && scope.UserId == preference.UserId && scope.PracticeId == preference.PracticeId && scope.CustomerId == preference.CustomerId))
                    {
                        sc = scope;
                        break;
                    }
                }
            }

            if (sc == null)
            {
                if (createIfNotExist)
                {
                    sc = new Scope(preference.Type.ToString());

                    // Sets just the ids that the matching test above checks for this type, so the
                    // new scope is found again next time; the other ids stay 0, and a Default
                    // scope gets none.
                    switch (preference.Type)
                    {
                        case PreferenceType.Customer:
                            sc.CustomerId = preference.CustomerId;
                            break;

                        case PreferenceType.Practice:
                            sc.CustomerId = preference.CustomerId;
                            sc.PracticeId = preference.PracticeId;
                            break;

                        case PreferenceType.User:
                            sc.UserId = preference.UserId;
                            break;

                        case PreferenceType.UserOnPractice:
                            sc.CustomerId = preference.CustomerId;
                            sc.PracticeId = preference.PracticeId;
                            sc.UserId = preference.UserId;
                            break;
                    }

                    _items.Add(sc);
                }
            }

            return sc;
        }

        private Section FindSection(PreferenceValue preference, bool createIfNotExist)
        {
            Section sec = null;
            Scope sc = this.FindScope(preference, createIfNotExist);

            if (sc != null)
            {
                sec = sc.GetItemByType(preference.Section);

                if (sec == null)
                {
                    if (createIfNotExist)
                    {
                        sec = new Section(preference.Section);
                        sc.Sections.Add(sec);
                    }
                }
            }

            return sec;
        }
    }

    #endregion

    #region Scope

    [XmlRoot("scope")]
    public class Scope : SettingsBase<Section>, ISettingsList
    {
        /// <summary>
        /// The ids are plain ints, so an attribute absent from the XML reads back as 0.
        /// </summary>
        int _userId;
        [XmlAttribute("userId")]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        
        int _practiceId;
        [XmlAttribute("practiceId")]
        public int PracticeId
        {
            get { return _practiceId; }
            set { _practiceId = value; }
        }

        int _customerId;
        [XmlAttribute("customerId")]
        public int CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }

        [XmlArray("sections"), XmlArrayItem("section")]
        public List<Section> Sections
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor like this one, on Section and
        /// Setting too, to rebuild the tree when the file is read.
        /// </summary>
        public Scope()
        {
        }

        public Scope(string name)
        {
            _type = name;
        }
    }
    #endregion

    #region SettingsGroup

    public class Section : SettingsBase<Setting>, ISettingsList
    {
        [XmlArray("settings"), XmlArrayItem("setting")]
        public List<Setting> Settings
        {
            get { return _items; }
            set { _items = value; }
        }

        public Section()
        {
        }

        public Section(string type)
        {
            _type = type;
        }
    }
    #endregion

    #region Setting

    public class Setting : ISettingsList
    {

        /// <summary>
        /// Holds local or remote as written by LocalSettingsHelper; left null by the three-argument
        /// constructor.
        /// </summary>
        string _storageType;
        [XmlAttribute("storageType")]
        public string StorageType
        {
            get { return _storageType; }
            set { _storageType = value; }
        }

        /// <summary>
        /// Null for settings that are not remote cached, since LocalSettingsHelper clears it for
        /// them.
        /// </summary>
        string _cacheId;
        [XmlAttribute("cacheId")]
        public string CacheId
        {
            get { return _cacheId; }
            set { _cacheId = value; }
        }

        /// <summary>
        /// The key is stored in the XML attribute key but exposed as Type, the name the shared
        /// lookups compare, so Section.GetItemByType finds a setting by its key.
        /// </summary>
        string _key;
        [XmlAttribute("key")]
        public string Type
        {
            get { return _key; }
            set { _key = value; }
        }

        string _value;
        [XmlAttribute("value")]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Setting()
        {
        }
        
        public Setting(string key, string value, string cacheId)
        {
            _key = key;
            _value = value;
            _cacheId = cacheId;
        }
    }
    #endregion
}
