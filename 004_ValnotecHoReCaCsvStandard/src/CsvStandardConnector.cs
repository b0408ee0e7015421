/*
 * Reads rows from CSV files for the HoReCa data source. Initialize stores the host's SettingsBag
 * and loads the optional field-title config that the Fields properties expose, and it must run
 * before ExecuteReader. ExecuteReader joins every matching CSV into one work file under the
 * app-data Temp folder and renames each source to a timestamped .bak. It then queries the work
 * file through the Jet OLE DB text driver, filtered on DataFattura.
 */
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.UI;
using System;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;

namespace Valnotec.HoReCa.CsvStandard
{
    [System.ComponentModel.Description("Connettore per CsvStandard")]
    public class CsvStandardConnector : DataSourceConnector
    {
        private SettingsBag _settings;
        private CustomSettings _customSettings;

        #region Proprietà locali

        /// <summary>
        /// Each of these Fields properties returns null when no config file was loaded, when its
        /// element is absent, or when the element has no entries.
        /// </summary>
        public override FieldTitleCollection FieldsStoreFormat =>
            _customSettings?.FieldsStoreFormat?.ToFieldTitleCollection();

        public override FieldTitleCollection FieldsCategoriaProdotto =>
            _customSettings?.FieldsCategoriaProdotto?.ToFieldTitleCollection();

        public override FieldTitleCollection FieldsDescrizioneCategoriaProdotto =>
            _customSettings?.FieldsDescrizioneCategoriaProdotto?.ToFieldTitleCollection();

        public override FieldTitleCollection FieldsCodiceBrand =>
            _customSettings?.FieldsCodiceBrand?.ToFieldTitleCollection();

        public override FieldTitleCollection FieldsDescrizioneBrand =>
            _customSettings?.FieldsDescrizioneBrand?.ToFieldTitleCollection();

        public override IConnectorSettingsControl ConnectorSettingsControl
        {
            get
            {
                // A new control is built on every read, so each read yields a separate instance
                // with its own Dirty state.
                return new CsvStandardSettingsControl();
            }
        }

        #endregion
        #region DataSourceConnector Members

        public override void Initialize(SettingsBag settings)
        {
            _settings = settings;
            // Null when the config file does not exist, which the Fields properties above tolerate
            // through their null-conditional calls.
            _customSettings = CustomSettings.LoadFromFile();
        }

        /// <summary>
        /// Nothing is held between calls: each connection belongs to the reader that ExecuteReader
        /// returns.
        /// </summary>
        public override void Close()
        {
        }

        public override void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Merges every file matching the configured pattern in the configured folder into one work
        /// file and renames each source to a .bak. It then returns the work-file rows with
        /// DataFattura between dateMin and dateMax, both ends included; an omitted bound leaves that
        /// side open. Returns null when no file matches. Disposing the returned reader also closes
        /// its connection.
        /// </summary>
        public override DbDataReader ExecuteReader(DateTime? dateMin = default, DateTime? dateMax = default)
        {
            DbConnection oleDbConnection = null;

            // FileName is used as a search pattern, so wildcards can select several files, read in
            // the order Directory.GetFiles returns them.
            string[] files = Directory.GetFiles(_settings[SettingKeys.FolderPath],
                                                _settings[SettingKeys.FileName]);

            if (files.Length == 0)
                return null;

            try
            {
                var cartellaDati = Path.Combine(Program.AppDataFolder, "Temp");
                Directory.CreateDirectory(cartellaDati);

                var fileSchemaIni = "Schema.ini";

                // The Jet text driver reads Schema.ini from the data-source folder to learn column
                // names and types. The copy beside the executable is placed there only when none
                // exists, so an existing one is never refreshed.
                if (!File.Exists(Path.Combine(cartellaDati, fileSchemaIni)))
                {
                    File.Copy(
                        Path.Combine(Application.StartupPath, fileSchemaIni),
                        Path.Combine(cartellaDati, fileSchemaIni));
                }

                oleDbConnection = new OleDbConnection();
                oleDbConnection.ConnectionString = "Provider = Microsoft.Jet.OLEDB.4.0; Data Source = "
                                                + cartellaDati + "; Extended Properties = \"text;\"";

                var cmd = oleDbConnection.CreateCommand();

                // Records whether a header line has been written yet, so the work file gets
                // exactly one header at its top.
                var firstFile = false;
                string daTrasferire = "";

                string workFile = Path.Combine(cartellaDati, "workfile.csv");
                if (File.Exists(workFile))
                    File.Delete(workFile);

                using (StreamWriter writer = new StreamWriter(workFile))
                {
                    foreach (var file in files)
                    {
                        System.IO.StreamReader sr = new System.IO.StreamReader(file);

                        int line = 0;
                        while ((daTrasferire = sr.ReadLine()) != null)
                        {
                            // The first line of each source is taken as its header and copied only
                            // until one header is written. If the first file is empty, none is
                            // written, so the next file's header is used instead.
                            if ((line == 0) && (!firstFile))
                            {
                                writer.WriteLine(daTrasferire);
                                firstFile = true;
                            }
                            else if (line > 0)
                            {
                                writer.WriteLine(daTrasferire);
                            }

                            line++;
                        }
                        // The reader is closed before File.Move so the file is no longer held open
                        // when it is renamed. By the time the query runs, every source has already
                        // been renamed.
                        sr.Close();

                        //backup del file processato
                        File.Move(file, file + "." + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".bak");
                    }
                }

                // The table name is the work file's name, resolved inside the data-source folder
                // given in the connection string.
                cmd.CommandText = "select * from " + Path.GetFileName(workFile) + " where DataFattura >= ? "
                                                + "AND DataFattura <= ?;";
                // OLE DB parameters bind by position, not by name, so the minimum must be added
                // first to match the first ? marker. An omitted bound becomes DateTime.MinValue or
                // DateTime.MaxValue.
                cmd.Parameters.Add(new OleDbParameter("@dateMin", OleDbType.Date) { Value = dateMin ?? DateTime.MinValue });
                cmd.Parameters.Add(new OleDbParameter("@dateMax", OleDbType.Date) { Value = dateMax ?? DateTime.MaxValue });

                oleDbConnection.Open();

                // On success the connection is left open for the reader. The catch below only
                // handles failures up to and including the reader's creation.
                return cmd.ExecuteReader(System.Data.CommandBehavior.SingleResult | System.Data.CommandBehavior.CloseConnection);
            }
            catch
            {
                // Null when the failure happens before the connection is created, for example
                // while creating the Temp folder or copying Schema.ini.
                if (oleDbConnection != null)
                    oleDbConnection.Close();
                throw;
            }
        }

        #endregion
    }
}
