/*
 * Reads and writes string settings as values under the current user's Settings registry key,
 * through one lazily created instance. An optional prefix lets several groups share the key:
 * saving prepends it to each name, and loading strips it from names that begin with it.
 */
using System;
using System.Collections.Specialized;
using Microsoft.Win32;

namespace Valnotec.HoReCa.Core
{
    public class SeedingAppsettings
    {
        private static readonly Lazy<SeedingAppsettings> _instance = new Lazy<SeedingAppsettings>(() => new SeedingAppsettings());
        
        public static SeedingAppsettings Instance => _instance.Value;

        public NameValueCollection LoadSettingsFromRegistry(string keyPrefix = null)
        {
            NameValueCollection settings = new NameValueCollection();

            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\Valnotec\HoReCa\Settings"))
            {
                if (registryKey == null)
                    return null; // Chiave di registro non trovata

                foreach (string keyName in registryKey.GetValueNames())
                {
                    // Non-string values become null through the as cast and are skipped, along
                    // with empty strings.
                    string value = registryKey.GetValue(keyName) as string;
                    string settingKey = keyName;
                    // Names without the prefix are kept whole. With prefix "X_", "X_Port" loads as
                    // "Port", a plain "Port" also loads as "Port", and whichever is enumerated
                    // later wins.
                    if (!string.IsNullOrEmpty(keyPrefix) && keyName.StartsWith(keyPrefix))
                    {
                        // Rimuovi il prefisso dal nome della chiave
                        settingKey = keyName.Substring(keyPrefix.Length);
                    }
                    if (!string.IsNullOrEmpty(value))
                    {
                        settings[settingKey] = value;
                    }
                }
            }

            return settings;
        }

        public void SaveSettingsToRegistry(NameValueCollection settings, string keyPrefix = null)
        {
            using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\Valnotec\HoReCa\Settings"))
            {
                if (registryKey == null)
                    throw new InvalidOperationException("Unable to create or open registry key.");

                foreach (string key in settings.AllKeys)
                {
                    string registryKeyName = (keyPrefix ?? string.Empty) + key;
                    // Null values are stored as empty strings, which LoadSettingsFromRegistry then
                    // skips, so such entries disappear after a save and load.
                    registryKey.SetValue(registryKeyName, settings[key] ?? string.Empty);
                }
            }
        }
    }
}
