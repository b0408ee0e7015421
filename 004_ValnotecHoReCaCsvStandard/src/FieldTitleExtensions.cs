/*
 * Turns a config field-title array into a FieldTitleCollection and returns null for an empty
 * array. The connector calls it through ?., so a null array never arrives.
 */
using Valnotec.HoReCa.Core;

namespace Valnotec.HoReCa.CsvStandard
{
    internal static class FieldTitleExtensions
    {
        internal static FieldTitleCollection ToFieldTitleCollection(this CustomSettings.FieldTitle[] fieldTitles)
        {
            if (fieldTitles.Length == 0)
                return null;

            var ftc = new FieldTitleCollection();
            foreach (var ft in fieldTitles)
                ftc.Add(ft.Field, ft.Description);

            return ftc;
        }
    }
}
