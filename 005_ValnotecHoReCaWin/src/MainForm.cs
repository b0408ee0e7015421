/*
 * Edits the extraction settings, starts a run, and shows and exports its summary and checks. On
 * load, LoadSettings fills the fields from AppSettings and builds the connector list from the
 * assemblies in the application folder. The chosen connector supplies its own settings control and
 * the choices for the field lists. The _loading and _dirty flags track unsaved edits, so closing
 * can ask before they are lost. SaveSettings writes the required values first, stops at the first
 * one refused, then writes the rest and the connector's own settings. Runs and exports go through
 * Orchestrator, and every run attempt reloads the two grids.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.UI;

namespace Valnotec.HoReCa.Win
{
    /// <summary>
    /// Settings, run, summary and checks of the extraction, on four pages.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Connector built for the current choice in cmbConnector. The form owns it and disposes it
        /// when another connector is chosen or the form closes.
        /// </summary>
        private IDataSourceConnector _connector;
        /// <summary>
        /// Settings control of _connector, or null when the connector has none. When set, it is
        /// hosted in pnlConnectorSettings and saves, validates and reports its own edits.
        /// </summary>
        private IConnectorSettingsControl _connectorSettingsControl;

        /// <summary>
        /// Set by any edit of a field after LoadSettings; cleared by a save.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// True while LoadSettings fills the fields, so the change events it raises do not mark the
        /// form as edited.
        /// </summary>
        private bool _loading;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            LoadSettings();
            LoadGrids();
        }

        #region Impostazioni

        private void LoadSettings()
        {
            // Set before the first field is filled, because every assignment below can raise
            // OnSettingChanged.
            _loading = true;
            var settings = AppSettings.GetAllSettings();

            txtCodiceWHS.Text = settings["CodiceWHS"];
            txtRagioneSocialeWHS.Text = settings["RagioneSocialeWHS"];
            txtTipoWHS.Text = settings["TipoWHS"];
            txtFileSentArchive.Text = settings["FileSentArchive"];
            txtAzureSASConnectionString.Text = settings["AzureSASConnectionString"];
            txtAzureClientId.Text = settings["AzureClientId"];
            txtAzureTenantId.Text = settings["AzureTenantId"];
            txtAzureScope.Text = settings["AzureScope"];
            txtBaseUrlBackEndMtls.Text = settings["BaseUrlBackEndMtls"];
            txtBaseUrlBackEndJwt.Text = settings["BaseUrlBackEndJwt"];

            // Each saved offset fills two boxes. numMonthOffset* hold the saved setting, and
            // numBegin/numEnd hold the values the next run uses, which can be changed without
            // saving. A saved "-2" gives -2, and a blank or unparsable value gives 0. The value
            // must lie within each box's Minimum and Maximum.
            numMonthOffsetBegin.Value = numBegin.Value = ToOffset(settings["MonthOffsetBegin"]);
            numMonthOffsetEnd.Value = numEnd.Value = ToOffset(settings["MonthOffsetEnd"]);

            FillObfuscationList(cmbObfuscationAnagraficaPV, settings["ObfuscationAnagraficaPV"]);
            FillObfuscationList(cmbObfuscationIndirizzoPV, settings["ObfuscationIndirizzoPV"]);
            FillObfuscationList(cmbObfuscationArticoloProduttore, settings["ObfuscationArticoloProduttore"]);
            FillObfuscationList(cmbObfuscationArticoloWHS, settings["ObfuscationArticoloWHS"]);
            FillObfuscationList(cmbObfuscationCodiceEAN, settings["ObfuscationCodiceEAN"]);
            FillObfuscationList(cmbObfuscationImportoVendita, settings["ObfuscationImportoVendita"]);

            // The connector list is filled before ShowConnector, which reads its SelectedValue to
            // build the connector.
            FillList(cmbConnector, FindConnectors(), settings["DataSourceConnectorType"]);
            ShowConnector(settings);

            _loading = false;
            _dirty = false;
        }

        private static decimal ToOffset(string value)
        {
            // An empty or non-integer value gives an offset of 0.
            return int.TryParse(value, out var offset) ? offset : 0;
        }

        private static void FillList<T>(ComboBox list, List<KeyValuePair<T, string>> items, T selected)
        {
            // DisplayMember and ValueMember are set before DataSource, so the binding uses them
            // from the start.
            list.DisplayMember = "Value";
            list.ValueMember = "Key";
            list.DataSource = items;
            var index = items.FindIndex(item => Equals(item.Key, selected));
            // Selects the saved item when it is present, otherwise the first item. For example, a
            // saved connector type whose assembly is no longer in the folder selects the first
            // connector found. An empty list gets index -1, the only valid index there.
            list.SelectedIndex = index >= 0 || items.Count == 0 ? index : 0;
        }

        private static void FillObfuscationList(ComboBox list, string value)
        {
            // The lists show the [Description] texts; a blank or unknown value means None.
            if (!Enum.TryParse(value, true, out ObfuscationMode selected))
                selected = ObfuscationMode.None;
            // One item per enum value, in order of value, so every list always holds every mode.
            var modes = Enum.GetValues(typeof(ObfuscationMode)).Cast<ObfuscationMode>()
                .Select(mode => new KeyValuePair<ObfuscationMode, string>(mode, Description(typeof(ObfuscationMode).GetField(mode.ToString()))))
                .ToList();
            FillList(list, modes, selected);
        }

        private static string Description(MemberInfo member)
        {
            // Falls back to the member name when the member has no DescriptionAttribute.
            return member.GetCustomAttribute<DescriptionAttribute>()?.Description ?? member.Name;
        }

        /// <summary>
        /// The IDataSourceConnector types of the assemblies in the application folder, as
        /// "FullName, AssemblyName" with their description.
        /// </summary>
        private static List<KeyValuePair<string, string>> FindConnectors()
        {
            var connectors = new List<KeyValuePair<string, string>>();
            // DLLs are scanned before EXEs, and the list keeps that order.
            var files = Directory.GetFiles(Program.ApplicationFolder, "*.dll")
                .Concat(Directory.GetFiles(Program.ApplicationFolder, "*.exe"));
            foreach (var file in files)
            {
                Type[] types;
                try
                {
                    // LoadFrom keeps every assembly loaded for the life of the process, including
                    // those that hold no connector.
                    types = Assembly.LoadFrom(file).GetExportedTypes();
                }
                catch (Exception)
                {
                    // Not a .NET assembly, or one whose references are missing.
                    continue;
                }

                // Only concrete classes implementing IDataSourceConnector are kept; interfaces and
                // abstract bases are skipped.
                foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract && typeof(IDataSourceConnector).IsAssignableFrom(t)))
                {
                    // The key is the value saved as DataSourceConnectorType and passed to
                    // DataSourceConnectorFactory, so FillList can match a saved type against it.
                    connectors.Add(new KeyValuePair<string, string>(
                        type.FullName + ", " + type.Assembly.GetName().Name, Description(type)));
                }
            }
            return connectors;
        }

        /// <summary>
        /// Hosts the settings control of the chosen connector and offers its fields.
        /// </summary>
        private void ShowConnector(NameValueCollection settings)
        {
            // The previous control and connector are released before a new one is made, so at most
            // one connector is alive.
            pnlConnectorSettings.Controls.Clear();
            _connector?.Dispose();
            _connector = null;
            _connectorSettingsControl = null;

            // Null when no connector was found. Then no control is hosted and every field list
            // stays empty.
            var typeName = cmbConnector.SelectedValue as string;
            if (typeName != null)
            {
                // Connector settings come from ConfigurationStore, apart from AppSettings. The
                // same collection builds the connector and fills its control.
                var connectorSettings = ConfigurationStore.LoadConnectorSettings();
                _connector = DataSourceConnectorFactory.CreateDataSourceConnector(typeName, connectorSettings);
                _connectorSettingsControl = _connector.ConnectorSettingsControl;
                if (_connectorSettingsControl != null)
                {
                    _connectorSettingsControl.LoadSettings(connectorSettings);
                    var control = (Control)_connectorSettingsControl;
                    control.Dock = DockStyle.Fill;
                    pnlConnectorSettings.Controls.Add(control);
                }
            }

            // The field choices come from the connector just built, and the selections from the
            // settings passed in. When the choice changes, these are the saved values, not unsaved
            // edits.
            FillFieldList(cmbFieldStoreFormat, _connector?.FieldsStoreFormat, settings["FieldStoreFormat"]);
            FillFieldList(cmbFieldCategoriaProdotto, _connector?.FieldsCategoriaProdotto, settings["FieldCategoriaProdotto"]);
            FillFieldList(cmbFieldDescrizioneCategoriaProdotto, _connector?.FieldsDescrizioneCategoriaProdotto, settings["FieldDescrizioneCategoriaProdotto"]);
            FillFieldList(cmbFieldCodiceBrand, _connector?.FieldsCodiceBrand, settings["FieldCodiceBrand"]);
            FillFieldList(cmbFieldDescrizioneBrand, _connector?.FieldsDescrizioneBrand, settings["FieldDescrizioneBrand"]);
        }

        private static void FillFieldList(ComboBox list, FieldTitleCollection fields, string selected)
        {
            // The title is shown and the field name saved; a connector without fields leaves the
            // list empty.
            var items = new List<KeyValuePair<string, string>>();
            if (fields != null)
            {
                // An empty first entry lets the user pick no field. A saved empty value selects it
                // at index 0.
                items.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
                items.AddRange(fields.AllKeys.Select(field => new KeyValuePair<string, string>(field, fields[field])));
            }
            // A missing setting is treated as empty, so it selects the blank entry.
            FillList(list, items, selected ?? string.Empty);
        }

        private void cmbConnector_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Rebuilding reloads the new connector's settings from the store. Edits in the
            // replaced control are dropped, and the field lists return to their saved selections.
            ShowConnector(AppSettings.GetAllSettings());
            _dirty = true;
        }

        /// <summary>
        /// Counts only edits made by the user, not the assignments done inside LoadSettings.
        /// </summary>
        private void OnSettingChanged(object sender, EventArgs e)
        {
            if (!_loading)
                _dirty = true;
        }

        private void btnSalva_Click(object sender, EventArgs e)
        {
            SaveSettings();
        }

        private bool SaveSettings()
        {
            // The connector control validates first; if it refuses, nothing at all is assigned or
            // saved.
            if (_connectorSettingsControl != null && !_connectorSettingsControl.ValidateSettings())
                return false;

            // The required settings refuse an empty value with their own check.
            var accepted = TrySet(() => AppSettings.CodiceWHS = txtCodiceWHS.Text, lblCodiceWHS)
                && TrySet(() => AppSettings.RagioneSocialeWHS = txtRagioneSocialeWHS.Text, lblRagioneSocialeWHS)
                && TrySet(() => AppSettings.TipoWHS = txtTipoWHS.Text, lblTipoWHS)
                && TrySet(() => AppSettings.DataSourceConnectorType = cmbConnector.SelectedValue as string, lblConnector)
                && TrySet(() => AppSettings.AzureClientId = txtAzureClientId.Text, lblAzureClientId)
                && TrySet(() => AppSettings.AzureTenantId = txtAzureTenantId.Text, lblAzureTenantId)
                && TrySet(() => AppSettings.AzureScope = txtAzureScope.Text, lblAzureScope)
                && TrySet(() => AppSettings.BaseUrlBackEndMtls = txtBaseUrlBackEndMtls.Text, lblBaseUrlBackEndMtls)
                && TrySet(() => AppSettings.BaseUrlBackEndJwt = txtBaseUrlBackEndJwt.Text, lblBaseUrlBackEndJwt);
            // The && chain stops at the first refused setting. No later setting is assigned, and
            // SaveAllSettings is not reached.
            if (!accepted)
                return false;

            // These settings have no required check, so they are assigned without TrySet.
            AppSettings.FileSentArchive = txtFileSentArchive.Text;
            AppSettings.AzureSASConnectionString = txtAzureSASConnectionString.Text;
            AppSettings.MonthOffsetBegin = (int)numMonthOffsetBegin.Value;
            AppSettings.MonthOffsetEnd = (int)numMonthOffsetEnd.Value;
            // A list with no selection, or an empty list, saves an empty string.
            AppSettings.FieldStoreFormat = cmbFieldStoreFormat.SelectedValue as string ?? string.Empty;
            AppSettings.FieldCategoriaProdotto = cmbFieldCategoriaProdotto.SelectedValue as string ?? string.Empty;
            AppSettings.FieldDescrizioneCategoriaProdotto = cmbFieldDescrizioneCategoriaProdotto.SelectedValue as string ?? string.Empty;
            AppSettings.FieldCodiceBrand = cmbFieldCodiceBrand.SelectedValue as string ?? string.Empty;
            AppSettings.FieldDescrizioneBrand = cmbFieldDescrizioneBrand.SelectedValue as string ?? string.Empty;
            AppSettings.ObfuscationAnagraficaPV = (ObfuscationMode)cmbObfuscationAnagraficaPV.SelectedValue;
            AppSettings.ObfuscationIndirizzoPV = (ObfuscationMode)cmbObfuscationIndirizzoPV.SelectedValue;
            AppSettings.ObfuscationArticoloProduttore = (ObfuscationMode)cmbObfuscationArticoloProduttore.SelectedValue;
            AppSettings.ObfuscationArticoloWHS = (ObfuscationMode)cmbObfuscationArticoloWHS.SelectedValue;
            AppSettings.ObfuscationCodiceEAN = (ObfuscationMode)cmbObfuscationCodiceEAN.SelectedValue;
            AppSettings.ObfuscationImportoVendita = (ObfuscationMode)cmbObfuscationImportoVendita.SelectedValue;
            AppSettings.SaveAllSettings();

            if (_connectorSettingsControl != null)
            {
                // The control writes its values into a fresh bag, which then goes to the connector
                // store.
                var bag = new SettingsBag();
                _connectorSettingsControl.SaveSettings(bag);
                ConfigurationStore.SaveConnectorSettings(bag);
                // Reloading the saved values leaves the control without pending edits.
                _connectorSettingsControl.LoadSettings(bag);
            }

            _dirty = false;
            // After a save, the run offsets are reset to the newly saved values.
            numBegin.Value = numMonthOffsetBegin.Value;
            numEnd.Value = numMonthOffsetEnd.Value;
            Program.ShowInformation("Impostazioni salvate.");
            return true;
        }

        /// <summary>
        /// Runs one setter. An ArgumentException from it counts as an empty required value and is
        /// reported by the field's label: a label "Codice WHS:" gives a warning naming "Codice
        /// WHS". Any other exception propagates to the caller.
        /// </summary>
        private static bool TrySet(Action set, Label label)
        {
            try
            {
                set();
                return true;
            }
            catch (ArgumentException)
            {
                Program.ShowWarning("Il campo \"" + label.Text.TrimEnd(':') + "\" è obbligatorio.");
                return false;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unsaved edits can be in the form's fields or in the connector control.
            var unsaved = _dirty || (_connectorSettingsControl?.Dirty ?? false);
            // Only OK lets the form close; any other answer cancels the close and keeps the
            // connector alive.
            if (unsaved && Program.ShowQuestion("Le impostazioni modificate non sono state salvate.\nChiudere comunque?") != DialogResult.OK)
            {
                e.Cancel = true;
                return;
            }

            // The connector is disposed only once closing goes ahead.
            _connector?.Dispose();
        }

        #endregion

        #region Elaborazione

        private void btnAvvia_Click(object sender, EventArgs e)
        {
            string message;
            // The run is synchronous on the UI thread, so the wait cursor is shown and then
            // restored in finally, even on error.
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Uses numBegin and numEnd, which can differ from the saved offsets, plus the
                // import-only check box.
                message = Orchestrator.Start((int)numBegin.Value, (int)numEnd.Value,
                    ConfigBootstrapper.WinCallerVersion, chkImportOnly.Checked);
            }
            catch (Exception ex)
            {
                // An exception takes the same path as a returned message and is shown as a
                // warning.
                Logger.Warn(ex);
                message = ex.Message;
            }
            finally
            {
                Cursor.Current = cursor;
            }

            // A null result means the run is done.
            if (message == null)
                Program.ShowInformation("Elaborazione completata.");
            else
                Program.ShowWarning(message);

            // The grids are reloaded after every attempt, whether it succeeded or failed.
            LoadGrids();
        }

        #endregion

        #region Riepilogo ed errori

        private void LoadGrids()
        {
            // Each grid gets a new table; a failed read leaves that grid empty.
            gridRiepilogo.DataSource = LoadTable(Orchestrator.GetSummaryReader);
            gridErrori.DataSource = LoadTable(Orchestrator.GetSummaryChecksReader);
        }

        /// <summary>
        /// A null reader or a failed read returns an empty table. The using block disposes the
        /// reader either way.
        /// </summary>
        private static DataTable LoadTable(Func<IDataReader> executeReader)
        {
            var table = new DataTable();
            try
            {
                using (var reader = executeReader())
                {
                    if (reader != null)
                        table.Load(reader);
                }
            }
            catch (Exception ex)
            {
                // Before the first run there is no local store to read.
                Logger.Warn(ex.Message);
            }
            return table;
        }

        private void btnEsportaDati_Click(object sender, EventArgs e)
        {
            Export(Orchestrator.ExportToExcel, "Dati");
        }

        private void btnEsportaRiepilogo_Click(object sender, EventArgs e)
        {
            Export(Orchestrator.ExportSummaryToExcel, "Riepilogo");
        }

        private void btnEsportaErrori_Click(object sender, EventArgs e)
        {
            Export(Orchestrator.ExportSummaryChecksToExcel, "Errori");
        }

        /// <summary>
        /// fileName is only the default name in the dialog; export writes to the chosen path and
        /// returns the number of rows.
        /// </summary>
        private void Export(Func<string, int> export, string fileName)
        {
            saveExcelDialog.FileName = fileName + ".xls";
            if (saveExcelDialog.ShowDialog(this) != DialogResult.OK)
                return;

            int rows;
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                rows = export(saveExcelDialog.FileName);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex);
                // The cursor is restored before the warning, so the message box shows the normal
                // cursor.
                Cursor.Current = cursor;
                Program.ShowWarning(ex.Message);
                return;
            }
            Cursor.Current = cursor;
            // Reports the row count and path, for example "Righe esportate: 12" followed by the
            // file name.
            Program.ShowInformation("Righe esportate: " + rows + " (\"" + saveExcelDialog.FileName + "\").");
        }

        #endregion
    }
}
