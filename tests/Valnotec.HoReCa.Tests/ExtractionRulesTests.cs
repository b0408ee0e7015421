/*
 * Run the extraction in process through the shared CoreFixture. Each test sets AppSettings, writes
 * CSV rows, calls Start with a month range counted from now, and reads the text the fixture's
 * uploader caught and the checks recorded as key/value pairs. Start returns null on a clean run
 * and a message otherwise. The period checks 94_A and 94_B stop the run before any upload, while
 * field checks let the file go out and only report. The constructor resets the fixture, and tests
 * that run twice call Reset again in between. The Core collection stops xUnit from running these
 * tests in parallel with others that share the fixture.
 */
using System;
using System.IO;
using System.Linq;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.CsvStandard;
using Xunit;

namespace Valnotec.HoReCa.Tests
{
    /// <summary>
    /// The rules of an extraction run (Orchestrator.Start on the CsvStandard connector): masking,
    /// excluded articles, the period and field checks, and the layout of the text file.
    /// </summary>
    [Collection("Core")]
    public class ExtractionRulesTests
    {
        private readonly CoreFixture _core;

        public ExtractionRulesTests(CoreFixture core)
        {
            _core = core;
            _core.Reset();
        }

        private string[][] SentRows()
        {
            // Fails at once if nothing was uploaded; otherwise it drops the summary line and
            // splits each line on ';' with the quotes kept, which Field then strips.
            Assert.NotNull(_core.Uploader.Content);
            return _core.Uploader.Content.TrimEnd().Split('\n').Skip(1)
                .Select(line => line.TrimEnd('\r').Split(';')).ToArray();
        }

        private static string Field(string[] row, string name)
        {
            // Each row starts with the WHS code and name.
            return row[2 + Array.IndexOf(Csv.Fields, name)].Trim('"');
        }

