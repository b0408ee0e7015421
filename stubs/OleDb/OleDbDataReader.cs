// Stand-in for the Jet OLE DB provider (System.Data.OleDb) on non-Windows builds: the rows of a
// Jet query, read from SQLite. Jet has no 64-bit integers, so SQLite's INTEGER values come back
// as Int32, and a column whose type SQLite cannot tell (no declared type, no value) as String.
using System.Collections;
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Wraps a SQLite reader and narrows its Int64 values to Int32, while GetInt64, GetBytes and
    /// GetChars still read the inner reader directly.
    /// </summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly DbDataReader _inner;
        private readonly DbCommand _command;
        private readonly OleDbConnection _connectionToClose;

        internal OleDbDataReader(DbDataReader inner, DbCommand command, OleDbConnection connectionToClose)
        {
            _inner = inner;
            _command = command;
            _connectionToClose = connectionToClose;
        }

        public override int Depth => _inner.Depth;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override Type GetFieldType(int ordinal)
        {
            return JetType(_inner.GetFieldType(ordinal));
        }

        private static Type JetType(Type type)
        {
            if (type == typeof(long))
                return typeof(int);
            if (type == null || type == typeof(object) || type == typeof(DBNull))
                return typeof(string);
            return type;
        }

        public override object GetValue(int ordinal)
        {
            var value = _inner.GetValue(ordinal);
            // A value outside the Int32 range throws OverflowException here instead of being
            // returned.
            return value is long l ? (object)checked((int)l) : value;
        }

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override int GetOrdinal(string name)
        {
            for (var i = 0; i < FieldCount; i++)
            {
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            throw new IndexOutOfRangeException(name);
        }

        public override DataTable GetSchemaTable()
        {
            var table = _inner.GetSchemaTable();
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;
            foreach (DataRow row in table.Rows)
            {
                var ordinal = (int)row["ColumnOrdinal"];
                row["DataType"] = GetFieldType(ordinal);
                foreach (var name in new[] { "ColumnSize", "NumericPrecision", "NumericScale" })
                {
                    if (row[name] == DBNull.Value)
                        row[name] = 0;
                }
            }
            return table;
        }

        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        /// <summary>
        /// Returns the .NET type name, such as Int32, where the real OleDbDataReader returns the
        /// OLE DB type name.
        /// </summary>
        public override string GetDataTypeName(int ordinal) => GetFieldType(ordinal).Name;
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        public override bool Read() => _inner.Read();
        public override bool NextResult() => _inner.NextResult();
        public override bool GetBoolean(int ordinal) => (bool)GetValue(ordinal);
        public override byte GetByte(int ordinal) => (byte)GetValue(ordinal);
        public override char GetChar(int ordinal) => (char)GetValue(ordinal);
        public override DateTime GetDateTime(int ordinal) => (DateTime)GetValue(ordinal);
        public override decimal GetDecimal(int ordinal) => (decimal)GetValue(ordinal);
        public override double GetDouble(int ordinal) => (double)GetValue(ordinal);
        public override float GetFloat(int ordinal) => (float)GetValue(ordinal);
        public override Guid GetGuid(int ordinal) => (Guid)GetValue(ordinal);
        public override short GetInt16(int ordinal) => (short)GetValue(ordinal);
        public override int GetInt32(int ordinal) => (int)GetValue(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetString(int ordinal) => (string)GetValue(ordinal);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this, false);
        }

        public override void Close()
        {
            if (_inner.IsClosed)
                return;
            _inner.Close();
            _command.Dispose();
            _connectionToClose?.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
