/*
 * Build the semicolon-separated sales rows that the tests write as CSV input. Row starts from one
 * fixed row that breaks no check and overrides fields given as 'Field=value'. It joins the values
 * in the order of Fields, the same order Header uses. Date gives a day some months from now in the
 * dd/MM/yyyy form the rows carry. Tests find a field's column from its index in Fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valnotec.HoReCa.Tests
{
    /// <summary>
    /// Rows of the CSV record that the CsvStandard connector reads (Schema.ini, section
    /// workfile.csv).
    /// </summary>
    internal static class Csv
    {
        internal static readonly string[] Fields =
        {
            "TipoVendita", "CodiceFattura", "RigheFattura", "DataFattura", "CodicePdV", "RagionesocialePdV",
            "PIVAPdV", "CodiceFiscalePdV", "Indirizzo", "NumeroCivico", "CAP", "Comune", "Provincia", "Paese",
            "StoreFormat", "Producer", "CodiceArticoloProducer", "CodiceArticolo", "DescrizioneArticolo",
            "CodiceEAN", "CategoriaProdotto", "DescrizioneCategoriaProdotto", "CodiceBrand", "DescrizioneBrand",
            "QuantitaVenditaTU", "ImportoVendita"
        };

        internal static readonly string Header = string.Join(";", Fields);

        /// <summary>The day of a month counted from the current one, as the CSV writes it.</summary>
        internal static string Date(int monthOffset, int day = 15)
        {
            var month = DateTime.Now.AddMonths(monthOffset);
            // The day is set after the month shift, so it must exist in that month: the default 15
            // always does, but 29 to 31 throws ArgumentOutOfRangeException in a shorter month.
            return new DateTime(month.Year, month.Month, day).ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// A complete row that breaks no check, with the given fields changed ("Field=value").
        /// </summary>
        internal static string Row(string tipoVendita, string dataFattura, string codiceFattura, params string[] changes)
        {
            var values = new Dictionary<string, string>
            {
                ["TipoVendita"] = tipoVendita, ["CodiceFattura"] = codiceFattura, ["RigheFattura"] = "1",
                ["DataFattura"] = dataFattura, ["CodicePdV"] = "PV01", ["RagionesocialePdV"] = "Bar Roma",
                ["PIVAPdV"] = "01234567890", ["CodiceFiscalePdV"] = "RSSMRA80A01H501U", ["Indirizzo"] = "Via Roma",
                ["NumeroCivico"] = "1", ["CAP"] = "00100", ["Comune"] = "Roma", ["Provincia"] = "RM", ["Paese"] = "IT",
                ["StoreFormat"] = "Bar", ["Producer"] = "Symerex", ["CodiceArticoloProducer"] = "SYM-1",
                ["CodiceArticolo"] = "ART1", ["DescrizioneArticolo"] = "Caffè 1kg", ["CodiceEAN"] = "8001234567890",
                ["CategoriaProdotto"] = "CAF", ["DescrizioneCategoriaProdotto"] = "Caffè", ["CodiceBrand"] = "BR1",
                ["DescrizioneBrand"] = "Brand Uno", ["QuantitaVenditaTU"] = "10", ["ImportoVendita"] = "125,50"
            };
            foreach (var change in changes)
                values[change.Substring(0, change.IndexOf('='))] = change.Substring(change.IndexOf('=') + 1);
            // Values are neither quoted nor escaped, so a value holding ';' must carry its own
            // quotes, as the 'Tè; verde' row in the extraction tests does.
            return string.Join(";", Fields.Select(field => values[field]));
        }
    }
}
