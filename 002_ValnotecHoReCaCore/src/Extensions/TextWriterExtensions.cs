/*
 * Writes one value in a semicolon-separated format, choosing the form from the value's runtime
 * type, and optionally appends the separator.
 */
using System;
using System.Globalization;
using System.IO;

namespace Valnotec.HoReCa.Core.Extensions
{
    internal static class TextWriterExtensions
    {
        private const string CsvSeparator = ";";

        internal static void WriteCsvValue(this TextWriter writer, object value, bool writeSeparator = false)
        {
            // Null and DBNull write nothing, but the separator is still written, which keeps
            // column positions.
            if (value != null && !DBNull.Value.Equals(value))
            {
                var type = value.GetType();
                if (type == typeof (DateTime))
                {
                    writer.Write("{0:yyyyMMdd}", value);
                }
                else if (type == typeof (string))
                {
                    // Trims the text, doubles inner quotes and wraps it in quotes: ` a"b ` becomes
                    // "a""b".
                    writer.Write("\"" + ((string)value).Trim().Replace("\"", "\"\"") + "\"");
                }
                else if (type.IsNumericType())
                {
                    // Integers get decimals too: 7 becomes "7.00" and 1234.567 becomes "1234.57",
                    // always with a dot.
                    writer.Write(string.Format(CultureInfo.InvariantCulture, "{0:#0.00}", value));
                }
                else
                {
                    writer.Write(value);
                }
            }

            if (writeSeparator)
            {
                writer.Write(CsvSeparator);
            }
        }
    }
}
