/*
 * Creates a connector by reflection from a type name through TypeUtility, then initializes it with
 * the given settings or with those loaded from ConfigurationStore. The parameterless overload
 * takes the type name from AppSettings.DataSourceConnectorType.
 */
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.UI;
using Valnotec.HoReCa.Core.Utility;

namespace Valnotec.HoReCa.Core
{
    public static class DataSourceConnectorFactory
    {
        internal static IDataSourceConnector CreateDataSourceConnector()
        {
            return DataSourceConnectorFactory
                .CreateDataSourceConnector(AppSettings.DataSourceConnectorType);
        }

        public static IDataSourceConnector CreateDataSourceConnector(string fullName,
            SettingsBag settingsBag = null)
        {
            // The cast throws InvalidCastException if the created object does not implement
            // IDataSourceConnector.
            var connector = (IDataSourceConnector) TypeUtility.CreateInstance(fullName);

            // Load configured settings or default ones
            if (settingsBag == null)
                settingsBag = ConfigurationStore.LoadConnectorSettings();

            connector.Initialize(settingsBag);
            return connector;
        }
    }
}
