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

        public PreferenceValue(string section, string key, PreferenceType type, PreferenceStorageType storageType)
        {
            Section = section;
            Key = key;
            Type = type;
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
        public PreferenceType Type { get; private set; }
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
