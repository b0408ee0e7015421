// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: Jet's Month as
// an SQLite function.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    [SqliteFunction(Name = "Month", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetMonthFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return JetDate.Parse(args[0])?.Month;
        }
    }
}
