/*
 * Provides extension helpers for ADO.NET commands, parameters and records. One full AddParameter
 * overload does the work and two shorter ones forward to it. The value readers convert by direct
 * cast, so the stored type must match T.
 */
using System;
using System.Data;

namespace Valnotec.HoReCa.Core.Extensions
{
    public static class DataExtensions
    {
        public static IDataParameter AddParameter(
            this IDbCommand cmd,
            string name,
            DbType dbType,
            object value = null,
            ParameterDirection direction = ParameterDirection.Input,
            int size = 0)
        {
            var param = cmd.CreateParameter();
            param.ParameterName = name;
            param.DbType = dbType;
            // A null value is stored as DBNull.Value, so the provider sends a database NULL.
            param.Value = value ?? DBNull.Value;
            param.Direction = direction;
            param.Size = size;
            cmd.Parameters.Add(param);
            return param;
        }

        public static IDataParameter AddParameter(
            this IDbCommand cmd,
            string name,
            DbType dbType,
            object value)
        {
            return AddParameter(cmd,
                name,
                dbType,
                value,
                ParameterDirection.Input,
                0);
        }

        /// <summary>
        /// A call such as AddParameter(name, dbType, ParameterDirection.Input, size) binds here,
        /// not to the value overload, because ParameterDirection matches exactly.
        /// </summary>
        public static IDataParameter AddParameter(
            this IDbCommand cmd,
            string name,
            DbType dbType,
            ParameterDirection direction,
            int size = 0)
        {
            return AddParameter(cmd,
                name,
                dbType,
                null,
                direction,
                size);
        }

        /// <summary>
        /// Null or DBNull gives default(T). Otherwise a direct unboxing cast runs, so a boxed int
        /// read as long throws InvalidCastException.
        /// </summary>
        public static T GetValueOrDefault<T>(this IDataParameter param)
        {
            var value = param.Value;
            if (value == null || value == DBNull.Value)
            {
                return default(T);
            }

            return (T)value;
        }

        public static T GetValue<T>(this IDataRecord record, string name)
        {
            var ordinal = record.GetOrdinal(name);
            // A DBNull field throws InvalidCastException here unless T is object or DBNull.
            var value = (T)record.GetValue(ordinal);
            return value;
        }

        public static int GetInt32(this IDataRecord record, string name)
        {
            var ordinal = record.GetOrdinal(name);
            var value = record.GetInt32(ordinal);
            return value;
        }

        public static T GetValueOrDefault<T>(this IDataParameter param, T @default)
        {
            var value = param.Value;
            if (value == null || value == DBNull.Value)
            {
                return @default;
            }

            return (T)value;
        }

        /// <summary>
        /// Returns the names in ordinal order.
        /// </summary>
        public static string[] GetFieldNames(this IDataReader reader)
        {
            var fieldNames = new string[reader.FieldCount];
            for (var i = 0; i < fieldNames.Length; i++)
            {
                fieldNames[i] = reader.GetName(i);
            }

            return fieldNames;
        }
    }
}