        [Fact]
        public void FieldsAreMaskedByModeAndSaleType()
        {
            AppSettings.Settings["ObfuscationAnagraficaPV"] = "NotProducer";
            AppSettings.Settings["ObfuscationIndirizzoPV"] = "All";
            AppSettings.Settings["ObfuscationArticoloWHS"] = "NotProducer";
            AppSettings.Settings["ObfuscationCodiceEAN"] = "all";
            AppSettings.Settings["ObfuscationImportoVendita"] = "NotProducer";
            AppSettings.Settings["ObfuscationString"] = "X";
            _core.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1, 10), "F1"), Csv.Row("02", Csv.Date(-1, 20), "F2"));

            Assert.Null(_core.Start(-1, -1));

            var rows = SentRows();
            // On the type 01 row only the All fields are masked, and the amount 125,50 is written
            // with a decimal point.
            Assert.Equal(new[] { "Bar Roma", "@X", "Symerex", "ART1", "@X", "125.50" },
                new[] { "RagionesocialePdV", "Indirizzo", "Producer", "CodiceArticolo", "CodiceEAN", "ImportoVendita" }.Select(f => Field(rows[0], f)));
            // On the type 02 row the NotProducer fields are masked too, but the amount is left
            // empty rather than set to '@X'.
            Assert.Equal(new[] { "@X", "@X", "Symerex", "@X", "@X", "" },
                new[] { "RagionesocialePdV", "Indirizzo", "Producer", "CodiceArticolo", "CodiceEAN", "ImportoVendita" }.Select(f => Field(rows[1], f)));
        }

        [Fact]
        public void ExcludedArticlesAreRemovedBeforeTheChecks()
        {
            // ' ART9 ' still matches ART9, and O'NEIL shows that a code containing an apostrophe
            // is matched as well.
            File.WriteAllLines(_core.ExcludedArticlesFile, new[] { " ART9 ", "", "O'NEIL" });
            _core.WriteCsv("vendite.csv",
                Csv.Row("01", Csv.Date(-1), "F1"),
                Csv.Row("01", Csv.Date(-1), "F2", "CodiceArticolo=ART9", "CodicePdV="),
                Csv.Row("01", Csv.Date(-2), "F3", "CodiceArticolo=O'NEIL"));

            // Without O'NEIL's row the month before is empty: the period check stops the run.
            Assert.StartsWith("Il file non è stato spedito", _core.Start(-2, -1));
            Assert.Equal(new[] { "94_B" }, _core.Checks().Select(c => c.Key));

            _core.Reset();
            File.WriteAllLines(_core.ExcludedArticlesFile, new[] { " ART9 " });
            // A masked article code is excluded all the same.
            AppSettings.Settings["ObfuscationArticoloWHS"] = "All";
            _core.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"), Csv.Row("01", Csv.Date(-1), "F2", "CodiceArticolo=ART9", "CodicePdV="));
            Assert.Null(_core.Start(-1, -1));
            Assert.Equal(new[] { "F1" }, SentRows().Select(r => Field(r, "CodiceFattura")));
            Assert.Empty(_core.Checks());
        }

        [Fact]
        public void PeriodChecksStopTheRunBeforeAnyFileIsSent()
        {
            // 94_B: a month of the range without invoices.
            _core.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"));
            // Months -2 to -1 with only month -1 filled: the run stops with this message and
            // nothing reaches the uploader.
            Assert.Equal("Il file non è stato spedito. Verificare che ci sia congruenza fra il periodo (mesi) contenuti nel file e l'intervallo selezionato sullo schedulatore.",
                _core.Start(-2, -1));
            Assert.Null(_core.Uploader.Content);
            Assert.Equal("Periodi mancanti nel file: " + DateTime.Now.AddMonths(-2).ToString("yyyyMM"), _core.Checks().Single(c => c.Key == "94_B").Value);

            // 94_A: an invoice outside the range, from a connector that reads every date.
            _core.Reset();
            // The connector type comes from this assembly-qualified name, so the subclass below
            // replaces the standard reader.
            AppSettings.Settings["DataSourceConnectorType"] = typeof(EveryDateConnector).AssemblyQualifiedName;
            _core.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"), Csv.Row("01", Csv.Date(-5), "F5"));
            // F5, five months back, passes the unbounded reader and lies outside -1 to -1, which
            // raises 94_A and stops the run.
            Assert.StartsWith("Il file non è stato spedito", _core.Start(-1, -1));
            Assert.Null(_core.Uploader.Content);
            Assert.Contains("CodiceFattura: F5 Riga n°:1", _core.Checks().Single(c => c.Key == "94_A").Value);
        }

        [Fact]
        public void FieldChecksRecordEachBrokenRule()
        {
            _core.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"), Csv.Row("02", Csv.Date(-1), "F2", "CodiceArticolo=ART2"));
            Assert.Null(_core.Start(-1, -1));
            Assert.Empty(_core.Checks());

            _core.Reset();
            var date = Csv.Date(-1);
            // Besides F1, every row breaks one rule, and the invoice codes follow the expected
            // ids. PV65 appears with two CAPs, ART91 appears under both sale types, and rows that
            // blank a sales point field each use a CodicePdV of their own.
            _core.WriteCsv("vendite.csv",
                Csv.Row("01", date, "F1"),
                Csv.Row("03", date, "F14", "CodiceArticolo=ART14"),
                Csv.Row("01", date, "F16", "QuantitaVenditaTU=0"),
                Csv.Row("01", date, "F20", "CodicePdV="),
                Csv.Row("01", date, "F21", "Paese=", "CodicePdV=PV21"),
                Csv.Row("01", date, "F22", "Provincia=", "CodicePdV=PV22"),
                Csv.Row("01", date, "F50", "CategoriaProdotto="),
                Csv.Row("01", date, "F52", "CodiceArticolo="),
                Csv.Row("01", date, "F53", "DescrizioneArticolo="),
                Csv.Row("01", date, "F65a", "CodicePdV=PV65"),
                Csv.Row("01", date, "F65b", "CodicePdV=PV65", "CAP=00200"),
                Csv.Row("01", date, "F90", "StoreFormat="),
                Csv.Row("01", date, "F91a", "CodiceArticolo=ART91"),
                Csv.Row("02", date, "F91b", "CodiceArticolo=ART91"),
                Csv.Row("01", date, "F95", "CAP=", "CodicePdV=PV95"),
                Csv.Row("01", date, ""),
                // Outside Italy neither Provincia nor CAP is required.
                Csv.Row("01", date, "F99", "Paese=DE", "Provincia=", "CAP=", "CodicePdV=PV99"));

            // Field checks do not stop the run: the file is uploaded and this message points to
            // the error summary.
            Assert.Equal("Il file è stato spedito ma risultano alcune modifiche da apportare. Vedere le informazioni del riepilogo errori.",
                _core.Start(-1, -1));
            Assert.NotNull(_core.Uploader.Content);
            var checks = _core.Checks();
            // Distinct keeps one of each id however many rows raise it, and since every id has two
            // digits the string order matches the numeric one.
            Assert.Equal(new[] { "14", "16", "20", "21", "22", "50", "52", "53", "65", "90", "91", "95", "96" },
                checks.Select(c => c.Key).Distinct().OrderBy(k => k));
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, string>("20", "Fattura n° F20 ,Riga fattura n° 1"), checks);
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, string>("91", "CodiceArticolo con doppio Tipo Vendita: ART91"), checks);
            // Check 22 lists only PV22, so F99's blank Provincia raised nothing.
            Assert.Equal(new[] { "PV22" }, checks.Where(c => c.Key == "22").Select(c => c.Value.Replace("CodicePDV: ", "")));
        }

        [Fact]
        public void TextFileHasTheSummaryLineThenOneLinePerRowByDate()
        {
            // The type 02 row is written first but dated later; its description holds a quoted ';'
            // and its quantity a decimal comma.
            _core.WriteCsv("vendite.csv",
                Csv.Row("02", Csv.Date(-1, 3), "F2", "CodiceArticolo=ART2", "DescrizioneArticolo=\"Tè; verde\"", "QuantitaVenditaTU=2,5"),
                Csv.Row("01", Csv.Date(-2, 28), "F1"));

            Assert.Null(_core.Start(-2, -1));

            var lines = _core.Uploader.Content.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, lines.Length);
            var begin = DateTime.Now.AddMonths(-2);
            // Begin is the first day of month -2 and end is the last day of month -1, where
            // DaysInMonth gives 28 to 31; the summary writes both after the three counts.
            begin = new DateTime(begin.Year, begin.Month, 1);
            var end = DateTime.Now.AddMonths(-1);
            end = new DateTime(end.Year, end.Month, DateTime.DaysInMonth(end.Year, end.Month));
            Assert.Matches("^" + DateTime.Now.ToString("yyyyMMdd") + ";\"" + begin.ToString("yyyyMM") + "\";\"" + end.ToString("yyyyMM") +
                "\";\"WHS_W123_1_\\d{14}\\.txt\";2\\.00;1\\.00;1\\.00;" + begin.ToString("yyyyMMdd") + ";" + end.ToString("yyyyMMdd") +
                ";\"W123\";\"Grossista Test\";\"HORECA\"$", lines[0]);
            // F1 is dated two months back and written second, yet it comes first: rows go by date,
            // and the date is written as yyyyMMdd without quotes.
            Assert.StartsWith("\"W123\";\"Grossista Test\";\"01\";\"F1\";\"1\";" + DateTime.Now.AddMonths(-2).ToString("yyyyMM") + "28;\"PV01\";", lines[1]);
            // The quoted ';' stays inside one field, and 2,5 and 125,50 come out as 2.50 and
            // 125.50.
            Assert.EndsWith(";\"Tè; verde\";\"8001234567890\";\"CAF\";\"Caffè\";\"BR1\";\"Brand Uno\";2.50;125.50", lines[2]);
        }

        /// <summary>The CsvStandard connector reading every date, its bounds omitted.</summary>
        public class EveryDateConnector : CsvStandardConnector
        {
            /// <summary>
            /// Both bounds are ignored and the base is called with none, so rows outside the range
            /// reach the period check.
            /// </summary>
            public override System.Data.Common.DbDataReader ExecuteReader(DateTime? dateMin = null, DateTime? dateMax = null)
            {
                return base.ExecuteReader();
            }
        }
    }
}
