// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: reads the keys
// of a Jet connection string.
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OleDbConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string DataSource => Get("Data Source");

        internal string ExtendedProperties => Get("Extended Properties");

        private string Get(string key)
        {
            return TryGetValue(key, out var value) ? Convert.ToString(value) : string.Empty;
        }
    }
}
