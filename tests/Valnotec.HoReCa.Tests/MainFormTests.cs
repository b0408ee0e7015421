/*
 * Drive the Windows Forms main window inside the test process. Controls are looked up by name
 * anywhere in the form and buttons are pressed with PerformClick. A DialogAnswerer exposes the
 * last message text as Last and replies with the answer set in Answer. The tests start the
 * program's Main through reflection, save settings and read them back in a fresh AppDomain, and
 * start runs from the window with the fixture's uploader swapped in and restored afterwards. They
 * also compare the summary and error grids and their Excel exports, read back with NPOI.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Win;
using Xunit;

namespace Valnotec.HoReCa.Tests
{
    /// <summary>
    /// The window program: its start, settings, run, summary, checks and exports.
    /// </summary>
    [Collection("Core")]
    public class MainFormTests
    {
        private readonly CoreFixture _core;

        public MainFormTests(CoreFixture core)
        {
            _core = core;
            _core.Reset();
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches the whole control tree; Single throws when no control, or more than one,
            // has the name.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Click(Form form, string name)
        {
            // PerformClick does nothing unless the button can be selected, which needs a visible
            // form, so each test shows the form first.
            Find<Button>(form, name).PerformClick();
        }

        internal static void StartWindowProgram()
        {
            // Program is not public, so it is found by name; Invoke(null, null) needs Main to be a
            // non-public static method with no parameters, and any exception from it arrives
            // wrapped in a TargetInvocationException.
            typeof(MainForm).Assembly.GetType("Valnotec.HoReCa.Win.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void ProgramStartsAndShowsMainForm()
        {
            using (var dialogs = new DialogAnswerer { CloseMainForm = true })
            {
                StartWindowProgram();

                Assert.Equal(new[] { "Impostazioni", "Elaborazione", "Riepilogo", "Errori", "Connettore per CsvStandard" }, dialogs.MainFormShown);
            }
        }

        [Fact]
        public void SettingsAreCheckedSavedAndFoundAgainAtTheNextStart()
        {
            using (var dialogs = new DialogAnswerer())
            using (var form = new MainForm())
            {
                form.Show();
                // An empty folder fails the connector's own check, with its own message.
                Find<TextBox>(form, "txtCartella").Text = string.Empty;
                Click(form, "btnSalva");
                Assert.Equal("Inserire tutti i parametri per il connettore Csv Standard!", dialogs.Last);

                Find<TextBox>(form, "txtCartella").Text = _core.DataFolder;
                // A single space counts as empty for the required WHS code.
                Find<TextBox>(form, "txtCodiceWHS").Text = " ";
                Click(form, "btnSalva");
                Assert.Equal("Il campo \"Codice WHS\" è obbligatorio.", dialogs.Last);

                foreach (var field in new[] { "CodiceWHS", "RagioneSocialeWHS", "TipoWHS", "AzureClientId", "AzureTenantId", "AzureScope", "BaseUrlBackEndMtls", "BaseUrlBackEndJwt" })
                    Find<TextBox>(form, "txt" + field).Text = "Finestra " + field;
                Find<TextBox>(form, "txtFileSentArchive").Text = "/tmp/archivio";
                Find<NumericUpDown>(form, "numMonthOffsetBegin").Value = -5;
                Find<ComboBox>(form, "cmbObfuscationAnagraficaPV").SelectedValue = ObfuscationMode.NotProducer;
                Find<ComboBox>(form, "cmbFieldStoreFormat").SelectedValue = "StoreFormat";
                Click(form, "btnSalva");
                Assert.Equal("Impostazioni salvate.", dialogs.Last);
                // Saving also makes the saved MonthOffsetBegin the value of numBegin on the run
                // tab.
                Assert.Equal(-5, Find<NumericUpDown>(form, "numBegin").Value);

                // Unsaved edits: closing asks first.
                Find<TextBox>(form, "txtTipoWHS").Text = "Non salvato";
                // Cancel on the question keeps the form open with the unsaved edit; OK then lets
                // it close.
                dialogs.Answer = DialogResult.Cancel;
                form.Close();
                Assert.Equal("Le impostazioni modificate non sono state salvate.\nChiudere comunque?", dialogs.Last);
                Assert.True(form.Visible);
                dialogs.Answer = DialogResult.OK;
                form.Close();
                Assert.False(form.Visible);
            }

            // A new AppDomain with the same setup starts with fresh static state, so the settings
            // are loaded from what was saved, as at a real restart.
            var nextStart = AppDomain.CreateDomain("next start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // SavedSettings derives from MarshalByRefObject, so Read runs inside the new
                // domain and only the string array comes back.
                var settings = (SavedSettings)nextStart.CreateInstanceAndUnwrap(typeof(SavedSettings).Assembly.FullName, typeof(SavedSettings).FullName);
                Assert.Equal(
                    new[] { "Finestra CodiceWHS", "Finestra TipoWHS", "Finestra BaseUrlBackEndJwt", "/tmp/archivio", "-5", "NotProducer", "StoreFormat", _core.DataFolder },
                    settings.Read("CodiceWHS", "TipoWHS", "BaseUrlBackEndJwt", "FileSentArchive", "MonthOffsetBegin", "ObfuscationAnagraficaPV", "FieldStoreFormat", "Connector:FolderPath"));
            }
            finally
            {
                // Unloading in finally releases the domain even when an assert fails.
                AppDomain.Unload(nextStart);
            }
        }

        /// <summary>The settings as a new start of the program loads them.</summary>
        public sealed class SavedSettings : MarshalByRefObject
        {
            public string[] Read(params string[] keys)
            {
                ConfigBootstrapper.Initialize();
                var settings = AppSettings.GetAllSettings();
                var connector = ConfigurationStore.LoadConnectorSettings();
                // A key starting with 'Connector:' is looked up in the connector settings without
                // those 10 characters, so 'Connector:FolderPath' reads FolderPath, which the
                // window saved from txtCartella.
                return keys.Select(key => key.StartsWith("Connector:") ? connector[key.Substring(10)] : settings[key]).ToArray();
            }
        }

        [Fact]
        public void RunFromTheWindowFullOrImportOnlyTellsItsResult()
        {
            // Runs from the window upload through the fixture's uploader; finally puts a default
            // one back so later tests do not inherit it.
            Orchestrator.SetFileUploader(_core.Uploader);
            try
            {
                using (var dialogs = new DialogAnswerer())
                using (var form = new MainForm())
                {
                    form.Show();
                    // Index 1 is the Elaborazione tab.
                    Find<TabControl>(form, "tabMain").SelectedIndex = 1;
                    Find<NumericUpDown>(form, "numBegin").Value = -1;
                    Find<NumericUpDown>(form, "numEnd").Value = -1;

                    _core.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"), Csv.Row("02", Csv.Date(-1), "F2", "CodiceArticolo=ART2"));
                    Click(form, "btnAvvia");
                    Assert.Equal("Elaborazione completata.", dialogs.Last);
                    Assert.Equal(3, _core.Uploader.Content.Split('\n').Count(line => line.Length > 0));
                    Assert.Equal(2, Find<DataGridView>(form, "gridRiepilogo").Rows.Count);

                    // Cleared so the next assert can show that an import-only run uploads nothing.
                    _core.Uploader.Content = null;
                    _core.WriteCsv("vendite2.csv", Csv.Row("01", Csv.Date(-1), "F3", "CodiceArticolo=ART3"));
                    Find<CheckBox>(form, "chkImportOnly").Checked = true;
                    Click(form, "btnAvvia");
                    Assert.Equal("Elaborazione completata.", dialogs.Last);
                    Assert.Null(_core.Uploader.Content);
                    // ART3 heads the summary because only the new file was read.
                    Assert.Equal("ART3", Find<DataGridView>(form, "gridRiepilogo").Rows[0].Cells["CodiceArticolo"].Value);

                    _core.WriteCsv("vendite3.csv", Csv.Row("01", Csv.Date(-1), "F4"));
                    // Months -2 to -1 with data only in month -1: 94_B stops the run and appears
                    // in the error grid.
                    Find<NumericUpDown>(form, "numBegin").Value = -2;
                    Click(form, "btnAvvia");
                    Assert.StartsWith("Il file non è stato spedito. Verificare che ci sia congruenza", dialogs.Last);
                    Assert.Contains("94_B", Find<DataGridView>(form, "gridErrori").Rows.Cast<DataGridViewRow>().Select(row => row.Cells["IdCheck"].Value));
                }
            }
            finally
            {
                Orchestrator.SetFileUploader(new DefaultFileUploader());
            }
        }

        [Fact]
        public void SummaryAndChecksAreShownAndExportedToExcel()
        {
            // ART1 has F1 and F2 with quantities 10 and 5; ART2 has F3, whose empty CodicePdV
            // raises check 20.
            _core.WriteCsv("vendite.csv",
                Csv.Row("01", Csv.Date(-1, 10), "F1"), Csv.Row("01", Csv.Date(-1, 11), "F2", "QuantitaVenditaTU=5"),
                Csv.Row("02", Csv.Date(-1, 12), "F3", "CodiceArticolo=ART2", "CodicePdV="));
            // The run happens before the form opens, so the grids show the stored results when the
            // form is shown.
            _core.Start(-1, -1);

            using (new DialogAnswerer())
            using (var form = new MainForm())
            {
                form.Show();
                var summary = Find<DataGridView>(form, "gridRiepilogo").Rows.Cast<DataGridViewRow>()
                    .Select(row => row.Cells["CodiceArticolo"].Value + " " + row.Cells["NumeroRighe"].Value + " " + row.Cells["TotaleQuantitaVenditaTU"].Value);
                Assert.Equal(new[] { "ART1 2 15", "ART2 1 10" }, summary);
                Assert.Equal("20", Find<DataGridView>(form, "gridErrori").Rows[0].Cells["IdCheck"].Value);
            }

            var file = Path.Combine(_core.DataFolder, "export.xls");
            // Each export returns the number of data rows it wrote: 3 invoices, 2 summary rows, 1
            // check. Row 0 holds the column names, and each export is read back before the next
            // one writes to the same path.
            Assert.Equal(3, Orchestrator.ExportToExcel(file));
            Assert.Equal(new[] { "CodiceFattura", "F1", "F2", "F3" }, Column(file, 1));
            Assert.Equal(2, Orchestrator.ExportSummaryToExcel(file));
            Assert.Equal(new[] { "NumeroRighe", "2", "1" }, Column(file, 4));
            Assert.Equal(1, Orchestrator.ExportSummaryChecksToExcel(file));
            Assert.Equal(new[] { "CheckDetails", "Fattura n° F3 ,Riga fattura n° 1" }, Column(file, 3));
        }

        private static string[] Column(string file, int column)
        {
            using (var stream = File.OpenRead(file))
            {
                var sheet = new HSSFWorkbook(stream).GetSheet("Export");
                // LastRowNum is zero-based, so adding one reads the header row and every data row;
                // each cell is compared as its string form.
                return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r).GetCell(column).ToString()).ToArray();
            }
        }
    }
}
