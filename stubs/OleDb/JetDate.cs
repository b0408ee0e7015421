// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: Jet's dates
// over SQLite, which stores them as text in StorageFormat.
using System.Globalization;
using System.Text;

namespace System.Data.OleDb
{
    internal static class JetDate
    {
        internal const string StorageFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly string[] StoredFormats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", StorageFormat, "yyyy-MM-dd" };

        /// <summary>
        /// A stored date, a date written in the current culture (as Jet reads text), or an OLE
        /// Automation date number; null when the value is none of these.
        /// </summary>
        internal static DateTime? Parse(object value)
        {
            switch (value)
            {
                case DateTime date:
                    return date;
                case string text:
                    if (DateTime.TryParseExact(text, StoredFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var stored))
                        return stored;
                    if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var local))
                        return local;
                    return null;
                case double number:
                    return DateTime.FromOADate(number);
                case long number:
                    return DateTime.FromOADate(number);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Formats with the date tokens of Jet's Format, in any case: yyyy, yy, m/mm (minutes
        /// right after an hour), d/dd, h/hh, n/nn, s/ss; anything else is copied.
        /// </summary>
        internal static string Format(DateTime date, string format)
        {
            var result = new StringBuilder();
            var afterHour = false;
            for (var i = 0; i < format.Length;)
            {
                var token = char.ToLowerInvariant(format[i]);
                var length = 1;
                while (i + length < format.Length && char.ToLowerInvariant(format[i + length]) == token)
                    length++;
                switch (token)
                {
                    case 'y':
                        result.Append(length > 2 ? date.Year.ToString("0000") : (date.Year % 100).ToString("00"));
                        break;
                    case 'm':
                        result.Append(Pad(afterHour ? date.Minute : date.Month, length));
                        break;
                    case 'd':
                        result.Append(Pad(date.Day, length));
                        break;
                    case 'h':
                        result.Append(Pad(date.Hour, length));
                        break;
                    case 'n':
                        result.Append(Pad(date.Minute, length));
                        break;
                    case 's':
                        result.Append(Pad(date.Second, length));
                        break;
                    default:
                        result.Append(format, i, length);
                        break;
                }
                if (char.IsLetter(token))
                    afterHour = token == 'h';
                i += length;
            }
            return result.ToString();
        }

        private static string Pad(int value, int length)
        {
            return value.ToString(length > 1 ? "00" : "0", CultureInfo.InvariantCulture);
        }
    }
}
