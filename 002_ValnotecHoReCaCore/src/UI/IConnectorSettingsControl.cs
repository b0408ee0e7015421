using Valnotec.HoReCa.Core.Configuration;

namespace Valnotec.HoReCa.Core.UI
{
    public interface IConnectorSettingsControl
    {
        bool ValidateSettings();
        
        void LoadSettings(SettingsBag settings);
        
        void SaveSettings(SettingsBag settings);

        /// <summary>
        /// True when there are edits that have not yet been saved to a settings bag.
        /// </summary>
        bool Dirty { get; }
    }
}
