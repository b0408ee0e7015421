// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: Jet's
// Format(value, format) as an SQLite function, for dates.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    [SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class JetFormatFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
                return null;
            var date = JetDate.Parse(args[0]);
            return date.HasValue
                ? JetDate.Format(date.Value, Convert.ToString(args[1], CultureInfo.InvariantCulture))
                : Convert.ToString(args[0], CultureInfo.InvariantCulture);
        }
    }
}
