using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    using Norvavo.Superbill.BrokerServer.Definition;

    /// <summary>
    /// Reads go through the local cache first, then the server, and the local copy is refreshed
    /// when the server reports a newer cache id.
    /// </summary>
    class RemoteCachedSettingsHelper : ISettingsHelper
    {
        private LocalSettingsHelper _local;
        private RemoteSettingsHelper _remote;

        public RemoteCachedSettingsHelper(LocalSettingsHelper local)
        {
            _remote = new RemoteSettingsHelper();
            _local = local;
        }

        public void GetSetting(PreferenceValue preference)
        {
            this.GetSettings(this.GetPreferenceList(preference));
        }

        /// <summary>
        /// This method only updates data with a server call if the Db is successful in returning data
        /// </summary>
        public void GetSettings(List<PreferenceValue> preferences)
        {
            // Order matters: local values and cache ids must be loaded before the server call. The
            // server uses the sent cache id to decide whether to return a value.
            if (preferences.Count > 0)
            {
                //get locally cached copies of preferences
                _local.GetSettings(preferences);

                //retrieve preferences from the server
                _remote.GetSettings(preferences);

                //update local settings that are out of sync
                this.UpdateLocalSettings(preferences, true, false);
            }
        }

        public void SetSetting(PreferenceValue preference)
        {
            this.SetSettings(this.GetPreferenceList(preference));
        }

        public void SetSettings(List<PreferenceValue> preferences)
        {
            if (preferences.Count > 0)
            {
                // A save the server refuses renews no cache id, so only what it saved is cached.
                foreach (PreferenceValue preference in preferences)
                    preference.CacheIdUpdated = false;

                //save preferences to server
                _remote.SetSettings(preferences);

                //update local settings that are out of sync
                this.UpdateLocalSettings(preferences, true, false);
            }
        }

        public void DeleteSetting(PreferenceValue preference)
        {
            this.DeleteSettings(this.GetPreferenceList(preference));
        }

        public void DeleteSettings(List<PreferenceValue> preferences)
        {
            if (preferences.Count > 0)
            {
                //delete settings from the local settings file
                _local.DeleteSettings(preferences);

                //delete settings from the server
                _remote.DeleteSettings(preferences);
            }
        }

        //Create a new list holding the preference for easy method chaining
        private List<PreferenceValue> GetPreferenceList(PreferenceValue preference)
        {
            return new List<PreferenceValue>() { preference };
        }

        private void UpdateLocalSettings(List<PreferenceValue> preferences, bool updateCacheGuids, bool updateAllLocal)
        {
            List<PreferenceValue> settingsNeedingUpdate = new List<PreferenceValue>();

            foreach (PreferenceValue preference in preferences)
            {
                // Reads and writes write back only the entries whose cache id changed;
                // updateAllLocal would write back all cached entries.
                if ((updateCacheGuids && preference.CacheIdUpdated)
                || (updateAllLocal && (preference.StorageType == PreferenceStorageType.Local || preference.StorageType == PreferenceStorageType.RemoteCached)))
                {
                    settingsNeedingUpdate.Add(preference);
                }
            }

            if (settingsNeedingUpdate.Count > 0)
            {
                _local.SetSettings(settingsNeedingUpdate);
            }
        }
    }
}
