/*
 * Abstract base for data connectors. Subclasses initialize from a SettingsBag, return a
 * DbDataReader that can be bounded by an optional date range, and close. The settings control and
 * field-title collections default to null for subclasses to override.
 */
using System;
using System.Data.Common;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Utility;
using Valnotec.HoReCa.Core.UI;

namespace Valnotec.HoReCa.Core
{
    [System.ComponentModel.Description("Data source connector base")]
    public abstract class DataSourceConnector : IDataSourceConnector, IDisposable
    {
        public abstract void Initialize(SettingsBag settings);
        public abstract DbDataReader ExecuteReader(DateTime? dateMin = null, DateTime? dateMax = null);
        public abstract void Close();

        /// <summary>Control to be shown to the user to customize the settings needed by this connector</summary>
        public virtual IConnectorSettingsControl ConnectorSettingsControl => null;

        /// <summary>
        /// Each Fields property returns null unless overridden, so callers must handle null.
        /// </summary>
        public virtual FieldTitleCollection FieldsStoreFormat
        {
            get { return null; }
        }

        public virtual FieldTitleCollection FieldsCategoriaProdotto
        {
            get { return null; }
        }

        public virtual FieldTitleCollection FieldsDescrizioneCategoriaProdotto
        {
            get { return null; }
        }

        public virtual FieldTitleCollection FieldsCodiceBrand
        {
            get { return null; }
        }

        public virtual FieldTitleCollection FieldsDescrizioneBrand
        {
            get { return null; }
        }

        /// <summary>
        /// Dispose only calls Close, so a using block around any connector runs the subclass's
        /// Close.
        /// </summary>
        public virtual void Dispose()
        {
            Close();
        }
    }
}
