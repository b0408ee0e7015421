// Stand-in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0) on non-Windows builds, where
// mono has none. It hands on to SQLite through Mono.Data.Sqlite: an .mdb Data Source is an SQLite
// file; the text driver (Extended Properties "text") loads the queried files of its folder, as
// their Schema.ini section describes them, into an in-memory database; the Excel 8.0 ISAM
// collects the rows of its sheet and writes the .xls when the connection closes.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Opens SQLite, a text folder or an Excel sheet according to Extended Properties, and sends
    /// every command there. Jet transactions are not available, as BeginDbTransaction throws
    /// NotSupportedException.
    /// </summary>
    public sealed class OleDbConnection : DbConnection
    {
        private ConnectionState _state = ConnectionState.Closed;
        private SqliteConnection _sqlite;
        private string _textFolder;
        private JetExcelSheet _excelSheet;
        private readonly Dictionary<string, string> _attached = new Dictionary<string, string>();

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        public override string Database => string.Empty;
        public override string DataSource => new OleDbConnectionStringBuilder(ConnectionString).DataSource;
        /// <summary>
        /// A fixed string, returned even when the connection is closed. The real ServerVersion asks
        /// the provider and throws InvalidOperationException on a closed connection.
        /// </summary>
        public override string ServerVersion => "04.00.0000";
        public override ConnectionState State => _state;

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// There is no check for a connection that is already open. A second Open opens anew rather
        /// than throwing InvalidOperationException as OleDbConnection does.
        /// </summary>
        public override void Open()
        {
            var builder = new OleDbConnectionStringBuilder(ConnectionString);
            var path = ToLocalPath(builder.DataSource);
            var properties = builder.ExtendedProperties;
            if (properties.StartsWith("text", StringComparison.OrdinalIgnoreCase))
            {
                _textFolder = path;
                _sqlite = new SqliteConnection("Data Source=:memory:");
            }
            else if (properties.IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                _excelSheet = new JetExcelSheet(path);
            }
            else
            {
                if (!File.Exists(path))
                    throw new FileNotFoundException("Could not find file '" + path + "'.", path);
                _sqlite = new SqliteConnection("Data Source=" + path);
            }

            _sqlite?.Open();
            _state = ConnectionState.Open;
        }

        public override void Close()
        {
            if (_state == ConnectionState.Closed)
                return;
            _state = ConnectionState.Closed;
            _attached.Clear();
            _sqlite?.Dispose();
            _sqlite = null;
            var sheet = _excelSheet;
            _excelSheet = null;
            sheet?.Save();
        }

        public new OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        internal int ExecuteNonQuery(string sql, OleDbParameterCollection parameters)
        {
            EnsureOpen();
            if (_excelSheet != null)
                return _excelSheet.Execute(sql, parameters);
            using (var cmd = CreateSqliteCommand(sql, parameters))
                return cmd.ExecuteNonQuery();
        }

        internal OleDbDataReader ExecuteReader(string sql, OleDbParameterCollection parameters, CommandBehavior behavior)
        {
            EnsureOpen();
            if (_excelSheet != null)
                throw new NotSupportedException("The Excel sheet is written only.");
            var cmd = CreateSqliteCommand(sql, parameters);
            var reader = cmd.ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
            var closeConnection = (behavior & CommandBehavior.CloseConnection) != 0;
            return new OleDbDataReader(reader, cmd, closeConnection ? this : null);
        }

        private void EnsureOpen()
        {
            if (_state != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
        }

        private SqliteCommand CreateSqliteCommand(string sql, OleDbParameterCollection parameters)
        {
            var text = JetSqlTranslator.Translate(sql, Attach);
            if (_textFolder != null)
                text = JetTextTable.LoadTables(_sqlite, _textFolder, text);
            var cmd = _sqlite.CreateCommand();
            cmd.CommandText = text;
            // Jet binds "?" by position: unnamed SQLite parameters, in the same order.
            foreach (OleDbParameter p in parameters)
                cmd.Parameters.Add(new SqliteParameter { Value = p.Value ?? DBNull.Value });
            return cmd;
        }

        /// <summary>
        /// "FROM T IN 'file'": the file is attached once per connection, and T is read through
        /// its alias.
        /// </summary>
        private string Attach(string file)
        {
            var path = ToLocalPath(file);
            if (!_attached.TryGetValue(path, out var alias))
            {
                if (!File.Exists(path))
                    throw new FileNotFoundException("Could not find file '" + path + "'.", path);
                alias = "jet" + _attached.Count;
                using (var cmd = _sqlite.CreateCommand())
                {
                    cmd.CommandText = "ATTACH DATABASE ? AS " + alias;
                    cmd.Parameters.Add(new SqliteParameter { Value = path });
                    cmd.ExecuteNonQuery();
                }
                _attached[path] = alias;
            }
            return alias;
        }

        internal static string ToLocalPath(string path)
        {
            return path.Replace('\\', '/');
        }
    }
}
