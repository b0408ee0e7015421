// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: turns the Jet
// SQL that the project sends into SQL that SQLite runs, when it runs; the SQL in the project's
// files stays as it is.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    internal static class JetSqlTranslator
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex DeleteAlias = new Regex(@"^\s*delete\s+\w+\s+from\s", Options);
        private static readonly Regex TableInFile = new Regex(@"(\[[^\]]+\]|\b\w+)\s+IN\s+'([^']*)'", Options);
        private static readonly Regex StringLiteral = new Regex(@"'(?:[^']|'')*'", Options);
        private static readonly Regex DateLiteral = new Regex(@"#(\d{1,2})[-/](\d{1,2})[-/](\d{4})#", Options);
        private const string Operand = @"(\[[^\]]+\]|\b[A-Za-z_][\w.]*\b)";
        private static readonly Regex ConcatBefore = new Regex("&\\s*" + Operand + @"(?!\s*\()", Options);
        private static readonly Regex ConcatAfter = new Regex(Operand + "\\s*&", Options);

        /// <param name="attach">Attaches a database file and gives the alias to read its tables by.</param>
        internal static string Translate(string sql, Func<string, string> attach)
        {
            // "delete x from T as x where ..." becomes "delete from T as x where ...".
            sql = DeleteAlias.Replace(sql, "delete from ");
            // "T IN 'file'" reads T from that database file.
            sql = TableInFile.Replace(sql, m => attach(m.Groups[2].Value) + "." + m.Groups[1].Value);

            var result = new StringBuilder();
            var position = 0;
            foreach (Match literal in StringLiteral.Matches(sql))
            {
                result.Append(TranslateCode(sql.Substring(position, literal.Index - position)));
                result.Append(literal.Value);
                position = literal.Index + literal.Length;
            }
            result.Append(TranslateCode(sql.Substring(position)));
            return result.ToString();
        }

        private static string TranslateCode(string code)
        {
            // #MM-dd-yyyy# is a date, compared with the dates that SQLite stores as text.
            code = DateLiteral.Replace(code, m => "'" + new DateTime(
                int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture),
                int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture),
                int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)).ToString(JetDate.StorageFormat, CultureInfo.InvariantCulture) + "'");
            // "&" joins text and treats Null as empty text; SQLite's "||" would give Null.
            code = ConcatBefore.Replace(code, "||ifnull($1,'')");
            code = ConcatAfter.Replace(code, "ifnull($1,'')||");
            return code.Replace("&", "||");
        }
    }
}
