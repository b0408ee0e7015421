/*
 * Key names under which the folder and file pattern are stored in the SettingsBag.
 */
namespace Valnotec.HoReCa.CsvStandard
{
    internal static class SettingKeys
    {
        internal const string FolderPath = "FolderPath";
        internal const string FileName = "FileName";
    }
}
