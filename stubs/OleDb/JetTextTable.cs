// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: the text
// driver. A table is a file of the connection's folder, read as its section of Schema.ini in the
// same folder describes it (Format, ColNameHeader, CharacterSet, DateTimeFormat, DecimalSymbol,
// ColN=Name Type), and loaded into an in-memory SQLite table of the same name.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Loads text tables for queries that run through SQLite. On each query it drops and reloads
    /// every named table that exists as a file in the folder, reading Schema.ini again each time,
    /// so a change to a file shows at the next query.
    /// </summary>
    internal static class JetTextTable
    {
        private static readonly Regex TableName = new Regex(@"\b(from|join)\s+(\[[^\]]+\]|[^\s;,()]+)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Loads each table of the query that is a file of the folder, and gives the query with
        /// those names quoted for SQLite.
        /// </summary>
        internal static string LoadTables(SqliteConnection connection, string folder, string sql)
        {
            return TableName.Replace(sql, m =>
            {
                var name = m.Groups[2].Value.Trim('[', ']');
                var path = Path.Combine(folder, name);
                if (!File.Exists(path))
                    return m.Value;
                Load(connection, path, name);
                return m.Groups[1].Value + " [" + name + "]";
            });
        }

        private static void Load(SqliteConnection connection, string path, string name)
        {
            var schema = ReadSchemaSection(Path.Combine(Path.GetDirectoryName(path), "Schema.ini"), name);
            var delimiter = Delimiter(Get(schema, "Format"));
            var hasHeader = !string.Equals(Get(schema, "ColNameHeader"), "False", StringComparison.OrdinalIgnoreCase);
            var decimalSymbol = Get(schema, "DecimalSymbol") ?? ".";
            var dateFormat = NetDateFormat(Get(schema, "DateTimeFormat"));
            var lines = File.ReadAllLines(path, CharacterSet(Get(schema, "CharacterSet")));

            var columns = new List<KeyValuePair<string, string>>();
            for (var i = 1; schema.ContainsKey("Col" + i); i++)
            {
                var definition = schema["Col" + i].Trim();
                var match = Regex.Match(definition, "^(\"[^\"]+\"|\\S+)\\s*(\\S*)");
                columns.Add(new KeyValuePair<string, string>(match.Groups[1].Value.Trim('"'), match.Groups[2].Value));
            }
            // Without ColN entries, every column is Text here, whereas the Jet text driver guesses
            // column types by scanning the first rows (MaxScanRows).
            if (columns.Count == 0 && hasHeader && lines.Length > 0)
            {
                foreach (var header in Split(lines[0], delimiter))
                    columns.Add(new KeyValuePair<string, string>(header, "Text"));
            }

            using (var transaction = connection.BeginTransaction())
            using (var cmd = connection.CreateCommand())
            {
                var definitions = new List<string>();
                var placeholders = new List<string>();
                foreach (var column in columns)
                {
                    definitions.Add("[" + column.Key + "] " + SqliteType(column.Value));
                    placeholders.Add("?");
                }
                cmd.CommandText = "DROP TABLE IF EXISTS [" + name + "]; CREATE TABLE [" + name + "] (" + string.Join(", ", definitions) + ")";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "INSERT INTO [" + name + "] VALUES (" + string.Join(", ", placeholders) + ")";
                for (var i = hasHeader ? 1 : 0; i < lines.Length; i++)
                {
                    if (lines[i].Length == 0)
                        continue;
                    var fields = Split(lines[i], delimiter);
                    cmd.Parameters.Clear();
                    for (var c = 0; c < columns.Count; c++)
                    {
                        var text = c < fields.Count ? fields[c] : string.Empty;
                        cmd.Parameters.Add(new SqliteParameter { Value = ToValue(text, columns[c].Value, dateFormat, decimalSymbol) });
                    }
                    cmd.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        private static Dictionary<string, string> ReadSchemaSection(string schemaPath, string name)
        {
            var section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(schemaPath))
                return section;
            var inSection = false;
            foreach (var raw in File.ReadAllLines(schemaPath))
            {
                var line = raw.Trim();
                if (line.StartsWith("["))
                    inSection = string.Equals(line.Trim('[', ']'), name, StringComparison.OrdinalIgnoreCase);
                else if (inSection && line.Contains("="))
                    section[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return section;
        }

        private static string Get(Dictionary<string, string> schema, string key)
        {
            return schema.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// Any Format other than CSV, TabDelimited or Delimited(x), FixedLength included, falls
        /// back to commas here, while the Jet text driver reads fixed-width columns.
        /// </summary>
        private static char Delimiter(string format)
        {
            if (format == null || format.StartsWith("CSV", StringComparison.OrdinalIgnoreCase))
                return ',';
            if (format.StartsWith("Tab", StringComparison.OrdinalIgnoreCase))
                return '\t';
            var match = Regex.Match(format, @"Delimited\((.)\)", RegexOptions.IgnoreCase);
            return match.Success ? match.Groups[1].Value[0] : ',';
        }

        private static Encoding CharacterSet(string characterSet)
        {
            if (int.TryParse(characterSet, out var codePage))
                return Encoding.GetEncoding(codePage);
            if (string.Equals(characterSet, "Unicode", StringComparison.OrdinalIgnoreCase))
                return Encoding.Unicode;
            // OEM is always code page 850 here and an unnamed set is always 1252, whereas Jet
            // takes the system's OEM or ANSI code page.
            if (string.Equals(characterSet, "OEM", StringComparison.OrdinalIgnoreCase))
                return Encoding.GetEncoding(850);
            return Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// Jet's date tokens (d, m, yyyy, h, n, s; m after h is minutes) in .NET's.
        /// </summary>
        private static string NetDateFormat(string jetFormat)
        {
            if (string.IsNullOrEmpty(jetFormat))
                return null;
            var result = new StringBuilder();
            var afterHour = false;
            foreach (var c in jetFormat)
            {
                var token = char.ToLowerInvariant(c);
                switch (token)
                {
                    case 'm': result.Append(afterHour ? 'm' : 'M'); break;
                    case 'n': result.Append('m'); break;
                    case 'h': result.Append('H'); break;
                    case 'd': case 'y': case 's': result.Append(token); break;
                    default: result.Append('\\').Append(c); break;
                }
                if (char.IsLetter(token) && token != 'm')
                    afterHour = token == 'h';
            }
            return result.ToString();
        }

        private static string SqliteType(string jetType)
        {
            switch ((jetType ?? string.Empty).ToLowerInvariant())
            {
                case "datetime":
                case "date":
                    return "DATETIME";
                case "double":
                case "single":
                case "float":
                    return "DOUBLE";
                case "currency":
                case "decimal":
                    return "CURRENCY";
                case "long":
                case "integer":
                case "short":
                case "byte":
                    return "INTEGER";
                case "bit":
                    return "BIT";
                default:
                    return "TEXT";
            }
        }

        /// <summary>
        /// An empty field, or one that does not read as its column's type, is Null, as in Jet.
        /// </summary>
        private static object ToValue(string text, string jetType, string dateFormat, string decimalSymbol)
        {
            if (text.Length == 0)
                return DBNull.Value;
            switch (SqliteType(jetType))
            {
                case "DATETIME":
                    if (dateFormat != null && DateTime.TryParseExact(text.Trim(), dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var exact))
                        return exact;
                    return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date) ? (object)date : DBNull.Value;
                case "DOUBLE":
                case "CURRENCY":
                case "INTEGER":
                    var invariant = text.Trim().Replace(decimalSymbol, ".");
                    return double.TryParse(invariant, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? (object)number : DBNull.Value;
                case "BIT":
                    return text.Trim() != "0" && !string.Equals(text.Trim(), "False", StringComparison.OrdinalIgnoreCase);
                default:
                    return text;
            }
        }

        /// <summary>
        /// Splits a line on the delimiter; a field in double quotes may hold the delimiter, and
        /// "" stands for one quote.
        /// </summary>
        private static List<string> Split(string line, char delimiter)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                        quoted = false;
                    else
                        field.Append(c);
                }
                else if (c == '"')
                    quoted = true;
                else if (c == delimiter)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
