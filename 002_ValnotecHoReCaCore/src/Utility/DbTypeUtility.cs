/*
 * Maps a CLR type to the DbType used for command parameters by switching on Type.GetTypeCode.
 * Types without their own code share TypeCode.Object and are matched one by one. An unmapped type,
 * including nullable value types, throws the ArgumentException built by InvalidTypeException.
 */
using System;
using System.Data;

namespace Valnotec.HoReCa.Core.Utility
{
    internal static class DbTypeUtility
    {
        private static Exception InvalidTypeException(Type dataType)
        {
            return new ArgumentException(string.Format(
                "Impossibile determinare un valore \"DbType\" da un tipo \"{0}\"!", dataType));
        }

        internal static DbType FromSystemType(Type dataType)
        {
            // Enums report their underlying integer's code, so an int-based enum maps to Int32.
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.Empty:
                    throw InvalidTypeException(dataType);
                // Nullable<T> reports Object, so it reaches this branch and throws unless it is
                // one of the four types listed.
                case TypeCode.Object:
                    if (dataType == typeof (byte[]))
                    {
                        return DbType.Binary;
                    }

                    if (dataType == typeof (Guid))
                    {
                        return DbType.Guid;
                    }

                    if (dataType == typeof (TimeSpan))
                    {
                        return DbType.Time;
                    }

                    if (dataType == typeof (char[]))
                    {
                        // A char array is variable-length text, whereas a single char below maps
                        // to StringFixedLength.
                        return DbType.String;
                    }

                    throw InvalidTypeException(dataType);
                // DBNull and Empty carry no data type, so they are rejected like unknown types.
                case TypeCode.DBNull:
                    throw InvalidTypeException(dataType);
                case TypeCode.Boolean:
                    return DbType.Boolean;
                case TypeCode.SByte:
                    return DbType.SByte;
                case TypeCode.Byte:
                    return DbType.Byte;
                case TypeCode.Int16:
                    return DbType.Int16;
                case TypeCode.UInt16:
                    return DbType.UInt16;
                case TypeCode.Int32:
                    return DbType.Int32;
                case TypeCode.UInt32:
                    return DbType.UInt32;
                case TypeCode.Int64:
                    return DbType.Int64;
                case TypeCode.UInt64:
                    return DbType.UInt64;
                case TypeCode.Single:
                    return DbType.Single;
                case TypeCode.Double:
                    return DbType.Double;
                case TypeCode.Decimal:
                    return DbType.Decimal;
                case TypeCode.DateTime:
                    return DbType.DateTime;
                case TypeCode.Char:
                    return DbType.StringFixedLength;
                case TypeCode.String:
                    return DbType.String;
                default:
                    throw InvalidTypeException(dataType);
            }
        }
    }
}
