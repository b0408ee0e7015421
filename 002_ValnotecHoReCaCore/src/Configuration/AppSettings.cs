/*
 * Gives typed access to application settings. Each getter reads an in-memory overlay first and
 * falls back to the appSettings section loaded through ConfigBootstrapper.Current. Setters write
 * only to the overlay, and nothing reaches the configuration file until SaveAllSettings hands the
 * overlay to ConfigurationStore.SaveAppSettings. Required keys throw when missing or empty,
 * optional keys fall back to a default, and path settings expand the %AppPath% token to the
 * per-user application data folder.
 */
using System;
using System.Collections.Specialized;
using Valnotec.HoReCa.Core.Data;
using Valnotec.HoReCa.Core.Utility;

namespace Valnotec.HoReCa.Core.Configuration
{
    public static class AppSettings
    {
        /// <summary>
        /// Holds values set in this process. Keys absent here are read from the configuration file,
        /// and this collection's contents are exactly what SaveAllSettings persists.
        /// </summary>
        private static NameValueCollection _settings = new NameValueCollection();

        /// <summary>
        /// The collection is exposed for writing, so a caller can also set keys that have no
        /// setter, such as the internal store settings, through it.
        /// </summary>
        public static NameValueCollection Settings
        {
            get { return _settings; }
        }

        internal static string GetRequiredSetting(string key)
        {
            // A null overlay entry falls through to the file, but an empty string stored in the
            // overlay does not, so that key throws even when the file holds a value. The ?.
            // handles keys the file lacks.
            var value = _settings[key] ?? ConfigBootstrapper.Current.AppSettings.Settings[key]?.Value;
            if (string.IsNullOrEmpty(value))
            {
                throw new Exception("Chiave \"" + key + "\" mancante nella configurazione!");
            }

            return value;
        }

        internal static string GetOptionalSetting(string key, string @default = null)
        {
            var value = Settings[key] ?? ConfigBootstrapper.Current.AppSettings.Settings[key]?.Value;
            if (string.IsNullOrEmpty(value))
            {
                value = @default;
            }

            return value;
        }

