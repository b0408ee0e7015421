/*
 * Reads and writes the appSettings section from ConfigBootstrapper.Current, split into two sets by
 * key prefix. Keys starting with "Connector:", in any case, belong to the data source connector
 * and are exchanged without the prefix; all other keys are application settings. Saving adds or
 * updates each key, saves the modified configuration, then passes the same settings and prefix to
 * SeedingAppsettings.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Valnotec.HoReCa.Core.Configuration
{
    public static class ConfigurationStore
    {
        private const string DataSourceConnectorKeyPrefix = "Connector:";

        private static void SaveSettings(NameValueCollection settings, string keyPrefix = null)
        {
            var config = ConfigBootstrapper.Current;
            var appSettings = config.AppSettings.Settings;

            foreach (var key in settings.AllKeys)
            {
                // For example, connector key "Server" is stored as "Connector:Server", while
                // application keys are stored unchanged.
                var settingsKey = (keyPrefix ?? string.Empty) + key;
                // Adds keys the file lacks and overwrites existing ones. File keys missing from
                // settings are kept.
                if (appSettings[settingsKey] == null)
                {
                    appSettings.Add(settingsKey, settings[key]);
                }
                else
                {
                    appSettings[settingsKey].Value = settings[key];
                }
            }

            // Save the configuration file.
            config.Save(ConfigurationSaveMode.Modified);
            // Runs only after the file save succeeds, so a failed save skips this call.
            SeedingAppsettings.Instance.SaveSettingsToRegistry(settings, keyPrefix);
        }

        private static void LoadSettings(NameValueCollection settingsBag, string keyPrefix = null)
        {
            var appSettings = ConfigBootstrapper.Current.AppSettings.Settings;

            foreach (var key0 in appSettings.AllKeys)
            {
                var key = key0;
                var val = appSettings[key].Value;
                // Without a prefix, connector keys are excluded. With a prefix, only matching keys
                // are taken and the prefix is cut off, so "Connector:Server" becomes "Server".
                if (keyPrefix == null)
                {
                    if (!key.StartsWith(DataSourceConnectorKeyPrefix, StringComparison.InvariantCultureIgnoreCase))
                    {
                        settingsBag.Add(key, val);
                    }
                }
                else if (key.StartsWith(keyPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    key = key.Substring(keyPrefix.Length);
                    settingsBag.Add(key, val);
                }
            }
        }

        public static SettingsBag LoadConnectorSettings()
        {
            var bag = new SettingsBag();
            LoadSettings(bag, DataSourceConnectorKeyPrefix);
            return bag;
        }

        internal static NameValueCollection LoadAppSettings()
        {
            var bag = new NameValueCollection();
            LoadSettings(bag);
            return bag;
        }

        public static void SaveConnectorSettings(SettingsBag settingsBag)
        {
            SaveSettings(settingsBag, DataSourceConnectorKeyPrefix);
        }

        internal static void SaveAppSettings(NameValueCollection settings)
        {
            SaveSettings(settings);
        }
    }
}
