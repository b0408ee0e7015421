/*
 * Copies Settings.config from the executable's Configuration folder into the app-data
 * Configuration folder and opens that copy as the process configuration. Values under the current
 * user's Settings registry key then override keys already present in the file. A default
 * LocalChecks.mdb is also placed in app data if none is there. Initialize must run before Current
 * is read; it takes a lock, so concurrent callers run one at a time. A repeat call skips the
 * settings load because _config is already set, and only re-checks the database file. The version
 * strings come from the executing assembly.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Utility;
using Microsoft.Win32;

namespace Valnotec.HoReCa.Core
{
    public static class ConfigBootstrapper
    {
        /// <summary>
        /// Set once by InitializeSettings and returned by Current; null means Initialize has not
        /// completed.
        /// </summary>
        private static System.Configuration.Configuration _config;

        public static void Initialize()
        {
            lock (_lock)
            {
                InitializeSettings();
                InitializeLocalChecksStore();
            }
        }

        public static System.Configuration.Configuration Current
        {
            get
            {
                if (_config == null)
                    throw new InvalidOperationException("ConfigBootstrapper.Initialize() was not called.");
                return _config;
            }
        }

        private static void InitializeSettings()
        {
            // Return if already loaded
            if (_config != null)
                return;

            // Make sure to have a copy in AppData
            var settingsFolder = Path.Combine(Program.AppDataFolder, "Configuration");
            Directory.CreateDirectory(settingsFolder);
            var settingsAppDataPath = Path.Combine(settingsFolder, "Settings.config");
            var settingsExeFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuration", "Settings.config");
            // The app-data copy is replaced on each load, so the executable folder's file is
            // always the starting point; if that file is missing, File.Copy throws and _config
            // stays null.
            if (File.Exists(settingsAppDataPath))
                File.Delete(settingsAppDataPath);
            File.Copy(settingsExeFolderPath, settingsAppDataPath);

            _config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap {ExeConfigFilename = settingsAppDataPath},
                ConfigurationUserLevel.None);
            // A file without an appSettings section gets an empty one, saved at once, so the merge
            // step and later readers find a settings collection.
            if (_config.AppSettings?.Settings == null)
            {
                _config.Sections.Add("appSettings", new AppSettingsSection());
                _config.Save();
            }

            // Merge (overriding config values) with registry settings (if any)
            MergeRegistrySettings();
        }

        private static void MergeRegistrySettings()
        {
            try
            {
                // Security and access errors while opening or reading the key are swallowed,
                // leaving the file values unchanged.
                using (var registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Valnotec\HoReCa\Settings"))
                {
                    if (registryKey == null)
                        return;
                    var registryValues = new Dictionary<string, string>();
                    foreach (var appSettingKey in registryKey.GetValueNames())
                    {
                        var registryValue = registryKey.GetValue(appSettingKey);
                        if (registryValue != null)
                            registryValues[appSettingKey] = registryValue.ToString();
                    }

                    var anyChanged = false;
                    // Only keys already in the file are overwritten. With registry A=1, B=2 and a
                    // file holding only A, A becomes 1 and B is ignored.
                    foreach (var key in _config.AppSettings.Settings.AllKeys)
                    {
                        if (!registryValues.ContainsKey(key))
                            continue;

                        _config.AppSettings.Settings[key].Value = registryValues[key];
                        anyChanged = true;
                    }

                    // The save goes to the app-data copy, and only when at least one value was
                    // replaced.
                    if (anyChanged)
                    {
                        _config.Save();
                    }
                }
            }
            catch (SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private static void InitializeLocalChecksStore()
        {
            var localStorePath = Path.Combine(Program.AppDataFolder, "LocalStore");
            Directory.CreateDirectory(localStorePath);

            var databasePath = Path.Combine(localStorePath, "LocalChecks.mdb");
            var databaseDefaultPath = Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory, "LocalStore", "LocalChecks.mdb");
            // Unlike the settings file, the database is copied only when absent, so an existing
            // local store survives later starts.
            if (!File.Exists(databasePath))
                File.Copy(databaseDefaultPath, databasePath);
        }

        private static readonly object _lock = new object();
        /// <summary>
        /// Static initializers run in textual order, so _version must stay above the properties
        /// that read it, or they would see null.
        /// </summary>
        private static readonly String _version = GetVersionText();
        public static String Version { get; } = _version;

        public static String WinCallerVersion { get; } = "WIN_" + _version;


        public static String CliCallerVersion { get; } = "CLI_" + _version;


        private static string GetVersionText()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return $@"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
        }
    }
}
