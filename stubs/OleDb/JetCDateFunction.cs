// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: Jet's CDate
// as an SQLite function, giving the date as SQLite stores it.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    [SqliteFunction(Name = "CDate", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetCDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return JetDate.Parse(args[0])?.ToString(JetDate.StorageFormat, CultureInfo.InvariantCulture);
        }
    }
}
