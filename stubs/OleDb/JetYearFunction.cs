// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: Jet's Year as
// an SQLite function.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    [SqliteFunction(Name = "Year", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetYearFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return JetDate.Parse(args[0])?.Year;
        }
    }
}
