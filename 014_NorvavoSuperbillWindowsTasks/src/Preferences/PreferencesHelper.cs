/*
 * Sends each preference request to one of two stores based on its storage type. Local preferences
 * go to a LocalSettingsHelper, and every other storage type goes to a RemoteCachedSettingsHelper
 * built around that same local helper, so both paths share one settings file. Every request is
 * validated first, and validation can also stamp the current customer id onto the preference. List
 * calls validate the whole list, split it by storage type, and then run the local part before the
 * remote part.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    using Norvavo.Superbill.BrokerServer.Definition;

    class PreferencesHelper : ISettingsHelper
    {
        private LocalSettingsHelper _local;
        private RemoteCachedSettingsHelper _remote;

        public PreferencesHelper()
        { 
            // The local helper is created first because the remote cached helper needs it to read
            // and write its cached copies.
            _local = new LocalSettingsHelper();
            _remote = new RemoteCachedSettingsHelper(_local);
        }

        public void GetSetting(PreferenceValue preference)
        {
            ValidatePreference(preference);

            // Only Local stays with the file alone; RemoteCached and any other non-Local type take
            // the cached path, which also calls the server.
            if (preference.StorageType == PreferenceStorageType.Local)
            {
                _local.GetSetting(preference);
            }
            else
            {
                _remote.GetSetting(preference);
            }
        }

        public void GetSettings(List<PreferenceValue> preferences)
        {
            // All items are checked before any store is touched, so one invalid preference throws
            // and leaves both stores unchanged, though items checked before it may already carry a
            // stamped customer id.
            ValidatePreferences(preferences);
            List<PreferenceValue> localPreferences, remotePreferences;
            this.GetPreferencesByStorageType(preferences, out localPreferences, out remotePreferences);

            _local.GetSettings(localPreferences);
            _remote.GetSettings(remotePreferences);
        }

        public void SetSetting(PreferenceValue preference)
        {
            ValidatePreference(preference);

            if (preference.StorageType == PreferenceStorageType.Local)
            {
                _local.SetSetting(preference);
            }
            else
            {
                _remote.SetSetting(preference);
            }
        }

        public void SetSettings(List<PreferenceValue> preferences)
        {
            ValidatePreferences(preferences);
            List<PreferenceValue> localPreferences, remotePreferences;
            this.GetPreferencesByStorageType(preferences, out localPreferences, out remotePreferences);

            // The local helper saves its file even when its part of the list is empty, while the
            // remote cached helper does nothing for an empty list.
            _local.SetSettings(localPreferences);
            _remote.SetSettings(remotePreferences);
        }

        public void DeleteSetting(PreferenceValue preference)
        {
            ValidatePreference(preference);

            if (preference.StorageType == PreferenceStorageType.Local)
            {
                _local.DeleteSetting(preference);
            }
            else
            {
                _remote.DeleteSetting(preference);
            }
        }

        public void DeleteSettings(List<PreferenceValue> preferences)
        {
            ValidatePreferences(preferences);
            List<PreferenceValue> localPreferences, remotePreferences;
            this.GetPreferencesByStorageType(preferences, out localPreferences, out remotePreferences);

            _local.DeleteSettings(localPreferences);
            _remote.DeleteSettings(remotePreferences);
        }

        /// <summary>
        /// Keeps the input order within each output list; for example [A local, B remote, C local]
        /// gives local [A, C] and remote [B].
        /// </summary>
        private void GetPreferencesByStorageType(List<PreferenceValue> preferences, out List<PreferenceValue> local, out List<PreferenceValue> remote)
        {
            local = new List<PreferenceValue>();
            remote = new List<PreferenceValue>();

            foreach (PreferenceValue preference in preferences)
            {
                if (preference.StorageType == PreferenceStorageType.Local)
                {
                    local.Add(preference);
                }
                else
                {
                    remote.Add(preference);
                }
            }
        }

        /// <summary>
        /// Throws ApplicationException when a rule is broken, otherwise may change the preference.
        /// A Default type needs Local storage, and a Practice type needs a PracticeId above zero,
        /// so 0 or a negative id throws.
        /// </summary>
        private void ValidatePreference(PreferenceValue preference)
        {
            //if machine type, must use local storage
            if (preference.Type == PreferenceType.Default
                && preference.StorageType != PreferenceStorageType.Local)
            {
                throw new ApplicationException("Preference type of Machine can only be used with a StorageType of Local");
            }

            //if Practice type, must have practiceID
            if (preference.Type == PreferenceType.Practice && preference.PracticeId <= 0)
            {
                throw new ApplicationException("Preference type of Practice requires a PracticeID");
            }

            // These types get CustomerId overwritten from the system settings, replacing whatever
            // the caller set; the settings tree matches their scopes on CustomerId, so this
            // decides which customer's entry is read or written.
            if (preference.Type == PreferenceType.Practice
                || preference.Type == PreferenceType.UserOnPractice
                || preference.Type == PreferenceType.Customer)
            {
                preference.CustomerId = Superbill.Windows.Tasks.Controllers.SystemSettingsController.CustomerId;
            }
        }

        private void ValidatePreferences(List<PreferenceValue> preferences)
        {
            foreach (PreferenceValue preference in preferences)
            {
                this.ValidatePreference(preference);
            }
        }
    }
}
