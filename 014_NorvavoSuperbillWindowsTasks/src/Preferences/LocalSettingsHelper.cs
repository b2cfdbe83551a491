namespace Norvavo.Superbill.Windows.Tasks.Preferences
{
    using Norvavo.Superbill.BrokerServer.Definition;
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Keeps machine and cached copies of preferences in one XML file per entry assembly title.
    /// Every save rewrites the whole file from the in-memory tree.
    /// </summary>
    class LocalSettingsHelper : ISettingsHelper
    {
        //only allow one thread at a time working with NorvavoSettings.xml
        static object _settingsFileLockObject = new object();

        const string _SettingsFile = "NorvavoSettings.xml";
        const string _TypeLocal = "local";
        const string _TypeRemote = "remote";
        
        string _settingsFolder;
        string _settingsApplicationName;

        Settings _settings;
        /// <summary>
        /// Static, so once a save has failed it stays set for the life of the process.
        /// </summary>
        static bool _userWarnedOfSaveFailure = false;

        /// <summary>
        /// Set when an existing settings file could not be read, so saves leave it untouched until
        /// ReadUnreadableSettingsFile reads it.
        /// </summary>
        bool _settingsFileUnreadable = false;

        private string SettingsFileDirectory
        {
            get
            {
                // Built as "<folder>\<assembly title>\", so the file path depends on the entry
                // assembly's title attribute.
                return _settingsFolder + "\\" + _settingsApplicationName + "\\";
            }
        }

        private string SettingsFilePath
        {
            get
            {
                return SettingsFileDirectory + _SettingsFile;
            }
        }

        XmlSerializer _xmlSerializer = new XmlSerializer(typeof(Settings));

        public LocalSettingsHelper()
        {
            _settingsFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            // Throws if the entry assembly has no AssemblyTitleAttribute. The outer catch then
            // falls back to an empty Settings that is never tied to a readable folder.
            _settingsApplicationName = (((AssemblyTitleAttribute)Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0]).Title);

            // Order matters: common application data is tried first, then per-user local data on
            // access denial. Any other failure leaves an in-memory Settings, and later saves go to
            // whatever folder was last set, unless an existing file there could not be read: that
            // file is read again before each later get, set or delete.
            try
            {
                try
                {
                    this.LoadSettingsFile();
                }
                catch (UnauthorizedAccessException)
                {
                    //security might not have set to allow access to this new directory, so try the other one
                    _settingsFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    this.LoadSettingsFile();
                }
            }
            catch
            {
                //some other problem, load with a new set of settings
                _settings = new Settings();
                _settingsFileUnreadable = File.Exists(this.SettingsFilePath);
            }
        }

        #region ISettingsHelper interface implementations

        public void GetSetting(PreferenceValue preference)
        {
            this.ReadUnreadableSettingsFile();
            Setting setting = _settings.GetSetting(preference);

            if (setting != null)
            {
                preference.SetValue(setting.Value);

                // A missing cache id on the stored setting leaves the preference's existing
                // CacheId as it was.
                if (setting.CacheId != null)
                {
                    preference.CacheId = setting.CacheId;
                }

                //always set this to false because no action was taken that determines the preference is new (i.e. an overwrite of a new value)
                preference.CacheIdUpdated = false;
            }
        }

        public void GetSettings(List<PreferenceValue> preferences)
        {
            foreach (PreferenceValue preference in preferences)
            {
                this.GetSetting(preference);
            }
        }

        public void SetSetting(PreferenceValue preference)
        {
            // Each single set or delete writes the file immediately. The list versions write it
            // once after all changes.
            this.ReadUnreadableSettingsFile();
            this.SetSettingValues(preference);
            this.SaveSettingsFile();
        }

        public void SetSettings(List<PreferenceValue> preferences)
        {
            this.ReadUnreadableSettingsFile();
            foreach (PreferenceValue preference in preferences)
            {
                this.SetSettingValues(preference);
            }

            this.SaveSettingsFile();
        }

        private void SetSettingValues(PreferenceValue preference)
        {
            Setting setting = _settings.GetSetting(preference, true);

            setting.Value = preference.Value;
            // Only RemoteCached entries keep a cache id. Local ones store null, so they are never
            // compared against a server cache guid.
            setting.CacheId = (preference.StorageType == PreferenceStorageType.RemoteCached ? preference.CacheId : null);

            // Every storage type other than Local is saved as "remote".
            setting.StorageType = (preference.StorageType == PreferenceStorageType.Local ? _TypeLocal : _TypeRemote);
        }

        public void DeleteSetting(PreferenceValue preference)
        {
            this.ReadUnreadableSettingsFile();
            _settings.DeleteSetting(preference);
            this.SaveSettingsFile();
        }

        public void DeleteSettings(List<PreferenceValue> preferences)
        {
            this.ReadUnreadableSettingsFile();
            foreach (PreferenceValue preference in preferences)
            {
                _settings.DeleteSetting(preference);
            }

            this.SaveSettingsFile();
        }
        #endregion

        /// <summary>
        /// Reads a settings file that could not be read before, so that its stored settings are
        /// used and saved again once it can be read. Until then nothing changes.
        /// </summary>
        private void ReadUnreadableSettingsFile()
        {
            if (_settingsFileUnreadable)
            {
                try
                {
                    this.LoadSettingsFile();
                    _settingsFileUnreadable = false;
                }
                catch
                {
                    //still unreadable, keep the in-memory settings and leave the file alone
                }
            }
        }

        /// <summary>
        /// A missing file is created with empty settings at once. This makes permission problems
        /// surface here, where the constructor can fall back to the other folder.
        /// </summary>
        private void LoadSettingsFile()
        {
            lock (_settingsFileLockObject)
            {
                if (File.Exists(this.SettingsFilePath))
                {
                    // FileShare.Read lets other readers open the file while it is held, but blocks
                    // writers.
                    using (TextReader textReader = new StreamReader(new FileStream(this.SettingsFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.SequentialScan)))
                    {
                        _settings = DeserializeSettings(textReader.ReadToEnd());
                        textReader.Close();
                    }
                }
                else
                {
                    if (!Directory.Exists(this.SettingsFileDirectory))
                    {
                        Directory.CreateDirectory(this.SettingsFileDirectory);
                    }

                    _settings = new Settings();
                    // Initializing mode rethrows write failures, so the constructor sees
                    // UnauthorizedAccessException and can switch folders.
                    this.SaveSettingsFile(true);
                }
            }
        }

        /// <summary>
        /// Ordinary saves never throw. A failure only sets _userWarnedOfSaveFailure, and the
        /// in-memory settings stay newer than the file.
        /// </summary>
        private void SaveSettingsFile()
        {
            this.SaveSettingsFile(false);
        }

        private void SaveSettingsFile(bool initializing)
        {
            if (_settingsFileUnreadable)
            {
                _userWarnedOfSaveFailure = true;
                return;
            }

            lock (_settingsFileLockObject)
            {
                try
                {
                    // StreamWriter creates or truncates the file. The directory must already
                    // exist, which LoadSettingsFile ensures on first use.
                    using (TextWriter textWriter = new StreamWriter(this.SettingsFilePath))
                    {
                        textWriter.Write(this.SerializeSettings(_settings));
                        textWriter.Close();
                    }
                }
                catch (Exception)
                {
                    //rethrow while initializing, otherwise remember the failure and swallow the exception

                    if (initializing)
                    {
                        throw;
                    }

                    if (!_userWarnedOfSaveFailure)
                    {
                        _userWarnedOfSaveFailure = true;
                    }
                }
            }
        }

        private string SerializeSettings(Settings settings)
        {
            using (StringWriter writer = new StringWriter())
            {
                // A null Settings yields an empty string, which DeserializeSettings later reads
                // back as defaults.
                if (settings != null)
                {
                    //write the XML to the string writer
                    _xmlSerializer.Serialize(writer, settings);
                    writer.Close();
                }

                //return the XML as a string
                return writer.ToString();
            }
        }

        /// <summary>
        /// Never returns null. Empty or unparsable XML yields a fresh Settings, and any stored
        /// values in a corrupt file are dropped.
        /// </summary>
        private Settings DeserializeSettings(string xml)
        {
            Settings settings = null;

            //if there's anything corrupt in the config file, catch it and return the defaults
            if (xml.Length > 0)
            {
                try
                {
                    using (StringReader stringReader = new StringReader(xml))
                    {
                        settings = (Settings) _xmlSerializer.Deserialize(stringReader);
                        stringReader.Close();
                    }
                }
                catch (Exception)
                {
                    //return the default xml settings class
                    settings = new Settings();
                }
            }
            else
            {
                //doc has no stored settings, just return default settings
                settings = new Settings();
            }

            return settings;
        }
    }
}
