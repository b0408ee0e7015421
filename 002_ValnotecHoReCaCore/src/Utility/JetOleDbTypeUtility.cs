/*
 * Maps a CLR type to a Jet SQL type name, using the same Type.GetTypeCode switch as DbTypeUtility
 * but returning text. Unsigned integers map to the signed Jet type of the same width, TimeSpan and
 * DateTime both give "DateTime", and char, char[] and string all give "VarChar".
 */
using System;

namespace Valnotec.HoReCa.Core.Utility
{
    internal class JetOleDbTypeUtility
    {
        private static Exception InvalidTypeException(Type dataType)
        {
            return new ArgumentException(string.Format(
               "Impossibile determinare un tipo di dato JET da un tipo \"{0}\"!", dataType));
        }

        /// <summary>
        /// Enums resolve through their underlying integer code, so an int-based enum gives "Long".
        /// </summary>
        internal static string FromSystemType(Type dataType)
        {
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.Empty:
                    throw InvalidTypeException(dataType);
                case TypeCode.Object:
                    if (dataType == typeof(byte[]))
                    {
                        return "LongBinary";
                    }

                    if (dataType == typeof(Guid))
                    {
                        return "GUID";
                    }

                    if (dataType == typeof(TimeSpan))
                    {
                        return "DateTime";
                    }

                    if (dataType == typeof(char[]))
                    {
                        return "VarChar";
                    }

                    throw InvalidTypeException(dataType);
                case TypeCode.DBNull:
                    throw InvalidTypeException(dataType);
                case TypeCode.Boolean:
                    return "Bit";
                case TypeCode.SByte:
                case TypeCode.Byte:
                    return "Byte";
                case TypeCode.Int16:
                case TypeCode.UInt16:
                    return "Short";
                case TypeCode.Int32:
                case TypeCode.UInt32:
                    return "Long";
                // Neither 64-bit integer code has a Jet name here, so both throw.
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    throw InvalidTypeException(dataType);
                case TypeCode.Single:
                    return "Single";
                case TypeCode.Double:
                    return "Double";
                case TypeCode.Decimal:
                    return "Decimal";
                case TypeCode.DateTime:
                    return "DateTime";
                case TypeCode.Char:
                case TypeCode.String:
                    return "VarChar";
                default:
                    throw InvalidTypeException(dataType);
            }
        }
    }
}
