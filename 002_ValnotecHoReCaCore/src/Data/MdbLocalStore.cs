/*
 * Implements the local store over an OleDb database file whose connection string comes from
 * configuration. One shared connection is opened lazily and reused by most commands. The summary
 * reader can instead take a dedicated connection, and its CloseConnection behavior closes
 * whichever connection it used when the reader closes. CreateInsertCommand builds a positional
 * insert from the LocalCopy schema, and ClearStore resets the data by copying a template file over
 * the store.
 */
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Extensions;
using Valnotec.HoReCa.Core.Utility;

namespace Valnotec.HoReCa.Core.Data
{
    internal class MdbLocalStore : ILocalStore
    {
        /// <summary>
        /// Null until first use and again after Close.
        /// </summary>
        private DbConnection _connection;

        public string ParameterNameFormat
        {
            // Produces names such as "@DataFattura". OleDb binds "?" placeholders by position, so
            // these names only label the parameters.
            get { return "@{0}"; }
        }

        private DbConnection CreateConnection()
        {
            var connection = new OleDbConnection(AppSettings.LocalStoreConnectionString);
            connection.Open();
            return connection;
        }

        private void EnsureConnection()
        {
            if (_connection != null)
            {
                // Reopens a connection that was closed, for example by a CloseConnection reader,
                // instead of creating a new one.
                if ((_connection.State & ConnectionState.Open) != ConnectionState.Open)
                {
                    _connection.Open();
                }

                return;
            }

            _connection = CreateConnection();
        }

        private DbCommand CreateCommand(bool dedicatedConnection = false)
        {
            DbConnection connection;

            // A dedicated connection is not kept in _connection. Only the reader's CloseConnection
            // behavior closes it.
            if (dedicatedConnection)
            {
                connection = CreateConnection();
            }
            else
            {
                EnsureConnection();
                connection = _connection;
            }

            return connection.CreateCommand();
        }

        public void Close()
        {
            // Dropping the reference makes the next call build a fresh connection.
            _connection?.Close();
            _connection = null;
        }

        public void Dispose()
        {
            Close();
        }

        public DbCommand CreateInsertCommand()
        {
            DbCommand cmd = null;
            // The always-false filter returns no rows, and SchemaOnly requests only column
            // metadata.
            var selectCommandText = "select * from LocalCopy where 0 = 1";
            var getReaderCmd = CreateCommand();
            getReaderCmd.CommandText = selectCommandText;
            using (var reader = getReaderCmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SchemaOnly))
            {
                cmd = CreateCommand();
                var parameterNameFormat = ParameterNameFormat;
                var fieldCount = reader.FieldCount;
                var schemaTable = reader.GetSchemaTable();
                var fieldNames = new string[fieldCount];
                var parameterNames = new string[fieldCount];
                for (var i = 0; i < fieldCount; i++)
                {
                    var fieldName = reader.GetName(i);
                    fieldNames[i] = fieldName;
                    parameterNames[i] = "?";
                    var parameterName = string.Format(parameterNameFormat, fieldName);
                    var dbType = DbTypeUtility.FromSystemType(reader.GetFieldType(i));
                    // Finds the schema-table row for this column to read its size, precision and
                    // scale.
                    var row = schemaTable.Select("ColumnName='" + fieldName + "'")[0];
                    var size = (int) row["ColumnSize"];
                    // Parameters are added in column order, which must match the "?" placeholders,
                    // since OleDb binds by position.
                    var param = (OleDbParameter)cmd.AddParameter(parameterName, dbType, ParameterDirection.Input, size);
                    // The boxed value is unboxed as short first, because unboxing must match the
                    // stored type exactly; only then is it narrowed to byte.
                    var precision = (byte)(short) row["NumericPrecision"];
                    // Zero precision or scale means the column has none, so the provider default
                    // stays.
                    if (precision > 0)
                    {
                        param.Precision = precision;
                    }
                    var scale = (byte)(short) row["NumericScale"];
                    if (scale > 0)
                    {
                        param.Scale = scale;
                    }
                }
                // For columns A, B and C this gives "insert into LocalCopy(A,B,C) values(?,?,?)".
                cmd.CommandText = 
                    "insert into LocalCopy(" + string.Join(",", fieldNames) + ")" +
                    " values(" + string.Join(",", parameterNames) + ")";
            }

            // The command is bound to the shared connection and has no values yet. The caller
            // fills them for each row and runs it through ExecuteNonQuery.
            return cmd;
        }

        public int ExecuteNonQuery(string commandText)
        {
            var cmd = CreateCommand();
            cmd.CommandText = commandText;
            return ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Commands without a connection, such as those built elsewhere, are attached to the shared
        /// connection, which is reopened if a CloseConnection reader has shut it.
        /// </summary>
        public int ExecuteNonQuery(DbCommand command)
        {
            if (command.Connection == null || command.Connection == _connection)
            {
                EnsureConnection();
                command.Connection = _connection;
            }

            return command.ExecuteNonQuery();
        }

        public DbDataReader ExecuteSummaryHeaderReader()
        {
            var cmd = CreateCommand();
            cmd.CommandText = "select * from vHeaderSummary";
            // Without CloseConnection, closing this reader leaves the shared connection open.
            var reader = cmd.ExecuteReader(CommandBehavior.SingleResult);
            return reader;
        }

        public DbDataReader ExecuteContentDetailsReader()
        {
            var cmd = CreateCommand();
            cmd.CommandText = "select * from LocalCopy order by DataFattura";
            var reader = cmd.ExecuteReader(CommandBehavior.SingleResult);
            return reader;
        }

        public DbDataReader ExecuteSummaryReader(bool dedicatedConnection = false)
        {
            var cmd = CreateCommand(dedicatedConnection);
            cmd.CommandText = 
                "select * from vSummary"
                + " order by Anno, Mese, CodiceArticoloProducer, CodiceArticolo";
            // Closing this reader closes its connection. When that is the shared one, the next
            // EnsureConnection reopens it.
            var reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.CloseConnection);
            return reader;
        }

        public void Open()
        {
            EnsureConnection();
        }

        public void ClearStore()
        {
            // The template sits beside the assembly. The target path is the Data Source taken from
            // the configured connection string.
            var templatePath = Path.Combine(Program.ApplicationFolder, @"LocalStore\LocalStore.template.mdb");

            var builder = new OleDbConnectionStringBuilder(AppSettings.LocalStoreConnectionString);
            var localStorePath = builder.DataSource;
            Directory.CreateDirectory(Path.GetDirectoryName(localStorePath));

            // Overwrites any existing store file with the empty template.
            File.Copy(templatePath, localStorePath, true);
        }
    }
}
