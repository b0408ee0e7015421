/*
 * Run the console program through ProgramRun and check what it leaves behind: the data folder, the
 * work and archive folders, a blob container in Azurite and the SQLite files under AppData.
 * NewContainer must be called before Run, because it points the AzureBlobContainer setting at an
 * empty container of the test's own. Query reads the first column of a SQL result as strings. A
 * bad command line must print the usage and leave the CSV in place. A good run must merge every
 * CSV, mask the fields, upload and archive one text file, rename its inputs and record its checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Azure.Storage.Blobs;
using Mono.Data.Sqlite;
using Xunit;

namespace Valnotec.HoReCa.Tests
{
    /// <summary>
    /// The console program started as the scheduler starts it, uploading to Azurite.
    /// </summary>
    public class ConsoleProgramTests
    {
        private const string Program = "Valnotec.HoReCa.Console.exe";

        internal static BlobContainerClient NewContainer(ProgramRun run)
        {
            // 't' plus a GUID without hyphens gives a new 33-character name of lowercase letters
            // and digits, which fits the container naming rules and keeps each test's blobs apart.
            var container = new BlobContainerClient(ProgramRun.AzuriteConnectionString, "t" + Guid.NewGuid().ToString("N"));
            container.Create();
            run.Set("AzureBlobContainer", container.Name);
            return container;
        }

        internal static List<string> Query(string database, string sql)
        {
            var values = new List<string>();
            using (var connection = new SqliteConnection("Data Source=" + database))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            values.Add(Convert.ToString(reader.GetValue(0)));
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// '/b -3' has no /e pair, and '/b x /e -1' has a begin that is not a number; both must be
        /// rejected.
        /// </summary>
        [Theory]
        [InlineData("/b -3")]
        [InlineData("/b x /e -1")]
        public void BadCommandLinePrintsTheUsageAndProcessesNothing(string arguments)
        {
            using (var run = new ProgramRun())
            {
                // A valid CSV is written so that the last assert can show it was neither read nor
                // renamed.
                run.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"));

                var output = run.Run(Program, arguments);

                Assert.Matches(@"Versione: CLI_\d+\.\d+\.\d+\.\d+\s+Error: .*Parametri riga di comando non validi!", output);
                Assert.Contains("Esempio: Valnotec.HoReCa.Console /b -3 /e -1", output);
                Assert.DoesNotContain("started", output);
                Assert.True(File.Exists(Path.Combine(run.DataFolder, "vendite.csv")));
            }
        }

        [Fact]
        public void ExplicitRangeIsMergedMaskedUploadedArchivedAndChecked()
        {
            using (var run = new ProgramRun())
            {
                var container = NewContainer(run);
                // NotProducer masks the sales point's identity only on type 02 rows, so lines[2]
                // is masked below while lines[1] keeps its name.
                run.Set("ObfuscationAnagraficaPV", "NotProducer");
                // ART9 is excluded, so F4 drops out before both the file and the checks.
                File.WriteAllText(Path.Combine(run.AppFolder, "Configuration", "ArticoliEsclusi.txt"), "ART9");
                run.WriteCsv("vendite1.csv",
                    Csv.Row("01", Csv.Date(-3), "F1"),
                    Csv.Row("02", Csv.Date(-2), "F2", "CodiceArticolo=ART2", "RagionesocialePdV=Pizzeria"));
                run.WriteCsv("vendite2.csv",
                    Csv.Row("01", Csv.Date(-1), "F3", "CodicePdV="),
                    Csv.Row("01", Csv.Date(-1), "F4", "CodiceArticolo=ART9"),
                    Csv.Row("01", Csv.Date(-6), "F5"));

                // Months -3 to -1: F5, six months back, falls outside the range and is dropped,
                // leaving F1, F2 and F3.
                var output = run.Run(Program, "/b", "-3", "/e", "-1");

                Assert.Contains("Valnotec.HoReCa.Console closed", output);
                Assert.Empty(Directory.GetFiles(run.DataFolder, "*.csv"));
                Assert.Equal(2, Directory.GetFiles(run.DataFolder, "vendite?.csv.*.bak").Length);
                Assert.Empty(Directory.GetFiles(run.WorkFolder));
                var archived = Directory.GetFiles(run.ArchiveFolder).Single();
                var name = Path.GetFileName(archived);
                Assert.Matches(@"^WHS_W123_1_\d{14}\.txt$", name);

                var lines = File.ReadAllLines(archived);
                Assert.Equal(4, lines.Length);
                // The summary line gives today, the begin and end months, the file's own name,
                // then 3.00;2.00;1.00, which matches three rows: two of type 01 and one of type
                // 02.
                Assert.StartsWith(DateTime.Now.ToString("yyyyMMdd") + ";\"" + DateTime.Now.AddMonths(-3).ToString("yyyyMM") + "\";\"" +
                    DateTime.Now.AddMonths(-1).ToString("yyyyMM") + "\";\"" + name + "\";3.00;2.00;1.00;", lines[0]);
                Assert.StartsWith("\"W123\";\"Grossista Test\";\"02\";\"F2\";\"1\";", lines[2]);
                // On the type 02 row, the three fields after the sales point code are masked and
                // Indirizzo stays plain.
                Assert.Contains(";\"@?\";\"@?\";\"@?\";\"Via Roma\";", lines[2]);
                Assert.Contains(";\"Bar Roma\";", lines[1]);

                Assert.Equal(new[] { name }, container.GetBlobs().Select(b => b.Name));
                Assert.Equal(File.ReadAllText(archived), container.GetBlobClient(name).DownloadContent().Value.Content.ToString());

                // F3's empty CodicePdV raises check 20, and that is the only check.
                Assert.Equal(new[] { "20 Fattura n° F3 ,Riga fattura n° 1" },
                    Query(Path.Combine(run.AppData, "LocalStore", "LocalChecks.mdb"), "select IdCheck || ' ' || CheckDetails from ErrorCheck"));
            }
        }

        [Fact]
        public void DefaultRangeComesFromTheSettingsAndAllWidensIt()
        {
            using (var run = new ProgramRun())
            {
                var container = NewContainer(run);
                run.Set("MonthOffsetBegin", "-2");
                run.Set("MonthOffsetEnd", "-1");
                run.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-2), "F1"), Csv.Row("01", Csv.Date(-1), "F2"), Csv.Row("01", Csv.Date(-30), "F3"));

                run.Run(Program);

                var name = container.GetBlobs().Single().Name;
                var summary = File.ReadAllLines(Path.Combine(run.ArchiveFolder, name))[0];
                Assert.Contains(";\"" + DateTime.Now.AddMonths(-2).ToString("yyyyMM") + "\";\"" + DateTime.Now.AddMonths(-1).ToString("yyyyMM") + "\";", summary);
                // Two rows, both of type 01; F3, 30 months back, is outside the range taken from
                // the settings.
                Assert.Contains(";2.00;2.00;0.00;", summary);

                // ALL reads every invoice since 1900: each month without one is missing (94_B).
                run.Set("DebugMonthOffsetMode", "ALL");
                run.WriteCsv("vendite2.csv", Csv.Row("01", Csv.Date(-2), "F1"), Csv.Row("01", Csv.Date(-30), "F3"));
                run.Run(Program);

                // LocalCopy holds only this run's F1 and F3; F2 from the first run is no longer
                // there.
                Assert.Equal(new[] { "F1", "F3" },
                    Query(Path.Combine(run.AppData, "LocalStore", "LocalStore.mdb"), "select CodiceFattura from LocalCopy order by CodiceFattura"));
                var missing = Query(Path.Combine(run.AppData, "LocalStore", "LocalChecks.mdb"), "select CheckDetails from ErrorCheck where IdCheck = '94_B'");
                // Month -1 has no invoice this time and is reported, like 190001 at the start of
                // the range; month -2 holds F1 and is not reported.
                Assert.Contains("Periodi mancanti nel file: 190001", missing);
                Assert.Contains("Periodi mancanti nel file: " + DateTime.Now.AddMonths(-1).ToString("yyyyMM"), missing);
                Assert.DoesNotContain("Periodi mancanti nel file: " + DateTime.Now.AddMonths(-2).ToString("yyyyMM"), missing);
                // 94_B stops the second run before the upload, so the first run's blob is still
                // the only one.
                Assert.Single(container.GetBlobs());
            }
        }
    }
}
