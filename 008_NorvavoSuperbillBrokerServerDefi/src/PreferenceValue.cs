using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// One stored preference: where it lives (section, key, scope ids, storage) and its value.
    /// </summary>
    [Serializable]
    public class PreferenceValue
    {
        private string _value;
        private readonly PreferenceType _type;

        public PreferenceValue(string section, string key, PreferenceType type, PreferenceStorageType storageType)
        {
            Section = section;
            Key = key;
            _type = type;
            StorageType = storageType;
        }

        /// <summary>
        /// Copies the preference; the value is copied only when includeValue is true.
        /// </summary>
        public PreferenceValue(PreferenceValue preference, bool includeValue)
            : this(preference.Section, preference.Key, preference.Type, preference.StorageType)
        {
            CustomerId = preference.CustomerId;
            PracticeId = preference.PracticeId;
            UserId = preference.UserId;
            CacheId = preference.CacheId;
            if (includeValue)
                _value = preference.Value;
        }

        public string Section { get; private set; }
        public string Key { get; private set; }

        /// <summary>
        /// The scope the preference is stored under. A kind of value (HTML to StringXml) is no
        /// scope: the ids given choose it (user and practice, user, practice, else Default).
        /// </summary>
        public PreferenceType Type
        {
            get
            {
                if (_type <= PreferenceType.UserOnPractice)
                    return _type;
                if (UserId > 0)
                    return PracticeId > 0 ? PreferenceType.UserOnPractice : PreferenceType.User;
                return PracticeId > 0 ? PreferenceType.Practice : PreferenceType.Default;
            }
        }

        public PreferenceStorageType StorageType { get; private set; }
        public int CustomerId { get; set; }
        public int PracticeId { get; set; }
        public int UserId { get; set; }
        public string CacheId { get; set; }
        public bool CacheIdUpdated { get; set; }
        public bool ValueUpdated { get; private set; }

        /// <summary>
        /// Setting the value marks it as changed, so the next save sends it.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                ValueUpdated = true;
            }
        }

        /// <summary>
        /// Loads a stored value without marking it as changed.
        /// </summary>
        public void SetValue(string value)
        {
            _value = value;
        }
    }
}
