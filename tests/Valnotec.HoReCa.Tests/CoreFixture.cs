using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valnotec.HoReCa.Tests
{
    /// <summary>
    /// The project's code run in the test host, as the programs start it: its home and data
    /// folder come from test.runsettings and start empty.
    /// </summary>
    public sealed class CoreFixture
    {
        internal readonly string DataFolder = Path.Combine(Path.GetTempPath(), "horeca-core-" + Guid.NewGuid().ToString("N"));
        internal string AppData => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Symerex");
        internal string ExcludedArticlesFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuration", "ArticoliEsclusi.txt");
        internal readonly CapturingUploader Uploader = new CapturingUploader();

        public CoreFixture()
        {
            var home = Environment.GetEnvironmentVariable("HOME");
            if (home != null && home.StartsWith(Path.GetTempPath()) && Directory.Exists(home))
                Directory.Delete(home, true);
            ConfigBootstrapper.Initialize();
            // The connector copies Schema.ini from the host program's folder, which is the test
            // host's here.
            Directory.CreateDirectory(Path.Combine(AppData, "Temp"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.ini"), Path.Combine(AppData, "Temp", "Schema.ini"), true);
        }

        /// <summary>
        /// Fresh settings, an empty CSV folder and checks database, and no excluded articles.
        /// </summary>
        internal void Reset()
        {
            AppSettings.Settings.Clear();
            AppSettings.Settings["CodiceWHS"] = "W123";
            AppSettings.Settings["RagioneSocialeWHS"] = "Grossista Test";
            AppSettings.Settings["TipoWHS"] = "HORECA";
            AppSettings.Settings["FileSentArchive"] = string.Empty;
            AppSettings.Settings["DataSourceConnectorType"] = "Valnotec.HoReCa.CsvStandard.CsvStandardConnector, Valnotec.HoReCa.CsvStandard";
            ConfigBootstrapper.Current.AppSettings.Settings["Connector:FolderPath"].Value = DataFolder;
            ConfigBootstrapper.Current.AppSettings.Settings["Connector:FileName"].Value = "*.csv";
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            Directory.CreateDirectory(DataFolder);
            File.Delete(ExcludedArticlesFile);
            File.Delete(Path.Combine(AppData, "LocalStore", "LocalChecks.mdb"));
            ConfigBootstrapper.Initialize();
            Uploader.Content = null;
        }

        internal void WriteCsv(string fileName, params string[] rows)
        {
            File.WriteAllLines(Path.Combine(DataFolder, fileName), new[] { Csv.Header }.Concat(rows));
        }

        internal string Start(int monthOffsetBegin, int monthOffsetEnd, bool importOnly = false)
        {
            return Orchestrator.Start(monthOffsetBegin, monthOffsetEnd, "TEST", importOnly, Uploader);
        }

        /// <summary>The rows of ErrorCheck, as IdCheck and CheckDetails.</summary>
        internal List<KeyValuePair<string, string>> Checks()
        {
            var checks = new List<KeyValuePair<string, string>>();
            using (var reader = Orchestrator.GetSummaryChecksReader())
            {
                while (reader.Read())
                    checks.Add(new KeyValuePair<string, string>(reader.GetString(0), reader.GetString(3)));
            }
            return checks;
        }

        /// <summary>Keeps the text of the file it is handed instead of sending it.</summary>
        internal sealed class CapturingUploader : IFileUploader
        {
            internal string Content;

            public bool Upload(string filePath, string callerVersion)
            {
                Content = File.ReadAllText(filePath);
                return false;
            }
        }
    }

    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<CoreFixture>
    {
    }
}