        /// <summary>
        /// Only the text "true", in any letter case, gives true. A missing key, "1", "yes" or any
        /// other text gives false.
        /// </summary>
        private static bool GetOptionalBoolean(string key)
        {
            var value = GetOptionalSetting(key, "false");
            return string.Equals("true", value, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Case-sensitive replace of every %AppPath% with AppDataFolder, not ApplicationFolder:
        /// "%AppPath%\x.mdb" becomes that folder followed by "\x.mdb". A null setting stays null.
        /// </summary>
        private static string ReplaceAppVariables(string setting)
        {
            return setting?.Replace("%AppPath%", Program.AppDataFolder);
        }

        /// <summary>
        /// Required text settings: the getters throw when the key is missing or empty, and the
        /// setters reject null, empty or whitespace text through EnsureNotEmpty before storing it.
        /// </summary>
        public static string CodiceWHS
        {
            get { return GetRequiredSetting("CodiceWHS"); }
            set { _settings["CodiceWHS"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        public static string RagioneSocialeWHS
        {
            get { return GetRequiredSetting("RagioneSocialeWHS"); }
            set { _settings["RagioneSocialeWHS"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        public static string TipoWHS
        {
            get { return GetRequiredSetting("TipoWHS"); }
            set { _settings["TipoWHS"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        /// <summary>
        /// int.Parse uses the current culture, so non-numeric text throws FormatException. The
        /// setter stores the number's ToString text, which parses back.
        /// </summary>
        public static int MonthOffsetBegin
        {
            get { return int.Parse(GetRequiredSetting("MonthOffsetBegin")); }
            set { _settings["MonthOffsetBegin"] = value.ToString(); }
        }

        public static int MonthOffsetEnd
        {
            get { return int.Parse(GetRequiredSetting("MonthOffsetEnd")); }
            set { _settings["MonthOffsetEnd"] = value.ToString(); }
        }

        public static string DataSourceConnectorType
        {
            get { return GetRequiredSetting("DataSourceConnectorType"); }
            set { _settings["DataSourceConnectorType"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        /// <summary>
        /// Read-only here, so these values come from the file unless written straight into
        /// Settings.
        /// </summary>
        internal static string LocalStoreType
        {
            get { return GetRequiredSetting("LocalStoreType"); }
        }

        internal static string LocalStoreConnectionString
        {
            // The required check runs on the raw text before %AppPath% is expanded.
            get { return ReplaceAppVariables(GetRequiredSetting("LocalStoreConnectionString")); }
        }

        internal static string LocalStorePathString
        {
            get { return ReplaceAppVariables(GetRequiredSetting("LocalStorePathString")); }
        }

        internal static string LocalChecksConnectionString
        {
            get { return ReplaceAppVariables(GetRequiredSetting("LocalChecksConnectionString")); }
        }

        internal static string AzureConnectionString
        {
            get { return GetRequiredSetting("AzureConnectionString"); }
        }

        internal static string AzureBlobContainer
        {
            get { return GetRequiredSetting("AzureBlobContainer"); }
        }

        internal static bool TraceMode
        {
            get { return GetOptionalBoolean("TraceMode"); }
        }

        internal static bool UseAzCopy
        {
            get { return GetOptionalBoolean("UseAzCopy"); }
        }

        /// <summary>
        /// Optional path setting. The setter accepts any value, including null, and does no
        /// expansion; the getter expands %AppPath% on every read.
        /// </summary>
        public static string FileSentArchive
        {
            get { return ReplaceAppVariables(GetOptionalSetting("FileSentArchive")); }
            set { _settings["FileSentArchive"] = value; }
        }

        /// <summary>
        /// The Field* settings are optional, and SettingsBag reports these same values through its
        /// own properties.
        /// </summary>
        public static string FieldStoreFormat
        {
            get { return GetOptionalSetting("FieldStoreFormat"); }
            set { _settings["FieldStoreFormat"] = value; }
        }

        public static string FieldCategoriaProdotto
        {
            get { return GetOptionalSetting("FieldCategoriaProdotto"); }
            set { _settings["FieldCategoriaProdotto"] = value; }
        }

        public static string FieldDescrizioneCategoriaProdotto
        {
            get { return GetOptionalSetting("FieldDescrizioneCategoriaProdotto"); }
            set { _settings["FieldDescrizioneCategoriaProdotto"] = value; }
        }

        public static string FieldCodiceBrand
        {
            get { return GetOptionalSetting("FieldCodiceBrand"); }
            set { _settings["FieldCodiceBrand"] = value; }
        }

        public static string FieldDescrizioneBrand
        {
            get { return GetOptionalSetting("FieldDescrizioneBrand"); }
            set { _settings["FieldDescrizioneBrand"] = value; }
        }

        public static bool UseAzureSASToken
        {
            get { return GetOptionalBoolean("UseAzureSASToken"); }
        }

        public static string AzureSASConnectionString
        {
            get { return GetOptionalSetting("AzureSASConnectionString"); }
            set { _settings["AzureSASConnectionString"] = value; }
        }

        /// <summary>
        /// Required Azure identity and endpoint settings, guarded the same way as the other
        /// required text settings.
        /// </summary>
        public static string AzureClientId
        {
            get { return GetRequiredSetting("AzureClientId"); }
            set { _settings["AzureClientId"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        public static string AzureTenantId
        {
            get { return GetRequiredSetting("AzureTenantId"); }
            set { _settings["AzureTenantId"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        public static string AzureScope
        {
            get { return GetRequiredSetting("AzureScope"); }
            set { _settings["AzureScope"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        public static string BaseUrlBackEndMtls
        {
            get { return GetRequiredSetting("BaseUrlBackEndMtls"); }
            set { _settings["BaseUrlBackEndMtls"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        public static string BaseUrlBackEndJwt
        {
            get { return GetRequiredSetting("BaseUrlBackEndJwt"); }
            set { _settings["BaseUrlBackEndJwt"] = ArgumentUtility.EnsureNotEmpty(value); }
        }

        /// <summary>
        /// Blank text gives None. Otherwise a case-insensitive Enum.TryParse runs, which also
        /// accepts numeric text such as "2", including numbers outside the three defined members.
        /// Any other text throws ArgumentOutOfRangeException.
        /// </summary>
        private static ObfuscationMode ParseObfuscationMode(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return ObfuscationMode.None;
            }

            ObfuscationMode mode;
            if (Enum.TryParse(s, true, out mode))
            {
                return mode;
            }

            throw new ArgumentOutOfRangeException("ObfuscationMode");
        }

        /// <summary>
        /// Each of these mode properties reads an optional key, so a missing key means None. The
        /// setter stores the member name, e.g. "All", which the parser reads back.
        /// </summary>
        public static ObfuscationMode ObfuscationAnagraficaPV
        {
            get { return ParseObfuscationMode(GetOptionalSetting("ObfuscationAnagraficaPV")); }
            set { _settings["ObfuscationAnagraficaPV"] = value.ToString(); }
        }

        public static ObfuscationMode ObfuscationIndirizzoPV
        {
            get { return ParseObfuscationMode(GetOptionalSetting("ObfuscationIndirizzoPV")); }
            set { _settings["ObfuscationIndirizzoPV"] = value.ToString(); }
        }

        public static ObfuscationMode ObfuscationArticoloProduttore
        {
            get { return ParseObfuscationMode(GetOptionalSetting("ObfuscationArticoloProduttore")); }
            set { _settings["ObfuscationArticoloProduttore"] = value.ToString(); }
        }

        public static ObfuscationMode ObfuscationArticoloWHS
        {
            get { return ParseObfuscationMode(GetOptionalSetting("ObfuscationArticoloWHS")); }
            set { _settings["ObfuscationArticoloWHS"] = value.ToString(); }
        }

        public static ObfuscationMode ObfuscationCodiceEAN
        {
            get { return ParseObfuscationMode(GetOptionalSetting("ObfuscationCodiceEAN")); }
            set { _settings["ObfuscationCodiceEAN"] = value.ToString(); }
        }

        public static ObfuscationMode ObfuscationImportoVendita
        {
            get { return ParseObfuscationMode(GetOptionalSetting("ObfuscationImportoVendita")); }
            set { _settings["ObfuscationImportoVendita"] = value.ToString(); }
        }

        public static string ObfuscationString
        {
            // A missing or empty value gives "?".
            get { return GetOptionalSetting("ObfuscationString", "?"); }
        }

        public static bool EnrollmentEnabled
        {
            get { return GetOptionalBoolean("EnrollmentEnabled"); }
        }

        /// <summary>
        /// Reads the stored file values through ConfigurationStore and skips connector-prefixed
        /// keys. Values set only in the overlay are not included.
        /// </summary>
        public static NameValueCollection GetAllSettings()
        {
            var appSettings = ConfigurationStore.LoadAppSettings();
            return appSettings;
        }

        public static void SaveAllSettings()
        {
            // An empty overlay means nothing was set, so the configuration file is left untouched.
            if (_settings.Count == 0)
            {
                return;
            }

            // Only overlay keys are written; other keys in the file keep their stored values.
            ConfigurationStore.SaveAppSettings(_settings);
        }
    }
}
