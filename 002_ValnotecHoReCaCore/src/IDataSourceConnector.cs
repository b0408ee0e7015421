/*
 * Contract for a pluggable data source. It is initialized with connector settings, lists field
 * choices for each configurable field, supplies a settings control, and returns a reader of source
 * data, optionally bounded by dates.
 */
using System;
using System.Data.Common;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.UI;

namespace Valnotec.HoReCa.Core
{
    public interface IDataSourceConnector : IDisposable
    {
        void Initialize(SettingsBag settings);

        FieldTitleCollection FieldsStoreFormat { get; }

        FieldTitleCollection FieldsCategoriaProdotto { get; }

        FieldTitleCollection FieldsDescrizioneCategoriaProdotto { get; }

        FieldTitleCollection FieldsCodiceBrand { get; }

        FieldTitleCollection FieldsDescrizioneBrand { get; }

        IConnectorSettingsControl ConnectorSettingsControl { get; }

        DbDataReader ExecuteReader(DateTime? dateMin = null, DateTime? dateMax = null);

        void Close();
    }
}
