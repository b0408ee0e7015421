/*
 * Edits the connector's two settings, the folder and the file pattern. LoadSettings fills the text
 * boxes from a SettingsBag, ValidateSettings requires both to be non-empty, and SaveSettings
 * writes them back under the SettingKeys names. Any text change marks the control dirty.
 */
using System;
using System.Windows.Forms;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.UI;

namespace Valnotec.HoReCa.CsvStandard
{
    public partial class CsvStandardSettingsControl : UserControl, IConnectorSettingsControl
    {
        private bool _dirty;

        public bool Dirty => _dirty;

        public CsvStandardSettingsControl()
        {
            this.InitializeComponent();

            this.txtCartella.TextChanged += this.OnValueChanged;
            this.txtFileName.TextChanged += this.OnValueChanged;

            _dirty = false;
        }

        public bool ValidateSettings()
        {
            bool valid = txtCartella.TextLength > 0
                      && txtFileName.TextLength > 0;

            // The user is warned here on failure, so callers only need to act on the returned
            // value.
            if (!valid)
                MessageBox.Show("Inserire tutti i parametri per il connettore Csv Standard!",
                                "Attenzione",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);

            return valid;
        }

        public void LoadSettings(SettingsBag settings)
        {
            txtCartella.Text = settings[SettingKeys.FolderPath];
            txtFileName.Text = settings[SettingKeys.FileName];

            // Setting Text above raises TextChanged and sets the flag, so it is cleared afterwards
            // to report only user edits. SaveSettings leaves the flag unchanged.
            _dirty = false;
        }

        public void SaveSettings(SettingsBag settings)
        {
            settings[SettingKeys.FolderPath] = txtCartella.Text;
            settings[SettingKeys.FileName] = txtFileName.Text;
        }

        #region Form callback functions

        private void OnValueChanged(object sender, EventArgs e)
        {
            _dirty = true;
        }
        #endregion

        private void cmdFolderBrowser_Click(object sender, EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                // The dialog opens at the folder already entered, if any. Cancelling leaves the
                // text unchanged.
                if (txtCartella.TextLength > 0)
                    dlg.SelectedPath = txtCartella.Text;

                if (dlg.ShowDialog() == DialogResult.OK)
                    txtCartella.Text = dlg.SelectedPath;
            }
        }
    }
}
